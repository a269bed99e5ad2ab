/*
 * Lists the fridges of the view's selected customer, with search, sorting, a detail view and
 * request actions. ConfigureView stores the plural and singular asset names, which the title, the
 * install action and FormatFooter all use. ProvideListItems wraps each of the customer's fridges
 * in a FridgeInfoRowItem, and ApplyFilterCore narrows them by the search text. OnShowDocumentAsync
 * opens an IFridgeInfoView for a fridge by its ID. Request actions appear only while a visit is in
 * progress: two list-wide actions are added during configuration, and IsActionSupported picks up
 * to three per row. PerformActionAsync sends each chosen action to the matching request view.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
  public class FridgesPresenter : DocumentsPresenter<FridgeInfo, FridgeInfoRowItem, IFridgesView>
  {
    #region Private fields

    /// <summary>
    /// Plural and singular asset names read from settings in ConfigureView; they stay null until it
    /// runs.
    /// </summary>
    private string _assetName;
    private string _assetSgName;
    #endregion

    #region Actions names _______________________________________________________

    /// <summary>
    /// These names link the actions offered to the switches in PerformActionAsync and
    /// IsActionSupported, so a new action needs a matching case in each.
    /// </summary>
    private const string NewAssetInstallRequestAction = "NewAssetInstallRequest";
    private const string NewAssetDecorationInstallRequestAction = "NewAssetDecorationInstallRequest";
    private const string NewDecorationInstallRequestAction = "NewDecorationInstallRequest";
    private const string ServiceRequestAction = "ServiceRequest";
    private const string UninstallRequestAction = "UninstallRequest";

    #endregion

    #region Constructors ______________________________________________________

    public FridgesPresenter()
      : base()
    {
    }

    public override void ConfigureView()
    {
      // Get asset name from theme settings
      _assetName = ApplicationContext.Current.GetSetting<string>("AssetManagementName");
      _assetSgName = ApplicationContext.Current.GetSetting<string>("AssetManagementSgName");

      View.Title = _assetName;

      // No saving confirmation
      View.NeedsSavingConfirmation = false;

      // No delayload
      View.DelayLoad = false;

      View.AllowSort = true;

      // Search properties
      View.SetSearchMode(SearchMode.Simple);

      // Actions
      if (ApplicationContext.Current.CurrentVisit != null)
      {
        View.AddNavigationActions(new[] { new NavigationAction(NewAssetInstallRequestAction, String.Format(Resources.Assets_AssetInstallRequest, _assetSgName)),
                                          new NavigationAction(NewDecorationInstallRequestAction, Resources.Assets_DecorationsInstallRequest) });
      }

      // Prepare sorting options
      View.SetSortingProperties(new System.Collections.Generic.List<PropertyNameInfo>
                                  {
                                    new PropertyNameInfo(FridgeInfoRowItem.TypeProperty, Resources.CommonTexts_Type),
                                    new PropertyNameInfo(FridgeInfoRowItem.StatusProperty, Resources.CommonTexts_Status)
                                  },
                                new PropertySortDescriptor("Type", SortDirection.Asc));

    }

    public override async Task PerformActionAsync(NavigationAction action)
    {
      // Passes a null row, which the two list-wide install actions do not read. The per-row cases
      // read rowItem, so they need the two-argument overload with a row.
      await PerformActionAsync(action, null);
    }
    #endregion

    #region Protected methods ___________________________________________________

    /// <summary>
    /// Send to model method to get all RowItems to display
    /// for current Customer
    /// </summary>
    /// <returns></returns>
    protected override BusinessObjectCollection<FridgeInfoRowItem> ProvideListItems()
    {
      BindingList<FridgeInfoRowItem> tempFridges = new BindingList<FridgeInfoRowItem>();
      // Each call fetches the selected customer's fridges from the model and wraps each in a row
      // item with no customer name. A selected customer must be set first.
      foreach (FridgeInfo fridge in FridgeInfo.GetByCustomerID(base.View.SelectedCustomer.ID))
      {
        tempFridges.Add(new FridgeInfoRowItem(fridge));
      }

      return new BusinessObjectCollection<FridgeInfoRowItem>(tempFridges);
    }

    protected override string FormatFooter(long count)
    {
      // Passes both the singular and plural names so Utilities.FormatCount can word the count for
      // the given number.
      return Utilities.FormatCount(count, _assetSgName, _assetName);
    }

    protected async override Task OnShowDocumentAsync(FridgeInfoRowItem fridge)
    {
      if (fridge != null)
      {
        // Show fridge information
        using (IFridgeInfoView fridgeInfoView = GetView<IFridgeInfoView>())
        {
          // Only the ID is handed over; the detail presenter looks the fridge up itself in
          // OnLoadDataAsync.
          fridgeInfoView.SelectedFridgeID = fridge.ID;
          await View.DisplayPresentationViewAsync(fridgeInfoView);
        }
      }
    }

    protected override NavigationGroup GetDocumentActions(FridgeInfoRowItem fridge)
    {
      // Create actions group
      NavigationGroup group = new NavigationGroup("FridgeOptions");

      if (IsActionSupported(fridge, NewAssetDecorationInstallRequestAction))
      {
        group.Items.Add(new NavigationAction(NewAssetDecorationInstallRequestAction, Resources.Assets_DecorationsInstallRequest));
      }

      if (IsActionSupported(fridge, ServiceRequestAction))
      {
        group.Items.Add(new NavigationAction(ServiceRequestAction, Resources.Assets_ServiceRequest));
      }

      if (IsActionSupported(fridge, UninstallRequestAction))
      {
        group.Items.Add(new NavigationAction(UninstallRequestAction, Resources.Assets_UninstallRequest));
      }

      return group;
    }


    protected override void ApplyFilterCore()
    {
      // The base implementation runs first; after it, this search filter is either applied to
      // Items or removed.
      base.ApplyFilterCore();

      // Create filter
      IFilterSpecification<FridgeInfoRowItem> filter = null;
      // Non-empty search text keeps rows whose serial number, type name or inventory number
      // contains it, and a match in any one is enough. Empty or null text removes the filter so
      // that every row shows.
      if (!string.IsNullOrEmpty(View.SearchBarText))
      {
        filter = FridgeInfoRowItem.PropertyContains(FridgeInfoRowItem.SerialNoProperty, View.SearchBarText)
                                  .Or(FridgeInfoRowItem.PropertyContains(FridgeInfoRowItem.TypeProperty, View.SearchBarText))
                                  .Or(FridgeInfoRowItem.PropertyContains(FridgeInfoRowItem.InventoryNoProperty, View.SearchBarText));
      }

      // Filter
      if (filter != null)
      {
        Items.ApplyFilter(filter);
      }
      else
      {
        Items.RemoveFilter();
      }
    }
    #endregion

    #region Public methods ______________________________________________________
    public async Task PerformActionAsync(NavigationItem action, FridgeInfoRowItem rowItem)
    {
      // Action names that match no case do nothing.
      switch (action.Name)
      {
        case NewAssetInstallRequestAction:
          {
            using (IMakeNewInstallRequestView newInstallView = GetView<IMakeNewInstallRequestView>())
            {
              // Update selected customer
              newInstallView.SelectedCustomer = View.SelectedCustomer;
              newInstallView.RequestType = AssetRequestType.FridgeInstall;
              newInstallView.FridgeTypeID = null;
              newInstallView.HierarchyItemID = null;
              newInstallView.AllowEdit = true;
              await View.DisplayPresentationViewAsync(newInstallView, (PredefinedButtons.Save | PredefinedButtons.Cancel));
            }
            break;
          }
        case NewDecorationInstallRequestAction:
          {
            using (IMakeNewInstallRequestView newInstallView = GetView<IMakeNewInstallRequestView>())
            {
              // Update selected customer
              newInstallView.SelectedCustomer = View.SelectedCustomer;
              newInstallView.RequestType = AssetRequestType.DecorationInstall;
              newInstallView.FridgeTypeID = null;
              newInstallView.HierarchyItemID = null;
              newInstallView.AllowEdit = true;
              await View.DisplayPresentationViewAsync(newInstallView, (PredefinedButtons.Save | PredefinedButtons.Cancel));
            }
            break;
          }

        // Unlike NewDecorationInstallRequest, this per-row variant fills the fridge type and
        // hierarchy item from the chosen row instead of leaving them null.
        case NewAssetDecorationInstallRequestAction:
          {
            using (IMakeNewInstallRequestView newInstallView = GetView<IMakeNewInstallRequestView>())
            {
              // Update selected customer
              newInstallView.SelectedCustomer = View.SelectedCustomer;
              newInstallView.RequestType = AssetRequestType.DecorationInstall;
              newInstallView.FridgeTypeID = rowItem.BusinessObject.FridgeType.ID;
              newInstallView.HierarchyItemID = rowItem.BusinessObject.HierarchyItemID;
              newInstallView.AllowEdit = true;
              await View.DisplayPresentationViewAsync(newInstallView, (PredefinedButtons.Save | PredefinedButtons.Cancel));
            }
            break;
          }
        case ServiceRequestAction:
          {
            using (IMakeNewServiceRequestView newServiceRequestView = GetView<IMakeNewServiceRequestView>())
            {
              // Service and uninstall requests receive the customer and fridge as IDs, while the
              // install views receive the customer object.
              newServiceRequestView.SelectedCustomerID = View.SelectedCustomer.ID;
              newServiceRequestView.FridgeID = rowItem.ID;
              await View.DisplayPresentationViewAsync(newServiceRequestView, (PredefinedButtons.Save | PredefinedButtons.Cancel), PresentationMode.Default);
            }

            break;
          }
        case UninstallRequestAction:
          {
            using (IMakeNewUninstallRequestView newUninstallRequestView = GetView<IMakeNewUninstallRequestView>())
            {
              newUninstallRequestView.SelectedCustomerID = View.SelectedCustomer.ID;
              newUninstallRequestView.FridgeID = rowItem.ID;
              newUninstallRequestView.AllowUpdate = true;
              await View.DisplayPresentationViewAsync(newUninstallRequestView, (PredefinedButtons.Save | PredefinedButtons.Cancel), PresentationMode.Default);
              // The list is reloaded only when the uninstall view reports a Yes saving result, so
              // a cancelled request leaves the list as it was.
              if (newUninstallRequestView.SavingResult == ViewResult.Yes)
              {
                await LoadListDataAsync();
              }
            }
            break;
          }
      }
    }

    private bool IsActionSupported(FridgeInfoRowItem rowItem, string actionName)
    {
      // A null row supports no action, so GetDocumentActions adds nothing for it.
      if (rowItem == null)
      {
        return false;
      }

      switch (actionName)
      {
        case NewAssetDecorationInstallRequestAction:
          return (ApplicationContext.Current.CurrentVisit != null);

        case ServiceRequestAction:
          return (ApplicationContext.Current.CurrentVisit != null);

        case UninstallRequestAction:
          // Uninstall also requires the fridge not to be under processing; the other two per-row
          // actions need only a current visit.
          return (ApplicationContext.Current.CurrentVisit != null && !rowItem.IsUnderProcessing);

        // Names not listed here, including the two list-wide install actions, are never offered
        // per row.
        default:
          return false;
      }
    }
    #endregion
  }
}
