/*
 * Sets up the make-receipt screen's list of unpaid invoices with the same row layout and holder
 * type as the preview list. It holds the view weakly, reads its search text, and gives each row
 * holder the view's presenter as a MakeReceiptPresenter.
 */
using System;
using System.Collections.Generic;

using Android.Views;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;


using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Receipts;


namespace Fenrovo.Taltedex.Receipts
{
    internal class UnpaidInvoicesConfigurator : TabularDataControlConfigurator
    {
        private readonly WeakReference<IMakeReceiptView> _makeReceiptsWeakRef;

        public UnpaidInvoicesConfigurator(IMakeReceiptView makeReceiptView)
        {
            _makeReceiptsWeakRef = new WeakReference<IMakeReceiptView>(makeReceiptView);
        }

        /// <summary>
        /// Null once the view is collected, as well as when the view itself has no search text.
        /// </summary>
        public override string SearchText => _makeReceiptsWeakRef.TryGetTarget(out var view) ? view.SearchBarText : null;

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo() => new[] {
            new TabularDataRowInfo(Resource.Layout.Widget_UnpaidDocumentListItem, typeof(UnpaidDocumentRowItemHolder), null)
        };

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            if (_makeReceiptsWeakRef.TryGetTarget(out var view))
                return
                    new UnpaidDocumentRowItemHolder(rowView, view.Presenter as MakeReceiptPresenter);
            // Returned when the make-receipt view has been collected.
            return null;
        }
    }
}
