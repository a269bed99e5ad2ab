using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Documents;

namespace Fenrovo.Taltedex.Orders
{
	[Activity]
	public class OrdersActivity : DocumentsActivity<OrdersFragment>
	{
		/// <summary>
		/// Copies the order filter flags into the fragment arguments under the keys OrdersFragment
		/// reads back.
		/// </summary>
		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			var arguments = base.CreateFragmentArguments(viewProxy);

			if (arguments != null)
			{
				if (viewProxy is OrdersViewProxy proxy)
				{
					arguments.PutBoolean(OrdersViewProxy.ShowSynchronizedOrdersKey, proxy.ShowSynchronizedOrders);
					arguments.PutBoolean(OrdersViewProxy.ShowOnlyUnconfirmedOrdersKey, proxy.ShowOnlyUnconfirmedOrders);
					arguments.PutBoolean(OrdersViewProxy.ShowMainOrdersKey, proxy.ShowMainOrders);
					arguments.PutBoolean(OrdersViewProxy.ShowRetailOrdersKey, proxy.ShowRetailOrders);
					arguments.PutBoolean(OrdersViewProxy.ExcludeDerogationRelatedOrdersKey, proxy.ExcludeDerogationRelatedOrders);
				}
			}

			return arguments;
		}
	}
}
