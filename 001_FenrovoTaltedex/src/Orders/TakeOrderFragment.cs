/*
 * Binds the shared operation screen to TakeOrderPresenter for taking an order.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	public class TakeOrderFragment : OperationFragment<TakeOrderPresenter>, ITakeOrderView
	{
	}
}
