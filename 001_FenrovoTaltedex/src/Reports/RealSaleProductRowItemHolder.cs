/*
 * Fills one real-sale row. Product name and code both highlight the search text, and the
 * preformatted quantity, price and discount fill the three info slots, so every widget of the
 * report row layout is used.
 */
using System;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Real sale row: the product with its quantity, price and discount.
    /// </summary>
    internal class RealSaleProductRowItemHolder : DataListRowItemViewHolder<RealSaleProductRowItem>
    {
        /// <summary>
        /// Runtime constructor for wrapping an existing Java peer.
        /// </summary>
        public RealSaleProductRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public RealSaleProductRowItemHolder(View itemView)
            : base(itemView)
        {
        }

        protected override void OnUpdate(RealSaleProductRowItem item, bool isExpanded, string highlightedText)
        {
            // Both name and code are highlighted, so a search by either shows where it matched.
            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            Text2Widget.SetHighlightedText(item.Code, highlightedText);
            Info1Widget.Text = item.FormattedQuantity;
            Info2Widget.Text = item.FormattedPrice;
            Info3Widget.Text = item.FormattedDiscount;
        }
    }
}
