/*
 * View proxy for previewing an order; it targets PreviewOrderActivity.
 */
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	internal class PreviewOrderViewProxy : PreviewOperationViewProxy, IPreviewOrderView
	{
		public PreviewOrderViewProxy() : base(typeof(PreviewOrderActivity)) { }
	}
}
