/*
 * Carries the customer IDs and day ID for the map screen and binds it to CustomersMapActivity. The
 * two key constants are shared by the activity that writes the bundle and the fragment that reads
 * it.
 */
using System.Collections.Generic;

using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Customers
{
	public class CustomersMapViewProxy : DetailViewProxy, Presenters.Customers.ICustomersMapView
	{
		#region Fields and Properties

		public IList<int> CustomersIDs { get; set; }

		public byte DayID { get; set; }

		public const string CustomersIDsKey = "CustomersIDs";
		public const string DayIDKey = "DayID";

		#endregion

		public CustomersMapViewProxy()
			: base(typeof(CustomersMapActivity))
		{ }
	}
}
