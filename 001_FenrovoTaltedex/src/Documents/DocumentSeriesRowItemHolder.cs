/*
 * Row holder for one document series. The checkbox shows whether the series is active, and the
 * first line shows the formatted series with search highlighting. A second line shows the print
 * layout label only when the static flag is on and the row has a layout. The info panel is hidden,
 * and on non-phone layouts the checkbox moves to the parent's left.
 */
namespace Fenrovo.Taltedex.Documents
{
    using System;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using CompactFramework.UI;
    using CompactFramework.UI.Controls;
    using Presenters.Documents;

    internal class DocumentSeriesRowItemHolder : DataListRowItemViewHolder<DocumentSeriesRowItem>
    {
        public DocumentSeriesRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public DocumentSeriesRowItemHolder(View itemView)
            : base(itemView)
        {
        }

        public DocumentSeriesRowItemHolder(View itemView, bool showPrintLayout)
            : base(itemView)
        {
            // This writes a static, so the most recently built holder sets the flag for every row,
            // including rows built by the other constructors.
            ShowPrintLayout = showPrintLayout;
        }

        internal static bool ShowPrintLayout { get; set; }

        public override void InitializeViews()
        {
            base.InitializeViews();

            InfoPanel.SetVisible(false, true);
            if (!IsRenderedOnPhone)
                MoveCheckBoxToParentLeft();
        }

        protected override void OnUpdate(DocumentSeriesRowItem item, bool isExpanded, string highlightedText)
        {
            UpdateSelection(item, item.BusinessObject.IsActive);
            SetIcon("ReceiptsSerial");
            Text1Widget.SetHighlightedText(item.FormattedSeries, highlightedText);
            Text2Widget.SetText(UIHelper.BuildLabelText(Properties.Resources.Printing_PrintLayout, item.PrintLayout), true);
            // An empty or null layout hides the line even when ShowPrintLayout is true.
            Text2Widget.SetVisible(ShowPrintLayout && !string.IsNullOrEmpty(item.PrintLayout), true);
        }
    }
}
