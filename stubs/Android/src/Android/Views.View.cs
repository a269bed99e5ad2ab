// Stand-in for the Android host: Android.Views.View — state, tree and events; no drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hosting;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum LayerType
    {
        None = 0,
        Software = 1,
        Hardware = 2,
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130,
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4,
        ViewStart = 5,
        ViewEnd = 6,
    }

    public enum LayoutDirection
    {
        Ltr = 0,
        Rtl = 1,
        Inherit = 2,
        Locale = 3,
    }

    public enum ImportantForAccessibility
    {
        Auto = 0,
        Yes = 1,
        No = 2,
        NoHideDescendants = 4,
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LowProfile = 1,
        HideNavigation = 2,
        Fullscreen = 4,
        LayoutStable = 256,
        LayoutHideNavigation = 512,
        LayoutFullscreen = 1024,
        Immersive = 2048,
        ImmersiveSticky = 4096,
        LightStatusBar = 8192,
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
        Hidden = 1,
    }

    public enum ScrollbarStyles
    {
        InsideOverlay = 0,
        InsideInset = 16777216,
        OutsideOverlay = 33554432,
        OutsideInset = 50331648,
    }

    public enum OverScrollMode
    {
        Always = 0,
        IfContentScrolls = 1,
        Never = 2,
    }

    public enum SoundEffects
    {
        Click = 0,
    }

    public enum HapticFeedbackConstants
    {
        LongPress = 0,
        VirtualKey = 1,
        KeyboardTap = 3,
    }

    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }
        void RequestLayout();
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
        bool IsLayoutRequested { get; }
        void ChildDrawableStateChanged(View child);
        void FocusableViewAvailable(View v);
        void BringChildToFront(View child);
        View FocusSearch(View v, FocusSearchDirection direction);
    }

    /// <summary>
    /// A view: its state (id, text, visibility, enabled …), its place in the tree and its
    /// events. There is no screen: sizes are nominal (set by the layout pass from the layout
    /// parameters) and nothing is drawn.
    /// </summary>
    [Register("android/view/View")]
    public partial class View : Java.Lang.Object
    {
        private Context _context;
        private ViewStates _visibility = ViewStates.Visible;
        private bool _enabled = true;
        private Java.Lang.Object _tag;
        private readonly Dictionary<int, Java.Lang.Object> _keyedTags = new Dictionary<int, Java.Lang.Object>();
        private IOnClickListener _clickListener;
        private IOnLongClickListener _longClickListener;
        private IOnTouchListener _touchListener;
        private IOnFocusChangeListener _focusListener;
        private IOnKeyListener _keyListener;
        private ViewTreeObserver _treeObserver;
        private ViewGroup.LayoutParams _layoutParams;
        private Drawable _background;
        private bool _attached;
        private bool _wasAttached;
        private List<(Action Action, long Delay, object Token)> _runQueue;

        public View(Context context)
        {
            _context = context;
        }

        public View(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs, defStyleAttr, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        {
            _context = context;
            if (attrs != null)
            {
                ApplyAttributes(attrs);
            }
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>Reads the attributes every view understands (id, visibility, enabled, tag …).</summary>
        protected virtual void ApplyAttributes(IAttributeSet attrs)
        {
            var id = attrs.GetAttributeValue(null, "id");
            if (id != null && ResourceTable.TryParseReference(id, out _, out var idName, out var framework))
            {
                Id = framework ? ResourceTable.GetId("id", idName, true) : ResourceTable.GetOrAddId(idName);
            }
            switch (attrs.GetAttributeValue(null, "visibility"))
            {
                case "gone": _visibility = ViewStates.Gone; break;
                case "invisible": _visibility = ViewStates.Invisible; break;
            }
            if (attrs.GetAttributeValue(null, "enabled") == "false")
            {
                _enabled = false;
            }
            var tag = attrs.GetAttributeValue(null, "tag");
            if (tag != null)
            {
                _tag = new Java.Lang.String(Res.Text(tag));
            }
            var description = attrs.GetAttributeValue(null, "contentDescription");
            if (description != null)
            {
                ContentDescription = Res.Text(description);
            }
            Clickable = attrs.GetAttributeBooleanValue(null, "clickable", Clickable);
            Focusable = attrs.GetAttributeBooleanValue(null, "focusable", Focusable);
            FocusableInTouchMode = attrs.GetAttributeBooleanValue(null, "focusableInTouchMode", FocusableInTouchMode);
            var background = attrs.GetAttributeValue(null, "background");
            if (background != null)
            {
                _background = Res.Drawable(background);
            }
            var alpha = attrs.GetAttributeValue(null, "alpha");
            if (alpha != null && float.TryParse(alpha, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var a))
            {
                Alpha = a;
            }
            var onClick = attrs.GetAttributeValue(null, "onClick");
            if (onClick != null)
            {
                OnClickMethod = onClick;
                Clickable = true;
            }
            var padding = attrs.GetAttributeValue(null, "padding");
            if (padding != null)
            {
                var p = (int)ResourceValues.ParseDimension(padding);
                SetPadding(p, p, p, p);
            }
        }

        /// <summary>The method named by android:onClick, called on the activity when the view is clicked.</summary>
        public string OnClickMethod { get; set; }

        public Context Context => _context;

        internal void SetContext(Context context) => _context = context;

        public Resources Resources => _context?.Resources ?? Resources.System;

        public virtual int Id { get; set; } = -1;

        public string IdName => Id > 0 ? ResourceTable.NameOf(Id, "id") : null;

        public Java.Lang.Object Tag
        {
            get => _tag;
            set => _tag = value;
        }

        public Java.Lang.Object GetTag(int key) => _keyedTags.TryGetValue(key, out var v) ? v : null;

        /// <summary>
        /// Any int key is accepted in this stub, unlike Android, which throws
        /// IllegalArgumentException unless the key is an application resource id.
        /// </summary>
        public void SetTag(int key, Java.Lang.Object tag) => _keyedTags[key] = tag;

        public virtual ViewStates Visibility
        {
            get => _visibility;
            set
            {
                if (_visibility != value)
                {
                    _visibility = value;
                    OnVisibilityChanged(this, value);
                    RequestLayout();
                }
            }
        }

        public virtual bool Enabled
        {
            get => _enabled;
            // Each set calls RefreshDrawableState, even when the value does not change; Android
            // returns early when the enabled state is already the same.
            set
            {
                _enabled = value;
                RefreshDrawableState();
            }
        }

        public bool Clickable { get; set; }

        public bool LongClickable { get; set; }

        public bool ContextClickable { get; set; }

        public virtual bool Focusable { get; set; }

        public bool FocusableInTouchMode { get; set; }

        public virtual bool Selected { get; set; }

        public virtual bool Activated { get; set; }

        public virtual bool Pressed { get; set; }

        public bool Hovered { get; set; }

        public bool SoundEffectsEnabled { get; set; } = true;

        public bool HapticFeedbackEnabled { get; set; } = true;

        public bool KeepScreenOn { get; set; }

        public bool SaveEnabled { get; set; } = true;

        public bool SaveFromParentEnabled { get; set; } = true;

        public bool DuplicateParentStateEnabled { get; set; }

        public bool VerticalScrollBarEnabled { get; set; }

        public bool HorizontalScrollBarEnabled { get; set; }

        public bool ScrollbarFadingEnabled { get; set; }

        public bool NestedScrollingEnabled { get; set; }

        public bool FitsSystemWindows { get; set; }

        public bool ClipToOutline { get; set; }

        public OverScrollMode OverScrollMode { get; set; }

        public ScrollbarStyles ScrollBarStyle { get; set; }

        public ImportantForAccessibility ImportantForAccessibility { get; set; }

        public int AccessibilityLiveRegion { get; set; }

        public virtual TextAlignment TextAlignment { get; set; } = TextAlignment.Gravity;

        public LayoutDirection LayoutDirection { get; set; }

        public StatusBarVisibility SystemUiVisibility { get; set; }

        public string ContentDescription { get; set; }

        public Java.Lang.ICharSequence ContentDescriptionFormatted
        {
            get => ContentDescription == null ? null : new Java.Lang.String(ContentDescription);
            set => ContentDescription = value?.ToString();
        }

        public float Alpha { get; set; } = 1f;

        public float Elevation { get; set; }

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public float TranslationZ { get; set; }

        public float ScaleX { get; set; } = 1f;

        public float ScaleY { get; set; } = 1f;

        public float Rotation { get; set; }

        public float RotationX { get; set; }

        public float RotationY { get; set; }

        public float PivotX { get; set; }

        public float PivotY { get; set; }

        public float X
        {
            get => Left + TranslationX;
            set => TranslationX = value - Left;
        }

        public float Y
        {
            get => Top + TranslationY;
            set => TranslationY = value - Top;
        }

        public float Z => Elevation + TranslationZ;

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public int MeasuredState => 0;

        public int MinimumWidth { get; set; }

        public int MinimumHeight { get; set; }

        public int ScrollX { get; set; }

        public int ScrollY { get; set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        /// <summary>
        /// PaddingStart and PaddingEnd always map to left and right, and SetPaddingRelative always
        /// writes start to left, whatever LayoutDirection is; Android swaps them for a
        /// right-to-left layout.
        /// </summary>
        public int PaddingStart => PaddingLeft;

        public int PaddingEnd => PaddingRight;

        public int[] DrawableStateValues => GetDrawableState();

        /// <summary>
        /// Android requests a new layout when the padding changes; this stub only stores the four
        /// values.
        /// </summary>
        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public virtual void SetPaddingRelative(int start, int top, int end, int bottom) => SetPadding(start, top, end, bottom);

        public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;

        public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;

        public virtual ViewGroup.LayoutParams LayoutParameters
        {
            get => _layoutParams;
            set
            {
                _layoutParams = value;
                RequestLayout();
            }
        }

        public IViewParent Parent { get; internal set; }

        public View RootView
        {
            get
            {
                View v = this;
                while (v.Parent is View p)
                {
                    v = p;
                }
                return v;
            }
        }

        public virtual Drawable Background
        {
            get => _background;
            set => _background = value;
        }

        public Color BackgroundColor => _background is ColorDrawable c ? c.Color : Color.Transparent;

        public ColorStateList BackgroundTintList { get; set; }

        public PorterDuff.Mode BackgroundTintMode { get; set; }

        public Drawable Foreground { get; set; }

        public virtual void SetBackgroundColor(Color color) => _background = new ColorDrawable(color);

        public void SetBackgroundResource(int resid) => _background = resid == 0 ? null : Resources.GetDrawable(resid);

        [Obsolete]
        public void SetBackgroundDrawable(Drawable background) => _background = background;

        /// <summary>
        /// A new Handler is made on each read, even when the view is not attached; Android returns
        /// the window's handler and gives null for a detached view.
        /// </summary>
        public Handler Handler => new Handler(Looper.MainLooper);

        public bool IsAttachedToWindow => _attached;

        /// <summary>
        /// Each read while attached gives a new Binder, so two reads never compare equal; Android
        /// gives the same window token every time.
        /// </summary>
        public IBinder WindowToken => _attached ? new Binder() : null;

        public IBinder ApplicationWindowToken => WindowToken;

        public Display Display => Display.Default;

        public bool IsShown
        {
            get
            {
                View v = this;
                while (v != null)
                {
                    if (v.Visibility != ViewStates.Visible)
                    {
                        return false;
                    }
                    v = v.Parent as View;
                }
                return _attached;
            }
        }

        public bool IsInEditMode => false;

        /// <summary>
        /// Fixed true and fixed false here; Android reports the device's current touch mode and
        /// whether the window is hardware-accelerated.
        /// </summary>
        public bool IsInTouchMode => true;

        /// <summary>
        /// True whenever the view is attached, even before any Layout call; Android becomes true
        /// only after the first layout since attaching.
        /// </summary>
        public bool IsLaidOut => _attached;

        public bool IsLayoutRequested { get; private set; }

        public bool IsHardwareAccelerated => false;

        public bool WillNotDraw { get; set; }

        public void SetWillNotDraw(bool willNotDraw) => WillNotDraw = willNotDraw;

        public virtual bool IsFocused => Window.FocusedView(this) == this;

        public virtual bool HasFocus
        {
            get
            {
                var focused = Window.FocusedView(this);
                for (var v = focused; v != null; v = v.Parent as View)
                {
                    if (v == this)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool HasFocusable => Focusable && Visibility == ViewStates.Visible;

        public View FindFocus() => HasFocus ? Window.FocusedView(this) : null;

        public bool IsDirty => false;

        public bool IsOpaque => false;

        public bool IsScrollContainer { get; set; }

        public Animations.Animation Animation { get; set; }

        public TouchDelegate TouchDelegate { get; set; }

        public IOnClickListener ClickListener => _clickListener;

        public ViewTreeObserver ViewTreeObserver => _treeObserver ?? (_treeObserver = new ViewTreeObserver());

        // ----- tree

        internal virtual void DispatchAttachedToWindow()
        {
            if (_attached)
            {
                return;
            }
            _attached = true;
            _wasAttached = true;
            foreach (var (action, delay, token) in _runQueue ?? new List<(Action, long, object)>())
            {
                Device.Queue.Post(action, delay, token);
            }
            _runQueue = null;
            OnAttachedToWindow();
            ViewAttachedToWindow?.Invoke(this, new ViewAttachedToWindowEventArgs(this));
            foreach (var l in _attachListeners.ToList())
            {
                l.OnViewAttachedToWindow(this);
            }
        }

        internal virtual void DispatchDetachedFromWindow()
        {
            if (!_attached)
            {
                return;
            }
            _attached = false;
            OnDetachedFromWindow();
            ViewDetachedFromWindow?.Invoke(this, new ViewDetachedFromWindowEventArgs(this));
            foreach (var l in _attachListeners.ToList())
            {
                l.OnViewDetachedFromWindow(this);
            }
        }

        private readonly List<IOnAttachStateChangeListener> _attachListeners = new List<IOnAttachStateChangeListener>();

        public void AddOnAttachStateChangeListener(IOnAttachStateChangeListener listener) => _attachListeners.Add(listener);

        public void RemoveOnAttachStateChangeListener(IOnAttachStateChangeListener listener) => _attachListeners.Remove(listener);

        public View FindViewById(int id) => id == -1 ? null : FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public View FindViewWithTag(Java.Lang.Object tag) => tag == null ? null : FindViewWithTagTraversal(tag);

        public T FindViewWithTag<T>(Java.Lang.Object tag) where T : View => (T)FindViewWithTag(tag);

        internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag) => tag.Equals(_tag) ? this : null;

        public virtual void RequestLayout()
        {
            IsLayoutRequested = true;
            if (_attached)
            {
                Window.ScheduleTraversal(this);
            }
        }

        public void ForceLayout() => IsLayoutRequested = true;

        /// <summary>
        /// These invalidation methods do nothing, and neither do Draw and OnDraw; Android schedules
        /// a redraw and draws the view.
        /// </summary>
        public void Invalidate()
        {
        }

        public void Invalidate(Rect dirty)
        {
        }

        public void PostInvalidate()
        {
        }

        public virtual void InvalidateDrawable(Drawable drawable)
        {
        }

        public void DrawableHotspotChanged(float x, float y)
        {
        }

        public void PostInvalidateOnAnimation()
        {
        }

        public void InvalidateOutline()
        {
        }

        public void RefreshDrawableState() => DrawableStateChanged();

        protected virtual void DrawableStateChanged()
        {
        }

        /// <summary>
        /// Only the enabled, selected and pressed states are reported; Android also includes states
        /// such as focused, activated and window-focused. OnCreateDrawableState ignores extraSpace
        /// here.
        /// </summary>
        public int[] GetDrawableState()
        {
            var states = new List<int>();
            if (Enabled)
            {
                states.Add(Android.Resource.Attribute.StateEnabled);
            }
            if (Selected)
            {
                states.Add(Android.Resource.Attribute.StateSelected);
            }
            if (Pressed)
            {
                states.Add(Android.Resource.Attribute.StatePressed);
            }
            return states.ToArray();
        }

        protected virtual int[] OnCreateDrawableState(int extraSpace) => GetDrawableState();

        /// <summary>
        /// In this stub the arrays are joined into a new, longer array. Android copies
        /// additionalState into the free trailing slots of baseState and returns baseState.
        /// </summary>
        protected static int[] MergeDrawableStates(int[] baseState, int[] additionalState) => baseState.Concat(additionalState).ToArray();

        public void BringToFront() => (Parent as ViewGroup)?.BringChildToFront(this);

        public void SetLayerType(LayerType layerType, Paint paint)
        {
        }

        public virtual void SetWillNotCacheDrawing(bool willNotCacheDrawing)
        {
        }

        public void SetSoundEffectsEnabled(bool enabled) => SoundEffectsEnabled = enabled;

        public void PlaySoundEffect(SoundEffects soundConstant)
        {
        }

        public bool PerformHapticFeedback(HapticFeedbackConstants feedbackConstant) => false;

        public void SendAccessibilityEvent(Android.Views.Accessibility.EventTypes eventType)
        {
        }

        public void AnnounceForAccessibility(string text)
        {
        }

        // ----- geometry (nominal)

        /// <summary>Sets the view's box (the layout pass of this stand-in calls it); calls OnSizeChanged when the size changes.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            var oldW = Width;
            var oldH = Height;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            IsLayoutRequested = false;
            if (oldW != Width || oldH != Height)
            {
                OnSizeChanged(Width, Height, oldW, oldH);
            }
            OnLayout(oldW != Width || oldH != Height, l, t, r, b);
            // The old values passed here are 0, 0, oldW and oldH, not the old edges. Listeners
            // added with AddOnLayoutChangeListener are never called. Also, changed is true only
            // when the size changes, whereas Android counts any moved edge.
            LayoutChange?.Invoke(this, new LayoutChangeEventArgs(this, l, t, r, b, 0, 0, oldW, oldH));
        }

        /// <summary>
        /// Android caches measurements, and throws IllegalStateException if OnMeasure does not call
        /// SetMeasuredDimension; this stub only forwards the call. MeasuredState is always 0.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(GetDefaultSize(MinimumWidth, widthMeasureSpec), GetDefaultSize(MinimumHeight, heightMeasureSpec));
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        public static int GetDefaultSize(int size, int measureSpec)
        {
            var mode = MeasureSpec.GetMode(measureSpec);
            return mode == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize(measureSpec);
        }

        public static int ResolveSize(int size, int measureSpec) => ResolveSizeAndState(size, measureSpec, 0);

        /// <summary>
        /// childMeasuredState is ignored, and AtMost only clamps. For example, with size 300 and an
        /// AtMost spec of 200 the result is 200. Android would also set the too-small state bit
        /// there.
        /// </summary>
        public static int ResolveSizeAndState(int size, int measureSpec, int childMeasuredState)
        {
            var mode = MeasureSpec.GetMode(measureSpec);
            var specSize = MeasureSpec.GetSize(measureSpec);
            switch (mode)
            {
                case MeasureSpecMode.AtMost: return Math.Min(size, specSize);
                case MeasureSpecMode.Exactly: return specSize;
                default: return size;
            }
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        protected virtual void OnFinishInflate()
        {
        }

        internal void PerformFinishInflate() => OnFinishInflate();

        protected virtual void OnVisibilityChanged(View changedView, ViewStates visibility)
        {
        }

        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
        }

        public virtual void OnWindowFocusChanged(bool hasWindowFocus)
        {
        }

        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
        }

        public virtual void ComputeScroll()
        {
        }

        public virtual void ScrollTo(int x, int y)
        {
            var oldX = ScrollX;
            var oldY = ScrollY;
            ScrollX = x;
            ScrollY = y;
            if (oldX != x || oldY != y)
            {
                OnScrollChanged(x, y, oldX, oldY);
            }
        }

        public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);

        public virtual bool CanScrollVertically(int direction) => false;

        public virtual bool CanScrollHorizontally(int direction) => false;

        /// <summary>
        /// Only Left and Top are summed up the parent chain. Scroll offsets, translations and the
        /// window's position are left out, all of which Android applies.
        /// </summary>
        public void GetLocationOnScreen(int[] location)
        {
            location[0] = 0;
            location[1] = 0;
            for (View v = this; v != null; v = v.Parent as View)
            {
                location[0] += v.Left;
                location[1] += v.Top;
            }
        }

        public void GetLocationInWindow(int[] location) => GetLocationOnScreen(location);

        /// <summary>
        /// The rectangle is not clipped by the parents, and the result is IsShown. Android clips
        /// the rectangle and returns false when nothing of the view is visible.
        /// </summary>
        public bool GetGlobalVisibleRect(Rect r)
        {
            var loc = new int[2];
            GetLocationOnScreen(loc);
            r.Set(loc[0], loc[1], loc[0] + Width, loc[1] + Height);
            return IsShown;
        }

        public bool GetLocalVisibleRect(Rect r)
        {
            r.Set(0, 0, Width, Height);
            return IsShown;
        }

        public void GetDrawingRect(Rect outRect) => outRect.Set(ScrollX, ScrollY, ScrollX + Width, ScrollY + Height);

        public void GetHitRect(Rect outRect) => outRect.Set(Left, Top, Right, Bottom);

        public void GetWindowVisibleDisplayFrame(Rect outRect) => outRect.Set(0, 0, Android.Util.DisplayMetricsDefaults.Width, Android.Util.DisplayMetricsDefaults.Height);

        // ----- focus

        public bool RequestFocus() => RequestFocus(FocusSearchDirection.Down, null);

        public bool RequestFocus(FocusSearchDirection direction) => RequestFocus(direction, null);

        /// <summary>
        /// Touch mode is treated as on here, but FocusableInTouchMode is not checked. Android
        /// refuses focus in touch mode to a view that is not focusable in touch mode.
        /// </summary>
        public virtual bool RequestFocus(FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            if (!Focusable || Visibility != ViewStates.Visible)
            {
                return false;
            }
            Window.SetFocus(this);
            return true;
        }

        public bool RequestFocusFromTouch() => RequestFocus();

        public virtual void ClearFocus()
        {
            if (IsFocused)
            {
                Window.SetFocus(null, this);
            }
        }

        internal void DispatchFocusChanged(bool gainFocus)
        {
            OnFocusChanged(gainFocus, FocusSearchDirection.Forward, null);
            _focusListener?.OnFocusChange(this, gainFocus);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(gainFocus));
        }

        public View FocusSearch(FocusSearchDirection direction) => FocusFinder.Instance.FindNextFocus(RootView as ViewGroup, this, direction);

        public int NextFocusDownId { get; set; }

        public int NextFocusForwardId { get; set; }

        public int NextFocusUpId { get; set; }

        public int NextFocusLeftId { get; set; }

        public int NextFocusRightId { get; set; }

        // ----- listeners and events

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public event EventHandler<KeyEventArgs> KeyPress;

        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public event EventHandler<ViewAttachedToWindowEventArgs> ViewAttachedToWindow;

        public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;

        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        public event EventHandler<DragEventArgs> Drag;

        public event EventHandler<GenericMotionEventArgs> GenericMotion;

        public event EventHandler<ContextClickEventArgs> ContextClick;

        public event EventHandler<CreateContextMenuEventArgs> ContextMenuCreated;

        public event EventHandler<SystemUiVisibilityChangeEventArgs> SystemUiVisibilityChange;

        public virtual void SetOnClickListener(IOnClickListener l)
        {
            _clickListener = l;
            if (l != null)
            {
                Clickable = true;
            }
        }

        public void SetOnLongClickListener(IOnLongClickListener l)
        {
            _longClickListener = l;
            if (l != null)
            {
                LongClickable = true;
            }
        }

        public void SetOnTouchListener(IOnTouchListener l) => _touchListener = l;

        public void SetOnFocusChangeListener(IOnFocusChangeListener l) => _focusListener = l;

        public IOnFocusChangeListener OnFocusChangeListener
        {
            get => _focusListener;
            set => _focusListener = value;
        }

        public void SetOnKeyListener(IOnKeyListener l) => _keyListener = l;

        /// <summary>
        /// The listener is dropped here; Android stores it and makes the view long-clickable.
        /// </summary>
        public void SetOnCreateContextMenuListener(IOnCreateContextMenuListener l)
        {
        }

        /// <summary>
        /// The listener is dropped, and ScrollTo never raises ScrollChange; Android reports every
        /// scroll change to this listener.
        /// </summary>
        public void SetOnScrollChangeListener(IOnScrollChangeListener l)
        {
        }

        public void AddOnLayoutChangeListener(IOnLayoutChangeListener listener) => _layoutListeners.Add(listener);

        public void RemoveOnLayoutChangeListener(IOnLayoutChangeListener listener) => _layoutListeners.Remove(listener);

        private readonly List<IOnLayoutChangeListener> _layoutListeners = new List<IOnLayoutChangeListener>();

        public bool HasOnClickListeners => _clickListener != null || Click != null || OnClickMethod != null;

        /// <summary>A click, as the user's tap makes it: the click listener, the Click event, android:onClick.</summary>
        public virtual bool PerformClick()
        {
            // All three handlers run, and any one sets handled. In Android, android:onClick is
            // installed as the click listener, so only one of the listener and the onClick method
            // is called.
            bool handled = false;
            if (_clickListener != null)
            {
                _clickListener.OnClick(this);
                handled = true;
            }
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
                handled = true;
            }
            if (OnClickMethod != null)
            {
                Window.InvokeOnClickMethod(this, OnClickMethod);
                handled = true;
            }
            return handled;
        }

        public bool CallOnClick() => PerformClick();

        public virtual bool PerformLongClick()
        {
            bool handled = false;
            if (_longClickListener != null)
            {
                handled = _longClickListener.OnLongClick(this);
            }
            if (LongClick != null)
            {
                var e = new LongClickEventArgs(true);
                LongClick(this, e);
                handled |= e.Handled;
            }
            return handled;
        }

        public bool PerformContextClick() => false;

        /// <summary>
        /// Android calls the touch listener only when the view is enabled; this stub calls it even
        /// when the view is disabled.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (_touchListener != null && _touchListener.OnTouch(this, e))
            {
                return true;
            }
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        /// <summary>
        /// Only the flags are reported, and no click or long click is ever performed from a touch
        /// here. Android performs the click when the finger lifts.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => Clickable || LongClickable;

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        /// <summary>
        /// Android consults the key listener only for an enabled view. Here any action other than
        /// Down, including a multiple-key event, goes to OnKeyUp.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (_keyListener != null && _keyListener.OnKey(this, e.KeyCode, e))
            {
                return true;
            }
            if (KeyPress != null)
            {
                var args = new KeyEventArgs(true, e.KeyCode, e);
                KeyPress(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => false;

        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e) => false;

        public virtual bool OnKeyPreIme(Keycode keyCode, KeyEvent e) => false;

        public virtual bool OnGenericMotionEvent(MotionEvent e) => false;

        public virtual bool OnDragEvent(DragEvent e) => false;

        public virtual bool OnCheckIsTextEditor() => false;

        public virtual Android.Views.InputMethods.IInputConnection OnCreateInputConnection(Android.Views.InputMethods.EditorInfo outAttrs) => null;

        public bool StartDrag(ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags) => false;

        public bool StartDragAndDrop(ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags) => false;

        // ----- posting

        public bool Post(Action action) => Enqueue(action, 0, null);

        public bool Post(Java.Lang.IRunnable action) => Enqueue(action.Run, 0, action);

        public bool PostDelayed(Action action, long delayMillis) => Enqueue(action, delayMillis, null);

        public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis) => Enqueue(action.Run, delayMillis, action);

        /// <summary>
        /// Posts to the UI thread; a view that has left its window keeps what it posts in its own
        /// run queue until it is attached again, as Android does (a finished screen's view posts nothing).
        /// </summary>
        private bool Enqueue(Action action, long delayMillis, object token)
        {
            // Only a view that has been detached queues its actions. One that was never attached
            // posts at once, whereas Android queues until the first attach too. PostOnAnimation
            // never queues.
            if (_wasAttached && !_attached)
            {
                (_runQueue = _runQueue ?? new List<(Action, long, object)>()).Add((action, delayMillis, token ?? action));
            }
            else
            {
                Device.Queue.Post(action, delayMillis, token);
            }
            return true;
        }

        public void PostOnAnimation(Action action) => Device.Queue.Post(action);

        public void PostOnAnimationDelayed(Action action, long delayMillis) => Device.Queue.Post(action, delayMillis);

        public bool RemoveCallbacks(Action action)
        {
            _runQueue?.RemoveAll(r => Equals(r.Token, action));
            Device.Queue.Remove(action);
            return true;
        }

        public bool RemoveCallbacks(Java.Lang.IRunnable action)
        {
            _runQueue?.RemoveAll(r => Equals(r.Token, action));
            Device.Queue.Remove(action);
            return true;
        }

        // ----- animation: runs to its end at once

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public void StartAnimation(Animations.Animation animation)
        {
            Animation = animation;
            animation?.RunToEnd(this);
        }

        public void ClearAnimation() => Animation = null;

        // ----- state

        public void SaveHierarchyState(SparseArray container) => DispatchSaveInstanceState(container);

        public void RestoreHierarchyState(SparseArray container) => DispatchRestoreInstanceState(container);

        /// <summary>
        /// Android throws IllegalStateException when an override of OnSaveInstanceState or
        /// OnRestoreInstanceState does not call the base method; this stub does not check.
        /// </summary>
        protected virtual void DispatchSaveInstanceState(SparseArray container)
        {
            if (Id != -1 && SaveEnabled)
            {
                var state = OnSaveInstanceState();
                if (state != null)
                {
                    container.Put(Id, (Java.Lang.Object)state);
                }
            }
        }

        protected virtual void DispatchRestoreInstanceState(SparseArray container)
        {
            if (Id != -1 && container.Get(Id) is IParcelable state)
            {
                OnRestoreInstanceState(state);
            }
        }

        protected void DispatchFreezeSelfOnly(SparseArray container)
        {
            if (Id != -1)
            {
                var state = OnSaveInstanceState();
                if (state != null)
                {
                    container.Put(Id, (Java.Lang.Object)state);
                }
            }
        }

        protected void DispatchThawSelfOnly(SparseArray container)
        {
            if (Id != -1 && container.Get(Id) is IParcelable state)
            {
                OnRestoreInstanceState(state);
            }
        }

        protected virtual IParcelable OnSaveInstanceState() => BaseSavedState.EmptyState;

        protected virtual void OnRestoreInstanceState(IParcelable state)
        {
        }

        public override string ToString() => GetType().Name + (IdName != null ? "{" + IdName + "}" : string.Empty);

        // ----- nested types

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener : IJavaObject
        {
            bool OnLongClick(View v);
        }

        public interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnFocusChangeListener : IJavaObject
        {
            void OnFocusChange(View v, bool hasFocus);
        }

        public interface IOnKeyListener : IJavaObject
        {
            bool OnKey(View v, [GeneratedEnum] Keycode keyCode, KeyEvent e);
        }

        public interface IOnLayoutChangeListener : IJavaObject
        {
            void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom);
        }

        public interface IOnAttachStateChangeListener : IJavaObject
        {
            void OnViewAttachedToWindow(View attachedView);
            void OnViewDetachedFromWindow(View detachedView);
        }

        public interface IOnCreateContextMenuListener : IJavaObject
        {
            void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo);
        }

        public interface IOnScrollChangeListener : IJavaObject
        {
            void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
        }

        public interface IOnDragListener : IJavaObject
        {
            bool OnDrag(View v, DragEvent e);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e)
            {
                Handled = handled;
                KeyCode = keyCode;
                Event = e;
            }

            public bool Handled { get; set; }

            public Keycode KeyCode { get; }

            public KeyEvent Event { get; }
        }

        public class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
            {
                V = v;
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
                OldLeft = oldLeft;
                OldTop = oldTop;
                OldRight = oldRight;
                OldBottom = oldBottom;
            }

            public View V { get; }
            public int Left { get; }
            public int Top { get; }
            public int Right { get; }
            public int Bottom { get; }
            public int OldLeft { get; }
            public int OldTop { get; }
            public int OldRight { get; }
            public int OldBottom { get; }
        }

        public class ViewAttachedToWindowEventArgs : EventArgs
        {
            public ViewAttachedToWindowEventArgs(View attachedView)
            {
                AttachedView = attachedView;
            }

            public View AttachedView { get; }
        }

        public class ViewDetachedFromWindowEventArgs : EventArgs
        {
            public ViewDetachedFromWindowEventArgs(View detachedView)
            {
                DetachedView = detachedView;
            }

            public View DetachedView { get; }
        }

        public class ScrollChangeEventArgs : EventArgs
        {
            public ScrollChangeEventArgs(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
            {
                V = v;
                ScrollX = scrollX;
                ScrollY = scrollY;
                OldScrollX = oldScrollX;
                OldScrollY = oldScrollY;
            }

            public View V { get; }
            public int ScrollX { get; }
            public int ScrollY { get; }
            public int OldScrollX { get; }
            public int OldScrollY { get; }
        }

        public class DragEventArgs : EventArgs
        {
            public DragEventArgs(bool handled, DragEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public DragEvent Event { get; }
        }

        public class GenericMotionEventArgs : EventArgs
        {
            public bool Handled { get; set; }

            public MotionEvent Event { get; set; }
        }

        public class ContextClickEventArgs : EventArgs
        {
            public bool Handled { get; set; }
        }

        public class CreateContextMenuEventArgs : EventArgs
        {
            public IContextMenu Menu { get; set; }
        }

        public class SystemUiVisibilityChangeEventArgs : EventArgs
        {
            public StatusBarVisibility Visibility { get; set; }
        }

        public static class MeasureSpec
        {
            private const int ModeShift = 30;
            private const int ModeMask = 0x3 << ModeShift;

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);

            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);

            public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
        }

        public class DragShadowBuilder : Java.Lang.Object
        {
            public DragShadowBuilder()
            {
            }

            public DragShadowBuilder(View view)
            {
                View = view;
            }

            public View View { get; }
        }

        /// <summary>The state a view saves: here kept as the object itself (no parcel crossing).</summary>
        public class BaseSavedState : AbsSavedState
        {
            public BaseSavedState(IParcelable superState)
                : base(superState)
            {
            }

            public BaseSavedState(Parcel source)
                : base(source)
            {
            }

            protected BaseSavedState(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            internal static readonly BaseSavedState EmptyState = new BaseSavedState((IParcelable)null);
        }
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = -2147483648,
    }

    public abstract class AbsSavedState : Java.Lang.Object, IParcelable
    {
        protected AbsSavedState(IParcelable superState)
        {
            SuperState = superState;
        }

        /// <summary>
        /// The parcel is ignored, so SuperState stays null; Android reads the super state back from
        /// the parcel. WriteToParcel below likewise writes nothing.
        /// </summary>
        protected AbsSavedState(Parcel source)
        {
        }

        protected AbsSavedState(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public IParcelable SuperState { get; }

        public virtual int DescribeContents() => 0;

        public virtual void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
        {
        }
    }

    public class TouchDelegate : Java.Lang.Object
    {
        /// <summary>
        /// The bounds and delegate view are dropped, so no touches are forwarded; Android sends
        /// touches inside the bounds to the delegate view.
        /// </summary>
        public TouchDelegate(Rect bounds, View delegateView)
        {
        }
    }

    public sealed class Display : Java.Lang.Object
    {
        internal static readonly Display Default = new Display();

        public int Width => Android.Util.DisplayMetricsDefaults.Width;

        public int Height => Android.Util.DisplayMetricsDefaults.Height;

        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;

        public int DisplayId => 0;

        public float RefreshRate => 60f;

        public void GetSize(Point outSize) => outSize.Set(Width, Height);

        public void GetRealSize(Point outSize) => outSize.Set(Width, Height);

        public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.SetToDefaults();

        public void GetRealMetrics(DisplayMetrics outMetrics) => outMetrics.SetToDefaults();

        public void GetRectSize(Rect outSize) => outSize.Set(0, 0, Width, Height);
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3,
    }

    public class FocusFinder : Java.Lang.Object
    {
        public static FocusFinder Instance { get; } = new FocusFinder();

        /// <summary>The next focusable view in tree order (forward/down) or the previous one.</summary>
        public View FindNextFocus(ViewGroup root, View focused, FocusSearchDirection direction)
        {
            if (root == null)
            {
                return null;
            }
            var all = new List<View>();
            root.CollectFocusables(all);
            if (all.Count == 0)
            {
                return null;
            }
            var i = focused == null ? -1 : all.IndexOf(focused);
            // Any direction that is not backward moves to the next view in tree order, with no
            // geometry and no wrap-around. NextFocus*Id values are ignored, while Android's search
            // uses them and finds directional neighbours by position.
            bool backward = direction == FocusSearchDirection.Backward || direction == FocusSearchDirection.Up || direction == FocusSearchDirection.Left;
            var next = backward ? i - 1 : i + 1;
            return next >= 0 && next < all.Count ? all[next] : null;
        }
    }
}

namespace Android.Util
{
    internal static class DisplayMetricsDefaults
    {
        public static int Width => (int)(Android.Hosting.ResourceValues.ScreenWidthDp * DisplayMetrics.DeviceDensity);

        public static int Height => (int)(Android.Hosting.ResourceValues.ScreenHeightDp * DisplayMetrics.DeviceDensity);
    }
}
