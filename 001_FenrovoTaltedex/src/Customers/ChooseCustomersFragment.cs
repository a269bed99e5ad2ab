/*
 * Shows a tabbed, checkable customer list whose categories sit in a bottom navigation bar and
 * whose tabs are planning days. The presenter fills the bar through AddCustomerCategories and the
 * tabs through AddDays, and reads the user's choice back through SelectedCustomerCategory and
 * SelectedDay. When a row is tapped, the presenter validates the selection and the fragment then
 * refreshes the selection text. Switching category shows or hides the day tabs and reloads the
 * list. InitializeWidgets must run before AddCustomerCategories, because that method uses the
 * navigation view.
 */
using Android.Support.Design.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model;
using Android.OS;
using Android.Views;

namespace Fenrovo.Taltedex.Customers
{
    public class ChooseCustomersFragment : TabListFragment<ChooseCustomersPresenter>, IChooseCustomersView
    {
        /// <summary>
        /// Menu item id of the current category. SelectedCustomerCategory uses it as the key into
        /// _categories, and OnSaveInstanceState falls back to it once the navigation view is gone.
        /// </summary>
        int _selectedItemId;
        BottomNavigationView _navCategories;
        /// <summary>
        /// Maps each menu item id (the category's hash code) to its category; its values are what
        /// gets saved in instance state.
        /// </summary>
        readonly IDictionary<int, TabInfo> _categories = new Dictionary<int, TabInfo>();

        /// <summary>
        /// Bundle keys; the last three match the literal keys that ChooseCustomersActivity writes.
        /// </summary>
        internal const string SelectedDayKey = "SelectedDay";
        internal const string CurrentEmployeeKey = "CurrentEmployee";
        internal const string PlanningDayKey = "PlanningDay";
        internal const string ExcludedCustomerIDKey = "ExcludedCustomerID";

        public ChooseCustomersFragment()
        {
            CloseButtonDefaultViewResult = ViewResult.Cancel;
        }

        protected override int FragmentLayoutId
        {
            get { return Resource.Layout.ChooseCustomersFragment; }
        }

        /// <summary>
        /// SelectionMode falls back to 0 when the key is missing. ExcludedCustomerID checks
        /// ContainsKey first, because GetInt would return 0 for a missing key.
        /// </summary>
        protected override void InitializeFromArguments (Bundle args)
        {
            SelectionMode = (SelectionMode)args.GetInt ("SelectionMode", 0);
            CurrentEmployee = JsonHelper.DeserializeCustomObject<IEmployeeInfoBO> (args.GetString (CurrentEmployeeKey));
            PlanningDay = JsonHelper.DeserializeObject<DayInfo> (args.GetString (PlanningDayKey));
            ExcludedCustomerID = args.ContainsKey (ExcludedCustomerIDKey) ? (int?)args.GetInt (ExcludedCustomerIDKey) : null;
        }

        protected override void InitializeWidgets (View view)
        {
            base.InitializeWidgets (view);
            ListView.RowSelected += OnListViewRowSelected;
            TabLayout.TabMode = TabLayout.ModeFixed;
            TabLayout.TabGravity = TabLayout.GravityFill;
            _navCategories = view.FindViewById<BottomNavigationView>(Resource.Id.bottom_navigation);
            _navCategories.NavigationItemSelected += _navCategories_NavigationItemSelected;
        }

        /// <summary>
        /// On first configuration only, shows the text for zero selected customers before the base
        /// configuration runs.
        /// </summary>
        protected override void OnConfigureView ()
        {
            if (!IsConfigured)
            {
                UpdateSelectionText(0, false);
            }
            base.OnConfigureView ();
        }

        /// <summary>
        /// There is one row layout, so every row is drawn by CustomerInfoRowItemHolder.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo ()
        {
            return new[] {
                new TabularDataRowInfo (Resource.Layout.DataListCheckedIconMultiTextInfoRow, typeof(CustomerInfoRowItemHolder),
                    objectView => new CustomerInfoRowItemHolder (objectView))
            };
        }

        /// <summary>
        /// Detaches both handlers, then disposes the navigation view and sets the field to null.
        /// Later code must therefore null-check _navCategories.
        /// </summary>
        public override void OnDestroyView ()
        {
            ListView.RowSelected -= OnListViewRowSelected;
            if (_navCategories != null)
            {
                _navCategories.NavigationItemSelected -= _navCategories_NavigationItemSelected;
                DisposeHelper.DisposeAndNullify(ref _navCategories);
            }

            base.OnDestroyView ();
        }

        /// <summary>
        /// Saves only when categories exist. The selected id comes from the live navigation view,
        /// or from _selectedItemId if the view has already been released.
        /// </summary>
        public override void OnSaveInstanceState (Bundle outState)
        {
            base.OnSaveInstanceState (outState);
            if (_categories.Count > 0)
            {
                outState.PutString ("_categories", JsonHelper.SerializeList<TabInfo> (_categories.Values.ToList()));
                outState.PutInt("SelectedItemId", _navCategories?.SelectedItemId ?? _selectedItemId);
            }
        }

        /// <summary>
        /// Rebuilds the menu from the saved categories and then reselects the saved item; a missing
        /// id gives 0.
        /// </summary>
        protected override void OnRestoreInstanceState (Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState (savedInstanceState);
            string stData = savedInstanceState.GetString ("_categories");
            if (!string.IsNullOrEmpty (stData))
            {
                AddCustomerCategories (JsonHelper.DeserializeList<TabInfo> (stData));
                _navCategories.SelectedItemId = savedInstanceState.GetInt ("SelectedItemId", 0);
            }
        }

        /// <summary>
        /// After awaiting validation, it shows the presenter's current selected count. The count is
        /// refreshed even when no row item was found.
        /// </summary>
        async void OnListViewRowSelected(object sender, RowSelectedEventArgs e)
        {
            var customerInfo = GetRowItem<CustomerInfoRowItem>(e.RowIndex);
            if (customerInfo != null)
            {
                await Presenter.ValidateCustomerSelectionAsync(customerInfo);
            }
            UpdateSelectionText(Presenter.SelectedCustomerIDs.Count);
        }

        /// <summary>
        /// Does nothing when the current item is tapped again. A category whose Tag converts to 0
        /// shows the day tabs; for example, Tag 0 shows them and Tag 1 hides them. _selectedItemId
        /// is set before the reload, so SelectedCustomerCategory already returns the new category.
        /// If the tabs become visible with no tab selected, the first tab is selected instead of
        /// reloading directly. Otherwise the list reloads after the animation delay.
        /// </summary>
        async void _navCategories_NavigationItemSelected(object sender, BottomNavigationView.NavigationItemSelectedEventArgs e)
        {
            if (_navCategories.SelectedItemId != e.Item.ItemId)
            {
                var category = _categories[e.Item.ItemId];
                bool visible = (category != null && Convert.ToInt32(category.Tag) == 0);
                SetTabsVisible( visible );
                _selectedItemId = e.Item.ItemId;
                if (visible && GetSelectedTab()==null)
                {
                    SelectTab(0);
                }
                else
                {
                    await UIHelper.AnimationDuration();
                    await Presenter.LoadListDataAsync();
                }
            }
        }

        /// <summary>
        /// Clears the map and the menu first, so each call replaces the categories. A category's
        /// hash code is its menu id and its index is its menu order. Two categories with equal hash
        /// codes make Dictionary.Add throw.
        /// </summary>
        public void AddCustomerCategories(IList<TabInfo> categories)
        {
            _categories.Clear();
            _navCategories.Menu.Clear();

            for (int i = 0; i < categories.Count; i++)
            {
                TabInfo navItem = categories[i];
                int id = navItem.GetHashCode();
                _categories.Add(id, navItem);
                var menuItem = _navCategories.Menu.Add(1, id, i, navItem.Title);
                if (!string.IsNullOrEmpty(navItem.ImageName))
                {
                    menuItem.SetIcon(ResourceHelper.GetDrawableID(navItem.ImageName, Activity, true));
                }
            }
            // Takes the selection after the rebuild as the current category.
            _selectedItemId = _navCategories.SelectedItemId;

            // With no planning day, the day tabs stay hidden and the bar stays as built.
            if (PlanningDay == null)
            {
                SetTabsVisible(false);
                return;
            }

            // With a single category, the bar is hidden. The tabs are shown, and the first one
            // activated, only if its Tag converts to 0.
            if (categories.Count == 1)
            {
                var category = categories[0];
                var visible = (category != null && Convert.ToInt32(category.Tag) == 0);
                SetTabsVisible(visible);
                if (visible)
                    ActivateTab(0);
                _navCategories.SetVisible(false);
            }
        }

        /// <summary>
        /// The tab title depends on the device. For "Monday" it is "M" on a phone, "Monday" on a
        /// large screen and "Mon" otherwise; names shorter than three letters make Substring throw
        /// on the last branch. Each tab's Tag holds its DayInfo for SelectedDay. The tabs start
        /// hidden until a category shows them.
        /// </summary>
        public void AddDays (IList<DayInfo> days)
        {
            foreach (var day in days)
            {
                string title = IsRunningOnPhone ? day.Name.Substring(0, 1) : Device.Current.HasLargeScreen ? day.Name : day.Name.Substring(0, 3);
                var item = new TabInfo(day.DayOfWeek.ToString(), title, null, -1) { Tag = day, };
                AddTab(item);
            }
            SetTabsVisible(false);
        }

        public TabInfo SelectedCustomerCategory
        {
            // Throws KeyNotFoundException when _selectedItemId is not a key of _categories, for
            // example before any categories are added.
            get { return _categories[_selectedItemId]; }
        }

        public DayInfo SelectedDay {
            // Null when no tab is selected or the tab's Tag is not a DayInfo.
            get { return GetSelectedTab()?.Tag as DayInfo; }
        }

        public IEmployeeInfoBO CurrentEmployee { get; set; }
        public DayInfo PlanningDay { get; set; }
        public int? ExcludedCustomerID { get; set; }
    }
}
