/*
 * A list presenter that moves between hierarchy levels and responds when an entry row is selected.
 */
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IHierarchyPresenter : IListPresenter {

        HierarchyLevel CurrentLevel { get; }

        Task SetCurrentHierarchyLevelAsync(HierarchyLevel level);
        Task HandleHierarchyEntrySelection(HierarchyEntryRowItem entryItem);

    }

}
