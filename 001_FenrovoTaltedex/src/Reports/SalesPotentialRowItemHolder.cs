/*
 * Fills one sales-potential row. The name shows with highlighted search text, the realised and
 * potential values are each combined with their resource label, and the preformatted share
 * achieved goes in the third slot.
 */
using System;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Sales potential row: the name, the realised sales, the potential and the share achieved.
    /// </summary>
    internal class SalesPotentialRowItemHolder : DataListRowItemViewHolder<SalesPotentialRowItem>
    {
        public SalesPotentialRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public SalesPotentialRowItemHolder(View itemView)
            : base(itemView)
        {
        }

        protected override void OnUpdate(SalesPotentialRowItem item, bool isExpanded, string highlightedText)
        {
            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            // The row has no second line to show under the name, so that text is hidden.
            Text2Widget.SetVisible(false);
            // Unlike the other report rows, these two slots get text built from a resource label
            // plus the value, so each amount shows which one it is.
            Info1Widget.SetText(UIHelper.BuildLabelText(Properties.Resources.SalesPotential_Realised, item.FormattedSalesValue), true);
            Info2Widget.SetText(UIHelper.BuildLabelText(Properties.Resources.SalesPotential_Potential, item.FormattedPotentialValue), true);
            Info3Widget.Text = item.FormattedPercentAchieved;
        }
    }
}
