/*
 * Feeds a RecyclerView with rows taken from either a fixed list or a delayed enumerator, and lets
 * one data row at a time expand into detail rows placed right after it. View positions are mapped
 * to data indexes by skipping the expanded item's detail rows, tracked by _expandedItemRowIndex
 * and _expandedItemRowKeys. Items are cached in _loadedItems by data index and subscribed to, so a
 * property change redraws their rows. The configurator supplies row infos, view types, expansion
 * keys and holders, and change events from an IBindingList source update the cache, the expansion
 * index and the view notifications.
 */
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.UI.Layouts;
using Fenrovo.CompactFramework.Utils;
using AView = Android.Views.View;
using IList = System.Collections.IList;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public abstract class TabularDataControlAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// View type used when the configurator does not pick another row info; it is index 0 of
        /// RowsInfo.
        /// </summary>
        public const int DefaultViewType = 0;

        private readonly ITabularDataControlConfigurator _configurator;
        /// <summary>
        /// Maps the hash of each expansion key back to the key, so a detail row's view type can be
        /// resolved to its row info; Add throws if two keys give the same hash.
        /// </summary>
        private readonly Dictionary<int, string> _expandedRowsViewTypes = new Dictionary<int, string>();
        private readonly IList _items;
        /// <summary>
        /// Keyed by data index, not view position, and filled contiguously from 0, so the last key
        /// is the highest loaded index.
        /// </summary>
        private readonly SortedList<int, object> _loadedItems = new SortedList<int, object>();
        /// <summary>
        /// Every holder built by OnCreateViewHolder, used to spot stale holders at bind time, to
        /// end editing and to dispose them.
        /// </summary>
        private readonly IList<RecyclerView.ViewHolder> _viewHolders = new List<RecyclerView.ViewHolder>();

        private IDelayedEnumerator _enumerator;
        private IList<string> _expandedItemRowKeys;
        /// <summary>
        /// View position of the expanded data row, or -1; rows above it map one to one, so it also
        /// equals that row's data index.
        /// </summary>
        private int _expandedItemRowIndex = -1;
        private Utils.ExecutionWatcher _executionWatcher;
        private RecyclerView _recyclerView;

        #region [Ctor]

        protected TabularDataControlAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        /// <summary>
        /// The list may be null, in which case only the enumerator constructor supplies data;
        /// expansion view types are registered before any item is loaded.
        /// </summary>
        protected TabularDataControlAdapter(ITabularDataControlConfigurator configurator, IList items)
        {
            Guard.ArgumentNull(configurator, nameof(configurator));

            _executionWatcher = new Utils.ExecutionWatcher(Log);
            _configurator = configurator;

            if (IsExpandable)
            {
                foreach (var item in _configurator.ExpandedRowsInfo)
                    _expandedRowsViewTypes.Add(HashHelper.GetHashCode(item.Key), item.Key);
            }

            _items = items;
            if (_items != null)
            {
                if (_items is IBindingList ilist)
                    ilist.ListChanged += OnItemsListChanged;

                SetupLoadedItems();
            }
        }

        /// <summary>
        /// Chains with a null list so nothing is loaded up front, then rewinds the enumerator so
        /// GetDataObject fetches items from the first one on demand.
        /// </summary>
        protected TabularDataControlAdapter(ITabularDataControlConfigurator configurator, IDelayedEnumerator enumerator)
            : this(configurator, (IList)null)
        {
            Guard.ArgumentNull(enumerator, nameof(enumerator));

            _enumerator = enumerator;
            _enumerator.Reset();
        }

        #endregion [Ctor]

        protected Logging.ILog Log => Logging.LogManager.GetLogger(GetType());

        #region [IDisposable]

        /// <summary>
        /// Detaches from the list and every loaded item, rewinds and drops the enumerator, and
        /// disposes each holder it created before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_items is IBindingList ilist)
                    ilist.ListChanged -= OnItemsListChanged;

                ClearLoadedItems();

                if (_enumerator != null)
                {
                    _enumerator.Reset();
                    _enumerator = null;
                }

                if (_viewHolders.Count > 0)
                {
                    for (int i = 0; i < _viewHolders.Count; i++)
                    {
                        var viewholder = _viewHolders[i];
                        DisposeHelper.DisposeAndNullify(ref viewholder);
                        _viewHolders[i] = null;
                    }
                    _viewHolders.Clear();
                }
            }

            base.Dispose(disposing);
        }
        #endregion [IDisposable]

        #region [Adapter]
        /// <summary>
        /// Data count plus the detail rows of the expanded item; for example 10 items with one
        /// expanded into 2 keys gives 12.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                int expectedCount;

                if (_items != null)
                    expectedCount = _items.Count;
                else
                    expectedCount = _enumerator?.ExpectedCount ?? 0;

                expectedCount += _expandedItemRowKeys?.Count ?? 0;

                return expectedCount;
            }
        }

        /// <summary>
        /// Detail rows get the hash of their key, which GetTabularDataRowInfo resolves; other rows
        /// get the configurator's RowsInfo index, computed from the view position passed here.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (IsExpandedRowIndex(position))
                return HashHelper.GetHashCode(GetExpandedRowKey(position));

            return _configurator.GetRowInfoIndex(position);
        }

        /// <summary>
        /// RowsInfo indexes are checked first, then expansion key hashes; null when neither
        /// matches.
        /// </summary>
        private TabularDataRowInfo GetTabularDataRowInfo(int viewType)
        {
            int itemsCount = _configurator.RowsInfo.Count;
            if (viewType >= 0 && viewType < itemsCount)
                return _configurator.RowsInfo[viewType];
            else if (_expandedRowsViewTypes.ContainsKey(viewType))
                return _configurator.ExpandedRowsInfo[_expandedRowsViewTypes[viewType]];

            return null;
        }

        /// <summary>
        /// Unknown view types and a null holder both throw BugCheckException.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            TabularDataRowInfo rowInfo = GetTabularDataRowInfo(viewType);
            if (rowInfo == null)
                throw new BugCheckException("Cannot find row info for building view holder");

            // Create views  - row view inflated is wrapped inside a 'SwipeRevealLayout' actions layout
            // specified fot Android implementation only - in case actions rows are declared
            AView rowView;
            var actions = _configurator.GetRowActions(rowInfo);
            // With actions, the row layout becomes the main part of a swipe layout whose secondary
            // panel gets the actions; without actions the row layout is inflated alone.
            if (!actions.IsNullOrEmpty())
            {
                var layout = LayoutInflater.From(parent.Context)
                                                        .Inflate(Resource.Layout.TabularDataRowSwipeLayout, parent, false)
                                                        as SwipeRevealLayout;
                if (layout != null)
                {
                    layout.SetMainLayoutId(rowInfo.RowLayoutId);

                    var panel = layout.SecondaryView as TabularDataActionsPanel;
                    panel?.Actions.AddRange(actions);
                }
                rowView = layout;
            }
            else
            {
                rowView = LayoutInflater.From(parent.Context).
                                                Inflate(rowInfo.RowLayoutId, parent, false);
            }

            var viewHolder = _configurator.CreateRowViewHolder(rowInfo, rowView);
            if (viewHolder == null)
                throw new BugCheckException("View holder could not be created");

            // The holder keeps its own copy of the actions so GetRowAction can find them by name,
            // and its views are set up before it is first bound.
            viewHolder.SetRowActions(actions);
            viewHolder.InitializeViews();

            // Registering the holder here is what lets OnBindViewHolder accept it later.
            _viewHolders.Add(viewHolder);

            return viewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Check if binding is referring to an old view holder
            // before occurs a change of item source (i.e. when search filter is applied)
            // NOTE: actions executed my affect the change of source where holder has
            //       not been destroyed (i.e. pagination in the case of lazy load lists).
            // This is a very tricky path to support case RecyclerView  control tries to
            // re-bind data using a deprecated view holder (see "InvalidationBindingTests")
            if (!_viewHolders.Contains(holder))
            {
                // Nothing is bound now; the position is reported changed 20 ms later so the view
                // binds it again with a current holder.
                _recyclerView.PostDelayed(() => NotifyItemChanged(position), 20);
                return;
            }

            // Detail rows receive the expanded row's data item, since GetItem maps them to it,
            // plus their key; ordinary rows receive their item, whether they are the expanded row,
            // and the search text.
            if (IsExpandedRowIndex(position))
            {
                if (holder is ITabularExpandedDataRow expandedHolder)
                {
                    var key = GetExpandedRowKey(position);

                    // NOTE: assume only one expanded view for each tabular expanded row
                    //       item; multiple expanded view can be handled in the future
                    //       splitting ITabularExpandedDataRow binding context  into a
                    //       'List<BindingContext>' 
                    expandedHolder.Update(GetItem(position), key);
                }
            }
            else
            {
                (holder as ITabularDataRow)?.Update(GetItem(position),
                                                            position == _expandedItemRowIndex,
                                                            _configurator.SearchText);
            }
        }

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);
            _recyclerView = recyclerView;
        }

        public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
        {
            _recyclerView = null;
            base.OnDetachedFromRecyclerView(recyclerView);
        }

        #endregion [Adapter]       
        /// <summary>
        /// Maps the view position to a data index, then fetches the item, pulling it from the
        /// enumerator if needed.
        /// </summary>
        public object GetItem(int rowIndex)
        {
            return GetDataObject(GetDataIndex(rowIndex));
        }

        /// <summary>
        /// Looks only at items loaded so far and only when the first one is selectable; returns
        /// null when nothing is loaded or the items are not selectable.
        /// </summary>
        public object[] GetSelectedItems()
        {
            if (_loadedItems.Count > 0)
            {
                if (_loadedItems.First().Value is ISelectableObject)
                {
                    return _loadedItems.Values
                                        .Where(x => ((ISelectableObject)x).Selected)
                                        .ToArray();
                }
            }

            return null;
        }

        /// <summary>
        /// Tapping a detail row falls through all checks and changes nothing. Example: item 2
        /// expanded with 3 keys, tap at position 7; since 2 &lt; 7 the target becomes data index 7
        /// - 3 = 4, positions 3 to 5 are removed, and item 4 expands with its rows inserted from
        /// position 5.
        /// </summary>
        public void ToggleExpandedState(int rowIndex)
        {
            // Check if no current expansion has been found
            if (_expandedItemRowIndex == -1)
            {
                // With nothing expanded, the position equals the data index.
                ExpandRow(rowIndex);
                return;
            }

            // Check if current expanded row click event is referring
            if (_expandedItemRowIndex == rowIndex)
            {
                CollapseRow(rowIndex);
                return;
            }

            // Check if row has not being expanded (in such a case, we have to shift at the right data index)
            if (!IsExpandedRowIndex(rowIndex))
            {
                // Calculate new row to be expanded
                var newExpandedRowIndex = rowIndex;
                if (_expandedItemRowIndex < rowIndex)
                    newExpandedRowIndex -= _expandedItemRowKeys?.Count ?? 0;

                // Shift collapse/expand executions for not blocking rows notifications
                var previousExpandedRowIndex = _expandedItemRowIndex;

                CollapseRow(_expandedItemRowIndex);
                ExpandRow(newExpandedRowIndex);

                if (newExpandedRowIndex < previousExpandedRowIndex)
                    previousExpandedRowIndex += _expandedItemRowKeys?.Count ?? 0;
            }
        }

        /// <summary>
        /// Notifies only when there are keys, but the index is recorded even without keys, so the
        /// row counts as expanded with no detail rows and the next toggle on it collapses it.
        /// </summary>
        private void ExpandRow(int rowIndex)
        {
            var expandedRowsKeys = _configurator.GetExpandedRowsKeys(rowIndex);

            if (!expandedRowsKeys.IsNullOrEmpty())
            {
                NotifyItemChanged(rowIndex);
                NotifyItemRangeInserted(rowIndex + 1, expandedRowsKeys.Count);
            }

            _expandedItemRowIndex = rowIndex;
            _expandedItemRowKeys = expandedRowsKeys;
        }

        /// <summary>
        /// Notifications are sent while the old key count is still known, then the expansion state
        /// is cleared.
        /// </summary>
        private void CollapseRow(int rowIndex)
        {
            if (!_expandedItemRowKeys.IsNullOrEmpty())
            {
                NotifyItemChanged(rowIndex);
                NotifyItemRangeRemoved(rowIndex + 1, _expandedItemRowKeys.Count);
            }

            _expandedItemRowIndex = -1;
            _expandedItemRowKeys = null;
        }

        /// <summary>
        /// Asks every created holder that is a data row to end editing.
        /// </summary>
        internal void EndEditing()
        {
            foreach (var viewHolder in _viewHolders)
                (viewHolder as ITabularDataRow)?.EndEditing();
        }

        #region [List items management]

        /// <summary>
        /// Expansion is dropped because positions may no longer match the new contents; every list
        /// item is loaded under its own index and subscribed to.
        /// </summary>
        private void SetupLoadedItems()
        {
            ClearLoadedItems();

            _expandedItemRowIndex = -1;
            _expandedItemRowKeys = null;

            for (int i = 0; i < _items.Count; i++)
            {
                RegisterItemEvents(_items[i]);
                _loadedItems.Add(i, _items[i]);
            }
        }

        private void ClearLoadedItems()
        {
            if (_loadedItems.Count > 0)
            {
                foreach (var item in _loadedItems)
                    UnregisterItemEvents(item.Value);
            }

            _loadedItems.Clear();
        }

        /// <summary>
        /// With keys contiguous from 0, the entry at sorted position startIndex has key startIndex,
        /// so the loop drops every key from startIndex up. Example: 5 items and an insert at 2
        /// drops keys 2 to 4, then loads indexes 2 to 5 from the 6-item list.
        /// </summary>
        private void RefreshLoadedItems(int startIndex)
        {
            // Out-of-range indexes are ignored; an index equal to the new count, such as a delete
            // of the last item, still drops the items from it on.
            if (startIndex < 0 || startIndex > _items.Count)
                return;

            // Remove outdated items
            while (_loadedItems.Count > startIndex)
            {
                var rowIndex = _loadedItems.Keys[startIndex];
                if (_loadedItems.TryGetValue(rowIndex, out var item))
                {
                    UnregisterItemEvents(item);
                    _loadedItems.Remove(rowIndex);
                }
                else
                {
                    ++startIndex;
                }
            }

            // Add new items
            for (int i = startIndex; i < _items.Count; i++)
            {
                RegisterItemEvents(_items[i]);
                _loadedItems.Add(i, _items[i]);
            }
        }

        private void RegisterItemEvents(object item)
        {
            if (item is INotifyPropertyChanged ipc)
                ipc.PropertyChanged += OnItemPropertyChanged;
        }

        private void UnregisterItemEvents(object item)
        {
            if (item is INotifyPropertyChanged ipc)
                ipc.PropertyChanged -= OnItemPropertyChanged;
        }

        #endregion [List items management]       

        /// <summary>
        /// True when the configurator provides at least one expanded row info.
        /// </summary>
        public bool IsExpandable => !_configurator.ExpandedRowsInfo.IsNullOrEmpty();

        /// <summary>
        /// Only positions strictly after the expanded row and within its key count qualify; with
        /// item 2 expanded into 3 keys, positions 3 to 5 are true and 2 and 6 are false.
        /// </summary>
        internal bool IsExpandedRowIndex(int rowIndex)
        {
            if (_expandedItemRowIndex == -1 || rowIndex <= _expandedItemRowIndex)
                return false;

            if (rowIndex > _expandedItemRowIndex && rowIndex <= _expandedItemRowIndex + (_expandedItemRowKeys?.Count ?? 0))
                return true;

            return false;
        }

        /// <summary>
        /// Requires IsExpandedRowIndex to be true; with item 2 expanded, position 4 gives key index
        /// 1.
        /// </summary>
        internal string GetExpandedRowKey(int rowIndex)
        {
            return _expandedItemRowKeys[rowIndex - _expandedItemRowIndex - 1];
        }

        /// <summary>
        /// IndexOfValue gives the sorted position of the item, which equals its data index because
        /// keys run contiguously from 0; -1 when it is not loaded.
        /// </summary>
        internal int GetRowIndex(object item)
        {
            int rowIndex = -1;
            int dataRowIndex = _loadedItems.IndexOfValue(item);
            if (dataRowIndex >= 0)
                rowIndex = GetRowIndex(dataRowIndex);
            return rowIndex;
        }

        /// <summary>
        /// Last position the row covers, including its detail rows when it is the expanded one.
        /// </summary>
        internal int GetLastRowIndex(int rowIndex)
        {
            if (_expandedItemRowIndex == rowIndex)
                return rowIndex + (_expandedItemRowKeys?.Count ?? 0);

            return rowIndex;
        }

        // Convert data index to related layout item index
        internal int GetRowIndex(int dataIndex)
        {
            if (_expandedItemRowIndex == -1 || dataIndex <= _expandedItemRowIndex)
                return dataIndex;

            return dataIndex + (_expandedItemRowKeys?.Count ?? 0);
        }

        // Convert item index to related data index
        private int GetDataIndex(int rowIndex)
        {
            if (IsExpandedRowIndex(rowIndex))
                return _expandedItemRowIndex;

            if (_expandedItemRowIndex == -1 || rowIndex <= _expandedItemRowIndex)
                return rowIndex;

            return rowIndex - (_expandedItemRowKeys?.Count ?? 0);
        }

        /// <summary>
        /// Returns null when the index is still not loaded, such as an index past the end of the
        /// list or an enumerator expecting no items.
        /// </summary>
        private object GetDataObject(int dataIndex)
        {
            // NOTE: this mechanism support dynamic IDelayedEnumerator instance swapping
            if (!_loadedItems.ContainsKey(dataIndex) && _enumerator != null && _enumerator.ExpectedCount > 0)
            {
                // Starts after the highest loaded index; with 0 to 9 loaded, asking for 14 fetches
                // the next 5 items as 10 to 14.
                var index = _loadedItems.Keys.IsNullOrEmpty() ? -1 : _loadedItems.Keys[_loadedItems.Keys.Count - 1];

                // Move enumerator position
                while (index < dataIndex)
                {
                    ++index;

                    var item = _enumerator.GetNextItem();
                    RegisterItemEvents(item);
                    _loadedItems.Add(index, item);
                }
            }

            if (!_loadedItems.ContainsKey(dataIndex))
                return null;

            return _loadedItems[dataIndex];
        }

        /// <summary>
        /// Ignored while detached. A change on the expanded item refreshes it together with all its
        /// detail rows.
        /// </summary>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_recyclerView == null)
                return;

            // Check if source item is loaded
            var item = _loadedItems.FirstOrDefault(x => Equals(x.Value, sender));
            var rowIndex = GetRowIndex(item.Key);

            // Check if expanded row item is changing - in such a case update children item as well
            if (rowIndex == _expandedItemRowIndex)
                NotifyItemRangeChanged(rowIndex, (_expandedItemRowKeys?.Count ?? 0) + 1);
            else
            {
                // RecyclerView rejects change notifications while it computes a layout, so the
                // notification is posted to run afterwards.
                if (_recyclerView.IsComputingLayout)
                    _recyclerView.Post(() => NotifyItemChanged(rowIndex));
                else
                    NotifyItemChanged(rowIndex);
            }
        }

        private void OnItemsListChanged(object sender, ListChangedEventArgs e)
        {
            // Event indexes are data indexes; they are compared directly with
            // _expandedItemRowIndex because the expanded row's position equals its data index.
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    RefreshLoadedItems(e.NewIndex);
                    // NewIndex is a data index: it is turned into a position past the detail rows
                    // of an expanded item above it, and an expanded item at or after it moves down.
                    NotifyItemInserted(GetRowIndex(e.NewIndex));
                    if (_expandedItemRowIndex >= e.NewIndex)
                        ++_expandedItemRowIndex;
                    break;
                case ListChangedType.ItemDeleted:
                    RefreshLoadedItems(e.NewIndex);
                    // A deleted expanded item takes its detail rows with it; an expanded item
                    // after it moves up.
                    if (_expandedItemRowIndex == e.NewIndex)
                        CollapseRow(_expandedItemRowIndex);
                    NotifyItemRemoved(GetRowIndex(e.NewIndex));
                    if (_expandedItemRowIndex > e.NewIndex)
                        --_expandedItemRowIndex;
                    break;
                case ListChangedType.ItemMoved:
                    // Handled as the removal at the old index and the insert at the new one, so
                    // the loaded items and positions follow the move; a moved expanded item is
                    // collapsed.
                    OnItemsListChanged(sender, new ListChangedEventArgs(ListChangedType.ItemDeleted, e.OldIndex));
                    OnItemsListChanged(sender, new ListChangedEventArgs(ListChangedType.ItemAdded, e.NewIndex));
                    break;
                case ListChangedType.Reset:
                    // Reloads every item, dropping any expansion, and redraws the whole list.
                    SetupLoadedItems();
                    NotifyDataSetChanged();
                    break;
                default:
                    break;
            }
        }
    }
}
