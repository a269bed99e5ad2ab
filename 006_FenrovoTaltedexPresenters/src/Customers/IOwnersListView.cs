using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    /// <summary>
    /// List of the owners to choose from.
    /// </summary>
    public interface IOwnersListView : IListView
    {
    }
}
