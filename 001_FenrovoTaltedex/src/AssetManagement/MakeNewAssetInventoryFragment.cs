/*
 * Operation fragment for a new asset inventory, using the fridge header and details layouts and
 * FridgeConfigurator for the details list. The AllowEdit flag read from the arguments, defaulting
 * to true, sets the details list's selection mode and enables or disables the header detail view.
 * Both widget initializers read AllowEdit, so it must be set from the arguments before they run.
 */
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.AssetManagement
{
  public class MakeNewAssetInventoryFragment : BaseOperationFragment<MakeNewAssetInventoryPresenter>,
    IMakeNewAssetInventoryView
  {
    public const string AllowEditKey = "AllowEdit";

    public bool AllowEdit { get; set; }

    protected override int HeaderLayoutId => Resource.Layout.OperationFridgesHeaderList;

    protected override int DetailsLayoutId => Resource.Layout.OperationFridgesDetailsList;

    protected override void InitializeDetailsLayoutWidgets()
    {
      base.InitializeDetailsLayoutWidgets();
      // The close button defaults to the Cancel result.
      CloseButtonDefaultViewResult = ViewResult.Cancel;
      // In read-only mode list selection is turned off entirely; otherwise multiple rows can be
      // selected.
      DetailsListView.SelectionMode = AllowEdit ? SelectionMode.Multiple : SelectionMode.None;
      DetailsListView.ConfigureCardsStyle();
    }

    protected override void InitializeHeaderLayoutWidgets()
    {
      base.InitializeHeaderLayoutWidgets();
      // In read-only mode the header fields are disabled.
      HeaderDetailView.Enabled = AllowEdit;
    }

    protected override void InitializeFromArguments(Bundle args)
    {
      base.InitializeFromArguments(args);
      // A missing key yields true, so editing is allowed unless the caller passes false.
      AllowEdit = args.GetBoolean(AllowEditKey, true);
    }

    protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator()
    {
      return new FridgeConfigurator(this, KeyboardHandler);
    }
  }
}
