/*
 * Fragment that hosts a navigation drawer whose menu is built from navigation groups, with a
 * content area inflated on demand from a view stub. Groups are kept in a dictionary keyed by each
 * group's hash code. ReloadNavigationView turns them into submenus, using that key as the menu
 * group id and each item's hash code as the item id. OnNavigationItemSelected reverses that
 * mapping to find the item and passes it to the presenter. InitializeWidgets must run before any
 * menu reload, since it finds the drawer and navigation view, and the group list is serialized
 * into saved state and re-added on restore.
 */
using Android.Content.Res;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI
{
    public abstract class SmartPartContainerFragment<P> : BaseFragment<P>, ISmartPartContainerView
        where P : class, ISmartPartContainerPresenter
    {
        /// <summary>
        /// Keyed by NavigationGroup.GetHashCode(); the same key becomes the menu group id, so a
        /// selected menu item can be mapped back to its group.
        /// </summary>
        private readonly Dictionary<int, NavigationGroup> _navigationGroups = new Dictionary<int, NavigationGroup>();
        private DrawerLayout _drawerLayout;
        private NavigationView _navigationView;
        private ViewStub _viewStub;

        protected SmartPartContainerFragment() { }
        /// <summary>
        /// A value of 0 or less means no drawer header is inflated.
        /// </summary>
        protected virtual int DrawerHeaderLayoutId => 0;
        /// <summary>
        /// Subclasses must override this with a positive layout id before calling
        /// InflateContentLayout, which throws otherwise.
        /// </summary>
        protected virtual int ContentLayoutId => 0;
        protected override int FragmentLayoutId => Resource.Layout.SmartPartContainerFragment;
        protected NavigationView NavigationView => _navigationView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            // Assumes the hosting activity derives from BaseActivity, since any other host fails
            // this cast; the home button is turned into the drawer toggle.
            ActionBar actionBar = ((BaseActivity)this.Activity).SupportActionBar;
            actionBar.SetHomeAsUpIndicator(Resource.Drawable.ActionMenu);
            actionBar.SetHomeButtonEnabled(true);
            actionBar.SetDisplayHomeAsUpEnabled(true);
            return view;
        }

        protected override void InitializeWidgets(View view)
        {
            _drawerLayout = view.FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            _viewStub = view.FindViewById<ViewStub>(Resource.Id.stub);
            _navigationView = view.FindViewById<NavigationView>(Resource.Id.navigationView);
            // Clearing the tint list lets menu icons show their own colors instead of a single
            // tint.
            _navigationView.ItemIconTintList = null;
            if (DrawerHeaderLayoutId > 0)
            {
                _navigationView.InflateHeaderView(DrawerHeaderLayoutId);
            }
            // Unsubscribed in OnDestroyView before the navigation view is disposed.
            _navigationView.NavigationItemSelected += OnNavigationItemSelected;
        }

        protected override void OnConfigureView()
        {
            base.OnConfigureView();
            ReloadNavigationView();
        }

        public override void OnDestroyView()
        {
            DisposeHelper.DisposeAndNullify(ref _drawerLayout);
            if (_navigationView != null)
            {
                // The handler is removed before disposal so the event no longer points back at
                // this fragment.
                _navigationView.NavigationItemSelected -= OnNavigationItemSelected;
                DisposeHelper.DisposeAndNullify(ref _navigationView);
            }
            base.OnDestroyView();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home) // hamburger ícon
            {
                // Toggles the drawer at the start edge, and returning true marks the home press as
                // handled so base handling is skipped.
                if (_drawerLayout.IsDrawerOpen(GravityCompat.Start)) 
                    _drawerLayout.CloseDrawers();
                else _drawerLayout.OpenDrawer(GravityCompat.Start); 
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Only the groups are stored; their dictionary keys are recomputed from GetHashCode
            // when they are re-added on restore.
            outState.PutString("_navigationGroups", _navigationGroups.Values.ToList().SerializeList<NavigationGroup>());
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            // A missing entry falls back to an empty string for deserialization. Because refresh
            // is false, the menu is not rebuilt here but on the next ReloadNavigationView.
            var navigationGroups = savedInstanceState.GetString("_navigationGroups", string.Empty).DeserializeList<NavigationGroup>();
            AddNavigationGroups(navigationGroups, false);
        }

        protected TView InflateContentLayout<TView>()
            where TView : View
        {
            if (ContentLayoutId > 0)
            {
                // A ViewStub replaces itself when inflated, so this is meant to run once per
                // created view.
                _viewStub.LayoutResource = ContentLayoutId;
                return (TView)_viewStub.Inflate();
            }
            throw new BugCheckException("ContentLayoutId was not specified!");
        }

        public void AddNavigationGroup(NavigationGroup group, bool refresh = true)
        {
            AddNavigationGroups(new[] { group }, refresh);
        }

        public virtual void AddNavigationGroups(IEnumerable<NavigationGroup> groups, bool refresh = true)
        {
            Guard.ArgumentNull(groups, "groups");

            foreach (var item in groups)
            {
                // A group whose hash code is already a key is skipped, so adding the same group
                // twice neither duplicates the menu nor subscribes its events twice.
                var hash = item.GetHashCode();
                if (_navigationGroups.ContainsKey(hash)) continue;
                RegisterEvents(item);
                _navigationGroups.Add(hash, item);
            }

            if (refresh) ReloadNavigationView();
        }

        public virtual void ClearNavigationGroups(bool refresh = true)
        {
            // Events are detached from every group before the dictionary is emptied, so the
            // removed groups stop notifying this fragment.
            foreach (var group in _navigationGroups.Values)
            {
                UnregisterEvents(group);
            }
            _navigationGroups.Clear();

            if (refresh)
            {
                ReloadNavigationView();
            }
        }

        public IEnumerable<NavigationGroup> GetNavigationGroups()
        {
            return _navigationGroups.Values;
        }

        public NavigationGroup GetNavigationGroup(string groupName)
        {
            // Case-insensitive match under the invariant culture; returns the first match or null.
            return _navigationGroups
                .Values.FirstOrDefault(x => string
                .Compare(x.Name, groupName, System.StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        public NavigationItem GetNavigationItem(string itemName, string groupName = null)
        {
            // With a group name, the search covers only that group and yields null when the group
            // is not found. Without one, groups are searched in dictionary order and the first
            // matching item wins.
            if (!string.IsNullOrEmpty(groupName))
            {
                var group = GetNavigationGroup(groupName);

                if (group is null)
                {
                    return null;
                }

                return group
                    .Items
                    .FirstOrDefault(x => string
                    .Compare(x.Name, itemName, System.StringComparison.InvariantCultureIgnoreCase) == 0);
            }

            return GetNavigationGroups()
                .Select(navigationGroup =>
                {
                    if (navigationGroup is null)
                    {
                        return null;
                    }

                    return navigationGroup
                        .Items
                        .FirstOrDefault(x => string
                        .Compare(x.Name, itemName, System.StringComparison.InvariantCultureIgnoreCase) == 0);
                })
                .Where(navigationItem => navigationItem != null)
                .FirstOrDefault();
        }

        public void Hide()
        {
            // Does nothing once OnDestroyView has released the drawer layout.
            _drawerLayout?.SetVisible(false);
        }

        private void RegisterEvents(NavigationGroup group)
        {
            group.PropertyChanged += OnNavigationGroupPropertyChanged;

            // Only items present in the group at registration time are subscribed.
            foreach (var item in group.Items)
            {
                item.PropertyChanged += OnNavigationItemPropertyChanged;
            }
        }

        private void UnregisterEvents(NavigationGroup group)
        {
            group.PropertyChanged -= OnNavigationGroupPropertyChanged;

            foreach (var item in group.Items)
            {
                item.PropertyChanged -= OnNavigationItemPropertyChanged;
            }
        }

        private void ReloadNavigationView()
        {
            // The menu is rebuilt from scratch on each call, so repeated calls don't add duplicate
            // entries. With at least one group the home button shows and lock mode 0 leaves the
            // drawer unlocked.
            _navigationView.Menu.Clear();
            ((BaseActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(_navigationGroups.Count > 0);

            // lock the drawer closed if no groups
            _drawerLayout.SetDrawerLockMode(_navigationGroups.Count > 0 ? 0 : DrawerLayout.LockModeLockedClosed);

            foreach (var pair in _navigationGroups)
            {
                // Each group becomes a submenu titled with its upper-cased text.
                ISubMenu subMenu = _navigationView
                    .Menu
                    .AddSubMenu(pair.Value.Text.ToUpper());

                // Order restarts at 1 in each group; for example, a group keyed 42 with two items
                // yields menu items (group 42, first item hash, order 1) and (group 42, second
                // item hash, order 2).
                int order = 1;
                foreach (NavigationItem navigationItem in pair.Value.Items)
                {
                    IMenuItem item = subMenu.Add(pair.Key, navigationItem.GetHashCode(), order++, navigationItem.Text);
                    if (!string.IsNullOrEmpty(navigationItem.ImageName))
                    {
                        item.SetIcon(ResourceHelper.GetDrawableID(navigationItem.ImageName, this.Activity, true));
                    }
                    item.SetCheckable(false);
                    item.SetVisible(navigationItem.Visible);
                }
            }
        }

        private void OnNavigationGroupPropertyChanged(object sender, PropertyChangedEventArgs e) { }
        private void OnNavigationItemPropertyChanged(object sender, PropertyChangedEventArgs e) { }
        

        private async void OnNavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            // The item is checked and the drawer is told to close first, and navigation waits for
            // UIHelper.AnimationDuration afterwards.
            e.MenuItem.SetChecked(true);
            _drawerLayout.CloseDrawers(); // close drawer

            await UIHelper.AnimationDuration();

            // GroupId is the dictionary key set in ReloadNavigationView, and a group id missing
            // from the dictionary throws KeyNotFoundException; the item is found by its hash-code
            // item id.
            NavigationItem item = _navigationGroups[e.MenuItem.GroupId].GetNavigationItem(e.MenuItem.ItemId);
            await Presenter.TryNavigateToAsync(item);
        }
    }
}
