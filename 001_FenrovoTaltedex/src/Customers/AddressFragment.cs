/*
 * Address detail fragment. It first lets the base class read its arguments, then rebuilds its
 * Customer from the JSON string that AddressActivity stored there.
 */
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class AddressFragment : EntityDetailFragment<AddressPresenter>, IAddressView
    {

        #region internal declarations

        /// <summary>
        /// Bundle key shared with AddressActivity, which writes the serialized customer under it.
        /// </summary>
        internal const string CustomerKey = "Customer";

        #endregion

        protected override void InitializeFromArguments(Android.OS.Bundle args)
        {
            base.InitializeFromArguments(args);

            // GetString returns null here when AddressActivity had no customer to write.
            Customer = JsonHelper.DeserializeObject<Fenrovo.Taltedex.Business.Model.Customers.Customer>(args.GetString(CustomerKey));
        }

        public Fenrovo.Taltedex.Business.Model.Customers.Customer Customer
        {
            get;
            set;
        }
    }
}
