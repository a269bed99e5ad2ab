/*
 * Presents a filtered and/or sorted view over an IList<T> without reordering or copying the inner
 * list. Filtering builds _filterIndex, a list of ListItem entries (item plus inner-list position)
 * for items that pass the specification. Sorting builds _sortIndex, sorted by item, property value
 * or custom sort value. When both are active, GetFilteredSortedListItems intersects the two into a
 * cached _filterSortIndex that is dropped whenever either index is rebuilt. Indexers, IndexOf and
 * enumeration translate between view positions and inner positions, and descending order is
 * produced by mirroring positions rather than reversing the index. Mutations go straight to the
 * inner list; when that list is an IBindingList its ListChanged events come back through
 * _bindingList_ListChanged, which patches the indices and re-raises them with view positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;

namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// Imitates a classic frameworks binding list view so elements wrapped in a binding source
    /// may be sorted and filtered.
    /// It implements the <see cref="IBindingListView"/> interface and the <see cref="IBindingList"/>
    /// pipeline, providing sorting and filtering capabilities for applications that must sort or
    /// filter collections of arbitrary objects in a list-style manner.
    /// <see cref="BindingListView{T}"/> is wrapped around an existing <see cref="IList{T}"/>
    /// implementation; when that list is an <see cref="IBindingList"/> its change notifications are
    /// forwarded. Generic definition allows elements to be strongly typed and implements <see cref="IList{T}"/>.
    /// The <see cref="RemoveAt"/>, <see cref="Remove"/> and <see cref="Clear"/> methods can track deleted
    /// elements that might be rolled back. Collection modification methods always refer to the
    /// unfiltered and unsorted elements of the source collection (inner list). Indexes of list changed
    /// notifications are updated based on the current filter/sort applied.
    /// </summary>
    public class BindingListView<T> : IList<T>, IBindingListViewEx
    {
        /// <summary>
        /// The wrapped list; every add, insert and remove is applied here, and every BaseIndex
        /// stored in the indices is a position in this list.
        /// </summary>
        private readonly IList<T> _list;
        /// <summary>
        /// Set only when the inner list implements IBindingList; the IBindingList members below
        /// forward to _bindingList only in that case and otherwise report false, -1 or default
        /// values.
        /// </summary>
        private readonly bool _supportsBinding;
        private readonly IBindingList _bindingList;

        private bool _trackDeletedItems = false;
        /// <summary>
        /// Pairs of inner-list index and removed item, appended in deletion order so that
        /// RollbackDeletedItems can replay them backwards.
        /// </summary>
        protected readonly List<KeyValuePair<int, T>> _deletedItems = new List<KeyValuePair<int, T>>();

        /// <summary>
        /// Becomes true once ApplyFilterCore has run and stays true until RemoveFilterCore, even if
        /// the specification matched nothing.
        /// </summary>
        private bool _filtered;
        private IFilterSpecification<T> _filterSpecification;
        /// <summary>
        /// Entries are kept in ascending BaseIndex order: ApplyFilterCore scans the inner list
        /// front to back, and the ItemAdded handler inserts at the matching position.
        /// </summary>
        private readonly List<ListItem> _filterIndex = new List<ListItem>();

        private bool _sorted;
        /// <summary>
        /// _sortDescriptor names a property and a direction, while _sortComparer compares whole
        /// items; GetSortKey and ApplySortCore let a non-null comparer take precedence.
        /// </summary>
        private PropertySortDescriptor _sortDescriptor;
        /// <summary>
        /// Lazily resolved cache of the descriptor's property, filled by SortProperty and cleared
        /// whenever the sort changes.
        /// </summary>
        private PropertyDescriptor _sortProperty;
        private IComparer<T> _sortComparer;
        /// <summary>
        /// Computed once per instance from T, so the custom sort value is used for every item or
        /// for none.
        /// </summary>
        private readonly bool _hasCustomSortCallback;

        /// <summary>
        /// Always sorted ascending by key or comparer; a descending view is obtained by mirroring
        /// positions in GetCurrentIndex, GetOriginalIndex and ListEnumerator.
        /// </summary>
        private readonly List<ListItem> _sortIndex = new List<ListItem>();
        /// <summary>
        /// Cached intersection of the sort index with the filter index, in sort order; null means
        /// it must be rebuilt on next use.
        /// </summary>
        private List<ListItem> _filterSortIndex;

        private EventHandlerList _events = null;
        private bool _suppressListChangedNotifications;
        /// <summary>
        /// Number of notifications swallowed while suspended; only whether it is above zero matters
        /// on resume.
        /// </summary>
        private int _listChangedNotificationsCount;

        /// <summary>
        /// Created on first access, so a view with no subscribers never allocates a handler list.
        /// </summary>
        protected EventHandlerList Events
        {
            get
            {
                if (_events == null)
                {
                    _events = new EventHandlerList();
                }
                return _events;
            }
        }

        private static readonly object EVENT_LIST_CHANGED = new object();
        public event ListChangedEventHandler ListChanged
        {
            add
            {
                Events.AddHandler(EVENT_LIST_CHANGED, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_LIST_CHANGED, value);
            }
        }

        /// <summary>
        /// While notifications are suspended the event is counted and dropped;
        /// ResumeListChangedNotifications replaces all of them with a single Reset.
        /// </summary>
        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            if (_suppressListChangedNotifications)
            {
                _listChangedNotificationsCount++;
                return;
            }

            ListChangedEventHandler list_changed = (ListChangedEventHandler)Events[EVENT_LIST_CHANGED];
            if (list_changed != null)
            {
                list_changed(this, e);
            }
        }

        #region Construction

        /// <summary>
        /// A null list is rejected by Guard. Subscribing to the inner binding list is what keeps
        /// the filter and sort indices aligned with changes made to it; a plain IList&lt;T&gt; gets
        /// no such updates.
        /// </summary>
        public BindingListView(IList<T> list)
        {
            Guard.ArgumentNull(list, nameof(list));
            this._list = list;
            if (_list is IBindingList)
            {
                _supportsBinding = true;
                _bindingList = (IBindingList)_list;
                _bindingList.ListChanged += _bindingList_ListChanged;
            }
            _hasCustomSortCallback = typeof(ICustomSortCallback).IsAssignableFrom(typeof(T));
        }

        /// <summary>
        /// Translates inner-list change events into view terms. With neither filter nor sort
        /// active, view positions equal inner positions, so the event is forwarded unchanged.
        /// Otherwise the indices are patched first and the event is re-raised with the item's view
        /// position, or suppressed when the item is hidden by the filter.
        /// </summary>
        private void _bindingList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (_filtered || _sorted)
            {
                T item;
                bool addedToFilletered;

                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:
                        // The inner list has already inserted the item, so e.NewIndex is its final
                        // inner position.
                        item = _list[e.NewIndex];
                        addedToFilletered = false;

                        // Shifts entries at or after the insertion point up by one; for entries
                        // with base indices 2 and 5 and an insert at 3, they become 2 and 6.
                        if (_filtered)
                        {
                            foreach (ListItem li in _filterIndex)
                            {
                                if (li.BaseIndex >= e.NewIndex)
                                {
                                    li.BaseIndex++;
                                }
                            }
                        }

                        if (_filtered && _filterSpecification.IsSatisfiedBy(item))
                        {
                            // Finds where the new entry belongs to keep the filter index in
                            // inner-list order; with base indices 2 and 6 and a new item at 3, the
                            // position is 1, and -1 from FindIndex means append.
                            var filterPosition = _filterIndex.FindIndex(entry => entry.BaseIndex > e.NewIndex);
                            if (filterPosition < 0)
                                filterPosition = _filterIndex.Count;
                            _filterIndex.Insert(filterPosition, new ListItem(item, e.NewIndex));
                            addedToFilletered = true;

                            // With a filter and no sort, the position in the filter index is the
                            // view position; when sorted, the event is raised below instead.
                            if (!_sorted)
                            {
                                OnListChanged(new ListChangedEventArgs(e.ListChangedType, filterPosition));
                            }
                        }

                        if (_sorted)
                        {
                            // An item appended at the end adds one entry and re-sorts the index;
                            // an insert in the middle would require shifting every later
                            // BaseIndex, so the whole sort index is rebuilt instead and a Reset is
                            // raised.
                            if (e.NewIndex == _list.Count - 1)
                            {
                                _sortIndex.Add(new ListItem(GetSortKey(item), e.NewIndex));
                                if (_sortComparer != null)
                                    _sortIndex.Sort(new ListItemComparer(_sortComparer));
                                else
                                    _sortIndex.Sort();

                                // Drops the cached intersection so that it is rebuilt with the new
                                // entry.
                                if (addedToFilletered)
                                    _filterSortIndex = null;

                                // A negative position means the new item is hidden by the filter,
                                // so no event is raised.
                                var newIndex = GetCurrentIndex(e.NewIndex);
                                if (newIndex < 0)
                                    return;

                                OnListChanged(new ListChangedEventArgs(e.ListChangedType, newIndex));
                            }
                            else
                            {
                                ApplySortCore(true);
                            }
                        }

                        break;

                    case ListChangedType.ItemChanged:
                        // Replaces the entry in place with the item now at that inner position;
                        // entries for items outside the filter produce no event.
                        if (_filtered)
                        {
                            var currentIndex = GetFilteredIndex(e.NewIndex);
                            if (currentIndex > -1)
                            {
                                _filterIndex[currentIndex] = new ListItem(_list[e.NewIndex], e.NewIndex);
                                if (!_sorted)
                                    OnListChanged(new ListChangedEventArgs(e.ListChangedType, currentIndex));
                            }
                        }

                        if (_sorted)
                        {
                            // Reports the change at the item's current view position; the sort
                            // index is not re-sorted here.
                            var sortedPosition = GetCurrentIndex(e.NewIndex);
                            if (sortedPosition > -1)
                                OnListChanged(new ListChangedEventArgs(e.ListChangedType, sortedPosition));
                        }

                        break;

                    case ListChangedType.ItemDeleted:
                        // Computed before any index is patched, so this is the view position the
                        // deleted item occupied.
                        var deletedPosition = GetCurrentIndex(e.NewIndex);

                        // With a comparer sort, ApplyFilter rebuilds both indices from the inner
                        // list, which already raises a Reset; the deletion is then also reported
                        // at its old view position.
                        if (_sortComparer != null)
                        {
                            ApplyFilter(_filterSpecification, _sortComparer);
                            OnListChanged(new ListChangedEventArgs(e.ListChangedType, deletedPosition));
                            break;
                        }

                        if (_filtered)
                        {
                            // Removes the deleted item's entry and shifts later entries down; base
                            // indices 2, 4 and 7 with index 4 deleted become 2 and 6.
                            var oldIndex = GetFilteredIndex(e.NewIndex);
                            if (oldIndex > -1)
                            {
                                _filterIndex.RemoveAt(oldIndex);
                            }

                            foreach (ListItem li in _filterIndex)
                            {
                                if (li.BaseIndex > e.NewIndex)
                                {
                                    li.BaseIndex--;
                                }
                            }

                            if (oldIndex > -1 && !_sorted)
                                OnListChanged(new ListChangedEventArgs(e.ListChangedType, deletedPosition));
                        }

                        if (_sorted)
                        {
                            // GetSortedIndex returns the raw position in the ascending sort index,
                            // without descending mirroring, which is what RemoveAt needs here.
                            var sortIndex = GetSortedIndex(e.NewIndex);
                            if (sortIndex >= 0 && sortIndex < _sortIndex.Count)
                            {
                                _sortIndex.RemoveAt(sortIndex);

                                foreach (ListItem li in _sortIndex)
                                {
                                    if (li.BaseIndex > e.NewIndex)
                                    {
                                        li.BaseIndex--;
                                    }
                                }
                            }

                            // The intersection may still contain the removed entry, so it is
                            // discarded.
                            _filterSortIndex = null;

                            OnListChanged(new ListChangedEventArgs(e.ListChangedType, deletedPosition));
                        }
                        break;

                    // Schema changes do not involve item positions and pass through unchanged.
                    case ListChangedType.PropertyDescriptorAdded:
                    case ListChangedType.PropertyDescriptorChanged:
                    case ListChangedType.PropertyDescriptorDeleted:
                        OnListChanged(e);
                        break;

                    default:
                        // Any other change, such as Reset or ItemMoved, rebuilds the active
                        // indices without their own events and then raises one Reset.
                        if (_sortComparer != null || _sortDescriptor != null)
                            ApplySortCore(false);
                        if (_filterSpecification != null)
                            ApplyFilterCore(false);
                        OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                        break;
                }
            }
            else
            {
                OnListChanged(e);
            }
        }

        #endregion

        /// <summary>
        /// Suspension is a flag, not a counter, so nested Suspend calls are undone by a single
        /// Resume.
        /// </summary>
        public void SuspendListChangedNotifications()
        {
            _suppressListChangedNotifications = true;
        }

        /// <summary>
        /// A Reset is raised only if at least one notification was swallowed while suspended.
        /// </summary>
        public void ResumeListChangedNotifications()
        {
            _suppressListChangedNotifications = false;
            if (_listChangedNotificationsCount > 0)
            {
                _listChangedNotificationsCount = 0;
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }

        public bool IsListChangedSuspended
        {
            get
            {
                return !_suppressListChangedNotifications;
            }
        }

        /// <summary>
        /// Multi-column sorting is not available, and SupportsAdvancedSorting reports false to
        /// match.
        /// </summary>
        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            throw new NotSupportedException();
        }

        #region IBindingViewListEx Members

        /// <summary>
        /// Returns the specification's ToString text, or an empty string with no filter; setting it
        /// throws because filters are passed only as IFilterSpecification&lt;T&gt; objects through
        /// ApplyFilter.
        /// </summary>
        public string Filter
        {
            get
            {
                if (_filterSpecification != null)
                    return _filterSpecification.ToString();
                else
                    return string.Empty;
            }
            set { throw new InvalidOperationException("Use ApplyFilter method"); }
        }

        public IFilterSpecification<T> CurrentFilterSpecification
        {
            get { return _filterSpecification; }
        }
       
        public void RemoveFilter()
        {
            RemoveFilterCore(true);
        }

        /// <summary>
        /// Resets every piece of filter state, including the cached intersection; callers that
        /// raise their own Reset afterwards pass false to avoid a second event.
        /// </summary>
        private void RemoveFilterCore(bool raiseListChangedEvent)
        {
            _filterIndex.Clear();
            _filterSpecification = null;
            _filtered = false;
            _filterSortIndex = null;

            if (raiseListChangedEvent)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }

        /// <summary>
        /// No sort description collection is exposed, consistent with SupportsAdvancedSorting
        /// returning false.
        /// </summary>
        public ListSortDescriptionCollection SortDescriptions
        {
            get { return null; }
        }

        public bool SupportsAdvancedSorting
        {
            get { return false; }
        }

        public bool SupportsFiltering
        {
            get { return true; }
        }

        #endregion

        #region IEnumerable<T> Member

        /// <summary>
        /// Chooses the enumerator source from the current state: the filter-sort intersection when
        /// both are active, the sort index alone, the filter index alone, or the inner list's own
        /// enumerator when neither applies. A filter-only view is walked forward, hence direction
        /// None.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            if (_filtered && _sorted)
                return new ListEnumerator(_list, _filterIndex, _sortIndex, GetFilteredSortedListItems(), _sortDescriptor != null ? _sortDescriptor.Direction : Fenrovo.CompactFramework.ComponentModel.SortDirection.Ascending);
            else if (_sorted)
                return new ListEnumerator(_list, null, _sortIndex, null, _sortDescriptor != null ? _sortDescriptor.Direction : Fenrovo.CompactFramework.ComponentModel.SortDirection.Ascending);
            else if (_filtered)
                return new ListEnumerator(_list, _filterIndex, null, null, Fenrovo.CompactFramework.ComponentModel.SortDirection.None);
            else
                return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IList<T> Implementation
        protected IList<T> InnerList
        {
            get { return _list; }
        }

        /// <summary>
        /// Only filtering changes the count; sorting reorders items without hiding any.
        /// </summary>
        public int Count
        {
            get
            {
                if (_filtered)
                    return _filterIndex.Count;
                else
                    return _list.Count;
            }
        }

        #region IList<T> Members
        /// <summary>
        /// Reads and writes go to the inner item at the translated position; an out-of-range view
        /// index surfaces as an exception from the index lookup.
        /// </summary>
        public T this[int index]
        {
            get { 
                if (_filtered || _sorted)
                    return _list[GetOriginalIndex(index)];
                else
                    return _list[index];
            }
            set
            {
                if (_filtered || _sorted)
                    _list[GetOriginalIndex(index)] = value;
                else
                    _list[index] = value;
            }
        }

        /// <summary>
        /// Builds a new read-only snapshot of the items in deletion order on each call, so later
        /// deletions do not appear in an already returned collection.
        /// </summary>
        public ReadOnlyCollection<T> DeletedItems
        {
            get
            {
                return new ReadOnlyCollection<T>(_deletedItems.Select(kvp => kvp.Value).ToList());
            }
        }

        /// <summary>
        /// Changing the flag in either direction discards recorded deletions; assigning the current
        /// value keeps them.
        /// </summary>
        public bool TrackDeletedItems
        {
            get { return _trackDeletedItems; }
            set
            {
                if (_trackDeletedItems != value)
                {
                    _trackDeletedItems = value;
                    _deletedItems.Clear();
                }
            }
        }

        /// <summary>
        /// Forgets recorded deletions without restoring them.
        /// </summary>
        public void ClearDeletedItems()
        {
            _deletedItems.Clear();
        }

        /// <remarks>Rollback items in the raw unsorted and unfiltered inner list</remarks>
        public void RollbackDeletedItems()
        {
            // Without tracking nothing is recorded, so there is nothing to restore.
            if (!this.TrackDeletedItems)
                return;

            // Replays newest first so that each recorded index refers to the list as it was at
            // that deletion. Removing A at 0 from A, B, C and then C at 1 records (0,A) and (1,C);
            // reinserting C at 1 gives B, C, and then A at 0 gives A, B, C.
            for(int i = _deletedItems.Count - 1; i >= 0; i--)
            {
                var originalIndex = _deletedItems[i].Key;
                var deletedItem = _deletedItems[i].Value;
                // A recorded index at or beyond the current count cannot be used for an insert, so
                // the item is appended instead.
                if(originalIndex < _list.Count)
                    InsertCore(originalIndex, deletedItem);
                else
                    AddCore(deletedItem);
            }

            // Reinsertion goes through InsertCore and AddCore, which do not record deletions;
            // clearing afterwards keeps a second rollback from inserting the items again.
            ClearDeletedItems();
        }
        #endregion
        #endregion

        #region IBindingListView Impl

        #region Filter
        /// <summary>
        /// Filters without a comparer; any previous comparer is replaced by null.
        /// </summary>
        public void ApplyFilter(IFilterSpecification<T> filterSpecification)
        {
            ApplyFilter(filterSpecification, (IComparer<T>)null);
        }

        /// <summary>
        /// The default sort orders the items themselves with Comparer&lt;T&gt;.Default.
        /// </summary>
        public void ApplyFilter(IFilterSpecification<T> filterSpecification, bool applyDefaultSort)
        {
            ApplyFilter(filterSpecification, applyDefaultSort ? Comparer<T>.Default : null);
        }

        /// <summary>
        /// Stores both arguments, replacing any earlier filter and comparer even when they are
        /// null. When a comparer is given, the filter step raises no event and ApplySortCore raises
        /// the single Reset; a null specification removes the filter.
        /// </summary>
        public void ApplyFilter(IFilterSpecification<T> filterSpecification, IComparer<T> sortComparer)
        {
            _filterSpecification = filterSpecification;
            _sortComparer = sortComparer;
            if (_filterSpecification != null)
                ApplyFilterCore(_sortComparer == null);
            else
                RemoveFilterCore(_sortComparer == null);

            if (_sortComparer != null)
                ApplySortCore(true);
        }

        /// <summary>
        /// Rebuilds the filter index from scratch by scanning the inner list in order, so entries
        /// come out in ascending BaseIndex order. _filterSpecification must be non-null here. The
        /// cached intersection is dropped because it depends on this index.
        /// </summary>
        private void ApplyFilterCore(bool raiseListChangedEvent)
        {
            _filterIndex.Clear();
            _filtered = false;

            int i = 0;
            foreach (T item in _list)
            {
                if (_filterSpecification.IsSatisfiedBy(item))
                    _filterIndex.Add(new ListItem(item, i));

                i++;
            }

            _filtered = true;
            _filterSortIndex = null;

            if (raiseListChangedEvent)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }

        /// <summary>
        /// Linear search from an inner position to a position in the filter index; returns the
        /// input unchanged when unfiltered and -1 when the item is hidden.
        /// </summary>
        private int GetFilteredIndex(int originalIndex)
        {
            if (!_filtered)
                return originalIndex;

            for (int i = 0; i < _filterIndex.Count; i++)
            {
                if (_filterIndex[i].BaseIndex == originalIndex)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Linear search from an inner position to a position in the ascending sort index, without
        /// mirroring for descending order; returns the input unchanged when unsorted.
        /// </summary>
        private int GetSortedIndex(int originalIndex)
        {
            if (!_sorted)
                return originalIndex;

            for (int i = 0; i < _sortIndex.Count; i++)
            {
                if (_sortIndex[i].BaseIndex == originalIndex)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Converts an inner-list position to a view position, the inverse of GetOriginalIndex.
        /// With a descending sort the ascending position is mirrored: with five sorted entries,
        /// ascending position 1 becomes view position 3. With filter and sort both active, the
        /// search runs over the intersection, and -1 means the item is hidden.
        /// </summary>
        private int GetCurrentIndex(int originalIndex)
        {
            if (originalIndex < 0)
                return -1;

            if (!_filtered && !_sorted)
                return originalIndex;

            if (_sorted)
            {
                if (!_filtered)
                {
                    var sortedIndex = 0;
                    for (int i = 0; i < _sortIndex.Count; i++)
                    {
                        if (_sortIndex[i].BaseIndex == originalIndex)
                        {
                            sortedIndex = i;
                            break;
                        }
                    }

                    if (_sortDescriptor != null && _sortDescriptor.Direction == Fenrovo.CompactFramework.ComponentModel.SortDirection.Descending)
                        sortedIndex = _sortIndex.Count - 1 - sortedIndex;

                    return sortedIndex;
                }

                var filteredSortItems = GetFilteredSortedListItems();

                for (int i = 0; i < filteredSortItems.Count; i++)
                {
                    if (filteredSortItems[i].BaseIndex == originalIndex)
                    {
                        int sortedIndex = i;

                        if (_sortDescriptor != null && _sortDescriptor.Direction == Fenrovo.CompactFramework.ComponentModel.SortDirection.Descending)
                            sortedIndex = filteredSortItems.Count - 1 - sortedIndex;

                        return sortedIndex;
                    }
                }

                return -1;
            }
            else
            {
                // Filter-only views map through the filter index directly.
                return GetFilteredIndex(originalIndex);
            }
        }

        /// <summary>
        /// Converts a view position to an inner-list position. Negative input gives -1, and
        /// positions past the view's end throw from the List indexer. Descending mirroring comes
        /// first: with five entries, view position 0 reads ascending entry 4.
        /// </summary>
        private int GetOriginalIndex(int currentIndex)
        {
            if (currentIndex < 0)
                return -1;

            if (!_filtered && !_sorted)
                return currentIndex;

            if (_sorted)
            {
                if (!_filtered)
                {
                    if (_sortDescriptor != null && _sortDescriptor.Direction == Fenrovo.CompactFramework.ComponentModel.SortDirection.Descending)
                        currentIndex = _sortIndex.Count - 1 - currentIndex;

                    return _sortIndex[currentIndex].BaseIndex;  // Direct reference to source index of unfiltered but sorted elements
                }

                // With a filter, the mirrored position is taken within the intersection's count,
                // not the full sort index.
                var items = GetFilteredSortedListItems();

                if (_sortDescriptor != null && _sortDescriptor.Direction == Fenrovo.CompactFramework.ComponentModel.SortDirection.Descending)
                    currentIndex = items.Count - 1 - currentIndex;

                return items[currentIndex].BaseIndex;
            }
            else
            {
                return _filterIndex[currentIndex].BaseIndex;    // Direct reference to source index of filtered but unsorted elements
            }
        }

        /// <summary>
        /// Builds the intersection lazily and caches it until an index is rebuilt. Equal counts are
        /// taken to mean the sort index holds exactly the filtered items, as happens when
        /// ApplySortCore builds a comparer sort under a filter, so it is copied directly.
        /// Otherwise, sort entries whose BaseIndex also appears in the filter index are kept in
        /// sort order, at a cost proportional to the product of both sizes.
        /// </summary>
        private List<ListItem> GetFilteredSortedListItems()
        {
            if (_filterSortIndex == null)
            {
                _filterSortIndex = new List<ListItem>(_filterIndex.Count);
                if (_filterIndex.Count == _sortIndex.Count)
                    _filterSortIndex.AddRange(_sortIndex);
                else
                {
                    for (var i = 0; i < _sortIndex.Count; i++)
                    {
                        var i2 = i;
                        if (_filterIndex.Find(item => item.BaseIndex == _sortIndex[i2].BaseIndex) != null)
                        {
                            _filterSortIndex.Add(_sortIndex[i]);
                        }
                    }
                }
            }

            return _filterSortIndex;
        }
        #endregion

        #region Sort
        /// <summary>
        /// With a comparer, the key must be the item itself because ListItemComparer casts keys
        /// back to T. With a property sort, the key is the custom sort value when T implements
        /// ICustomSortCallback, or else the property's value. Without either, the item itself is
        /// compared through ListItem.CompareTo.
        /// </summary>
        private object GetSortKey(T item)
        {
            if (_sortComparer == null && SortProperty != null)
            {
                if (_hasCustomSortCallback)
                    return ((ICustomSortCallback)item).GetCustomSortValue(SortProperty);
                else
                    return SortProperty.GetValue(item);
            }

            return item;
        }
        #endregion

        #region List Overrides (None IBindingListView)
        /// <summary>
        /// The Core methods take inner-list positions and bypass deletion tracking; the view learns
        /// of the change only through the inner list's ListChanged events.
        /// </summary>
        protected void AddCore(T item)
        {
            _list.Add(item);
        }

        protected void InsertCore(int originalIndex, T item)
        {
            _list.Insert(originalIndex, item);
        }
        
        protected void RemoveCore(int originalIndex)
        {
            _list.RemoveAt(originalIndex);
        }

        protected bool RemoveCore(T item)
        {
            return _list.Remove(item);
        }

        /// <summary>
        /// Overridable hook for each tracked deletion; the index is the item's inner-list position
        /// at the moment of removal.
        /// </summary>
        protected virtual void TrackDeletedItem(int originalIndex, T deletedItem)
        {
            _deletedItems.Add(new KeyValuePair<int, T>(originalIndex, deletedItem));
        }

        #region IList<T> Members
        /// <summary>
        /// Searches the inner list, then maps the result to a view position; items that are absent
        /// or hidden by the filter give -1.
        /// </summary>
        public int IndexOf(T item)
        {
            return GetCurrentIndex(_list.IndexOf(item));
        }

        /// <summary>
        /// A view position equal to Count has no inner counterpart, so the item is appended to the
        /// inner list. Otherwise it is inserted before the inner item currently shown at that view
        /// position; a sorted view may then show it elsewhere.
        /// </summary>
        public void Insert(int index, T item)
        {
            if (index == Count)
                AddCore(item);
            else
                InsertCore(GetOriginalIndex(index), item);
        }

        public void RemoveAt(int index)
        {
            RemoveAt(index, _trackDeletedItems);
        }

        /// <summary>
        /// The inner position and the item are read before removal, while the view still maps the
        /// index to the same element.
        /// </summary>
        protected void RemoveAt(int index, bool trackDelete)
        {
            if(trackDelete)
            {
                var deletedItem = this[index];
                TrackDeletedItem(GetOriginalIndex(index), deletedItem);
            }
            RemoveCore(GetOriginalIndex(index));
        }
        #endregion
        
        #region ICollection<T> Members

        /// <summary>
        /// Always appends to the inner list; where the item appears in the view depends on the
        /// filter and sort.
        /// </summary>
        public void Add(T item)
        {
            AddCore(item);
        }

        public void Clear()
        {
            // Track single remove operations over time for each element of the filtered collection view
            // to track items in inner list that match the actual filter.
            if (_filtered) 
            {
                // Only the items visible through the filter are removed, one by one through
                // RemoveAt so that each removal can be tracked; hidden items stay in the inner
                // list.
                for (var i = this.Count - 1; i >= 0; i--)
                {
                    RemoveAt(i);
                }
            }
            else
            {
                // Each item is recorded with index 0 in list order, so for A, B, C the reverse
                // replay in RollbackDeletedItems appends C to the empty list and then inserts B
                // and A at 0, restoring A, B, C.
                if(_trackDeletedItems)
                {
                    // Track all unsorted and unfiltered items in the define order of the inner list
                    // in case of clearing the whole raw list
                    for(var i = 0; i < _list.Count; i++)
                        TrackDeletedItem(0, _list[i]);
                }
                _list.Clear();
            }
        }

        /// <summary>
        /// When filtered, an item present in the inner list but hidden by the filter counts as
        /// absent.
        /// </summary>
        public bool Contains(T item)
        {
            if (!_filtered)
                return _list.Contains(item);
            else
                return this.IndexOf(item) == -1 ? false : true;
        }

        /// <summary>
        /// Copies in view order, starting at arrayIndex; the destination array must have room for
        /// Count elements.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            int i = arrayIndex;
            foreach (T item in this)
            {
                array[i] = item;
                i++;
            }
        }

        public bool IsReadOnly
        {
            get { return _list.IsReadOnly; }
        }

        /// <summary>
        /// Uses the tracking setting that is current at the time of the call.
        /// </summary>
        public bool Remove(T item)
        {
            return Remove(item, _trackDeletedItems);
        }

        /// <summary>
        /// Records the first matching inner position only when the item is found, so removing an
        /// absent item leaves no record; the return value comes from the inner list's Remove.
        /// </summary>
        protected bool Remove(T item, bool trackDelete)
        {
            if(trackDelete)
            {
                var index = _list.IndexOf(item);
                if (index >= 0)
                    TrackDeletedItem(index, item);
            }
            return RemoveCore(item);
        }
        #endregion
        #endregion

        #region IBindingList Members

        /// <summary>
        /// Index hints are forwarded to the inner binding list; on a plain list they are ignored.
        /// </summary>
        public void AddIndex(PropertyDescriptor property)
        {
            if (_supportsBinding)
                _bindingList.AddIndex(property);
        }

        /// <summary>
        /// The new item is created by the inner binding list, and its insertion arrives through the
        /// ListChanged handler; without binding support nothing is added and default(T) is
        /// returned.
        /// </summary>
        public object AddNew()
        {
            if (_supportsBinding)
                return (T)_bindingList.AddNew();
            else
                return default(T);
        }

        /// <summary>
        /// All three permissions are false unless the inner list is a binding list that grants
        /// them.
        /// </summary>
        public bool AllowEdit
        {
            get { return (_supportsBinding && _bindingList.AllowEdit); }
        }

        public bool AllowNew
        {
            get { return (_supportsBinding && _bindingList.AllowNew); }
        }

        public bool AllowRemove
        {
            get { return (_supportsBinding && _bindingList.AllowRemove); }
        }

        /// <summary>
        /// Converts the property and direction into a name-based descriptor; the property's name
        /// must resolve on T for SortProperty to find it again.
        /// </summary>
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            var sort = new PropertySortDescriptor(property.Name, direction == ListSortDirection.Ascending ? Fenrovo.CompactFramework.ComponentModel.SortDirection.Ascending : Fenrovo.CompactFramework.ComponentModel.SortDirection.Descending);
            ApplySort(sort);
        }

        /// <summary>
        /// Clears the comparer and the cached property so that GetSortKey sorts by the descriptor.
        /// A null descriptor or direction None removes the sort instead.
        /// </summary>
        public void ApplySort(PropertySortDescriptor sortDescriptor)
        {
            _sortDescriptor = sortDescriptor;
            _sortProperty = null;
            _sortComparer = null;

            if (_sortDescriptor != null && _sortDescriptor.Direction != Fenrovo.CompactFramework.ComponentModel.SortDirection.None)
                ApplySortCore(true);
            else
                this.RemoveSort();
        }

        /// <summary>
        /// Sorts the items themselves with Comparer&lt;T&gt;.Default, replacing any property sort.
        /// </summary>
        public void ApplyDefaultSort()
        {
            _sortComparer = Comparer<T>.Default;
            _sortDescriptor = null;
            _sortProperty = null;
            ApplySortCore(true);
        }

        /// <summary>
        /// A null comparer removes sorting entirely, with its own Reset.
        /// </summary>
        public void ApplySort(IComparer<T> comparer)
        {
            _sortComparer = comparer;
            _sortDescriptor = null;
            _sortProperty = null;

            if (_sortComparer != null)
                ApplySortCore(true);
            else
                this.RemoveSort();
        }

        /// <summary>
        /// Rebuilds the sort index from the inner list and raises Reset when asked. A comparer sort
        /// keys entries by the items themselves and, when a filter specification exists, admits
        /// only items that satisfy it. Other sorts key every item through GetSortKey. List.Sort is
        /// not stable, so items with equal keys may change relative order between rebuilds.
        /// </summary>
        private void ApplySortCore(bool raiseListChangedEvent)
        {
            _sortIndex.Clear();

            _sorted = false;

            if (_sortComparer != null)
            {
                // apply an IComparer<T> rather than a IComparer
                if (_filterSpecification != null)
                {
                    int i = 0;
                    foreach (T item in _list)
                    {
                        if (_filterSpecification.IsSatisfiedBy(item))
                            _sortIndex.Add(new ListItem(item, i));

                        i++;
                    }
                }
                else
                {
                    int i = 0;
                    foreach (T item in _list)
                    {
                        _sortIndex.Add(new ListItem(item, i));

                        i++;
                    }
                }
            }
            else
            {
                int i = 0;
                foreach (T item in _list)
                {
                    _sortIndex.Add(new ListItem(GetSortKey(item), i));

                    i++;
                }
            }

            // The comparer sort requires item keys, which the branch above guarantees; other sorts
            // use ListItem.CompareTo.
            if (_sortComparer != null)
                _sortIndex.Sort(new ListItemComparer(_sortComparer));
            else
                _sortIndex.Sort();

            _sorted = true;

            _filterSortIndex = null;

            if (raiseListChangedEvent)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }

        /// <summary>
        /// The inner list's result is an inner-list position, so it is translated into a view
        /// position; without binding support the result is -1.
        /// </summary>
        public virtual int Find(PropertyDescriptor property, object key)
        {
            if (_supportsBinding)
                return GetCurrentIndex(_bindingList.Find(property, key));
            else
                return -1;
        }

        public bool IsSorted
        {
            get { return _sorted; }
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
            if (_supportsBinding)
                _bindingList.RemoveIndex(property);
        }

        public void RemoveSort()
        {
            RemoveSortCore(true);
        }

        /// <summary>
        /// Clears all sort state but leaves the filter in place; the intersection cache is dropped
        /// because it is ordered by the sort index.
        /// </summary>
        private void RemoveSortCore(bool raiseListChangedEvent)
        {
            _sortIndex.Clear();
            _sortDescriptor = null;
            _sortProperty = null;
            _sortComparer = null;
            _sorted = false;

            _filterSortIndex = null;

            if (raiseListChangedEvent)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }

        /// <summary>
        /// Reports Ascending whenever there is no descriptor, which includes comparer sorts.
        /// </summary>
        public ListSortDirection SortDirection
        {
            get { return _sortDescriptor == null ? ListSortDirection.Ascending : _sortDescriptor.GetListSortDirection(); }
        }

        public PropertyDescriptor SortProperty
        {
            // Looks the descriptor's property up by name on T through TypeDescriptor and caches
            // the result; the value is null when there is no descriptor or no property of that
            // name.
            get { return _sortProperty ?? (_sortProperty = _sortDescriptor == null ? null : TypeDescriptor.GetProperties(typeof(T))[_sortDescriptor.PropertyName]); }
        }

        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        public bool SupportsSearching
        {
            get { return (_supportsBinding && _bindingList.SupportsSearching); }
        }

        public bool SupportsSorting
        {
            get { return true; }
        }

        #endregion

        #region IList Members

        /// <summary>
        /// Returns the view position of the appended item, or 0 when the filter hides it; a value
        /// of the wrong type fails the cast before anything is added.
        /// </summary>
        int IList.Add(object value)
        {
            Add((T)value);
            var index = GetCurrentIndex(_list.Count - 1);
            if(index > -1)
                return index;
            else
                return 0;
        }

        bool IList.Contains(object value)
        {
            return Contains((T)value);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf((T)value);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (T)value);
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        void IList.Remove(object value)
        {
            Remove((T)value);
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (T)value;
            }
        }
        #endregion

        #region ICollection Members

        /// <summary>
        /// Copies through a T[] in view order so that the destination can be any compatible Array;
        /// the copy starts at the given index.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            T[] array2 = new T[Count];
            CopyTo(array2, 0);
            Array.Copy(array2, 0, array, index, array2.Length);
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Locks on the inner list, so the view and code locking the same list share one lock.
        /// </summary>
        object ICollection.SyncRoot
        {
            get { return _list; }
        }
        #endregion

        #endregion

        #region IDisposable

        /// <summary>
        /// Called by <see cref="Dispose">Dispose</see>.
        /// Stops listening to inner binding list changes, clears the inner binding list when it
        /// raises item changed events, disposes disposable items and removes the current
        /// filtering and sorting indices.
        /// </summary>
        /// <param name="disposing"><code>True</code> if disposing</param>
        protected virtual void OnDispose(bool disposing)
        {
            // All cleanup happens only when the inner list is a binding list. The handler is
            // detached first so that clearing the list does not feed events back into this view.
            // The snapshot is taken before Clear so that items removed from the list can still be
            // disposed. Filter and sort are removed without raising Reset.
            if (disposing)
            {
                if (_bindingList != null)
                {
                    _bindingList.ListChanged -= _bindingList_ListChanged;

                    T[] disposableItemsSnapshot = null;

                    // keep track of actual instance marked disposable, that is, their 
                    // class exposes the IDisposable interface.
                    if (typeof(IDisposable).IsAssignableFrom(typeof(T)))
                    {
                        disposableItemsSnapshot = new T[_list.Count];
                        _list.CopyTo(disposableItemsSnapshot, 0);
                    }

                    if (_bindingList is IRaiseItemChangedEvents && ((IRaiseItemChangedEvents)_bindingList).RaisesItemChangedEvents)
                    {
                        // With full event support such as INotifyPropertyChanged,
                        // a simple call that clears the binding list
                        // automatically remove each handler for each item event
                        _bindingList.Clear();
                    }

                    if (disposableItemsSnapshot != null)
                    {
                        foreach (var item in disposableItemsSnapshot)
                        {
                            var disposable = item as IDisposable;
                            if(disposable != null)
                                disposable.Dispose();
                        }
                    }

                    RemoveFilterCore(false);
                    RemoveSortCore(false);
                }
            }
        }

        /// <summary>
        /// Runs the disposing path directly; there is no finalizer here.
        /// </summary>
        public void Dispose()
        {
            OnDispose(true);
        }
        #endregion

        /// <summary>
        /// An index entry holding a sort key, or the item itself, together with its inner-list
        /// position; BaseIndex is mutable so that the ListChanged handler can shift entries in
        /// place.
        /// </summary>
        private class ListItem : IComparable<ListItem>
        {
            public ListItem(object key, int baseIndex)
            {
                Key = key;
                BaseIndex = baseIndex;
            }

            public object Key { get; private set; }

            public int BaseIndex { get; set; }

            public override string ToString()
            {
                return Key.ToString();
            }

            #region IComparable<ListItem> Members

            /// <summary>
            /// Keys that implement IComparable decide the order themselves. A null key sorts before
            /// any non-null key and equals another null. Other keys are equal when Equals says so;
            /// otherwise their ToString texts are compared.
            /// </summary>
            public int CompareTo(ListItem other)
            {
                var otherKey = other.Key;

                // If the keys are comparable, return the comparison.
                if (Key is IComparable)
                {
                    return ((IComparable)Key).CompareTo(otherKey);
                }

                // If one of the keys is null, the null key is lower.
                if (Key == null)
                {
                    if (otherKey != null)
                        return -1;
                    else
                        return 0;
                }

                if (this.Key.Equals(otherKey))
                {
                    return 0;
                }
                else
                {
                    return Key.ToString().CompareTo(otherKey.ToString());
                }
            }
            #endregion
        }

        /// <summary>
        /// Adapts an IComparer&lt;T&gt; to index entries by casting both keys back to T, so it only
        /// works on indices whose keys are the items themselves.
        /// </summary>
        private class ListItemComparer : IComparer<ListItem>
        {
            private readonly IComparer<T> _comparer;

            public ListItemComparer(IComparer<T> comparer)
            {
                _comparer = comparer;
            }

            public int Compare(ListItem x, ListItem y)
            {
                return _comparer.Compare((T)x.Key, (T)y.Key);
            }
        }

        /// <summary>
        /// Walks one of the indices and yields the corresponding inner-list items. The intersection
        /// takes priority over the sort index, which takes priority over the filter index. A
        /// descending walk starts one past the end and moves down, which yields the ascending index
        /// in reverse without copying it.
        /// </summary>
        private class ListEnumerator : IEnumerator<T>
        {
            private readonly IList<T> _list;
            private readonly List<ListItem> _filterIndex;
            private readonly List<ListItem> _sortIndex;
            private readonly List<ListItem> _filterSortIndex;
            private readonly SortDirection _direction;

            private int _index;

            public ListEnumerator(IList<T> list, List<ListItem> filterIndex, List<ListItem> sortIndex, List<ListItem> filterSortIndex, SortDirection direction)
            {
                _list = list;
                _filterIndex = filterIndex;
                _sortIndex = sortIndex;
                _filterSortIndex = filterSortIndex;
                _direction = direction;

                this.Reset();
            }

            #region IEnumerator<T> Members
            /// <summary>
            /// Reads the item at the entry's current BaseIndex.
            /// </summary>
            public T Current
            {
                get
                {
                    if (_filterSortIndex != null)
                        return _list[_filterSortIndex[_index].BaseIndex];
                    else if (_sortIndex != null)
                        return _list[_sortIndex[_index].BaseIndex];
                    else
                        return _list[_filterIndex[_index].BaseIndex];
                }
            }
            #endregion

            #region IDisposable Members
            public void Dispose()
            {
            }
            #endregion

            #region IEnumerator Members
            object System.Collections.IEnumerator.Current
            {
                get { return Current;  }
            }

            /// <summary>
            /// Advances toward the end for an ascending walk and toward the start for a descending
            /// one, returning false at the boundary; a filter-only walk always moves forward.
            /// </summary>
            public bool MoveNext()
            {
                if (_filterSortIndex != null)
                {
                    if (_direction == Fenrovo.CompactFramework.ComponentModel.SortDirection.Ascending)
                    {
                        if (_index < (_filterSortIndex.Count - 1))
                        {
                            _index++;
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                    {
                        if (_index > 0)
                        {
                            _index--;
                            return true;
                        }
                        else
                            return false;
                    }
                }
                else if (_sortIndex != null)
                {
                    if (_direction == Fenrovo.CompactFramework.ComponentModel.SortDirection.Ascending)
                    {
                        if (_index < (_sortIndex.Count - 1))
                        {
                            _index++;
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                    {
                        if (_index > 0)
                        {
                            _index--;
                            return true;
                        }
                        else
                            return false;
                    }
                }
                else
                {
                    if (_index < (_filterIndex.Count - 1))
                    {
                        _index++;
                        return true;
                    }
                    else
                        return false;
                }
            }

            /// <summary>
            /// Places the cursor just outside the side the walk starts from: Count for descending,
            /// -1 otherwise, so that the first MoveNext lands on the first element.
            /// </summary>
            public void Reset()
            {
                if (_filterSortIndex != null)
                    _index = _direction == Fenrovo.CompactFramework.ComponentModel.SortDirection.Descending ? _filterSortIndex.Count : -1;
                else if (_sortIndex != null)
                    _index = _direction == Fenrovo.CompactFramework.ComponentModel.SortDirection.Descending ? _sortIndex.Count : -1;
                else
                    _index = -1;
            }
            #endregion
        }
    }
}
