/*
 * Builds the map fragment's arguments from a CustomersMapViewProxy: the customer IDs as a JSON
 * string and the day ID as a byte. Any other proxy type gives null arguments.
 */
using System;

using Android.App;
using Android.OS;

using Newtonsoft.Json;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Customers
{
	[Activity]
	public class CustomersMapActivity : FragmentActivity<CustomersMapFragment>
	{
		#region Overrides

		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			Bundle arguments = null;
			var presentationView = viewProxy as CustomersMapViewProxy;
			if (presentationView != null)
			{
				arguments = new Bundle();
				arguments.PutString(CustomersMapViewProxy.CustomersIDsKey, JsonConvert.SerializeObject(presentationView.CustomersIDs));
				// Bundle bytes are signed, so the byte day ID is reinterpreted as sbyte without a
				// range check. For example, 200 is stored as -56.
				arguments.PutByte(CustomersMapViewProxy.DayIDKey, unchecked((sbyte)presentationView.DayID));
			}

			return arguments;
		}

		#endregion
	}
}
