using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    /// <summary>
    /// Stock proposal list.
    /// </summary>
    public interface IStockProposalView : IListView
    {
    }
}
