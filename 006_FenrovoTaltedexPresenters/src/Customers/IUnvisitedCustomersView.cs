using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    /// <summary>
    /// List of the customers not visited yet.
    /// </summary>
    public interface IUnvisitedCustomersView : IListView
    {
    }
}
