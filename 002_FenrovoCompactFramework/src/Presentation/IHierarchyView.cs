/*
 * A list view over hierarchy entries that can also select, sort and filter.
 * ConfigureHierarchyEntries sets it up for a given HierarchyLevel. The other properties hold the
 * selection as a nullable single ID, arrays of IDs, and text.
 */
namespace Fenrovo.CompactFramework.Presentation {

    public interface IHierarchyView : IListView, ISelectionView, ISortingView, IFiltersView {

        HierarchyInfo HierarchyInfo { get; set; }

        void ConfigureHierarchyEntries(HierarchyLevel level);

        bool IncludeAllItem { get; set; }

        int? SelectedEntryID { get; set; }
        int[] AllSelectionEntryIDs { get; set; }
        string SelectionText { get; set; }
        bool AllowAddNew { get; set; }

        int[] SelectionParentIDs { get; set; }

    }

}
