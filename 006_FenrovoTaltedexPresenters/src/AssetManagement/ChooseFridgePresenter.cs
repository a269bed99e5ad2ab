/*
 * Shows the fridges available to the current employee as a selectable list that can be filtered by
 * warehouse, by fridge type and by search text. ConfigureView sets the title and sorting,
 * OnBeginLoadViewDataAsync creates the filter data and its two combo filters, and
 * OnBeginLoadListDataAsync fetches the fridges, puts any fridge passed to IncludeFridge first, and
 * builds the combo choices from the fetched list. A change to the filter data comes back through
 * OnFilterDataChanged, which takes the view lock, reapplies ApplyFilterCore and, after a warehouse
 * change, rebuilds the type choices. OnUnloadData detaches and disposes the filter data and the
 * included fridge, so RebindData after an unload hands the view a null source.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    public class ChooseFridgePresenter : ListPresenter<FridgeInfo, FridgeInfoRowItem, IChooseFridgeView>
    {
        private readonly IAssetManager _assetManager;
        private string _assetName;
        private string _assetSgName;
        /// <summary>
        /// Source list for ProvideListItems; it is replaced on every list load and set to null on
        /// unload.
        /// </summary>
        private IList<FridgeInfo> _fridges;
        /// <summary>
        /// Set by IncludeFridge and put at index 0 of every later list load, so the call must come
        /// before loading to take effect; disposed on unload.
        /// </summary>
        private FridgeInfo _includedFridge;

        private FridgeFilterData _filterData;

        public ChooseFridgePresenter(IAssetManager assetManager) : base()
        {
            _assetManager = assetManager;
        }

        public override void ConfigureView()
        {
            // Plural asset name, used in the title, in the loading overlay (lower-cased) and in
            // the footer.
            _assetName = ApplicationContext.Current.GetSetting<string>("AssetManagementName", false);
            // Singular asset name, used only for the footer count.
            _assetSgName = ApplicationContext.Current.GetSetting<string>("AssetManagementSgName", false);

            View.Title = string.Format(Resources.Assets_Available, _assetName);
            View.NeedsSavingConfirmation = false;
            View.DelayLoad = false;
            View.AllowSort = true;
            View.SetSortingProperties(
                new List<PropertyNameInfo>
                {
                    new PropertyNameInfo("Warehouse", Resources.Assets_Warehouse),
                    new PropertyNameInfo("Type", Resources.CommonTexts_Type)
                },
                new PropertySortDescriptor("Warehouse", SortDirection.Ascending)
            );
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            _filterData = new FridgeFilterData();

            View.AddFilter(new DetailComboBoxItemDescriptor(Resources.Assets_Warehouse, "WarehouseID", "ID", "Name"));
            View.AddFilter(new DetailComboBoxItemDescriptor(Resources.CommonTexts_Type, "TypeID", "ID", "Name"));
            // Detached again in OnUnloadData before the filter data is disposed.
            _filterData.FilterChanged += OnFilterDataChanged;

            View.FiltersDataSource = _filterData;
            View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced));

            return base.OnBeginLoadViewDataAsync();
        }

        protected override async Task OnBeginLoadListDataAsync()
        {
            // While the request runs, _fridges holds an empty list rather than the previous load's
            // list.
            _fridges = new List<FridgeInfo>();
            View.ShowOverlayView(string.Format(Resources.Assets_RetrievingAvailable, _assetName.ToLower()));
            // The view's fridge type limits the request only when no fridge is preselected; with a
            // SelectedFridgeID, null is passed for the type.
            _fridges = await _assetManager.GetAvailableFridgesAsync(ApplicationContext.Current.CurrentEmployeeInfo.ID, View.SelectedFridgeID == null ? View.FridgeTypeID : null);
            await View.HideOverlayViewAsync();
            // When the manager returns null, the included fridge is not added and no rows are
            // built from it.
            if (_includedFridge != null && _fridges != null)
            {
                _fridges.Insert(0, _includedFridge);
            }
            PrepareFiltersData();
        }

        private void PrepareFiltersData()
        {
            // Change notifications stay off while both combo sources are rebuilt and are switched
            // back on at the end.
            _filterData.SuppressChangeNotifications = true;

            var warehouses = new Dictionary<int, NamedItem>();
            var fridgeTypes = new Dictionary<int, NamedItem>();

            if (_fridges != null)
            {
                foreach (var f in _fridges)
                {
                    // Only the first fridge of each WarehouseID is examined, so three fridges in
                    // warehouse 5 give one combo entry.
                    if (!warehouses.ContainsKey(f.WarehouseID))
                    {
                        if (f.Warehouse == null)
                        {
                            // A fridge without a Warehouse gets one created from its own ID and
                            // name and saved; the check below then decides from a fresh read of
                            // Warehouse whether an entry is added.
                            Business.Model.AssetManagement.WarehouseInfo.Save(Business.Model.AssetManagement.WarehouseInfo.CreateNew(f.WarehouseID, f.WarehouseName));
                        }

                        if (f.Warehouse != null)
                        {
                            warehouses.Add(f.Warehouse.ID, new NamedItem(f.Warehouse.ID, f.Warehouse.Name));
                        }
                    }

                    // Fridges without a FridgeType add no type entry.
                    if (!fridgeTypes.ContainsKey(f.TypeID) && f.FridgeType != null)
                    {
                        fridgeTypes.Add(f.FridgeType.ID, new NamedItem(f.FridgeType.ID, f.FridgeType.Name));
                    }
                }
            }

            var invWarehouses = warehouses.Values.OrderBy(e => e.Name).ToList();
            // After sorting by name, an "All" entry with ID -1 goes first; -1 is the value
            // ApplyFilterCore reads as "no warehouse filter".
            invWarehouses.Insert(0, new NamedItem(-1, Resources.CommonTexts_All));

            // The descriptor is fetched, given its new source and pushed back, since changing
            // DataSource alone does not update the view.
            var filterInfo = View.GetFilterProperties<DetailComboBoxItemDescriptor>("WarehouseID");
            filterInfo.DataSource = invWarehouses;
            View.UpdateFilterProperties(filterInfo);

            var invFridgeTypes = fridgeTypes.Values.OrderBy(e => e.Name).ToList();
            invFridgeTypes.Insert(0, new NamedItem(-1, Resources.CommonTexts_All));

            filterInfo = View.GetFilterProperties<DetailComboBoxItemDescriptor>("TypeID");
            filterInfo.DataSource = invFridgeTypes;
            View.UpdateFilterProperties(filterInfo);

            _filterData.SuppressChangeNotifications = false;
        }

        /// <summary>
        /// Rebuilds only the type choices, this time from the rows in Items, reading each row's
        /// business object. It runs after a warehouse change and reapplied filter.
        /// </summary>
        private void ReloadTypesFilter()
        {
            _filterData.SuppressChangeNotifications = false;

            var fridgeTypes = new Dictionary<int, NamedItem>();

            if (Items != null)
            {
                foreach (var f in Items)
                {
                    if (!fridgeTypes.ContainsKey(f.TypeID) && f.BusinessObject.FridgeType != null)
                    {
                        fridgeTypes.Add(f.BusinessObject.FridgeType.ID, new NamedItem(f.BusinessObject.FridgeType.ID, f.BusinessObject.FridgeType.Name));
                    }
                }
            }

            var invFridgeTypes = fridgeTypes.Values.OrderBy(e => e.Name).ToList();
            invFridgeTypes.Insert(0, new NamedItem(-1, Resources.CommonTexts_All));

            var filterInfo = View.GetFilterProperties<DetailComboBoxItemDescriptor>("TypeID");
            filterInfo.DataSource = invFridgeTypes;
            View.UpdateFilterProperties(filterInfo);
        }

        protected override BusinessObjectCollection<FridgeInfoRowItem> ProvideListItems()
        {
            // One FridgeInfoRowItem wraps each fridge in _fridges, in list order.
            return CreateBusinessObjectCollection(
                _fridges,
                fridge =>
                {
                    return new FridgeInfoRowItem(fridge);
                });
        }

        protected override Task OnEndLoadListDataAsync()
        {
            // Marks the view's preselected fridge as selected if a row with that ID exists;
            // otherwise nothing is selected.
            if (View.SelectedFridgeID.HasValue)
            {
                var row = Items.GetByID(View.SelectedFridgeID.Value);
                if (row != null)
                {
                    row.Selected = true;
                }
            }

            return base.OnEndLoadListDataAsync();
        }

        protected override void ApplyFilterCore()
        {
            base.ApplyFilterCore();

            // Each active condition is ANDed in, and null means no condition yet. Example:
            // warehouse 3, type -1, search "ab" gives WarehouseID = 3 AND (SerialNo, Category,
            // Subcategory or Manufacturer contains "ab").
            IFilterSpecification<FridgeInfoRowItem> filterSpec = null;

            if (_filterData.WarehouseID != -1)
            {
                var spec = FridgeInfoRowItem.PropertyEquals("WarehouseID", _filterData.WarehouseID);
                filterSpec = filterSpec == null ? spec : filterSpec.And(spec);
            }

            if (_filterData.TypeID != -1)
            {
                var spec = FridgeInfoRowItem.PropertyEquals("TypeID", _filterData.TypeID);
                filterSpec = filterSpec == null ? spec : filterSpec.And(spec);
            }

            if (!string.IsNullOrEmpty(View.SearchBarText))
            {
                var spec = FridgeInfoRowItem.PropertyContains("SerialNo", View.SearchBarText).Or(FridgeInfoRowItem.PropertyContains("Category", View.SearchBarText)).Or(FridgeInfoRowItem.PropertyContains("Subcategory", View.SearchBarText)).Or(FridgeInfoRowItem.PropertyContains("Manufacturer", View.SearchBarText));
                filterSpec = filterSpec == null ? spec : filterSpec.And(spec);
            }

            // With both combos at -1 and no search text, the filter is removed and every row
            // shows.
            if (filterSpec != null)
            {
                Items.ApplyFilter(filterSpec);
            }
            else
            {
                Items.RemoveFilter();
            }
        }

        protected override string FormatFooter(long count)
        {
            // Picks the singular or plural asset name to go with the count.
            return Utilities.FormatCount(count, _assetSgName, _assetName);
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }

            View.FiltersDataSource = null;

            if (_includedFridge != null)
            {
                DisposeHelper.DisposeAndNullify(ref _includedFridge);
            }

            // The list is emptied and dropped; the next list load creates a new one.
            if (_fridges != null)
            {
                _fridges.Clear();
                _fridges = null;
            }
        }

        public override void RebindData()
        {
            base.RebindData();

            // Re-attaches the filter data, which base.RebindData does not set.
            View.FiltersDataSource = _filterData;
        }

        public void IncludeFridge(FridgeInfo fridge)
        {
            _includedFridge = fridge;
        }

        private async void OnFilterDataChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // If the view lock cannot be taken, the new filter value stays stored but is not
            // applied now.
            if (!AquireViewLock(true))
            {
                return;
            }

            try
            {
                _filterData.IsBusy = true;

                // A new warehouse resets the type choice to "All", so no stale type is left.
                if (e.PropertyName == "WarehouseID")
                {
                    _filterData.TypeID = -1;
                }

                await ApplyFilterAsync();

                // The type choices are rebuilt only after the filter has been reapplied for the
                // new warehouse.
                if (e.PropertyName == "WarehouseID")
                {
                    ReloadTypesFilter();
                }
            }
            finally
            {
                // Runs even if filtering throws, so the busy flag and the view lock are always
                // released.
                _filterData.IsBusy = false;
                ReleaseViewLock();
            }
        }
    }

    /// <summary>
    /// Holds the warehouse and type choices, with -1 meaning "All" for each; both start at -1.
    /// </summary>
    internal class FridgeFilterData : FilterDataObject<FridgeFilterData>
    {
        public const string WarehouseIDProperty = "WarehouseID";
        public const string TypeIDProperty = "TypeID";

        private int _warehouseID = -1;
        private int _typeID = -1;

        /// <summary>
        /// Hashes only the IDs that are set: both at -1 gives 0, and warehouse -1 with type 7
        /// hashes 0 with 7.
        /// </summary>
        public override int GetFilterKey()
        {
            int result = 0;

            if (WarehouseID != -1)
            {
                result = HashHelper.GetHashCode(WarehouseID);
            }

            if (TypeID != -1)
            {
                result = HashHelper.GetHashCode(result, TypeID);
            }

            return result;
        }

        protected override void OnResetFilters()
        {
            WarehouseID = -1;
            TypeID = -1;
        }

        public int WarehouseID
        {
            get
            {
                return _warehouseID;
            }
            set
            {
                // Writing the current value raises no PropertyChanged, so nothing reloads.
                if (_warehouseID != value)
                {
                    _warehouseID = value;
                    OnPropertyChanged(WarehouseIDProperty);
                }
            }
        }

        public int TypeID
        {
            get
            {
                return _typeID;
            }
            set
            {
                if (_typeID != value)
                {
                    _typeID = value;
                    OnPropertyChanged(TypeIDProperty);
                }
            }
        }
    }
}
