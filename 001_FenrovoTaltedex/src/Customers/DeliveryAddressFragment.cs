/*
 * A delivery address detail fragment. It reads the shared entity-detail arguments through the base
 * class, then the customer ID and delete flag that DeliveryAddressActivity adds.
 */
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Customers
{
	public class DeliveryAddressFragment : EntityDetailFragment<DeliveryAddressPresenter>, IDeliveryAddressView
	{
		#region Overrides

		protected override void InitializeFromArguments(Bundle args)
		{
			// This base call must stay, because it reads the title, entity ID and the other common
			// values.
			base.InitializeFromArguments(args);

			// Missing keys read as 0 and false, the Bundle defaults.
			this.CustomerID = args.GetInt(DeliveryAddressViewProxy.CustomerIDKey);
			this.AllowDelete = args.GetBoolean(DeliveryAddressViewProxy.AllowDeleteKey);
		}

		#endregion

		#region Properties

		public int CustomerID { get; set; }

		public bool AllowDelete { get; set; }

		#endregion
	}
}
