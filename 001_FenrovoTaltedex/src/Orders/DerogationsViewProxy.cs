/*
 * View proxy for the derogations list, bound to DerogationsActivity through its base constructor.
 */
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	internal class DerogationsViewProxy : DocumentsViewProxy, IDerogationsView
	{
		public DerogationsViewProxy()
			: base(typeof(DerogationsActivity))
		{
		}
	}
}
