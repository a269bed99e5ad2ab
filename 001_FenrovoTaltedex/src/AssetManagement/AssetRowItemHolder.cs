/*
 * Renders one fridge row in the all-assets list driven by AllAssetsPresenter. InitializeViews
 * fixes once which widgets a row can show, and OnUpdate fills them from a FridgeInfoRowItem on
 * every bind. Menu actions from the row go straight to the presenter. No properties panel content
 * is produced: the property list is null and every property lookup returns empty text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
  internal class AssetRowItemHolder : DocumentRowItemHolder<FridgeInfoRowItem, AllAssetsPresenter>
  {
    public AssetRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
      : base(javaReference, transfer)
    {
    }

    public AssetRowItemHolder(Android.Views.View itemView, AllAssetsPresenter presenter)
      : base(itemView, presenter)
    {
      // On phones each property sits on its own line; on larger screens properties share a line,
      // separated by a space.
      PropertySeparator = IsRenderedOnPhone ? Environment.NewLine : " ";
    }

    public override void InitializeViews()
    {
      base.InitializeViews();

      // Fixed layout for every row: the icon and three info lines are on, while spacer, small
      // icon, option and more buttons, divider and bottom space start hidden; OnUpdate later turns
      // the small icon and options button on per item.
      IconWidget.SetVisible(true, true);
      Info1Widget.SetVisible(true, false);
      Info2Widget.SetVisible(true, false);
      Info3Widget.SetVisible(true, false);
      SpaceRightWidget.SetVisible(false, true);
      IconSmallWidget.SetVisible(false, true);

      ButtonOptionsWidget.SetVisible(false, true);
      ButtonMoreWidget.SetVisible(false, true);

      Divider1Widget.SetVisible(false, true);
      SpaceBottomWidget.SetVisible(false, true);
    }

    protected override IList<string> ProvideDisplayProperties()
    {
      // With no property names listed, GetDisplayPropertyInfo has nothing to resolve, so it
      // returns only the default text color.
      return null;
    }

    protected override (string, string, Color) GetDisplayPropertyInfo(FridgeInfoRowItem item,
      string dataMember)
    {
      return (null, null, UIHelper.TextColor);
    }

    protected override async Task OnPerformMenuActionAsync(NavigationAction action, FridgeInfoRowItem item)
    {
      await Presenter.PerformActionAsync(action, item);
    }

    protected override void OnUpdate(FridgeInfoRowItem item, bool isExpanded, string highlightedText)
    {
      // Selected items also get their type text in the primary color below.
      UpdateSelection(item, item.Selected);
      SetIcon("Fridge", 1f, false);

      Text1Widget.SetText(item.Type, false);
      Text1Widget.SetTextColor(item.Selected ? UIHelper.PrimaryColor : UIHelper.TextColor);
      Text2Widget.SetHighlightedText(Properties.Resources.CommonTexts_Series + ": " + item.SerialNo, highlightedText);

      // The pending icon is visible only while the item is under processing; its image is set
      // either way.
      IconSmallWidget.SetVisible(item.IsUnderProcessing, true);
      IconSmallWidget.SetIcon("OperationDerogationPending", 1f, false);
      InfoSmallWidget.SetText(item.Status, false);

      SetInfo(Info1Widget, Properties.Resources.Assets_Warehouse, item.Warehouse, UIHelper.PrimaryColor);
      SetInfo(Info2Widget, Properties.Resources.Assets_InventoryNo, item.InventoryNo, UIHelper.PrimaryColor);
      SetInfo(Info3Widget, Properties.Resources.CommonTexts_Customer, item.CustomerName, UIHelper.PrimaryColor);
      // The customer line is hidden when CustomerID has no value, even though its text was set
      // just above.
      Info3Widget.SetVisible(item.CustomerID.HasValue, false);

      // Actions are cached in _documentActions. If the presenter or its result is null, the lifted
      // comparison null > 0 is false, so the options button stays hidden; it also stays hidden for
      // an empty action list.
      _documentActions = Presenter?.ProvideDocumentActions(item);
      ButtonOptionsWidget.SetVisible(_documentActions?.Items.Count > 0, true);
    }
  }
}
