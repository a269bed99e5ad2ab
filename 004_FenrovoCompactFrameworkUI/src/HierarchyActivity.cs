/*
 * Activity base class for hierarchy fragments. It copies a HierarchyViewProxy's settings into the
 * fragment's argument Bundle, using the proxy property names as keys.
 */
using Android.OS;
using Android.Support.V4.App;

namespace Fenrovo.CompactFramework.UI
{
    public abstract class HierarchyActivity<TFragment> : FragmentActivity<TFragment> where TFragment : Fragment, Presentation.IHierarchyView, new()
    {
        #region Methods

        protected sealed override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Any other proxy yields null, so the fragment gets no arguments.
            if (viewProxy is HierarchyViewProxy hierarchyView)
                return CreateHierarchyFragmentArguments(hierarchyView);
            else
                return null;
        }

        protected virtual Bundle CreateHierarchyFragmentArguments(HierarchyViewProxy hierarchyView)
        {
            Bundle arguments = new Bundle();
            arguments.PutBoolean(nameof(HierarchyViewProxy.IncludeAllItem), hierarchyView.IncludeAllItem);
            // Optional values are written only when present, so the fragment can tell an absent
            // value by the missing key.
            if (hierarchyView.SelectedEntryID.HasValue)
            {
                arguments.PutInt(nameof(HierarchyViewProxy.SelectedEntryID), hierarchyView.SelectedEntryID.Value);
            }
            if (hierarchyView.AllSelectionEntryIDs != null)
            {
                arguments.PutIntArray(nameof(HierarchyViewProxy.AllSelectionEntryIDs), hierarchyView.AllSelectionEntryIDs);
            }
            if (hierarchyView.SelectionParentIDs != null)
            {
                arguments.PutIntArray(nameof(HierarchyViewProxy.SelectionParentIDs), hierarchyView.SelectionParentIDs);
            }
            // SelectionText is written even when it is null.
            arguments.PutString(nameof(HierarchyViewProxy.SelectionText), hierarchyView.SelectionText);
            arguments.PutBoolean(nameof(HierarchyViewProxy.AllowAddNew), hierarchyView.AllowAddNew);
            return arguments;
        }
        #endregion
    }
}
