/*
 * List view contract with the selected customer row, a SaleDocumentType, and nullable employee,
 * customer and order IDs.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    public interface ISaleDocumentsView: IListView
    {
        CustomerRowItem SelectedCustomer { get; set; }
        SaleDocumentType SaleDocumentType { get; set; }
        Nullable<int> EmployeeID { get; set; }
        Nullable<int> CustomerID { get; set; }
        Nullable<int> OrderID { get; set; }
    }
}
