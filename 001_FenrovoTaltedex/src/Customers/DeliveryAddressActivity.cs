/*
 * Adds the customer ID and delete permission to the common entity-detail arguments, but only when
 * the proxy is a DeliveryAddressViewProxy.
 */
using Android.App;
using Android.OS;

using Fenrovo.CompactFramework;
using Fenrovo.Taltedex.Presenters.Customers;


namespace Fenrovo.Taltedex.Customers
{
	[Activity]
	public class DeliveryAddressActivity : EntityDetailActivity<DeliveryAddressFragment>
	{
		#region Overrides

		protected override Bundle CreateEntityFragmentArguments(EntityDetailViewProxy entityDetailView)
		{
			// The base bundle already holds the title, update flag, entity ID, add-new flag and
			// metadata type. The extra keys go on top of these.
			var args = base.CreateEntityFragmentArguments(entityDetailView);
			var proxy = entityDetailView as DeliveryAddressViewProxy;

			if (proxy != null)
			{
				args.PutInt(DeliveryAddressViewProxy.CustomerIDKey, proxy.CustomerID);
				args.PutBoolean(DeliveryAddressViewProxy.AllowDeleteKey, proxy.AllowDelete);
			}

			return args;
		}

		#endregion
	}
}
