using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    /// <summary>
    /// List of the employee's product stocks.
    /// </summary>
    public interface IStocksView : IListView
    {
    }
}
