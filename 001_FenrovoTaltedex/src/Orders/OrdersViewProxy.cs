/*
 * Describes the orders list before OrdersActivity shows it. It holds the filter flags under the
 * keys that OrdersFragment reads from its arguments, and it sets the defaults used when a caller
 * changes none of them.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	internal class OrdersViewProxy : DocumentsViewProxy, IOrdersView
	{
		internal const string ShowSynchronizedOrdersKey = nameof(ShowSynchronizedOrders);
		internal const string ShowOnlyUnconfirmedOrdersKey = nameof(ShowOnlyUnconfirmedOrders);
		internal const string ShowMainOrdersKey = nameof(ShowMainOrders);
		internal const string ShowRetailOrdersKey = nameof(ShowRetailOrders);
		internal const string ExcludeDerogationRelatedOrdersKey = nameof(ExcludeDerogationRelatedOrders);

		public bool ShowSynchronizedOrders { get; set; }
		public bool ShowOnlyUnconfirmedOrders { get; set; }
		public bool ShowMainOrders { get; set; }
		public bool ShowRetailOrders { get; set; }
		public bool ExcludeDerogationRelatedOrders { get; set; }

		public OrdersViewProxy() : base(typeof(OrdersActivity))
        {
			// By default, synchronized, main and retail orders are all shown with multiple
			// selection. The unconfirmed-only and derogation filters stay off.
			ShowSynchronizedOrders = true;
			ShowMainOrders = true;
			ShowRetailOrders = true;
			SelectionMode = SelectionMode.Multiple;
		}

		/// <summary>
		/// The proxy has no footer and no screen, so these interface members do nothing.
		/// </summary>
		void IOrdersView.UpdateTotals(int selectedCount, int count, string formattedCount, string formattedTotalValue, string formattedTotalWeight) { }
		System.Threading.Tasks.Task IOrdersView.OpenDocumentAsync(string documentFullName) => System.Threading.Tasks.Task.CompletedTask;
	}
}
