/*
 * List view contract for unpaid invoices with the selected customer and a footer updated from an
 * UnpaidInvoicesTotals object.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    public interface IUnpaidInvoicesView : IListView
    {
        CustomerRowItem SelectedCustomer { get; set; }

        void UpdateFooterTotals(UnpaidInvoicesTotals invoicesTotals);
    }
}
