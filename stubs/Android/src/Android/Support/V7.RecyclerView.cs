// Stand-in for the Android host: RecyclerView — adapters create view holders and bind rows in the layout pass.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Hosting;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    using View = Android.Views.View;

    /// <summary>
    /// A recycler view: in the layout pass it asks the adapter for its items' types, creates
    /// holders (reusing those of the same type) and binds up to <see cref="MaxRows"/> rows from
    /// <see cref="FirstRow"/>, as scrolling would show them.
    /// </summary>
    [Register("android/support/v7/widget/RecyclerView")]
    public class RecyclerView : ViewGroup, ILayoutPass
    {
        public const int NoPosition = -1;
        public const long NoId = -1;
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        public const int ScrollStateSettling = 2;
        public const int InvalidType = -1;

        private Adapter _adapter;
        private LayoutManager _layoutManager;
        private readonly Observer _observer;
        private readonly List<ViewHolder> _holders = new List<ViewHolder>();
        private readonly Dictionary<int, Stack<ViewHolder>> _pool = new Dictionary<int, Stack<ViewHolder>>();
        private readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        private readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        private bool _dirty = true;
        private readonly HashSet<int> _changedPositions = new HashSet<int>();

        public RecyclerView(Context context)
            : base(context)
        {
            _observer = new Observer(this);
        }

        public RecyclerView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _observer = new Observer(this);
        }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            _observer = new Observer(this);
        }

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            _observer = new Observer(this);
        }

        public static int MaxRows { get; set; } = 50;

        public int FirstRow { get; set; }

        public bool HasFixedSize { get; set; }

        public void SetHasFixedSize(bool hasFixedSize) => HasFixedSize = hasFixedSize;

        public bool IsComputingLayout { get; private set; }

        /// <summary>
        /// This is always false here, because no item animator ever runs; on Android it is true
        /// while the item animator is running.
        /// </summary>
        public bool IsAnimating => false;

        /// <summary>
        /// The state is fixed at idle, so scroll-state listeners never fire; on Android it changes
        /// to dragging or settling during scrolls and flings.
        /// </summary>
        public int ScrollState => ScrollStateIdle;

        public ItemAnimator GetItemAnimator() => _itemAnimator;

        public void SetItemAnimator(ItemAnimator animator) => _itemAnimator = animator;

        private ItemAnimator _itemAnimator = new DefaultItemAnimator();

        public int ItemDecorationCount => _decorations.Count;

        public Adapter GetAdapter() => _adapter;

        public virtual void SetAdapter(Adapter adapter)
        {
            if (_adapter != null)
            {
                _adapter.UnregisterAdapterDataObserver(_observer);
                _adapter.OnDetachedFromRecyclerView(this);
                ClearRows(true);
            }
            _adapter = adapter;
            if (_adapter != null)
            {
                _adapter.RegisterAdapterDataObserver(_observer);
                _adapter.OnAttachedToRecyclerView(this);
            }
            MarkDirty();
        }

        public void SwapAdapter(Adapter adapter, bool removeAndRecycleExistingViews) => SetAdapter(adapter);

        public LayoutManager GetLayoutManager() => _layoutManager;

        public virtual void SetLayoutManager(LayoutManager layout)
        {
            _layoutManager = layout;
            if (layout != null)
            {
                layout.RecyclerView = this;
            }
            MarkDirty();
        }

        public void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);

        /// <summary>
        /// A negative index is clamped to the front here, whereas Android appends the decoration at
        /// the end. Android also requests a layout after adding; this stub does not.
        /// </summary>
        public void AddItemDecoration(ItemDecoration decor, int index) => _decorations.Insert(Math.Max(0, Math.Min(index, _decorations.Count)), decor);

        public void RemoveItemDecoration(ItemDecoration decor) => _decorations.Remove(decor);

        public ItemDecoration GetItemDecorationAt(int index) => _decorations[index];

        /// <summary>
        /// This does nothing, whereas Android marks the decoration insets dirty and requests a
        /// layout.
        /// </summary>
        public void InvalidateItemDecorations()
        {
        }

        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);

        public void RemoveOnScrollListener(OnScrollListener listener) => _scrollListeners.Remove(listener);

        public void ClearOnScrollListeners() => _scrollListeners.Clear();

        /// <summary>
        /// The listener is dropped, so it never sees touch events; Android registers it to
        /// intercept touches on the rows.
        /// </summary>
        public void AddOnItemTouchListener(IOnItemTouchListener listener)
        {
        }

        public void RemoveOnItemTouchListener(IOnItemTouchListener listener)
        {
        }

        public void AddOnChildAttachStateChangeListener(IOnChildAttachStateChangeListener listener) => _attachListeners.Add(listener);

        public void RemoveOnChildAttachStateChangeListener(IOnChildAttachStateChangeListener listener) => _attachListeners.Remove(listener);

        private readonly List<IOnChildAttachStateChangeListener> _attachListeners = new List<IOnChildAttachStateChangeListener>();

        public event EventHandler<ChildViewAttachedToWindowEventArgs> ChildViewAttachedToWindow;

        public event EventHandler<ChildViewDetachedFromWindowEventArgs> ChildViewDetachedFromWindow;

        public event EventHandler<ScrollEventArgs> ScrollEvent;

        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        public void ScrollToPosition(int position)
        {
            var count = _adapter?.ItemCount ?? 0;
            if (position < FirstRow || position >= FirstRow + MaxRows)
            {
                FirstRow = Math.Max(0, Math.Min(position, Math.Max(0, count - MaxRows)));
                MarkDirty();
            }
        }

        /// <summary>
        /// This jumps at once through ScrollToPosition, whereas Android animates the scroll through
        /// the layout manager.
        /// </summary>
        public void SmoothScrollToPosition(int position) => ScrollToPosition(position);

        /// <summary>
        /// This is ignored here; Android animates a scroll by the given pixel distances.
        /// </summary>
        public void SmoothScrollBy(int dx, int dy)
        {
        }

        public void StopScroll()
        {
        }

        public override void ScrollTo(int x, int y)
        {
        }

        /// <summary>Moves the window of bound rows (the host's scroll), as scrolling would, telling scroll listeners.</summary>
        public void ScrollRows(int firstRow)
        {
            var old = FirstRow;
            ScrollToPosition(firstRow);
            FirstRow = Math.Max(0, firstRow);
            MarkDirty();
            foreach (var l in _scrollListeners.ToList())
            {
                l.OnScrolled(this, 0, (FirstRow - old) * 48);
            }
            ScrollEvent?.Invoke(this, new ScrollEventArgs(this, 0, (FirstRow - old) * 48));
        }

        public ViewHolder FindViewHolderForAdapterPosition(int position) => _holders.FirstOrDefault(h => h.AdapterPosition == position);

        public ViewHolder FindViewHolderForLayoutPosition(int position) => _holders.FirstOrDefault(h => h.LayoutPosition == position);

        public ViewHolder FindViewHolderForItemId(long id) => _holders.FirstOrDefault(h => h.ItemId == id);

        public ViewHolder FindContainingViewHolder(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (v.Parent == this)
                {
                    return GetChildViewHolder(v);
                }
            }
            return null;
        }

        /// <summary>
        /// This always gives null here; Android returns the child whose bounds contain the point.
        /// </summary>
        public View FindChildViewUnder(float x, float y) => null;

        public ViewHolder GetChildViewHolder(View child) => _holders.FirstOrDefault(h => h.ItemView == child);

        public int GetChildAdapterPosition(View child) => GetChildViewHolder(child)?.AdapterPosition ?? NoPosition;

        public int GetChildLayoutPosition(View child) => GetChildViewHolder(child)?.LayoutPosition ?? NoPosition;

        public long GetChildItemId(View child) => GetChildViewHolder(child)?.ItemId ?? NoId;

        [Obsolete]
        public int GetChildPosition(View child) => GetChildAdapterPosition(child);

        /// <summary>The bound holders, in row order (the host reads the rows from them).</summary>
        public IReadOnlyList<ViewHolder> BoundHolders => _holders;

        /// <summary>
        /// A new, empty pool comes back on each call, and setting a pool or a cache size is
        /// ignored. Android returns the one pool that the view actually shares.
        /// </summary>
        public RecycledViewPool GetRecycledViewPool() => new RecycledViewPool();

        public void SetRecycledViewPool(RecycledViewPool pool)
        {
        }

        public void SetItemViewCacheSize(int size)
        {
        }

        internal void MarkDirty()
        {
            _dirty = true;
            RequestLayout();
            if (IsAttachedToWindow)
            {
                Window.ScheduleTraversal(this);
            }
        }

        internal void MarkChanged(int start, int count)
        {
            for (int i = start; i < start + count; i++)
            {
                _changedPositions.Add(i);
            }
            RequestLayout();
            if (IsAttachedToWindow)
            {
                Window.ScheduleTraversal(this);
            }
        }

        public bool OnLayoutPass()
        {
            if (_adapter == null || _layoutManager == null)
            {
                var had = _holders.Count > 0;
                if (had)
                {
                    ClearRows(false);
                }
                return had;
            }
            if (!_dirty)
            {
                if (_changedPositions.Count == 0)
                {
                    return false;
                }
                var changed = _changedPositions.ToList();
                _changedPositions.Clear();
                IsComputingLayout = true;
                try
                {
                    foreach (var h in _holders.Where(h => changed.Contains(h.Position)).ToList())
                    {
                        if (h.Position < _adapter.ItemCount && _adapter.GetItemViewType(h.Position) == h.ItemViewType)
                        {
                            _adapter.BindViewHolder(h, h.Position);
                        }
                        else
                        {
                            _dirty = true;
                        }
                    }
                }
                finally
                {
                    IsComputingLayout = false;
                }
                if (!_dirty)
                {
                    return false;
                }
            }
            _dirty = false;
            _changedPositions.Clear();
            IsComputingLayout = true;
            try
            {
                Rebuild();
                _layoutManager.OnLayoutCompleted(new State { ItemCount = _adapter.ItemCount });
            }
            finally
            {
                IsComputingLayout = false;
            }
            return true;
        }

        private void Rebuild()
        {
            ClearRows(false);
            var count = _adapter.ItemCount;
            FirstRow = Math.Max(0, Math.Min(FirstRow, Math.Max(0, count - 1)));
            for (int position = FirstRow; position < count && position < FirstRow + MaxRows; position++)
            {
                var type = _adapter.GetItemViewType(position);
                ViewHolder holder = null;
                if (_pool.TryGetValue(type, out var stack) && stack.Count > 0)
                {
                    holder = stack.Pop();
                }
                if (holder == null)
                {
                    holder = _adapter.CreateViewHolder(this, type);
                }
                holder.Owner = this;
                holder.Position = position;
                holder.ItemViewType = type;
                holder.ItemId = _adapter.HasStableIds ? _adapter.GetItemId(position) : NoId;
                if (holder.ItemView.Parent is ViewGroup p)
                {
                    p.RemoveView(holder.ItemView);
                }
                _holders.Add(holder);
                AddView(holder.ItemView);
                _adapter.BindViewHolder(holder, position);
                _adapter.OnViewAttachedToWindow(holder);
                foreach (var l in _attachListeners.ToList())
                {
                    l.OnChildViewAttachedToWindow(holder.ItemView);
                }
                ChildViewAttachedToWindow?.Invoke(this, new ChildViewAttachedToWindowEventArgs(holder.ItemView));
            }
        }

        private void ClearRows(bool dropPool)
        {
            foreach (var h in _holders.ToList())
            {
                _adapter?.OnViewDetachedFromWindow(h);
                foreach (var l in _attachListeners.ToList())
                {
                    l.OnChildViewDetachedFromWindow(h.ItemView);
                }
                ChildViewDetachedFromWindow?.Invoke(this, new ChildViewDetachedFromWindowEventArgs(h.ItemView));
                RemoveView(h.ItemView);
                if (!dropPool && h.IsRecyclable)
                {
                    _adapter?.OnViewRecycled(h);
                    if (!_pool.TryGetValue(h.ItemViewType, out var stack))
                    {
                        _pool[h.ItemViewType] = stack = new Stack<ViewHolder>();
                    }
                    stack.Push(h);
                }
                h.Position = NoPosition;
            }
            _holders.Clear();
            if (dropPool)
            {
                _pool.Clear();
            }
        }

        private sealed class Observer : AdapterDataObserver
        {
            private readonly RecyclerView _owner;

            public Observer(RecyclerView owner)
            {
                _owner = owner;
            }

            public override void OnChanged() => _owner.MarkDirty();

            public override void OnItemRangeChanged(int positionStart, int itemCount) => _owner.MarkChanged(positionStart, itemCount);

            public override void OnItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => _owner.MarkChanged(positionStart, itemCount);

            public override void OnItemRangeInserted(int positionStart, int itemCount) => _owner.MarkDirty();

            public override void OnItemRangeRemoved(int positionStart, int itemCount) => _owner.MarkDirty();

            public override void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) => _owner.MarkDirty();
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        // ----- nested types

        public abstract class Adapter : Java.Lang.Object
        {
            private readonly List<AdapterDataObserver> _observers = new List<AdapterDataObserver>();

            protected Adapter()
            {
            }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public abstract int ItemCount { get; }

            public bool HasStableIds { get; private set; }

            public bool HasObservers => _observers.Count > 0;

            public virtual void SetHasStableIds(bool hasStableIds) => HasStableIds = hasStableIds;

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => NoId;

            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView)
            {
            }

            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView)
            {
            }

            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder)
            {
            }

            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder)
            {
            }

            public virtual void OnViewRecycled(Java.Lang.Object holder)
            {
            }

            public virtual bool OnFailedToRecycleView(Java.Lang.Object holder) => false;

            public ViewHolder CreateViewHolder(ViewGroup parent, int viewType)
            {
                var holder = OnCreateViewHolder(parent, viewType) ?? throw new Java.Lang.IllegalStateException("OnCreateViewHolder returned null");
                holder.ItemViewType = viewType;
                return holder;
            }

            public void BindViewHolder(ViewHolder holder, int position)
            {
                holder.Position = position;
                // The payload list is always empty, and the observer also drops the payloads of
                // NotifyItemChanged. On Android, payloads sent with change notifications reach
                // OnBindViewHolder.
                OnBindViewHolder(holder, position, new List<Java.Lang.Object>());
            }

            public void RegisterAdapterDataObserver(AdapterDataObserver observer) => _observers.Add(observer);

            public void UnregisterAdapterDataObserver(AdapterDataObserver observer) => _observers.Remove(observer);

            public void NotifyDataSetChanged() => ForEach(o => o.OnChanged());

            public void NotifyItemChanged(int position) => ForEach(o => o.OnItemRangeChanged(position, 1));

            public void NotifyItemChanged(int position, Java.Lang.Object payload) => ForEach(o => o.OnItemRangeChanged(position, 1, payload));

            public void NotifyItemRangeChanged(int positionStart, int itemCount) => ForEach(o => o.OnItemRangeChanged(positionStart, itemCount));

            public void NotifyItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => ForEach(o => o.OnItemRangeChanged(positionStart, itemCount, payload));

            public void NotifyItemInserted(int position) => ForEach(o => o.OnItemRangeInserted(position, 1));

            public void NotifyItemRangeInserted(int positionStart, int itemCount) => ForEach(o => o.OnItemRangeInserted(positionStart, itemCount));

            public void NotifyItemRemoved(int position) => ForEach(o => o.OnItemRangeRemoved(position, 1));

            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => ForEach(o => o.OnItemRangeRemoved(positionStart, itemCount));

            public void NotifyItemMoved(int fromPosition, int toPosition) => ForEach(o => o.OnItemRangeMoved(fromPosition, toPosition, 1));

            private void ForEach(Action<AdapterDataObserver> a)
            {
                foreach (var o in _observers.ToList())
                {
                    a(o);
                }
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
            }

            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public View ItemView { get; protected set; }

            internal RecyclerView Owner;

            internal int Position = NoPosition;

            public int AdapterPosition => Position;

            public int LayoutPosition => Position;

            /// <summary>
            /// This is always NoPosition, whereas Android gives the previous position during change
            /// animations. AdapterPosition and LayoutPosition are always equal here, while on
            /// Android they can differ until a pending layout runs.
            /// </summary>
            public int OldPosition => NoPosition;

            public long ItemId { get; internal set; } = NoId;

            public int ItemViewType { get; internal set; }

            public bool IsRecyclable { get; private set; } = true;

            public void SetIsRecyclable(bool recyclable) => IsRecyclable = recyclable;

            public override string ToString() => $"ViewHolder{{position={Position} type={ItemViewType}}}";
        }

        public abstract class AdapterDataObserver : Java.Lang.Object
        {
            protected AdapterDataObserver()
            {
            }

            protected AdapterDataObserver(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public virtual void OnChanged()
            {
            }

            public virtual void OnItemRangeChanged(int positionStart, int itemCount)
            {
            }

            public virtual void OnItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => OnItemRangeChanged(positionStart, itemCount);

            public virtual void OnItemRangeInserted(int positionStart, int itemCount)
            {
            }

            public virtual void OnItemRangeRemoved(int positionStart, int itemCount)
            {
            }

            public virtual void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount)
            {
            }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            protected LayoutManager()
            {
            }

            protected LayoutManager(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            internal RecyclerView RecyclerView;

            public int ChildCount => RecyclerView?.ChildCount ?? 0;

            public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;

            public int Width => RecyclerView?.Width ?? 0;

            public int Height => RecyclerView?.Height ?? 0;

            public int PaddingLeft => RecyclerView?.PaddingLeft ?? 0;

            public int PaddingRight => RecyclerView?.PaddingRight ?? 0;

            public int PaddingTop => RecyclerView?.PaddingTop ?? 0;

            public int PaddingBottom => RecyclerView?.PaddingBottom ?? 0;

            public bool IsAttachedToWindow => RecyclerView?.IsAttachedToWindow ?? false;

            public bool AutoMeasureEnabled { get; set; } = true;

            public bool IsAutoMeasureEnabled => AutoMeasureEnabled;

            public bool ItemPrefetchEnabled { get; set; } = true;

            public View GetChildAt(int index) => RecyclerView?.GetChildAt(index);

            public View FindViewByPosition(int position) => RecyclerView?.FindViewHolderForAdapterPosition(position)?.ItemView;

            public int GetPosition(View view) => RecyclerView?.GetChildAdapterPosition(view) ?? NoPosition;

            public virtual bool CanScrollVertically() => false;

            public virtual bool CanScrollHorizontally() => false;

            public abstract LayoutParams GenerateDefaultLayoutParams();

            public virtual void OnLayoutChildren(Recycler recycler, State state)
            {
            }

            public virtual void OnLayoutCompleted(State state)
            {
            }

            public virtual void ScrollToPosition(int position) => RecyclerView?.ScrollToPosition(position);

            public virtual void SmoothScrollToPosition(RecyclerView recyclerView, State state, int position) => recyclerView.ScrollToPosition(position);

            public virtual bool SupportsPredictiveItemAnimations() => false;

            public virtual void OnAttachedToWindow(RecyclerView view)
            {
            }

            public virtual void OnDetachedFromWindow(RecyclerView view, Recycler recycler)
            {
            }

            public void RequestLayout() => RecyclerView?.RequestLayout();

            /// <summary>
            /// Nothing is removed here; Android removes all child views from the RecyclerView.
            /// </summary>
            public void RemoveAllViews()
            {
            }

            public virtual int ScrollVerticallyBy(int dy, Recycler recycler, State state) => 0;

            public virtual int ScrollHorizontallyBy(int dx, Recycler recycler, State state) => 0;
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            protected ItemDecoration()
            {
            }

            protected ItemDecoration(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) => outRect.Set(0, 0, 0, 0);

            public virtual void OnDraw(Canvas c, RecyclerView parent, State state)
            {
            }

            public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state)
            {
            }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }

            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }
        }

        public interface IOnItemTouchListener : IJavaObject
        {
            bool OnInterceptTouchEvent(RecyclerView rv, MotionEvent e);
            void OnRequestDisallowInterceptTouchEvent(bool disallowIntercept);
            void OnTouchEvent(RecyclerView rv, MotionEvent e);
        }

        public interface IOnChildAttachStateChangeListener : IJavaObject
        {
            void OnChildViewAttachedToWindow(View view);
            void OnChildViewDetachedFromWindow(View view);
        }

        public class State : Java.Lang.Object
        {
            public int ItemCount { get; internal set; }

            /// <summary>
            /// These are fixed at false, because this stub runs no pre-layout or predictive
            /// animation pass.
            /// </summary>
            public bool IsPreLayout => false;

            public bool WillRunPredictiveAnimations() => false;

            public bool DidStructureChange() => false;
        }

        public class Recycler : Java.Lang.Object
        {
            /// <summary>
            /// This always gives null, whereas Android returns a view bound to the position, reused
            /// or newly created.
            /// </summary>
            public View GetViewForPosition(int position) => null;
        }

        public class RecycledViewPool : Java.Lang.Object
        {
            public void SetMaxRecycledViews(int viewType, int max)
            {
            }

            public void Clear()
            {
            }
        }

        /// <summary>
        /// These durations default to 0 here; Android's item animator defaults to 120 ms for add
        /// and remove and 250 ms for move and change.
        /// </summary>
        public abstract class ItemAnimator : Java.Lang.Object
        {
            public long AddDuration { get; set; }

            public long ChangeDuration { get; set; }

            public long MoveDuration { get; set; }

            public long RemoveDuration { get; set; }
        }

        public class ChildViewAttachedToWindowEventArgs : EventArgs
        {
            public ChildViewAttachedToWindowEventArgs(View view)
            {
                View = view;
            }

            public View View { get; }
        }

        public class ChildViewDetachedFromWindowEventArgs : EventArgs
        {
            public ChildViewDetachedFromWindowEventArgs(View view)
            {
                View = view;
            }

            public View View { get; }
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(RecyclerView recyclerView, int dx, int dy)
            {
                RecyclerView = recyclerView;
                Dx = dx;
                Dy = dy;
            }

            public RecyclerView RecyclerView { get; }

            public int Dx { get; }

            public int Dy { get; }
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public RecyclerView RecyclerView { get; set; }

            public int NewState { get; set; }
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source)
                : base(source)
            {
            }

            public LayoutParams(MarginLayoutParams source)
                : base(source)
            {
            }

            public LayoutParams(LayoutParams source)
                : base((MarginLayoutParams)source)
            {
            }

            /// <summary>
            /// These always give NoPosition here; Android returns the position of the view's
            /// holder.
            /// </summary>
            public int ViewAdapterPosition => NoPosition;

            public int ViewLayoutPosition => NoPosition;
        }
    }

    public class SimpleItemAnimator : RecyclerView.ItemAnimator
    {
        public bool SupportsChangeAnimations { get; set; } = true;
    }

    public class DefaultItemAnimator : SimpleItemAnimator
    {
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context)
            : this(context, Vertical, false)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        /// <summary>
        /// The attribute set is ignored, so orientation and reverse layout from XML never apply;
        /// Android reads them from the attributes.
        /// </summary>
        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : this(context)
        {
        }

        protected LinearLayoutManager(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int Orientation { get; set; }

        public bool ReverseLayout { get; set; }

        public bool StackFromEnd { get; set; }

        /// <summary>
        /// This defaults to false here, while Android's LinearLayoutManager defaults to true.
        /// </summary>
        public bool SmoothScrollbarEnabled { get; set; }

        public bool RecycleChildrenOnDetach { get; set; }

        /// <summary>
        /// This defaults to 0 here, while Android defaults to 2.
        /// </summary>
        public int InitialPrefetchItemCount { get; set; }

        public override bool CanScrollVertically() => Orientation == Vertical;

        public override bool CanScrollHorizontally() => Orientation == Horizontal;

        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams()
            => new RecyclerView.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        private IEnumerable<int> Positions => RecyclerView?.BoundHolders.Select(h => h.AdapterPosition) ?? Enumerable.Empty<int>();

        public int FindFirstVisibleItemPosition() => Positions.DefaultIfEmpty(RecyclerView.NoPosition).First();

        /// <summary>
        /// This returns the first bound row, whether or not it is fully shown; Android checks full
        /// visibility against the view's bounds.
        /// </summary>
        public int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();

        public int FindLastVisibleItemPosition() => Positions.DefaultIfEmpty(RecyclerView.NoPosition).Last();

        public int FindLastCompletelyVisibleItemPosition() => FindLastVisibleItemPosition();

        /// <summary>
        /// The offset is ignored, so the row lands at the window start just as ScrollToPosition
        /// places it; Android places it the given number of pixels from the edge.
        /// </summary>
        public void ScrollToPositionWithOffset(int position, int offset) => ScrollToPosition(position);
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount)
            : base(context)
        {
            SpanCount = spanCount;
        }

        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout)
            : base(context, orientation, reverseLayout)
        {
            SpanCount = spanCount;
        }

        /// <summary>
        /// The span count is not read from the attributes here and stays at 1; Android takes it
        /// from the attribute set.
        /// </summary>
        public GridLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected GridLayoutManager(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual int SpanCount { get; set; } = 1;

        public SpanSizeLookup GetSpanSizeLookup() => _lookup;

        public void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) => _lookup = spanSizeLookup ?? new DefaultSpanSizeLookup();

        private SpanSizeLookup _lookup = new DefaultSpanSizeLookup();

        public abstract class SpanSizeLookup : Java.Lang.Object
        {
            protected SpanSizeLookup()
            {
            }

            protected SpanSizeLookup(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public abstract int GetSpanSize(int position);

            /// <summary>
            /// This always gives 0, whereas Android computes the index from the span sizes of
            /// earlier items. GetSpanGroupIndex here divides the position by the span count, which
            /// matches Android only when every item takes one span.
            /// </summary>
            public virtual int GetSpanIndex(int position, int spanCount) => 0;

            public int GetSpanGroupIndex(int adapterPosition, int spanCount) => adapterPosition / Math.Max(1, spanCount);

            public bool SpanIndexCacheEnabled { get; set; }

            public void InvalidateSpanIndexCache()
            {
            }
        }

        public sealed class DefaultSpanSizeLookup : SpanSizeLookup
        {
            public override int GetSpanSize(int position) => 1;
        }

        public new class LayoutParams : RecyclerView.LayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
            }

            /// <summary>
            /// These are fixed at 0 and 1, while Android gives the values assigned by the span
            /// lookup in the last layout.
            /// </summary>
            public int SpanIndex => 0;

            public int SpanSize => 1;
        }
    }

    public class StaggeredGridLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public StaggeredGridLayoutManager(int spanCount, int orientation)
        {
            SpanCount = spanCount;
            Orientation = orientation;
        }

        public int SpanCount { get; set; }

        public int Orientation { get; set; }

        /// <summary>
        /// CanScrollVertically and CanScrollHorizontally are not overridden, so both stay false in
        /// this stub. Android answers from the orientation.
        /// </summary>
        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams() => new RecyclerView.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        /// <summary>
        /// The context and orientation are ignored, and the drawable below is dropped as well. No
        /// divider is drawn and no offsets are added, whereas Android draws dividers between rows
        /// and reserves space for them.
        /// </summary>
        public DividerItemDecoration(Context context, int orientation)
        {
        }

        public void SetDrawable(Android.Graphics.Drawables.Drawable drawable)
        {
        }
    }

    public class LinearSnapHelper : Java.Lang.Object
    {
        /// <summary>
        /// This does nothing, whereas Android attaches a fling listener that snaps the nearest row
        /// into place.
        /// </summary>
        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
        }
    }
}

namespace Android.Support.V7.Widget.Helper
{
    using View = Android.Views.View;

    using Android.Support.V7.Widget;

    /// <summary>Swipe and drag on rows: no touch here, so the callback is kept and never driven by gestures.</summary>
    public class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public const int Up = 1;
        public const int Down = 2;
        public const int Left = 4;
        public const int Right = 8;
        public const int Start = 16;
        public const int End = 32;
        public const int ActionStateIdle = 0;
        public const int ActionStateSwipe = 1;
        public const int ActionStateDrag = 2;

        private readonly Callback _callback;
        private RecyclerView _recyclerView;

        public ItemTouchHelper(Callback callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// This only stores the view here, whereas Android also adds the helper as an item
        /// decoration and touch listener. As a result, only PerformSwipe ever reaches the callback.
        /// </summary>
        public void AttachToRecyclerView(RecyclerView recyclerView) => _recyclerView = recyclerView;

        /// <summary>
        /// This is ignored here; Android starts dragging the given row.
        /// </summary>
        public void StartDrag(RecyclerView.ViewHolder viewHolder)
        {
        }

        /// <summary>
        /// This is ignored here; Android starts swiping the given row.
        /// </summary>
        public void StartSwipe(RecyclerView.ViewHolder viewHolder)
        {
        }

        /// <summary>A swipe of a row, as the host can ask for it.</summary>
        public void PerformSwipe(RecyclerView.ViewHolder holder, int direction) => _callback.OnSwiped(holder, direction);

        public abstract class Callback : Java.Lang.Object
        {
            protected Callback()
            {
            }

            protected Callback(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);

            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            public virtual bool IsLongPressDragEnabled => true;

            public virtual bool IsItemViewSwipeEnabled => true;

            public virtual float GetSwipeThreshold(RecyclerView.ViewHolder viewHolder) => 0.5f;

            public virtual float GetSwipeEscapeVelocity(float defaultValue) => defaultValue;

            public virtual float GetSwipeVelocityThreshold(float defaultValue) => defaultValue;

            public virtual void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState)
            {
            }

            public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
            {
            }

            public virtual void OnChildDraw(Android.Graphics.Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
            {
            }

            public virtual void OnChildDrawOver(Android.Graphics.Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
            {
            }

            /// <summary>
            /// The flags come back unchanged, whereas Android maps Start and End to Left or Right
            /// by layout direction. Because of this, callbacks that use Start or End get no Left or
            /// Right bits.
            /// </summary>
            public virtual int ConvertToAbsoluteDirection(int flags, int layoutDirection) => flags;

            public static int MakeMovementFlags(int dragFlags, int swipeFlags) => MakeFlag(ActionStateIdle, swipeFlags | dragFlags) | MakeFlag(ActionStateSwipe, swipeFlags) | MakeFlag(ActionStateDrag, dragFlags);

            public static int MakeFlag(int actionState, int directions) => directions << (actionState * 8);

            /// <summary>
            /// This is always null here, whereas Android returns a shared default drawing helper.
            /// </summary>
            public static IItemTouchUIUtil DefaultUIUtil => null;
        }

        public abstract class SimpleCallback : Callback
        {
            protected SimpleCallback(int dragDirs, int swipeDirs)
            {
                DragDirs = dragDirs;
                SwipeDirs = swipeDirs;
            }

            protected SimpleCallback(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public int DragDirs { get; private set; }

            public int SwipeDirs { get; private set; }

            public void SetDefaultDragDirs(int defaultDragDirs) => DragDirs = defaultDragDirs;

            public void SetDefaultSwipeDirs(int defaultSwipeDirs) => SwipeDirs = defaultSwipeDirs;

            public virtual int GetDragDirs(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) => DragDirs;

            public virtual int GetSwipeDirs(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) => SwipeDirs;

            public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
                => MakeMovementFlags(GetDragDirs(recyclerView, viewHolder), GetSwipeDirs(recyclerView, viewHolder));
        }
    }

    public interface IItemTouchUIUtil : Android.Runtime.IJavaObject
    {
        void ClearView(Android.Views.View view);
    }
}
