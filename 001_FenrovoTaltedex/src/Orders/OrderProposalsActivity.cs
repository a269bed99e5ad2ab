/*
 * Hosts the order proposals screen in its own layout. It copies the proposal types, customer,
 * depot and replace-message flag from an OrderProposalsViewProxy into fragment arguments, keyed by
 * property name.
 */
using System.Linq;
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Orders
{
	[Activity]
	public class OrderProposalsActivity : FragmentActivity<OrderProposalsFragment>
	{
		protected override int ActivityLayoutId => Resource.Layout.OrderProposalsLayout;

		public OrderProposalsActivity()
		{
			NeedsResurrection = false;
		}

		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			Bundle args = null;
			if (viewProxy is OrderProposalsViewProxy proxy)
			{
				args = new Bundle();
				// A Bundle has no enum arrays, so each proposal type is stored as a byte.
				// Cast<byte> only succeeds when every element is boxed as a byte or a byte-backed
				// enum.
				args.PutByteArray(nameof(proxy.AvailableProposalTypes), proxy.AvailableProposalTypes.Cast<byte>().ToArray());
				args.PutInt(nameof(proxy.CustomerID), proxy.CustomerID);
				args.PutInt(nameof(proxy.DepotID), proxy.DepotID);
				args.PutBoolean(nameof(proxy.DisplayOrderReplaceMessage), proxy.DisplayOrderReplaceMessage);
			}
			return args;
		}
	}
}
