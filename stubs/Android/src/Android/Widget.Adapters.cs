// Stand-in for the Android host: adapter views (ListView, GridView, Spinner) and adapters that make and bind rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Hosting;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        int ViewTypeCount { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();
        bool IsEnabled(int position);
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public interface IFilterable : IJavaObject
    {
        Filter Filter { get; }
    }

    public abstract class Filter : Java.Lang.Object
    {
        protected abstract FilterResults PerformFiltering(ICharSequence constraint);

        protected abstract void PublishResults(ICharSequence constraint, FilterResults results);

        public void InvokeFilter(ICharSequence constraint)
        {
            // Filtering runs synchronously on the calling thread here, and only the publish step
            // is posted; Android performs the filtering on a worker thread.
            var results = PerformFiltering(constraint);
            Device.RunOnUiThread(() => PublishResults(constraint, results));
        }

        public void InvokeFilter(string constraint) => InvokeFilter(new Java.Lang.String(constraint ?? string.Empty));

        public virtual ICharSequence ConvertResultToStringFormatted(Java.Lang.Object resultValue) => new Java.Lang.String(resultValue?.ToString() ?? string.Empty);

        public class FilterResults : Java.Lang.Object
        {
            public int Count { get; set; }

            public Java.Lang.Object Values { get; set; }
        }
    }

    /// <summary>The usual adapter base: observers are told when the data changes.</summary>
    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        private readonly List<DataSetObserver> _observers = new List<DataSetObserver>();

        protected BaseAdapter()
        {
        }

        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract int Count { get; }

        public virtual bool HasStableIds => false;

        public virtual bool IsEmpty => Count == 0;

        public virtual int ViewTypeCount => 1;

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public virtual int GetItemViewType(int position) => 0;

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);

        public virtual bool AreAllItemsEnabled() => true;

        public virtual bool IsEnabled(int position) => true;

        public virtual void RegisterDataSetObserver(DataSetObserver observer) => _observers.Add(observer);

        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => _observers.Remove(observer);

        public virtual void NotifyDataSetChanged()
        {
            foreach (var o in _observers.ToList())
            {
                o.OnChanged();
            }
        }

        public virtual void NotifyDataSetInvalidated()
        {
            foreach (var o in _observers.ToList())
            {
                o.OnInvalidated();
            }
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter()
        {
        }

        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.FromManaged(this[position]);
    }

    /// <summary>Rows from a list of items: each row is the layout given, its text view showing item.ToString().</summary>
    public class ArrayAdapter : BaseAdapter, IFilterable
    {
        private readonly Context _context;
        private readonly int _resource;
        private readonly int _fieldId;
        private int _dropDownResource;
        protected readonly List<object> Items;

        public ArrayAdapter(Context context, int resource)
            : this(context, resource, 0, new List<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId)
            : this(context, resource, textViewResourceId, new List<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, IList objects)
            : this(context, resource, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, Java.Lang.Object[] objects)
            : this(context, resource, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList objects)
        {
            _context = context;
            _resource = resource;
            _dropDownResource = resource;
            _fieldId = textViewResourceId;
            // The items are copied into a new list, so later changes to the caller's list or array
            // are not seen; Android's ArrayAdapter keeps and modifies the list it was given.
            Items = objects == null ? new List<object>() : objects.Cast<object>().ToList();
        }

        protected ArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Items = new List<object>();
        }

        public Context Context => _context;

        public bool NotifyOnChange { get; set; } = true;

        public override int Count => Items.Count;

        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.FromManaged(Items[position]);

        public override long GetItemId(int position) => position;

        public virtual int GetPosition(Java.Lang.Object item) => Items.FindIndex(i => Equals(i, item) || Equals(Java.Lang.Object.FromManaged(i), item));

        public void Add(Java.Lang.Object @object) => Change(() => Items.Add(@object));

        public void AddAll(ICollection collection) => Change(() => Items.AddRange(collection.Cast<object>()));

        public void AddAll(params Java.Lang.Object[] items) => Change(() => Items.AddRange(items));

        public void Insert(Java.Lang.Object @object, int index) => Change(() => Items.Insert(index, @object));

        public void Remove(Java.Lang.Object @object) => Change(() => Items.Remove(@object));

        public void Clear() => Change(() => Items.Clear());

        public void Sort(IComparer comparer) => Change(() => Items.Sort((a, b) => comparer.Compare(a, b)));

        protected void Change(Action action)
        {
            action();
            if (NotifyOnChange)
            {
                NotifyDataSetChanged();
            }
        }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
            NotifyOnChange = true;
        }

        public void SetDropDownViewResource(int resource) => _dropDownResource = resource;

        public virtual Android.Content.Res.Resources.Theme DropDownViewTheme { get; set; }

        public override View GetView(int position, View convertView, ViewGroup parent) => CreateViewFromResource(position, convertView, parent, _resource);

        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => CreateViewFromResource(position, convertView, parent, _dropDownResource);

        private View CreateViewFromResource(int position, View convertView, ViewGroup parent, int resource)
        {
            var view = convertView ?? LayoutInflater.From(_context ?? parent?.Context).Inflate(resource, parent, false);
            var text = _fieldId == 0 ? view as TextView : view.FindViewById<TextView>(_fieldId);
            if (text == null)
            {
                throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
            }
            var item = Items[position];
            if (item is ICharSequence cs)
            {
                text.SetText(cs);
            }
            else
            {
                text.Text = item?.ToString() ?? string.Empty;
            }
            return view;
        }

        public virtual Filter Filter => new ArrayFilter(this);

        private sealed class ArrayFilter : Filter
        {
            private readonly ArrayAdapter _adapter;
            private List<object> _original;

            public ArrayFilter(ArrayAdapter adapter)
            {
                _adapter = adapter;
            }

            protected override FilterResults PerformFiltering(ICharSequence constraint)
            {
                _original = _original ?? _adapter.Items.ToList();
                var prefix = constraint?.ToString().ToLowerInvariant() ?? string.Empty;
                // Only a prefix of the whole text matches here; Android's ArrayAdapter filter also
                // matches when any space-separated word of the text starts with the prefix.
                var values = _original.Where(i => (i?.ToString() ?? string.Empty).ToLowerInvariant().StartsWith(prefix, StringComparison.Ordinal)).ToList();
                return new FilterResults { Count = values.Count, Values = new JavaObjectWrapper(values) };
            }

            protected override void PublishResults(ICharSequence constraint, FilterResults results)
            {
                _adapter.Items.Clear();
                _adapter.Items.AddRange((List<object>)((JavaObjectWrapper)results.Values).Instance);
                _adapter.NotifyDataSetChanged();
            }
        }

        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId)
            => new ArrayAdapter(context, textViewResId, context.Resources.GetTextArray(textArrayResId).Cast<object>().ToList());
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId)
            : base(context, textViewResourceId)
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId)
            : base(context, resource, textViewResourceId)
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects)
            : base(context, textViewResourceId, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
            : base(context, textViewResourceId, 0, (IList)(objects as IList ?? objects?.ToList()))
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, T[] objects)
            : base(context, resource, textViewResourceId, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
            : base(context, resource, textViewResourceId, (IList)(objects as IList ?? objects?.ToList()))
        {
        }

        protected ArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public new T GetItem(int position) => (T)Items[position];

        public void Add(T @object) => Change(() => Items.Add(@object));

        public void AddAll(ICollection<T> collection) => Change(() => Items.AddRange(collection.Cast<object>()));

        public void Insert(T @object, int index) => Change(() => Items.Insert(index, @object));

        public void Remove(T @object) => Change(() => Items.Remove(@object));

        public int GetPosition(T item) => Items.IndexOf(item);

        public void Sort(IComparer<T> comparer) => Change(() => Items.Sort((a, b) => comparer.Compare((T)a, (T)b)));
    }

    /// <summary>Rows of text from string arrays (SimpleAdapter-like lists of maps are not used).</summary>
    public class SimpleCursorAdapter : BaseAdapter
    {
        /// <summary>
        /// Always empty in this stub: Count is 0 and GetView gives null, while Android's
        /// SimpleCursorAdapter binds rows from a cursor.
        /// </summary>
        public override int Count => 0;

        public override Java.Lang.Object GetItem(int position) => null;

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent) => null;
    }

    /// <summary>
    /// A view showing an adapter's items; the rows are made in the layout pass (up to
    /// <see cref="MaxRows"/> of them, from <see cref="FirstRow"/>), as scrolling would show them.
    /// </summary>
    public abstract class AdapterView : ViewGroup, ILayoutPass
    {
        public const int InvalidPosition = -1;
        public const long InvalidRowId = long.MinValue;

        private bool _dataChanged = true;
        private readonly Observer _observer;
        private IAdapter _adapter;
        private IOnItemClickListener _itemClick;
        private IOnItemLongClickListener _itemLongClick;
        private IOnItemSelectedListener _itemSelected;

        protected AdapterView(Context context)
            : base(context)
        {
            _observer = new Observer(this);
        }

        protected AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _observer = new Observer(this);
        }

        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            _observer = new Observer(this);
        }

        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            _observer = new Observer(this);
        }

        /// <summary>How many rows are made at most (the host can move the window with <see cref="FirstRow"/>).</summary>
        public static int MaxRows { get; set; } = 50;

        public int FirstRow { get; set; }

        /// <summary>Positions of the rows made, in the order of the children.</summary>
        internal readonly List<int> RowPositions = new List<int>();

        /// <summary>The adapter position of each row made, in child order (-1 for headers and footers).</summary>
        public IReadOnlyList<int> RowAdapterPositions => RowPositions;

        public IAdapter RawAdapter
        {
            get => _adapter;
            set
            {
                _adapter?.UnregisterDataSetObserver(_observer);
                _adapter = value;
                _adapter?.RegisterDataSetObserver(_observer);
                OnAdapterChanged();
                DataChanged();
            }
        }

        internal virtual void OnAdapterChanged()
        {
        }

        /// <summary>Remakes the rows in the next layout pass (the adapter's data changed, or the window of rows moved).</summary>
        public void DataChanged()
        {
            _dataChanged = true;
            RequestLayout();
            if (!IsAttachedToWindow)
            {
                return;
            }
            Window.ScheduleTraversal(this);
        }

        public int Count => _adapter?.Count ?? 0;

        public int FirstVisiblePosition => FirstRow;

        public int LastVisiblePosition => FirstRow + RowPositions.Count - 1;

        public View EmptyView { get; set; }

        public virtual int SelectedItemPosition { get; protected set; } = InvalidPosition;

        public long SelectedItemId => SelectedItemPosition >= 0 && _adapter != null ? _adapter.GetItemId(SelectedItemPosition) : InvalidRowId;

        public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 && _adapter != null && SelectedItemPosition < _adapter.Count ? _adapter.GetItem(SelectedItemPosition) : null;

        public View SelectedView => GetViewForPosition(SelectedItemPosition);

        public Java.Lang.Object GetItemAtPosition(int position) => _adapter == null || position < 0 || position >= _adapter.Count ? null : _adapter.GetItem(position);

        public long GetItemIdAtPosition(int position) => _adapter == null || position < 0 ? InvalidRowId : _adapter.GetItemId(position);

        public int GetPositionForView(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (v.Parent == this)
                {
                    var i = IndexOfChild(v);
                    return i >= 0 && i < RowPositions.Count ? RowPositions[i] : InvalidPosition;
                }
            }
            return InvalidPosition;
        }

        public View GetViewForPosition(int position)
        {
            var i = RowPositions.IndexOf(position);
            return i >= 0 ? GetChildAt(i) : null;
        }

        public virtual void SetSelection(int position)
        {
            SelectedItemPosition = position;
            RequestLayout();
        }

        public IOnItemClickListener OnItemClickListener
        {
            get => _itemClick;
            set => _itemClick = value;
        }

        public IOnItemLongClickListener OnItemLongClickListener
        {
            get => _itemLongClick;
            set => _itemLongClick = value;
        }

        public IOnItemSelectedListener OnItemSelectedListener
        {
            get => _itemSelected;
            set => _itemSelected = value;
        }

        public void SetOnItemClickListener(IOnItemClickListener listener) => _itemClick = listener;

        public void SetOnItemLongClickListener(IOnItemLongClickListener listener) => _itemLongClick = listener;

        public void SetOnItemSelectedListener(IOnItemSelectedListener listener) => _itemSelected = listener;

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        /// <summary>A tap on a row.</summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            bool handled = false;
            if (_itemClick != null)
            {
                _itemClick.OnItemClick(this, view, position, id);
                handled = true;
            }
            if (ItemClick != null)
            {
                ItemClick(this, new ItemClickEventArgs(this, view, position, id));
                handled = true;
            }
            return handled;
        }

        public bool PerformItemLongClick(View view, int position, long id)
        {
            bool handled = _itemLongClick?.OnItemLongClick(this, view, position, id) ?? false;
            if (ItemLongClick != null)
            {
                var e = new ItemLongClickEventArgs(true, this, view, position, id);
                ItemLongClick(this, e);
                handled |= e.Handled;
            }
            return handled;
        }

        internal void FireItemSelected(int position)
        {
            if (position >= 0)
            {
                var view = GetViewForPosition(position) ?? SelectedView;
                var id = GetItemIdAtPosition(position);
                _itemSelected?.OnItemSelected(this, view, position, id);
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, id));
            }
            else
            {
                _itemSelected?.OnNothingSelected(this);
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
            }
        }

        /// <summary>Makes the rows when the data changed; returns true when the tree changed.</summary>
        public virtual bool OnLayoutPass()
        {
            if (!_dataChanged)
            {
                return false;
            }
            _dataChanged = false;
            MakeRows();
            if (EmptyView != null)
            {
                EmptyView.Visibility = Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            }
            return true;
        }

        internal virtual void MakeRows()
        {
            var old = Children.ToList();
            var recycled = new Dictionary<int, Queue<View>>();
            for (int i = 0; i < old.Count && i < RowPositions.Count; i++)
            {
                var type = SafeViewType(RowPositions[i]);
                if (!recycled.TryGetValue(type, out var q))
                {
                    recycled[type] = q = new Queue<View>();
                }
                q.Enqueue(old[i]);
            }
            RemoveAllViews();
            RowPositions.Clear();
            if (_adapter == null)
            {
                return;
            }
            var count = _adapter.Count;
            FirstRow = System.Math.Max(0, System.Math.Min(FirstRow, System.Math.Max(0, count - 1)));
            for (int position = FirstRow; position < count && position < FirstRow + MaxRows; position++)
            {
                var type = SafeViewType(position);
                View convert = recycled.TryGetValue(type, out var q) && q.Count > 0 ? q.Dequeue() : null;
                var row = MakeRow(position, convert);
                if (row == null)
                {
                    continue;
                }
                if (row.Parent is ViewGroup p)
                {
                    p.RemoveView(row);
                }
                RowPositions.Add(position);
                AddView(row);
            }
        }

        private int SafeViewType(int position)
        {
            try
            {
                return _adapter?.GetItemViewType(position) ?? 0;
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        internal virtual View MakeRow(int position, View convertView) => _adapter.GetView(position, convertView, this);

        private sealed class Observer : DataSetObserver
        {
            private readonly AdapterView _owner;

            public Observer(AdapterView owner)
            {
                _owner = owner;
            }

            public override void OnChanged() => _owner.DataChanged();

            public override void OnInvalidated() => _owner.DataChanged();
        }

        public interface IOnItemClickListener : IJavaObject
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public interface IOnItemLongClickListener : IJavaObject
        {
            bool OnItemLongClick(AdapterView parent, View view, int position, long id);
        }

        public interface IOnItemSelectedListener : IJavaObject
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);
            void OnNothingSelected(AdapterView parent);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
            {
                Handled = handled;
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent)
            {
                Parent = parent;
            }

            public AdapterView Parent { get; }
        }

        public class AdapterContextMenuInfo : Java.Lang.Object, IContextMenuContextMenuInfo
        {
            public AdapterContextMenuInfo(View targetView, int position, long id)
            {
                TargetView = targetView;
                Position = position;
                Id = id;
            }

            public View TargetView { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context)
            : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual T Adapter
        {
            get => RawAdapter as T;
            set => RawAdapter = value;
        }
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
        MultipleModal = 3,
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        private readonly SparseBooleanArray _checked = new SparseBooleanArray();

        protected AbsListView(Context context)
            : base(context)
        {
        }

        protected AbsListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AbsListView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ChoiceMode ChoiceMode { get; set; }

        /// <summary>
        /// Gives the first checked position in any choice mode; Android returns a position only in
        /// single choice mode and InvalidPosition otherwise.
        /// </summary>
        public int CheckedItemPosition
        {
            get
            {
                for (int i = 0; i < _checked.Size(); i++)
                {
                    if (_checked.ValueAt(i))
                    {
                        return _checked.KeyAt(i);
                    }
                }
                return InvalidPosition;
            }
        }

        public int CheckedItemCount => Enumerable.Range(0, _checked.Size()).Count(i => _checked.ValueAt(i));

        /// <summary>
        /// Always the live array here; Android returns null when ChoiceMode is None.
        /// </summary>
        public SparseBooleanArray CheckedItemPositions => _checked;

        public bool IsItemChecked(int position) => _checked.Get(position);

        /// <summary>
        /// Checks are recorded even when ChoiceMode is None; Android ignores SetItemChecked in that
        /// mode.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.Single && value)
            {
                _checked.Clear();
            }
            _checked.Put(position, value);
            (GetViewForPosition(position) as ICheckable)?.SetCheckedValue(value);
        }

        public void ClearChoices() => _checked.Clear();

        public override bool PerformItemClick(View view, int position, long id)
        {
            if (ChoiceMode == ChoiceMode.Single)
            {
                SetItemChecked(position, true);
            }
            else if (ChoiceMode == ChoiceMode.Multiple || ChoiceMode == ChoiceMode.MultipleModal)
            {
                SetItemChecked(position, !IsItemChecked(position));
            }
            return base.PerformItemClick(view, position, id);
        }

        public bool FastScrollEnabled { get; set; }

        public bool SmoothScrollbarEnabled { get; set; }

        public bool StackFromBottom { get; set; }

        public bool TextFilterEnabled { get; set; }

        public bool ScrollingCacheEnabled { get; set; }

        public Android.Graphics.Drawables.Drawable Selector { get; set; }

        public TranscriptMode TranscriptMode { get; set; }

        /// <summary>
        /// The resource is ignored, so Selector is left as it was.
        /// </summary>
        public void SetSelector(int resID)
        {
        }

        public void SmoothScrollToPosition(int position) => SetSelection(position);

        /// <summary>
        /// The offset is ignored, and the list jumps to the position without scrolling.
        /// </summary>
        public void SmoothScrollToPositionFromTop(int position, int offset) => SetSelection(position);

        /// <summary>
        /// The y offset is ignored; only the selection is set.
        /// </summary>
        public void SetSelectionFromTop(int position, int y) => SetSelection(position);

        public event EventHandler<ScrollEventArgs> Scroll;

        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        /// <summary>
        /// The listener is dropped, and Scroll and ScrollStateChanged are never raised.
        /// </summary>
        public void SetOnScrollListener(IOnScrollListener l)
        {
        }

        public interface IOnScrollListener : IJavaObject
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
            void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
        }

        public class ScrollEventArgs : EventArgs
        {
            public AbsListView View { get; set; }
            public int FirstVisibleItem { get; set; }
            public int VisibleItemCount { get; set; }
            public int TotalItemCount { get; set; }
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public AbsListView View { get; set; }
            public ScrollState ScrollState { get; set; }
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int w, int h)
                : base(w, h)
            {
            }

            /// <summary>
            /// The view type is ignored here; Android stores it in the parameters.
            /// </summary>
            public LayoutParams(int w, int h, int viewType)
                : base(w, h)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
            }
        }
    }

    internal static class CheckableExtensions
    {
        public static void SetCheckedValue(this ICheckable c, bool value) => c.Checked = value;
    }

    public enum ScrollState
    {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2,
    }

    public enum TranscriptMode
    {
        Disabled = 0,
        Normal = 1,
        AlwaysScroll = 2,
    }

    public class ListView : AbsListView
    {
        private readonly List<View> _headers = new List<View>();
        private readonly List<View> _footers = new List<View>();

        public ListView(Context context)
            : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ListView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected ListView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Android.Graphics.Drawables.Drawable Divider { get; set; }

        public int DividerHeight { get; set; }

        public bool ItemsCanFocus { get; set; }

        public int HeaderViewsCount => _headers.Count;

        public int FooterViewsCount => _footers.Count;

        public void AddHeaderView(View v) => _headers.Add(v);

        public void AddHeaderView(View v, Java.Lang.Object data, bool isSelectable) => _headers.Add(v);

        public void AddFooterView(View v) => _footers.Add(v);

        public void AddFooterView(View v, Java.Lang.Object data, bool isSelectable) => _footers.Add(v);

        public bool RemoveHeaderView(View v) => _headers.Remove(v);

        public bool RemoveFooterView(View v) => _footers.Remove(v);

        internal override void MakeRows()
        {
            base.MakeRows();
            int i = 0;
            foreach (var h in _headers)
            {
                if (h.Parent is ViewGroup p)
                {
                    p.RemoveView(h);
                }
                AddView(h, i++);
                // Headers and footers get InvalidPosition, and adapter rows keep the adapter's own
                // positions; on Android list positions count the headers first, so adapter row 0
                // is position HeaderViewsCount.
                RowPositions.Insert(0, InvalidPosition);
            }
            foreach (var f in _footers)
            {
                if (f.Parent is ViewGroup p)
                {
                    p.RemoveView(f);
                }
                AddView(f);
                RowPositions.Add(InvalidPosition);
            }
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context)
            : base(context)
        {
        }

        public GridView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            NumColumns = attrs.GetAttributeIntValue(null, "numColumns", 1);
        }

        protected GridView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Stored only: no column arrangement is done, and the rows are stacked one per item like a
        /// list.
        /// </summary>
        public int NumColumns { get; set; } = 1;

        public int ColumnWidth { get; set; }

        public int HorizontalSpacing { get; set; }

        public int VerticalSpacing { get; set; }

        public StretchMode StretchMode { get; set; }

        public GravityFlags Gravity { get; set; }
    }

    public enum StretchMode
    {
        NoStretch = 0,
        StretchSpacing = 1,
        StretchColumnWidth = 2,
        StretchSpacingUniform = 3,
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        protected AbsSpinner(Context context)
            : base(context)
        {
        }

        protected AbsSpinner(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected AbsSpinner(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AbsSpinner(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    /// <summary>
    /// A spinner: one row (the selected item) is made; the choices are the adapter's drop-down
    /// rows. As on a device, the first layout with items selects row 0 and tells the listener.
    /// </summary>
    public class Spinner : AbsSpinner
    {
        private int _lastNotified = InvalidPosition;
        private int _selected = InvalidPosition;

        public Spinner(Context context)
            : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public Spinner(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        /// <summary>
        /// The mode argument is ignored, so no dialog or drop-down mode is chosen.
        /// </summary>
        public Spinner(Context context, IAttributeSet attrs, int defStyleAttr, int mode)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected Spinner(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            var entries = attrs.GetAttributeValue(null, "entries");
            if (entries != null && Android.Hosting.ResourceTable.TryParseReference(entries, out _, out var name, out _))
            {
                var id = Android.Hosting.ResourceTable.GetId("array", name);
                if (id != 0)
                {
                    RawAdapter = ArrayAdapter.CreateFromResource(Context, id, Android.Resource.Layout.SimpleSpinnerItem);
                }
            }
            Prompt = Res.Text(attrs.GetAttributeValue(null, "prompt"));
        }

        public string Prompt { get; set; }

        public ICharSequence PromptFormatted
        {
            get => Prompt == null ? null : new Java.Lang.String(Prompt);
            set => Prompt = value?.ToString();
        }

        public int DropDownWidth { get; set; }

        public int DropDownHorizontalOffset { get; set; }

        public int DropDownVerticalOffset { get; set; }

        public GravityFlags Gravity { get; set; }

        public Android.Graphics.Drawables.Drawable PopupBackground { get; set; }

        /// <summary>
        /// The resource is ignored, and PopupBackground is left unchanged.
        /// </summary>
        public void SetPopupBackgroundResource(int resId)
        {
        }

        public void SetPopupBackgroundDrawable(Android.Graphics.Drawables.Drawable background) => PopupBackground = background;

        public Context PopupContext => Context;

        public override int SelectedItemPosition
        {
            get => _selected;
            protected set => _selected = value;
        }

        internal override void OnAdapterChanged()
        {
            _selected = Count > 0 ? 0 : InvalidPosition;
        }

        public override void SetSelection(int position) => SetSelection(position, false);

        public void SetSelection(int position, bool animate)
        {
            if (position < 0 || position >= Count)
            {
                return;
            }
            _selected = position;
            DataChanged();
        }

        public override bool OnLayoutPass()
        {
            var changed = base.OnLayoutPass();
            if (_selected == InvalidPosition && Count > 0)
            {
                _selected = 0;
                changed |= RemakeSelectedRow();
            }
            if (_selected >= Count)
            {
                _selected = Count > 0 ? Count - 1 : InvalidPosition;
                changed |= RemakeSelectedRow();
            }
            if (_selected != _lastNotified)
            {
                var position = _selected;
                _lastNotified = position;
                Device.Queue.Post(() => FireItemSelected(position));
            }
            return changed;
        }

        private bool RemakeSelectedRow()
        {
            MakeRows();
            return true;
        }

        internal override void MakeRows()
        {
            var convert = ChildCount > 0 ? GetChildAt(0) : null;
            RemoveAllViews();
            RowPositions.Clear();
            if (RawAdapter == null || _selected < 0 || _selected >= RawAdapter.Count)
            {
                return;
            }
            var row = RawAdapter.GetView(_selected, convert, this);
            if (row != null)
            {
                if (row.Parent is ViewGroup p)
                {
                    p.RemoveView(row);
                }
                RowPositions.Add(_selected);
                AddView(row);
            }
        }

        /// <summary>The text of each choice, as the drop-down would show it.</summary>
        public IList<string> DropDownTexts()
        {
            var texts = new List<string>();
            var adapter = RawAdapter as ISpinnerAdapter;
            for (int i = 0; adapter != null && i < adapter.Count; i++)
            {
                string text;
                try
                {
                    var v = adapter.GetDropDownView(i, null, this);
                    text = HostText.Of(v);
                }
                catch (System.Exception)
                {
                    text = adapter.GetItem(i)?.ToString();
                }
                texts.Add(string.IsNullOrEmpty(text) ? adapter.GetItem(i)?.ToString() : text);
            }
            return texts;
        }

        public override bool PerformClick() => base.PerformClick();
    }

    /// <summary>The visible text of a view (its own, or its text children's joined).</summary>
    public static class HostText
    {
        public static string Of(View v)
        {
            if (v == null || v.Visibility != ViewStates.Visible)
            {
                return string.Empty;
            }
            if (v is TextView t)
            {
                return t.DisplayedText;
            }
            if (v is ViewGroup g)
            {
                return string.Join(" | ", g.Children.Select(Of).Where(s => !string.IsNullOrWhiteSpace(s)));
            }
            return string.Empty;
        }
    }
}
