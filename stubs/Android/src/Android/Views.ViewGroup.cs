// Stand-in for the Android host: Android.Views.ViewGroup, layout parameters and the tree observer.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Hosting;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum DescendantFocusability
    {
        BeforeDescendants = 131072,
        AfterDescendants = 262144,
        BlockDescendants = 393216,
    }

    [Register("android/view/ViewGroup")]
    public abstract partial class ViewGroup : View, IViewParent, IViewManager
    {
        private readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context)
            : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int ChildCount => _children.Count;

        /// <summary>The children in order (the stand-in's own view of the tree).</summary>
        public IReadOnlyList<View> Children => _children;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public int IndexOfChild(View child) => _children.IndexOf(child);

        public DescendantFocusability DescendantFocusability { get; set; } = DescendantFocusability.BeforeDescendants;

        public bool ClipChildren { get; set; } = true;

        public bool ClipToPadding { get; set; } = true;

        /// <summary>
        /// Starts false here, while Android's ViewGroup enables motion-event splitting by default.
        /// </summary>
        public bool MotionEventSplittingEnabled { get; set; }

        public Android.Animation.LayoutTransition LayoutTransition { get; set; }

        public View FocusedChild => _children.FirstOrDefault(c => c.HasFocus);

        public void SetClipChildren(bool clipChildren) => ClipChildren = clipChildren;

        public void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;

        public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;

        public event EventHandler<ChildViewRemovedEventArgs> ChildViewRemoved;

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());

        public virtual void AddView(View child, int width, int height)
        {
            var lp = GenerateDefaultLayoutParams();
            lp.Width = width;
            lp.Height = height;
            AddView(child, -1, lp);
        }

        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null)
            {
                throw new Java.Lang.IllegalArgumentException("Cannot add a null child view to a ViewGroup");
            }
            if (child.Parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            if (@params != null && !CheckLayoutParams(@params))
            {
                @params = GenerateLayoutParams(@params);
            }
            child.LayoutParameters = @params;
            // An index past the end is appended here, where Android throws
            // IndexOutOfBoundsException; -1 appends in both.
            if (index < 0 || index > _children.Count)
            {
                _children.Add(child);
            }
            else
            {
                _children.Insert(index, child);
            }
            child.Parent = this;
            if (IsAttachedToWindow)
            {
                child.DispatchAttachedToWindow();
            }
            OnViewAdded(child);
            ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
            _hierarchyListener?.OnChildViewAdded(this, child);
            RequestLayout();
        }

        protected bool AddViewInLayout(View child, int index, LayoutParams @params)
        {
            // This goes through AddView and so also requests a layout, unlike Android's
            // addViewInLayout, which adds the child without requesting one.
            AddView(child, index, @params);
            return true;
        }

        public virtual void RemoveView(View view)
        {
            var i = _children.IndexOf(view);
            if (i >= 0)
            {
                RemoveViewAt(i);
            }
        }

        public virtual void RemoveViewAt(int index)
        {
            var child = _children[index];
            if (child.IsFocused || child.HasFocus)
            {
                Window.SetFocus(null, child);
            }
            _children.RemoveAt(index);
            child.DispatchDetachedFromWindow();
            child.Parent = null;
            OnViewRemoved(child);
            ChildViewRemoved?.Invoke(this, new ChildViewRemovedEventArgs(this, child));
            _hierarchyListener?.OnChildViewRemoved(this, child);
            RequestLayout();
        }

        /// <summary>
        /// This goes through RemoveView and so requests a layout, unlike Android's
        /// removeViewInLayout, which does not.
        /// </summary>
        public void RemoveViewInLayout(View view) => RemoveView(view);

        public void RemoveViews(int start, int count)
        {
            for (int i = 0; i < count; i++)
            {
                RemoveViewAt(start);
            }
        }

        public virtual void RemoveAllViews()
        {
            while (_children.Count > 0)
            {
                RemoveViewAt(_children.Count - 1);
            }
        }

        public void RemoveAllViewsInLayout() => RemoveAllViews();

        /// <summary>
        /// This fully removes the children, with detach dispatch, OnViewRemoved, events and a
        /// layout request; Android's detachAllViewsFromParent only unlinks them from this parent
        /// and sends none of these.
        /// </summary>
        public void DetachAllViewsFromParent() => RemoveAllViews();

        /// <summary>
        /// Only sets the parameters; Android's updateViewLayout throws IllegalArgumentException
        /// when CheckLayoutParams rejects them or the view is not a child of this group.
        /// </summary>
        public virtual void UpdateViewLayout(View view, LayoutParams @params) => view.LayoutParameters = @params;

        public virtual void OnViewAdded(View child)
        {
        }

        public virtual void OnViewRemoved(View child)
        {
        }

        public void BringChildToFront(View child)
        {
            // Only reorders the list; Android's bringChildToFront also requests a layout and
            // invalidates.
            if (_children.Remove(child))
            {
                _children.Add(child);
            }
        }

        /// <summary>
        /// The flag is dropped here; Android records it and passes it on to the parent.
        /// </summary>
        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }

        public void ChildDrawableStateChanged(View child)
        {
        }

        public void FocusableViewAvailable(View v)
        {
        }

        public View FocusSearch(View v, FocusSearchDirection direction) => FocusFinder.Instance.FindNextFocus(RootView as ViewGroup, v, direction);

        IViewParent IViewParent.Parent => Parent;

        internal void CollectFocusables(List<View> into)
        {
            if (Visibility != ViewStates.Visible)
            {
                return;
            }
            if (Focusable && DescendantFocusability == DescendantFocusability.BeforeDescendants)
            {
                into.Add(this);
            }
            foreach (var c in _children)
            {
                if (c is ViewGroup g)
                {
                    if (DescendantFocusability != DescendantFocusability.BlockDescendants)
                    {
                        g.CollectFocusables(into);
                    }
                }
                else if (c.Focusable && c.Enabled && c.Visibility == ViewStates.Visible)
                {
                    into.Add(c);
                }
            }
        }

        internal override void DispatchAttachedToWindow()
        {
            base.DispatchAttachedToWindow();
            foreach (var c in _children.ToList())
            {
                c.DispatchAttachedToWindow();
            }
        }

        internal override void DispatchDetachedFromWindow()
        {
            foreach (var c in _children.ToList())
            {
                c.DispatchDetachedFromWindow();
            }
            base.DispatchDetachedFromWindow();
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (var c in _children)
            {
                var v = c.FindViewTraversal(id);
                if (v != null)
                {
                    return v;
                }
            }
            return null;
        }

        internal override View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            var self = base.FindViewWithTagTraversal(tag);
            if (self != null)
            {
                return self;
            }
            foreach (var c in _children)
            {
                var v = c.FindViewWithTagTraversal(tag);
                if (v != null)
                {
                    return v;
                }
            }
            return null;
        }

        public override bool Enabled
        {
            get => base.Enabled;
            set => base.Enabled = value;
        }

        public override bool DispatchTouchEvent(MotionEvent e) => base.DispatchTouchEvent(e);

        /// <summary>
        /// Always false in this stub, while Android's ViewGroup returns true by default.
        /// </summary>
        public virtual bool ShouldDelayChildPressedState() => false;

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        /// <summary>
        /// Gives MarginLayoutParams here; Android's ViewGroup returns plain LayoutParams from the
        /// attributes.
        /// </summary>
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new MarginLayoutParams(Context, attrs);

        /// <summary>
        /// Copies into a new MarginLayoutParams here; Android's ViewGroup returns the given
        /// parameters unchanged.
        /// </summary>
        protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) => p is MarginLayoutParams m ? new MarginLayoutParams(m) : new MarginLayoutParams(p);

        protected virtual bool CheckLayoutParams(LayoutParams p) => p != null;

        protected override void DispatchSaveInstanceState(SparseArray container)
        {
            base.DispatchSaveInstanceState(container);
            foreach (var c in _children)
            {
                c.SaveHierarchyState(container);
            }
        }

        protected override void DispatchRestoreInstanceState(SparseArray container)
        {
            base.DispatchRestoreInstanceState(container);
            foreach (var c in _children)
            {
                c.RestoreHierarchyState(container);
            }
        }

        /// <summary>
        /// The parent specs go to the child unchanged; Android first derives the child's specs with
        /// GetChildMeasureSpec, taking padding and the child's layout size into account.
        /// </summary>
        public void MeasureChild(View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec) => child.Measure(parentWidthMeasureSpec, parentHeightMeasureSpec);

        /// <summary>
        /// Every child is measured with the parent's specs, gone ones included; Android skips gone
        /// children and derives each child's specs.
        /// </summary>
        protected void MeasureChildren(int widthMeasureSpec, int heightMeasureSpec)
        {
            foreach (var c in _children)
            {
                c.Measure(widthMeasureSpec, heightMeasureSpec);
            }
        }

        /// <summary>
        /// widthUsed, heightUsed, margins and padding are ignored here, unlike Android, which
        /// subtracts them when deriving the child's specs.
        /// </summary>
        public void MeasureChildWithMargins(View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
            => child.Measure(parentWidthMeasureSpec, parentHeightMeasureSpec);

        /// <summary>
        /// Padding is ignored and MatchParent or WrapContent hand back the parent spec unchanged;
        /// Android shrinks the size by padding and picks the mode from the parent's mode. A fixed
        /// 100 gives an exact spec of 100 in both.
        /// </summary>
        public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
            => childDimension >= 0 ? MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly) : spec;

        /// <summary>The nominal layout pass: every child gets a box from its layout parameters.</summary>
        internal void LayoutChildren()
        {
            int y = 0;
            foreach (var c in _children)
            {
                if (c.Visibility == ViewStates.Gone)
                {
                    continue;
                }
                var lp = c.LayoutParameters;
                int w = lp == null || lp.Width < 0 ? Width : lp.Width;
                int h = lp == null || lp.Height == LayoutParams.MatchParent ? Height : lp.Height >= 0 ? lp.Height : (int)(48 * DisplayMetrics.DeviceDensity);
                c.Layout(0, y, w, y + h);
                y += h;
                (c as ViewGroup)?.LayoutChildren();
            }
        }

        private IOnHierarchyChangeListener _hierarchyListener;

        public void SetOnHierarchyChangeListener(IOnHierarchyChangeListener listener) => _hierarchyListener = listener;

        public interface IOnHierarchyChangeListener : IJavaObject
        {
            void OnChildViewAdded(View parent, View child);
            void OnChildViewRemoved(View parent, View child);
        }

        public class ChildViewAddedEventArgs : EventArgs
        {
            public ChildViewAddedEventArgs(View parent, View child)
            {
                Parent = parent;
                Child = child;
            }

            public View Parent { get; }

            public View Child { get; }
        }

        public class ChildViewRemovedEventArgs : EventArgs
        {
            public ChildViewRemovedEventArgs(View parent, View child)
            {
                Parent = parent;
                Child = child;
            }

            public View Parent { get; }

            public View Child { get; }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source)
            {
                Width = source.Width;
                Height = source.Height;
            }

            public LayoutParams(Context c, IAttributeSet attrs)
            {
                Width = ReadSize(attrs, "layout_width");
                Height = ReadSize(attrs, "layout_height");
            }

            protected LayoutParams(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public int Width { get; set; }

            public int Height { get; set; }

            internal static int ReadSize(IAttributeSet attrs, string name)
            {
                var v = attrs?.GetAttributeValue(null, name);
                switch (v)
                {
                    // A missing attribute gives WrapContent here; Android throws when layout_width
                    // or layout_height is not supplied.
                    case null: return WrapContent;
                    case "match_parent":
                    case "fill_parent": return MatchParent;
                    case "wrap_content": return WrapContent;
                    default: return (int)ResourceValues.ParseDimension(v);
                }
            }

            internal static int ReadDimension(IAttributeSet attrs, string name, int fallback)
            {
                var v = attrs?.GetAttributeValue(null, name);
                return v == null ? fallback : (int)ResourceValues.ParseDimension(v);
            }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source)
                : base(source)
            {
            }

            public MarginLayoutParams(MarginLayoutParams source)
                : base(source)
            {
                LeftMargin = source.LeftMargin;
                TopMargin = source.TopMargin;
                RightMargin = source.RightMargin;
                BottomMargin = source.BottomMargin;
            }

            public MarginLayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
                var all = ReadDimension(attrs, "layout_margin", 0);
                // Side attributes win over layout_marginHorizontal and layout_margin here; on
                // Android layout_margin, when set, applies to all four sides and the side-specific
                // ones are ignored.
                LeftMargin = ReadDimension(attrs, "layout_marginLeft", ReadDimension(attrs, "layout_marginStart", ReadDimension(attrs, "layout_marginHorizontal", all)));
                RightMargin = ReadDimension(attrs, "layout_marginRight", ReadDimension(attrs, "layout_marginEnd", ReadDimension(attrs, "layout_marginHorizontal", all)));
                TopMargin = ReadDimension(attrs, "layout_marginTop", ReadDimension(attrs, "layout_marginVertical", all));
                BottomMargin = ReadDimension(attrs, "layout_marginBottom", ReadDimension(attrs, "layout_marginVertical", all));
            }

            protected MarginLayoutParams(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            /// <summary>
            /// Start and end are aliases of left and right here; Android keeps them separately and
            /// resolves them by layout direction.
            /// </summary>
            public int MarginStart
            {
                get => LeftMargin;
                set => LeftMargin = value;
            }

            public int MarginEnd
            {
                get => RightMargin;
                set => RightMargin = value;
            }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }

            public void SetMarginStart(int start) => LeftMargin = start;

            public void SetMarginEnd(int end) => RightMargin = end;
        }
    }

    public interface IViewManager : IJavaObject
    {
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
        void UpdateViewLayout(View view, ViewGroup.LayoutParams @params);
    }

    /// <summary>Global layout / pre-draw / focus notifications; the layout pass fires them.</summary>
    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        private readonly List<IOnGlobalLayoutListener> _layout = new List<IOnGlobalLayoutListener>();
        private readonly List<IOnPreDrawListener> _preDraw = new List<IOnPreDrawListener>();

        /// <summary>
        /// Always true in this stub; on Android an observer can stop being alive.
        /// </summary>
        public bool IsAlive => true;

        public event EventHandler GlobalLayout;

        public event EventHandler<PreDrawEventArgs> PreDraw;

        public event EventHandler<GlobalFocusChangeEventArgs> GlobalFocusChange;

        public event EventHandler ScrollChanged;

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => _layout.Add(listener);

        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener victim) => _layout.Remove(victim);

        [Obsolete]
        public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener victim) => _layout.Remove(victim);

        public void AddOnPreDrawListener(IOnPreDrawListener listener) => _preDraw.Add(listener);

        public void RemoveOnPreDrawListener(IOnPreDrawListener victim) => _preDraw.Remove(victim);

        /// <summary>
        /// The listener is dropped, so no global focus change is ever reported.
        /// </summary>
        public void AddOnGlobalFocusChangeListener(IOnGlobalFocusChangeListener listener)
        {
        }

        /// <summary>
        /// The listener is dropped, so scroll changes are never reported.
        /// </summary>
        public void AddOnScrollChangedListener(IOnScrollChangedListener listener)
        {
        }

        public void RemoveOnScrollChangedListener(IOnScrollChangedListener listener)
        {
        }

        public void DispatchOnGlobalLayout()
        {
            foreach (var l in _layout.ToList())
            {
                l.OnGlobalLayout();
            }
            GlobalLayout?.Invoke(this, EventArgs.Empty);
        }

        public bool DispatchOnPreDraw()
        {
            bool cancel = false;
            foreach (var l in _preDraw.ToList())
            {
                cancel |= !l.OnPreDraw();
            }
            if (PreDraw != null)
            {
                var e = new PreDrawEventArgs(true);
                PreDraw(this, e);
            }
            return cancel;
        }

        internal bool HasListeners => _layout.Count > 0 || _preDraw.Count > 0 || GlobalLayout != null || PreDraw != null;

        public interface IOnGlobalLayoutListener : IJavaObject
        {
            void OnGlobalLayout();
        }

        public interface IOnPreDrawListener : IJavaObject
        {
            bool OnPreDraw();
        }

        public interface IOnGlobalFocusChangeListener : IJavaObject
        {
            void OnGlobalFocusChanged(View oldFocus, View newFocus);
        }

        public interface IOnScrollChangedListener : IJavaObject
        {
            void OnScrollChanged();
        }

        public class PreDrawEventArgs : EventArgs
        {
            public PreDrawEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class GlobalFocusChangeEventArgs : EventArgs
        {
            public View OldFocus { get; set; }

            public View NewFocus { get; set; }
        }
    }

    /// <summary>Property animations end at once (there are no frames to show).</summary>
    public sealed class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View _view;
        private readonly List<Action> _changes = new List<Action>();
        private Action _start;
        private Action _end;
        private Android.Animation.Animator.IAnimatorListener _listener;
        private long _delay;

        internal ViewPropertyAnimator(View view)
        {
            _view = view;
            Device.Queue.Post(Run);
        }

        public long Duration { get; private set; } = 300;

        private void Run()
        {
            _start?.Invoke();
            // Listeners get null as the animator here; Android passes the running animator.
            _listener?.OnAnimationStart(null);
            foreach (var c in _changes)
            {
                c();
            }
            _listener?.OnAnimationEnd(null);
            _end?.Invoke();
        }

        private ViewPropertyAnimator Change(Action a)
        {
            _changes.Add(a);
            return this;
        }

        public ViewPropertyAnimator Alpha(float value) => Change(() => _view.Alpha = value);
        public ViewPropertyAnimator AlphaBy(float value) => Change(() => _view.Alpha += value);
        public ViewPropertyAnimator TranslationX(float value) => Change(() => _view.TranslationX = value);
        public ViewPropertyAnimator TranslationY(float value) => Change(() => _view.TranslationY = value);
        public ViewPropertyAnimator TranslationXBy(float value) => Change(() => _view.TranslationX += value);
        public ViewPropertyAnimator TranslationYBy(float value) => Change(() => _view.TranslationY += value);
        public ViewPropertyAnimator X(float value) => Change(() => _view.X = value);
        public ViewPropertyAnimator Y(float value) => Change(() => _view.Y = value);
        public ViewPropertyAnimator ScaleX(float value) => Change(() => _view.ScaleX = value);
        public ViewPropertyAnimator ScaleY(float value) => Change(() => _view.ScaleY = value);
        public ViewPropertyAnimator Rotation(float value) => Change(() => _view.Rotation = value);
        public ViewPropertyAnimator RotationBy(float value) => Change(() => _view.Rotation += value);

        public ViewPropertyAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        /// <summary>
        /// The delay is stored, but Run applies the changes without waiting for it.
        /// </summary>
        public ViewPropertyAnimator SetStartDelay(long delay)
        {
            _delay = delay;
            return this;
        }

        public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator interpolator) => this;

        public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener listener)
        {
            _listener = listener;
            return this;
        }

        public ViewPropertyAnimator WithStartAction(Action runnable)
        {
            _start = runnable;
            return this;
        }

        public ViewPropertyAnimator WithEndAction(Action runnable)
        {
            _end = runnable;
            return this;
        }

        public ViewPropertyAnimator WithLayer() => this;

        /// <summary>
        /// Does nothing here: the run was already posted by the constructor, so the changes apply
        /// whether Start is called or not.
        /// </summary>
        public void Start()
        {
        }

        /// <summary>
        /// Cancel clears only the changes and the end action, and OnAnimationCancel is never
        /// called; if Run has not happened yet, the start action and the listener's start and end
        /// still fire.
        /// </summary>
        public void Cancel()
        {
            _changes.Clear();
            _end = null;
        }
    }
}

namespace Android.Animation
{
    public interface ITimeInterpolator : Android.Runtime.IJavaObject
    {
        float GetInterpolation(float input);
    }

    public abstract class Animator : Java.Lang.Object
    {
        public interface IAnimatorListener : Android.Runtime.IJavaObject
        {
            void OnAnimationCancel(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationRepeat(Animator animation);
            void OnAnimationStart(Animator animation);
        }

        public virtual long Duration { get; set; }

        public virtual void Start()
        {
        }

        public virtual void Cancel()
        {
        }

        public virtual void End()
        {
        }
    }

    public abstract class AnimatorListenerAdapter : Java.Lang.Object, Animator.IAnimatorListener
    {
        public virtual void OnAnimationCancel(Animator animation)
        {
        }

        public virtual void OnAnimationEnd(Animator animation)
        {
        }

        public virtual void OnAnimationRepeat(Animator animation)
        {
        }

        public virtual void OnAnimationStart(Animator animation)
        {
        }
    }

    public sealed class LayoutTransition : Java.Lang.Object
    {
    }
}
