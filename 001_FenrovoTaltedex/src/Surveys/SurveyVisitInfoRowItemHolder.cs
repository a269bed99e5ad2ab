/*
 * Renders one survey visit in the surveys list: operation icon, sync marker, customer, date,
 * answer count and survey type. It lists no display properties, hides the options button, and its
 * menu action hook does nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Surveys;
using Resources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Surveys
{
    internal class SurveyVisitInfoRowItemHolder : DocumentRowItemHolder<SurveyVisitInfoRowItem, SurveysPresenter>
    {
        public SurveyVisitInfoRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SurveyVisitInfoRowItemHolder(View itemView, SurveysPresenter presenter) : base(itemView, presenter)
        {
        }

        protected override (string, string, Android.Graphics.Color) GetDisplayPropertyInfo(SurveyVisitInfoRowItem item, string dataMember)
        {
            string caption = string.Empty;
            string text = string.Empty;
            var textColor = Android.Graphics.Color.Black;
            // Only FormattedDate gets a caption and text; any other member yields empty strings in
            // black.
            if (dataMember == "FormattedDate")
            {
                caption = Resources.CommonTexts_Date;
                text = item.FormattedDate;
            }

            return (caption, text, textColor);
        }

        protected override Task OnPerformMenuActionAsync(NavigationAction action, SurveyVisitInfoRowItem item)
        {
            return Task.CompletedTask;
        }

        public override void InitializeViews()
        {
            base.InitializeViews();
            // Uses the info panel instead of the properties panel, with only Info1 showing. The
            // two Align calls place the more-button below the info panel and the info panel to the
            // left of the text panel.
            ButtonOptionsWidget.SetVisible(false);
            SetPropertiesPanelVisible(false);
            Info1Widget.SetVisible(true);
            Info2Widget.SetVisible(false);
            Info3Widget.SetVisible(false);
            AlignButtonMoreToBottomOfInfoPanel();
            AlignInfoPanelToLeftOfTextPanel();
        }

        protected override void OnUpdate(SurveyVisitInfoRowItem item, bool isExpanded, string highlightedText)
        {
            // The icon is looked up by the item's ImageNameOperation resource name, and the small
            // icon appears only for synchronized visits.
            IconWidget.SetImageResource(CompactFramework.Localization.ResourceHelper.GetDrawableID(item.ImageNameOperation, Android.App.Application.Context, true));
            IconSmallWidget.SetVisible(item.IsSynchronized);
            Text1Widget.Text = item.CustomerName;
            Text2Widget.Text = item.FormattedDate;
            InfoSmallWidget.Text = item.FormattedCountAnswers;
            SetInfo(Info1Widget, Resources.Surveys_SurveyType, item.SurveyType, UIHelper.PrimaryColor);
        }

        protected override IList<string> ProvideDisplayProperties()
        {
            // Null means no display properties are listed for this row.
            return null;
         }
    }
}
