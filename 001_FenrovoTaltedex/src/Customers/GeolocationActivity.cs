/*
 * Builds the geolocation fragment's arguments from a GeolocationViewProxy, with each key taken
 * from the matching property name. The update-location flag is always written. The selected
 * customer, delivery address and address are written as JSON only when set, so for each null one
 * the fragment finds no key. Any other proxy type gives null arguments.
 */
using Android.App;


using Android.OS;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Customers
{
	[Activity]
	public class GeolocationActivity : FragmentActivity<GeolocationFragment>
	{
		#region Overrides

		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			Bundle arguments = null;
			var proxy = viewProxy as GeolocationViewProxy;
			if (proxy != null)
			{
				arguments = new Bundle();
				// Because nameof is used, the bundle keys change together with the property names,
				// and the reading side has to use the same names.
				arguments.PutBoolean(nameof(GeolocationViewProxy.AllowUpdateLocation), proxy.AllowUpdateLocation);
				if (proxy.SelectedCustomer != null)
				{
					arguments.PutString(nameof(GeolocationViewProxy.SelectedCustomer),
						JsonHelper.SerializeObject(proxy.SelectedCustomer));
				}
				if (proxy.DeliveryAddress != null)
				{
					arguments.PutString(nameof(GeolocationViewProxy.DeliveryAddress),
						JsonHelper.SerializeObject(proxy.DeliveryAddress));
				}
				if (proxy.Address != null)
				{
					arguments.PutString(nameof(GeolocationViewProxy.Address),
						JsonHelper.SerializeObject(proxy.Address));
				}
			}

			return arguments;
		}

		#endregion
	}
}
