/*
 * Base fragment that shows a set of tabs in the activity's TabLayout and stacks one content view
 * per tab in a FrameLayout, showing only the selected tab's view. _tabsInfo, the TabLayout and the
 * _tabViewIds keys all share tab positions, so insertions and removals shift the view-id map to
 * keep it aligned. Subclasses supply each tab's content through GetTabView and finish rendering in
 * HandleTabSelectedAsync once a tab is selected. Saving serializes the tab list, the id map and
 * the selected position. During restore, _isRestoringTabs holds back visibility updates and
 * selection handling until all tabs have been rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI
{
    public abstract class TabFragment<P> : BaseFragment<P>, ITabView
        where P : class, IViewPresenter
    {
        #region Fields

        /// <summary>
        /// Tab descriptors in display order; a tab's position here equals its position in the
        /// TabLayout.
        /// </summary>
        private readonly IList<TabInfo> _tabsInfo = new List<TabInfo>();

        private TabLayout _tabLayout;
        private FrameLayout _contentFrame;
        /// <summary>
        /// Maps tab index to the view id in _contentFrame; keys shift as tabs are inserted or
        /// removed so they follow the live position.
        /// </summary>
        private Dictionary<int, int> _tabViewIds = new Dictionary<int, int>();
        /// <summary>
        /// True while OnRestoreInstanceState rebuilds the tabs; it blocks unforced
        /// UpdateTabsVisibility calls and the TabSelected handler.
        /// </summary>
        private bool _isRestoringTabs;

        #endregion

        #region BaseFragment Members

        protected override int FragmentLayoutId => Resource.Layout.TabFragment;

        protected override void InitializeWidgets(View view)
        {
            _contentFrame = view.FindViewById<FrameLayout>(Resource.Id.contentFrame);

            // Found on the activity rather than in this fragment's view, which is why
            // OnDestroyView detaches from it again.
            _tabLayout = Activity.FindViewById<TabLayout>(Resource.Id.tabLayout);
            _tabLayout.TabMode = TabLayout.ModeScrollable;
            _tabLayout.TabSelected += _tabLayout_TabSelected;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Unhooks the handler before disposing the reference, so the activity's TabLayout no
            // longer calls into this fragment.
            if (_tabLayout != null)
            {
                _tabLayout.TabSelected -= _tabLayout_TabSelected;
                DisposeHelper.DisposeAndNullify(ref _tabLayout);
            }
        }

        protected override void OnConfigureView()
        {
            base.OnConfigureView();
            // Forced so the visibility rule applies whatever the state of IsConfigured and
            // _isRestoringTabs.
            UpdateTabsVisibility(force: true);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Nothing is saved when there are no tabs, so a later restore leaves the current tabs
            // as they are. The selected index is -1 when the TabLayout is gone.
            if (_tabsInfo.Count > 0)
            {
                outState.PutString("_tabsInfo", _tabsInfo.SerializeList());
                outState.PutString("_tabViewIds", _tabViewIds.SerializeDictionary());
                outState.PutInt("SelectedTabIndex", _tabLayout?.SelectedTabPosition ?? -1);
            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            string tabsInfoStr = savedInstanceState.GetString("_tabsInfo", null);
            if (!string.IsNullOrEmpty(tabsInfoStr))
            {
                _isRestoringTabs = true;
                // The saved id map is loaded before the tabs are re-added; each AddTab then
                // overwrites the entry at its index with the id of a freshly created view.
                _tabViewIds = savedInstanceState.GetString("_tabViewIds").DeserializeDictionary<int, int>();
                _tabsInfo.Clear();
                _tabLayout.RemoveAllTabs();
                foreach (TabInfo tabInfo in tabsInfoStr.DeserializeList<TabInfo>())
                {
                    AddTab(tabInfo);
                }

                int selectedTabIndex = savedInstanceState.GetInt("SelectedTabIndex", -1);
                if (selectedTabIndex != -1)
                {
                    // Runs while restoring is still flagged, so the TabSelected handler ignores
                    // this selection.
                    SelectTab(selectedTabIndex);
                }

                _isRestoringTabs = false;
                UpdateTabsVisibility(force: false);

                // The selected view is made visible directly because the handler skipped it;
                // HandleTabSelectedAsync is not called on this path.
                if (selectedTabIndex != -1 && _tabViewIds.TryGetValue(selectedTabIndex, out int id))
                {//To populate view once restoring is finished
                    View tabView = _contentFrame.FindViewById(id);
                    if (tabView != null)
                    {
                        tabView.Visibility = ViewStates.Visible;
                    }
                }
            }
        }

        #endregion

        #region ITabsView Members

        /// <summary>
        /// Adds new tab <b>with</b> content
        /// </summary>
        public void AddTab(TabInfo tabInfo)
        {
            Guard.ArgumentNull(tabInfo, nameof(tabInfo));

            int index = tabInfo.Index;
            // An out-of-range index, such as -1, appends; an index inside the list inserts after
            // first shifting the view ids at and after it up by one. Example: with 3 tabs, Index 1
            // moves ids 1 and 2 to keys 2 and 3, while Index 3 or 7 adds at position 3 with no
            // shift.
            if (index < 0 || index > _tabsInfo.Count)
            {
                _tabsInfo.Add(tabInfo);
                index = _tabsInfo.Count - 1;
            }
            else
            {
                if (index < _tabsInfo.Count)
                {
                    ShiftTabViewIds(index, 1);
                }
                _tabsInfo.Insert(index, tabInfo);
            }

            TabLayout.Tab newTab = _tabLayout.NewTab().SetText(tabInfo.Title);
            // Passing setSelected false means this call does not select the new tab.
            _tabLayout.AddTab(newTab, index, setSelected: false);

            // The real position is written back to the TabInfo, so the view-id key and a later
            // save both use it.
            tabInfo.Index = index;
            AddTabView(tabInfo);
            UpdateTabsVisibility(force: false);
        }

        public void RemoveTab(string tabName)
        {
            Guard.ArgumentNullOrEmpty(tabName, nameof(tabName));

            TabInfo tabToRemove = _tabsInfo.FirstOrDefault(x => x.Name == tabName);
            if (tabToRemove != null)
            {
                // The list and TabLayout share positions, so the same index removes both entries.
                // The content view stays; its _tabViewIds entry is dropped and later keys shift down.
                int index = _tabsInfo.IndexOf(tabToRemove);
                // Runs before the removal with delta -1: the removed index's entry is dropped and
                // higher keys move down by one.
                ShiftTabViewIds(index, -1);
                _tabsInfo.RemoveAt(index);
                _tabLayout.RemoveTabAt(index);
                UpdateTabsVisibility(force: false);
            }
        }

        public bool HasTab(string tabName)
        {
            return _tabsInfo.FirstOrDefault(x => x.Name == tabName) != null;
        }

        public void ClearTabs()
        {
            _tabsInfo.Clear();
            _tabLayout.RemoveAllTabs();
            UpdateTabsVisibility(force: false);
        }

        /// <summary>
        /// Matches by Name and replaces the stored TabInfo at the same position. The icon changes
        /// only when an image name is given, so an empty one keeps the old icon; an unknown name is
        /// ignored.
        /// </summary>
        public void UpdateTab(TabInfo tabInfo)
        {
            Guard.ArgumentNull(tabInfo, nameof(tabInfo));

            TabInfo tabInfoOld = _tabsInfo.FirstOrDefault(x => x.Name == tabInfo.Name);
            if (tabInfoOld != null)
            {
                int index = _tabsInfo.IndexOf(tabInfoOld);
                var tab = _tabLayout.GetTabAt(index);
                tab.SetText(tabInfo.Title);
                if (!string.IsNullOrEmpty(tabInfo.ImageName))
                {
                    tab.SetIcon(Media.ImageHelper.GetDrawable(Context, tabInfo.ImageName));
                }

                _tabsInfo[index] = tabInfo;
            }
        }

        public void SelectTab(string tabName)
        {
            TabInfo tabInfo = _tabsInfo.FirstOrDefault(x => x.Name == tabName);
            if (tabInfo != null)
            {
                SelectTab(_tabsInfo.IndexOf(tabInfo));
            }
        }

        public void SelectTab(int index)
        {
            // An out-of-range index yields no tab and is ignored.
            _tabLayout.GetTabAt(index)?.Select();
        }

        public TabInfo GetSelectedTab()
        {
            // Returns null when nothing is selected (position -1) or when the position has no
            // entry in the list.
            if (_tabLayout.SelectedTabPosition < 0 || _tabLayout.SelectedTabPosition >= _tabsInfo.Count)
            {
                return null;
            }

            return _tabsInfo[_tabLayout.SelectedTabPosition];
        }

        #endregion

        #region Public properties

        /// <summary>
        /// When false, a lone tab hides the TabLayout.
        /// </summary>
        public bool ShowSingleTab { get; set; }

        public TabLayout TabLayout => _tabLayout;

        public FrameLayout ContentFrame => _contentFrame;

        #endregion

        #region Methods

        public void SetTabsVisible(bool visible)
        {
            // Showing goes through the forced visibility rule, so zero tabs, or one tab without
            // ShowSingleTab, stay hidden; hiding is unconditional.
            if (visible)
            {
                UpdateTabsVisibility(force: true);
            }
            else
            {
                _tabLayout.Visibility = ViewStates.Gone;
            }
        }

        private void UpdateTabsVisibility(bool force = false)
        {
            // Unforced calls wait until the view is configured and any restore has finished;
            // OnConfigureView and the end of restore then apply the rule.
            if (!force && (!IsConfigured || _isRestoringTabs))
            {
                return;
            }

            //Hide tabs if they're of no use
            bool allTabsHidden = _tabsInfo.Count == 0 ||
                                    _tabsInfo.Count == 1 && !ShowSingleTab;

            _tabLayout.Visibility = allTabsHidden ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Rebuilds the map with keys at or after index moved by delta. For +1 the entry at index
        /// moves too, freeing its slot; for -1 it is dropped as the removed tab. Example: {0:a,
        /// 1:b, 2:c} with (1, -1) gives {0:a, 1:c}, and with (1, +1) gives {0:a, 2:b, 3:c}.
        /// </summary>
        private void ShiftTabViewIds(int index, int delta)
        {
            var shifted = new Dictionary<int, int>();
            foreach (KeyValuePair<int, int> pair in _tabViewIds)
            {
                if (pair.Key < index)
                {
                    shifted[pair.Key] = pair.Value;
                }
                else if (delta > 0 || pair.Key > index)
                {
                    shifted[pair.Key + delta] = pair.Value;
                }
            }
            _tabViewIds = shifted;
        }

        /// <summary>
        /// When called with a valid ID from the overridden GetTabView(), allows restoring shown tabs
        /// </summary>
        protected void AddTabView(TabInfo tabInfo, bool invisible = true)
        {
            View tabView = GetTabView(tabInfo);
            if (tabView != null)
            {
                // Views start Invisible by default, so only the selected one shows. The view's Id
                // becomes the map value that later FindViewById lookups use, so it needs to be
                // unique within the frame.
                tabView.Visibility = invisible ? ViewStates.Invisible : ViewStates.Visible;
                _contentFrame.AddView(tabView, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
                if (_tabViewIds.ContainsKey(tabInfo.Index))
                {
                    _tabViewIds[tabInfo.Index] = tabView.Id;
                }
                else
                {
                    _tabViewIds.Add(tabInfo.Index, tabView.Id);
                }
            }
        }

        #endregion

        #region Virtual and abstract members

        /// <summary>
        /// Returns the content view for a tab, or null when the tab has none; a null view leaves no
        /// map entry.
        /// </summary>
        protected abstract View GetTabView(TabInfo tabInfo);

        /// <summary>
        /// The default does nothing. It is called after a selection with the shown view, or with
        /// null when the selected tab has no mapped view.
        /// </summary>
        protected virtual Task HandleTabSelectedAsync(View tabView)
        {
            return Task.CompletedTask;
        }

        #endregion

        #region Event handlers

        private async void _tabLayout_TabSelected(object sender, TabLayout.TabSelectedEventArgs e)
        {
            Log.Debug($"_tabLayout_TabSelected: pos={e.Tab.Position}");

            if (IsConfigured && !_isRestoringTabs && _tabLayout != null)
            {
                // Waits one animation duration and then rechecks _tabLayout, since OnDestroyView
                // may have disposed and nulled it during the wait.
                await UIHelper.AnimationDuration();

                if (_tabLayout != null)
                {
                    // Hides every child first, so only the mapped view ends up visible.
                    if (_tabViewIds.TryGetValue(_tabLayout.SelectedTabPosition, out int id))
                    {
                        //Hide the previously shown view
                        for (int i = 0; i < _contentFrame.ChildCount; i++)
                        {
                            _contentFrame.GetChildAt(i).Visibility = ViewStates.Invisible;
                        }

                        //Show the new view
                        View tabView = _contentFrame.FindViewById(id);
                        tabView.Visibility = ViewStates.Visible;

                        //Finish the rendering of the new shown tab
                        await HandleTabSelectedAsync(tabView);
                    }
                    else
                    {
                        await HandleTabSelectedAsync(null);
                    }
                }
            }
        }

        #endregion
    }
}
