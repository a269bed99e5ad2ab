/*
 * Keeps a list of TabInfo entries index-aligned with the tabs of a TabLayout found on the
 * activity, so a tab's position in the layout is also its position in _tabsInfo. The ITabView
 * methods add, remove, rename and select tabs, changing both lists together and then recomputing
 * whether the strip is shown. The tab list, selected index and visibility go into the saved-state
 * bundle and are rebuilt on restore. While _isRestoringTabs is set, visibility updates and
 * selection-driven reloads are skipped. Any other tab selection waits an animation delay and then
 * asks the presenter to reload its list data.
 */
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI
{
    public abstract class TabListFragment<P> : ListFragment<P>, ITabView
        where P : class, IListPresenter
    {
        /// <summary>
        /// Entry i describes tab i of _tabLayout; every mutation below changes both at the same
        /// index, and lookups by name use this list to find the layout position.
        /// </summary>
        private readonly IList<TabInfo> _tabsInfo = new List<TabInfo>();

        private TabLayout _tabLayout;

        /// <summary>
        /// True while tabs are rebuilt or selected from code; unforced UpdateTabsVisibility and the
        /// TabSelected handler both return early while it is set.
        /// </summary>
        private bool _isRestoringTabs;

        [ExcludeFromCodeCoverage]
        protected TabListFragment()
        {
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            _tabLayout = Activity.FindViewById<TabLayout>(Resource.Id.tabLayout);

            _tabLayout.TabMode = TabLayout.ModeScrollable;
            // Detached again in OnDestroyView, so handlers do not pile up when the view is
            // recreated.
            _tabLayout.TabSelected += _tabLayout_TabSelected;
        }

        public override void OnDestroyView()
        {
            if (_tabLayout != null)
            {
                _tabLayout.TabSelected -= _tabLayout_TabSelected;
                // After this _tabLayout is null, which OnSaveInstanceState checks before reading
                // from it.
                DisposeHelper.DisposeAndNullify(ref _tabLayout);
            }

            base.OnDestroyView();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Saved only while _tabLayout is set, as it is released with the view; a missing key
            // restores as hidden.
            if (_tabLayout != null)
            {
                outState.PutBoolean("TabLayoutVisible", _tabLayout.Visibility == ViewStates.Visible);
            }
            // Tab entries are saved even without a layout, but the selected index only with one;
            // restore reads a missing index as -1 and then selects nothing.
            if (_tabsInfo.Count > 0)
            {
                outState.PutString(nameof(_tabsInfo), _tabsInfo.SerializeList());

                if (_tabLayout != null)
                {
                    outState.PutInt("SelectedTabIndex", _tabLayout.SelectedTabPosition);
                }
            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            _tabLayout.Visibility = savedInstanceState.GetBoolean("TabLayoutVisible") ? ViewStates.Visible : ViewStates.Gone;

            var tabsInfo = savedInstanceState.GetString(nameof(_tabsInfo));
            if (!string.IsNullOrEmpty(tabsInfo))
            {
                _isRestoringTabs = true;

                // Cleared so restored tabs are not appended to any added before restore; the
                // TabLayout is cleared too so both stay index-aligned.
                _tabsInfo.Clear();
                _tabLayout.RemoveAllTabs();
                foreach (var tabInfo in tabsInfo.DeserializeList<TabInfo>())
                {
                    AddTab(tabInfo);
                }

                var selectedTabIndex = savedInstanceState.GetInt("SelectedTabIndex", -1);
                if (selectedTabIndex != -1)
                {
                    // Runs while _isRestoringTabs is still true, so a TabSelected raised by this
                    // selection returns without reloading data.
                    SelectTab(selectedTabIndex);
                }

                // Visibility is not recomputed here; it keeps the value read from the bundle
                // above, since each AddTab skipped its update.
                _isRestoringTabs = false;
            }
        }

        #region ITabView implementation

        public void AddTab(TabInfo tabInfo)
        {
            Guard.ArgumentNull(tabInfo, nameof(tabInfo));

            // An Index outside 0..Count appends: with 3 tabs, Index -1 or 5 lands at position 3,
            // while Index 1 inserts before the current second tab and shifts later tabs up.
            int index = tabInfo.Index;
            if (index < 0 || index > _tabsInfo.Count)
            {
                _tabsInfo.Add(tabInfo);
                index = _tabsInfo.Count - 1;
            }
            else
            {
                _tabsInfo.Insert(index, tabInfo);
            }

            TabLayout.Tab tab = _tabLayout.NewTab().SetText(tabInfo.Title);

            // Added unselected, and only the title is applied; icons are set only by UpdateTab.
            _tabLayout.AddTab(tab, index, false);

            UpdateTabsVisibility();
        }

        public void RemoveTab(string tabName)
        {
            Guard.ArgumentNullOrEmpty(tabName, nameof(tabName));

            // Only the first entry with a matching Name is removed from both lists; later
            // duplicates stay.
            var tabInfo = _tabsInfo.FirstOrDefault(x => x.Name == tabName);
            if (tabInfo != null)
            {
                var index = _tabsInfo.IndexOf(tabInfo);

                _tabsInfo.RemoveAt(index);
                _tabLayout.RemoveTabAt(index);

                UpdateTabsVisibility();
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

            UpdateTabsVisibility();
        }

        public void UpdateTab(TabInfo tabInfo)
        {
            Guard.ArgumentNull(tabInfo, nameof(tabInfo));

            // Matched by Name; the stored entry is replaced whole, but an empty ImageName leaves
            // the tab's current icon in place.
            var info = _tabsInfo.FirstOrDefault(x => x.Name == tabInfo.Name);
            if (info != null)
            {
                var index = _tabsInfo.IndexOf(info);

                TabLayout.Tab tab = _tabLayout.GetTabAt(index);
                tab.SetText(tabInfo.Title);

                if (!string.IsNullOrEmpty(tabInfo.ImageName))
                {
                    tab.SetIcon(ImageHelper.GetDrawable(Context, tabInfo.ImageName));
                }

                _tabsInfo[index] = tabInfo;
            }
        }

        public void SelectTab(string tabName)
        {
            var tabInfo = _tabsInfo.FirstOrDefault(x => x.Name == tabName);
            if (tabInfo != null)
            {
                var index = _tabsInfo.IndexOf(tabInfo);
                SelectTab(index);
            }
        }

        /// <summary>
        /// The index must be within the current tab count.
        /// </summary>
        public void SelectTab(int index)
        {
            var tab = _tabLayout.GetTabAt(index);
            tab.Select();
        }

        public TabInfo GetSelectedTab()
        {
            // SelectedTabPosition is -1 when no tab is selected; both bounds give null instead of
            // indexing _tabsInfo.
            if (_tabLayout.SelectedTabPosition < 0 || _tabLayout.SelectedTabPosition >= _tabsInfo.Count)
            {
                return null;
            }

            return _tabsInfo[_tabLayout.SelectedTabPosition];
        }

        #endregion

        public bool ShowSingleTab { get; set; }

        public TabLayout TabLayout => _tabLayout;

        /// <summary>
        /// Hiding is unconditional; showing forces a recompute that ignores IsConfigured and
        /// restore state, so the strip still stays hidden when ShouldHideTabs is true.
        /// </summary>
        public void SetTabsVisible(bool visible)
        {
            if (!visible)
            {
                _tabLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                UpdateTabsVisibility(true);
            }
        }

        private void UpdateTabsVisibility(bool force = false)
        {
            // Unforced calls wait until the fragment is configured and no restore is running.
            if (!force && (!IsConfigured || _isRestoringTabs))
            {
                return;
            }

            _tabLayout.Visibility = ShouldHideTabs ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Selects a tab without reaching HandleTabSelectedAsync by setting _isRestoringTabs for
        /// the call; the previous value is put back, so a call made during a restore leaves it
        /// true.
        /// </summary>
        protected void ActivateTab(int index)
        {
            var isRestoringTabs = _isRestoringTabs;
            try
            {
                _isRestoringTabs = true;

                SelectTab(index);
            }
            finally
            {
                _isRestoringTabs = isRestoringTabs;
            }
        }

        /// <summary>
        /// One tab with ShowSingleTab false hides the strip; one tab with it true, or two or more
        /// tabs, shows it.
        /// </summary>
        protected virtual bool ShouldHideTabs => _tabsInfo.Count == 0 || (_tabsInfo.Count == 1 && !ShowSingleTab);

        /// <summary>
        /// An event handler, so it is async void; exceptions from the awaited calls are not caught
        /// here.
        /// </summary>
        private async void _tabLayout_TabSelected(object sender, TabLayout.TabSelectedEventArgs e)
        {
            Log.Debug($"_tabLayout_TabSelected: pos={e.Tab.Position}");

            if (!IsConfigured || _isRestoringTabs)
            {
                return;
            }

            await UIHelper.AnimationDuration();
            await HandleTabSelectedAsync();
        }

        /// <summary>
        /// Overridable selection response; the default reloads the presenter's list data.
        /// </summary>
        protected virtual async Task HandleTabSelectedAsync()
        {
            await Presenter.LoadListDataAsync();
        }
    }
}
