/*
 * Holds the settings for finalizing an operation, a base task that checks licensing, and a generic
 * presenter that loads a header and a details list. Each FinalizeOperationConfig setting is read
 * from ApplicationContext.Current on every access and depends on whether the operation is an
 * order. The presenter fills the details list in one of two ways. In an immediate load, a binding
 * list is built on a worker thread, filtered and then bound. In a delayed load, an inner
 * enumerator is swapped in between BeginLoadDetailsItems and EndLoadDetailsItems, and the
 * presenter itself serves as the view's IDelayedEnumerator, wrapping each row through
 * CreateDetailItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Utils.Extensions;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Settings are not captured when the object is built, so a settings change is seen on the next
    /// property read.
    /// </summary>
    public class FinalizeOperationConfig
    {
        private readonly Operation _operation;
        private bool _isCanceled = false;

        public FinalizeOperationConfig(Operation operation)
        {
            _operation = operation;
            // By default the operation is finalized, and there is no print configuration and no
            // selected mark-outs or discount products.
            ShouldFinalizeOperation = true;
            PrintConfiguration = null;
            SelectedMarkOutEntities = null;
            SelectedDiscountProducts = null;
        }

        public Operation Operation => _operation;

        public bool NeedsPrinting => _operation != Operation.Order;

        public bool ShouldHighlightDiscounts => ApplicationContext.Current.GetSetting("HighlightDiscounts", false);

        /// <summary>
        /// Orders read OrderPaymentTermSplit and every other operation reads SalePaymentTermSplit.
        /// This is true only for Yes, while UseMaxPaymentTerm below is true only for NoUseMax, so
        /// the two are never both true.
        /// </summary>
        public bool ShouldSplitByPaymentTerm =>
            ApplicationContext.Current.GetSetting<PaymentTermSplitOption>(
                _operation == Operation.Order ? "OrderPaymentTermSplit" : "SalePaymentTermSplit") == PaymentTermSplitOption.Yes;
        public bool UseMaxPaymentTerm =>
            ApplicationContext.Current.GetSetting<PaymentTermSplitOption>(
                _operation == Operation.Order ? "OrderPaymentTermSplit" : "SalePaymentTermSplit") == PaymentTermSplitOption.NoUseMax;

        /// <summary>
        /// Item splitting applies only to orders; every other operation gets Default (0, no splitting).
        /// </summary>
        public SplitItemsType SplitItemsType =>
            _operation == Operation.Order
                ? ApplicationContext.Current.GetSetting<SplitItemsType>("SplittingItems")
                : SplitItemsType.Default;

        public SortItemsMode SortItemsMode
            => ApplicationContext.Current.GetSetting<SortItemsMode>("SortItems");


        /// <summary>
        /// Orders are capped by the MaxOrderItems setting and other operations by the print
        /// template's DetailsNo. This falls back to 0 when PrintConfiguration is null.
        /// </summary>
        public int MaxDetailsCount =>
            _operation == Operation.Order
                ? ApplicationContext.Current.GetSetting<int>("MaxOrderItems")
                : PrintConfiguration?.PrintTemplate.DetailsNo ?? 0;

        public bool ShouldFinalizeOperation { get; set; }

        public bool IsCanceled
        {
            get { return _isCanceled; }
            set
            {
                _isCanceled = value;
                // Canceling also clears IsConfirmed, but setting false leaves IsConfirmed as it
                // was.
                if (_isCanceled)
                    IsConfirmed = false;
            }
        }

        public bool IsConfirmed { get; set; }

        public PrintConfigurationInfo PrintConfiguration { get; set; }

        public IList<Prices.MarkOutInfoRowItem> SelectedMarkOutEntities { get; set; }

        public IList<Prices.DiscountProductRowItem> SelectedDiscountProducts { get; set; }
    }

    public abstract class BaseOperationTask : PresentationViewTask
    {
        protected readonly IOperationService _operationService;

        protected BaseOperationTask(IPresentationView view, IOperationService operationService)
            : base(view)
        {
            _operationService = operationService;
        }

        /// <summary>
        /// Runs the same licensing check as the presenter's IsFeatureLicensed.
        /// </summary>
        protected bool IsFeatureLicensed(IApplicationFeature feature)
        {
            return _operationService.ConfigurationService.Licensing.IsFeatureLicensed(feature);

        }
    }

    public abstract class BaseOperationPresenter<V> : ViewPresenter<V>, IBaseOperationPresenter, IDelayedEnumerator
        where V : class, IBaseOperationView
    {
        protected readonly IOperationService _operationService;

        protected BaseOperationPresenter(IOperationService operationService)
            : base()
        {
            _operationService = operationService;
        }

        /// <summary>
        /// Change notifications stay suppressed while the subclass rebuilds its actions, and are
        /// turned back on afterwards.
        /// </summary>
        public void RefreshNavigationActions(string category, bool isDetailsCategory)
        {
            View.SuppressNavigationActionsChangeNotifications = true;
            OnRefreshNavigationActions(category, isDetailsCategory);
            View.SuppressNavigationActionsChangeNotifications = false;
        }

        protected abstract void ConfigureHeaderView();
        protected abstract void ConfigureNavigationActions();
        protected abstract void OnRefreshNavigationActions(string category, bool isDetailsCategory);

        protected void AddTabs(string headerText = null, string detailsText = null)
        {
            // A null argument falls back to the default resource text.
            View.AddHeaderTab(headerText ?? Resources.Operations_Header);
            View.AddDetailsTab(detailsText ?? Resources.Operations_Details);
        }

        /// <summary>
        /// -1 means no details data has been prepared. Because the default GetFiltersKey returns 0,
        /// the first delayed load always prepares the data.
        /// </summary>
        private int _filtersKey = -1;

        public async Task ApplyFilterAsync()
        {
            try
            {
                // With a delayed details tab the whole load is rerun. An immediate tab filters the
                // list it already holds and refreshes the footer. A screen without a details tab
                // only runs ApplyFilterCore.
                if (View.HasDetailsTab)
                {
                    if (View.DelayLoadDetails)
                        await LoadDetailsDataAsync();
                    else
                    {
                        if (_items != null)
                            ApplyFilterCore();
                        UpdateFooter();
                    }
                }
                else
                    ApplyFilterCore();
            }
            catch (Exception exc)
            {
                // Exceptions go to the view rather than to the caller.
                await View.HandleExceptionAsync(exc);
            }
        }

        public virtual async Task ApplySortAsync()
        {
            if (!View.AllowSort)
                return;

            // A delayed load rebuilds the enumerator. An immediate load sorts the bound list in
            // place. Unlike filtering, errors here are not caught.
            if (View.DelayLoadDetails)
                await LoadDetailsDataAsync();
            else if (_items != null)
                _items.ApplySort(View.SortDescriptor);
        }

        protected virtual int GetFiltersKey()
        {
            return 0;
        }

        protected virtual void ApplyFilterCore()
        {

        }

        public async Task LoadDetailsDataAsync()
        {
            View.UpdateDetailsLoadingIndicator(true);
            try
            {
                if (View.DelayLoadDetails)
                {
                    View.UpdateDetailsFooter(string.Empty);
                    var filtersKey = GetFiltersKey();
                    // For example, the first call has _filtersKey -1 and key 0, so it prepares the
                    // data. A later call with key 0 skips preparation and only builds a new
                    // enumerator.
                    if (_filtersKey != filtersKey )
                    {
                        _filtersKey = filtersKey;
                        await PrepareDetailsDataAsync();
                    }

                    View.BeginLoadDetailsItems();
                    // The previous enumerator is disposed before a new one replaces it. The view
                    // is told the expected row count, or 0 when CreateDetailsEnumerator returns
                    // null.
                    DisposeHelper.DisposeAndNullify(ref _enumerator);
                    _enumerator = CreateDetailsEnumerator();
                    View.EndLoadDetailsItems(_enumerator?.ExpectedCount ?? 0);
                    UpdateFooter();
                }
                else
                {
                    View.ResetDetailsDataBinding();
                    // Dropping the old list first makes the footer below show an empty text while
                    // the new list loads.
                    if (DisposeItemsBeforeLoading)
                    {
                        (_items as IDisposable)?.Dispose();
                        _items = null;
                    }
                    UpdateFooter();

                    // ProvideDetailsItems runs on a thread-pool thread, so it must not touch the
                    // view.
                    _items = await Task.Run(ProvideDetailsItems);

                    // The filter is applied before binding, so the view first receives the already
                    // filtered list.
                    await ApplyFilterAsync();

                    View.SetDetailsDataBinding(_items);
                }
            }
            finally
            {
                // The indicator is turned off even when loading throws.
                View.UpdateDetailsLoadingIndicator(false);
            }
        }

        protected IBindingListView Items => _items;

        private IBindingListViewEx _items;

        /// <summary>
        /// When overridden to false, the old list stays in _items until the new one is assigned,
        /// and the footer keeps showing its count meanwhile.
        /// </summary>
        protected virtual bool DisposeItemsBeforeLoading => true;

        /// <summary>
        /// The details list of an immediate load; a screen that loads its details delayed leaves
        /// it null.
        /// </summary>
        protected virtual IBindingListViewEx ProvideDetailsItems()
        {
            return null;
        }

        private IDelayedEnumerator _enumerator;

        /// <summary>
        /// The enumerator of a delayed load; a screen that loads its details at once leaves it
        /// null, which loads no rows.
        /// </summary>
        protected virtual IDelayedEnumerator CreateDetailsEnumerator()
        {
            return null;
        }

        protected virtual object CreateDetailItem(object itemSource)
        {
            return itemSource;
        }

        protected virtual void PrepareDetailsData()
        {

        }

        protected async Task PrepareDetailsDataAsync()
        {
            // PrepareDetailsData runs on a thread-pool thread and is awaited before the enumerator
            // is created.
            await Task.Run(PrepareDetailsData);
        }

        protected virtual void PrepareHeaderData()
        {
        }

        protected virtual void SetHeaderDataSources()
        {
        }

        public override void RebindData()
        {
            // The delayed reload is started without being awaited. The immediate path only rebinds
            // the list it already holds.
            if (View.DelayLoadDetails)
                LoadDetailsDataAsync().Forget();
            else
            {
                View.SetDetailsDataBinding(_items);
                UpdateFooter();
            }
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            View.SetHeaderDataSource(null);
            if (View.DelayLoadDetails)
            {
                View.BeginLoadDetailsItems();
                DisposeHelper.DisposeAndNullify(ref _enumerator);
                View.EndLoadDetailsItems(0);
            }
            else
                View.SetDetailsDataBinding(null);
            // Resetting the key makes the next delayed load call PrepareDetailsData again, even
            // with unchanged filters.
            _filtersKey = -1;
        }

        protected void UpdateFooter()
        {
            // The footer uses the enumerator's expected count for a delayed load and the list
            // count for an immediate one. It is empty when neither exists.
            string footerText = string.Empty;
            if (View.DelayLoadDetails)
            {
                if (_enumerator != null)
                    footerText = FormatFooter(_enumerator.ExpectedCount);
            }
            else if (_items != null)
                footerText = FormatFooter(_items.Count);
            View.UpdateDetailsFooter(footerText);
        }

        protected virtual string FormatFooter(long count)
        {
            // FormatCount is given both the singular and plural detail texts to choose from by
            // count.
            return FormattingHelper.FormatCount(count, Resources.CommonTexts_Detail, Resources.CommonTexts_DetailPlural);
        }

        protected bool IsFeatureLicensed(IApplicationFeature feature)
        {
            return _operationService.ConfigurationService.Licensing.IsFeatureLicensed(feature);
        }

        /// <summary>
        /// This is null when no customer is selected.
        /// </summary>
        protected virtual Customer CurrentCustomer => View.SelectedCustomer?.BusinessObject;

        #region IDetailsEnumerator Members

        object IDelayedEnumerator.GetNextItem()
        {
            // Each row from the inner enumerator is passed through CreateDetailItem. Null is
            // returned when there is no enumerator or it is exhausted.
            if (_enumerator != null && _enumerator.MoveNext())
                return CreateDetailItem(_enumerator.Current);
            return null;
        }

        #endregion

        #region IEnumerator Members

        /// <summary>
        /// Unlike GetNextItem, this returns the raw inner item, not the CreateDetailItem result.
        /// </summary>
        object System.Collections.IEnumerator.Current => _enumerator?.Current;

        bool System.Collections.IEnumerator.MoveNext()
        {
            return _enumerator != null && _enumerator.MoveNext();
        }

        void System.Collections.IEnumerator.Reset()
        {
            _enumerator?.Reset();
        }

        /// <summary>
        /// This is 0 when no delayed enumerator exists, as after an immediate load or after
        /// unloading.
        /// </summary>
        int IDelayedEnumerator.ExpectedCount => _enumerator?.ExpectedCount ?? 0;

        #endregion
    }
}
