/*
 * Receipts list screen built on the generic documents fragment. Every row uses the receipt
 * list-item layout and a ReceiptRowItemHolder bound to this fragment's presenter. Tapping a row
 * does not open the document.
 */
using System.Collections.Generic;

using Android.Views;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;

using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Receipts;

namespace Fenrovo.Taltedex.Receipts
{
    public class ReceiptsFragment : DocumentsFragment<ReceiptsPresenter>, IReceiptsView
    {
        public ReceiptsFragment()
        {
            // Set in the constructor so it applies before the base class wires up row clicks.
            ShowDocumentOnRowClick = false;
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo() => new[]
            { new TabularDataRowInfo(Resource.Layout.Widget_ReceiptListItem, typeof(ReceiptRowItemHolder), null) };

        /// <summary>
        /// The row info is ignored, since only one row type is declared above.
        /// </summary>
        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
            => new ReceiptRowItemHolder(rowView, Presenter);
    }
}
