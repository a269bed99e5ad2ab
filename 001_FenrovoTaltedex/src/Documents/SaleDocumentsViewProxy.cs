/*
 * View proxy naming SaleDocumentsActivity as the screen to open and carrying its filter values.
 * SaleDocumentsActivity copies these properties into a bundle, and SaleDocumentsFragment reads
 * them back into properties of the same names.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Documents
{
    public class SaleDocumentsViewProxy : TabListViewProxy, ISaleDocumentsView
    {
        public SaleDocumentsViewProxy()
            :base(typeof(SaleDocumentsActivity))
        {
        }

        #region ISaleDocumentsView

        public CustomerRowItem SelectedCustomer { get; set; }
        public int? EmployeeID { get; set; }
        public int? CustomerID { get; set; }
        public int? OrderID { get; set; }
        public SaleDocumentType SaleDocumentType { get; set; }

        #endregion

        #region internal members

        /// <summary>
        /// Bundle keys shared by the activity, which writes them, and the fragment, which reads
        /// them. Both sides must use the same constant, or that value is lost on the way through.
        /// </summary>
        internal const string SelectedCustomerKey = "SelectedCustomer";
        internal const string SaleDocumentTypeKey = "SaleDocumentType";
        internal const string EmployeeIDKey = "EmployeeID";
        internal const string CustomerIDKey = "CustomerID";
        internal const string OrderIDKey = "OrderID";

        #endregion
    }
}
