/*
 * A map screen fragment that rebuilds the customer ID list from JSON and the day ID from the
 * signed byte that CustomersMapActivity writes.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
	public class CustomersMapFragment : DetailFragment<CustomersMapPresenter>, ICustomersMapView
	{
		#region Overrides

		protected override void InitializeFromArguments(Bundle args)
		{
			this.CustomersIDs = JsonConvert.DeserializeObject<IList<int>>(args.GetString(CustomersMapViewProxy.CustomersIDsKey));
			// The unchecked cast undoes the sbyte conversion, so a stored -56 becomes 200 again.
			this.DayID = unchecked((byte)args.GetByte(CustomersMapViewProxy.DayIDKey));
		}

		#endregion

		#region Properties

		public IList<int> CustomersIDs { get; set; }

		public byte DayID { get; set; }

		#endregion
	}
}
