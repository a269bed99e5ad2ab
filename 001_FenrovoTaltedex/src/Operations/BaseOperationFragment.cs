/*
 * An abstract Android tab fragment that shows an operation on two tabs: a header tab and a details
 * tab. The header tab holds a detail form, an optional list shown as a bottom sheet, and an
 * optional floating button. The details tab holds a list. Each layout is inflated when its tab is
 * first shown, and its widgets are then wired to the presenter. After that, the presenter drives
 * the view through the public methods: it adds and edits header items, binds the lists, and sets
 * the search mode. Filtering and sorting are forwarded to a SortFilterHandler. The search bar and
 * the filter handler are created in InitializeWidgets, are saved and restored through the
 * instance-state bundle, and are released with the view in OnDestroyView, so most members only
 * work between those two points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using ZXing.Mobile;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Operations
{
   /// <summary>
   /// Subclasses supply the two layout ids and may override the Initialize*LayoutWidgets,
   /// Provide*ListConfigurator, CreateHeaderCustomItem and OnHeaderFloatingButtonClick hooks.
   /// </summary>
   public abstract class BaseOperationFragment<P> : TabFragment<P>, IBaseOperationView, IFiltersDialogHolder where P : class, IBaseOperationPresenter
    {
		/// <summary>
		/// Either found in the fragment's own view by InitializeWidgets or inflated later by
		/// GetTabView; GetTabView inflates only while this is still null.
		/// </summary>
		protected View _headerLayout;
		private DetailView _headerDetailView;
		private DataListView _headerListView;
		private FloatingActionButton _headerFloatingButton;
		private View _detailsLayout;
		private DataListView _detailsListView;
		private SearchBar _searchBar;
		/// <summary>
		/// Flags from the last SetSearchMode call.
		/// </summary>
		private SearchMode _searchMode;
		private NavigationAction _searchAction;
		private NavigationAction _filterAction;
		private SortFilterHandler _sortFilterHandler;

		/// <summary>
		/// These names match navigation actions in HandleNavigationActionAsync and
		/// ConfigureMenuItem, and OnRestoreInstanceState looks the actions up by them again.
		/// </summary>
		protected const string SearchAction = "Search";
		protected const string FilterAction = "Filter";
		/// <summary>
		/// Tab names identify the tabs for GetTabView, HandleTabSelectedAsync and HasDetailsTab,
		/// whatever title is shown.
		/// </summary>
		protected const string TabHeader = "Header";
		protected const string TabDetails = "Details";

		protected BaseOperationFragment() { }
		protected abstract int HeaderLayoutId { get; }
		protected abstract int DetailsLayoutId { get; }
		/// <summary>
		/// When false, AutoSizeHeaderDetailView locks the header list's bottom sheet so it cannot
		/// be dragged open.
		/// </summary>
		protected bool ExpandableHeaderListView { get; set; } = true;

		protected override void InitializeFromArguments(Bundle args)
		{
			// Reads the JSON stored under the key "SelectedCustomer"; null is the default passed
			// to GetString when the key is absent.
			SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(args.GetString(nameof(SelectedCustomer), null));
		}

		protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);
			ContentFrame?.SetBackgroundColor(Color.White);
			// If the lookup finds a view, GetTabView returns it as it is and does not call
			// InitializeHeaderLayoutWidgets for it.
			_headerLayout = view.FindViewById(Resource.Id.headerLayout);
			TabLayout.TabMode = TabLayout.ModeFixed;
			// Tabs do not scroll; on phones they fill the width, otherwise they are centred.
			TabLayout.TabGravity = IsRunningOnPhone ? TabLayout.GravityFill : TabLayout.GravityCenter;
			_searchBar = new SearchBar(ActionBarContext, Presenter) { KeyboardHandler = KeyboardHandler };
			// Both actions start hidden; SetSearchMode shows the search action, and the filter
			// action is passed to the handler below.
			_searchAction = new NavigationAction(SearchAction, null, null, "ActionSearch") { AlwaysShown = true, Visible = false };
			_filterAction = new NavigationAction(FilterAction, null, null, "ActionFilter") { AlwaysShown = true, Visible = false };
			// Every filter and sort member of this class forwards to this handler without a null
			// check.
			_sortFilterHandler = new SortFilterHandler(this, _filterAction, Presenter);
		}

		public override void OnDestroyView()
		{
			// Handlers are detached before disposal so the released views no longer call back into
			// this fragment.
			if (_headerDetailView != null)
			{
				_headerDetailView.LayoutChanged -= _headerDetailView_LayoutChanged;
				DisposeHelper.DisposeAndNullify(ref _headerDetailView);
			}
			DisposeHelper.DisposeAndNullify(ref _headerListView);
			if (_headerFloatingButton != null)
			{
				_headerFloatingButton.Click -= _headerFloatingButton_Click;
				DisposeHelper.DisposeAndNullify(ref _headerFloatingButton);
			}
			// Nulling the layout fields makes GetTabView inflate and wire fresh layouts when the
			// view is created again.
			DisposeHelper.DisposeAndNullify(ref _headerLayout);
			DisposeHelper.DisposeAndNullify(ref _searchBar);
			DisposeHelper.DisposeAndNullify(ref _detailsListView);
			DisposeHelper.DisposeAndNullify(ref _detailsLayout);
			DisposeHelper.DisposeAndNullify(ref _sortFilterHandler);
			base.OnDestroyView();
		}

		/// <summary>
		/// Built from the current fields on each read, so replacing them in OnRestoreInstanceState
		/// changes what is returned.
		/// </summary>
		protected override NavigationAction[] PredefinedActions => new[] { _searchAction, _filterAction };

		public async override Task HandleNavigationActionAsync(NavigationAction action)
		{
			if (action.Name == FilterAction)
			{
				// Pending edits are ended before the filters dialog opens; every other action goes
				// to the base class.
				await EndEditingAsync();
				_sortFilterHandler.ShowFiltersDialog();
			}
			else
			{
				await base.HandleNavigationActionAsync(action);
			}
		}

		protected override void ConfigureMenuItem(IMenuItem menuItem, NavigationAction action)
		{
			base.ConfigureMenuItem(menuItem, action);
			switch (action.Name)
			{
				// Only the search action needs extra setup, which hands the menu item to the
				// search bar; the filter action gets the base setup alone.
				case FilterAction:
					break;
				case SearchAction:
					_searchBar.ConfigureMenuItem(menuItem);
					break;
				default:
					break;
			}
		}

		protected override void RefreshNavigationBarButtons()
		{
			// The flag is raised before the base rebuilds the menu items, and ConfigureMenuItem
			// then reaches the search bar; this method does not lower it again.
			_searchBar.IsConfiguring = true;
			base.RefreshNavigationBarButtons();
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// Stored under the key "DelayLoadDetails".
			outState.PutBoolean(nameof(DelayLoadDetails), DelayLoadDetails);
			// The keys are built from nameof(field + property). Renaming _searchBar or its
			// properties changes the keys and drops state saved under the old names. Both are
			// released with the view, so a fragment saved after OnDestroyView skips them.
			if (_searchBar != null)
			{
				outState.PutBoolean(nameof(_searchBar) + nameof(_searchBar.IsExpanded), _searchBar.IsExpanded);
				outState.PutString(nameof(_searchBar) + nameof(_searchBar.Hint), _searchBar.Hint);
				outState.PutString(nameof(_searchBar) + nameof(_searchBar.Text), _searchBar.Text);
			}
			_sortFilterHandler?.SaveState(outState);
		}

		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState(savedInstanceState);
			// Takes the action instances the base class now holds under these names in place of
			// those made in InitializeWidgets, so PredefinedActions and SetSearchMode act on them.
			_filterAction = GetNavigationAction(FilterAction);
			_searchAction = GetNavigationAction(SearchAction);
			// Missing keys give false or an empty string. Unlike the save path, the search bar and
			// handler are used without null checks, so InitializeWidgets must have run first.
			DelayLoadDetails = savedInstanceState.GetBoolean(nameof(DelayLoadDetails), false);
			_searchBar.IsExpanded = savedInstanceState.GetBoolean(nameof(_searchBar) + nameof(_searchBar.IsExpanded), false);
			_searchBar.Hint = savedInstanceState.GetString(nameof(_searchBar) + nameof(_searchBar.Hint), string.Empty);
			_searchBar.Text = savedInstanceState.GetString(nameof(_searchBar) + nameof(_searchBar.Text), string.Empty);
			_sortFilterHandler.RestoreState(savedInstanceState);
		}

		protected override View GetTabView(TabInfo tabInfo)
		{
			// ContentFrame is passed only for layout parameters; with attachToRoot false the
			// returned view is left for the caller to attach.
			LayoutInflater inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
			switch (tabInfo.Name)
			{
				case TabHeader:
					if (_headerLayout == null)
					{
						// Inflated at most once per view lifetime; later calls return the cached
						// view.
						_headerLayout = inflater.Inflate(HeaderLayoutId, ContentFrame, false);
						if (_headerLayout != null)
							InitializeHeaderLayoutWidgets();
					}
					return _headerLayout;
				case TabDetails:
					if (_detailsLayout == null)
					{
						_detailsLayout = inflater.Inflate(DetailsLayoutId, ContentFrame, false);
						if (_detailsLayout != null)
							InitializeDetailsLayoutWidgets();
					}
					return _detailsLayout;
			}
			// An unknown tab name yields null.
			return null;
		}

		protected virtual void InitializeHeaderLayoutWidgets()
		{
			// Each header widget is optional: if its id is not in the layout, the field stays null
			// and that feature is skipped.
			_headerDetailView = _headerLayout.FindViewById<DetailView>(Resource.Id.entityDetailIew);
			if (_headerDetailView != null)
			{
				// A direct cast, so a presenter that is not an ICommandProvider throws
				// InvalidCastException here.
				_headerDetailView.CommandProvider = (ICommandProvider)Presenter;
				_headerDetailView.PresentationInvoker = this;
				_headerDetailView.SetKeyboardHandler(KeyboardHandler);
				// Layout changes can re-run auto sizing through _headerDetailView_LayoutChanged.
				_headerDetailView.LayoutChanged += _headerDetailView_LayoutChanged;
			}
			_headerListView = _headerLayout.FindViewById<DataListView>(Resource.Id.entityListView);
			if(_headerListView != null)
			{
				_headerListView.Configurator = ProvideHeaderListConfigurator();
			}

			_headerFloatingButton = _headerLayout.FindViewById<FloatingActionButton>(Resource.Id.headerFloatingButton);
			if (_headerFloatingButton != null)
			{
				_headerFloatingButton.Click += _headerFloatingButton_Click;
			}
		}

		protected virtual void InitializeDetailsLayoutWidgets()
		{
			_detailsListView = _detailsLayout.FindViewById<DataListView>(Resource.Id.detailsListView);
			if (_detailsListView != null)
			{
				_detailsListView.Configurator = ProvideDetailsListConfigurator();
				// The footer text comes from UpdateDetailsFooter.
				_detailsListView.HeaderVisible = true;
				_detailsListView.FooterVisible = true;
			}
		}

		protected override Task HandleTabSelectedAsync(View tabView)
		{
			TabInfo selectedTab = GetSelectedTab();
			if (selectedTab != null)
			{
				// The second argument is true only when the details tab is selected.
				Presenter.RefreshNavigationActions(selectedTab.Name, selectedTab.Name == TabDetails);
			}
			return Task.CompletedTask;
		}

		protected virtual void OnHeaderFloatingButtonClick()
		{ }

		public override void EndEditing()
		{
			base.EndEditing();
			// Null-conditional calls cover tabs that have not been inflated yet.
			_headerDetailView?.EndEditing();
			_headerListView?.EndEditing();
			_detailsListView?.EndEditing();
		}

		protected View HeaderLayout => _headerLayout;

		protected View DetailsLayout => _detailsLayout;

		protected DetailView HeaderDetailView => _headerDetailView;

		protected DataListView HeaderListView => _headerListView;

		protected FloatingActionButton HeaderFloatingButton => _headerFloatingButton;

		protected DataListView DetailsListView => _detailsListView;

		public CustomerRowItem SelectedCustomer { get; set; }

		public void AddHeaderTab(string title)
		{
			// The name is fixed, so the title is only display text.
			AddTab(new TabInfo(TabHeader, title));
		}

		public void AddDetailsTab(string title)
		{
			AddTab(new TabInfo(TabDetails, title));
		}

		public bool HasDetailsTab => HasTab(TabDetails);

		/// <summary>
		/// Begin and End bracket a batch of header item changes, for example
		/// BeginUpdateHeaderLayout(true), several AddHeader* calls, then
		/// EndUpdateHeaderLayout(true). All header item methods need the detail form to exist, or
		/// they throw NullReferenceException.
		/// </summary>
		public void BeginUpdateHeaderLayout(bool clearItems = false)
		{
			_headerDetailView.BeginUpdateLayout();
			if (clearItems)
				_headerDetailView.Items.Clear();
		}

		public void EndUpdateHeaderLayout(bool rebind = false)
		{
			_headerDetailView.EndUpdateLayout();
			if (rebind)
				_headerDetailView.Rebind();
		}

		public void SetHeaderDataSource(object dataSource)
		{
			if (_headerDetailView != null)
			{
				// Auto sizing is deferred through Post rather than run inline, and only when
				// ShouldAutoSizeHeaderDetailView is set.
				_headerDetailView.SetDataBinding(dataSource);
				if (ShouldAutoSizeHeaderDetailView)
					Post(AutoSizeHeaderDetailView);
			}
		}

		public void AddHeaderLabelItem(DetailItemDescriptor descriptor)
		{
			_headerDetailView.Items.Add(new DetailLabelItem(descriptor));
		}

		public void AddHeaderSeparatorItem(DetailSeparatorItemDescriptor descriptor)
		{
			_headerDetailView.Items.Add(new DetailSeparatorItem(descriptor));
		}

		public void AddHeaderTextItem(DetailTextItemDescriptor descriptor)
		{
			_headerDetailView.Items.Add(new DetailTextItem(descriptor));
		}

		public void AddHeaderNumericItem(DetailNumericItemDescriptor descriptor, string afterItemKey = null)
		{
			var item = new DetailNumericItem(descriptor);
			// The item is appended when no key is given or the key is unknown; otherwise it is
			// placed just after the named item. With [A,B,C], after "A" gives index 0, so it is
			// inserted at 1 to give [A,new,B,C]; after "C" gives index 2 == Count-1, so it is
			// appended.
			if ((string.IsNullOrEmpty(afterItemKey)) || (!HasHeaderItem(afterItemKey)))
			{
				_headerDetailView.Items.Add(item);
			}
			else
			{
				var after = _headerDetailView.Items[afterItemKey];
				var index = _headerDetailView.Items.IndexOf(after);
				if (index != _headerDetailView.Items.Count - 1)
					_headerDetailView.Items.Insert(index + 1, item);
				else
					_headerDetailView.Items.Add(item);
			}
		}

		public void AddHeaderCheckBoxItem(DetailCheckBoxItemDescriptor descriptor)
		{
			_headerDetailView.Items.Add(new DetailCheckBoxItem(descriptor));
		}

		public void AddHeaderComboBoxItem(DetailComboBoxItemDescriptor descriptor)
		{
			_headerDetailView.Items.Add(new DetailComboBoxItem(descriptor));
		}

		public void AddHeaderUpDownItem(DetailUpDownItemDescriptor descriptor)
		{
			_headerDetailView.Items.Add(new DetailUpDownItem(descriptor));
		}

		public void AddHeaderDateTimeItem(DetailDateTimeItemDescriptor descriptor)
		{
			_headerDetailView.Items.Add(new DetailDateTimeItem(descriptor));
		}

		public void AddHeaderPeriodItem(DetailPeriodItemDescriptor descriptor)
		{
			_headerDetailView.Items.Add(new DetailPeriodItem(descriptor));
		}

		public void AddHeaderLinkItem(DetailLinkItemDescriptor descriptor, string afterItemKey = null)
		{
			var item = new DetailLinkItem(descriptor);
			// The same placement rule as AddHeaderNumericItem.
			if ((string.IsNullOrEmpty(afterItemKey)) || (!HasHeaderItem(afterItemKey)))
			{
				_headerDetailView.Items.Add(item);
			}
			else
			{
				var after = _headerDetailView.Items[afterItemKey];
				var index = _headerDetailView.Items.IndexOf(after);
				if (index != _headerDetailView.Items.Count - 1)
					_headerDetailView.Items.Insert(index + 1, item);
				else
					_headerDetailView.Items.Add(item);
			}
		}

		public void AddHeaderCustomItem<T>(T descriptor) where T : DetailItemDescriptor
		{
			// CreateHeaderCustomItem returns null unless overridden, in which case nothing is
			// added.
			var item = CreateHeaderCustomItem(descriptor);
			if (item != null)
				_headerDetailView.Items.Add(item);
		}

		public void AddHeaderPageBreakItem(DetailItemDescriptor descriptor)
		{
			_headerDetailView.Items.Add(new DetailPageBreakItem(descriptor));
		}

		public void RemoveHeaderItem(string key)
		{
			// As HasHeaderItem shows, the key indexer yields null for unknown keys, so this and
			// the setters below do nothing for a missing key.
			var item = _headerDetailView.Items[key];
			if (item != null)
				_headerDetailView.Items.Remove(item);
		}

		public bool HasHeaderItem(string key) => _headerDetailView.Items[key] != null;

		public void SetHeaderItemVisible(string key, bool visible)
		{
			var item = _headerDetailView.Items[key];
			if (item != null)
				item.Visible = visible;
		}

		public void SetHeaderItemError(string key, string errorMessage)
		{
			var item = _headerDetailView.Items[key];
			if (item != null)
				item.ErrorMessage = errorMessage;
		}

		public void SetHeaderItemImage(string key, string imageName)
		{
			var item = _headerDetailView.Items[key];
			if (item != null)
				item.ImageName = imageName;
		}

		public void RebindHeaderItem(string key)
		{
			_headerDetailView.RebindItem(key);
		}

		public T GetHeaderItemProperties<T>(string key) where T : DetailItemDescriptor
		{
			return _headerDetailView.GetItemProperties<T>(key);
		}

		public void UpdateHeaderItemProperties(DetailItemDescriptor descriptor)
		{
			_headerDetailView.UpdateItemProperties(descriptor);
		}

		public void SetHeaderListTitle(string title)
		{
			_headerListView.SetTitle(title);
		}

		public void SetHeaderListDataBinding(IBindingListView dataSource)
		{
			_headerListView.SetDataBinding(dataSource);
		}

		public void UpdateHeaderListFooter(string footerText)
		{
			_headerListView.FooterText = footerText;
			// The footer is hidden when the text is null or empty.
			_headerListView.FooterVisible = !string.IsNullOrEmpty(footerText);
		}

		public void RebindHeaderList()
		{
			_headerListView.Rebind();
		}

		public void SetSearchMode(SearchMode searchMode, string hint = null)
		{
			// SearchMode is treated as flags. Simple (text search) controls the search action's visibility
			// and Advanced (filter search) enables filtering, so both can be on at once.
			_searchMode = searchMode;
			if(_searchAction != null)
				_searchAction.Visible = (_searchMode & SearchMode.Simple) == SearchMode.Simple;
			_sortFilterHandler.AllowFilter = (_searchMode & SearchMode.Advanced) == SearchMode.Advanced;
			SetSearchHint(hint);
		}

		public void SetSearchHint(string hint)
		{
			_searchBar.Hint = hint;
		}

		public void SetSearchText(string text, bool applyFilter = false)
		{
			// Setting the text while IsConfiguring is raised keeps the search from being applied;
			// with applyFilter true, the flag is left as it was.
			if (!applyFilter)
				_searchBar.IsConfiguring = true;
			_searchBar.Text = text;
			if (!applyFilter)
				_searchBar.IsConfiguring = false;
		}

		public void SetSearchBarVisible(bool visible)
		{
			if (visible)
				_searchBar.Expand();
			else
				_searchBar.Collapse();
		}

		/// <summary>
		/// Null once the view has been destroyed.
		/// </summary>
		public string SearchBarText => _searchBar?.Text;

		/// <summary>
		/// Kept across instance-state saves; when true, ResetDetailsDataBinding also resets the
		/// list configurator.
		/// </summary>
		public bool DelayLoadDetails { get; set; }

		public void SetDetailsDataBinding(IBindingListView dataSource)
		{
			if (_detailsListView != null)
				_detailsListView.DataSource = dataSource;
		}

		public void ResetDetailsDataBinding()
		{
			if (_detailsListView != null)
			{
				if (DelayLoadDetails)
					_detailsListView.Configurator?.Reset();
				// Binding to null empties the list until EndLoadDetailsItems binds it again.
				_detailsListView.SetDataBinding(null);
			}
		}

		public void RebindDetailsList()
		{
			_detailsListView?.Rebind();
		}

		public void BeginLoadDetailsItems()
		{ }

		public void EndLoadDetailsItems(long expectedCount)
		{
			// The presenter itself becomes the list's data source.
			_detailsListView?.SetDataBinding(Presenter);
		}

		public void UpdateDetailsLoadingIndicator(bool visible)
		{
			_detailsListView?.ShowLoadingIndicator(visible);
			// Touch is disabled while the loading indicator shows and enabled again when it hides.
			SetTouchable(!visible);
		}

		public virtual void UpdateDetailsFooter(string text)
		{
			if (_detailsListView != null)
				_detailsListView.FooterText = text;
		}

		#region Filters

		/// <summary>
		/// These members reach _sortFilterHandler without null checks, so they are usable only
		/// between InitializeWidgets and OnDestroyView.
		/// </summary>
		public IFilterDataObject FiltersDataSource { get => _sortFilterHandler.FiltersDataSource; set => _sortFilterHandler.FiltersDataSource = value; }
		public string FiltersTitle { get => _sortFilterHandler.FiltersTitle; set => _sortFilterHandler.FiltersTitle = value; }

		public void AddFilter(DetailItemDescriptor filterDescriptor)
		{
			_sortFilterHandler.AddFilter(filterDescriptor);
		}

		public T GetFilterProperties<T>(string key) where T : DetailItemDescriptor
		{
			return _sortFilterHandler.GetFilterProperties<T>(key);
		}

		public void UpdateFilterProperties(DetailItemDescriptor descriptor)
		{
			_sortFilterHandler.UpdateFilterProperties(descriptor);
		}

		#endregion

		#region Sorting

		public bool AllowSort { get => _sortFilterHandler.AllowSort; set => _sortFilterHandler.AllowSort = value; }

		public PropertySortDescriptor SortDescriptor => _sortFilterHandler.SortDescriptor;

		public void SetSortingProperties(IList<PropertyNameInfo> sortProperties, PropertySortDescriptor defaultSortDescriptor = null)
		{
			_sortFilterHandler.SetSortingProperties(sortProperties, defaultSortDescriptor);
		}

		#endregion

		#region IFiltersDialogHolder

		/// <summary>
		/// An explicit implementation, reachable only through the IFiltersDialogHolder interface.
		/// </summary>
		IFilterDataObject IFiltersDialogHolder.GetFiltersDataSource()
		{
			return _sortFilterHandler.GetFiltersDataSource();
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Both lists get the default configurator unless a subclass overrides these.
		/// </summary>
		protected virtual ITabularDataControlConfigurator ProvideHeaderListConfigurator()
		{
			return new DataListViewDefaultConfigurator();
		}

		protected virtual ITabularDataControlConfigurator ProvideDetailsListConfigurator()
		{
			return new DataListViewDefaultConfigurator();
		}

		protected virtual DetailItem CreateHeaderCustomItem(DetailItemDescriptor descriptor)
		{
			return null;
		}

		protected R GetHeaderListItem<R>(int rowIndex) where R:class, IBusinessObject
		{
			// The as cast returns null when the row item is not of type R.
			return _headerListView.GetItem(rowIndex) as R;
		}

		protected R GetDetailsListItem<R>(int rowIndex) where R : class, IBusinessObject
		{
			return _detailsListView.GetItem(rowIndex) as R;
		}

		protected void AutoSizeHeaderDetailView()
		{
			// Sizing applies only when both header views exist and the header list is visible.
			if ((_headerDetailView == null) || (_headerListView == null))
				return;
			if (_headerListView.Visibility != ViewStates.Visible)
				return;
			// The 2 dp is added to the form's computed height and converted to pixels for the
			// current screen.
			int totalHeight = _headerDetailView.ComputeTotalHeight() + MetricsHelper.ConvertDpToPx(Context, 2);
			var contentHeight = ContentFrame.Height;
			var bottomSheetPeekHeight = Context.Resources.GetDimensionPixelSize(Resource.Dimension.bottomsheetpeekheight);
			// If the form plus the peek fits, the form gets its exact height and the sheet peeks
			// into the space left. Example: frame 1000, form 604, peek 200; 804 < 1000, so the
			// form is 604 high and PeekHeight is 396. With a 904 form, 1104 does not fit, so the
			// else branch runs.
			if (totalHeight + bottomSheetPeekHeight < contentHeight)
			{
				_headerDetailView.SetPadding(0, 0, 0, 0);
				_headerDetailView.LayoutParameters = new CoordinatorLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, totalHeight);
				if (_headerListView.LayoutParameters is CoordinatorLayout.LayoutParams listCoordinatorLayoutParams)
				{
					// Only a LockableBottomSheetBehavior is adjusted; any other behaviour is left
					// untouched.
					if (listCoordinatorLayoutParams.Behavior is LockableBottomSheetBehavior bottomSheetBehavior)
					{
						bottomSheetBehavior.PeekHeight = contentHeight - totalHeight;
						bottomSheetBehavior.State = BottomSheetBehavior.StateCollapsed;
						bottomSheetBehavior.Locked = !ExpandableHeaderListView;
					}
				}
			}
			else
			{
				// The form fills the frame and is padded at the bottom by the peek height, so its
				// last rows can scroll clear of the collapsed sheet.
				_headerDetailView.SetPadding(0, 0, 0, bottomSheetPeekHeight);
				_headerDetailView.LayoutParameters = new CoordinatorLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
				if (_headerListView.LayoutParameters is CoordinatorLayout.LayoutParams listCoordinatorLayoutParams)
				{
					if (listCoordinatorLayoutParams.Behavior is LockableBottomSheetBehavior bottomSheetBehavior)
					{
						bottomSheetBehavior.PeekHeight = bottomSheetPeekHeight;
						bottomSheetBehavior.State = BottomSheetBehavior.StateCollapsed;
						bottomSheetBehavior.Locked = !ExpandableHeaderListView;
					}
				}
			}
		}

		/// <summary>
		/// Off by default; when set, SetHeaderDataSource and header layout changes trigger
		/// AutoSizeHeaderDetailView.
		/// </summary>
		protected bool ShouldAutoSizeHeaderDetailView { get; set; }

		protected void ToggleHeaderListViewExpandedState()
		{
			// BottomSheetBehavior.From requires the header list to be a CoordinatorLayout child
			// with a bottom sheet behaviour. States other than collapsed and expanded are left
			// unchanged.
			var bsb = BottomSheetBehavior.From(_headerListView);
			if (bsb.State == BottomSheetBehavior.StateCollapsed)
				bsb.State = BottomSheetBehavior.StateExpanded;
			else if (bsb.State == BottomSheetBehavior.StateExpanded)
				bsb.State = BottomSheetBehavior.StateCollapsed;
		}

		protected void SetHeaderListViewVisible(bool visible)
		{
			var bsb = BottomSheetBehavior.From(_headerListView);
			if (!visible)
			{
				if (bsb.State != BottomSheetBehavior.StateHidden)
				{
					// Hideable is turned on before the hidden state is requested, and the bottom
					// padding reserved for the peek is removed.
					bsb.Hideable = true;
					bsb.State = BottomSheetBehavior.StateHidden;
					_headerDetailView.SetPadding(0, 0, 0, 0);
				}
			}
			else
			{
				if (bsb.State == BottomSheetBehavior.StateHidden)
				{
					// Hideable is turned off again, and the padding is set back to the peek height
					// used by AutoSizeHeaderDetailView's else branch.
					bsb.Hideable = false;
					bsb.State = BottomSheetBehavior.StateCollapsed;
					_headerDetailView.SetPadding(0, 0, 0, Context.Resources.GetDimensionPixelSize(Resource.Dimension.bottomsheetpeekheight));
				}
			}
			// The view's visibility is updated even when the sheet state did not change.
			_headerListView.SetVisible(visible);
		}

		protected void RefreshFilterAction()
		{
			_sortFilterHandler.RefreshFilterAction();
		}

		#endregion

		#region Private methods

		private void _headerFloatingButton_Click(object sender, EventArgs e)
		{
			OnHeaderFloatingButtonClick();
		}

		private void _headerDetailView_LayoutChanged(object sender, EventArgs e)
		{
			// The same condition as in SetHeaderDataSource, so resizing follows every header
			// layout change when enabled.
			if(ShouldAutoSizeHeaderDetailView)
				Post(AutoSizeHeaderDetailView);
		}

		#endregion
	}
}
