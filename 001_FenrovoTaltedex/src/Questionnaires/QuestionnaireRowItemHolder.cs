/*
 * Binds a questionnaire list row, which may be a category or a questionnaire under one. The row
 * shows a state icon, the name, comments and an info panel with the history date, the completing
 * employee and the control date. OnUpdate sets the padding, the icon, the highlighted texts and
 * the panel's visibility. It also moves the panel's left edge between the icon and the text panel
 * depending on the item and the device.
 */
using Android.Views;
using Android.Widget;
using System;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class QuestionnaireRowItemHolder : DataListRowItemViewHolder<QuestionnaireRowItem>
    {
        public QuestionnaireRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public QuestionnaireRowItemHolder(View itemView) : base(itemView)
        {
        }

        /// <summary>
        /// All three info lines start visible, and OnUpdate hides each one whose value is empty.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();

            InfoPanel.SetVisible(true);
            Info1Widget.SetVisible(true);
            Info2Widget.SetVisible(true);
            Info3Widget.SetVisible(true);

            AlignInfoPanelToIcon();
        }

        /// <summary>
        /// Adds the AlignLeft rule only when it differs, so LayoutParameters is reassigned, and a
        /// new layout requested, only on a real change.
        /// </summary>
        private void AlignInfoPanelToIcon()
        {
            var layoutParams = (RelativeLayout.LayoutParams)InfoPanel.LayoutParameters;

            if (UIHelper.GetRule(layoutParams, LayoutRules.AlignLeft) != Resource.Id.list_row_icon)
            {
                layoutParams.AddRule(LayoutRules.AlignLeft, Resource.Id.list_row_icon);

                InfoPanel.LayoutParameters = layoutParams;
            }
        }
        private void AlignInfoPanelToText()
        {
            var layoutParams = (RelativeLayout.LayoutParams)InfoPanel.LayoutParameters;

            if (UIHelper.GetRule(layoutParams, LayoutRules.AlignLeft) != Resource.Id.list_row_pnl_text)
            {
                layoutParams.AddRule(LayoutRules.AlignLeft, Resource.Id.list_row_pnl_text);

                InfoPanel.LayoutParameters = layoutParams;
            }
        }

        protected override void OnUpdate(QuestionnaireRowItem item, bool isExpanded, string highlightedText)
        {
            int paddingLeft = ItemView.PaddingRight;
            // The left padding starts from the current right padding, and rows that are not
            // categories but have a parent category add padding_strip_width to it.
            if (!item.IsCategoryRowItem && item.ParentCategory != null)
            {
                paddingLeft += ItemView.Resources.GetDimensionPixelSize(Resource.Dimension.padding_strip_width);
            }
            ItemView.SetPadding(paddingLeft, ItemView.PaddingTop, ItemView.PaddingRight, ItemView.PaddingBottom);

            string iconState = item.ImageState;

            // Clears the old image first so a reused row shows no stale icon when ImageState is
            // empty.
            UIHelper.ClearImageView(IconWidget);

            if (!string.IsNullOrEmpty(iconState))
            {
                IconWidget.SetImageResource(ResourceHelper.GetDrawableID(iconState, Android.App.Application.Context));
            }

            Text1Widget.SetTextColor(isExpanded || item.Selected ? UIHelper.PrimaryColor : UIHelper.TextColor);

            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            
            Text2Widget.SetVisible(!string.IsNullOrEmpty(item.Comments));
            Text2Widget.SetHighlightedText(item.Comments, highlightedText);
            
            // The panel is shown when the item has history or history control data.
            InfoPanel.SetVisible(item.HasHistory() || item.HasHistoryControl());

            // On phones, items with history control align the panel with the icon; every other
            // case aligns it with the text panel.
            if (item.HasHistoryControl() && IsRenderedOnPhone)
            {
                AlignInfoPanelToIcon();
            }
            else
            {
                AlignInfoPanelToText();
            }

            UpdateInfoHistory(item.HistoryDateFormat, item.HistoryEmployeeName);
            UpdateInfoHistoryControl(item.ControlledDateFormat);
        }

        /// <summary>
        /// Each line's visibility follows whether its value is empty, but its labelled text is set
        /// either way.
        /// </summary>
        private void UpdateInfoHistory(string date, string employeeName)
        {
            Info1Widget.SetVisible(!string.IsNullOrEmpty(date));
            Info2Widget.SetVisible(!string.IsNullOrEmpty(employeeName));

            Info1Widget.SetText(UIHelper.BuildLabelText(Properties.Resources.Questionnaires_HistoryDateLabel, date, Environment.NewLine), true);
            Info2Widget.SetText(UIHelper.BuildLabelText(Properties.Resources.Questionnaires_CompletedBy, employeeName, Environment.NewLine), true);
        }

        /// <summary>
        /// An empty or null control date hides the line and also blanks its text before returning.
        /// </summary>
        private void UpdateInfoHistoryControl(string date)
        {
            Info3Widget.SetVisible(!string.IsNullOrEmpty(date));

            if (string.IsNullOrEmpty(date))
            {
                Info3Widget.Text = string.Empty;
                return;
            }

            Info3Widget.SetText(UIHelper.BuildLabelText(Properties.Resources.Questionnaires_ControlledDateLabel, date, Environment.NewLine), true);
        }

    }
}
