/*
 * Wraps an Android SearchView, used as a collapsible menu action view, and passes typed text on to
 * an ISortFilterApplier after a pause. Each text change cancels any pending callback and reposts
 * it SearchDelay milliseconds later on the main looper, so only the last edit in a burst applies a
 * filter; clearing the text applies at once. A filter runs only when the text differs from the
 * last submitted value. The applier is held weakly. Expanded state, hint, text and focus
 * round-trip through a Bundle, and ConfigureMenuItem attaches the view to a menu item and
 * re-expands it when needed.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Fenrovo.CompactFramework.Utils.Extensions;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class SearchBar : Java.Lang.Object, IMenuItemOnActionExpandListener
    {
        /// <summary>
        /// Debounce delay in milliseconds; it is static, so it applies to every instance.
        /// </summary>
        public static int SearchDelay = 1000;

        private SearchView _searchView;
        /// <summary>
        /// Once the applier is collected, TryGetTarget fails and filtering silently stops.
        /// </summary>
        private readonly WeakReference<ISortFilterApplier> _filterApplierRef;
        private IMenuItem _menuItem;
        private Handler _searchHandler;
        /// <summary>
        /// Latest text seen; it is compared with _lastSubmittedSearchText so that unchanged text is
        /// not filtered twice.
        /// </summary>
        private string _searchText;
        private string _lastSubmittedSearchText;

        public SearchBar(Android.Content.Context context, ISortFilterApplier filterApplier)
        {
            _filterApplierRef = new WeakReference<ISortFilterApplier>(filterApplier);
            _searchText = _lastSubmittedSearchText = String.Empty;
            _searchView = new SearchView(context) { Focusable = false };
            _searchView.QueryTextChange += _searchView_QueryTextChange;
            // Bound to the main looper so delayed filter callbacks run on the UI thread.
            _searchHandler = new Handler(context.MainLooper);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_searchView != null)
                {
                    _searchView.QueryTextChange -= _searchView_QueryTextChange;
                    DisposeHelper.DisposeAndNullify(ref _searchView);
                }

                if (_searchHandler != null)
                {
                    // Drops a pending delayed filter so it cannot run after the view is gone.
                    _searchHandler.RemoveCallbacks(ApplyFilter);
                    DisposeHelper.DisposeAndNullify(ref _searchHandler);
                }
            }

            base.Dispose(disposing);
        }

        public void ConfigureMenuItem(IMenuItem menuItem)
        {
            try
            {
                // Makes the QueryTextChange handler ignore the programmatic Text assignment below;
                // the finally block resets the flag even if a menu call throws.
                IsConfiguring = true;

                menuItem.SetShowAsAction(ShowAsAction.Always | ShowAsAction.CollapseActionView);
                menuItem.SetActionView(_searchView);
                menuItem.SetOnActionExpandListener(this);
                // Replays a prior expansion, for example one from RestoreState, on the new menu
                // item and writes the stored text back into the view.
                if (IsExpanded)
                {
                    menuItem.ExpandActionView();
                    Text = _searchText;
                    _searchView.ClearFocus();
                }

                _menuItem = menuItem;
            }
            finally
            {
                IsConfiguring = false;
            }
        }

        public void Expand()
        {
            // Before ConfigureMenuItem runs, _menuItem is null; IsExpanded is still set, so
            // configuring later expands the item.
            _menuItem?.ExpandActionView();
            _searchView.RequestFocus();
            IsExpanded = true;
        }

        public void Collapse()
        {
            _menuItem?.CollapseActionView();
            _searchView.ClearFocus();
            IsExpanded = false;
        }

        public KeyboardHandler KeyboardHandler { get; set; }

        public string Hint
        {
            get => _searchView.QueryHint;
            set => _searchView.QueryHint = value;
        }

        public string Text
        {
            get => _searchView.Query;
            set
            {
                // The comparison skips a needless SetQuery; passing false sets the text without
                // submitting the query.
                if (Text != value)
                {
                    _searchView.SetQuery(value, false);
                }
            }
        }

        public Boolean IsExpanded { get; set; }

        public Boolean IsConfiguring { get; set; }

        #region State management

        public void SaveState(Bundle outState)
        {
            outState.PutBoolean("_searchBarIsExpanded", IsExpanded);
            outState.PutString("_searchBarHint", Hint);
            outState.PutString("_searchBarText", Text);
            outState.PutBoolean("_searchBarHasFocus", _searchView.HasFocus);
        }

        public void RestoreState(Bundle savedState)
        {
            // The defaults cover keys that are missing from the bundle.
            IsExpanded = savedState.GetBoolean("_searchBarIsExpanded", false);
            Hint = savedState.GetString("_searchBarHint", String.Empty);
            Text = savedState.GetString("_searchBarText", String.Empty);

            // Aligning both fields with the restored text means a delayed filter callback sees no
            // difference and applies nothing.
            _searchText = Text;
            _lastSubmittedSearchText = _searchText;

            if (savedState.GetBoolean("_searchBarHasFocus", false))
            {
                // Focus is requested 200 ms later through the view's own message queue.
                _searchView.PostDelayed(() => { _searchView.RequestFocus(); }, 200);
            }
        }

        #endregion

        #region Actions

        private async Task TryApplyFilterAsync(Boolean force)
        {
            // The submitted text is recorded before awaiting, so a second call made during the
            // await sees the text as already applied.
            if ((force || _searchText != _lastSubmittedSearchText) && _filterApplierRef.TryGetTarget(out ISortFilterApplier applier))
            {
                _lastSubmittedSearchText = _searchText;
                await applier.ApplyFilterAsync();
            }
        }

        private void ApplyFilter()
        {
            // Handler callbacks return void, so this wrapper starts the async filter without
            // awaiting it.
            TryApplyFilterAsync(false).Forget();
        }

        private async void _searchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            if (IsConfiguring)
            {
                return;
            }

            _searchText = e.NewText;
            // Cancels the pending filter before any new one is scheduled. For example, if "a" and
            // then "ab" are typed within a second, the filter runs once for "ab", SearchDelay
            // after the second keystroke.
            _searchHandler.RemoveCallbacks(ApplyFilter);
            // Empty text skips the delay, so clearing the search restores results immediately.
            if (String.IsNullOrEmpty(_searchText))
            {
                await TryApplyFilterAsync(false);
            }
            else
            {
                _searchHandler.PostDelayed(ApplyFilter, SearchDelay);
            }
        }

        #endregion

        #region IMenuItemOnActionExpandListener implementations

        /// <summary>
        /// Returning true lets the menu item collapse; the keyboard is hidden along with it.
        /// </summary>
        Boolean IMenuItemOnActionExpandListener.OnMenuItemActionCollapse(IMenuItem item)
        {
            IsExpanded = false;
            KeyboardHandler?.SetKeyboardVisible(false);

            return true;
        }

        /// <summary>
        /// Returning true lets the menu item expand; the keyboard is shown along with it.
        /// </summary>
        Boolean IMenuItemOnActionExpandListener.OnMenuItemActionExpand(IMenuItem item)
        {
            IsExpanded = true;
            KeyboardHandler?.SetKeyboardVisible(true);

            return true;
        }

        #endregion

        /// <summary>
        /// Walks the parent chain upward and returns the nearest SearchView ancestor, or null if
        /// there is none.
        /// </summary>
        internal static SearchView GetSearchView(SearchView.SearchAutoComplete searchEdit)
        {
            SearchView searchView = null;

            // step up from search edit control to search view, as it is the only one having reference
            for (IViewParent parent = searchEdit.Parent; parent != null; parent = parent.Parent)
            {
                searchView = parent as SearchView;
                if (searchView != null)
                {
                    break;
                }
            }

            return searchView;
        }
    }
}
