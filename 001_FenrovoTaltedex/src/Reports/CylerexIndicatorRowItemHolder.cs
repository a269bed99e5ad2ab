/*
 * Renders one indicator row of the Cylerex report: a fixed icon, the group name, an "Insegna" line
 * with search highlighting, and a properties panel of four caption/value pairs. The info panel and
 * the small-info, more and options widgets are all hidden. The menu-action override does nothing,
 * so a row performs no action.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    internal class CylerexIndicatorRowItemHolder : CustomizableRowItemViewHolder<CylerexIndicatorRowItem, CylerexPresenter>
    {
        public CylerexIndicatorRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(
            javaReference, transfer)
        {
        }

        public CylerexIndicatorRowItemHolder(View itemView, CylerexPresenter presenter) : base(itemView, presenter)
        {
            // PropertySeparator is chosen once at construction: a new line on phones, so each
            // property takes its own line, and a space elsewhere.
            PropertySeparator = IsRenderedOnPhone ? Environment.NewLine : " ";
        }
        
        #region InitializeViews
        public override void InitializeViews()
        {
            base.InitializeViews();

            // These widgets are hidden after base.InitializeViews, so the base widgets already
            // exist when their visibility is changed.
            InfoPanel.Visibility = ViewStates.Gone;
            InfoSmallWidget.SetVisible(false, true);
            ButtonMoreWidget.SetVisible(false, true);
            ButtonOptionsWidget.SetVisible(false, true);
            SetPropertiesPanelVisible(true);
            CreatePropertiesPanel(0, 2);
        }
        #endregion

        #region ProvideDisplayProperties
        protected override IList<string> ProvideDisplayProperties()
        {
            // Names are listed in display order. Each needs a matching case in
            // GetDisplayPropertyInfo, because a name without one yields a null caption and value.
            return new[]
            {
                nameof(CylerexIndicatorRowItem.Potenziale),
                nameof(CylerexIndicatorRowItem.Concordato),
                nameof(CylerexIndicatorRowItem.Allestito),
                nameof(CylerexIndicatorRowItem.ExecutionOK)
            };
        }
        #endregion

        #region Implementation of DataListRowItemViewHolder<CylerexIndicatorRowItem>

        #region OnGetDisplayPropertyInfo
        protected override (string, string, Color) GetDisplayPropertyInfo(CylerexIndicatorRowItem item, string dataMember)
        {
            string caption = null;
            string value = null;
            // Every property uses the default text color; an unrecognised data member returns a
            // null caption and value with that color.
            var color = UIHelper.TextColor;

            switch (dataMember)
            {
                case nameof(CylerexIndicatorRowItem.Potenziale):
                    caption = item.PotenzialeCaption;
                    value = item.Potenziale.ToString();
                    break;
                case nameof(CylerexIndicatorRowItem.Concordato):
                    caption = item.ConcordatoCaption;
                    value = item.Concordato.ToString();
                    break;
                case nameof(CylerexIndicatorRowItem.Allestito):
                    caption = item.AllestitoCaption;
                    value = item.Allestito.ToString();
                    break;
                case nameof(CylerexIndicatorRowItem.ExecutionOK):
                    caption = item.ExecutionOKCaption;
                    value = item.ExecutionOK.ToString();
                    break;
            }

            return (caption, value, color);
        }
        #endregion

        #region OnPerformMenuActionAsync
        protected override async Task OnPerformMenuActionAsync(NavigationAction action, CylerexIndicatorRowItem item)
        {
            // Takes no action; awaiting an already-completed task finishes at once.
            await Task.CompletedTask;
        }
        #endregion

        #region OnUpdate
        protected override void OnUpdate(CylerexIndicatorRowItem item, bool isExpanded, string highlightedText)
        {
            // Every row gets the same blue icon whatever the item's values.
            IconWidget.SetImageResource(Resource.Drawable.blueIcon);
            Text1Widget.SetHighlightedText(item.Gruppo, highlightedText);
            Text2Widget.SetHighlightedText($"Insegna: {item.Insegna}", highlightedText);

            // The properties panel is refreshed for this item after both text lines are set.
            UpdatePropertiesPanel(item);
        }
        #endregion

        #endregion
    }
}
