/*
 * Lists campaigns and splits them into tabs for the current month and the next month. The
 * campaigns come either for one customer or, when TaltedexClients.IsFenrevan is set and no
 * customer is given, by the value of a customer attribute picked in a filter combo box.
 * OnBeginLoadViewDataAsync decides whether _attributeInfo is set, and ProvideListItems then reads
 * it to choose the query, so this field carries state from the start of loading into item loading.
 * Each tab's Tag holds a year*100+month code, which ApplyFilterCore decodes to keep only campaigns
 * that overlap the selected month. ShowCampaignDetailProducts opens the products list for a single
 * campaign detail.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Campaigns;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Campaigns
{
    public class CampaignsPresenter : ListPresenter<CampaignInfo, CampaignInfoRowItem, ICampaignsView>
    {
        /// <summary>
        /// Set only at the start of loading, when a suitable customer list attribute is configured;
        /// null means campaigns are queried by customer.
        /// </summary>
        CustomAttributeInfo _attributeInfo = null;
        #region Constructors
        public CampaignsPresenter()
        {
        }
        #endregion

        #region Implementation of IPresenter
        public override void ConfigureView()
        {
            if (String.IsNullOrEmpty(View.Title)) View.Title = Resources.NavigationItem_Campaigns;
            // The subtitle is the customer's name only when CustomerID has a value; the ?.
            // operator yields null when GetByID returns null.
            View.Subtitle = View.CustomerID.HasValue ? Fenrovo.Taltedex.Business.Model.Customers.CustomerInfo.GetByID(View.CustomerID.Value, false)?.Name : null;
            // Obrazovat alzpalozky pro aktualni a nadsledujuci mesic
            foreach (NamedItem month in GetMonths())
                View.AddTab(new TabInfo(month.ID.ToString(), month.Name) { Tag = month.ID });
        }
        #endregion

        #region Protected overrides
        protected override BusinessObjectConnector<CampaignInfo> CreateConnector()
        {
            return null;
        }
        protected override Task OnBeginLoadViewDataAsync()
        {
            // Index 0 is the current month, because GetMonths adds it first.
            View.SelectTab(0); // Defaultni vybrat aktualni mesic
            string filterDescription = null;
            IList<CustomAttributeListItem> filterData = null;
            // Cleared on every load so that an attribute found in an earlier load does not carry
            // over when a customer is now given or the setting has changed.
            _attributeInfo = null; 
            if (TaltedexClients.IsFenrevan)
            {
                // Specialni pro Fenrevan: pokud neni zadan konkretni zakaznik, vola se slz pro vsechny prirazene
                // Mozne dvere pro omezeni zadaneho zakaznika - pokud campaignCustomerAttributeID information server nastaven
                // na atribut typu List / Customer, zobrazuje se combobox pro vyfiltrovani konkretniho zakaznika
                if (!View.CustomerID.HasValue)
                {
                    // A setting of zero means no attribute is configured, and the lookup is
                    // skipped.
                    var customerAttributeID = ApplicationContext.Current.GetSetting<int>("CampaignCustomerAttributeID", true);
                    if (customerAttributeID != 0)
                        _attributeInfo = CustomAttributeInfo.GetByID(customerAttributeID);

                    if (_attributeInfo != null)
                    { // Informace je dostupna a je vhodneho typu
                        // Only a List-type attribute on the Customer entity drives the combo box;
                        // any other attribute is dropped so that ProvideListItems falls back to
                        // querying by customer.
                        if (_attributeInfo.Type == CustomAttributeType.List && _attributeInfo.Entity == CustomAttributeEntity.Customer)
                        {
                            filterData = CampaignInfo.GetFilterData(_attributeInfo);
                            filterDescription = _attributeInfo.ColumnText;
                        }
                        else
                            _attributeInfo = null;  // Nastaven atribut nevhodneho typu, prestana se filtrovat picker se zakazniky
                    }
                }
            }
            // Called on every load; when no attribute filter applies, both the description and the
            // data are null.
            View.SetFilterComboBox(filterDescription, filterData);
            return base.OnBeginLoadViewDataAsync(); 
        }
        protected override BusinessObjectCollection<CampaignInfoRowItem> ProvideListItems()
        {
            // With an attribute, campaigns are queried by the value picked in the combo box;
            // otherwise they are queried by CustomerID, which may have no value.
            var campaigns = _attributeInfo == null ? CampaignInfo.GetCampaignsByCustomer(View.CustomerID) 
                                                   : CampaignInfo.GetCampaignsByCustomerAttributeValue(_attributeInfo, View.SelectedFilterID);
            var items = new List<CampaignInfoRowItem>();
            foreach (var campaign in campaigns)
                items.Add(new CampaignInfoRowItem(campaign));

            return new BusinessObjectCollection<CampaignInfoRowItem>(items);
        }

        protected override void ApplyFilterCore()
        {
            // The tag is split back into its parts; a code ending in 12 gives month 12, and
            // AddMonths then moves lastDay to January of the following year.
            int monthNumber = (int)View.GetSelectedTab().Tag; // Rr*100+mm
            int month = monthNumber % 100;
            int year = monthNumber / 100;
            DateTime firstDay = new DateTime(year, month, 1); 
            DateTime lastDay = firstDay.AddMonths(1);

            // Keeps campaigns that overlap the month: each must start before the first day of the
            // next month and end on or after the first day of this month. A campaign that ended on
            // the last day of the previous month is therefore excluded.
            Items.ApplyFilter(CampaignInfoRowItem.PropertyLessThan(CampaignInfoRowItem.StartDateProperty, lastDay)
                .And(CampaignInfoRowItem.PropertyGreaterOrEqualThan(CampaignInfoRowItem.EndDateProperty, firstDay)));
            base.ApplyFilterCore();
        }
        #endregion

        #region Public methods
        public async Task ShowCampaignDetailProducts(CampaignDetailInfo campaignDetail)
        {
            // CampaignDetail is assigned before the view is displayed because the products
            // presenter reads it while configuring; the using block disposes the view after the
            // dialog closes.
            var view = GetView<ICampaignProductsView>();
            using (view)
            {
                view.CampaignDetail = campaignDetail;
                await View.DisplayPresentationViewAsync(view, PredefinedButtons.OK);
            }
        }
        #endregion

        #region Private methods
        private IList<NamedItem> GetMonths()
        {
            var months = new List<NamedItem>(2); 
            // Months are based on the current employee day's date rather than the system clock.
            var currentDate = ApplicationContext.Current.CurrentEmployeeDay.Date;

            // For example, month 7 of year Y gives the code Y*100+7, which still sorts
            // chronologically.
            int monthCode = currentDate.Year * 100 + currentDate.Month; 
            months.Add(new NamedItem(monthCode, DateTimeUtils.GetMonthName((MonthOfYear)currentDate.Month))); 

            // AddMonths handles the year change, so after December the code becomes (Y+1)*100+1.
            var nextMonthDate = currentDate.AddMonths(1);
            monthCode = nextMonthDate.Year * 100 + nextMonthDate.Month;
            months.Add(new NamedItem(monthCode, DateTimeUtils.GetMonthName((MonthOfYear)nextMonthDate.Month)));
            return months; 
        }
        #endregion
    }
}
