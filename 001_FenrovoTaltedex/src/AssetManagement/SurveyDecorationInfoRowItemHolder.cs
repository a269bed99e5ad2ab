/*
 * Read-only row holder for decoration items on the survey detail screen, driven by
 * MakeNewAssetSurveyDetailPresenter. It shows the decoration name and fridge type, with no
 * quantity editor. The icons, info lines, buttons, info panel and properties panel are all hidden
 * in InitializeViews. Only the selection checkbox depends on state, following the view's AllowEdit
 * flag on each bind.
 */
using System;
using Android.Graphics;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
  internal class SurveyDecorationInfoRowItemHolder : CustomizableRowItemViewHolder<DecorationInfoRowItem, MakeNewAssetSurveyDetailPresenter>
  {
    public SurveyDecorationInfoRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
      : base(javaReference, transfer)
    {
    }

    public SurveyDecorationInfoRowItemHolder(Android.Views.View itemView, MakeNewAssetSurveyDetailPresenter presenter)
      : base(itemView, presenter)
    {
      // On phones properties go on separate lines; elsewhere they are separated by a space.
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

      InfoPanel.SetVisible(false, true);

      SetPropertiesPanelVisible(false);
    }


    protected override (string, string, Color) GetDisplayPropertyInfo(DecorationInfoRowItem item,
      string dataMember)
    {
      return (null, null, UIHelper.TextColor);
    }

    protected override void OnUpdate(DecorationInfoRowItem item, bool isExpanded, string highlightedText)
    {
      UpdateSelection(item, item.Selected);
      // The checkbox is shown only when the survey view allows editing.
      CheckBoxWidget.SetVisible(Presenter.View.AllowEdit, true);

      Text1Widget.SetHighlightedText(item.Name, highlightedText);

      // An empty FridgeType shows the generic "all" text, without search highlighting.
      if (!string.IsNullOrEmpty(item.FridgeType))
        Text2Widget.SetText(UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Type, item.FridgeType, " ", highlightedText), true);
      else
        Text2Widget.SetText(UIHelper.BuildLabelText(
          Properties.Resources.CommonTexts_Type, Properties.Resources.CommonTexts_AllF, " ", null), true);
    }

    protected override System.Collections.Generic.IList<string> ProvideDisplayProperties()
    {
      // No properties are listed, which matches the properties panel being hidden.
      return null;
    }
  }
}
