/*
 * Shows the exchange rates for one date, listed either per bank or per currency depending on the
 * view's context. Loading first runs PrepareHeaderData on a worker task, which fetches the dates,
 * banks and currencies and builds the filter object. It then fills and shows the header combo
 * boxes, binds the filter, applies any default entity, subscribes to filter changes and loads the
 * list once. Each later filter change rebuilds the list, and unloading unsubscribes and disposes
 * the filter, so the shared lists and filter are only meaningful between load and unload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    public class ExchangeRatesPresenter : BaseOperationPresenter<IExchangeRatesView>
    {
        private List<NamedDateItem> _dates;
        private List<BankInfo> _banks;
        private List<CurrencyInfo> _currencies;
        private ExchangeRatesFilterData _filterData;

        public ExchangeRatesPresenter(IOperationService operationService)
            : base(operationService)
        {
        }
      
        public override void ConfigureView()
        {
            View.Title = Resources.Prices_ExchangeRates;
            View.NeedsSavingConfirmation = false;
            // The list shows the opposite entity to the context: in Currency context each row is a
            // bank, so the title is the plural for banks, and vice versa.
            View.SetHeaderListTitle(View.ExchageRateContext == ExchageRateContext.Currency
                ? Resources.CommonTexts_BankPlural
                : Resources.CommonTexts_CurrencyPlural);

            ConfigureHeaderView();
        }

        protected override void ConfigureHeaderView()
        {
            // Header changes are batched between Begin and End so the layout is rebuilt once.
            View.BeginUpdateHeaderLayout(false);
            View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(Resources.CommonTexts_FilterPlural) { Collapsible = true });
            View.AddHeaderComboBoxItem(new DetailComboBoxItemDescriptor(Resources.CommonTexts_Date, ExchangeRatesFilterData.DateItemIDProperty)
            {
                ImageName = "DetailDateItem",
                ValueMember = "ID",
                DisplayMember = "Name",
            });
            // Starts hidden; OnLoadDataAsync sets the bank and currency combo visibility from the
            // context once their data sources are set.
            View.AddHeaderComboBoxItem(new DetailComboBoxItemDescriptor(Resources.CommonTexts_Bank, ExchangeRatesFilterData.BankIDProperty)
            {
                ImageName = "OperationBank",
                ValueMember = "ID",
                DisplayMember = "Code",
                Visible = false
            });
            View.AddHeaderComboBoxItem(new DetailComboBoxItemDescriptor(Resources.CommonTexts_Currency, ExchangeRatesFilterData.CurrencyIDProperty)
            {
                ImageName = "OperationCurrency",
                ValueMember = "ID",
                DisplayMember = "Code",
            });
            
            View.EndUpdateHeaderLayout(false);
        }

        protected override void ConfigureNavigationActions()
        {
            
        }

        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
           
        }

        protected override async Task OnLoadDataAsync()
        {
            // The data fetch runs off the calling context; everything after the await touches View
            // and relies on the fields this call filled.
            await Task.Run(new Action(PrepareHeaderData));

            View.BeginUpdateHeaderLayout(false);
            var datesDescriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>(ExchangeRatesFilterData.DateItemIDProperty);
            if (datesDescriptor != null)
            {
                datesDescriptor.DataSource = _dates;
                View.UpdateHeaderItemProperties(datesDescriptor);
            }

            var banksDescriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>(ExchangeRatesFilterData.BankIDProperty);
            if (banksDescriptor != null)
            {
                banksDescriptor.DataSource = _banks;
                banksDescriptor.Visible = View.ExchageRateContext == ExchageRateContext.Bank;
                View.UpdateHeaderItemProperties(banksDescriptor);
            }

            var currenciesDescriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>(ExchangeRatesFilterData.CurrencyIDProperty);
            if (currenciesDescriptor != null)
            {
                currenciesDescriptor.DataSource = _currencies;
                currenciesDescriptor.Visible = View.ExchageRateContext == ExchageRateContext.Currency;
                View.UpdateHeaderItemProperties(currenciesDescriptor);
            }

            View.EndUpdateHeaderLayout(false);
            // The filter must be bound here, before the default entity is applied, so the combo
            // box shows the preset value.
            View.SetHeaderDataSource(_filterData);

            // The default entity is set before FilterChanged is subscribed, so it raises no extra
            // reload; the explicit LoadExchangeRates below covers it.
            if (View.DefaultEntityID.HasValue)
            {
                switch (View.ExchageRateContext)
                {
                    case ExchageRateContext.Bank:
                        _filterData.BankID = View.DefaultEntityID.Value;
                        break;
                    case ExchageRateContext.Currency:
                        _filterData.CurrencyID = View.DefaultEntityID.Value;
                        break;
                }
            }

            _filterData.FilterChanged += OnFilterDataChanged;
            LoadExchangeRates();
        }

        protected override async Task OnEndLoadViewDataAsync()
        {
            await base.OnEndLoadViewDataAsync();

            // Runs after the base end-load step and only warns; the view still opens when today
            // has no rates.
            if (!_operationService.PriceManager.HasExchangeRates(DateTime.Today))
            {
                await View.ShowNotificationAsync(Resources.Prices_MissingTodayExchangeRates);
            }
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            // _filterData is created only in PrepareHeaderData, so it can be null if unload comes
            // before loading finished.
            if (_filterData != null)
            {
                // Unsubscribing before disposal stops a late property change from calling
                // LoadExchangeRates on a disposed filter.
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }   
           
        }

        protected override void PrepareHeaderData()
        {
            base.PrepareHeaderData();

            // Banks and currencies come back sorted by Code, so index 0 below is the lowest code;
            // the first date in the returned order becomes the default.
            _dates = _operationService.PriceManager.GetExchangeRatesDates().Select(x => new NamedDateItem(x)).ToList();
            _banks = _operationService.PriceManager.GetExchangeRatesBanks(new PropertySortDescriptor("Code", SortDirection.Ascending));
            _currencies = _operationService.PriceManager.GetExchangeRatesCurrencies(new PropertySortDescriptor("Code", SortDirection.Ascending));
            // An empty list yields Int32.MinValue for that selection. For example, with no banks,
            // BankID becomes Int32.MinValue and LoadExchangeRates exits early, even in Currency
            // context.
            _filterData = new ExchangeRatesFilterData
            {
                DateItemID = _dates.Count > 0 ? _dates[0].ID : Int32.MinValue,
                BankID = _banks.Count > 0 ? _banks[0].ID: Int32.MinValue,
                CurrencyID = _currencies.Count > 0 ? _currencies[0].ID: Int32.MinValue,
            };
        }

        private void LoadExchangeRates()
        {
            // Any empty list stops loading, including one the current context does not use, and
            // the previously bound list stays on screen.
            if (_dates.Count == 0 || _banks.Count == 0 || _currencies.Count == 0)
            {
                return;
            }

            // The selected date ID is mapped back to its NamedDateItem to get the date passed to
            // the query.
            var inputDate = _dates.Find(x => x.ID == _filterData.DateItemID).Date;
            IList<ExchangeRateInfo> exchangeRates = null;

            // A context other than Currency or Bank leaves exchangeRates null, so nothing is
            // bound.
            switch (View.ExchageRateContext)
            {
                case ExchageRateContext.Currency:
                    exchangeRates = ExchangeRateInfo.GetByDateAndCurrency(inputDate, _filterData.CurrencyID);
                    break;
                case ExchageRateContext.Bank:
                    exchangeRates = ExchangeRateInfo.GetByDateAndBank(inputDate, _filterData.BankID);
                    break;

            }

            if (exchangeRates != null)
            {
                var rowItems = new BindingList<ExchangeRateInfoRowItem>();
                foreach (var exchangeRate in exchangeRates)
                {
                    var rowItem = new ExchangeRateInfoRowItem(exchangeRate);
                    // Each row is labelled with the opposite entity. For example, in Bank context
                    // a rate with CurrencyID 5 gets the Code and Name of currency 5 from
                    // _currencies.
                    switch (View.ExchageRateContext)
                    {
                        case ExchageRateContext.Bank:
                            var currency = _currencies.Find(x => x.ID == exchangeRate.CurrencyID);
                            rowItem.DisplayName = currency.Code;
                            rowItem.Description = currency.Name;
                            break;
                        case ExchageRateContext.Currency:
                            var bank = _banks.Find(x => x.ID == exchangeRate.BankID);
                            rowItem.DisplayName = bank.Code;
                            rowItem.Description = bank.Name;
                            break;
                    }

                    rowItems.Add(rowItem);
                }

                // Rows are sorted by DisplayName, that is the bank or currency code, before
                // replacing the header list binding.
                var result = new BusinessObjectCollection<ExchangeRateInfoRowItem>(rowItems);
                result.ApplySort(new PropertySortDescriptor("DisplayName"));
                View.SetHeaderListDataBinding(result);
            }
        }

        private void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only notifications naming a property trigger a reload; a null or empty name is
            // ignored.
            if (!String.IsNullOrEmpty(e.PropertyName))
            {
                LoadExchangeRates();
            }
        }
    }
}
