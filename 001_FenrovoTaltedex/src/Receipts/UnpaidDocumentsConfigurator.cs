/*
 * Sets up the preview screen's list of unpaid documents. It reads the search text from the preview
 * view and builds each row holder with that view's presenter. The view is held through a weak
 * reference, so once the view is collected the search text is null and no row holder is created.
 */
using System;
using System.Collections.Generic;

using Android.Views;

using Fenrovo.CompactFramework.UI.Controls;

using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Receipts;

namespace Fenrovo.Taltedex.Receipts
{
    internal class UnpaidDocumentsConfigurator : TabularDataControlConfigurator
    {
        private readonly WeakReference<IPreviewReceiptView> _previewReceiptWeakRef;

        public UnpaidDocumentsConfigurator(IPreviewReceiptView previewReceiptView)
        {
            // Weak, so the configurator does not keep the fragment that created it alive.
            _previewReceiptWeakRef = new WeakReference<IPreviewReceiptView>(previewReceiptView);
        }

        public override string SearchText => _previewReceiptWeakRef.TryGetTarget(out var view) ? view.SearchBarText : null;

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo() => new[] {
            new TabularDataRowInfo(Resource.Layout.Widget_UnpaidDocumentListItem, typeof(UnpaidDocumentRowItemHolder), null)
        };

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            if (_previewReceiptWeakRef.TryGetTarget(out var view))
                return
                    new UnpaidDocumentRowItemHolder(rowView, (IUnpaidInvoicesPresenter) view.Presenter);
            // Returned when the view is already collected; callers get no holder for the row.
            return null;
        }
    }
}
