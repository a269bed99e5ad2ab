using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Opens RealSalesActivity for the customer with SelectedCustomerID.
    /// </summary>
    public class RealSalesViewProxy : ListViewProxy, IRealSalesView
    {
        /// <summary>
        /// Written by RealSalesActivity and read back by RealSalesFragment.
        /// </summary>
        internal const string SelectedCustomerIDKey = "SelectedCustomerID";

        public RealSalesViewProxy()
            : base(typeof(RealSalesActivity))
        {
        }

        public int SelectedCustomerID { get; set; }
    }
}
