/*
 * View proxy that carries the order ID and the unfinished flag into OrderActivity.
 */
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	internal class OrderViewProxy : BaseOperationViewProxy, IOrderView
	{
		/// <summary>
		/// Both constants equal the property names, the same strings OrderActivity and
		/// OrderFragment use as Bundle keys through nameof.
		/// </summary>
		public const string OrderIDKey = nameof(OrderID);
		public const string IsUnfinishedKey = nameof(IsUnfinished);

		#region Constructors

		public OrderViewProxy() : base(typeof(OrderActivity))
		{
		}

		#endregion

		#region IOrderView Members

		public int OrderID { get; set; }
		public bool IsUnfinished { get; set; }

		#endregion
	}
}
