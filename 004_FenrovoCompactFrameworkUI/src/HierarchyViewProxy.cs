/*
 * Holds hierarchy and selection state in plain properties so presenter code can address an
 * IHierarchyView without a live fragment. HierarchyFragment.UpdateViewProxy fills the selection
 * values of an instance when the view hands over.
 */
using System;

using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI
{
    public class HierarchyViewProxy : ListViewProxy, IHierarchyView
    {
        #region Construction & Destruction

        /// <summary>
        /// The view type is passed to ListViewProxy unchanged.
        /// </summary>
        public HierarchyViewProxy(Type viewType) : base(viewType) { }

        #endregion

        #region State persistence keys

        /// <summary>
        /// Each key equals the property name, matching the Bundle keys
        /// HierarchyFragment.InitializeFromArguments reads, so arguments built with these constants
        /// are read back by the fragment.
        /// </summary>
        public const string IncludeAllItemKey = nameof(IncludeAllItem);
        public const string SelectedEntryIDKey = nameof(SelectedEntryID);
        public const string AllSelectionEntryIDsKey = nameof(AllSelectionEntryIDs);
        public const string SelectionParentIDsKey = nameof(SelectionParentIDs);
        public const string SelectionTextKey = nameof(SelectionText);
        public const string AllowAddNewKey = nameof(AllowAddNew);

        #endregion

        #region IHierarchyView implementation

        public Presentation.HierarchyInfo HierarchyInfo { get; set; }
        /// <summary>
        /// Explicit no-op: the proxy has no rows, so a level configuration has nothing to apply to.
        /// </summary>
        void IHierarchyView.ConfigureHierarchyEntries(Presentation.HierarchyLevel level) { }

        #endregion

        #region ISelectionView implementation

        public bool IncludeAllItem { get; set; }
        public int? SelectedEntryID { get; set; }
        public int[] AllSelectionEntryIDs { get; set; }
        public int[] SelectionParentIDs { get; set; }
        public string SelectionText { get; set; }
        public bool AllowAddNew { get; set; }

        #endregion
    }
}
