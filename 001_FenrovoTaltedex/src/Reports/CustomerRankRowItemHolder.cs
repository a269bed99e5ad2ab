/*
 * Binds one customer-rank row item to the shared report row layout. The name goes in the first
 * text with the search text highlighted, and the preformatted rank and value fill two of the three
 * info slots.
 */
using System;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Customer rank row: the customer's name, its rank and its value.
    /// </summary>
    internal class CustomerRankRowItemHolder : DataListRowItemViewHolder<CustomerRankRowItem>
    {
        /// <summary>
        /// The Android runtime uses this constructor to wrap an existing Java peer, and it only
        /// passes the handle on.
        /// </summary>
        public CustomerRankRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public CustomerRankRowItemHolder(View itemView)
            : base(itemView)
        {
        }

        protected override void OnUpdate(CustomerRankRowItem item, bool isExpanded, string highlightedText)
        {
            Text1Widget.SetHighlightedText(item.CustomerName, highlightedText);
            // This row does not use the layout's second text line or third info slot, so both are
            // hidden on every update and none of their content shows.
            Text2Widget.SetVisible(false);
            Info1Widget.Text = item.FormattedRank;
            Info2Widget.Text = item.FormattedValue;
            Info3Widget.SetVisible(false);
        }
    }
}
