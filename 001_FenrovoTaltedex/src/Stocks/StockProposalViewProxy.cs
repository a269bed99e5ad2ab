/*
 * A stock proposal view proxy that passes StockProposalActivity's type to its ListViewProxy base
 * and adds no members.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
    public class StockProposalViewProxy : ListViewProxy, IStockProposalView
    {
        public StockProposalViewProxy()
           : base(typeof(StockProposalActivity))
        {
        }
    }
}
