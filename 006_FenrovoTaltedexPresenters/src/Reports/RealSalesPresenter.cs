/*
 * Drives a list screen of the products sold to the customer selected in the view, narrowed by
 * three cascading product filters, the search text and the sort order. ConfigureView sets the
 * titles, search modes and sort options. OnBeginLoadViewDataAsync then creates the filter data,
 * subscribes to its change event and gives it to the view before the base load runs. When one
 * filter level changes, the item lists of the levels below it are reloaded, any selection no
 * longer offered falls back to the first item, and ApplyFilterAsync is called. OnUnloadData
 * detaches and disposes the filter data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Reports;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    public class RealSalesPresenter : ListPresenter<RealSaleProductInfo, RealSaleProductRowItem, IRealSalesView>
    {
        private readonly IReportManager _reportManager;
        private readonly IProductManager _productManager;
        /// <summary>
        /// Created in OnBeginLoadViewDataAsync and set to null in OnUnloadData. CreateConnector,
        /// GetFiltersKey and LoadFiltersDataAsync use it without a null check, so they must only be
        /// called between those two points.
        /// </summary>
        private ProductsFilterData _filterData;


        public RealSalesPresenter(IReportManager reportManager, IProductManager productManager)
        {
            _reportManager = reportManager;
            _productManager = productManager;
        }

        public override void ConfigureView()
        {
            View.Title = Resources.NavigationItem_ViewRealSales;
            // The ?. leaves the subtitle null when GetByID finds no customer for the selected ID.
            View.Subtitle = CustomerInfo.GetByID(View.SelectedCustomerID)?.Name;

            View.FiltersTitle = Resources.Products_FiltersTitle;

            // The flags are combined, so both the simple and the advanced search are offered.
            View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced));

            View.AllowSort = true;
            View.SetSortingProperties(new List<PropertyNameInfo>
            {
                new PropertyNameInfo("Name", Resources.CommonTexts_Name),
                new PropertyNameInfo("Code", Resources.CommonTexts_Code),
                new PropertyNameInfo("Quantity", Resources.Operations_Quantity),
                new PropertyNameInfo("Price", Resources.CommonTexts_Price),
                new PropertyNameInfo("Discount", Resources.CommonTexts_Discount)
            }, null);

            View.DelayLoad = true;
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            // The depot and measure unit filters are switched off, which leaves only the three
            // product filter levels that this presenter reads.
            _filterData = new ProductsFilterData { UseDepotFilter = false, UseMeasureUnitFilter = false };
            _filterData.ConfigureTargetView(View);
            // Each load creates a new filter object with its own handler. OnUnloadData removes
            // that handler before it disposes the object.
            _filterData.FilterChanged += OnFilterDataChanged;

            View.FiltersDataSource = _filterData;

            return base.OnBeginLoadViewDataAsync();
        }

        protected override BusinessObjectConnector<RealSaleProductInfo> CreateConnector()
        {
            // The query is built from the customer, the three filter IDs, the search text and the
            // sort descriptor as they stand at this moment, so a change to any of them takes
            // effect only through a new connector.
            return _reportManager.GetRealSalesProducts(View.SelectedCustomerID, _filterData.Filter1ID,
                _filterData.Filter2ID, _filterData.Filter3ID, View.SearchBarText, View.SortDescriptor);
        }

        protected override async Task LoadFiltersData()
        {
            // Starting at level 1 refreshes all three filter lists. Because applyFilter is false,
            // no ApplyFilterAsync call follows.
            await LoadFiltersDataAsync(1, false);
        }

        protected override string FormatFooter(long count)
        {
            return FormattingHelper.FormatCount(count, Resources.CommonTexts_Product,
                Resources.CommonTexts_ProductPlural);
        }

        public override void RebindData()
        {
            base.RebindData();
            View.FiltersDataSource = _filterData;
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            // The null check lets unload run safely when no load happened or when unload is called
            // twice.
            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }

            View.FiltersDataSource = null;
        }

        protected override int GetFiltersKey()
        {
            return _filterData.GetFilterKey();
        }

        /// <summary>
        /// fromFilterNo is the first level to reload: 1 reloads levels 1 to 3, 2 reloads levels 2
        /// and 3, 3 reloads only level 3, and any other value reloads nothing. For example, 2 skips
        /// GetFilter1Items, fetches level 2 for the current Filter1ID, and then fetches level 3
        /// using Filter1ID and the Filter2ID that may just have been reset.
        /// </summary>
        private async Task LoadFiltersDataAsync(byte fromFilterNo, bool applyFilter,
            bool showNotifications = false)
        {
            // A descriptor is null when the view has no such filter. Levels 2 and 3 are fetched
            // only when their descriptor exists, but level 1 is fetched whenever fromFilterNo is
            // 1.
            var filter1Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.Filter1ID));
            var filter2Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.Filter2ID));
            var filter3Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.Filter3ID));

            var filter1Items = (List<ProductFilterItem>)null;
            var filter2Items = (List<ProductFilterItem>)null;
            var filter3Items = (List<ProductFilterItem>)null;

            var properties = ProductFilterProperties.Normal | ProductFilterProperties.Packagings |
                            ProductFilterProperties.Discounts;

            if (showNotifications)
                View.UpdateOverlayView("Loading filters");

            // Filter IDs may be reassigned inside the background block. The flag is raised around
            // that block, so those assignments are meant not to re-enter OnFilterDataChanged. It
            // is cleared only after the await completes.
            _filterData.SuppressChangeNotifications = true;

            // The item lookups run on a worker thread. Descriptor data sources and view updates
            // are assigned after the await.
            await Task.Run(() =>
            {
                if (fromFilterNo == 1)
                {
                    filter1Items = _productManager.GetFilter1Items(properties, null);

                    // If the current selection is missing from the new list, it falls back to the
                    // first item. This makes the code depend on each fetched list holding at least
                    // one item.
                    if (filter1Items.All(item => item.ID != _filterData.Filter1ID))
                        _filterData.Filter1ID = filter1Items[0].ID;
                }

                if (filter2Descriptor != null)
                {
                    if (fromFilterNo == 1 || fromFilterNo == 2)
                    {
                        // Level 2 items depend on Filter1ID as it stands after the possible reset
                        // above, which is why the levels are handled in order.
                        filter2Items = _productManager.GetFilter2Items(properties, null, _filterData.Filter1ID);

                        if (filter2Items.All(item => item.ID != _filterData.Filter2ID))
                            _filterData.Filter2ID = filter2Items[0].ID;
                    }
                }

                if (filter3Descriptor != null)
                {
                    if (fromFilterNo == 1 || fromFilterNo == 2 || fromFilterNo == 3)
                    {
                        filter3Items = _productManager.GetFilter3Items(properties, null, _filterData.Filter1ID,
                            _filterData.Filter2ID);

                        if (filter3Items.All(item => item.ID != _filterData.Filter3ID))
                            _filterData.Filter3ID = filter3Items[0].ID;
                    }
                }
            });

            _filterData.SuppressChangeNotifications = false;

            // A list stays null for any level that was not reloaded, so that descriptor keeps its
            // previous data source.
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
                    View.UpdateOverlayView("Loading products");

                await ApplyFilterAsync();
            }

            if (showNotifications)
                await View.HideOverlayViewAsync();
        }

        /// <summary>
        /// The handler maps each changed property to a reload starting one level below it. A null
        /// or empty name is treated as a change to everything, so all levels are reloaded. A
        /// Filter3ID change only reapplies the filter, and any other property name is ignored.
        /// </summary>
        private async void OnFilterDataChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName))
            {
                await LoadFiltersDataAsync(1, true);
                return;
            }

            switch (e.PropertyName)
            {
                // nameof yields just "Filter1ID", which matches the property name raised by the
                // filter data.
                case nameof(_filterData.Filter1ID):
                    await LoadFiltersDataAsync(2, true);
                    break;
                case nameof(_filterData.Filter2ID):
                    await LoadFiltersDataAsync(3, true);
                    break;
                case nameof(_filterData.Filter3ID):
                    await ApplyFilterAsync();
                    break;
            }
        }
    }
}
