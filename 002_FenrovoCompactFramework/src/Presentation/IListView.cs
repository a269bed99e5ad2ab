/*
 * A bindable list view. It binds to an IBindingListView, loads items between BeginLoadItems and
 * EndLoadItems, and tracks an active item it can scroll into view. It also has a search bar whose
 * mode, hint, text and visibility can be set.
 */
using System.ComponentModel;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IListView : IPresentationView, ISelectionView, ISortingView, IFiltersView {

        bool DelayLoad { get; set; }

        void SetDataBinding(IBindingListView dataSource);
        void ResetDataBinding();

        void BeginLoadItems();
        void EndLoadItems(long expectedCount);

        void UpdateLoadingIndicator(bool visible);
        void UpdateFooter(string text);

        object GetActiveItem();
        void SetActiveItem(object item);
        void EnsureVisible(object item);

        /// <summary>
        /// SearchMode is a flags enum, so the combined value Simple | Advanced, which is 3, can be
        /// passed.
        /// </summary>
        void SetSearchMode(SearchMode searchMode, string hint = null);
        void SetSearchHint(string hint);
        /// <summary>
        /// applyFilter is false when it is left out.
        /// </summary>
        void SetSearchText(string text, bool applyFilter = false);
        void SetSearchBarVisible(bool visible);

        string SearchBarText { get; }
    }
}
