/*
 * Stands in for the order proposals screen before OrderProposalsActivity shows it. It carries the
 * customer, depot and proposal settings used to open that screen, and it receives the proposals
 * selected there from the fragment's UpdateViewProxy.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	public class OrderProposalsViewProxy : TabListViewProxy, IOrderProposalsView
	{
		/// <summary>
		/// Each key equals its property's name, matching the nameof lookups in
		/// OrderProposalsFragment.InitializeFromArguments.
		/// </summary>
		public const string CustomerIDKey = nameof(CustomerID);
		public const string DepotIDKey = nameof(DepotID);
		public const string DisplayOrderReplaceMessageKey = nameof(DisplayOrderReplaceMessage);

		public List<OrderProposalType> AvailableProposalTypes { get; set; }
		public int CustomerID { get; set; }
		public int DepotID { get; set; }
		public bool DisplayOrderReplaceMessage { get; set; }

		/// <summary>
		/// Fixed to None (no particular type) because the proxy has no selected tab.
		/// </summary>
		public OrderProposalType ProposalType => OrderProposalType.None;
		public IList<OrderProposalRowItem> SelectedProposals { get; internal set; }

		public OrderProposalsViewProxy() : base(typeof(OrderProposalsActivity)) { }
	}
}
