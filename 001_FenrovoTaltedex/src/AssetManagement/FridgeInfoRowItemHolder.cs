/*
 * Renders a fridge row in two modes, chosen by whether a FridgesPresenter was supplied. With a
 * presenter, the row shows the more button, a third info line and a spacer, lists seven
 * properties, and forwards menu actions to the presenter. Without one, it shows a checkbox
 * instead, lists four properties, and drops menu actions. ProvideDisplayProperties names the data
 * members, GetDisplayPropertyInfo turns each into a label and text, and OnUpdate fills the fixed
 * widgets before refreshing the properties panel.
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
  internal class FridgeInfoRowItemHolder : DocumentRowItemHolder<FridgeInfoRowItem, FridgesPresenter>
  {
    public FridgeInfoRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
      : base(javaReference, transfer)
    {
    }

    public FridgeInfoRowItemHolder(Android.Views.View itemView, FridgesPresenter presenter)
      : base(itemView, presenter)
    {
      // Properties always go on separate lines here, regardless of device.
      PropertySeparator = Environment.NewLine;
    }

    public override void InitializeViews()
    {
      base.InitializeViews();

      // The presence of a presenter decides the layout: with one, the more button,
      // installation-date line and spacer show; without one, those are hidden and the checkbox is
      // shown instead.
      ButtonMoreWidget.SetVisible(Presenter != null, true);
      Info1Widget.SetVisible(true, false);
      Info2Widget.SetVisible(true, false);
      Info3Widget.SetVisible(Presenter != null, true);
      SpaceRightWidget.SetVisible(Presenter != null, true);

      SetCheckBoxVisible(Presenter == null);
      // The properties panel is created with a different layout value on phones (2) than on other
      // screens (3).
      CreatePropertiesPanel(0, IsRenderedOnPhone ? 2 : 3, -1);
    }

    protected override IList<string> ProvideDisplayProperties()
    {
      // The presenter-less list is a four-item subset of the full seven.
      if (Presenter == null)
        return new[] { "Category", "Subcategory", "Manufacturer", "FormattedLastInventoryDate" };

      return new[]
      {
        "Category", "Subcategory", "Manufacturer", "ProductionCountry", "FormattedPurchaseDate",
        "FormattedLastInventoryDate", "HierarchyItem"
      };
    }

    protected override (string, string, Color) GetDisplayPropertyInfo(FridgeInfoRowItem item,
      string dataMember)
    {
      string label = null;
      string text = null;
      Color color = UIHelper.TextColor;

      // A data member that matches no case yields a null label and null text. The color stays
      // UIHelper.TextColor for every case.
      switch (dataMember)
      {
        case "Category":
          label = Properties.Resources.Assets_Category;
          text = item.Category;
          break;
        case "Subcategory":
          label = Properties.Resources.Assets_Subcategory;
          text = item.Subcategory;
          break;
        case "Manufacturer":
          label = Properties.Resources.Assets_Manufacturer;
          text = item.Manufacturer;
          break;
        case "ProductionCountry":
          label = Properties.Resources.Assets_ProductionCountry;
          text = item.ProductionCountry;
          break;
        case "FormattedCapacity":
          label = Properties.Resources.Assets_Capacity;
          text = item.FormattedCapacity;
          break;
        case "RefrigerantType":
          label = Properties.Resources.Assets_RefrigerantType;
          text = item.RefrigerantType;
          break;
        case "FormattedEnergyConsumption":
          label = Properties.Resources.Assets_EnergyConsumption;
          text = item.FormattedEnergyConsumption;
          break;
        case "FormattedPurchaseDate":
          label = Properties.Resources.Assets_PurchaseDate;
          text = item.FormattedPurchaseDate;
          break;
        case "FormattedMonthlyTarget":
          label = Properties.Resources.Assets_MonthlyTarget;
          text = item.FormattedMonthlyTarget;
          break;
        case "FormattedLastInventoryDate":
          label = Properties.Resources.Assets_LastInventoryDate;
          text = item.FormattedLastInventoryDate;
          break;
        case "HierarchyItem":
          label = Properties.Resources.Assets_Brand;
          text = item.HierarchyItem;
          break;
      }

      return (label, text, color);
    }

    protected override async Task OnPerformMenuActionAsync(NavigationAction action, FridgeInfoRowItem item)
    {
      // Without a presenter, menu actions are dropped without any effect.
      if (Presenter != null)
        await Presenter.PerformActionAsync(action, item);
    }

    protected override void OnUpdate(FridgeInfoRowItem item, bool isExpanded, string highlightedText)
    {
      UpdateSelection(item, item.Selected);
      // The icon is forced visible on every bind, whatever state it had before.
      IconWidget.SetVisible(true, true);
      SetIcon("Fridge", 1f, false);

      Text1Widget.SetText(item.Type, false);
      // Selected rows show their type in the primary color.
      Text1Widget.SetTextColor(item.Selected ? UIHelper.PrimaryColor : UIHelper.TextColor);
      Text2Widget.SetHighlightedText(Properties.Resources.CommonTexts_Series + ": " + item.SerialNo, highlightedText);

      // The pending icon is visible only while the item is under processing.
      IconSmallWidget.SetVisible(item.IsUnderProcessing, true);
      IconSmallWidget.SetIcon("OperationDerogationPending", 1f, false);
      InfoSmallWidget.SetText(item.Status, false);

      SetInfo(Info1Widget, Properties.Resources.Assets_Warehouse, item.Warehouse, UIHelper.PrimaryColor);
      SetInfo(Info2Widget, Properties.Resources.Assets_InventoryNo, item.InventoryNo, UIHelper.PrimaryColor);
      // This line is hidden when there is no presenter, following InitializeViews.
      SetInfo(Info3Widget, Properties.Resources.Assets_InstallationDate, item.FormattedInstallationDate, UIHelper.PrimaryColor);

      // If either the presenter or its result is null, the null-conditional comparison is false
      // and the options button stays hidden.
      _documentActions = Presenter?.ProvideDocumentActions(item);
      ButtonOptionsWidget.SetVisible(_documentActions?.Items.Count > 0, true);

      // Refreshes the properties panel created in InitializeViews for this item.
      UpdatePropertiesPanel(item);
    }
  }
}
