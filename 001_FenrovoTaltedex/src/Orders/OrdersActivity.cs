/*
 * Defines the single-order screen and the orders list screen. OrderActivity adds the order ID and
 * the unfinished flag to the base operation arguments, and OrderFragment reads them back under the
 * same nameof keys. The fragment lays out its header in one column on phones and two on larger
 * screens, with the comment spanning both columns there. It builds order lines through a
 * configurator that holds the presenter weakly. OrdersActivity adds the list filter flags, but
 * only when the base produced arguments.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Common;

namespace Fenrovo.Taltedex.Orders
{
	[Activity]
	public class OrderActivity : BaseOperationActivity<OrderFragment>
	{
		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			// The base may return null. A Bundle is created in that case so the order keys are
			// always written for an OrderViewProxy.
			var args = base.CreateFragmentArguments(viewProxy);
			if (viewProxy is OrderViewProxy orderViewProxy)
			{
				if (args is null)
				{
					args = new Bundle();
				}
				args.PutInt(nameof(orderViewProxy.OrderID), orderViewProxy.OrderID);
				args.PutBoolean(nameof(orderViewProxy.IsUnfinished), orderViewProxy.IsUnfinished);
			}
			return args;
		}
	}

	public class OrderFragment : BaseOperationFragment<OrderPresenter>, IOrderView
	{
		#region Properties

		public int OrderID { get; set; }
		public bool IsUnfinished { get; set; } = false;
		protected override int HeaderLayoutId => Resource.Layout.BaseDocumentLayout;
		protected override int DetailsLayoutId => Resource.Layout.PromotionsPackageRowConfigurableLayout;

		#endregion

		#region Fragment Initialization

		protected override void InitializeFromArguments(Bundle args)
		{
			base.InitializeFromArguments(args);
			// A missing key reads as 0, and IsUnfinished as false.
			OrderID = args.GetInt(nameof(OrderViewProxy.OrderID));
			IsUnfinished = args.GetBoolean(nameof(OrderViewProxy.IsUnfinished));
		}

		protected override void InitializeHeaderLayoutWidgets()
		{
			base.InitializeHeaderLayoutWidgets();
			// For example, a phone gets ColumnsCount 1 and a tablet gets 2; the Comment span below
			// relies on that second column.
			HeaderDetailView.ColumnsCount = IsRunningOnPhone ? (byte)1 : (byte)2;
		}

		protected override void OnConfigureView()
		{
			base.OnConfigureView();
			if (!IsRunningOnPhone)
			{
				// The lookup may return null when the header has no Comment item, hence the guard
				// before setting the span.
				var item = HeaderDetailView.Items["Comment"];
				if (item != null)
				{
					item.ColumnSpan = 2;
				}
			}
		}

		protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator()
			=> new OrderDetailsListConfigurator(Presenter);

		#endregion

		/// <summary>
		/// Holds the presenter through a WeakReference, so the configurator does not keep the
		/// presenter alive. Once the presenter is collected, CreateRowViewHolder returns null
		/// instead of a holder.
		/// </summary>
		internal class OrderDetailsListConfigurator : TabularDataControlConfigurator
		{
			private readonly System.WeakReference<OrderPresenter> _presenterRef;

			public OrderDetailsListConfigurator(OrderPresenter presenter)
			{
				_presenterRef = new System.WeakReference<OrderPresenter>(presenter);
			}

			protected override System.Collections.Generic.IList<TabularDataRowInfo> ProvideListRowsInfo()
				=> new TabularDataRowInfo[]
				{
					new TabularDataRowInfo(Resource.Layout.PromotionsPackageRowConfigurableItem,
										   typeof(OrderDetailRowItemHolder),
										   null)
				};

			/// <summary>
			/// rowInfo is ignored; while the presenter is alive, every row gets an
			/// OrderDetailRowItemHolder bound to it.
			/// </summary>
			public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
			{
				if (_presenterRef.TryGetTarget(out var presenter))
				{
					return new OrderDetailRowItemHolder(rowView, presenter);
				}
				return null;
			}
		}
	}

	[Activity]
	public class OrdersActivity : DocumentsActivity<OrdersFragment>
	{
		/// <summary>
		/// Unlike OrderActivity, no Bundle is created when the base returns null, so the filter
		/// flags are then dropped. The keys are the OrdersViewProxy string constants.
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
