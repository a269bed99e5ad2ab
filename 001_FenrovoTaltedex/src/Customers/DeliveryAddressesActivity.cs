/*
 * Packs a DeliveryAddressesViewProxy into the list fragment's arguments: the customer as JSON, the
 * update and add-new flags, the metadata type as an int and the save-changes flag. Any other proxy
 * type gives null arguments.
 */
using System;

using Android.App;
using Android.OS;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Customers
{
	[Activity]
	public class DeliveryAddressesActivity : FragmentActivity<DeliveryAddressesFragment>
	{
		#region Overrides

		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			Bundle arguments = null;
			var presentationView = viewProxy as DeliveryAddressesViewProxy;
			if (presentationView != null)
			{
				arguments = new Bundle();
				// With no customer the key is left out, so the fragment's null default applies.
				if (presentationView?.Customer != null)
				{
					arguments.PutString(DeliveryAddressesViewProxy.CustomerKey, JsonHelper.SerializeObject(presentationView.Customer));
				}
				arguments.PutBoolean(DeliveryAddressesViewProxy.AllowUpdateKey, presentationView.AllowUpdate);
				arguments.PutBoolean(DeliveryAddressesViewProxy.AllowAddNewKey, presentationView.AllowAddNew);
				// The enum is stored as its integer value, and DeliveryAddressesFragment casts it
				// back.
				arguments.PutInt(DeliveryAddressesViewProxy.MetadataTypeKey, Convert.ToInt32(presentationView.MetadataType));
				arguments.PutBoolean(DeliveryAddressesViewProxy.ShouldSaveDataChangesKey, presentationView.ShouldSaveDataChanges);
			}
			return arguments;
		}

		#endregion
	}
}
