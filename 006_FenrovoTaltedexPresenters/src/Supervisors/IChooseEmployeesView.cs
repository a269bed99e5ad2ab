using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Supervisors
{
    /// <summary>
    /// List of the employees to choose from.
    /// </summary>
    public interface IChooseEmployeesView : IListView
    {
    }
}
