/*
 * Shows a sortable, filterable list of assets (FridgeInfo): the installed ones plus those
 * available to the current employee, with filters for warehouse, type and installed/available
 * status and a serial-number search. ConfigureView reads the configured asset names and sets up
 * sorting. OnBeginLoadViewDataAsync builds the filter descriptors and the AssetsFilterData object,
 * whose change events drive filtering through OnFilterDataChanged. OnBeginLoadListDataAsync loads
 * the assets and then fills the warehouse and type combo sources from them, and ProvideListItems
 * wraps each asset in a row with its customer name. OnUnloadData unhooks and disposes the filter
 * data and drops the asset list, and RebindData reattaches the filter data to the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Documents;
using Utilities = Fenrovo.Taltedex.Business.Common.Utilities;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
  public class AllAssetsPresenter : DocumentsPresenter<FridgeInfo, FridgeInfoRowItem, IAllAssetsView>
  {
    /// <summary>
    /// The asset manager supplies the available fridges during loading, and the configuration
    /// service decides whether the change-warehouse action is offered.
    /// </summary>
    public AllAssetsPresenter(IAssetManager assetManager, IConfigurationService configurationService)
    {
      _assetManager = assetManager;
      _configurationService = configurationService;
    }

    #region Reimplemented Presenter Stuff

    public override void ConfigureView()
    {
      // Both names are read once here and reused for the title, the status filter texts and the
      // footer counts built by Utilities.FormatCount.
      _assetName = ApplicationContext.Current.GetSetting<string>("AssetManagementName", false);
      _assetSgName = ApplicationContext.Current.GetSetting<string>("AssetManagementSgName", false);

      View.Title = _assetName;
      View.NeedsSavingConfirmation = true;
      View.DelayLoad = false;

      View.AllowSort = true;
      // Users can sort by warehouse or type, and the list starts sorted by warehouse, ascending.
      View.SetSortingProperties(
        new List<PropertyNameInfo>
        {
          new PropertyNameInfo("Warehouse", Properties.Resources.Assets_Warehouse),
          new PropertyNameInfo("Type", Properties.Resources.CommonTexts_Type)
        },
        new PropertySortDescriptor("Warehouse", SortDirection.Ascending));
    }

    protected override Task OnBeginLoadViewDataAsync()
    {
      // Status item IDs are -1 for all, 0 for available and 1 for installed, and ApplyFilterCore
      // relies on exactly these values.
      List<NamedItem> locationIntervals = new List<NamedItem>();
      locationIntervals.AddRange(new NamedItem[]
      {
        new NamedItem(-1, Properties.Resources.CommonTexts_All),
        new NamedItem(0, string.Format(Properties.Resources.Assets_Available, _assetName)),
        new NamedItem(1, string.Format(Properties.Resources.Assets_Installed, _assetName))
      });

      _filterData = new AssetsFilterData();
      // The warehouse and type combos start with null data sources, and PrepareFilters fills them
      // once the assets are loaded. "All" stands for no selection, and ApplyFilterCore adds no
      // condition while WarehouseID or TypeID has no value.
      View.AddFilter(new DetailComboBoxItemDescriptor(
        Properties.Resources.Assets_Warehouse, "WarehouseID",
        "ID", "Name", null)
      {
        AllowEmptySelection = true,
        EmptyItemText = Properties.Resources.CommonTexts_All,
        EmptySelectionText = Properties.Resources.CommonTexts_All
      });
      View.AddFilter(new DetailComboBoxItemDescriptor(
        Properties.Resources.CommonTexts_Type, "TypeID",
        "ID", "Name", null)
      {
        AllowEmptySelection = true,
        EmptyItemText = Properties.Resources.CommonTexts_All,
        EmptySelectionText = Properties.Resources.CommonTexts_All
      });
      // The status combo allows no empty selection, so its "All" item (-1) is what matches the -1
      // default in AssetsFilterData.
      View.AddFilter(new DetailComboBoxItemDescriptor(
        Properties.Resources.CommonTexts_Status, "StatusID",
        "ID", "Name", locationIntervals));
      
      // Every change to a filter property goes through OnFilterDataChanged, which reapplies the
      // filter.
      _filterData.FilterChanged += OnFilterDataChanged;
      View.FiltersDataSource = _filterData;

      View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced), null);
      return base.OnBeginLoadViewDataAsync();
    }

    /// <summary>
    /// The order matters because PrepareFilters builds the combo lists from _assets, which
    /// LoadAssetsAsync fills.
    /// </summary>
    protected override async Task OnBeginLoadListDataAsync()
    {
      // Load data from db
      await LoadAssetsAsync();
      // Load datasources for filters
      PrepareFilters();
    }

    protected override BusinessObjectCollection<FridgeInfoRowItem> ProvideListItems()
    {
      // Each distinct CustomerID is resolved only once, so assets that share a customer cost one
      // lookup. For example, three fridges at customer 7 and one at customer 9 lead to two GetByID
      // calls.
      Dictionary<int, string> customers = new Dictionary<int, string>();
      foreach (int customerId in _assets.Where(f => f.CustomerID.HasValue).Select(f => f.CustomerID.Value).Distinct().ToList())
      {
        customers.Add(customerId,
          ((NamedBusinessObject<CustomerInfo>) CustomerInfo.GetByID(customerId, false)).Name);
      }

      // The dictionary lookup cannot miss, because it holds every non-null CustomerID in _assets.
      // Assets without a customer get an empty name.
      return CreateBusinessObjectCollection(_assets, fridge => new FridgeInfoRowItem(fridge, fridge.CustomerID.HasValue ? customers[fridge.CustomerID.Value] : string.Empty));
    }

    protected override void ApplyFilterCore()
    {
      base.ApplyFilterCore();

      // Active conditions are joined with And. The filter stays null until the first condition is
      // added, so when every filter is "All" and the search is empty, the collection's filter is
      // removed instead of applied.
      IFilterSpecification<FridgeInfoRowItem> filter = null;
      if (_filterData.WarehouseID.HasValue)
      {
        IFilterSpecification<FridgeInfoRowItem> newCondition = BusinessObjectBase<FridgeInfoRowItem>.PropertyEquals("WarehouseID", _filterData.WarehouseID.Value);
        filter = filter is null
          ? newCondition
          : filter.And(newCondition);
      }

      if (_filterData.TypeID.HasValue)
      {
        IFilterSpecification<FridgeInfoRowItem> newCondition = BusinessObjectBase<FridgeInfoRowItem>.PropertyEquals("TypeID", _filterData.TypeID.Value);
        filter = filter is null
          ? newCondition
          : filter.And(newCondition);
      }

      // StatusID 1 keeps rows that have a CustomerID (installed), 0 keeps rows without one
      // (available), and -1 adds no condition.
      if (_filterData.StatusID != -1)
      {
        // If StatusID is 1 - filter only items with CustomerID not null (installed = 1) otherwise CustomerID is null - available = 0
        IFilterSpecification<FridgeInfoRowItem> newCondition = _filterData.StatusID > 0
          ? BusinessObjectBase<FridgeInfoRowItem>.PropertyIsNotNull("CustomerID")
          : BusinessObjectBase<FridgeInfoRowItem>.PropertyIsNull("CustomerID");

        filter = filter is null
          ? newCondition
          : filter.And(newCondition);
      }

      if (!String.IsNullOrEmpty(View.SearchBarText))
      {
        // The search text matches any row whose serial number contains it.
        IFilterSpecification<FridgeInfoRowItem> newCondition = BusinessObjectBase<FridgeInfoRowItem>.PropertyContains("SerialNo", View.SearchBarText);

        filter = filter is null
          ? newCondition
          : filter.And(newCondition);
      }

      if (!(filter is null))
      {
        Items.ApplyFilter(filter);
      }
      else
      {
        Items.RemoveFilter();
      }
    }

    protected override string FormatFooter(long count)
    {
      return Utilities.FormatCount(count, _assetSgName, _assetName);
    }

    protected override void OnUnloadData()
    {
      base.OnUnloadData();

      // The handler is detached before disposal, so the disposed filter data no longer references
      // this presenter.
      if (_filterData != null)
      {
        _filterData.FilterChanged -= OnFilterDataChanged;
        DisposeHelper.DisposeAndNullify(ref _filterData);
      }

      View.FiltersDataSource = null;

      // The asset list is cleared and dropped, so the next load starts from freshly fetched data.
      if (_assets is not null)
      {
        _assets.Clear();
        _assets = null;
      }
    }

    public override void RebindData()
    {
      base.RebindData();

      // This restores the filter data source that OnUnloadData detaches, so the view binds to the
      // current selections again.
      View.FiltersDataSource = _filterData;
    }

    #endregion

    #region LoadData Helpers

    private async Task LoadAssetsAsync()
    {
      View.ShowOverlayView(Properties.Resources.CommonTexts_Loading);
      // Installed assets form the base list, and the fridges available to the current employee are
      // appended to it. A null or empty result leaves only the installed ones.
      _assets = FridgeInfo.GetAllInstalled();
      var available = await _assetManager.GetAvailableFridgesAsync(ApplicationContext.Current.CurrentEmployeeInfo.ID);
      if (!available.IsNullOrEmpty())
      {
        _assets.AddRange(available);
      }

      await View.HideOverlayViewAsync();
    }

    private void PrepareFilters()
    {
      // Notifications are suppressed while the combo sources are replaced, so the setup does not
      // start a refilter through OnFilterDataChanged. They are turned back on at the end.
      _filterData.SuppressChangeNotifications = true;
      Dictionary<int, NamedItem> warehouses = new Dictionary<int, NamedItem>();
      Dictionary<int, NamedItem> types = new Dictionary<int, NamedItem>();

      if (_assets != null)
      {
        foreach (FridgeInfo fridge in _assets)
        {
          // Warehouses are deduplicated by WarehouseID. If an asset has no resolved Warehouse, a
          // warehouse record is created from the asset's ID and name and saved. Warehouse is then
          // checked again, and the entry is added only if it now resolves.
          if (!warehouses.ContainsKey(fridge.WarehouseID))
          {
            if (fridge.Warehouse is null)
            {
              WarehouseInfo.Save(WarehouseInfo.CreateNew(fridge.WarehouseID, fridge.WarehouseName));
            }

            if (fridge.Warehouse != null)
            {
              warehouses.Add(fridge.Warehouse.ID,
                new NamedItem(fridge.Warehouse.ID, fridge.Warehouse.Name));
            }
          }

          // Types are deduplicated by TypeID, and assets whose FridgeType is null are left out of
          // the type list.
          if (!types.ContainsKey(fridge.TypeID) && fridge.FridgeType != null)
          {
            types.Add(fridge.FridgeType.ID,
              new NamedItem(fridge.FridgeType.ID, fridge.FridgeType.Name));
          }
        }
      }

      // Both combo lists are sorted by name, not by ID.
      List<NamedItem> warehouseFilterDataSource = warehouses.Values.OrderBy(e => e.Name).ToList();

      var warehouseProperty = View.GetFilterProperties<DetailComboBoxItemDescriptor>("WarehouseID");
      warehouseProperty.DataSource = warehouseFilterDataSource;
      View.UpdateFilterProperties(warehouseProperty);

      List<NamedItem> typeFilterDataSource = types.Values.OrderBy(e => e.Name).ToList();

      var typeProperty = View.GetFilterProperties<DetailComboBoxItemDescriptor>("TypeID");
      typeProperty.DataSource = typeFilterDataSource;
      View.UpdateFilterProperties(typeProperty);

      _filterData.SuppressChangeNotifications = false;
    }

    private void ReloadTypesFilter()
    {
      _filterData.SuppressChangeNotifications = false;

      // The type list is rebuilt from the rows in Items, which OnFilterDataChanged calls right
      // after it reapplies the filter for a new warehouse.
      Dictionary<int, NamedItem> types = new Dictionary<int, NamedItem>();
      if (Items != null)
      {
        foreach (var item in Items)
        {
          if (!types.ContainsKey(item.TypeID) && item.BusinessObject.FridgeType != null)
          {
            types.Add(item.BusinessObject.FridgeType.ID,
              new NamedItem(item.BusinessObject.FridgeType.ID, item.BusinessObject.FridgeType.Name));
          }
        }
      }

      List<NamedItem> typeFilterDataSource = types.Values.OrderBy(e => e.Name).ToList();

      var typeProperty = View.GetFilterProperties<DetailComboBoxItemDescriptor>("TypeID");
      typeProperty.DataSource = typeFilterDataSource;
      View.UpdateFilterProperties(typeProperty);
    }

    #endregion
    
    private async void OnFilterDataChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // A change that arrives while the view lock cannot be taken is ignored. The finally block
      // clears IsBusy and releases the lock even when filtering throws.
      if (!AquireViewLock(true)) return;
      try
      {
        _filterData.IsBusy = true;
        if (e.PropertyName == AssetsFilterData.WarehouseIDProperty)
        {
          // Changing the warehouse first clears TypeID, because a type picked for the old
          // warehouse may not occur in the new one. The list is then refiltered and the type
          // choices are rebuilt.
          _filterData.TypeID = null;
          await base.ApplyFilterAsync();
          ReloadTypesFilter();
        }
        else
        {
          await base.ApplyFilterAsync();
        }
      }
      finally
      {
        _filterData.IsBusy = false;
        ReleaseViewLock();
      }
    }

    #region Overridden DocumentsPresenter members

    /// <summary>
    /// There is no detail view for a row, so opening a document does nothing.
    /// </summary>
    protected override Task OnShowDocumentAsync(FridgeInfoRowItem fridge)
    {
      return Task.CompletedTask;
    }

    protected override NavigationGroup GetDocumentActions(FridgeInfoRowItem fridge)
    {
      NavigationGroup optionsGroup = new NavigationGroup("FridgeOptions", null);
      // Users who may not manage fridges get an empty options group.
      if (_configurationService.Authorization.CanManageFridges())
      {
        optionsGroup.Items.Add(
          new NavigationAction(ChangeWarehouseAction, Properties.Resources.Assets_ChangeWarehouse));
      }

      return optionsGroup;
    }

    protected override void UpdateFooter()
    {
      if (Items is not null)
      {
        // Installed means the row has a CustomerID, and available is the remainder. For example,
        // 10 rows with 4 customers assigned show 10 total, 4 installed and 6 available.
        int count = Items.Where(x => x.CustomerID.HasValue).Count();
        View.UpdateFooter(
          $"{Properties.Resources.CommonTexts_Total}: {FormatFooter(Items.Count)}{Environment.NewLine}" +
          $"{Properties.Resources.CommonTexts_Installed}: {FormatFooter(count)}{Environment.NewLine}" +
          $"{Properties.Resources.CommonTexts_Available}: {FormatFooter(Items.Count - count)}");
      }
      else
      {
        base.UpdateFooter();
      }
    }

    #endregion

    public async Task PerformActionAsync(NavigationItem action, FridgeInfoRowItem rowItem)
    {
      // Only the change-warehouse action is handled. The edit view is disposed when the method
      // ends, and the list is reloaded only when saving returns Yes, so cancelling leaves it
      // unchanged.
      if (action.Name == ChangeWarehouseAction)
      {
        using var editAsetView = GetView<IEditAssetView>();
        (editAsetView.Presenter as EditAssetPresenter).SetDatasource(rowItem);

        await View.DisplayPresentationViewAsync(
          editAsetView, (PredefinedButtons.OK | PredefinedButtons.Cancel));
        if (editAsetView.SavingResult == ViewResult.Yes)
        {
          await base.LoadListDataAsync();
        }
      }
    }

    #region Private fields

    private readonly IAssetManager _assetManager;
    private readonly IConfigurationService _configurationService;

    private string _assetName;
    private string _assetSgName;
    private IList<FridgeInfo> _assets;
    private AssetsFilterData _filterData;
    /// <summary>
    /// This shared name connects the action built in GetDocumentActions with the check in
    /// PerformActionAsync.
    /// </summary>
    private const string ChangeWarehouseAction = "ChangeWarehouse";

    #endregion
  }

  /// <summary>
  /// Holds the state of the filter combos. Each setter raises a change only when the value actually
  /// differs, so assigning the same value again does not trigger a refilter.
  /// </summary>
  internal class AssetsFilterData : FilterDataObject<AssetsFilterData>
  {
    public const string WarehouseIDProperty = "WarehouseID";

    private int? _warehouseID = default;

    public int? WarehouseID
    {
      get { return _warehouseID; }
      set
      {
        if (_warehouseID != value)
        {
          _warehouseID = value;
          OnPropertyChanged(WarehouseIDProperty);
        }
      }
    }

    public const string TypeIDProperty = "TypeID";
    
    private int? _typeID = default;

    public int? TypeID
    {
      get { return _typeID; }
      set
      {
        if (_typeID != value)
        {
          _typeID = value;
          OnPropertyChanged(TypeIDProperty);
        }
      }
    }

    public const string StatusIDProperty = "StatusID";

    /// <summary>
    /// -1 is the "All" status and means no status condition.
    /// </summary>
    private int _statusID = -1;

    public int StatusID
    {
      get { return _statusID; }
      set
      {
        if (_statusID != value)
        {
          _statusID = value;
          OnPropertyChanged(StatusIDProperty);
        }
      }
    }

    /// <summary>
    /// Only active filters go into the key, and with none active the key is 0. StatusID 0
    /// (available) counts as active and is included.
    /// </summary>
    public override int GetFilterKey()
    {
      int key = 0;
      if (WarehouseID.HasValue)
      {
        key = HashHelper.GetHashCode(key, WarehouseID.Value);
      }

      if (TypeID.HasValue)
      {
        key = HashHelper.GetHashCode(key, TypeID.Value);
      }

      if (StatusID != -1)
      {
        key = HashHelper.GetHashCode(key, StatusID);
      }

      return key;
    }

    /// <summary>
    /// This restores the same defaults the fields start with, and each setter raises a change only
    /// for a value that actually moves.
    /// </summary>
    protected override void OnResetFilters()
    {
      WarehouseID = default;
      TypeID = default;
      StatusID = -1;
    }
  }
}
