/*
 * Shows one read-only stock batch row in a list fed by ProductBatchesPresenter. InitializeViews
 * fixes the row layout once, with one arrangement for phones and another for wider screens.
 * OnUpdate then fills the widgets for each bound StockBatchInfoRowItem. It reads the presenter's
 * view flags to choose which quantity to show and whether the damaged line appears.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Stocks;

using UIResources = Fenrovo.CompactFramework.Localization.ResourceHelper;
using PresentationResources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Stocks
{
    internal class BatchRowItemHolder : DocumentDetailRowItemHolder<StockBatchInfoRowItem, ProductBatchesPresenter>
    {
        public BatchRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public BatchRowItemHolder(View itemView, ProductBatchesPresenter presenter)
            : base(itemView, presenter)
        {
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            Text2Widget.SetVisible(true, true);
            IconWidget.SetVisible(true, true);
            InfoSmallWidget.SetVisible(false, true);
            ButtonMoreWidget.SetVisible(false, true);

            // On wider screens the third info line is hidden and the info panel sits to the right
            // of the text. Both remaining info lines are right-aligned with the standard row
            // margin so their figures line up at the edge. On phones the panel is aligned to the
            // left of the text panel instead.
            if (!IsRenderedOnPhone)
            {
                Info3Widget.SetVisible(false, true);
                MoveInfoPanelToRightOfTextPanel();
                SetInfoPanelWrapContent();
                Info1Widget.Gravity = Android.Views.GravityFlags.Right | Android.Views.GravityFlags.CenterVertical;
                ((Android.Views.ViewGroup.MarginLayoutParams)Info1Widget.LayoutParameters).RightMargin = UIHelper.ListRowMargin;
                Info2Widget.Gravity = Android.Views.GravityFlags.Right | Android.Views.GravityFlags.CenterVertical;
                ((Android.Views.ViewGroup.MarginLayoutParams)Info2Widget.LayoutParameters).RightMargin = UIHelper.ListRowMargin;
            }
            else
                AlignInfoPanelToLeftOfTextPanel();
        }

        protected override void OnUpdate(StockBatchInfoRowItem item, bool isExpanded, string highlightedText)
        {
            IconWidget.SetImageResource(UIResources.GetDrawableID("ProductPlaceholder", Android.App.Application.Context));
            Text1Widget.Text = item.Batch;

            if (item.ExpirationDate.HasValue)
                Text2Widget.SetText(UIHelper.BuildLabelText(PresentationResources.StocksView_ExpirationDate, item.FormattedExpirationDate), true);
            else
                Text2Widget.SetVisible(false, true);

            // Stock shows the available quantity when the view asks for it and the plain quantity
            // otherwise, always in the primary color. Damaged uses the warning color only above
            // zero, so a batch with 0 damaged gets the disabled color. The damaged line is hidden
            // when the view doesn't show damaged quantities.
            SetInfo(Info1Widget, PresentationResources.CommonTexts_Stock, Presenter.View.ShowAvailableQuantity ? item.FormattedAvailable : item.FormattedQuantity, UIHelper.PrimaryColor);
            SetInfo(Info2Widget, PresentationResources.CommonTexts_Damaged, item.FormattedDamaged, item.Damaged > 0M ? UIHelper.WarningColor : UIHelper.TextColorDisabled);
            Info2Widget.SetVisible(Presenter.View.ShowDamagedQuantity, true);
        }

        protected override System.Collections.Generic.IList<string> ProvideDisplayProperties()
        {
            return null;
        }

        protected override (string, string, Color) GetDisplayPropertyInfo(StockBatchInfoRowItem item, string dataMember)
        {
            return (groupCaption: null, PropertyValue: null, textColor: UIHelper.TextColor);
        }
    }
}
