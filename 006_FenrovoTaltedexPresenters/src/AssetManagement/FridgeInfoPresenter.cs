/*
 * Shows a read-only detail screen for one fridge. ConfigureView must run first: it sets the title
 * and adds the label rows, and each row is bound by property name to a FridgeInfoRowItem.
 * OnLoadDataAsync then looks the fridge up in the local model and, if that fails, asks the asset
 * manager while an overlay is shown. It wraps the result and binds it. The wrapped item is kept so
 * RebindData can reassign it, and OnUnloadData disposes it.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
  public class FridgeInfoPresenter : DetailPresenter<IFridgeInfoView>
  {

    private readonly IAssetManager _assetManager;
    /// <summary>
    /// Row item built by the last successful load; it is null until a load succeeds and again after
    /// unloading, and RebindData binds whatever it holds.
    /// </summary>
    private FridgeInfoRowItem _fridgeInfo;

    public FridgeInfoPresenter(IAssetManager assetManager)
    {
      this._assetManager = assetManager;
    }

    public override void ConfigureView()
    {
      // Get name of element in singular
      string fridgeSgName = ApplicationContext.Current.GetSetting<string>("AssetManagementSgName");
      // The singular asset name from settings fills the placeholder in the title resource, so the
      // heading uses whatever name that setting gives one asset.
      View.Title = string.Format(Resources.Assets_AssetDetails, fridgeSgName);

      // All item additions sit between BeginUpdateLayout and EndUpdateLayout; new items belong
      // inside this pair.
      View.BeginUpdateLayout();
      {
        // Add individual items
        View.AddLabelItem(new DetailItemDescriptor(Resources.CommonTexts_Series, "SerialNo"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.CommonTexts_Type, "Type"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_InventoryNo, "InventoryNo"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_Category, "Category"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_Subcategory, "Subcategory"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_Warehouse, "Warehouse"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_Manufacturer, "Manufacturer"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_ProductionCountry, "ProductionCountry"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_Capacity, "FormattedCapacity"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_RefrigerantType, "RefrigerantType"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_EnergyConsumption, "FormattedEnergyConsumption"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_PurchaseDate, "FormattedPurchaseDate"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_MonthlyTarget, "FormattedMonthlyTarget"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_InstallationDate, "FormattedInstallationDate"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_LastInventoryDate, "FormattedLastInventoryDate"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.Assets_Brand, "HierarchyItem"));
        View.AddLabelItem(new DetailItemDescriptor(Resources.CommonTexts_Status, "Status"));
        // The under-processing flag appears as a disabled check box with Yes/No texts, so it is
        // visible but cannot be changed here.
        View.AddCheckBoxItem(new DetailCheckBoxItemDescriptor(Resources.Assets_UnderProcessing, "IsUnderProcessing") { CheckedText = Resources.CommonTexts_Yes, UncheckedText = Resources.CommonTexts_No, Enabled = false });
      }
      View.EndUpdateLayout();
    }

    public override void RebindData()
    {
      View.DataSource = _fridgeInfo;
    }

    protected override async Task OnLoadDataAsync()
    {
      // This layout update is closed on both the not-found path and the success path below.
      View.BeginUpdateLayout();

      // Get fridge from model or business information source, according to availability
      FridgeInfo fridge = FridgeInfo.GetByID(View.SelectedFridgeID);
      if (fridge == null)
      {
        View.ShowOverlayView(Resources.CommonTexts_RetrievingInformation);
        fridge = await _assetManager.GetFridgeAsync(View.SelectedFridgeID);
        await View.HideOverlayViewAsync();

        // If no fridge was found, display error message
        if (fridge == null)
        {
          // Layout is closed before the message is awaited. The method then returns without
          // touching _fridgeInfo or the data source.
          View.EndUpdateLayout();
          await View.ShowInfoAsync(Resources.CommonTexts_CouldNotRetrieveInformation);
          return;
        }
      }

      // Display fridge data
      _fridgeInfo = new FridgeInfoRowItem(fridge);
      View.DataSource = _fridgeInfo;
      View.EndUpdateLayout();
    }

    protected override void OnUnloadData()
    {
      base.OnUnloadData();

      // Dispose fridge data
      if (_fridgeInfo != null)
      {
        // Disposes the row item and sets the field to null, so a RebindData call before the next
        // load binds null.
        CompactFramework.Utils.DisposeHelper.DisposeAndNullify(ref _fridgeInfo);
      }
    }
  }
}
