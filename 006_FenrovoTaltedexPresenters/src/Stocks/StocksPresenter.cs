/*
 * Shows employee product stock as a sortable, searchable list, narrowed by up to three cascading
 * product filters and an optional measure unit filter. Each view load builds a fresh
 * ProductsFilterData, binds it to the view and listens to its FilterChanged event. A change to one
 * filter reloads the lists below it on a worker thread, then reapplies the filter.
 * PrepareConnectorData readies the stock query and the list of products with batches, which
 * CreateConnector and ShouldDisplayBatches read. Printing drains a new connector into a print
 * document that carries a text summary of the active filters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Printing;
using Fenrovo.Taltedex.Presenters.Products;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    public class StocksPresenter : ListPresenter<EmployeeProductStock, EmployeeProductStockRowItem, IStocksView>
    {
        /// <summary>
        /// Ties the navigation action added in ConfigureView to the check in PerformActionAsync, so
        /// both must use the same key.
        /// </summary>
        private const string PrintActionKey = "Print";

        private readonly IOperationService _operationService;
        /// <summary>
        /// Holds the IDs of products that have batches. PrepareConnectorData refills it, and
        /// OnUnloadData clears it and sets it to null.
        /// </summary>
        private List<int> _productsWithBatches = new List<int>();
        /// <summary>
        /// Created in OnBeginLoadViewDataAsync and disposed in OnUnloadData, so it exists only
        /// while the view's data is loaded.
        /// </summary>
        private ProductsFilterData _filterData;

        public StocksPresenter(IOperationService operationService)
        {
            _operationService = operationService;
        }

        public override void ConfigureView()
        {
            View.Title = Properties.Resources.CommonTexts_StockPlural;
            View.FiltersTitle = Properties.Resources.Products_FiltersTitle;
            View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced), null);
            View.NeedsSavingConfirmation = false;
            // The list does not load when the view opens. The print action stays visible in the
            // navigation bar at all times.
            View.DelayLoad = true;

            View.AddNavigationActions(new[]
            {
                new NavigationAction(PrintActionKey, Properties.Resources.CommonActions_Print, null, "ActionPrint")
                {
                    Visible = true,
                    AlwaysShown = true
                }
            }, null);

            View.AllowSort = true;
            // Only these four stock columns are offered for sorting. The view's chosen
            // SortDescriptor is passed on to the stock query in CreateConnector.
            View.SetSortingProperties(new List<PropertyNameInfo>
            {
                new PropertyNameInfo(nameof(EmployeeProductStock.Code), Properties.Resources.CommonTexts_Code),
                new PropertyNameInfo(nameof(EmployeeProductStock.ProductName), Properties.Resources.CommonTexts_Name),
                new PropertyNameInfo(nameof(EmployeeProductStock.Quantity), Properties.Resources.Operations_Quantity),
                new PropertyNameInfo(nameof(EmployeeProductStock.Damaged), Properties.Resources.Operations_Damaged),
            });
        }

        protected override async Task OnBeginLoadViewDataAsync()
        {
            // The depot filter is always off here. The measure unit filter depends on the
            // "MeasureUnitsFilter" setting, which defaults to false.
            _filterData = new ProductsFilterData
            {
                UseDepotFilter = false,
                UseMeasureUnitFilter = ApplicationContext.Current.GetSetting<bool>("MeasureUnitsFilter", false)
            };
            _filterData.ConfigureTargetView(View);

            // The handler is detached in OnUnloadData before the filter data is disposed.
            _filterData.FilterChanged += OnFilterDataChanged;
            View.FiltersDataSource = _filterData;

            await base.OnBeginLoadViewDataAsync();
        }

        protected override async Task OnBeginLoadListDataAsync()
        {
            // This static value is shared by every row item. When the measure unit filter is off
            // it is reset to 0, so with MeasureUnitID 5 and the filter off, rows get 0.
            EmployeeProductStockRowItem.CurrentMeasureUnitID = _filterData.UseMeasureUnitFilter ? _filterData.MeasureUnitID : 0;
            await base.OnBeginLoadListDataAsync();
        }

        protected override async Task LoadFiltersData()
        {
            // Fills every filter list, starting at the first, without applying the filter to the
            // list.
            await LoadFiltersDataAsync(1, false);
        }

        public override void RebindData()
        {
            base.RebindData();
            // The base rebind does not restore the filter panel's source, so it is set again here.
            View.FiltersDataSource = _filterData;
        }

        protected override void PrepareConnectorData()
        {
            // The measure unit ID is passed even when the measure unit filter is off; in that case
            // it holds whatever value LoadFiltersDataAsync last chose.
            _operationService.StockManager.PrepareEmployeeProductsStock(
                _filterData.Filter1ID,
                _filterData.Filter2ID,
                _filterData.Filter3ID,
                _filterData.MeasureUnitID,
                true,
                false,
                StockUnloadOptions.All);
            // The batch lookup reads the stock just prepared, off the UI thread and before the
            // rows load, so rows can use ShouldDisplayBatches.
            _productsWithBatches = _operationService.StockManager.PrepareProductsWithBatches(StockUnloadOptions.All);
        }

        protected override BusinessObjectConnector<EmployeeProductStock> CreateConnector()
        {
            // Each call returns a new connector over the prepared stock, using the current search
            // text and sort. PrintStocksAsync relies on this to get a full pass over the rows.
            return _operationService.StockManager.GetEmployeeProductsStock(View.SearchBarText, View.SortDescriptor, false);
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            // The list is cleared and dropped. PrepareConnectorData fills it again on the next
            // load.
            _productsWithBatches.Clear();
            _productsWithBatches = null;
            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }
            View.FiltersDataSource = null;
        }

        public override async Task PerformActionAsync(NavigationAction action)
        {
            if (action.Name == PrintActionKey)
            {
                await PrintStocksAsync();
            }
        }

        protected override int GetFiltersKey()
        {
            // The key comes from the filter data, so it is only valid between view load and
            // unload.
            return _filterData.GetFilterKey();
        }

        protected override string FormatFooter(long count)
        {
            // Formats the footer count with the product label, choosing the singular or plural
            // resource by count.
            return FormattingHelper.FormatCount(count, Properties.Resources.CommonTexts_Product, Properties.Resources.CommonTexts_ProductPlural, false);
        }

        /// <summary>
        /// Reloads the filter lists from level fromFilterNo downward: 1 reloads all three filters
        /// and the measure units, while 4 reloads only the measure units. Each level's query uses
        /// the IDs chosen above it. If the current ID is not in a reloaded list, the first item is
        /// selected instead. Levels 2 to 4 are skipped when the view has no such filter. Level 1 is
        /// always queried, but it is bound only if its descriptor exists.
        /// </summary>
        private async Task LoadFiltersDataAsync(byte fromFilterNo, bool applyFilter, bool showNotifications = false)
        {
            var filter1Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.Filter1ID));
            var filter2Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.Filter2ID));
            var filter3Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.Filter3ID));
            var mufilterDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.MeasureUnitID));

            List<ProductFilterItem> filter1Items = null;
            List<ProductFilterItem> filter2Items = null;
            List<ProductFilterItem> filter3Items = null;
            List<NamedItem> muFilterItems = null;

            // The same VAN property set scopes every product filter query in this method.
            var properties = ProductFilterProperties.VAN;
            if (showNotifications)
            {
                View.UpdateOverlayView($"Loading filters");
            }

            // Change notifications are suppressed while the worker may rewrite the selected IDs.
            // They are restored before the new lists are bound on the calling context.
            _filterData.SuppressChangeNotifications = true;
            await Task.Run(() =>
            {
                if (fromFilterNo == 1)
                {
                    filter1Items = _operationService.ProductManager.GetFilter1Items(properties, null);
                    if (filter1Items.All(item => item.ID != _filterData.Filter1ID))
                    {
                        _filterData.Filter1ID = filter1Items[0].ID;
                    }
                }

                if (filter2Descriptor != null)
                {
                    if (fromFilterNo == 1 || fromFilterNo == 2)
                    {
                        filter2Items = _operationService.ProductManager.GetFilter2Items(properties, null, _filterData.Filter1ID);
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
                        filter3Items = _operationService.ProductManager.GetFilter3Items(properties, null,
                            _filterData.Filter1ID, _filterData.Filter2ID);
                        if (filter3Items.All(item => item.ID != _filterData.Filter3ID))
                        {
                            _filterData.Filter3ID = filter3Items[0].ID;
                        }
                    }
                }

                if (mufilterDescriptor != null)
                {
                    if (fromFilterNo == 1 || fromFilterNo == 2 || fromFilterNo == 3 || fromFilterNo == 4)
                    {
                        muFilterItems = _operationService.StockManager.GetMeasureUnits(_filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID);
                        if (muFilterItems.All(item => item.ID != _filterData.MeasureUnitID))
                        {
                            _filterData.MeasureUnitID = muFilterItems[0].ID;
                        }
                    }
                }
            });
            _filterData.SuppressChangeNotifications = false;

            // A list is bound only if it was reloaded in this pass. Filters above fromFilterNo
            // keep their existing data source.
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
            if (mufilterDescriptor != null && muFilterItems != null)
            {
                mufilterDescriptor.DataSource = muFilterItems;
                View.UpdateFilterProperties(mufilterDescriptor);
            }

            if (applyFilter)
            {
                if (showNotifications)
                {
                    View.UpdateOverlayView($"Loading products");
                }

                // The list is reloaded only after all filter lists and selected IDs have settled.
                await ApplyFilterAsync();
            }
            if (showNotifications)
            {
                await View.HideOverlayViewAsync();
            }
        }

        /// <summary>
        /// Runs as async void from the FilterChanged event. If the view lock cannot be taken, the
        /// change is dropped. The finally block always clears IsBusy and releases the lock, even if
        /// a reload throws.
        /// </summary>
        private async void OnFilterDataChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (AquireViewLock(true) == false)
            {
                return;
            }

            try
            {
                _filterData.IsBusy = true;
                switch (e.PropertyName)
                {
                    case nameof(_filterData.Filter1ID):
                        // A change at one level reloads only the levels below it. For example, a
                        // new Filter1ID reloads levels 2 to 4, then applies the filter.
                        await LoadFiltersDataAsync(2, true);
                        break;

                    case nameof(_filterData.Filter2ID):
                        await LoadFiltersDataAsync(3, true);
                        break;

                    case nameof(_filterData.Filter3ID):
                        // With the measure unit filter off, the unit list is left unchanged and
                        // the list is only requeried.
                        if (_filterData.UseMeasureUnitFilter)
                        {
                            await LoadFiltersDataAsync(4, true);
                        }
                        else
                        {
                            await ApplyFilterAsync();
                        }
                        break;

                    case nameof(_filterData.MeasureUnitID):
                        await ApplyFilterAsync();
                        break;

                    // An empty or null property name means the whole object changed, so every
                    // level is reloaded.
                    case "":
                    case null:
                        await LoadFiltersDataAsync(1, true);
                        break;
                }
            }
            finally
            {
                _filterData.IsBusy = false;
                ReleaseViewLock();
            }
        }

        public async Task ShowProductBatchesAsync(IStockItem productStock)
        {
            // Products with no batches open nothing.
            if (productStock.GetBatches().IsNullOrEmpty())
            {
                return;
            }

            // The batches view is read-only here, showing damaged quantities but not available
            // ones. It is disposed when the using block ends, after the display call completes.
            using (var batchesView = GetView<IProductBatchesView>())
            {
                batchesView.EditMode = BatchEditMode.None;
                batchesView.ShowDamagedQuantity = true;
                batchesView.ShowAvailableQuantity = false;
                (batchesView.Presenter as ProductBatchesPresenter)?.SetStockItem(productStock);
                batchesView.Options = StockUnloadOptions.All;
                await View.DisplayPresentationViewAsync(batchesView);
            }
        }

        /// <summary>
        /// Builds a "Caption = Name" pair for each filter whose ID is non-zero and whose item is
        /// found in the filter's bound list. The measure unit is included only when its filter is
        /// on, and the search text is labelled as product. Pairs are joined with "; ". For example,
        /// a filter captioned A set to item B plus the search text "milk" gives "A = B; &lt;product
        /// label&gt; = milk". With nothing active, the result is empty.
        /// </summary>
        private string BuildFiltersDescription()
        {
            var filtersDescription = new StringBuilder();
            if (_filterData.Filter1ID != 0)
            {
                var filterDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.Filter1ID));
                var items = filterDescriptor?.DataSource as IList<ProductFilterItem>;
                var item = items?.FirstOrDefault(p => p.ID == _filterData.Filter1ID);
                if (item != null)
                {
                    filtersDescription.AppendFormat("{0} = {1}", filterDescriptor.Caption, item.Name);
                }
            }

            if (_filterData.Filter2ID != 0)
            {
                var filterDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.Filter2ID));
                var items = filterDescriptor?.DataSource as IList<ProductFilterItem>;
                var item = items?.FirstOrDefault(p => p.ID == _filterData.Filter2ID);
                if (item != null)
                {
                    if (filtersDescription.Length > 0)
                    {
                        filtersDescription.Append("; ");
                    }
                    filtersDescription.AppendFormat("{0} = {1}", filterDescriptor.Caption, item.Name);
                }
            }

            if (_filterData.Filter3ID != 0)
            {
                var filterDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.Filter3ID));
                var items = filterDescriptor?.DataSource as IList<ProductFilterItem>;
                var item = items?.FirstOrDefault(p => p.ID == _filterData.Filter3ID);
                if (item != null)
                {
                    if (filtersDescription.Length > 0)
                    {
                        filtersDescription.Append("; ");
                    }
                    filtersDescription.AppendFormat("{0} = {1}", filterDescriptor.Caption, item.Name);
                }
            }

            if (_filterData.UseMeasureUnitFilter && _filterData.MeasureUnitID != 0)
            {
                var filterDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.MeasureUnitID));
                var items = filterDescriptor?.DataSource as IList<NamedItem>;
                var item = items?.FirstOrDefault(p => p.ID == _filterData.MeasureUnitID);
                if (item != null)
                {
                    if (filtersDescription.Length > 0)
                    {
                        filtersDescription.Append("; ");
                    }
                    filtersDescription.AppendFormat("{0} = {1}", filterDescriptor.Caption, item.Name);
                }
            }

            if (!string.IsNullOrEmpty(View.SearchBarText))
            {
                if (filtersDescription.Length > 0)
                {
                    filtersDescription.Append("; ");
                }
                filtersDescription.AppendFormat("{0} = {1}", Properties.Resources.CommonTexts_Product, View.SearchBarText);
            }

            if (filtersDescription.Length > 0)
            {
                return filtersDescription.ToString();
            }
            return string.Empty;
        }

        private async Task PrintStocksAsync()
        {
            // The print document is marked Confirmed and dated at print time.
            var document = new EmployeeStockPrintDocument
            {
                Status = DocumentStatus.Confirmed,
                PrintDate = System.DateTime.Now,
                FiltersDescription = BuildFiltersDescription()
            };
            var items = new List<EmployeeProductStock>();
            // A fresh connector is read with GetNextItem until it returns null, so the printout
            // holds every row matching the current search and sort, not just the rows loaded in
            // the view.
            var connector = CreateConnector();
            var item = connector.GetNextItem();
            while (item != null)
            {
                items.Add(item);
                item = connector.GetNextItem();
            }
            document.SetDetailsCollection(new BusinessObjectCollection<EmployeeProductStock>(items));
            // The print task runs against this view, and the call waits until it finishes.
            var printTask = new PrintDocumentTask(View, document, false, false);
            await printTask.ExecuteAsync();
        }

        public bool ShouldDisplayBatches(IStockItem stockItem)
        {
            // Answers from the product IDs gathered in PrepareConnectorData, so the result
            // reflects the stock as it was when last prepared.
            return _productsWithBatches.Contains(stockItem.ProductID);
        }
    }
}
