using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Activities
{
    /// <summary>
    /// List of the other activities.
    /// </summary>
    public interface IOtherActivitiesView : IListView
    {
    }
}
