using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Supervisors
{
    /// <summary>
    /// List of the employees under control.
    /// </summary>
    public interface IControlsView : IListView
    {
    }
}
