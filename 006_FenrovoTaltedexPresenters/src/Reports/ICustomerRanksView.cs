using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    /// <summary>
    /// List of the customer ranks.
    /// </summary>
    public interface ICustomerRanksView : IListView
    {
    }
}
