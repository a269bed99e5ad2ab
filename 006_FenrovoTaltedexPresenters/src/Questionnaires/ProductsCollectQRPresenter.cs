/*
 * Shows a sortable, filterable product list in which the user answers per-product questionnaire
 * questions, either for the current visit or for a given set of product info result IDs. Loading
 * first prepares the questionnaire manager for one of those two modes, publishes its results to
 * all row items through a static property, and builds the filter data. It then loads three
 * cascading filter levels and fetches rows through a connector built from the search text, barcode
 * mode and toolbar filters. Filter changes arrive through OnFilterDataChanged, which reloads the
 * dependent levels and reapplies the filter. Saving checks mandatory answers, writes visit results
 * only in visit mode, and clears the ProductInfoResult cache, which unloading clears as well.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Scanning;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Presenters.Products;

using Resources = Fenrovo.Taltedex.Presenters.Properties.Resources;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class ProductsCollectQRPresenter : ListPresenter<ProductCollectQRInfo, ProductCollectQRInfoRowItem, IProductsCollectQRView>
    {
        /// <summary>
        /// Shares its questionnaire manager with _questionnaireManager, so both fields reach the
        /// same object and the code uses them interchangeably.
        /// </summary>
        private readonly IOperationService _operationService;
        private readonly IQuestionnaireManager _questionnaireManager;
        private readonly IBarcodeService _barcodeService;
        /// <summary>
        /// Null until OnBeginLoadViewDataAsync creates it, and disposed and reset to null in
        /// OnUnloadData, so GetFiltersKey and the filter methods need a load to have happened.
        /// </summary>
        private ProductsFilterData _filterData;

        /// <summary>
        /// operationService must be non-null, because its QuestionnaireManager is read here at
        /// construction.
        /// </summary>
        public ProductsCollectQRPresenter(IOperationService operationService, IBarcodeService barcodeService)
        {
            _questionnaireManager = operationService.QuestionnaireManager;
            _operationService = operationService;
            _barcodeService = barcodeService;
        }

        public override void ConfigureView()
        {
            // A title already set by the caller is kept; the default title applies only when none
            // was set.
            if (string.IsNullOrEmpty(View.Title))
            {
                View.Title = Resources.ProductInfo_FillInfoTitle;
            }

            // The subtitle becomes null when no customer is selected.
            View.Subtitle = View.SelectedCustomer?.Name;

            View.DelayLoad = true;
            View.NeedsSavingConfirmation = false;
            View.AllowSort = true;

            List<PropertyNameInfo> props = new List<PropertyNameInfo>
            {
                new PropertyNameInfo("Code", Resources.CommonTexts_Code),
                new PropertyNameInfo("Name", Resources.CommonTexts_Name)
            };

            View.SetSortingProperties(props);

            // The pictures action exists only when a visit is running. Its icon shows whether the
            // visit has any pictures yet, and it is hidden in read-only views or without the
            // picture authorization.
            if (ApplicationContext.Current.CurrentVisit != null)
            {
                var takePicturesAction = new NavigationAction("TakePictures", Resources.NavigationItem_TakePictures,
                    Resources.NavigationItem_TakePicturesDescription, ApplicationContext.Current.CurrentVisit.Pictures == 0 ? "ActionTakePicture" : "ActionTakePictureCompleted")
                { AlwaysShown = true };

                takePicturesAction.Visible = !View.IsReadOnly && _operationService.ConfigurationService.Authorization.CanTakeVisitPictures();

                View.AddNavigationActions(new[]
                {
                    takePicturesAction
                });
            }

            ConfigureProductsToolbar();
        }

        protected override async Task OnBeginLoadViewDataAsync()
        {
            await base.OnBeginLoadViewDataAsync();

            // With explicit result IDs the manager prepares those results for viewing; otherwise
            // it prepares collection for the current visit. This choice also decides whether
            // SaveDataAsync writes visit results.
            if (View.ProductInfoResultIDs != null)
            {
                _operationService.QuestionnaireManager.PrepareViewProductInfoResults(View.ProductInfoResultIDs);
            }
            else
            {
                _operationService.QuestionnaireManager.PrepareVisitProductColletQR();
            }

            // The results are stored statically on the row item type, so every row created later
            // sees the same set, and this must be assigned before any row is built.
            ProductCollectQRInfoRowItem.ProductInfoResults = _operationService.QuestionnaireManager.GetProductInfoResults();

            _filterData = new ProductsFilterData
            {
                UseDepotFilter = false,
                UseMeasureUnitFilter = false
            };
            _filterData.ConfigureTargetView(View);

            // The handler is detached again in OnUnloadData before the filter data is disposed.
            _filterData.FilterChanged += OnFilterDataChanged;
            View.FiltersDataSource = _filterData;
            View.FiltersTitle = Resources.Products_FiltersTitle;
        }

        protected override Task LoadFiltersData()
        {
            // Starting from level 0 reloads all three filter levels, applies the filter and shows
            // the loading overlay.
            return LoadProductFiltersAsync(0, false, true);
        }

        protected override int GetFiltersKey()
        {
            // This delegates to _filterData and throws if the filter data has not been created by
            // OnBeginLoadViewDataAsync.
            return _filterData.GetFilterKey();
        }

        public override void RebindData()
        {
            base.RebindData();

            View.FiltersDataSource = _filterData;
        }

        protected override void PrepareConnectorData()
        {
            // This hands the three current cascading filter selections to the questionnaire
            // manager.
            _operationService.QuestionnaireManager.PrepareProductsColletQR(_filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID);
        }

        protected override BusinessObjectConnector<ProductCollectQRInfo> CreateConnector()
        {
            // The query combines the free search text, the barcode mode flag and the toolbar
            // product filters, and it is sorted by the view's current sort descriptor.
            ProductsCollectFilterInfo filterInfo = new ProductsCollectFilterInfo(View.SearchBarText, View.IsBarcodeModeEnabled, View.ProductFilters);
            return _questionnaireManager.GetProductsColletQR(filterInfo, View.SortDescriptor);
        }

        protected override ProductCollectQRInfoRowItem CreateRowItem(ProductCollectQRInfo current)
        {
            ProductCollectQRInfoRowItem item = base.CreateRowItem(current);
            // The question links are attached before LoadQuestionResults is called on the row,
            // then a thumbnail path is resolved for the product.
            item.ProductQuestionLinkInfos = _operationService.QuestionnaireManager.GetQuestionLinkInfosForProduct(current.ID);
            item.LoadQuestionResults();

            item.ImagePath = _operationService.PictureManager.GetThumbnailPath(current);

            return item;
        }

        protected override async Task OnEndLoadListDataAsync()
        {
            await base.OnEndLoadListDataAsync();

            // The warning appears only for a barcode search that found nothing; an empty text
            // search or an ordinary name search with no hits stays silent.
            if (ExpectedCount == 0 && !string.IsNullOrEmpty(View.SearchBarText) && View.IsBarcodeModeEnabled)
            {
                await View.ShowWarningAsync(Resources.Operations_NoProductFound);
            }
        }

        #region Overrides 

        public override bool IsDataChanged()
        {
            // This reports a change unconditionally, whether or not any answer was edited.
            return true;
        }

        public override async Task<ValidationResult> ValidateDataAsync()
        {
            // The mandatory-answer check runs only when base validation passed, and a failure
            // replaces the result with the single mandatory-info message.
            ValidationResult result = await base.ValidateDataAsync();

            if (result.IsValid)
            {
                if (!_operationService.QuestionnaireManager.HasRespondedAllMandatoryInfo())
                {
                    result = new ValidationResult(false, Resources.ProductInfo_MandatoryNotCompleted);
                }
            }

            return result;
        }

        public override Task<bool> SaveDataAsync()
        {
            // Visit results are written only in visit mode; when explicit result IDs were supplied
            // the view is not saved back to the visit.
            if (View.ProductInfoResultIDs == null)
            {
                _operationService.QuestionnaireManager.UpdateVisitProductInfoResults();
            }

            // The ProductInfoResult cache is cleared in both modes before the base save runs.
            TaltedexBusinessObject<ProductInfoResult>.ClearCache();

            return base.SaveDataAsync();
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            if (_filterData != null)
            {
                // The handler is detached before disposal so no change events reach a disposed
                // object. Because the field is then set to null, the guard makes a repeated unload
                // harmless.
                _filterData.FilterChanged -= OnFilterDataChanged;

                DisposeHelper.DisposeAndNullify(ref _filterData);
            }

            View.FiltersDataSource = null;
            TaltedexBusinessObject<ProductInfoResult>.ClearCache();
        }

        protected override string FormatFooter(long count)
        {
            // This formats the count together with the singular or plural product wording.
            return Utilities.FormatCount(count, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural);
        }

        #endregion Overrides 

        #region PerformActionAsync

        public override async Task PerformActionAsync(NavigationAction action)
        {
            // The pictures action is handled here and its icon is then refreshed to reflect the
            // new picture count; every other action goes to the base presenter.
            if (action.Name == "TakePictures")
            {
                await TakeVisitPictures();
                await RefreshNavigationActions();
            }
            else
            {
                await base.PerformActionAsync(action);
            }
        }

        #endregion PerformActionAsync 

        #region Properties & methods for partial customization

        /// <summary>
        /// This is true only when a customer is selected and the assortments feature is licensed,
        /// and it drives the recommended and focus filters in ConfigureProductsToolbar.
        /// </summary>
        protected bool ShouldDisplayRecommendedProducts => View.SelectedCustomer != null &&
                                                            _operationService.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.AssortmentsFeature);

        public async Task NavigateToProductDetailsAsync(ProductCollectQRInfoRowItem productItem)
        {
            // prezenter detailov je disposable objekt, ktorý musí niekto zneškodniť, preto using
            using (IProductDetailsView productView = GetView<IProductDetailsView>())
            {
                // The customer ID is null when no customer is selected.
                var customerId = View.SelectedCustomer?.ID;

                productView.ProductID = productItem.ID;
                productView.CustomerID = customerId;
                productView.ShouldDisplayDiscounts = false; // v tomto module nechceme zobrazovat zlavy

                await View.DisplayPresentationViewAsync(productView, PredefinedButtons.OK, PresentationMode.Default);
            }
        }

        public async Task NavigateToProductCollectQRDetailsAsync(ProductCollectQRInfoRowItem productItem)
        {
            using (IProductCollectQRDetailsView productView = GetView<IProductCollectQRDetailsView>())
            {
                var customerId = View.SelectedCustomer?.ID;

                productView.ProductID = productItem.ID;
                productView.IsReadOnly = View.IsReadOnly;
                productView.IsHistory = View.IsHistory;

                await View.DisplayPresentationViewAsync(productView, PredefinedButtons.OK, PresentationMode.Default);

                // Answers can only change in an editable view, so the row reloads its question
                // results and refetches its data only then.
                if (!View.IsReadOnly)
                {
                    productItem.LoadQuestionResults();
                    productItem.Refetch();
                }
            }
        }

        public async Task HandleBarcodeScanningAsync()
        {
            // In barcode mode the search text is cleared before scanning, and the bar is shown
            // again after the scan. The text is set with the true flag only when a barcode was
            // returned, so an empty or null scan leaves the cleared text in place.
            if (View.IsBarcodeModeEnabled)
            {
                View.SetSearchHint(Resources.Products_SearchByBarcode);

                View.SetSearchText(string.Empty);
                var barcode = await _barcodeService.ScanAsync(LocalSettings.Instance.UseRFIDBarcodeScanner, 800);

                View.SetSearchBarVisible(true);

                if (!string.IsNullOrEmpty(barcode))
                {
                    View.SetSearchText(barcode, true);
                }
            }
            else
            {
                // Outside barcode mode the hint switches to name or code search and the bar is
                // hidden.
                View.SetSearchHint(Resources.Products_SearchByNameOrCode);
                View.SetSearchBarVisible(false);
            }
        }

        #region Filtering

        /// <summary>
        /// Runs as an async void event handler. When the view lock cannot be acquired, the change
        /// is dropped rather than queued.
        /// </summary>
        private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!AquireViewLock(true))
            {
                return;
            }

            try
            {
                /*
                   Sem dávame kód, ktorý sa má vykonať s každou zmenou *ktorejkoľvek* filter property
                   (filter1ID, filter2ID, filter3ID, searchText, showUnfilteredProducts),
                   treba si pohlídať, že ide o tú správnu - číselník napr. filtruje v iných particiách ako produkty.
                */

                _filterData.IsBusy = true;

                // A change to level 1 reloads levels 2 and 3, and a change to level 2 reloads
                // level 3, with both applying the filter afterwards. A change to level 3 applies
                // it directly, and an empty property name reloads all levels. Any other named
                // property is ignored.
                switch (e.PropertyName)
                {
                    case "Filter1ID":

                        // Obnovíme zoznam výrobcov
                        await LoadProductFiltersAsync(2, true);
                        break;

                    case "Filter2ID":

                        // Obnovíme zoznam skupín
                        await LoadProductFiltersAsync(3, true);
                        break;

                    case "Filter3ID":

                        // Aplikujeme filter
                        await ApplyFilterAsync();

                        break;

                    default:
                        if (string.IsNullOrEmpty(e.PropertyName))
                        {
                            // Obnovíme zoznam kategórií

                            await LoadProductFiltersAsync(1, true);
                        }
                        break;
                }
            }
            finally
            {
                // Runs even if reloading throws, so the busy flag and the view lock are never left
                // set.
                _filterData.IsBusy = false;
                ReleaseViewLock();
            }
        }

        /// <summary>
        /// Levels numbered at or above fromFilterNo are reloaded. For example, 2 keeps the level 1
        /// list and reloads levels 2 and 3, while 0 or 1 reloads all three.
        /// </summary>
        private async Task LoadProductFiltersAsync(byte fromFilterNo, bool applyFilter, bool showNotifications = false)
        {
            if (showNotifications)
            {
                View.UpdateOverlayView(Resources.CommonTexts_LoadingFilters);
            }

            // Zmena zoznamu produktových filtrov môže nastať zmenou zákazníka
            var filter1Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter1ID");
            var filter2Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter2ID");
            var filter3Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter3ID");

            List<ProductFilterItem> filter1Items = null;
            List<ProductFilterItem> filter2Items = null;
            List<ProductFilterItem> filter3Items = null;

            // Notifications are suppressed while selections are adjusted below, so those
            // assignments do not re-enter OnFilterDataChanged.
            _filterData.SuppressChangeNotifications = true;

            await Task.Run(() =>
            {
                // Level 1 is queried even without a descriptor, but its list is shown only when a
                // descriptor exists. Levels 2 and 3 are skipped entirely without one.
                if (fromFilterNo <= 1)
                {
                    filter1Items = _operationService.QuestionnaireManager.GetFilter1Items();

                    // Pokúsime sa zachovať pôvodný výber 1. skupinového filtra
                    if (filter1Items.All(p => p.ID != _filterData.Filter1ID))
                    {
                        // The previous selection survives only if its ID is still in the new list;
                        // otherwise the first item becomes selected.
                        _filterData.Filter1ID = filter1Items[0].ID;
                    }
                }

                if (filter2Descriptor != null && fromFilterNo <= 2)
                {
                    // Level 2 is queried with the level 1 ID as already corrected above, so the
                    // lower levels always match the upper selection.
                    filter2Items = _operationService.QuestionnaireManager.GetFilter2Items(_filterData.Filter1ID);

                    // Pokúsime sa zachovať pôvodný výber 2. skupinového filtra
                    if (filter2Items.All(item => item.ID != _filterData.Filter2ID))
                    {
                        _filterData.Filter2ID = filter2Items[0].ID;
                    }
                }

                if (filter3Descriptor != null && fromFilterNo <= 3)
                {
                    filter3Items = _operationService.QuestionnaireManager.GetFilter3Items(_filterData.Filter1ID, _filterData.Filter2ID);

                    // Pokúsime sa zachovať pôvodný výber 3. skupinového filtra
                    if (filter3Items.All(item => item.ID != _filterData.Filter3ID))
                    {
                        _filterData.Filter3ID = filter3Items[0].ID;
                    }
                }
            });

            // Notifications are restored before the view lists are updated.
            _filterData.SuppressChangeNotifications = false;

            // Update filter1 list
            if (filter1Descriptor != null && filter1Items != null)
            {
                // Update view list
                filter1Descriptor.DataSource = filter1Items;
                View.UpdateFilterProperties(filter1Descriptor);
            }

            // Update filter2
            if (filter2Descriptor != null && filter2Items != null)
            {
                filter2Descriptor.DataSource = filter2Items;
                View.UpdateFilterProperties(filter2Descriptor);
            }

            // Update filter3
            if (filter3Descriptor != null && filter3Items != null)
            {
                filter3Descriptor.DataSource = filter3Items;
                View.UpdateFilterProperties(filter3Descriptor);
            }

            // Both simple and advanced search modes are enabled after the filters load.
            View.SetSearchMode(SearchMode.Simple | SearchMode.Advanced);

            if (applyFilter)
            {
                if (showNotifications)
                {
                    // The overlay text switches to a general loading message while the filter is
                    // applied, and the overlay is hidden at the end only if it was shown.
                    View.UpdateOverlayView(Resources.CommonTexts_Loading);
                }

                await ApplyFilterAsync();
            }

            if (showNotifications)
            {
                await View.HideOverlayViewAsync();
            }
        }

        #endregion Filtering 

        #region Products toolbar

        private void ConfigureProductsToolbar()
        {
            // As an example, in visit mode with the feature licensed, the local setting on and an
            // editable view, the filters are Recommended, Focus, Used and Mandatory, and
            // Recommended is locked.
            var productFilters = UProductFilters.Recommended | UProductFilters.Focus;
            UProductFilters productFiltersLocked = 0;

            // User can exclude already collected products

            if (View.ProductInfoResultIDs == null)
            {
                // The Used and Mandatory filters are offered only in visit mode.
                productFilters |= UProductFilters.Used | UProductFilters.Mandatory;
            }

            bool assortmentLocked = false;
            // Only applicable when customer has Assortments feature

            if (ShouldDisplayRecommendedProducts == false)
            {
                // Remove assortment filtering and barcode search
                productFilters &= ~(UProductFilters.Recommended | UProductFilters.Focus);
            }
            else
            {
                // Recommended is locked when the operation service forces recommended products
                // only or when the local setting asks for it.
                assortmentLocked = _operationService.UseOnlyRecommendedProducts;

                if (assortmentLocked || LocalSettings.Instance.UseRecommendedProducts)
                {
                    productFiltersLocked |= UProductFilters.Recommended;
                }
            }

            // Read-only views lose the recommended and focus filters and their locks; Used and
            // Mandatory are left untouched.
            if (View.IsReadOnly)
            {
                // Remove editing functions
                productFilters &= ~(UProductFilters.Recommended | UProductFilters.Focus);
                productFiltersLocked &= ~(UProductFilters.Recommended | UProductFilters.Focus);
            }

            View.ConfigureFiltersToolbar(productFilters, productFiltersLocked, assortmentLocked, _operationService.UseProductsBarcodes);
        }

        private async Task TakeVisitPictures()
        {
            using (var picturesView = GetView<IPicturesView>())
            {
                // This dereferences SelectedCustomer, so a customer must be selected. Pictures are
                // tied to the current employee, the customer and today's date.
                picturesView.PictureContextInfo = new VisitPictureContextInfo(ApplicationContext.Current.CurrentEmployeeInfo, View.SelectedCustomer.BusinessObject, DateTime.Today)
                {
                    AllowTakePicture = true
                };
                picturesView.Title = View.GetNavigationAction("TakePictures")?.Text;

                await View.DisplayPresentationViewAsync(picturesView, PredefinedButtons.OK, PresentationMode.Default);
            }
        }

        private Task RefreshNavigationActions()
        {
            // Notifications are suppressed while the icon changes and restored afterwards, and
            // only a visible action gets the new icon.
            View.SuppressNavigationActionsChangeNotifications = true;

            var action = View.GetNavigationAction("TakePictures");
            if (action != null && action.Visible)
            {
                action.ImageName = ApplicationContext.Current.CurrentVisit.Pictures == 0 ? "ActionTakePicture" : "ActionTakePictureCompleted";
            }

            View.SuppressNavigationActionsChangeNotifications = false;
            // The work is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }

        #endregion Products toolbar 

        #endregion Properties & methods for partial customization 
    }
}
