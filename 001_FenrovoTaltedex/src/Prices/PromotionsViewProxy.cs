/*
 * Proxy that opens PromotionsActivity and carries the selected customer, which the activity
 * serializes into the fragment's arguments.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Presenters.Customers;


namespace Fenrovo.Taltedex.Prices
{
    public class PromotionsViewProxy : ListViewProxy, IPromotionsView
    {
        #region Constants

        /// <summary>
        /// Bundle key shared by the activity, which writes it, and the fragment, which reads it.
        /// </summary>
        internal const string SelectedCustomerKey = "SelectedCustomer";

        #endregion
        #region Construction
        public PromotionsViewProxy() : base(typeof(PromotionsActivity))
        {
        }
        #endregion
        #region Public properties

        public CustomerRowItem SelectedCustomer
        {
            get;
            set;
        }

        #endregion
    }
}
