/*
 * Hosts a list screen in an Android fragment. It wires a DataListView, a search bar and
 * Search/Filter actions to the presenter P, and forwards every filter and sort call to a
 * SortFilterHandler. InitializeWidgets creates these helpers and OnDestroyView disposes them, so
 * most members need to run between those two calls. Row layouts come lazily from
 * ProvideListRowsInfo through the configurator interface handed to the list view. Selected items
 * are captured on unload and passed to a ListViewProxy, while DelayLoad, search and filter state
 * go into the saved-instance Bundle.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.UI.Properties;
using Fenrovo.CompactFramework.Utils;
using RowInfo = Fenrovo.CompactFramework.UI.Controls.TabularDataRowInfo;
using ListViewHolder = Fenrovo.CompactFramework.UI.Controls.TabularDataRowViewHolder;

namespace Fenrovo.CompactFramework.UI
{
    public abstract class ListFragment<P> : BaseFragment<P>, IListView, ITabularDataControlConfigurator, IFiltersDialogHolder
        where P : class, IListPresenter
    {

        /// <summary>
        /// Null until InitializeWidgets runs and again after OnDestroyView, so members that go
        /// through ListView fail outside that window.
        /// </summary>
        private Controls.DataListView _listView;
        private SearchBar _searchBar;
        /// <summary>
        /// Row layouts are cached on the first RowsInfo read and dropped again by Reset.
        /// </summary>
        private IList<RowInfo> _rowsInfo;
        private IDictionary<string, RowInfo> _expandedRowsInfo;
        private SelectionMode _selectionMode;
        /// <summary>
        /// Selection captured by OnUnloadData so that UpdateViewProxy can hand it to a
        /// ListViewProxy; OnLoadData clears it.
        /// </summary>
        private object[] _selectedItems;
        private SearchMode _searchMode;
        private NavigationAction _searchAction;
        private NavigationAction _filterAction;
        private SortFilterHandler _sortFilterHandler;

        #region Constants

        protected const string SearchAction = "Search";
        protected const string FilterAction = "Filter";

        #endregion

        protected override int FragmentLayoutId => Resource.Layout.ListFragment;

        protected override void InitializeWidgets(View view)
        {
            _listView = view.FindViewById<Controls.DataListView>(Resource.Id.listView);
            // SelectionMode is copied here because the property setter skips the list view while
            // it is still null.
            _listView.Configurator = this;
            _listView.SelectionMode = this.SelectionMode;
            _listView.FooterVisible = true;
            _listView.EmptyText = Properties.Resources.CommonTexts_NoData;
            _searchBar = new SearchBar(ActionBarContext, Presenter)
            {
                KeyboardHandler = KeyboardHandler
            };
            // Both actions start hidden; SetSearchMode turns on the search one, and the filter
            // action is handed to the SortFilterHandler.
            _searchAction = new NavigationAction(SearchAction, null, null, "ActionSearch") { AlwaysShown = true, Visible = false };
            _filterAction = new NavigationAction(FilterAction, null, null, "ActionFilter") { AlwaysShown = true, Visible = false };
            _sortFilterHandler = new SortFilterHandler(this, _filterAction, Presenter);
        }

        protected override void UpdateViewProxy(IPresentationViewProxy viewProxy)
        {
            base.UpdateViewProxy(viewProxy);
            (viewProxy as ListViewProxy)?.SetSelectedItems(_selectedItems);
        }

        public override void OnDestroyView()
        {
            // Each helper is disposed and its field set to null before the base tears the view
            // down, so later calls to the filter and sort members find a null handler.
            DisposeHelper.DisposeAndNullify(ref _searchBar);
            DisposeHelper.DisposeAndNullify(ref _listView);
            DisposeHelper.DisposeAndNullify(ref _sortFilterHandler);
            base.OnDestroyView();
        }

        protected override Task OnLoadData()
        {
            // A fresh load discards the selection kept from the last unload.
            _selectedItems = null;
            return base.OnLoadData();
        }

        protected override void OnUnloadData()
        {
            // Captured before the base unloads; null when the list view is already gone.
            _selectedItems = ListView?.GetSelectedItems();
            base.OnUnloadData();
        }

        #region Action handling

        /// <summary>
        /// Built anew on each read from the current fields, so it reflects the actions replaced in
        /// OnRestoreInstanceState.
        /// </summary>
        protected override NavigationAction[] PredefinedActions => new[] { _searchAction, _filterAction };

        public override async Task HandleNavigationActionAsync(NavigationAction action)
        {
            if (action.Name == FilterAction)
            {
                // Pending edits are ended before the filters dialog opens; every other action,
                // Search included, goes to the base handler.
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
                // Filter needs nothing beyond the base configuration, while Search hands the menu
                // item to the search bar.
                case FilterAction:
                    break;
                case SearchAction:
                    _searchBar.ConfigureMenuItem(menuItem);
                    break;
            }
        }

        protected override void RefreshNavigationBarButtons()
        {
            // Raises the same flag that SetSearchText raises around text changes that skip the
            // filter, and does so before the base rebuilds the buttons.
            _searchBar.IsConfiguring = true;
            base.RefreshNavigationBarButtons();
        }

        #endregion

        #region State serialization

        /// <summary>
        /// Saves the status of the fragment/activity.
        /// </summary>
        /// <param name="outState">Bundle in which to place your saved state.</param>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Saved under the property name and read back with false as the default.
            outState.PutBoolean(nameof(DelayLoad), DelayLoad);
            // Both are released with the view, so a fragment saved after OnDestroyView skips them.
            _searchBar?.SaveState(outState);
            _sortFilterHandler?.SaveState(outState);
        }

        /// <summary>
        /// This method is called after OnStart() when the presentation must be initializer after a configuration change.
        /// </summary>
        /// <param name="savedInstanceState">If the presentation is being re-initialized after previously being shut down 
        /// then this Bundle contains the data it most recently supplied in 
        /// OnSaveInstanceState(Bundle). Note: Otherwise it is null.</param>
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            // The actions are looked up again by name from the base, replacing the instances
            // created in InitializeWidgets.
            _filterAction = GetNavigationAction(FilterAction);
            _searchAction = GetNavigationAction(SearchAction);
            DelayLoad = savedInstanceState.GetBoolean(nameof(DelayLoad), false);
            // Unlike the save path, these calls expect the search bar and the handler to exist.
            _searchBar.RestoreState(savedInstanceState);
            _sortFilterHandler.RestoreState(savedInstanceState);
        }

        #endregion

        #region List view

        protected Controls.DataListView ListView => _listView;

        /// <summary>
        /// Returns null when the row's item is not an R.
        /// </summary>
        protected R GetRowItem<R>(int rowIndex) where R : class, IBusinessObject =>
            ListView.GetItem(rowIndex) as R;

        /// <summary>
        /// A text-row layout paired with DataListRowTextHolder, usable as the single entry returned
        /// by ProvideListRowsInfo.
        /// </summary>
        protected RowInfo GetDefaultListRowInfo() => new RowInfo(
            Resource.Layout.DataListTextRow,
            typeof(DataListRowTextHolder),
            itemView => new DataListRowTextHolder(itemView));

        protected abstract IList<RowInfo> ProvideListRowsInfo();

        /// <summary>
        /// The default null means no expanded rows, and each ExpandedRowsInfo read then calls this
        /// again.
        /// </summary>
        protected virtual IDictionary<string, RowInfo> ProvideListExpandedRowsInfo() => null;

        protected void UpdateSelectionText(int count, bool feminineGender = false)
        {
            // Chooses the feminine or masculine counter format and inserts count into it, e.g.
            // count 3 fills the placeholder with 3.
            Subtitle = string.Format(
                feminineGender ? Properties.Resources.SelectionCounterF : Properties.Resources.SelectionCounterM,
                count);
        }

        #endregion

        #region ITabularDataControlConfigurator interface

        IList<RowInfo> ITabularDataControlConfigurator.RowsInfo
        {
            get
            {
                // Provided once and then cached; if the subclass returns null, the provider is
                // called again on the next read.
                if (_rowsInfo == null)
                {
                    _rowsInfo = ProvideListRowsInfo();
                }
                return _rowsInfo;
            }
        }

        IDictionary<string, RowInfo> ITabularDataControlConfigurator.ExpandedRowsInfo
        {
            get
            {
                if (_expandedRowsInfo == null)
                {
                    _expandedRowsInfo = ProvideListExpandedRowsInfo();
                }
                return _expandedRowsInfo;
            }
        }

        /// <summary>
        /// Index into RowsInfo; the default 0 gives every row the first layout.
        /// </summary>
        public virtual int GetRowInfoIndex(int rowIndex) => 0;

        public virtual IList<string> GetExpandedRowsKeys(int rowIndex) => null;

        public virtual IList<TabularDataRowAction> GetRowActions(RowInfo rowInfo) => null;

        /// <summary>
        /// Builds the holder with the RowInfo's own creator delegate.
        /// </summary>
        public virtual ListViewHolder CreateRowViewHolder(RowInfo rowInfo, View rowView) =>
            rowInfo.ViewHolderCreator(rowView);

        void ITabularDataControlConfigurator.Reset()
        {
            if (_rowsInfo != null)
            {
                // A read-only list is only dropped and a mutable one is emptied first; either way,
                // the next RowsInfo read asks the subclass again.
                if (!_rowsInfo.IsReadOnly)
                {
                    _rowsInfo.Clear();
                }
                _rowsInfo = null;
            }
            if (_expandedRowsInfo != null)
            {
                // This clears the very dictionary the subclass returned, so a subclass must not
                // return a shared instance; a read-only one is only dropped.
                if (!_expandedRowsInfo.IsReadOnly)
                {
                    _expandedRowsInfo.Clear();
                }
                _expandedRowsInfo = null;
            }
        }

        /// <summary>
        /// Forwards to the public property, so changes reach the list view.
        /// </summary>
        SelectionMode ITabularDataControlConfigurator.SelectionMode { get => SelectionMode; set => SelectionMode = value; }

        /// <summary>
        /// Null after OnDestroyView, because the search bar is gone then.
        /// </summary>
        string ITabularDataControlConfigurator.SearchText => SearchBarText;

        #endregion

        #region IListView interface

        /// <summary>
        /// Specifica se caricare i dati alla visualizzazione della form (DetailMode = View) o
        /// al OnResume dell'activity.
        /// </summary>
        public bool DelayLoad { get; set; }

        public void SetDataBinding(IBindingListView dataSource)
        {
            Log.Info("SetDataBinding");
            // SetDataBinding binds a given source, EndLoadItems binds the presenter itself, and
            // ResetDataBinding binds null.
            ListView.DataSource = dataSource;
        }

        public void ResetDataBinding()
        {
            Log.Info("ResetDataBinding");
            ListView.SetDataBinding(null);
        }

        public void BeginLoadItems()
        {
            Log.Info("BeginLoadItems");
        }

        public virtual void EndLoadItems(long expectedCount)
        {
            // expectedCount is only logged; once loading ends, the list is bound to the presenter.
            Log.Info("EndLoadItems(expectedCount={0})", expectedCount);
            ListView.SetDataBinding(Presenter);
        }

        public void UpdateLoadingIndicator(bool visible)
        {
            ListView.ShowLoadingIndicator(visible);
            // Touch is disabled while the loading indicator shows and enabled again when it hides.
            SetTouchable(!visible);
        }

        public virtual void UpdateFooter(string text)
        {
            Log.Info("Update footer with text: {0}", text);
            ListView.FooterText = text;
        }

        /// <summary>
        /// Returns the item at the list's active row index.
        /// </summary>
        public object GetActiveItem() => ListView.GetItem(ListView.ActiveRowIndex);

        public void SetActiveItem(object item)
        {
            ListView.SelectItem(item, true);
        }

        public void EnsureVisible(object item)
        {
            ListView.EnsureVisible(item);
        }

        public void SetSearchMode(SearchMode searchMode, string hint = null)
        {
            // The mode is stored whether or not the search action exists, but _sortFilterHandler
            // must already have been created.
            _searchMode = searchMode;
            if (_searchAction != null)
            {
                // Simple (search) and Advanced (filter) are flags, so a mode can turn on both, either or
                // neither.
                _searchAction.Visible = (_searchMode & SearchMode.Simple) == SearchMode.Simple;
            }
            // For example, Simple alone shows the search action and disallows filtering, and
            // Advanced alone does the reverse. The hint is applied even when it is null.
            _sortFilterHandler.AllowFilter = (_searchMode & SearchMode.Advanced) == SearchMode.Advanced;
            SetSearchHint(hint);
        }

        public void SetSearchHint(string hint)
        {
            _searchBar.Hint = hint;
        }

        public void SetSearchText(string text, bool applyFilter = false)
        {
            // With applyFilter false, the text is set between IsConfiguring true and false; with
            // applyFilter true, the flag keeps whatever value it had.
            if (!applyFilter)
            {
                _searchBar.IsConfiguring = true;
            }
            _searchBar.Text = text;
            if (!applyFilter)
            {
                _searchBar.IsConfiguring = false;
            }
        }

        public void SetSearchBarVisible(bool visible)
        {
            if (visible)
            {
                _searchBar.Expand();
            }
            else
            {
                _searchBar.Collapse();
            }
        }

        public string SearchBarText => _searchBar?.Text;

        public SelectionMode SelectionMode
        {
            get => _selectionMode;
            set
            {
                // Only a change is forwarded, and only to a list view that exists;
                // InitializeWidgets copies the value later.
                if (_selectionMode != value)
                {
                    _selectionMode = value;
                    if (ListView != null)
                    {
                        ListView.SelectionMode = value;
                    }
                }
            }
        }

        public object[] GetSelectedItems() => ListView.GetSelectedItems();

        /// <summary>
        /// By default, any selection is accepted.
        /// </summary>
        public virtual ValidationResult ValidateSelection() => new ValidationResult(true, null);

        #endregion

        #region IFiltersView interface

        /// <summary>
        /// The filter and sort members all delegate to the SortFilterHandler and fail once
        /// OnDestroyView has set it to null.
        /// </summary>
        public IFilterDataObject FiltersDataSource
        {
            get => _sortFilterHandler.FiltersDataSource;
            set => _sortFilterHandler.FiltersDataSource = value;
        }

        public string FiltersTitle
        {
            get => _sortFilterHandler.FiltersTitle;
            set => _sortFilterHandler.FiltersTitle = value;
        }

        public void AddFilter(DetailItemDescriptor filterDescriptor) => 
            _sortFilterHandler.AddFilter(filterDescriptor);

        public T GetFilterProperties<T>(string key) where T : DetailItemDescriptor =>
            _sortFilterHandler.GetFilterProperties<T>(key);

        public void UpdateFilterProperties(DetailItemDescriptor descriptor) =>
            _sortFilterHandler.UpdateFilterProperties(descriptor);

        #endregion

        #region ISortingView interface

        public bool AllowSort
        {
            get => _sortFilterHandler.AllowSort;
            set => _sortFilterHandler.AllowSort = value;
        }

        public PropertySortDescriptor SortDescriptor => _sortFilterHandler.SortDescriptor;

        public void SetSortingProperties(IList<PropertyNameInfo> sortProperties, PropertySortDescriptor defaultSortDescriptor = null) =>
            _sortFilterHandler.SetSortingProperties(sortProperties, defaultSortDescriptor);

        #endregion

        #region IFiltersDialogHolder interface

        /// <summary>
        /// The filters dialog gets its data source from the same handler.
        /// </summary>
        IFilterDataObject IFiltersDialogHolder.GetFiltersDataSource() =>
            _sortFilterHandler.GetFiltersDataSource();

        #endregion
    }
}
