// Stand-in for the Android host: Android.Widget layouts, images, progress, pickers, toasts, popups.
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
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    /// <summary>
    /// Imitates the Android.Widget layout, image, progress, picker, popup and web view classes well
    /// enough for code to build and run without a device. Most members only store what they are
    /// given, and no measuring, drawing, animation or browsing happens. Toast.Show records its text
    /// in Device.Toasts and the device log. Showing a PopupMenu makes it the static
    /// PopupMenu.Showing, and showing a PopupWindow adds it to the static ShowingWindows list and
    /// attaches a Window holding its content view.
    /// </summary>
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    [Register("android/widget/LinearLayout")]
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            Orientation = attrs.GetAttributeValue(null, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            WeightSum = attrs.GetAttributeFloatValue(null, "weightSum", -1f);
        }

        public virtual Orientation Orientation { get; set; }

        public GravityFlags Gravity { get; set; }

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        /// <summary>
        /// Overwrites the whole Gravity value in this stub, unlike Android, which replaces only the
        /// horizontal bits and keeps the vertical ones.
        /// </summary>
        public void SetHorizontalGravity(GravityFlags gravity) => Gravity = gravity;

        /// <summary>
        /// Overwrites the whole Gravity value in this stub, unlike Android, which replaces only the
        /// vertical bits and keeps the horizontal ones.
        /// </summary>
        public void SetVerticalGravity(GravityFlags gravity) => Gravity = gravity;

        public float WeightSum { get; set; } = -1f;

        public bool BaselineAligned { get; set; } = true;

        public Drawable DividerDrawable { get; set; }

        public ShowDividers ShowDividers { get; set; }

        public int DividerPadding { get; set; }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
            => Orientation == Orientation.Horizontal ? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) : new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => p is MarginLayoutParams m ? new LayoutParams(m) : new LayoutParams(p);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight)
                : base(width, height)
            {
                Weight = weight;
            }

            public LayoutParams(ViewGroup.LayoutParams p)
                : base(p)
            {
            }

            public LayoutParams(MarginLayoutParams source)
                : base(source)
            {
            }

            public LayoutParams(LayoutParams source)
                : base(source)
            {
                Weight = source.Weight;
                Gravity = source.Gravity;
            }

            public LayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
                Weight = attrs.GetAttributeFloatValue(null, "layout_weight", 0);
            }

            protected LayoutParams(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    [Flags]
    public enum ShowDividers
    {
        None = 0,
        Beginning = 1,
        Middle = 2,
        End = 4,
    }

    public enum LayoutRules
    {
        LeftOf = 0,
        RightOf = 1,
        Above = 2,
        Below = 3,
        AlignBaseline = 4,
        AlignLeft = 5,
        AlignTop = 6,
        AlignRight = 7,
        AlignBottom = 8,
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12,
        CenterInParent = 13,
        CenterHorizontal = 14,
        CenterVertical = 15,
        StartOf = 16,
        EndOf = 17,
        AlignStart = 18,
        AlignEnd = 19,
        AlignParentStart = 20,
        AlignParentEnd = 21,
    }

    [Register("android/widget/RelativeLayout")]
    public class RelativeLayout : ViewGroup
    {
        public const int True = -1;

        public RelativeLayout(Context context)
            : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public GravityFlags Gravity { get; set; }

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => p is MarginLayoutParams m ? new LayoutParams(m) : new LayoutParams(p);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new class LayoutParams : MarginLayoutParams
        {
            private readonly int[] _rules = new int[22];

            public LayoutParams(int w, int h)
                : base(w, h)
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
                : base(source)
            {
                Array.Copy(source._rules, _rules, _rules.Length);
            }

            /// <summary>
            /// Layout attributes such as layout_below or layout_alignParentTop are not read here,
            /// so every rule stays 0. Android turns those attributes into rules.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
            }

            protected LayoutParams(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public bool AlignWithParent { get; set; }

            public void AddRule(LayoutRules verb) => _rules[(int)verb] = True;

            public void AddRule(LayoutRules verb, int subject) => _rules[(int)verb] = subject;

            public void RemoveRule(LayoutRules verb) => _rules[(int)verb] = 0;

            public int GetRule(LayoutRules verb) => _rules[(int)verb];

            /// <summary>
            /// Returns a copy in this stub, so writing to the returned array leaves the rules
            /// unchanged. Android's getRules returns the live array.
            /// </summary>
            public int[] GetRules() => _rules.ToArray();
        }
    }

    [Register("android/widget/FrameLayout")]
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool MeasureAllChildren { get; set; }

        public Drawable ForegroundDrawable { get; set; }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => p is MarginLayoutParams m ? new LayoutParams(m) : new LayoutParams(p);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(int width, int height, GravityFlags gravity)
                : base(width, height)
            {
                Gravity = gravity;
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
                : base(source)
            {
                Gravity = source.Gravity;
            }

            /// <summary>
            /// Does not read layout_gravity here, so Gravity stays unspecified (-1). Android's
            /// FrameLayout.LayoutParams reads it from the attributes.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
            }

            protected LayoutParams(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context)
            : base(context)
        {
            Orientation = Orientation.Vertical;
        }

        public TableLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        protected TableLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool StretchAllColumns { get; set; }

        public bool ShrinkAllColumns { get; set; }

        /// <summary>
        /// Empty in this stub; Android records the column so it stretches at layout. The same goes
        /// for SetColumnShrinkable and SetColumnCollapsed below.
        /// </summary>
        public void SetColumnStretchable(int columnIndex, bool isStretchable)
        {
        }

        public void SetColumnShrinkable(int columnIndex, bool isShrinkable)
        {
        }

        public void SetColumnCollapsed(int columnIndex, bool isCollapsed)
        {
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams()
                : base(MatchParent, WrapContent)
            {
            }

            public LayoutParams(int w, int h)
                : base(w, h)
            {
            }

            public LayoutParams(int w, int h, float initWeight)
                : base(w, h, initWeight)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams p)
                : base(p)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
            }
        }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context)
            : base(context)
        {
        }

        public TableRow(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected TableRow(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Maps straight to the child index here, unlike Android's TableRow, which maps column
        /// positions to children and takes layout_span into account.
        /// </summary>
        public View GetVirtualChildAt(int i) => GetChildAt(i);

        public int VirtualChildCount => ChildCount;

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams();

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams()
                : base(MatchParent, WrapContent)
            {
            }

            public LayoutParams(int column)
                : this()
            {
                Column = column;
            }

            public LayoutParams(int w, int h)
                : base(w, h)
            {
            }

            public LayoutParams(int w, int h, float initWeight)
                : base(w, h, initWeight)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams p)
                : base(p)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
                Column = attrs.GetAttributeIntValue(null, "layout_column", -1);
                Span = attrs.GetAttributeIntValue(null, "layout_span", 1);
            }

            public int Column { get; set; } = -1;

            public int Span { get; set; } = 1;
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context)
            : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool FillViewport { get; set; }

        public bool SmoothScrollingEnabled { get; set; } = true;

        /// <summary>
        /// Always returns true without scrolling or moving focus, as does ArrowScroll below.
        /// PageScroll also returns true without moving. Android's versions scroll and report
        /// whether anything changed.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) => true;

        public bool PageScroll(FocusSearchDirection direction) => true;

        /// <summary>
        /// Jumps to the target at once through ScrollTo, with no animation.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);

        public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);

        public bool ArrowScroll(FocusSearchDirection direction) => true;
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context)
            : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected HorizontalScrollView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool FillViewport { get; set; }

        public bool SmoothScrollingEnabled { get; set; } = true;

        public bool FullScroll(FocusSearchDirection direction) => true;

        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);

        public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);
    }

    public sealed class Space : View
    {
        public Space(Context context)
            : base(context)
        {
        }

        public Space(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class ViewAnimator : FrameLayout
    {
        public ViewAnimator(Context context)
            : base(context)
        {
        }

        public ViewAnimator(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <summary>
        /// Setting this stores the index unchecked and changes no child's visibility. Android wraps
        /// an out-of-range index and shows only that child.
        /// </summary>
        public int DisplayedChild { get; set; }

        public View CurrentView => GetChildAt(DisplayedChild);

        public void ShowNext() => DisplayedChild = ChildCount == 0 ? 0 : (DisplayedChild + 1) % ChildCount;

        public void ShowPrevious() => DisplayedChild = ChildCount == 0 ? 0 : (DisplayedChild + ChildCount - 1) % ChildCount;

        public Android.Views.Animations.Animation InAnimation { get; set; }

        public Android.Views.Animations.Animation OutAnimation { get; set; }
    }

    public class ViewFlipper : ViewAnimator
    {
        public ViewFlipper(Context context)
            : base(context)
        {
        }

        public ViewFlipper(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public bool IsFlipping { get; private set; }

        /// <summary>
        /// Only sets the flag here; Android's StartFlipping also starts a timer that advances the
        /// children.
        /// </summary>
        public void StartFlipping() => IsFlipping = true;

        public void StopFlipping() => IsFlipping = false;
    }

    // ----- images

    public class ImageView : View
    {
        private Drawable _drawable;

        public ImageView(Context context)
            : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            var src = attrs.GetAttributeValue(null, "src") ?? attrs.GetAttributeValue(null, "srcCompat");
            if (src != null)
            {
                _drawable = Res.Drawable(src);
            }
        }

        public Drawable Drawable => _drawable;

        public virtual void SetImageDrawable(Drawable drawable) => _drawable = drawable;

        public virtual void SetImageResource(int resId) => _drawable = resId == 0 ? null : Resources.GetDrawable(resId);

        public virtual void SetImageBitmap(Bitmap bm) => _drawable = bm == null ? null : new BitmapDrawable(Resources, bm);

        public virtual void SetImageURI(Android.Net.Uri uri)
        {
            var path = uri?.ToLocalPath();
            _drawable = path == null ? null : Drawable.CreateFromPath(path);
        }

        public ScaleType GetScaleType() => _scaleType;

        public void SetScaleType(ScaleType scaleType) => _scaleType = scaleType;

        private ScaleType _scaleType = ScaleType.FitCenter;

        public bool AdjustViewBounds { get; set; }

        public Matrix ImageMatrix { get; set; } = new Matrix();

        public int ImageAlpha { get; set; } = 255;

        public ColorStateList ImageTintList { get; set; }

        public ColorFilter ColorFilter { get; private set; }

        public void SetColorFilter(Color color) => ColorFilter = new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop);

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);

        public void SetColorFilter(ColorFilter cf) => ColorFilter = cf;

        public void ClearColorFilter() => ColorFilter = null;

        /// <summary>
        /// Empty in this stub, so no size limit is kept, and the same holds for SetMaxHeight.
        /// Android stores the limit and applies it when AdjustViewBounds is on.
        /// </summary>
        public void SetMaxWidth(int maxWidth)
        {
        }

        public void SetMaxHeight(int maxHeight)
        {
        }

        public sealed class ScaleType : Java.Lang.Object
        {
            private readonly string _name;

            private ScaleType(string name)
            {
                _name = name;
            }

            public static ScaleType Center { get; } = new ScaleType("CENTER");
            public static ScaleType CenterCrop { get; } = new ScaleType("CENTER_CROP");
            public static ScaleType CenterInside { get; } = new ScaleType("CENTER_INSIDE");
            public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");
            public static ScaleType FitEnd { get; } = new ScaleType("FIT_END");
            public static ScaleType FitStart { get; } = new ScaleType("FIT_START");
            public static ScaleType FitXy { get; } = new ScaleType("FIT_XY");
            public static ScaleType Matrix { get; } = new ScaleType("MATRIX");

            public override string ToString() => _name;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context)
            : base(context)
        {
            Clickable = true;
            Focusable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Clickable = true;
            Focusable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Clickable = true;
            Focusable = true;
        }

        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    // ----- progress

    public class ProgressBar : View
    {
        private int _progress;

        public ProgressBar(Context context)
            : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            Max = attrs.GetAttributeIntValue(null, "max", 100);
            _progress = attrs.GetAttributeIntValue(null, "progress", 0);
            Indeterminate = attrs.GetAttributeBooleanValue(null, "indeterminate", false);
        }

        /// <summary>
        /// Setting Max here leaves the current progress as it is, even when it is now above the new
        /// maximum. Android's setMax clamps the progress down to it.
        /// </summary>
        public int Max { get; set; } = 100;

        public int Min { get; set; }

        public virtual int Progress
        {
            get => _progress;
            // Passes fromUser as true, so a progress set from code reaches SeekBar listeners as a
            // user change. Android reports false for changes made through setProgress.
            set => SetProgressInternal(value, true);
        }

        internal virtual void SetProgressInternal(int value, bool fromUser)
        {
            _progress = System.Math.Max(Min, System.Math.Min(Max, value));
        }

        /// <summary>
        /// Not clamped to Min or Max here, unlike Android, which keeps the secondary progress
        /// within the range.
        /// </summary>
        public int SecondaryProgress { get; set; }

        public bool Indeterminate { get; set; }

        public Drawable IndeterminateDrawable { get; set; }

        public Drawable ProgressDrawable { get; set; }

        public ColorStateList ProgressTintList { get; set; }

        public ColorStateList IndeterminateTintList { get; set; }

        public void SetProgress(int progress, bool animate) => Progress = progress;

        public void IncrementProgressBy(int diff) => Progress += diff;
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context)
            : base(context)
        {
        }

        protected AbsSeekBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected AbsSeekBar(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Drawable Thumb { get; set; }

        public int KeyProgressIncrement { get; set; } = 1;
    }

    public class SeekBar : AbsSeekBar
    {
        private IOnSeekBarChangeListener _listener;

        public SeekBar(Context context)
            : base(context)
        {
        }

        public SeekBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected SeekBar(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        internal override void SetProgressInternal(int value, bool fromUser)
        {
            var old = Progress;
            base.SetProgressInternal(value, fromUser);
            if (old != Progress)
            {
                _listener?.OnProgressChanged(this, Progress, fromUser);
                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, fromUser));
            }
        }

        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) => _listener = l;

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// Nothing in this stub raises StartTrackingTouch or StopTrackingTouch, and the listener's
        /// start and stop methods are never called.
        /// </summary>
        public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;

        public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

        public interface IOnSeekBarChangeListener : IJavaObject
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
            void OnStartTrackingTouch(SeekBar seekBar);
            void OnStopTrackingTouch(SeekBar seekBar);
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }

            public int Progress { get; }

            public bool FromUser { get; }
        }

        public class StartTrackingTouchEventArgs : EventArgs
        {
        }

        public class StopTrackingTouchEventArgs : EventArgs
        {
        }
    }

    public class RatingBar : AbsSeekBar
    {
        public RatingBar(Context context)
            : base(context)
        {
        }

        public RatingBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public float Rating { get; set; }

        public int NumStars { get; set; } = 5;

        public float StepSize { get; set; } = 0.5f;

        public bool IsIndicator { get; set; }
    }

    // ----- toasts and popups

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    /// <summary>A toast: shown means recorded on the device, where the host prints it.</summary>
    public class Toast : Java.Lang.Object
    {
        private string _text;

        public Toast(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public ToastLength Duration { get; set; }

        public View View { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { _text = text, Duration = duration };

        public static Toast MakeText(Context context, ICharSequence text, ToastLength duration) => MakeText(context, text?.ToString(), duration);

        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.GetString(resId), duration);

        public void SetText(string s) => _text = s;

        public void SetText(int resId) => _text = Context.GetString(resId);

        public void SetText(ICharSequence s) => _text = s?.ToString();

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }

        public void SetMargin(float horizontalMargin, float verticalMargin)
        {
        }

        public void Show()
        {
            var text = _text ?? (View as TextView)?.Text ?? (View?.FindViewById(Android.Resource.Id.Message) as TextView)?.Text ?? View?.ToString();
            lock (Device.Toasts)
            {
                Device.Toasts.Add(text);
            }
            Device.Log("I", "Toast", text);
        }

        public void Cancel()
        {
        }
    }

    /// <summary>A popup menu: shown means it is the open menu the host lists and picks from.</summary>
    public class PopupMenu : Java.Lang.Object
    {
        private readonly Context _context;
        private IOnMenuItemClickListener _listener;

        public PopupMenu(Context context, View anchor)
            : this(context, anchor, GravityFlags.NoGravity)
        {
        }

        /// <summary>
        /// The gravity argument is ignored, so Gravity stays NoGravity. Android keeps the value
        /// passed in.
        /// </summary>
        public PopupMenu(Context context, View anchor, GravityFlags gravity)
        {
            _context = context;
            Anchor = anchor;
            Menu = new MenuImpl(context);
        }

        public View Anchor { get; }

        public IMenu Menu { get; }

        public MenuInflater MenuInflater => new MenuInflater(_context);

        public GravityFlags Gravity { get; set; }

        /// <summary>The popup menu that is showing (the host's "menu" command picks from it first).</summary>
        public static PopupMenu Showing { get; internal set; }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public event EventHandler<DismissEventArgs> DismissEvent;

        public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener) => _listener = listener;

        public void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, Menu);

        public void Show() => Showing = this;

        public void Dismiss()
        {
            if (Showing == this)
            {
                Showing = null;
                DismissEvent?.Invoke(this, new DismissEventArgs(this));
            }
        }

        /// <summary>The user picks an item: the listener or the event runs, and the popup closes.</summary>
        public bool PerformItemClick(IMenuItem item)
        {
            Dismiss();
            if (item is MenuItemImpl impl && impl.InvokeClickListener())
            {
                return true;
            }
            bool handled = _listener?.OnMenuItemClick(item) ?? false;
            if (MenuItemClick != null)
            {
                var e = new MenuItemClickEventArgs(true, item);
                MenuItemClick(this, e);
                handled |= e.Handled;
            }
            return handled;
        }

        public interface IOnMenuItemClickListener : IJavaObject
        {
            bool OnMenuItemClick(IMenuItem item);
        }

        public interface IOnDismissListener : IJavaObject
        {
            void OnDismiss(PopupMenu menu);
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }

        public class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(PopupMenu menu)
            {
                Menu = menu;
            }

            public PopupMenu Menu { get; }
        }
    }

    /// <summary>A floating window holding a view; while shown, the host lists its views with the screen's.</summary>
    public class PopupWindow : Java.Lang.Object
    {
        public PopupWindow()
        {
        }

        public PopupWindow(Context context)
        {
        }

        public PopupWindow(View contentView)
        {
            ContentView = contentView;
        }

        public PopupWindow(View contentView, int width, int height)
            : this(contentView, width, height, false)
        {
        }

        public PopupWindow(View contentView, int width, int height, bool focusable)
        {
            ContentView = contentView;
            Width = width;
            Height = height;
            Focusable = focusable;
        }

        public PopupWindow(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public static List<PopupWindow> ShowingWindows { get; } = new List<PopupWindow>();

        public View ContentView { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool Focusable { get; set; }

        public bool Touchable { get; set; } = true;

        public bool OutsideTouchable { get; set; }

        public bool IsShowing { get; private set; }

        public Drawable BackgroundDrawable { get; set; }

        public int AnimationStyle { get; set; }

        public float Elevation { get; set; }

        public SoftInput SoftInputMode { get; set; }

        public event EventHandler DismissEvent;

        public void SetBackgroundDrawable(Drawable background) => BackgroundDrawable = background;

        public void SetOnDismissListener(IOnDismissListener listener) => _dismissListener = listener;

        private IOnDismissListener _dismissListener;

        /// <summary>
        /// The anchor and offsets are ignored; every ShowAs and ShowAt overload only calls Show.
        /// </summary>
        public void ShowAsDropDown(View anchor) => Show();

        public void ShowAsDropDown(View anchor, int xoff, int yoff) => Show();

        public void ShowAsDropDown(View anchor, int xoff, int yoff, GravityFlags gravity) => Show();

        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) => Show();

        /// <summary>
        /// Marks the window as showing even when ContentView is null, and then no host window is
        /// created. Android's PopupWindow does nothing when it has no content view.
        /// </summary>
        private void Show()
        {
            if (IsShowing)
            {
                return;
            }
            IsShowing = true;
            ShowingWindows.Add(this);
            if (ContentView != null)
            {
                _host = new Window(ContentView.Context ?? Android.App.Application.Context) { Owner = this };
                _host.SetContentView(ContentView);
                _host.Attach();
            }
        }

        private Window _host;

        /// <summary>The window holding the content view while shown (the host lists its views).</summary>
        public Window HostWindow => _host;

        /// <summary>
        /// Empty in this stub, where Android re-applies the window's current settings.
        /// </summary>
        public void Update()
        {
        }

        public void Update(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            ShowingWindows.Remove(this);
            _host?.Detach();
            _host = null;
            _dismissListener?.OnDismiss();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public interface IOnDismissListener : IJavaObject
        {
            void OnDismiss();
        }
    }

    public class ListPopupWindow : Java.Lang.Object
    {
        public ListPopupWindow(Context context)
        {
        }

        public View AnchorView { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool Modal { get; set; }

        public bool IsShowing { get; private set; }

        public IListAdapter Adapter { get; private set; }

        public void SetAdapter(IListAdapter adapter) => Adapter = adapter;

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        /// <summary>
        /// Only sets the flag; no list is shown, and ItemClick is never raised.
        /// </summary>
        public void Show() => IsShowing = true;

        public void Dismiss() => IsShowing = false;
    }

    // ----- pickers

    public class DatePicker : FrameLayout
    {
        private DateTime _date = DateTime.Today;
        private IOnDateChangedListener _listener;

        public DatePicker(Context context)
            : base(context)
        {
        }

        public DatePicker(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected DatePicker(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int Year => _date.Year;

        /// <summary>0-based, as Java's.</summary>
        public int Month => _date.Month - 1;

        public int DayOfMonth => _date.Day;

        /// <summary>
        /// MinDate and MaxDate are stored but never enforced, and both default to 0. Android clamps
        /// the date to this range.
        /// </summary>
        public long MinDate { get; set; }

        public long MaxDate { get; set; }

        public bool CalendarViewShown { get; set; }

        public bool SpinnersShown { get; set; } = true;

        public DateTime DateTime
        {
            get => _date;
            set => UpdateDate(value.Year, value.Month - 1, value.Day);
        }

        public void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener)
        {
            _date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            _listener = onDateChangedListener;
        }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            var d = new DateTime(year, month + 1, dayOfMonth);
            if (d == _date)
            {
                return;
            }
            _date = d;
            _listener?.OnDateChanged(this, year, month, dayOfMonth);
            DateChanged?.Invoke(this, new DateChangedEventArgs(year, month, dayOfMonth));
        }

        public void SetOnDateChangedListener(IOnDateChangedListener listener) => _listener = listener;

        public event EventHandler<DateChangedEventArgs> DateChanged;

        public interface IOnDateChangedListener : IJavaObject
        {
            void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }

        public class DateChangedEventArgs : EventArgs
        {
            public DateChangedEventArgs(int year, int monthOfYear, int dayOfMonth)
            {
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public int Year { get; }

            public int MonthOfYear { get; }

            public int DayOfMonth { get; }
        }
    }

    public class TimePicker : FrameLayout
    {
        private int _hour = DateTime.Now.Hour;
        private int _minute = DateTime.Now.Minute;
        private IOnTimeChangedListener _listener;

        public TimePicker(Context context)
            : base(context)
        {
        }

        public TimePicker(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected TimePicker(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int Hour
        {
            get => _hour;
            set => Set(value, _minute);
        }

        public int Minute
        {
            get => _minute;
            set => Set(_hour, value);
        }

        public Integer CurrentHour
        {
            get => new Integer(_hour);
            set => Set(value.IntValue(), _minute);
        }

        public Integer CurrentMinute
        {
            get => new Integer(_minute);
            set => Set(_hour, value.IntValue());
        }

        /// <summary>
        /// Defaults to true here, where Android follows the locale's time format.
        /// </summary>
        public bool Is24HourView { get; private set; } = true;

        public void SetIs24HourView(Java.Lang.Boolean is24HourView) => Is24HourView = is24HourView.BooleanValue();

        public void SetIs24HourView(bool is24HourView) => Is24HourView = is24HourView;

        /// <summary>
        /// Hour and minute are stored without a range check here.
        /// </summary>
        private void Set(int hour, int minute)
        {
            if (hour == _hour && minute == _minute)
            {
                return;
            }
            _hour = hour;
            _minute = minute;
            _listener?.OnTimeChanged(this, hour, minute);
            TimeChanged?.Invoke(this, new TimeChangedEventArgs(hour, minute));
        }

        public void SetOnTimeChangedListener(IOnTimeChangedListener onTimeChangedListener) => _listener = onTimeChangedListener;

        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        public interface IOnTimeChangedListener : IJavaObject
        {
            void OnTimeChanged(TimePicker view, int hourOfDay, int minute);
        }

        public class TimeChangedEventArgs : EventArgs
        {
            public TimeChangedEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; }

            public int Minute { get; }
        }
    }

    public class SearchView : LinearLayout
    {
        private IOnQueryTextListener _listener;

        public SearchView(Context context)
            : base(context)
        {
        }

        public SearchView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public string Query { get; private set; } = string.Empty;

        public string QueryHint { get; set; }

        public bool Iconified { get; set; } = true;

        public bool IconifiedByDefault { get; set; } = true;

        public bool SubmitButtonEnabled { get; set; }

        public int MaxWidth { get; set; }

        public void SetQuery(string query, bool submit)
        {
            Query = query ?? string.Empty;
            _listener?.OnQueryTextChange(Query);
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(true, Query));
            // Submits even an empty query in this stub. Android skips the submit callback when the
            // query is blank after trimming.
            if (submit)
            {
                _listener?.OnQueryTextSubmit(Query);
                QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(true, Query));
            }
        }

        public void SetOnQueryTextListener(IOnQueryTextListener listener) => _listener = listener;

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        public interface IOnQueryTextListener : IJavaObject
        {
            bool OnQueryTextChange(string newText);
            bool OnQueryTextSubmit(string query);
        }

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText)
            {
                Handled = handled;
                NewText = newText;
            }

            public bool Handled { get; set; }

            public string NewText { get; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query)
            {
                Handled = handled;
                Query = query;
            }

            public bool Handled { get; set; }

            public string Query { get; }
        }
    }

    public class OverScroller : Java.Lang.Object
    {
        public OverScroller(Context context)
        {
        }

        public OverScroller(Context context, Android.Views.Animations.IInterpolator interpolator)
        {
        }

        public int CurrX { get; private set; }

        public int CurrY { get; private set; }

        public int FinalX { get; private set; }

        public int FinalY { get; private set; }

        public bool IsFinished { get; private set; } = true;

        /// <summary>
        /// Jumps straight to the final position in one call. It returns true only on the first call
        /// after StartScroll, then false, with nothing animated in between.
        /// </summary>
        public bool ComputeScrollOffset()
        {
            CurrX = FinalX;
            CurrY = FinalY;
            var was = !IsFinished;
            IsFinished = true;
            return was;
        }

        public void StartScroll(int startX, int startY, int dx, int dy)
        {
            FinalX = startX + dx;
            FinalY = startY + dy;
            IsFinished = false;
        }

        /// <summary>
        /// The duration is ignored.
        /// </summary>
        public void StartScroll(int startX, int startY, int dx, int dy, int duration) => StartScroll(startX, startY, dx, dy);

        /// <summary>
        /// Sets the final position back to the start and leaves IsFinished as it was, so a fling
        /// never moves anything here.
        /// </summary>
        public void Fling(int startX, int startY, int velocityX, int velocityY, int minX, int maxX, int minY, int maxY)
        {
            FinalX = startX;
            FinalY = startY;
        }

        /// <summary>
        /// Always false; no spring-back scroll is started.
        /// </summary>
        public bool SpringBack(int startX, int startY, int minX, int maxX, int minY, int maxY) => false;

        public void AbortAnimation() => IsFinished = true;

        public void ForceFinished(bool finished) => IsFinished = finished;
    }

    public class Scroller : OverScroller
    {
        public Scroller(Context context)
            : base(context)
        {
        }
    }
}

namespace Android.Webkit
{
    /// <summary>A web view: keeps what it was given to show (there is no browser engine).</summary>
    public class WebView : Android.Widget.FrameLayout
    {
        public WebView(Context context)
            : base(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public string Url { get; private set; }

        public string LoadedData { get; private set; }

        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>
        /// Only records the URL. Nothing is loaded and no client is called.
        /// </summary>
        public void LoadUrl(string url) => Url = url;

        public void LoadData(string data, string mimeType, string encoding) => LoadedData = data;

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => LoadedData = data;

        /// <summary>
        /// The client is not kept and never receives callbacks, and the same holds for
        /// SetWebChromeClient.
        /// </summary>
        public void SetWebViewClient(WebViewClient client)
        {
        }

        public void SetWebChromeClient(WebChromeClient client)
        {
        }

        /// <summary>
        /// Always false here, since no navigation history is kept, and GoBack and Reload do
        /// nothing.
        /// </summary>
        public bool CanGoBack() => false;

        public void GoBack()
        {
        }

        public void Reload()
        {
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public bool BuiltInZoomControls { get; set; }

        public bool DisplayZoomControls { get; set; }

        public bool LoadWithOverviewMode { get; set; }

        public bool UseWideViewPort { get; set; }

        public bool AllowFileAccess { get; set; }

        public string DefaultTextEncodingName { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
    }

    public class WebChromeClient : Java.Lang.Object
    {
    }
}
