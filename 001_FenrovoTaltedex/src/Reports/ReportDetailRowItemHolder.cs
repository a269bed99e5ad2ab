/*
 * Fills one report-detail row with the name and product code, search text highlighted. The
 * preformatted quantity, value with VAT and weight go in the three info slots.
 */
using System;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Report detail row: the product with its quantity, value with VAT and weight.
    /// </summary>
    internal class ReportDetailRowItemHolder : DataListRowItemViewHolder<ReportDetailRowItem>
    {
        /// <summary>
        /// Runtime constructor for wrapping an existing Java peer. The view constructor below is
        /// the one the list's row factory calls.
        /// </summary>
        public ReportDetailRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ReportDetailRowItemHolder(View itemView)
            : base(itemView)
        {
        }

        protected override void OnUpdate(ReportDetailRowItem item, bool isExpanded, string highlightedText)
        {
            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            Text2Widget.SetHighlightedText(item.ProductCode, highlightedText);
            // Only preformatted strings are set here, so any number formatting must already be
            // done in the row item.
            Info1Widget.Text = item.FormattedQuantity;
            Info2Widget.Text = item.FormattedValueWithVAT;
            Info3Widget.Text = item.FormattedWeight;
        }
    }
}
