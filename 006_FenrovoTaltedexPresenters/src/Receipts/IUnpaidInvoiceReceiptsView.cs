/*
 * List view contract for unpaid invoice receipts, bound to the selected customer.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    public interface IUnpaidInvoiceReceiptsView : IListView
    {
        CustomerRowItem SelectedCustomer { get; set; }
    }
}
