using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Organization
{
    /// <summary>
    /// Hierarchy of the cities.
    /// </summary>
    public interface ICitiesView : IHierarchyView
    {
    }
}
