/*
 * Drives the product-entry screen for an order, sale or return. It keeps up to two headers: a main
 * one and a retail one. OnLoadDataAsync reads the lookup lists on a worker thread, checks them,
 * fills the header combo boxes, creates or loads the headers, and then builds a
 * PerformOperationTask that handles quantities, discounts, history and stock for each product row.
 * Header property changes go through OnHeaderPropertyChanged. That handler recomputes payment
 * terms, depots, exchange rates, discounts and totals, and it copies most main-header edits onto
 * the retail header. The product filters cascade from filter 1 to filter 3, and each change
 * reloads the product list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Scanning;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Presenters.Targets;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Base class for order, sale and return presenters. Subclasses supply the operation kind, the
    /// sale type and the full-lock rule. They also supply the preview, product and promotions
    /// views, and the base returns null for each of these views, which turns those features off.
    /// </summary>
    public abstract class OperationPresenter<V> : BaseOperationPresenter<V>, IOperationPresenter, IDiscountsHolder
        where V : class, IOperationView
    {
        private readonly IBarcodeService _barcodeService;
        /// <summary>
        /// At most one of these two headers is the working header. The main header wins when both
        /// exist (see CurrentHeader and IsWorkingHeader). Both fields are null until
        /// InitializeHeaders runs, and OnUnloadData disposes them and sets them back to null.
        /// </summary>
        protected UHeader _mainHeader;
        protected UHeader _retailHeader;
        /// <summary>
        /// The lookup lists below are filled on a worker thread by PrepareHeaderData. They then
        /// become the data sources of the header combo boxes. The Initialize* methods read them
        /// back through those descriptors, not through these fields.
        /// </summary>
        private List<PaymentTypeInfo> _paymentTypes;
        private List<PaymentModeInfo> _paymentModes;
        private List<BankInfo> _banks;
        private List<DepotInfo> _depots;
        private IList<DiscountInfo> _discounts;
        private ProductsFilterData _filterData;
        private IDictionary<string, string> _productDisplayProperties;
        private FinalizeOperationConfig _operationConfig;
        protected PerformOperationTask _operationTask;
        private OperationTotals _operationTotals;
        /// <summary>
        /// Set to true while the payment-term derogation question is open. A PaymentTerm change
        /// raised during that time re-enters UpdatePaymentTermAsync, and this flag makes that
        /// nested call skip both its prompt and its recompute.
        /// </summary>
        private bool _isPaymentTermUpdating;
        private ExecutionWatcher _watcher;

        /// <summary>
        /// These names are shared by the navigation actions, PerformActionAsync and
        /// NavigateToProductOptionAsync, so they must match in all three places.
        /// ShouldDisplayPackagings also passes the packagings name to the configuration service as
        /// the item key.
        /// </summary>
        public const string NavigationActionPreview = "Preview";
        public const string NavigationActionExchangeRates = "ExchangeRates";
        public const string NavigationActionPromotions = "Promotions";
        public const string NavigationActionPackagings = "Packagings";
        public const string NavigationActionTargets = "Targets";
        public const string NavigationItemProductDiscounts = "ProductDiscounts";
        public const string NavigationItemProductPromotions = "ProductPromotions";
        public const string NavigationItemProductHistory = "ProductHistory";
        public const string NavigationItemProductImage = "ProductImage";

        protected abstract Operation Operation { get; }

        protected abstract byte SaleTypeID { get; }

        protected abstract bool AllowOperationInFullLockMode { get; }

        /// <summary>
        /// These main-header properties are not copied to the retail header in
        /// OnHeaderPropertyChanged. They are values or masks that each header computes for itself,
        /// so copying them would overwrite the retail header's own totals and exception bits.
        /// </summary>
        private readonly string[] _notKeepInSyncProperties = new string[] { "Value", "VATValue", "TotalValue", "ViceTax", "Weight", "ExceptionsMask" };

        protected OperationPresenter(IOperationService operationService, IBarcodeService barcodeService)
            : base(operationService)
        {
            _barcodeService = barcodeService;
            _watcher = new ExecutionWatcher(Log);
        }

        /// <summary>
        /// Created on first access from the abstract Operation value and cached for the presenter's
        /// lifetime.
        /// </summary>
        protected FinalizeOperationConfig OperationConfig
        {
            get { return _operationConfig ?? (_operationConfig = new FinalizeOperationConfig(Operation)); }
        }

        /// <summary>
        /// The view carries a header ID only when an existing operation is opened. When there is no
        /// ID, a new operation is being entered. This choice affects the titles, the default
        /// filters, the header creation, the first tab shown and the detail-count check.
        /// </summary>
        protected bool AddNewMode
        {
            get { return !View.HeaderID.HasValue; }
        }

        /// <summary>
        /// The filters toolbar is configured after the header view, and DelayLoadDetails postpones
        /// the product list until the data load sets up the headers and the task.
        /// </summary>
        public override void ConfigureView()
        {
            SetTitle();
            AddTabs(null, Resources.CommonTexts_ProductPlural);
            ConfigureNavigationActions();
            ConfigureHeaderView();
            View.FiltersTitle = Resources.Products_FiltersTitle;
            ConfigureProductsToolbar();
            View.DelayLoadDetails = true;
        }

        /// <summary>
        /// Builds the filter flags shown on the toolbar. Example: with assortments licensed, a new
        /// operation and the local recommended-products setting on, Recommended starts selected. An
        /// existing operation also gets Used selected. Without the licence, Recommended and Focus
        /// are removed from the available flags, which leaves only Used.
        /// </summary>
        private void ConfigureProductsToolbar()
        {
            UProductFilters availableFilters = UProductFilters.Used | UProductFilters.Recommended | UProductFilters.Focus;
            UProductFilters selectedFilters = UProductFilters.None;
            bool useOnlyRecommended = false;
            if (ShouldDisplayRecommendedProducts)
            {
                useOnlyRecommended = _operationService.UseOnlyRecommendedProducts;
                // The && binds tighter than ||, so a service that forces recommended-only products
                // selects Recommended even when editing an existing operation.
                if (useOnlyRecommended || AddNewMode && LocalSettings.Instance.UseRecommendedProducts)
                {
                    selectedFilters |= UProductFilters.Recommended;
                }
            }
            else
            {
                availableFilters &= ~(UProductFilters.Recommended | UProductFilters.Focus);
            }
            if (!AddNewMode)
            {
                selectedFilters |= UProductFilters.Used;
            }
            View.ConfigureFiltersToolbar(availableFilters, selectedFilters, useOnlyRecommended, _operationService.UseProductsBarcodes);
        }

        public virtual bool UseProductsMinimalLayout
        {
            get { return false; }
        }

        protected bool ShouldDisplayRecommendedProducts
        {
            get { return IsFeatureLicensed(SalesModule.AssortmentsFeature); }
        }

        protected bool ShouldDisplayTargets
        {
            get { return IsFeatureLicensed(SalesModule.TargetsFeature); }
        }

        protected bool ShouldDisplayPackagings
        {
            get { return _operationService.ConfigurationService.IsNavigationItemAccessible(NavigationActionPackagings, NavigationContext.Visit, CurrentCustomer.ID); }
        }

        /// <summary>
        /// Both conditions must hold: the permission, and the List bit of the StockCheckInOperation
        /// flags setting. Example: if the setting has List plus another bit, masking with List
        /// gives List, so the result is true.
        /// </summary>
        public bool ShouldDisplayCustomerStock
        {
            get
            {
                // Reads _operationTask, so calling this before OnLoadDataAsync creates the task
                // would throw.
                return _operationTask.Permissions.CanGatherCustomerStock
                    && (ApplicationContext.Current.GetSetting<StockCheckMode>("StockCheckInOperation", false) & StockCheckMode.List) == StockCheckMode.List;
            }
        }

        public bool ShouldDisplayMainQuantities
        {
            get { return _operationTask.Permissions.ShouldDisplayMainQuantities; }
        }

        public bool ShouldDisplayRetailQuantities
        {
            get { return _operationTask.Permissions.ShouldDisplayRetailQuantities; }
        }

        public bool ShouldDisplayDamagedQuantities
        {
            get { return _operationTask.Permissions.ShouldDisplayDamagedQuantities; }
        }

        public bool ShouldApplyDiscounts
        {
            get { return _operationTask.Permissions.ShouldApplyDiscounts; }
        }

        public bool AllowDiscountsDerogation
        {
            get { return _operationTask.Permissions.AllowDiscountsDerogation; }
        }

        /// <summary>
        /// Must run after InitializeHeaders and after _depots is filled. Main quantities show when
        /// a main header exists and Main is allowed. Retail quantities also need the current
        /// header's depot to have a retail management unit. Editing rights are simply copies of the
        /// display rights.
        /// </summary>
        protected virtual void UpdateQuantitiesPermissions()
        {
            _operationTask.Permissions.ShouldDisplayMainQuantities = _mainHeader != null && (View.AllowedOperationTypes & OperationTypes.Main) == OperationTypes.Main;
            if (_retailHeader != null && (View.AllowedOperationTypes & OperationTypes.Retail) == OperationTypes.Retail)
            {
                // CurrentHeader is the main header whenever one exists, so when both headers exist
                // the retail check uses the main header's depot.
                int retailDepotID = CurrentHeader.DepotID;
                // SingleOrDefault throws if two depots share the ID. A depot that is missing from
                // the priced-depot list turns retail quantities off.
                DepotInfo retailDepot = _depots.SingleOrDefault(x => x.ID == retailDepotID);
                _operationTask.Permissions.ShouldDisplayRetailQuantities = retailDepot != null ? retailDepot.RetailManagementUnitID.HasValue : false;
            }
            else
            {
                _operationTask.Permissions.ShouldDisplayRetailQuantities = false;
            }
            _operationTask.Permissions.CanEditMainQuantities = _operationTask.Permissions.ShouldDisplayMainQuantities;
            _operationTask.Permissions.CanEditRetailQuantities = _operationTask.Permissions.ShouldDisplayRetailQuantities;
        }

        private void SetTitle()
        {
            string title = null;
            bool addNew = AddNewMode;
            switch (Operation)
            {
                case Operation.Order:
                    title = addNew ? Resources.Operations_NewOrder : Resources.CommonTexts_Order;
                    break;
                case Operation.Sale:
                    title = addNew ? Resources.Operations_NewSale : Resources.CommonTexts_Sale;
                    break;
                case Operation.Return:
                    title = addNew ? Resources.Operations_NewReturn : Resources.CommonTexts_Return;
                    break;
            }
            View.Title = title;
            // The subtitle is null when no customer is selected.
            View.Subtitle = View.SelectedCustomer?.Name;
        }

        private string GetPreviewTitle()
        {
            switch (Operation)
            {
                case Operation.Order:
                    return Resources.Operations_OrderPreview;
                case Operation.Sale:
                    return Resources.Operations_SalePreview;
                case Operation.Return:
                    return Resources.Operations_ReturnPreview;
                default:
                    return null;
            }
        }

        protected sealed override void ConfigureNavigationActions()
        {
            View.AddNavigationActions(ProvideNavigationActions(), null);
        }

        /// <summary>
        /// Preview is always shown on tablets and has an image only there. The other actions start
        /// hidden, and OnRefreshNavigationActions switches them on per category and licence.
        /// </summary>
        protected virtual List<NavigationAction> ProvideNavigationActions()
        {
            return new List<NavigationAction>
            {
                new NavigationAction(NavigationActionPreview, GetPreviewTitle(), null, IsRunningOnPhone ? null : "OperationPreview") { AlwaysShown = !IsRunningOnPhone },
                new NavigationAction(NavigationActionExchangeRates, Resources.Prices_ExchangeRates, null, null) { Visible = false },
                new NavigationAction(NavigationActionPromotions, Resources.CommonTexts_PromotionPlural, null, null) { Visible = false },
                new NavigationAction(NavigationActionTargets, Resources.CommonTexts_TargetPlural, null, null) { Visible = false },
                new NavigationAction(NavigationActionPackagings, Resources.CommonTexts_PackagingPlural, null, null) { Visible = false }
            };
        }

        /// <summary>
        /// Sorting, search, targets, packagings and promotions only make sense on the products
        /// (details) tab. Exchange rates depend only on whether currency prices are used.
        /// </summary>
        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
            View.AllowSort = isDetailsCategory;
            View.SetSearchMode(isDetailsCategory ? (SearchMode.Simple | SearchMode.Advanced) : SearchMode.None, null);
            View.GetNavigationAction(NavigationActionExchangeRates).Visible = _operationService.UseCurrencyPrices;
            View.GetNavigationAction(NavigationActionTargets).Visible = isDetailsCategory && ShouldDisplayTargets;
            View.GetNavigationAction(NavigationActionPackagings).Visible = isDetailsCategory && ShouldDisplayPackagings;
            // Reads _operationTask permissions, so this needs the data load to have created the
            // task.
            View.GetNavigationAction(NavigationActionPromotions).Visible = isDetailsCategory && _operationTask.Permissions.ShouldDisplayPromotions;
        }

        public override async Task PerformActionAsync(NavigationAction action)
        {
            switch (action.Name)
            {
                case NavigationActionPreview:
                    await ShowOperationPreviewAsync();
                    break;
                case NavigationActionExchangeRates:
                    // Each sub-view is disposed when its presentation ends. Exchange rates open on
                    // the header's bank, and packagings and targets open on the current customer.
                    using (IExchangeRatesView exchangeRatesView = GetView<IExchangeRatesView>())
                    {
                        exchangeRatesView.ExchageRateContext = ExchageRateContext.Bank;
                        exchangeRatesView.DefaultEntityID = CurrentHeader.BankID;
                        await View.DisplayPresentationViewAsync(exchangeRatesView, PredefinedButtons.Back, PresentationMode.Default, null);
                    }
                    break;
                case NavigationActionPackagings:
                    using (IPackagingsView packagingsView = GetView<IPackagingsView>())
                    {
                        packagingsView.CustomerID = CurrentCustomer.ID;
                        await View.DisplayPresentationViewAsync(packagingsView, PredefinedButtons.Back, PresentationMode.Default, null);
                    }
                    break;
                case NavigationActionTargets:
                    using (ITargetsView targetsView = GetView<ITargetsView>())
                    {
                        targetsView.CustomerID = CurrentCustomer.ID;
                        await View.DisplayPresentationViewAsync(targetsView, PredefinedButtons.Back, PresentationMode.Default, null);
                    }
                    break;
                case NavigationActionPromotions:
                    await ShowPromotionsAsync(null);
                    break;
                default:
                    await base.PerformActionAsync(action);
                    break;
            }
        }

        /// <summary>
        /// A preview needs a subclass-provided view and at least one product on either header. The
        /// view gets the same permissions and both headers, so it can show main and retail lines.
        /// </summary>
        private async Task ShowOperationPreviewAsync()
        {
            if (OperationHasDetails)
            {
                IPreviewOperationView previewOperationView = GetPreviewOperationView();
                if (previewOperationView != null)
                {
                    try
                    {
                        previewOperationView.Operation = Operation;
                        previewOperationView.Permissions = _operationTask.Permissions;
                        ((IPreviewOperationPresenter)previewOperationView.Presenter).SetHeaders(_mainHeader, _retailHeader);
                        await View.DisplayPresentationViewAsync(previewOperationView, PredefinedButtons.Back, PresentationMode.Default, null);
                    }
                    finally
                    {
                        DisposeHelper.DisposeAndNullify(ref previewOperationView);
                    }
                }
            }
            else
            {
                // The resource key is built from the enum name. For a Sale it becomes
                // "Operations_NoSaleToPreview", so each Operation value needs a matching resource.
                await View.ShowNotificationAsync(Resources.ResourceManager.GetString(string.Format("Operations_No{0}ToPreview", Operation)));
            }
        }

        protected virtual IPreviewOperationView GetPreviewOperationView()
        {
            return null;
        }

        /// <summary>
        /// A new filter object is built on every load and wired to the view before the base load
        /// runs. OnUnloadData unhooks and disposes it.
        /// </summary>
        protected override Task OnBeginLoadViewDataAsync()
        {
            _filterData = new ProductsFilterData();
            _filterData.ConfigureTargetView(View);
            _filterData.FilterChanged += OnFilterDataChanged;
            View.FiltersDataSource = _filterData;
            return base.OnBeginLoadViewDataAsync();
        }

        /// <summary>
        /// The order matters. Lookup lists are read off the UI thread, then checked. The combo
        /// sources must be set before InitializeHeaders, because the Initialize* defaults read them
        /// back from the descriptors. The task needs both headers and the discounts.
        /// LoadDepotDataAsync needs the task's permissions and the depot list.
        /// </summary>
        protected override async Task OnLoadDataAsync()
        {
            View.ShowOverlayView(Resources.CommonTexts_Loading);
            await Task.Run(() => PrepareHeaderData());
            ValidationResult validation = CheckHeaderDataConsistency();
            if (validation.IsValid)
            {
                View.BeginUpdateHeaderLayout(false);
                SetHeaderDataSources();
                InitializeHeaders();
                View.EndUpdateHeaderLayout(false);
                View.SetHeaderDataSource(CurrentHeader);
                // The task gets both headers, either of which may be null, the current discounts
                // and the active derogation. From here on it owns product-level state such as
                // history, stock surveys and line discounts.
                _operationTask = new PerformOperationTask(View, _operationService, Operation, AddNewMode, _mainHeader, _retailHeader, _discounts, View.Restrictions.Derogation);
                View.SetGlobalDiscounts(_operationTask.GlobalDiscounts);
                // Only the display properties that need history data are requested, so history
                // loading can skip work the layout never shows.
                await _operationTask.LoadProductsHistoryAsync(GetProductDisplayProperties().Keys.Where(UProductRowItem.IsHistoryInfoProperty).ToArray());
                await _operationTask.LoadStockSurveysAsync();
                await _operationTask.LoadProductsExpressions();
                UProductRowItem.AddCustomAttributeProperties();
                await LoadDepotDataAsync(CurrentHeader, false);
                await View.HideOverlayViewAsync();
                // A new operation opens on tab 0 and an existing one on tab 1, unless the view
                // already restored a tab.
                if (View.GetSelectedTab() == null)
                {
                    View.SelectTab(AddNewMode ? 0 : 1);
                }
            }
            else
            {
                // If any lookup list is empty, the screen shows the combined message and closes as
                // cancelled without building headers.
                await View.ShowErrorAsync(validation.Message, null);
                View.Result = ViewResult.Cancel;
            }
        }

        /// <summary>
        /// Prepares the product set for the current depot and the three filter levels, against both
        /// headers, before the enumerator in CreateDetailsEnumerator reads it.
        /// </summary>
        protected override void PrepareDetailsData()
        {
            _operationService.ProductManager.PrepareUProducts(Operation, _filterData.DepotID, _filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID, _mainHeader, _retailHeader, ShouldDisplayRecommendedProducts, _operationTask.Permissions.ShouldDisplayPromotions);
        }

        protected override IDelayedEnumerator CreateDetailsEnumerator()
        {
            BusinessObjectConnector<UProduct> products = _operationService.ProductManager.GetUProducts(
                new UProductsFilterInfo(View.SearchBarText, View.IsBarcodeModeEnabled, View.ProductFilters, ShouldHideProductsWithoutStock),
                View.SortDescriptor);
            // Warns only when a barcode search with non-empty text finds zero products. A plain
            // text search with no hits shows an empty list without a warning.
            if (products.ExpectedRows == 0L && !string.IsNullOrEmpty(View.SearchBarText) && View.IsBarcodeModeEnabled)
            {
                View.ShowWarningAsync(Resources.Operations_NoProductFound, null);
            }
            return products;
        }

        /// <summary>
        /// Builds one row per product. History quantities and display values come first. Then
        /// customer stock, thumbnail, expressions, the header links and line discounts are added
        /// from the shared task.
        /// </summary>
        protected override object CreateDetailItem(object itemSource)
        {
            UProductRowItem productItem = new UProductRowItem(itemSource as UProduct);
            PrepareDisplayValues(productItem);
            productItem.CustomerStock = _operationTask.GetCustomerStock(productItem.ID);
            productItem.ImagePath = _operationService.PictureManager.GetThumbnailPath(productItem.BusinessObject);
            _operationTask.RefreshProductExpressions(productItem);
            _operationTask.RefreshUHeaders(productItem);
            _operationTask.RefreshLineDiscounts(productItem);
            return productItem;
        }

        public override void RebindData()
        {
            View.SetHeaderDataSource(CurrentHeader);
            View.FiltersDataSource = _filterData;
        }

        /// <summary>
        /// Header and filter event handlers are detached before disposal so that late events do not
        /// reach disposed objects. The static exchange-rate repository and the custom row
        /// attributes are process-wide, so they are cleared here too.
        /// </summary>
        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            if (_mainHeader != null)
            {
                _mainHeader.PropertyChanged -= OnHeaderPropertyChanged;
                DisposeHelper.DisposeAndNullify(ref _mainHeader);
            }
            if (_retailHeader != null)
            {
                _retailHeader.PropertyChanged -= OnHeaderPropertyChanged;
                DisposeHelper.DisposeAndNullify(ref _retailHeader);
            }
            if (_productDisplayProperties != null)
            {
                _productDisplayProperties.Clear();
                _productDisplayProperties = null;
            }
            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }
            _operationTotals = null;
            View.FiltersDataSource = null;
            UProduct.ExchangeRatesRepository = null;
            UProductRowItem.RemoveCustomAttributeProperties();
        }

        /// <summary>
        /// Runs only for the working header, so a retail-header depot change has no effect while a
        /// main header exists. It recomputes permissions, resets the filters to the header's depot
        /// and rebuilds sorting, promotions, filters, global discounts and totals. Any exception is
        /// handed to the view instead of being thrown.
        /// </summary>
        protected virtual async Task LoadDepotDataAsync(UHeader header, bool showNotifications = false)
        {
            try
            {
                if (IsWorkingHeader(header))
                {
                    UpdateQuantitiesPermissions();
                    View.ResetDetailsDataBinding();
                    _filterData.Reset(false);
                    _filterData.DepotID = header.DepotID;
                    SetSortingProperties();
                    // The product-data refresh named by UpdateVANProducts is only needed when
                    // entering a new sale. It runs on a worker thread.
                    if (Operation == Operation.Sale && AddNewMode)
                    {
                        await Task.Run(() => _operationService.ProductManager.UpdateVANProducts());
                    }
                    await PreparePromotionsAsync();
                    await LoadFiltersDataAsync(1, true, showNotifications);
                    _operationTask.RefreshGlobalDiscounts();
                    UpdateTotals();
                }
            }
            catch (Exception ex)
            {
                await View.HandleExceptionAsync(ex);
            }
        }

        public override bool IsDataChanged()
        {
            // True when either header that exists reports unsaved changes.
            return _mainHeader != null && _mainHeader.HasChanges() || _retailHeader != null && _retailHeader.HasChanges();
        }

        /// <summary>
        /// Saving is delegated to a finalize task over both headers, with the active derogation.
        /// Its result is the save outcome.
        /// </summary>
        public override async Task<bool> SaveDataAsync()
        {
            return await new FinalizeOperationTask(View, _operationService, _mainHeader, _retailHeader, View.Restrictions.Derogation, false).ExecuteAsync();
        }

        /// <summary>
        /// Runs on a worker thread from OnLoadDataAsync. Payment types come from the view's
        /// allowed-types restriction. Modes, banks and depots are active items sorted by name or
        /// code. Only depots with the HasPrices property bit are kept.
        /// </summary>
        protected override void PrepareHeaderData()
        {
            _paymentTypes = PaymentTypeInfo.GetPaymentTypes(View.Restrictions.PaymentTypes);
            _paymentModes = PaymentModeInfo.GetList(PaymentModeInfo.ActiveObjectFilter, new PropertySortDescriptor("Name", SortDirection.Ascending));
            _banks = BankInfo.GetList(BankInfo.ActiveObjectFilter, new PropertySortDescriptor("Code", SortDirection.Ascending));
            _depots = DepotInfo.GetList(
                DepotInfo.ActiveObjectFilter.And(DepotInfo.PropertyMatchMask("PropertiesMask", DepotProperties.HasPrices)),
                new PropertySortDescriptor("Name", SortDirection.Ascending));
            _discounts = _operationService.PriceManager.GetCurrentDiscounts();
        }

        /// <summary>
        /// Only payment types, modes and banks are checked, and the messages are joined one per
        /// line. An empty depot list does not fail here. RefreshDepots handles it by showing an
        /// error on the depot field.
        /// </summary>
        protected virtual ValidationResult CheckHeaderDataConsistency()
        {
            ValidationResult result = new ValidationResult(true, null);
            StringBuilder messages = new StringBuilder();
            if (_paymentTypes.Count == 0)
            {
                messages.AppendLine(Resources.Operations_NoPaymentTypeAvailable);
            }
            if (_paymentModes.Count == 0)
            {
                messages.AppendLine(Resources.Operations_NoPaymentModeAvailable);
            }
            if (_banks.Count == 0)
            {
                messages.AppendLine(Resources.Operations_NoBankAvailable);
            }
            if (messages.Length > 0)
            {
                result.IsValid = false;
                result.Message = messages.ToString();
            }
            return result;
        }

        /// <summary>
        /// Each descriptor is optional, because a subclass may not add that header field. Missing
        /// fields are skipped, and their Initialize* defaults then do nothing.
        /// </summary>
        protected override void SetHeaderDataSources()
        {
            DetailComboBoxItemDescriptor paymentTypeDescriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("PaymentTypeID");
            if (paymentTypeDescriptor != null)
            {
                paymentTypeDescriptor.DataSource = _paymentTypes;
                View.UpdateHeaderItemProperties(paymentTypeDescriptor);
            }
            DetailComboBoxItemDescriptor paymentModeDescriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("PaymentModeID");
            if (paymentModeDescriptor != null)
            {
                paymentModeDescriptor.DataSource = _paymentModes;
                View.UpdateHeaderItemProperties(paymentModeDescriptor);
            }
            DetailComboBoxItemDescriptor bankDescriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("BankID");
            if (bankDescriptor != null)
            {
                bankDescriptor.DataSource = _banks;
                View.UpdateHeaderItemProperties(bankDescriptor);
            }
            DetailComboBoxItemDescriptor depotDescriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("DepotID");
            if (depotDescriptor != null)
            {
                depotDescriptor.DataSource = _depots;
                View.UpdateHeaderItemProperties(depotDescriptor);
            }
        }

        /// <summary>
        /// For an existing header, its Main flag decides which field holds it. The other operation
        /// type is removed from the allowed types, so only one header is ever edited. For a new
        /// operation, a header is created for each allowed type.
        /// </summary>
        private void InitializeHeaders()
        {
            if (!AddNewMode)
            {
                UHeader header = UHeader.GetByID(View.HeaderID.Value);
                // For orders only, a positive OrderExtraUnitID setting replaces the loaded
                // header's measure unit. A value of 0 or less leaves the unit unchanged.
                int extraUnitID = ApplicationContext.Current.GetSetting<int>("OrderExtraUnitID", false);
                if (extraUnitID > 0 && header.Operation == Operation.Order)
                {
                    header.MeasureUnitID = extraUnitID;
                }
                if (header.Main)
                {
                    _mainHeader = header;
                    _mainHeader.PropertyChanged += OnHeaderPropertyChanged;
                    View.AllowedOperationTypes &= ~OperationTypes.Retail;
                }
                else
                {
                    _retailHeader = header;
                    _retailHeader.PropertyChanged += OnHeaderPropertyChanged;
                    View.AllowedOperationTypes &= ~OperationTypes.Main;
                }
            }
            else
            {
                if ((View.AllowedOperationTypes & OperationTypes.Main) == OperationTypes.Main)
                {
                    _mainHeader = CreateHeader(true);
                    _mainHeader.PropertyChanged += OnHeaderPropertyChanged;
                }
                if ((View.AllowedOperationTypes & OperationTypes.Retail) == OperationTypes.Retail)
                {
                    // When a main header exists, the retail header copies its visit, customer,
                    // payment, bank, depot and derogation fields instead of resolving them again,
                    // so both start in sync. Its date is 30 seconds later. Example: a main header
                    // dated 10:00:00 gives a retail header dated 10:00:30.
                    if (_mainHeader != null)
                    {
                        _retailHeader = UHeader.CreateNew();
                        _retailHeader.Main = false;
                        _retailHeader.SaleTypeID = _mainHeader.SaleTypeID;
                        _retailHeader.VisitID = _mainHeader.VisitID;
                        _retailHeader.CustomerID = _mainHeader.CustomerID;
                        _retailHeader.EmployeeID = _mainHeader.EmployeeID;
                        _retailHeader.Date = _mainHeader.Date.AddSeconds(30d);
                        _retailHeader.DeliveryDate = _mainHeader.DeliveryDate;
                        _retailHeader.PaymentTypeID = _mainHeader.PaymentTypeID;
                        _retailHeader.PaymentTerm = _mainHeader.PaymentTerm;
                        _retailHeader.PaymentModeID = _mainHeader.PaymentModeID;
                        _retailHeader.BankID = _mainHeader.BankID;
                        _retailHeader.DepotID = _mainHeader.DepotID;
                        _retailHeader.DistributorDepotID = _mainHeader.DistributorDepotID;
                        _retailHeader.OperatorID = _mainHeader.OperatorID;
                        _retailHeader.ExceptionsMask = _mainHeader.ExceptionsMask;
                        _retailHeader.DerogationID = _mainHeader.DerogationID;
                        _retailHeader.MeasureUnitID = _mainHeader.MeasureUnitID;
                    }
                    else
                    {
                        _retailHeader = CreateHeader(false);
                    }
                    _retailHeader.PropertyChanged += OnHeaderPropertyChanged;
                }
            }
            // Throws if the allowed types included neither Main nor Retail. Otherwise
            // RefreshCurrentHeader syncs the header fields with the chosen header.
            if (CurrentHeader == null)
            {
                throw new BugCheckException("Current header is not initialized.");
            }
            RefreshCurrentHeader();
        }

        /// <summary>
        /// The current customer must be the one in the current visit, otherwise this throws.
        /// Payment type is resolved before the term, because the term depends on the type.
        /// InitializePaymentType also narrows the payment modes before InitializePaymentMode picks
        /// one. The depot is resolved last.
        /// </summary>
        protected virtual UHeader CreateHeader(bool main)
        {
            if (CurrentCustomer.ID != ApplicationContext.Current.CurrentVisit.CustomerID)
            {
                throw new BugCheckException(string.Format("Customer mismatch! currentCustomer.ID = {0}, currentVisit.CustomerID={1}", CurrentCustomer.ID, ApplicationContext.Current.CurrentVisit.CustomerID));
            }
            UHeader header = UHeader.CreateNew();
            header.SaleTypeID = SaleTypeID;
            header.Main = main;
            header.VisitID = ApplicationContext.Current.CurrentVisit.ID;
            header.CustomerID = ApplicationContext.Current.CurrentVisit.CustomerID;
            header.EmployeeID = ApplicationContext.Current.CurrentEmployeeInfo.ID;
            // Each new header takes the current local time plus the view's exception mask and
            // derogation.
            header.Date = DateTime.Now;
            header.ExceptionsMask = View.Restrictions.ExceptionsMask;
            header.DerogationID = View.Restrictions.CurrentDerogationID;
            InitializePaymentType(ref header);
            InitializePaymentTerm(ref header);
            InitializePaymentMode(ref header);
            InitializeBank(ref header);
            InitializeDepot(ref header);
            return header;
        }

        protected UHeader CurrentHeader
        {
            get { return _mainHeader ?? _retailHeader; }
        }

        /// <summary>
        /// A main header always counts as working. A retail header counts only when there is no
        /// main header and it is the stored retail header. So with both headers present,
        /// retail-only changes skip working-header refreshes.
        /// </summary>
        protected bool IsWorkingHeader(UHeader header)
        {
            if (header.Main)
            {
                return true;
            }
            return _mainHeader == null && _retailHeader.Equals(header);
        }

        /// <summary>
        /// Runs once after the headers are set up. It relabels the preferred-day payment type, sets
        /// the payment-term field range, filters the modes and depots, locks the bank if needed and
        /// installs exchange rates without recomputing.
        /// </summary>
        protected virtual void RefreshCurrentHeader()
        {
            RefreshPaymentTypes();
            RefreshPaymentTerm();
            RefreshPaymentModes(CurrentHeader);
            RefreshDepots(true);
            RefreshBank();
            RefreshExchangeRates(false);
        }

        /// <summary>
        /// This is an async void event handler. The header-specific handling is awaited first. Only
        /// then is a main-header change copied to the retail header, except for the properties in
        /// _notKeepInSyncProperties. The copy raises the retail header's own PropertyChanged, which
        /// brings it back here with Main false.
        /// </summary>
        private async void OnHeaderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UHeader header = sender as UHeader;
            Log.Debug(string.Format("OnHeaderPropertyChanged (main={0}): {1}", header.Main, e.PropertyName));
            await HandleHeaderPropertyChanged(header, e.PropertyName);
            if (header.Main && _retailHeader != null && Array.IndexOf(_notKeepInSyncProperties, e.PropertyName) < 0)
            {
                _retailHeader.SetPropertyValue(e.PropertyName, header.GetPropertyValue(e.PropertyName));
            }
        }

        /// <summary>
        /// Reacts per property name. "Details" changes lock or unlock the depot and bank fields. A
        /// delivery date change recomputes a preferred-day term. A payment type change resets the
        /// term, derogation and modes and reapplies discounts. Bank changes reload promotions and
        /// rates. Depot changes reload depot data. Value-like changes update totals.
        /// </summary>
        protected virtual async Task HandleHeaderPropertyChanged(UHeader header, string propertyName)
        {
            switch (propertyName)
            {
                case "Details":
                    RefreshDepots(false);
                    RefreshBank();
                    break;
                case "DeliveryDate":
                    if (header.PaymentTypeID == (int)PaymentTypes.PreferredDay)
                    {
                        InitializePaymentTerm(ref header);
                    }
                    if (IsWorkingHeader(header))
                    {
                        RefreshPaymentTypes();
                    }
                    break;
                case "PaymentTypeID":
                    if (IsWorkingHeader(header))
                    {
                        RefreshPaymentTerm();
                        if (header.PaymentTypeID != (int)PaymentTypes.ExplicitTerm)
                        {
                            ResetPaymentTermDerogation();
                        }
                        RefreshPaymentModes(header);
                    }
                    // Runs for every header, working or not, so the retail header's term also
                    // follows its own payment type when the main header's type is copied onto it.
                    InitializePaymentTerm(ref header);
                    await ApplyGlobalDiscountsAsync(header);
                    UpdateCurrentCredit();
                    break;
                case "PaymentTerm":
                    await UpdatePaymentTermAsync(header);
                    break;
                case "BankID":
                    if (IsWorkingHeader(header))
                    {
                        await PreparePromotionsAsync();
                        RefreshExchangeRates(true);
                        View.RebindDetailsList();
                    }
                    break;
                case "DepotID":
                    await LoadDepotDataAsync(header, true);
                    break;
                case "Value":
                case "VATValue":
                case "TotalValue":
                case "Weight":
                    // The retail flag is the opposite of Main, so totals are read from the header
                    // that raised the change.
                    UpdateTotals(propertyName, !header.Main);
                    break;
            }
        }

        protected void ConfigurePaymentTypes()
        {
            DetailComboBoxItemDescriptor descriptor = new DetailComboBoxItemDescriptor(Resources.CommonTexts_PaymentType, "PaymentTypeID", null, null, null)
            {
                ImageName = "OperationPaymentType",
                ValueMember = "ID",
                DisplayMember = "Name"
            };
            View.AddHeaderComboBoxItem(descriptor);
        }

        /// <summary>
        /// Does nothing without a non-empty payment-type list. PreferredDay wins if allowed.
        /// Otherwise Term is chosen when allowed and a term above 0 is found: the customer's term,
        /// else the owner's when the customer is not the owner, else DefaultPaymentTerm. Otherwise
        /// DownPayment is used. If the choice is not allowed, the first allowed flag is used.
        /// </summary>
        private void InitializePaymentType(ref UHeader header)
        {
            if (!(View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("PaymentTypeID")?.DataSource as List<PaymentTypeInfo>).IsNullOrEmpty())
            {
                PaymentTypes allowedTypes = View.Restrictions.PaymentTypes;
                PaymentTypes paymentType = PaymentTypes.DownPayment;
                if ((allowedTypes & PaymentTypes.PreferredDay) == PaymentTypes.PreferredDay)
                {
                    paymentType = PaymentTypes.PreferredDay;
                }
                else if ((allowedTypes & PaymentTypes.Term) == PaymentTypes.Term)
                {
                    int paymentTerm = 0;
                    int? customerTerm = CurrentCustomer.PaymentTerm;
                    // A customer term of 0 still counts as having a value. Owner and default terms
                    // are not consulted then, and the choice stays DownPayment. Example: allowed
                    // types are Term and DownPayment, the customer has no term and the owner term
                    // is 15, so the result is Term.
                    if (customerTerm.HasValue)
                    {
                        paymentTerm = customerTerm.Value;
                    }
                    else
                    {
                        int? ownerTerm = null;
                        if (!CurrentCustomer.IsOwner)
                        {
                            ownerTerm = CurrentCustomer.Owner.PaymentTerm;
                            if (ownerTerm.HasValue)
                            {
                                paymentTerm = ownerTerm.Value;
                            }
                        }
                        if (!ownerTerm.HasValue)
                        {
                            paymentTerm = ApplicationContext.Current.GetSetting<int>("DefaultPaymentTerm", false);
                        }
                    }
                    if (paymentTerm > 0)
                    {
                        paymentType = PaymentTypes.Term;
                    }
                }
                if ((allowedTypes & paymentType) == 0)
                {
                    paymentType = (PaymentTypes)TypeHelper.GetEnumFlags(typeof(PaymentTypes), allowedTypes).GetValue(0);
                }
                header.PaymentTypeID = Convert.ToInt32(paymentType);
                // For a sale, this narrows the mode list to match the new type before
                // InitializePaymentMode picks a mode from it.
                RefreshPaymentModes(header);
            }
        }

        /// <summary>
        /// Relabels the preferred-day entry with its computed payment date. A negative customer
        /// PaymentDay is a DayInfo ID, taken as its absolute value, and starts from the delivery
        /// date when one is set. A non-negative PaymentDay is passed directly from the header date.
        /// </summary>
        protected void RefreshPaymentTypes()
        {
            DetailComboBoxItemDescriptor descriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("PaymentTypeID");
            if (descriptor != null)
            {
                List<PaymentTypeInfo> paymentTypes = descriptor.DataSource as List<PaymentTypeInfo>;
                PaymentTypeInfo paymentDayType = paymentTypes != null ? paymentTypes.FirstOrDefault(x => x.ID == (int)PaymentTypes.PreferredDay) : null;
                if (paymentDayType != null)
                {
                    DateTime startDate = CurrentHeader.Date.Date;
                    DateTime paymentDate;
                    if (CurrentCustomer.PaymentDay < 0)
                    {
                        if (CurrentHeader.DeliveryDate.HasValue)
                        {
                            startDate = CurrentHeader.DeliveryDate.Value.Date;
                        }
                        DayInfo dayInfo = DayInfo.GetByID(Math.Abs(CurrentCustomer.PaymentDay));
                        paymentDate = DateTimeUtils.GetNextDay(startDate, dayInfo.DayOfWeek, CurrentCustomer.PaymentTerm.GetValueOrDefault());
                    }
                    else
                    {
                        paymentDate = DateTimeUtils.GetNextDay(startDate, CurrentCustomer.PaymentDay, CurrentCustomer.PaymentTerm.GetValueOrDefault());
                    }
                    string name = TypeHelper.GetEnumFriendlyName(typeof(PaymentTypes), PaymentTypes.PreferredDay) + " (" + Utilities.FormatShortDate(paymentDate, false, false) + ")";
                    if (paymentDayType.Name != name)
                    {
                        paymentDayType.Name = name;
                        // ToList creates a new list instance, so the combo box sees a new source
                        // and redraws the relabelled entry. This happens only when the name
                        // actually changed.
                        descriptor.DataSource = paymentTypes.ToList();
                        View.UpdateHeaderItemProperties(descriptor);
                    }
                }
            }
        }

        protected void ConfigurePaymentTerm()
        {
            View.AddHeaderNumericItem(new DetailNumericItemDescriptor(Resources.Operations_PaymentTerm, "PaymentTerm", 0)
            {
                ImageName = "OperationPaymentTerm",
                DisplayFormat = "{0} " + Resources.CommonTexts_DayPlural.ToLower()
            }, null);
        }

        /// <summary>
        /// Sets PaymentTerm from the payment type: 0 for DownPayment, -1 for Advance, -1000 for
        /// Term, and the customer or owner term (default 0) for the term types. ExplicitTerm and
        /// PreferredDay are computed. Every path then clears the PaymentTermDerogation exception
        /// bit.
        /// </summary>
        protected void InitializePaymentTerm(ref UHeader header)
        {
            switch ((PaymentTypes)header.PaymentTypeID)
            {
                case PaymentTypes.DownPayment:
                    header.PaymentTerm = 0;
                    break;
                case PaymentTypes.Advance:
                    header.PaymentTerm = -1;
                    break;
                case PaymentTypes.Term:
                    header.PaymentTerm = -1000;
                    break;
                case PaymentTypes.CustomerTerm:
                    header.PaymentTerm = CurrentCustomer.PaymentTerm.GetValueOrDefault(0);
                    break;
                case PaymentTypes.OwnerTerm:
                    header.PaymentTerm = CurrentCustomer.Owner.PaymentTerm.GetValueOrDefault(0);
                    break;
                case PaymentTypes.ExplicitTerm:
                    // Never negative. When MaxPaymentTermFromCustomer is set, the customer term is
                    // used. Otherwise the smaller of MaxPaymentTerm and the customer term is used.
                    // Example: a MaxPaymentTerm of 60 and a customer term of 90 give 60. A
                    // customer with no term gives min(60, 0) = 0.
                    header.PaymentTerm = Math.Max(0, ApplicationContext.Current.GetSetting<bool>("MaxPaymentTermFromCustomer", false)
                        ? CurrentCustomer.PaymentTerm.GetValueOrDefault(0)
                        : Math.Min(ApplicationContext.Current.GetSetting<int>("MaxPaymentTerm", false), CurrentCustomer.PaymentTerm.GetValueOrDefault(0)));
                    break;
                case PaymentTypes.PreferredDay:
                    {
                        DateTime startDate = header.Date.Date;
                        DateTime paymentDate;
                        if (CurrentCustomer.PaymentDay < 0)
                        {
                            if (header.DeliveryDate.HasValue)
                            {
                                startDate = header.DeliveryDate.Value.Date;
                            }
                            DayInfo dayInfo = DayInfo.GetByID(Math.Abs(CurrentCustomer.PaymentDay));
                            paymentDate = DateTimeUtils.GetNextDay(startDate, dayInfo.DayOfWeek, CurrentCustomer.PaymentTerm.GetValueOrDefault());
                        }
                        else
                        {
                            paymentDate = DateTimeUtils.GetNextDay(startDate, CurrentCustomer.PaymentDay, CurrentCustomer.PaymentTerm.GetValueOrDefault());
                        }
                        // The term is the day count from the start date to the next payment date.
                        // For example, a payment date 10 days after the start gives a term of 10.
                        // It uses the same date rules as RefreshPaymentTypes, so the label and the
                        // term agree.
                        header.PaymentTerm = Convert.ToInt32((paymentDate - startDate).TotalDays);
                        break;
                    }
            }
            header.ExceptionsMask &= ~OperationExceptionsMask.PaymentTermDerogation;
        }

        /// <summary>
        /// Sets the term field's range and state per payment type. DownPayment and Term hide the
        /// field. Customer, owner and preferred-day terms show it read-only. Advance allows -1000
        /// to -1. ExplicitTerm allows 0 up to ExplicitMaxPaymentTerm.
        /// </summary>
        private void RefreshPaymentTerm()
        {
            DetailNumericItemDescriptor descriptor = View.GetHeaderItemProperties<DetailNumericItemDescriptor>("PaymentTerm");
            if (descriptor != null)
            {
                switch ((PaymentTypes)CurrentHeader.PaymentTypeID)
                {
                    case PaymentTypes.DownPayment:
                    case PaymentTypes.Term:
                        descriptor.MinValue = -1000;
                        descriptor.MaxValue = 1000;
                        descriptor.Visible = false;
                        break;
                    case PaymentTypes.CustomerTerm:
                    case PaymentTypes.OwnerTerm:
                    case PaymentTypes.PreferredDay:
                        descriptor.MinValue = -1000;
                        descriptor.MaxValue = 1000;
                        descriptor.Visible = true;
                        descriptor.Enabled = false;
                        break;
                    case PaymentTypes.Advance:
                        descriptor.MinValue = -1000;
                        descriptor.MaxValue = decimal.MinusOne;
                        descriptor.Visible = true;
                        descriptor.Enabled = true;
                        break;
                    case PaymentTypes.ExplicitTerm:
                        descriptor.MinValue = decimal.Zero;
                        descriptor.MaxValue = ExplicitMaxPaymentTerm;
                        descriptor.Visible = true;
                        descriptor.Enabled = true;
                        break;
                }
                View.UpdateHeaderItemProperties(descriptor);
            }
        }

        /// <summary>
        /// Only sales filter modes. Under DownPayment, only modes with the Cash bit whose document
        /// type is Receipt remain. Other types use the full list.
        /// </summary>
        private void RefreshPaymentModes(UHeader header)
        {
            if (header.Operation == Operation.Sale)
            {
                DetailComboBoxItemDescriptor descriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("PaymentModeID");
                if (descriptor != null)
                {
                    List<PaymentModeInfo> paymentModes = _paymentModes;
                    if (header.PaymentTypeID == (int)PaymentTypes.DownPayment)
                    {
                        paymentModes = _paymentModes
                            .Where(p => p.PropertiesMask.HasFlag(PaymentModeProperties.Cash) && p.DocumentType == DocumentType.Receipt)
                            .ToList();
                    }
                    // The data source is replaced only when its count differs from the new list,
                    // so the filtered and full lists are told apart by size alone.
                    if (descriptor.DataSource == null || descriptor.DataSource.Count != paymentModes.Count)
                    {
                        descriptor.DataSource = paymentModes;
                    }
                    View.UpdateHeaderItemProperties(descriptor);
                }
            }
        }

        /// <summary>
        /// When MaxPaymentTermFromCustomer is set, the customer term (or 0) is the cap. Otherwise
        /// MaxPaymentTerm is used, lowered to the customer term when term derogation is allowed and
        /// the derogation mode is Before. The result is never below 0.
        /// </summary>
        private int ExplicitMaxPaymentTerm
        {
            get
            {
                if (ApplicationContext.Current.GetSetting<bool>("MaxPaymentTermFromCustomer", false))
                {
                    return CurrentCustomer.PaymentTerm.GetValueOrDefault(0);
                }
                int maxPaymentTerm = ApplicationContext.Current.GetSetting<int>("MaxPaymentTerm", false);
                if (_operationTask.Permissions.AllowPaymentTermDerogation
                    && ApplicationContext.Current.GetSetting<OrderDerogationMode>("OrderDerogation", false) == OrderDerogationMode.Before)
                {
                    // A customer without a term defaults to maxPaymentTerm here, so the minimum
                    // leaves the cap unchanged. Example: a cap of 60 and a customer term of 45
                    // give 45. A customer with no term gives 60.
                    maxPaymentTerm = Math.Min(CurrentCustomer.PaymentTerm.GetValueOrDefault(maxPaymentTerm), maxPaymentTerm);
                }
                return Math.Max(0, maxPaymentTerm);
            }
        }

        /// <summary>
        /// Only for the working header, when term derogation is allowed and a derogation object
        /// exists. A term above the customer's term asks once to record a derogation, and a No
        /// answer restores the previous term. A term at or below the customer's term drops an
        /// existing derogation. The exception bit, the payment terms, discounts and credit are then
        /// updated.
        /// </summary>
        private async Task UpdatePaymentTermAsync(UHeader header)
        {
            Derogation derogation = View.Restrictions.Derogation;
            if (IsWorkingHeader(header) && !_isPaymentTermUpdating && _operationTask.Permissions.AllowPaymentTermDerogation && derogation != null)
            {
                bool hasPaymentTermDerogation = derogation.HasExceptions(DerogationType.PaymentTerm);
                // The comparison uses a nullable int. If the customer has no term it is false, and
                // the method goes to the else branch.
                if (header.PaymentTerm > CurrentCustomer.PaymentTerm)
                {
                    if (!hasPaymentTermDerogation)
                    {
                        _isPaymentTermUpdating = true;
                        // The flag stays set across the await, so any PaymentTerm change raised
                        // while asking or restoring is ignored by the nested call.
                        if (await View.ShowYesNoQuestionAsync(Resources.Operations_PaymentTermDerogationConfirmation, null) == ViewResult.Yes)
                        {
                            derogation.SetExceptions(DerogationType.PaymentTerm, OperationExceptionsMask.None);
                        }
                        else
                        {
                            header.RestorePreviousPaymentTerm();
                        }
                        _isPaymentTermUpdating = false;
                    }
                }
                else if (hasPaymentTermDerogation)
                {
                    ResetPaymentTermDerogation();
                }
            }
            // This part also runs for non-working headers and when derogation is not allowed. In
            // those cases only the payment terms, discounts and credit are refreshed.
            if (!_isPaymentTermUpdating)
            {
                if (_operationTask.Permissions.AllowPaymentTermDerogation && derogation != null)
                {
                    if (derogation.HasExceptions(DerogationType.PaymentTerm))
                    {
                        header.ExceptionsMask |= OperationExceptionsMask.PaymentTermDerogation;
                    }
                    else
                    {
                        header.ExceptionsMask &= ~OperationExceptionsMask.PaymentTermDerogation;
                    }
                }
                header.UpdatePaymentTerms();
                await ApplyGlobalDiscountsAsync(header);
                UpdateCurrentCredit();
            }
        }

        /// <summary>
        /// Clears a recorded payment-term derogation and tells the user it is no longer needed. It
        /// does nothing when derogation is not allowed or none is recorded.
        /// </summary>
        private void ResetPaymentTermDerogation()
        {
            if (_operationTask.Permissions.AllowPaymentTermDerogation)
            {
                Derogation derogation = View.Restrictions.Derogation;
                if (derogation != null && derogation.HasExceptions(DerogationType.PaymentTerm))
                {
                    derogation.ClearExceptions(DerogationType.PaymentTerm);
                    View.ShowNotificationAsync(Resources.Operations_PaymentTermDerogationNotNeeded);
                }
            }
        }

        protected void ConfigurePaymentModes()
        {
            DetailComboBoxItemDescriptor descriptor = new DetailComboBoxItemDescriptor(Resources.CommonTexts_PaymentMode, "PaymentModeID", null, null, null)
            {
                ImageName = "OperationPaymentMode",
                ValueMember = "ID",
                DisplayMember = "Name"
            };
            View.AddHeaderComboBoxItem(descriptor);
        }

        /// <summary>
        /// Picks the first match in this order: the customer's mode, the owner's mode (when the
        /// customer is not the owner), the mode flagged default, and finally the first mode in the
        /// list. An empty list would fail at index 0. SingleOrDefault throws if two modes match.
        /// </summary>
        private void InitializePaymentMode(ref UHeader header)
        {
            List<PaymentModeInfo> paymentModes = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("PaymentModeID")?.DataSource as List<PaymentModeInfo>;
            if (paymentModes != null)
            {
                PaymentModeInfo customerPaymentMode = paymentModes.SingleOrDefault(pm => pm.ID == CurrentCustomer.PaymentModeID);
                if (customerPaymentMode != null)
                {
                    header.PaymentModeID = customerPaymentMode.ID;
                    return;
                }
                PaymentModeInfo ownerPaymentMode = null;
                if (!CurrentCustomer.IsOwner)
                {
                    ownerPaymentMode = paymentModes.SingleOrDefault(pm => pm.ID == CurrentCustomer.Owner.PaymentModeID);
                }
                if (ownerPaymentMode != null)
                {
                    header.PaymentModeID = ownerPaymentMode.ID;
                    return;
                }
                PaymentModeInfo defaultPaymentMode = paymentModes.SingleOrDefault(pm => pm.IsDefault);
                header.PaymentModeID = defaultPaymentMode != null ? defaultPaymentMode.ID : paymentModes[0].ID;
            }
        }

        /// <summary>
        /// The bank field is visible only when currency prices are used, but its data source and
        /// default are always set.
        /// </summary>
        protected void ConfigureBanks()
        {
            DetailComboBoxItemDescriptor descriptor = new DetailComboBoxItemDescriptor(Resources.CommonTexts_Bank, "BankID", null, null, null)
            {
                ImageName = "OperationBank",
                ValueMember = "ID",
                DisplayMember = "Code",
                Visible = _operationService.UseCurrencyPrices
            };
            View.AddHeaderComboBoxItem(descriptor);
        }

        /// <summary>
        /// The bank is locked once either header has products, because line prices depend on its
        /// exchange rates.
        /// </summary>
        protected void RefreshBank()
        {
            DetailComboBoxItemDescriptor descriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("BankID");
            if (descriptor != null)
            {
                descriptor.Enabled = !OperationHasDetails;
                View.UpdateHeaderItemProperties(descriptor);
            }
        }

        /// <summary>
        /// The order is the reverse of payment modes. The owner's bank wins over the customer's,
        /// then comes the default bank, then the first bank in the list.
        /// </summary>
        private void InitializeBank(ref UHeader header)
        {
            List<BankInfo> banks = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("BankID")?.DataSource as List<BankInfo>;
            if (banks != null)
            {
                BankInfo ownerBank = null;
                if (!CurrentCustomer.IsOwner)
                {
                    ownerBank = banks.SingleOrDefault(b => b.ID == CurrentCustomer.Owner.BankID);
                }
                if (ownerBank != null)
                {
                    header.BankID = ownerBank.ID;
                    return;
                }
                BankInfo customerBank = banks.SingleOrDefault(b => b.ID == CurrentCustomer.BankID);
                if (customerBank != null)
                {
                    header.BankID = customerBank.ID;
                    return;
                }
                BankInfo defaultBank = banks.SingleOrDefault(b => b.IsDefault);
                header.BankID = defaultBank != null ? defaultBank.ID : banks[0].ID;
            }
        }

        /// <summary>
        /// Installs a static repository on UProduct, so every product reads rates for the current
        /// header's bank and date. SaleTypeID 0 picks the last available rate. Any other sale type
        /// picks by the given date. With recompute, the header's values are recalculated using the
        /// new rates.
        /// </summary>
        private void RefreshExchangeRates(bool recompute)
        {
            if (_operationService.UseCurrencyPrices)
            {
                UProduct.ExchangeRatesRepository = new ExchangeRatesRepository(_operationService.PriceManager, CurrentHeader.BankID, CurrentHeader.Date)
                {
                    DefaultPickMode = CurrentHeader.SaleTypeID == 0
                        ? ExchangeRatesRepository.ExchangeRatePickMode.LastAvailable
                        : ExchangeRatesRepository.ExchangeRatePickMode.ByProvidedDate
                };
                if (recompute)
                {
                    CurrentHeader.Compute(true);
                }
            }
        }

        protected void ConfigureDepots()
        {
            DetailComboBoxItemDescriptor descriptor = new DetailComboBoxItemDescriptor(Resources.CommonTexts_Depot, "DepotID", null, null, null)
            {
                ImageName = "OperationDepot",
                ValueMember = "ID",
                DisplayMember = "Name",
                Mandatory = true
            };
            View.AddHeaderComboBoxItem(descriptor);
        }

        /// <summary>
        /// When rebinding, without the UseEmployeeDepot setting only the header's own depot
        /// remains. With that setting and only Retail allowed, depots lacking a retail management
        /// unit are removed. The field locks once there are products. When no depots remain it also
        /// locks, shows an error and allows an empty selection.
        /// </summary>
        protected void RefreshDepots(bool rebind = false)
        {
            DetailComboBoxItemDescriptor descriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("DepotID");
            if (descriptor != null)
            {
                List<DepotInfo> depots = descriptor.DataSource as List<DepotInfo>;
                if (depots != null && rebind)
                {
                    BusinessObjectCollection<DepotInfo> depotsCollection = new BusinessObjectCollection<DepotInfo>(depots);
                    if (!ApplicationContext.Current.GetSetting<bool>("UseEmployeeDepot", false))
                    {
                        depotsCollection.ApplyFilter(DepotInfo.PropertyEquals("ID", CurrentHeader.DepotID));
                    }
                    else if (View.AllowedOperationTypes == OperationTypes.Retail)
                    {
                        depotsCollection.ApplyFilter(DepotInfo.PropertyIsNotNull("RetailManagementUnitID"));
                    }
                    depots = depotsCollection.ToList();
                    descriptor.DataSource = depots;
                }
                descriptor.Enabled = !OperationHasDetails;
                if (depots.IsNullOrEmpty())
                {
                    descriptor.AllowEmptySelection = true;
                    descriptor.ErrorMessage = Resources.Operations_NoDepotAvailable;
                    descriptor.Enabled = false;
                }
                else
                {
                    descriptor.AllowEmptySelection = false;
                    descriptor.ErrorMessage = string.Empty;
                }
                View.UpdateHeaderItemProperties(descriptor);
            }
        }

        /// <summary>
        /// Without UseEmployeeDepot, the customer's depot is used, falling back to the owner's
        /// depot. For a retail header either depot must have a retail management unit. With
        /// UseEmployeeDepot, the choice is made among assigned depots (retail-capable only when
        /// only Retail is allowed): the customer's depot, then the employee default, then the
        /// default, then the first one. Otherwise the value stays -1.
        /// </summary>
        private void InitializeDepot(ref UHeader header)
        {
            List<DepotInfo> depots = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("DepotID")?.DataSource as List<DepotInfo>;
            if (depots != null)
            {
                BusinessObjectCollection<DepotInfo> depotsCollection = new BusinessObjectCollection<DepotInfo>(depots);
                int depotID = -1;
                int? customerDepotID = CurrentCustomer.DepotID;
                if (!ApplicationContext.Current.GetSetting<bool>("UseEmployeeDepot", false))
                {
                    // This path reads CurrentCustomer.DepotID.Value and, for non-owners, the
                    // owner's DepotID.Value, so both are expected to have values.
                    DepotInfo customerDepot = depotsCollection.GetByID(customerDepotID.Value);
                    if (customerDepot == null)
                    {
                        if (!CurrentCustomer.IsOwner)
                        {
                            DepotInfo ownerDepot = depotsCollection.GetByID(CurrentCustomer.Owner.DepotID.Value);
                            if (ownerDepot != null)
                            {
                                if (header.Main || ownerDepot.RetailManagementUnitID.HasValue)
                                {
                                    depotID = ownerDepot.ID;
                                }
                            }
                        }
                    }
                    else if (header.Main || customerDepot.RetailManagementUnitID.HasValue)
                    {
                        depotID = customerDepot.ID;
                    }
                }
                else
                {
                    IFilterSpecification<DepotInfo> filter = DepotInfo.PropertyEquals("IsAssigned", true);
                    if (View.AllowedOperationTypes == OperationTypes.Retail)
                    {
                        filter = filter.And(DepotInfo.PropertyIsNotNull("RetailManagementUnitID"));
                    }
                    List<DepotInfo> assignedDepots = depotsCollection.GetByFilter(filter).ToList();
                    DepotInfo customerDepot = customerDepotID.HasValue ? assignedDepots.FirstOrDefault(x => x.ID == customerDepotID.Value) : null;
                    if (customerDepot != null)
                    {
                        depotID = customerDepot.ID;
                    }
                    else
                    {
                        DepotInfo employeeDefaultDepot = assignedDepots.FirstOrDefault(x => x.IsEmployeeDefault);
                        if (employeeDefaultDepot != null)
                        {
                            depotID = employeeDefaultDepot.ID;
                        }
                        else
                        {
                            DepotInfo defaultDepot = assignedDepots.SingleOrDefault(d => d.IsDefault);
                            if (defaultDepot != null)
                            {
                                depotID = defaultDepot.ID;
                            }
                            else if (assignedDepots.Count > 0)
                            {
                                depotID = assignedDepots[0].ID;
                            }
                        }
                    }
                }
                header.DepotID = depotID;
            }
        }

        protected void ConfigureComment()
        {
            View.AddHeaderTextItem(new DetailTextItemDescriptor(Resources.CommonTexts_Comment, "Comment", 255) { ImageName = "OperationComment" });
        }

        /// <summary>
        /// A discount change that the task accepts updates the header totals list and reloads the
        /// products so that line prices reflect it. A refused change leaves the screen unchanged.
        /// </summary>
        public async Task UpdateDiscountUsageAsync(DiscountInfoRowItem discountItem)
        {
            if (await _operationTask.UpdateDiscountUsageAsync(discountItem, null))
            {
                View.RebindHeaderList();
                await LoadDetailsDataAsync();
            }
        }

        public async Task EditDiscountBonusAsync(DiscountInfoRowItem discountItem)
        {
            if (await _operationTask.ModifyDiscountBonusAsync(discountItem, null))
            {
                View.RebindHeaderList();
                await LoadDetailsDataAsync();
            }
        }

        /// <summary>
        /// Used after payment type or term changes. The task recomputes global discounts on the
        /// header, then the header list and the products are refreshed.
        /// </summary>
        private async Task ApplyGlobalDiscountsAsync(UHeader header)
        {
            await _operationTask.ApplyGlobalDiscountsAsync(header);
            View.RebindHeaderList();
            await LoadDetailsDataAsync();
        }

        protected bool ShouldHideProductsWithoutStock
        {
            // Returns always list products without stock, because this flag is forced off for
            // them.
            get { return Operation != Operation.Return && LocalSettings.Instance.HideProductsWithoutStock; }
        }

        /// <summary>
        /// Lazily fetched per operation code and cached until OnUnloadData clears it. The keys
        /// drive both row display values and the product history request.
        /// </summary>
        public IDictionary<string, string> GetProductDisplayProperties()
        {
            return _productDisplayProperties ?? (_productDisplayProperties = _operationService.ConfigurationService.GetProductDisplayProperties(View.OperationCode));
        }

        protected bool ShouldPrepareProductHistoryInfo
        {
            get { return GetProductDisplayProperties().Keys.Any(UProductRowItem.IsHistoryInfoProperty); }
        }

        /// <summary>
        /// History quantities must be set before PrepareDisplayValues, so that the history-based
        /// display properties can read them.
        /// </summary>
        protected void PrepareDisplayValues(UProductRowItem productItem)
        {
            _operationTask.SetHistoryQuantities(productItem);
            productItem.PrepareDisplayValues(GetProductDisplayProperties().Keys);
        }

        /// <summary>
        /// Builds the per-row menu. Promotions appear only for promoted products, discounts when
        /// discounts apply, history when the task has some for the product, and image when the
        /// product has an image link.
        /// </summary>
        public virtual NavigationGroup GetProductNavigationOptions(UProductRowItem productItem)
        {
            NavigationGroup options = new NavigationGroup("ProductOptions", null);
            if (productItem.HasPromotion)
            {
                options.Items.Add(new NavigationAction(NavigationItemProductPromotions, Resources.CommonTexts_PromotionPlural, null, null));
            }
            if (ShouldApplyDiscounts)
            {
                options.Items.Add(new NavigationAction(NavigationItemProductDiscounts, Resources.CommonTexts_DiscountPlural, null, null));
            }
            if (_operationTask.IsProductHistoryAvailable(productItem.ID))
            {
                options.Items.Add(new NavigationAction(NavigationItemProductHistory, Resources.Operations_ProductHistory, null, null));
            }
            if (!string.IsNullOrEmpty(productItem.ImageLink))
            {
                options.Items.Add(new NavigationAction(NavigationItemProductImage, Resources.CommonTexts_Image, null, null));
            }
            return options;
        }

        public async Task NavigateToProductOptionAsync(UProductRowItem productItem, NavigationAction action)
        {
            switch (action.Name)
            {
                case NavigationItemProductHistory:
                    await _operationTask.ShowProductHistoryAsync(productItem);
                    break;
                case NavigationItemProductImage:
                    await _operationTask.ShowProductImageAsync(productItem);
                    break;
                case NavigationItemProductPromotions:
                    await ShowPromotionsAsync(productItem);
                    break;
                case NavigationItemProductDiscounts:
                    await NavigateToProductDetailsAsync(productItem, true);
                    break;
                default:
                    // Unknown actions simply show their name and the product name.
                    await View.ShowInfoAsync(action.Name + ": " + productItem.Name, null);
                    break;
            }
        }

        public async Task NavigateToProductImageAsync(UProductRowItem productItem)
        {
            if (!string.IsNullOrEmpty(productItem.ImageLink))
            {
                await _operationTask.ShowProductImageAsync(productItem);
            }
        }

        /// <summary>
        /// After the product view closes, the task's current view is reset to this screen, because
        /// the product presenter was given the same task. A modified product reloads its business
        /// object from the task, and the header list is rebound.
        /// </summary>
        public async Task NavigateToProductDetailsAsync(UProductRowItem productItem, bool showOnlyDiscounts = false)
        {
            IOperationProductView productView = GetOperationProductView();
            if (productView != null)
            {
                try
                {
                    productView.ProductID = productItem.ID;
                    productView.Operation = Operation;
                    productView.ShowOnlyDiscounts = showOnlyDiscounts;
                    IOperationProductPresenter productPresenter = (IOperationProductPresenter)productView.Presenter;
                    productPresenter.SetPerformingTask(_operationTask);
                    await View.DisplayPresentationViewAsync(productView, PredefinedButtons.Back, PresentationMode.Default, null);
                    _operationTask.SetCurrentView(View);
                    if (productPresenter.IsProductModified)
                    {
                        productItem.BusinessObject = _operationTask.GetUProduct(productItem.ID);
                        View.RebindHeaderList();
                    }
                }
                finally
                {
                    DisposeHelper.DisposeAndNullify(ref productView);
                }
            }
        }

        protected virtual IOperationProductView GetOperationProductView()
        {
            return null;
        }

        public bool CanEditProductQuantity(UProductRowItem productItem, bool isRetail)
        {
            return _operationTask.CanEditProductQuantity(productItem, isRetail);
        }

        public bool CanEditProductDamaged(UProductRowItem productItem)
        {
            return _operationTask.CanEditProductDamaged(productItem);
        }

        /// <summary>
        /// The view stays busy during the save. A quantity that cannot be converted is replaced by
        /// the nearest convertible one, after a warning. Line discounts are refreshed and packaging
        /// quantities are reset before the task validates and saves. The task's validated value is
        /// returned to the caller.
        /// </summary>
        public async Task<ValidatedValue> SaveProductQuantityAsync(UProductRowItem productItem, decimal proposedQuantity, bool isRetail)
        {
            try
            {
                View.IsBusy = true;
                decimal quantityConvertibile;
                if (!productItem.IsQuantityConvertible(proposedQuantity, out quantityConvertibile))
                {
                    await View.ShowWarningAsync(Resources.Operations_UpdatedQuantitiesForConversion, null);
                    proposedQuantity = quantityConvertibile;
                }
                _operationTask.RefreshLineDiscounts(productItem);
                productItem.BusinessObject.ResetPackagingQuantities(isRetail);
                ValidatedValue result = await _operationTask.SaveProductQuantityAsync(productItem, proposedQuantity, isRetail, true);
                View.RebindHeaderList();
                return result;
            }
            finally
            {
                View.IsBusy = false;
            }
        }

        public async Task SaveProductDamagedAsync(UProductRowItem productItem, decimal proposedDamaged)
        {
            try
            {
                View.IsBusy = true;
                _operationTask.RefreshLineDiscounts(productItem);
                await _operationTask.SaveProductDamagedAsync(productItem, proposedDamaged);
            }
            finally
            {
                View.IsBusy = false;
            }
        }

        public void SaveCustomerStock(UProductRowItem productItem, decimal? proposedStock)
        {
            try
            {
                View.IsBusy = true;
                _operationTask.SaveCustomerStock(productItem, proposedStock);
            }
            finally
            {
                View.IsBusy = false;
            }
        }

        public bool HasValidPrice(UProductRowItem productItem)
        {
            return _operationTask.HasValidPrice(productItem);
        }

        public bool HasBatches(UProductRowItem productItem)
        {
            return _operationTask.HasBatches(productItem);
        }

        /// <summary>
        /// The view lock prevents two batch or series editors from opening at once. If the lock
        /// cannot be taken, the call silently does nothing.
        /// </summary>
        public async Task EditBatchesAsync(UProductRowItem productItem)
        {
            if (AquireViewLock(true))
            {
                try
                {
                    await _operationTask.EditBatchesAsync(productItem);
                }
                finally
                {
                    ReleaseViewLock();
                }
            }
        }

        public bool HasSeries(UProductRowItem productItem)
        {
            return _operationTask.HasSeries(productItem);
        }

        public async Task EditSeriesAsync(UProductRowItem productItem)
        {
            if (AquireViewLock(true))
            {
                try
                {
                    await _operationTask.EditProductSeriesAsync(productItem);
                }
                finally
                {
                    ReleaseViewLock();
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the product has no discount. Otherwise it returns the
        /// discount formatted as a percentage.
        /// </summary>
        public string GetFormattedProductDiscount(UProductRowItem productItem, bool isRetail)
        {
            decimal? discount = _operationTask.GetProductDiscount(productItem, isRetail);
            if (!discount.HasValue)
            {
                return string.Empty;
            }
            return Utilities.FormatPercentValue(discount.Value);
        }

        /// <summary>
        /// In barcode mode it clears the search, scans, shows the search bar and searches with any
        /// scanned code. An empty result leaves the search empty. Outside barcode mode it hides the
        /// search bar and switches the hint to name or code.
        /// </summary>
        public async Task HandleBarcodeScanningAsync()
        {
            if (View.IsBarcodeModeEnabled)
            {
                View.SetSearchHint(Resources.Products_SearchByBarcode);
                View.SetSearchText(string.Empty, false);
                bool useRfidScanner = LocalSettings.Instance.UseRFIDBarcodeScanner;
                string barcode = await _barcodeService.ScanAsync(useRfidScanner, 800);
                View.SetSearchBarVisible(true);
                if (!string.IsNullOrEmpty(barcode))
                {
                    View.SetSearchText(barcode, true);
                }
            }
            else
            {
                View.SetSearchHint(Resources.Products_SearchByNameOrCode);
                View.SetSearchBarVisible(false);
            }
        }

        protected virtual IOperationPromotionsView GetOperationPromotionsView()
        {
            return null;
        }

        /// <summary>
        /// The filters are snapshotted and cleared so that the promotions view sees every product.
        /// Product data is re-prepared before and after. The original filters are always restored.
        /// </summary>
        public async Task ShowPromotionsAsync(UProductRowItem productItem)
        {
            IOperationPromotionsView promotionsView = GetOperationPromotionsView();
            if (promotionsView != null)
            {
                try
                {
                    promotionsView.Operation = Operation;
                    promotionsView.ProductID = productItem?.ID;
                    IOperationPromotionsPresenter promotionsPresenter = (IOperationPromotionsPresenter)promotionsView.Presenter;
                    promotionsPresenter.SetPerformingTask(_operationTask);
                    ResetFilters();
                    await PrepareDetailsDataAsync();
                    await View.DisplayPresentationViewAsync(promotionsView, PredefinedButtons.Back | PredefinedButtons.Save, PresentationMode.Default, null);
                    _operationTask.SetCurrentView(View);
                    // Yes means the user saved the promotions. The proposed products are copied
                    // into the current header and added as details. Each product that needs
                    // batches or series is then edited one at a time.
                    if (promotionsView.SavingResult == ViewResult.Yes)
                    {
                        View.ShowOverlayView(Resources.Operations_ApplyingPromotions);
                        IList<UProduct> proposedProducts = _operationTask.UpdateCurrentHeaderFrom(promotionsPresenter.WorkingHeader);
                        await PrepareDetailsDataAsync();
                        await _operationTask.UpdateUDetailsAsync(proposedProducts);
                        foreach (UProductRowItem product in proposedProducts.Select(p => new UProductRowItem(p)))
                        {
                            bool shouldEditBatches = _operationTask.ShouldEditBatches(product);
                            bool shouldEditSeries = _operationTask.HasSeries(product);
                            if (shouldEditBatches || shouldEditSeries)
                            {
                                if (shouldEditBatches)
                                {
                                    // The proposed quantity is moved into the employee-stock
                                    // RQuantity and the line quantity is set to zero before
                                    // editing batches. The 250 ms pause separates one product's
                                    // editors from the next.
                                    product.BusinessObject.EmployeeStock.RQuantity = product.Quantity;
                                    product.Quantity = decimal.Zero;
                                    await _operationTask.EditBatchesAsync(product);
                                }
                                if (shouldEditSeries)
                                {
                                    await _operationTask.EditProductSeriesAsync(product);
                                }
                                await Task.Delay(250);
                            }
                        }
                        RestoreFilters();
                        await PrepareDetailsDataAsync();
                        await LoadDetailsDataAsync();
                        View.RebindHeaderList();
                        await View.HideOverlayViewAsync();
                        return;
                    }
                    View.ShowOverlayView(Resources.CommonTexts_Loading);
                    RestoreFilters();
                    await PrepareDetailsDataAsync();
                    await View.HideOverlayViewAsync();
                }
                finally
                {
                    DisposeHelper.DisposeAndNullify(ref promotionsView);
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread and only when promotions are shown. Stock-limited preparation is
        /// used when products without stock are hidden or when the operation is stock-based.
        /// </summary>
        private async Task PreparePromotionsAsync()
        {
            if (_operationTask.Permissions.ShouldDisplayPromotions)
            {
                await Task.Run(() =>
                {
                    new ExecutionWatcher(Log);
                    _operationService.PriceManager.PreparePromotions(Operation, CurrentHeader.DepotID, CurrentHeader.BankID, ShouldHideProductsWithoutStock || _operationTask.Permissions.IsOperationBasedOnStock);
                });
            }
        }

        /// <summary>
        /// The key combines the depot and the filter selection, so a change in either counts as a
        /// different filter state.
        /// </summary>
        protected override int GetFiltersKey()
        {
            return HashHelper.GetHashCode(_filterData.DepotID, _filterData.GetFilterKey());
        }

        protected override string FormatFooter(long count)
        {
            return FormattingHelper.FormatCount(count, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural, false);
        }

        /// <summary>
        /// Turning a toolbar filter on snapshots and clears the cascading filters. Turning it off
        /// restores them. The cascade is then reloaded from filter 1.
        /// </summary>
        public async Task HandleProductsFilterChangedAsync(UProductFilters source)
        {
            if (View.ProductFilters.HasFlag(source))
            {
                ResetFilters();
            }
            else
            {
                RestoreFilters();
            }
            await LoadFiltersDataAsync(1, true, false);
        }

        /// <summary>
        /// ResetFilters and RestoreFilters are used in pairs: the snapshot taken here is what
        /// RestoreFilters brings back.
        /// </summary>
        protected void ResetFilters()
        {
            _filterData.TakeSnapshot();
            _filterData.Reset(false);
            View.SetSearchText(string.Empty, false);
        }

        protected void RestoreFilters()
        {
            // The depot is forced back to the current header's depot, because the snapshot may
            // hold an older one.
            _filterData.RestoreSnapshot(true);
            _filterData.DepotID = CurrentHeader.DepotID;
        }

        /// <summary>
        /// Reloads the filter cascade from the given level: 1 reloads all three, 2 reloads filters
        /// 2 and 3, 3 reloads only filter 3. Filter 1 is loaded even when its field is missing.
        /// Filters 2 and 3 load only when their fields exist. Each list must have at least one
        /// item, because index 0 is used when the current ID is not in it.
        /// </summary>
        private async Task LoadFiltersDataAsync(byte fromFilterNo, bool applyFilter, bool showNotifications = false)
        {
            DetailComboBoxItemDescriptor filter1Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter1ID");
            DetailComboBoxItemDescriptor filter2Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter2ID");
            DetailComboBoxItemDescriptor filter3Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter3ID");
            List<ProductFilterItem> filter1Items = null;
            List<ProductFilterItem> filter2Items = null;
            List<ProductFilterItem> filter3Items = null;
            // Sales use the VAN product filter properties. Orders and returns use the normal ones.
            ProductFilterProperties properties = Operation == Operation.Sale ? ProductFilterProperties.VAN : ProductFilterProperties.Normal;
            if (showNotifications)
            {
                View.UpdateOverlayView(Resources.CommonTexts_LoadingFilters);
            }
            // Notifications are suppressed while IDs are adjusted on the worker thread. Otherwise
            // each changed ID would fire OnFilterDataChanged and start another cascade.
            _filterData.SuppressChangeNotifications = true;
            await Task.Run(() =>
            {
                if (fromFilterNo == 1)
                {
                    filter1Items = _operationService.ProductManager.GetFilter1Items(properties, _filterData.DepotID);
                    if (filter1Items.All(item => item.ID != _filterData.Filter1ID))
                    {
                        _filterData.Filter1ID = filter1Items[0].ID;
                    }
                }
                if (filter2Descriptor != null)
                {
                    if (fromFilterNo == 1 || fromFilterNo == 2)
                    {
                        filter2Items = _operationService.ProductManager.GetFilter2Items(properties, _filterData.DepotID, _filterData.Filter1ID);
                        if (filter2Items.All(item => item.ID != _filterData.Filter2ID))
                        {
                            _filterData.Filter2ID = filter2Items[0].ID;
                        }
                    }
                }
                if (filter3Descriptor != null)
                {
                    if (fromFilterNo == 1 || fromFilterNo == 2 || fromFilterNo == 3)
                    {
                        filter3Items = _operationService.ProductManager.GetFilter3Items(properties, _filterData.DepotID, _filterData.Filter1ID, _filterData.Filter2ID);
                        if (filter3Items.All(item => item.ID != _filterData.Filter3ID))
                        {
                            _filterData.Filter3ID = filter3Items[0].ID;
                        }
                    }
                }
            });
            _filterData.SuppressChangeNotifications = false;
            // The descriptors are updated back on the calling context, only for the levels that
            // were reloaded this time.
            if (filter1Descriptor != null && filter1Items != null)
            {
                filter1Descriptor.DataSource = filter1Items;
                View.UpdateFilterProperties(filter1Descriptor);
            }
            if (filter2Descriptor != null && filter2Items != null)
            {
                filter2Descriptor.DataSource = filter2Items;
                View.UpdateFilterProperties(filter2Descriptor);
            }
            if (filter3Descriptor != null && filter3Items != null)
            {
                filter3Descriptor.DataSource = filter3Items;
                View.UpdateFilterProperties(filter3Descriptor);
            }
            if (applyFilter)
            {
                if (showNotifications)
                {
                    View.UpdateOverlayView(Resources.CommonTexts_Loading);
                }
                await ApplyFilterAsync();
            }
            if (showNotifications)
            {
                await View.HideOverlayViewAsync();
            }
        }

        /// <summary>
        /// This is an async void handler that runs under the view lock, and changes arriving while
        /// the lock is held are dropped. A change at level n reloads from level n+1, and filter 3
        /// only reapplies. An empty property name, meaning all properties changed, reloads from
        /// filter 1.
        /// </summary>
        private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!AquireViewLock(true))
            {
                return;
            }
            try
            {
                _filterData.IsBusy = true;
                switch (e.PropertyName)
                {
                    case "Filter1ID":
                        await LoadFiltersDataAsync(2, true, false);
                        return;
                    case "Filter2ID":
                        await LoadFiltersDataAsync(3, true, false);
                        return;
                    case "Filter3ID":
                        await ApplyFilterAsync();
                        return;
                }
                if (string.IsNullOrEmpty(e.PropertyName))
                {
                    await LoadFiltersDataAsync(1, true, false);
                }
            }
            finally
            {
                _filterData.IsBusy = false;
                ReleaseViewLock();
            }
        }

        /// <summary>
        /// Quantity columns are added only when shown. When both are shown they are labelled main
        /// and retail. When only one is shown it is labelled plain quantity.
        /// </summary>
        private void SetSortingProperties()
        {
            List<PropertyNameInfo> sortingProperties = new List<PropertyNameInfo>
            {
                new PropertyNameInfo("Code", Resources.CommonTexts_Code),
                new PropertyNameInfo("Name", Resources.CommonTexts_Name),
                new PropertyNameInfo("CurrencyPrice", Resources.CommonTexts_Price),
                new PropertyNameInfo("Stock", Resources.CommonTexts_Stock)
            };
            if (ShouldDisplayMainQuantities)
            {
                sortingProperties.Add(new PropertyNameInfo("Quantity", ShouldDisplayRetailQuantities ? Resources.Operations_MainQuantity : Resources.Operations_Quantity));
            }
            if (ShouldDisplayRetailQuantities)
            {
                sortingProperties.Add(new PropertyNameInfo("RetailQuantity", ShouldDisplayMainQuantities ? Resources.Operations_RetailQuantity : Resources.Operations_Quantity));
            }
            View.SetSortingProperties(sortingProperties, null);
        }

        /// <summary>
        /// Created on first use from the allowed types, the credit limit and the measure unit of
        /// the main header (or the retail one), then filled from both headers. OnUnloadData resets
        /// it.
        /// </summary>
        protected OperationTotals OperationTotals
        {
            get
            {
                if (_operationTotals == null)
                {
                    _operationTotals = new OperationTotals(View.AllowedOperationTypes, View.Restrictions.CreditValue, (_mainHeader ?? _retailHeader).MeasureUnitID);
                    _operationTotals.UpdateFrom(_mainHeader, _retailHeader);
                }
                return _operationTotals;
            }
        }

        protected void UpdateCurrentCredit()
        {
            UpdateTotals("CurrentCredit", false);
        }

        /// <summary>
        /// "CurrentCredit" refreshes only the credit. Any other name copies that total from the
        /// main or retail header. "TotalValue" also refreshes the credit. "Value" also copies the
        /// undiscounted and discount values. "Value" and "Weight" also copy the quantity. Example:
        /// "Value" on retail updates Value, ValueWithoutDiscount, DiscountValue and Quantity from
        /// the retail header.
        /// </summary>
        protected void UpdateTotals(string propertyName, bool isRetail)
        {
            if (propertyName == "CurrentCredit")
            {
                OperationTotals.UpdateCreditFrom(_mainHeader, _retailHeader);
            }
            else
            {
                if (propertyName == "TotalValue")
                {
                    OperationTotals.UpdateCreditFrom(_mainHeader, _retailHeader);
                }
                OperationTotals.UpdateFrom(isRetail ? _retailHeader : _mainHeader, propertyName);
                if (propertyName == "Value")
                {
                    OperationTotals.UpdateFrom(isRetail ? _retailHeader : _mainHeader, "ValueWithoutDiscount");
                    OperationTotals.UpdateFrom(isRetail ? _retailHeader : _mainHeader, "DiscountValue");
                }
                if (propertyName == "Value" || propertyName == "Weight")
                {
                    OperationTotals.UpdateFrom(isRetail ? _retailHeader : _mainHeader, "Quantity");
                }
            }
            View.UpdateTotals(OperationTotals);
        }

        /// <summary>
        /// Totals cover only the operation types whose quantities are shown, then are rebuilt from
        /// both headers.
        /// </summary>
        protected void UpdateTotals()
        {
            OperationTypes operationTypes = OperationTypes.Main | OperationTypes.Retail;
            if (!ShouldDisplayMainQuantities)
            {
                operationTypes &= ~OperationTypes.Main;
            }
            if (!ShouldDisplayRetailQuantities)
            {
                operationTypes &= ~OperationTypes.Retail;
            }
            OperationTotals.OperationTypes = operationTypes;
            OperationTotals.UpdateFrom(_mainHeader, _retailHeader);
            View.UpdateTotals(OperationTotals);
        }

        protected virtual bool IsHeaderValidated(UHeader header)
        {
            return true;
        }

        /// <summary>
        /// A new operation is invalid when every header that exists has no details. An edited
        /// operation needs details on the current header. The message key comes from the operation
        /// name, for example "Operations_OrderWithoutDetails".
        /// </summary>
        protected ValidationResult ValidateDetailsCount()
        {
            ValidationResult result = new ValidationResult(true, null);
            if (AddNewMode)
            {
                if (_mainHeader != null && _mainHeader.Details.Count == 0 && _retailHeader != null && _retailHeader.Details.Count == 0
                    || _mainHeader != null && _mainHeader.Details.Count == 0 && _retailHeader == null
                    || _retailHeader != null && _retailHeader.Details.Count == 0 && _mainHeader == null)
                {
                    result.IsValid = false;
                }
            }
            else
            {
                result.IsValid = CurrentHeader.Details.Count > 0;
            }
            if (!result.IsValid)
            {
                result.Message = Resources.ResourceManager.GetString(string.Format("Operations_{0}WithoutDetails", Operation));
            }
            return result;
        }

        /// <summary>
        /// Only headers with discounts are checked. Orders read the main or retail minimum setting
        /// and sales read the sale minimum. For other operations the minimum stays 0. Example: a
        /// minimum of 500 and an undiscounted value of 420 trigger the question. Yes fails the
        /// check, and No removes the discounts and passes.
        /// </summary>
        private async Task<bool> ValidateMinValueForDiscountsAsync(UHeader header)
        {
            bool isValid = true;
            if (header.HasDiscounts)
            {
                decimal minValue = default(decimal);
                string message = null;
                switch (Operation)
                {
                    case Operation.Order:
                        minValue = ApplicationContext.Current.GetSetting<decimal>(header.Main ? "MinOrderValueForDiscounts" : "MinRetailValueForDiscounts", false);
                        message = header.Main ? Resources.Operations_MinValueForDiscountsMainOrderRestriction : Resources.Operations_MinValueForDiscountsRetailOrderRestriction;
                        break;
                    case Operation.Sale:
                        minValue = ApplicationContext.Current.GetSetting<decimal>("MinSaleValueForDiscounts", false);
                        message = Resources.Operations_MinValueForDiscountsSaleRestriction;
                        break;
                }
                decimal value = header.GetValueWithoutDiscounts();
                if (value < minValue)
                {
                    if (await View.ShowYesNoQuestionAsync(string.Format(message, Utilities.FormatCurrencyValue(minValue), Utilities.FormatCurrencyValue(value)), null) == ViewResult.Yes)
                    {
                        isValid = false;
                    }
                    else
                    {
                        header.RemoveAppliedDiscounts();
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// The retail header is checked only if the main header passes, so at most one question is
        /// asked per failing header.
        /// </summary>
        protected async Task<bool> ValidateMinValueForDiscountsAsync()
        {
            bool isValid = true;
            if (_mainHeader != null)
            {
                isValid = await ValidateMinValueForDiscountsAsync(_mainHeader);
            }
            if (isValid && _retailHeader != null)
            {
                isValid = await ValidateMinValueForDiscountsAsync(_retailHeader);
            }
            return isValid;
        }

        /// <summary>
        /// Same order as above. The message is whatever the last checked header returned, which may
        /// be empty when it is valid.
        /// </summary>
        protected ValidationResult ValidateOverallDiscountLimit()
        {
            ValidationResult result = new ValidationResult(true, string.Empty);
            string message;
            if (_mainHeader != null)
            {
                result.IsValid = _operationTask.ValidateOverallDiscountLimit(_mainHeader, out message);
                result.Message = message;
            }
            if (result.IsValid && _retailHeader != null)
            {
                result.IsValid = _operationTask.ValidateOverallDiscountLimit(_retailHeader, out message);
                result.Message = message;
            }
            return result;
        }

        /// <summary>
        /// Skipped when only Retail is allowed. When credit is exceeded, the check fails if the
        /// restrictions carry no exceptions. It also fails if the operation is not allowed in full
        /// lock mode and there is neither a derogation ID nor a derogation object. Only orders and
        /// sales get a message.
        /// </summary>
        protected ValidationResult ValidateCredit()
        {
            ValidationResult result = new ValidationResult(true, string.Empty);
            if (View.AllowedOperationTypes != OperationTypes.Retail && OperationTotals.IsCreditExceeded)
            {
                if (View.Restrictions.ExceptionsMask == OperationExceptionsMask.None
                    || !AllowOperationInFullLockMode && !View.Restrictions.CurrentDerogationID.HasValue && View.Restrictions.Derogation == null)
                {
                    result.IsValid = false;
                    switch (Operation)
                    {
                        case Operation.Order:
                            result.Message = Resources.Operations_CreditExceededForOrder;
                            break;
                        case Operation.Sale:
                            result.Message = Resources.Operations_CreditExceededForSale;
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True when either header that exists has at least one product. It gates preview and locks
        /// the bank and depot fields.
        /// </summary>
        protected bool OperationHasDetails
        {
            get { return _mainHeader != null && _mainHeader.ProductsCount > 0 || _retailHeader != null && _retailHeader.ProductsCount > 0; }
        }
    }
}
