using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Opens CreditInfoActivity for the selected customer, or for the employee when none is set.
    /// </summary>
    public class CreditInfoViewProxy : DetailViewProxy, ICreditInfoView
    {
        /// <summary>
        /// Written by CreditInfoActivity and read back by CreditInfoFragment.
        /// </summary>
        internal const string SelectedCustomerKey = "SelectedCustomer";

        public CreditInfoViewProxy()
            : base(typeof(CreditInfoActivity))
        {
        }

        public CustomerRowItem SelectedCustomer { get; set; }
    }
}
