/*
 * View proxy for taking an order; it targets TakeOrderActivity.
 */
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	internal class TakeOrderViewProxy : OperationViewProxy, ITakeOrderView
	{
		public TakeOrderViewProxy() : base(typeof(TakeOrderActivity)) { }
	}
}
