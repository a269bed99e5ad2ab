/*
 * Tabbed list view proxy for sale proposals that is bound to SaleProposalsActivity through its
 * base constructor. It holds the values a caller sets for the proposals screen: the customer and
 * depot IDs, the proposal types on offer and whether to show the sale replace message. It also
 * exposes the proposals the user selected.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Sales;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Documents;

namespace Fenrovo.Taltedex.Sales
{
  public class SaleProposalsViewProxy : TabListViewProxy, ISaleProposalsView
	{
		public SaleProposalsViewProxy() : base(typeof(SaleProposalsActivity))
		{
		}

    public List<SaleProposalType> AvailableProposalTypes { get; set; }

    public int CustomerID { get; set; }

    public int DepotID { get; set; }

    /// <summary>
    /// The proxy always reports no particular proposal type (None), regardless of AvailableProposalTypes.
    /// </summary>
    public SaleProposalType ProposalType { get { return SaleProposalType.None; } }

    /// <summary>
    /// The setter is internal, so code outside this assembly can read the selected proposals but
    /// cannot replace them.
    /// </summary>
    public IList<SaleProposalRowItem> SelectedProposals { get; internal set; }

    public bool DisplaySaleReplaceMessage { get; set; }

    /// <summary>
    /// Each key string is spelled the same as the property it names.
    /// </summary>
    public const string CustomerIDKey = "CustomerID";
    public const string DepotIDKey = "DepotID";
    public const string DisplaySaleReplaceMessageKey = "DisplaySaleReplaceMessage";
	}
}
