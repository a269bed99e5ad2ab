/*
 * Row holder for decoration items in the new-install request screen. It shows the decoration name
 * and fridge type, plus one whole-number quantity editor that writes back into the bound item.
 * InitializeViews builds the editor and subscribes to its ValueChanged event, and Dispose removes
 * that subscription. OnUpdate pushes the item's quantity into the editor and enables it only when
 * the view allows editing and the item is selected. User edits then flow through
 * OnNumberEditorValueChanged into item.Quantity.
 */
using System;
using Android.Graphics;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
  internal class DecorationInfoRowItemHolder : CustomizableRowItemViewHolder<DecorationInfoRowItem, MakeNewInstallRequestPresenter>
  {
    public DecorationInfoRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
      : base(javaReference, transfer)
    {
    }

    public DecorationInfoRowItemHolder(Android.Views.View itemView, MakeNewInstallRequestPresenter presenter)
      : base(itemView, presenter)
    {
      PropertySeparator = IsRenderedOnPhone ? Environment.NewLine : " ";
    }


    public override void InitializeViews()
    {
      base.InitializeViews();

      Info1Widget.SetVisible(false, true);
      Info2Widget.SetVisible(false, true);
      Info3Widget.SetVisible(false, true);
      SpaceRightWidget.SetVisible(false, true);
      IconSmallWidget.SetVisible(false, true);
      IconWidget.SetVisible(false, true);

      ButtonOptionsWidget.SetVisible(false, true);
      ButtonMoreWidget.SetVisible(false, true);

      // Editor index 0 of this panel is the quantity editor that the rest of the class reads.
      CreateEditorsPanel(1, 1);
      var qtyEditor = EditorsPanel.GetEditor(0);
      qtyEditor.SetKeyboardHandler(KeyboardHandler);
      EditorsPanel.SetEditorCaption(0, Properties.Resources.CommonTexts_Quantity);
      // A range of 0 to int.MaxValue with zero decimal places keeps values whole and non-negative,
      // so the int cast in OnNumberEditorValueChanged fits.
      qtyEditor.SetRange(0, int.MaxValue);
      qtyEditor.DecimalPlaces = 0;
      // Paired with the unsubscription in Dispose.
      qtyEditor.ValueChanged += OnNumberEditorValueChanged;

      InfoPanel.SetVisible(false, true);
      MoveEditorPanelToRightOfTextPanel();

      SetPropertiesPanelVisible(false);
    }

    protected override void Dispose(bool disposing)
    {
      // On explicit disposal only, the handler is detached so the editor no longer calls into this
      // holder.
      if (disposing)
        EditorsPanel.GetEditor(0).ValueChanged -= OnNumberEditorValueChanged;
      base.Dispose(disposing);
    }


    protected override (string, string, Color) GetDisplayPropertyInfo(DecorationInfoRowItem item,
      string dataMember)
    {
      return (null, null, UIHelper.TextColor);
    }

    protected override void OnUpdate(DecorationInfoRowItem item, bool isExpanded, string highlightedText)
    {
      UpdateSelection(item, item.Selected);
      // The selection checkbox appears only when the view allows editing.
      CheckBoxWidget.SetVisible(Presenter.View.AllowEdit, true);

      Text1Widget.SetHighlightedText(item.Name, highlightedText);
      // An empty FridgeType falls back to the generic "all" text, and no search highlighting is
      // applied to it.
      if (!string.IsNullOrEmpty(item.FridgeType))
        Text2Widget.SetText(UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Type, item.FridgeType, " ", highlightedText), true);
      else
        Text2Widget.SetText(UIHelper.BuildLabelText(
          Properties.Resources.CommonTexts_Type, Properties.Resources.CommonTexts_AllF, " ", null), true);

      // The null check guards rebinding when the panel has no editor at index 0.
      var qtyEditor = EditorsPanel.GetEditor(0);
      if (qtyEditor != null)
      {
        qtyEditor.SetValue(item.Quantity, true);
        // Example: AllowEdit is true but the item is unselected, so the editor is disabled; the
        // quantity can change only on selected rows.
        qtyEditor.Enabled = Presenter.View.AllowEdit && item.Selected;
      }
    }

    protected override System.Collections.Generic.IList<string> ProvideDisplayProperties()
    {
      return null;
    }

    private void OnNumberEditorValueChanged(object sender, EventArgs e)
    {
      var numberEditor = sender as NumberEditText;
      // If the bound item is null or of another type, the edit is ignored.
      var item = BindedItem as DecorationInfoRowItem;
      if (item != null)
      {
        // A cleared editor gives a null value, which is stored as quantity 0.
        var qty = (int)(numberEditor.Value.GetValueOrDefault());
        item.Quantity = qty;
      }
    }
  }
}
