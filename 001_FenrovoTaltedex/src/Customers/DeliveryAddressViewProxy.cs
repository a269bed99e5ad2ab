/*
 * A detail proxy for one delivery address, bound to DeliveryAddressActivity. It adds the owning
 * customer ID and a delete permission to the entity-detail fields, and both the activity and the
 * fragment read its key constants.
 */
using Android.OS;
using Fenrovo.CompactFramework;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
	public class DeliveryAddressViewProxy : EntityDetailViewProxy, IDeliveryAddressView
	{
		internal const string CustomerIDKey = "CustomerID";
		internal const string AllowDeleteKey = "AllowDelete";

		public DeliveryAddressViewProxy()
			: base(typeof(DeliveryAddressActivity))
		{ }

		public int CustomerID { get; set; }

		public bool AllowDelete { get; set; }
	}
}
