/*
 * Drives the edit screen for one asset survey detail, which has a header (contract conformity,
 * brand, installation area, monthly sales), a decoration list and a products tab. SetDatasource
 * must supply the detail and its fridge before loading. OnLoadDataAsync reads both while it
 * fetches brand and area lookups off the UI thread, binds the header, builds the decoration rows
 * and loads the product rows. Both row lists merge the catalog for the chosen brand with the
 * detail's saved lines. SaveDataAsync turns the rows' ticks back into added or deleted lines.
 * Changing the brand marks every saved line deleted and rebuilds both lists.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    public class MakeNewAssetSurveyDetailPresenter : BaseOperationPresenter<IMakeNewAssetSurveyDetailView>
    {
        #region Private fields

        /// <summary>
        /// Lookup lists for the brand and installation area combo boxes. PrepareHeaderData fills
        /// them, SetHeaderDataSources hands them to the view, and OnUnloadData clears and nulls
        /// them.
        /// </summary>
        private List<InstallationAreaInfo> _installationAreas;
        private List<CustomAttributeHierarchyItem> _brands;
        /// <summary>
        /// Rows shown to the user. Their Selected flags and states are what IsDataChanged,
        /// ValidateDataAsync and SaveDataAsync read, so both collections must be built before any
        /// of those run.
        /// </summary>
        private BusinessObjectCollection<DecorationInfoRowItem> _availableDecorations;
        private BusinessObjectCollection<ShallowProductInfoRowItem> _availableProducts;

        /// <summary>
        /// The edited detail and its fridge, both set only by SetDatasource. The fridge supplies
        /// the type for the decoration lookup and the brand restored when the survey result is
        /// ticked.
        /// </summary>
        private AssetSurveyDetail _assetSurveyDetail;
        private FridgeInfo _fridgeInfo;
        /// <summary>
        /// Attribute id taken from the AssetManagementBrandLevel setting in PrepareHeaderData;
        /// ProvideDetailsItems reuses it to query the brand's products.
        /// </summary>
        private int _attributeID;

        #endregion

        #region Constructors and destructors

        public MakeNewAssetSurveyDetailPresenter(IOperationService operationService)
            : base(operationService)
        {
        }

        #endregion

        #region Public methods

        public override void ConfigureView()
        {
            // The title text is a format resource with the configured asset management name filled
            // in.
            string assetManagementSgName = ApplicationContext.Current.GetSetting<string>("AssetManagementSgName");
            View.Title = string.Format(Resources.Assets_AssetDetails, assetManagementSgName);
            View.NeedsSavingConfirmation = true;

            AddTabs(null, Resources.Assets_AllowedProducts);

            ConfigureHeaderView();

            // Sorting is offered on Name and Code, starting with Name ascending; these are the
            // same two properties the search filter in ApplyFilterCore matches.
            View.SetSortingProperties(new List<PropertyNameInfo>
            {
                new PropertyNameInfo("Name", Resources.CommonTexts_Product),
                new PropertyNameInfo("Code", Resources.CommonTexts_Code)
            },
                new PropertySortDescriptor("Name", SortDirection.Ascending));
        }

        protected override void ConfigureHeaderView()
        {
            // Header editors bind by property name. "SurveyResult" and "HierarchyItemID" are also
            // the names OnHeaderPropertyChanged switches on, so renaming one side requires
            // renaming the other. Every editor is enabled only when the view allows editing.
            View.BeginUpdateHeaderLayout();
            {
                View.AddHeaderCheckBoxItem(new DetailCheckBoxItemDescriptor(Resources.Assets_ConformContract, "SurveyResult")
                {
                    Mandatory = true,
                    CheckedText = Resources.CommonTexts_Yes,
                    UncheckedText = Resources.CommonTexts_No,
                    Enabled = View.AllowEdit
                });

                // The brand combo is created with no data source; SetHeaderDataSources attaches
                // the filtered brand list after it has been loaded.
                View.AddHeaderComboBoxItem(new DetailComboBoxItemDescriptor(Resources.Assets_Brand, "HierarchyItemID", "ID", "Name", null)
                {
                    AllowEmptySelection = true,
                    EmptyItemText = Resources.CommonTexts_NoneM,
                    EmptySelectionText = Resources.CommonTexts_NoneM,
                    Mandatory = true,
                    Enabled = View.AllowEdit
                });

                View.AddHeaderComboBoxItem(new DetailComboBoxItemDescriptor(Resources.Assets_InstallationArea, "InstallationAreaID", "ID", "Name", null)
                {
                    Enabled = View.AllowEdit,
                    AllowEmptySelection = true,
                    EmptyItemText = Resources.CommonTexts_NoneF,
                    EmptySelectionText = Resources.CommonTexts_NoneF
                });

                View.AddHeaderNumericItem(new DetailNumericItemDescriptor(Resources.Assets_MonthlySales, "MonthlySales", 2)
                {
                    AllowEmptyValue = true,
                    Enabled = View.AllowEdit
                });
            }
            View.EndUpdateHeaderLayout(false);
        }

        protected override IBindingListViewEx ProvideDetailsItems()
        {
            // In edit mode the rows are the brand's catalog products plus the saved lines; in
            // read-only mode they are only the saved lines.
            if (View.AllowEdit)
            {
                // With no brand chosen the catalog part is empty, so only saved lines can appear
                // as rows.
                var products = _assetSurveyDetail.HierarchyItemID.HasValue
                    ? _operationService.ProductManager.GetFilteredFridgeProducts(_attributeID, _assetSurveyDetail.HierarchyItemID.Value)
                    : new List<ShallowProductInfo>();

                _availableProducts = new BusinessObjectCollection<ShallowProductInfoRowItem>(
                    products.Select(product => new ShallowProductInfoRowItem(product)
                    {
                        ImagePath = _operationService.PictureManager.GetThumbnailPath(product)
                    })
                    .ToList());

                // Deleted lines are skipped. After a brand change, which marks every line deleted,
                // the list is therefore just the new brand's catalog.
                foreach (AssetSurveyDetailProduct assetSurveyDetailProduct in _assetSurveyDetail.Products.Where(p => p.State != ObjectState.Deleted))
                {
                    ShallowProductInfoRowItem productInfoRowItem = _availableProducts.GetByID(assetSurveyDetailProduct.ProductID);

                    // A saved product missing from the catalog is appended as an extra row so it
                    // stays visible with its selection; a product already in the catalog takes its
                    // values from the saved line instead.
                    if (productInfoRowItem == null)
                    {
                        productInfoRowItem = new ShallowProductInfoRowItem(assetSurveyDetailProduct)
                        {
                            ImagePath = _operationService.PictureManager.GetThumbnailPath(assetSurveyDetailProduct.Product)
                        };
                        _availableProducts.Add(productInfoRowItem);
                    }
                    else
                    {
                        productInfoRowItem.UpdateFrom(assetSurveyDetailProduct);
                    }
                }
            }
            else
            {
                // Read-only mode runs no catalog query, and every saved line becomes a row
                // regardless of its state.
                _availableProducts = new BusinessObjectCollection<ShallowProductInfoRowItem>(
                    _assetSurveyDetail.Products.Select(product => new ShallowProductInfoRowItem(product)
                    {
                        ImagePath = _operationService.PictureManager.GetThumbnailPath(product.Product)
                    })
                    .ToList());
            }

            return _availableProducts;
        }

        protected override void PrepareHeaderData()
        {
            _installationAreas = InstallationAreaInfo.GetAll();

            int assetManagementBrandLevel = ApplicationContext.Current.GetSetting<int>("AssetManagementBrandLevel");
            // Example: a setting of 1234567 gives 1234567 % 1000000 = 234567, attribute 234567 /
            // 10 = 23456 and level 234567 % 10 = 7. Digits above the sixth are dropped.
            _attributeID = assetManagementBrandLevel % 1000000 / 10;
            int level = assetManagementBrandLevel % 1000000 % 10;

            BindingList<CustomAttributeHierarchyItem> allBrands = CustomAttributeHierarchyItem.GetItems
                (_attributeID, CustomAttributeEntity.Product, (byte)level, null, false, false);

            // Filter brands
            List<int> possibleBrands = _operationService.ProductManager.GetBrandsWithProducts(_attributeID);

            // Only brands whose ID appears in the list of brands that have products are kept. An
            // empty result leaves the brand combo with just its empty item.
            _brands = allBrands.Where(t => possibleBrands.Contains(t.ID)).ToList();

            // The base preparation runs after the local lookups are ready, still on the background
            // thread that OnLoadDataAsync starts.
            base.PrepareHeaderData();
        }

        protected void PrepareHeaderListData()
        {
            // Mirrors ProvideDetailsItems for decorations: the catalog for the fridge type and
            // brand is merged with the non-deleted saved lines, and saved lines outside the
            // catalog are appended as rows.
            if (View.AllowEdit)
            {
                // _fridgeInfo is dereferenced only when a brand is set, so SetDatasource must
                // supply a fridge whenever the detail can carry a brand.
                var decorations = _assetSurveyDetail.HierarchyItemID.HasValue
                    ? DecorationInfo.GetByFridgeTypeAndBrand(_fridgeInfo.FridgeType.ID, _assetSurveyDetail.HierarchyItemID.Value, true)
                    : new List<DecorationInfo>();

                _availableDecorations = new BusinessObjectCollection<DecorationInfoRowItem>(
                    decorations.Select(decoration => new DecorationInfoRowItem(decoration)).ToList());

                foreach (AssetSurveyDetailDecoration assetSurveyDetailDecoration in _assetSurveyDetail.Decorations.Where(d => d.State != ObjectState.Deleted))
                {
                    DecorationInfoRowItem assetSurveyDetailDecorationInfo = _availableDecorations.GetByID(assetSurveyDetailDecoration.DecorationID);

                    if (assetSurveyDetailDecorationInfo == null)
                    {
                        assetSurveyDetailDecorationInfo = new DecorationInfoRowItem(assetSurveyDetailDecoration);
                        _availableDecorations.Add(assetSurveyDetailDecorationInfo);
                    }
                    else
                    {
                        assetSurveyDetailDecorationInfo.UpdateFrom(assetSurveyDetailDecoration);
                    }
                }
            }
            else
            {
                // Read-only mode builds the rows straight from every saved decoration line.
                _availableDecorations = new BusinessObjectCollection<DecorationInfoRowItem>(
                    _assetSurveyDetail.Decorations.Select(decoration => new DecorationInfoRowItem(decoration)).ToList());
            }
        }

        protected override void ApplyFilterCore()
        {
            // The old filter is removed first, so an empty search box shows the full list.
            // Non-empty text keeps rows whose Name or Code match it.
            _availableProducts.RemoveFilter();

            IFilterSpecification<ShallowProductInfoRowItem> filterSpecification = null;
            if (!string.IsNullOrEmpty(View.SearchBarText))
            {
                filterSpecification = BusinessObjectBase<ShallowProductInfoRowItem>.PropertyFilteredBy("Name", View.SearchBarText, false, true)
                .Or(BusinessObjectBase<ShallowProductInfoRowItem>.PropertyFilteredBy("Code", View.SearchBarText, false, true));
            }

            if (filterSpecification != null)
            {
                _availableProducts.ApplyFilter(filterSpecification);
            }
        }

        protected override void SetHeaderDataSources()
        {
            DetailComboBoxItemDescriptor detailComboBoxItemDescriptor;

            // Each descriptor may be absent from the header; a null result simply skips that
            // combo.
            detailComboBoxItemDescriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("HierarchyItemID");
            if (detailComboBoxItemDescriptor != null)
            {
                detailComboBoxItemDescriptor.DataSource = _brands;
                View.UpdateHeaderItemProperties(detailComboBoxItemDescriptor);
            }

            detailComboBoxItemDescriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("InstallationAreaID");
            if (detailComboBoxItemDescriptor != null)
            {
                detailComboBoxItemDescriptor.DataSource = _installationAreas;
                View.UpdateHeaderItemProperties(detailComboBoxItemDescriptor);
            }

            base.SetHeaderDataSources();
        }

        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
            // Change notifications are held back while both settings change and are turned back on
            // afterwards.
            View.SuppressNavigationActionsChangeNotifications = true;
            {
                // Sorting and simple search are enabled only for the details category, whose rows
                // are the products from ProvideDetailsItems.
                View.AllowSort = isDetailsCategory;

                View.SetSearchMode(isDetailsCategory ? SearchMode.Simple : SearchMode.None);
            }
            View.SuppressNavigationActionsChangeNotifications = false;
        }

        protected override async Task OnLoadDataAsync()
        {
            View.ShowOverlayView(Resources.CommonTexts_Loading);

            // The lookup queries run on a worker thread; the view is updated only after the await.
            await Task.Run(() => PrepareHeaderData());

            View.BeginUpdateHeaderLayout(false);
            {
                SetHeaderDataSources();
                // Subscribing here means later edits to SurveyResult or HierarchyItemID rebuild
                // the lists; OnUnloadData removes the handler.
                InitializeHeader();
            }
            View.EndUpdateHeaderLayout(false);

            View.SetHeaderDataSource(_assetSurveyDetail);

            // The decoration rows are built after the header is bound. The footer then shows their
            // count, so it must follow this step.
            await Task.Run(() => PrepareHeaderListData());
            View.SetHeaderListDataBinding(_availableDecorations);
            View.UpdateHeaderListFooter(FormatHeaderListFooter());

            await LoadDetailsDataAsync();

            await View.HideOverlayViewAsync();

            View.SelectTab(0);

            // Fridges without products can't assign them
            if (!View.AllowEdit && _availableProducts.Count == 0)
            {
                View.RemoveProductsTab();
            }
        }

        protected override void OnUnloadData()
        {
            // Besides clearing the lists, the handler is detached so a detail still held by the
            // caller no longer calls back into this presenter.
            base.OnUnloadData();

            if (_brands != null)
            {
                _brands.Clear();
                _brands = null;
            }

            if (_installationAreas != null)
            {
                _installationAreas.Clear();
                _installationAreas = null;
            }

            if (_availableDecorations != null)
            {
                _availableDecorations.Clear();
                _availableDecorations = null;
            }

            if (_availableProducts != null)
            {
                _availableProducts.Clear();
                _availableProducts = null;
            }

            if (_assetSurveyDetail != null)
            {
                _assetSurveyDetail.PropertyChanged -= OnHeaderPropertyChanged;
            }
        }

        public override bool IsDataChanged()
        {
            // Read-only views always report no changes. In edit mode any change to the detail's
            // state or to any row's state counts as a change.
            if (View.AllowEdit)
            {
                // нет изменений на линиях и объект не изменился
                if (_assetSurveyDetail.State == ObjectState.Unchanged
                    && !_availableDecorations.Any(d => d.State != ObjectState.Unchanged)
                    && !_availableProducts.Any(d => d.State != ObjectState.Unchanged))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        public override async Task<ValidationResult> ValidateDataAsync()
        {
            ValidationResult result = await base.ValidateDataAsync();

            if (result.IsValid)
            {
                // Brand is important
                if (_assetSurveyDetail.HierarchyItemID.HasValue)
                {
                    // With a brand chosen, at least one product row must be ticked. With no brand
                    // the catalog is empty, so the check is skipped.
                    if (!_availableProducts.Any(p => p.Selected))
                    {
                        result.IsValid = false;
                        result.Message = Resources.Assets_ProductSelectWarning;
                    }
                }
            }

            return result;
        }

        public override Task<bool> SaveDataAsync()
        {
            base.SaveDataAsync();

            // Without a detail nothing is applied and the result is false.
            if (_assetSurveyDetail != null)
            {
                // Decorations
                if (_availableDecorations.Any(d => d.State != ObjectState.Unchanged))
                {
                    // Existing
                    foreach (AssetSurveyDetailDecoration assetSurveyDetailDecoration in _assetSurveyDetail.Decorations)
                    {
                        // Every saved line, including ones already deleted, is marked deleted when
                        // its row is missing or unticked.
                        DecorationInfoRowItem assetSurveyDetailDecorationInfo = _availableDecorations.GetByID(assetSurveyDetailDecoration.DecorationID);
                        if (assetSurveyDetailDecorationInfo == null || !assetSurveyDetailDecorationInfo.Selected)
                        {
                            assetSurveyDetailDecoration.SetDeleted();
                        }
                    }

                    // New
                    foreach (DecorationInfoRowItem currentDecoration in _availableDecorations.Where(d => d.Selected))
                    {
                        // A ticked row gets a new line only when no non-deleted line has its ID,
                        // so re-saving does not duplicate it. Example: line A was deleted by a
                        // brand change and row A is ticked again, so a fresh line A is created.
                        if (!_assetSurveyDetail.Decorations.Any(d => d.DecorationID == currentDecoration.ID && d.State != ObjectState.Deleted))
                        {
                            _assetSurveyDetail.Decorations.Add(AssetSurveyDetailDecoration.CreateNew(_assetSurveyDetail.ID, currentDecoration.ID));
                        }
                    }
                }

                // Products
                if (_availableProducts.Any(d => d.State != ObjectState.Unchanged))
                {
                    // Existing
                    foreach (AssetSurveyDetailProduct assetSurveyDetailProduct in _assetSurveyDetail.Products)
                    {
                        // Same two-pass sync for products: unmatched or unticked lines are
                        // deleted, then ticked rows without a live line are added.
                        ShallowProductInfoRowItem productInfoRowItem = _availableProducts.GetByID(assetSurveyDetailProduct.ProductID);
                        if (productInfoRowItem == null || !productInfoRowItem.Selected)
                        {
                            assetSurveyDetailProduct.SetDeleted();
                        }
                    }

                    // New
                    foreach (ShallowProductInfoRowItem currentProduct in _availableProducts.Where(p => p.Selected))
                    {
                        if (!_assetSurveyDetail.Products.Any(p => p.ProductID == currentProduct.ID && p.State != ObjectState.Deleted))
                        {
                            _assetSurveyDetail.Products.Add(AssetSurveyDetailProduct.CreateNew(_assetSurveyDetail.ID, currentProduct.ID));
                        }
                    }
                }

                return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }

        public override void RejectDataChanges()
        {
            base.RejectDataChanges();

            if (_assetSurveyDetail != null)
            {
                // The line collections are emptied before the detail's own changes are rejected.
                _assetSurveyDetail.Decorations.Clear();
                _assetSurveyDetail.Products.Clear();

                _assetSurveyDetail.RejectChanges();
            }
        }

        protected override string FormatFooter(long count)
        {
            // Used for the product list footer, picking the singular or plural product text by
            // count.
            return FormattingHelper.FormatCount(count, Resources.CommonTexts_Product,
                Resources.CommonTexts_ProductPlural, false);
        }

        private string FormatHeaderListFooter()
        {
            // Requires the decoration rows to exist; it is called only after
            // PrepareHeaderListData.
            return FormattingHelper.FormatCount(_availableDecorations.Count,
                Resources.Assets_Decoration, Resources.Assets_DecorationPlural, false);
        }

        private void InitializeHeader()
        {
            if (_assetSurveyDetail != null)
            {
                _assetSurveyDetail.PropertyChanged += OnHeaderPropertyChanged;
            }
        }
        #endregion

        #region Public properties

        public void SetDatasource(AssetSurveyDetail assetSurveyDetail, FridgeInfo fridgeInfo)
        {
            // No null check is made here, yet ProvideDetailsItems and IsDataChanged dereference
            // the detail unconditionally, so a real detail must be passed before loading.
            _assetSurveyDetail = assetSurveyDetail;
            _fridgeInfo = fridgeInfo;
        }

        public AssetSurveyDetail GetEditedDetail
        {
            get
            {
                // Returns the same instance given to SetDatasource, with any lines SaveDataAsync
                // added or deleted.
                return _assetSurveyDetail;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The handler is async void, so every exception is caught here and passed to the view
        /// instead of escaping to the event source.
        /// </summary>
        private async void OnHeaderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case "SurveyResult":
                        // Ticking conformity sets the brand to the fridge's brand, and unticking
                        // clears it. Example: a fridge with brand 5 gives HierarchyItemID 5 when
                        // ticked and null when unticked.
                        _assetSurveyDetail.HierarchyItemID = _assetSurveyDetail.SurveyResult ? _fridgeInfo.HierarchyItemID : default(int?);
                        break;
                    case "HierarchyItemID":
                        // Saved decorations and products belong to the previous brand. Marking
                        // them deleted keeps PrepareHeaderListData and ProvideDetailsItems from
                        // merging them into the new brand's lists, and the old rows are saved as
                        // deletions.
                        foreach (AssetSurveyDetailDecoration oldDecoration in _assetSurveyDetail.Decorations.ToList())
                        {
                            oldDecoration.SetDeleted();
                        }
                        foreach (AssetSurveyDetailProduct oldProduct in _assetSurveyDetail.Products.ToList())
                        {
                            oldProduct.SetDeleted();
                        }
                        // The lists are rebuilt for the new brand: decorations here, then products
                        // through LoadDetailsDataAsync.
                        await Task.Run(() => PrepareHeaderListData());
                        View.SetHeaderListDataBinding(_availableDecorations);
                        View.UpdateHeaderListFooter(FormatHeaderListFooter());
                        await LoadDetailsDataAsync();
                        break;
                }
            }
            catch (Exception e1)
            {
                await View.HandleExceptionAsync(e1);
            }
        }
        #endregion

        /// <summary>
        /// Left empty, so the only navigation settings this presenter makes are the sort and search
        /// toggles in OnRefreshNavigationActions.
        /// </summary>
        protected override void ConfigureNavigationActions()
        {
            // Own navigation
        }
    }
}
