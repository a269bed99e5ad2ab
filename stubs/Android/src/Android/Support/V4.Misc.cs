// Stand-in for the Android host: support library v4 helpers (content, graphics, view pager, compat helpers, widgets).
using System;
using System.Collections.Generic;
using System.IO;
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

namespace Android.Support.V4.Content
{
    using View = Android.Views.View;

    public static class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id, context.Theme);

        public static int GetColor(Context context, int id) => context.Resources.GetColor(id, context.Theme).ToArgb();

        public static ColorStateList GetColorStateList(Context context, int id) => context.Resources.GetColorStateList(id, context.Theme);

        /// <summary>
        /// Always reports the permission as granted and ignores the permission name; the real
        /// ContextCompat asks the system and returns denied when the app does not hold the
        /// permission.
        /// </summary>
        public static int CheckSelfPermission(Context context, string permission) => (int)Android.Content.PM.Permission.Granted;

        public static Java.IO.File[] GetExternalFilesDirs(Context context, string type) => context.GetExternalFilesDirs(type);

        public static Java.IO.File[] GetExternalCacheDirs(Context context) => context.GetExternalCacheDirs();

        public static Java.IO.File GetDataDir(Context context) => context.DataDir;

        public static Java.IO.File GetNoBackupFilesDir(Context context) => context.NoBackupFilesDir;

        public static bool StartActivities(Context context, Intent[] intents)
        {
            context.StartActivities(intents);
            return true;
        }

        public static void StartForegroundService(Context context, Intent intent) => context.StartForegroundService(intent);
    }

    /// <summary>Shares the app's own files as content:// uris (content://AUTHORITY/device/PATH-IN-DATA-FOLDER).</summary>
    public class FileProvider : Java.Lang.Object
    {
        /// <summary>
        /// Maps the file against Device.DataFolder under a fixed device path segment and ignores
        /// the provider's configured paths, which the real FileProvider reads from its metadata to
        /// build and validate the uri.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var full = System.IO.Path.GetFullPath(file.Path);
            var root = System.IO.Path.GetFullPath(Device.DataFolder);
            if (!full.StartsWith(root, StringComparison.Ordinal))
            {
                throw new Java.Lang.IllegalArgumentException("Failed to find configured root that contains " + full);
            }
            var relative = full.Substring(root.Length).TrimStart('/');
            return new Android.Net.Uri.Builder().Scheme("content").Authority(authority).AppendEncodedPath("device")
                .AppendEncodedPath(string.Join("/", relative.Split('/').Select(Android.Net.Uri.Encode))).Build();
        }

        internal static string ResolvePath(Android.Net.Uri uri)
        {
            var segments = uri.PathSegments;
            if (segments.Count < 1 || segments[0] != "device")
            {
                return null;
            }
            return System.IO.Path.Combine(new[] { Device.DataFolder }.Concat(segments.Skip(1)).ToArray());
        }
    }

    public class LocalBroadcastManager : Java.Lang.Object
    {
        /// <summary>
        /// Builds a new manager on every call and routes broadcasts through the application
        /// context's global receivers; the real class returns one shared instance and delivers
        /// intents only inside the process.
        /// </summary>
        public static LocalBroadcastManager GetInstance(Context context) => new LocalBroadcastManager();

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Android.App.Application.Context.RegisterReceiver(receiver, filter);

        public void UnregisterReceiver(BroadcastReceiver receiver) => Android.App.Application.Context.UnregisterReceiver(receiver);

        public bool SendBroadcast(Intent intent)
        {
            Android.App.Application.Context.SendBroadcast(intent);
            // Always returns true; the real SendBroadcast returns false when no registered
            // receiver matched the intent.
            return true;
        }
    }
}

namespace Android.Support.V4.Content.Res
{
    using View = Android.Views.View;

    public static class ResourcesCompat
    {
        public static Drawable GetDrawable(Resources res, int id, Resources.Theme theme) => res.GetDrawable(id, theme);

        public static int GetColor(Resources res, int id, Resources.Theme theme) => res.GetColor(id, theme).ToArgb();

        public static ColorStateList GetColorStateList(Resources res, int id, Resources.Theme theme) => res.GetColorStateList(id, theme);

        /// <summary>
        /// Returns the default typeface whatever the id; the real ResourcesCompat loads the font
        /// resource, and that can fail for a missing font.
        /// </summary>
        public static Typeface GetFont(Context context, int id) => Typeface.Default;
    }
}

namespace Android.Support.V4.Graphics
{
    using View = Android.Views.View;

    public static class ColorUtils
    {
        /// <summary>
        /// Accepts any alpha and keeps only its low 8 bits after the shift; the real ColorUtils
        /// throws IllegalArgumentException when alpha is outside 0 to 255.
        /// </summary>
        public static int SetAlphaComponent(int color, int alpha) => (color & 0x00FFFFFF) | (alpha << 24);

        public static double CalculateLuminance(int color)
        {
            double Channel(int c)
            {
                var v = c / 255.0;
                return v <= 0.03928 ? v / 12.92 : Math.Pow((v + 0.055) / 1.055, 2.4);
            }

            return 0.2126 * Channel((color >> 16) & 0xFF) + 0.7152 * Channel((color >> 8) & 0xFF) + 0.0722 * Channel(color & 0xFF);
        }

        public static int BlendARGB(int color1, int color2, float ratio)
        {
            int Mix(int shift) => (int)(((color1 >> shift) & 0xFF) * (1 - ratio) + ((color2 >> shift) & 0xFF) * ratio);
            return (Mix(24) << 24) | (Mix(16) << 16) | (Mix(8) << 8) | Mix(0);
        }
    }
}

namespace Android.Support.V4.Graphics.Drawable
{
    using View = Android.Views.View;
    using Drawable = Android.Graphics.Drawables.Drawable;

    public static class DrawableCompat
    {
        public static Drawable Wrap(Drawable drawable) => drawable;

        public static Drawable Unwrap(Drawable drawable) => drawable;

        public static void SetTint(Drawable drawable, int tint) => drawable?.SetTint(tint);

        public static void SetTintList(Drawable drawable, ColorStateList tint) => drawable?.SetTintList(tint);

        public static void SetTintMode(Drawable drawable, PorterDuff.Mode mode) => drawable?.SetTintMode(mode);
    }

    public class RoundedBitmapDrawable : BitmapDrawable
    {
        internal RoundedBitmapDrawable(Resources res, Bitmap bitmap)
            : base(res, bitmap)
        {
        }

        /// <summary>
        /// Stored only; drawing stays rectangular, while the real drawable clips to a circle and
        /// sets the corner radius from the bitmap size.
        /// </summary>
        public bool Circular { get; set; }

        public float CornerRadius { get; set; }

        public bool AntiAlias { get; set; }
    }

    public static class RoundedBitmapDrawableFactory
    {
        public static RoundedBitmapDrawable Create(Resources res, Bitmap bitmap) => new RoundedBitmapDrawable(res, bitmap);

        public static RoundedBitmapDrawable Create(Resources res, string filepath) => new RoundedBitmapDrawable(res, BitmapFactory.DecodeFile(filepath));

        public static RoundedBitmapDrawable Create(Resources res, Stream stream) => new RoundedBitmapDrawable(res, BitmapFactory.DecodeStream(stream));
    }
}

namespace Android.Support.V4.Util
{
    using View = Android.Views.View;

    public static class ObjectsCompat
    {
        public static new bool Equals(object a, object b) => object.Equals(a, b);

        /// <summary>
        /// Seeds the hash with 17; the real ObjectsCompat.hash uses the Arrays.hashCode rule with
        /// seed 1, so values differ from Android's.
        /// </summary>
        public static int Hash(params object[] values) => values.Aggregate(17, (h, v) => h * 31 + (v?.GetHashCode() ?? 0));
    }

}

namespace Android.Support.V4.View
{
    using View = Android.Views.View;

    public static class ViewCompat
    {
        public const int LayoutDirectionLtr = 0;
        public const int LayoutDirectionRtl = 1;
        public const int ImportantForAccessibilityNo = 2;
        public const int ImportantForAccessibilityYes = 1;

        public static ViewPropertyAnimatorCompat Animate(View view) => new ViewPropertyAnimatorCompat(view);

        public static void SetElevation(View view, float elevation) => view.Elevation = elevation;

        public static float GetElevation(View view) => view.Elevation;

        public static void SetTranslationZ(View view, float translationZ) => view.TranslationZ = translationZ;

        public static void SetBackgroundTintList(View view, ColorStateList tintList) => view.BackgroundTintList = tintList;

        public static void SetBackgroundTintMode(View view, PorterDuff.Mode mode) => view.BackgroundTintMode = mode;

        public static ColorStateList GetBackgroundTintList(View view) => view.BackgroundTintList;

        public static void SetBackground(View view, Drawable background) => view.Background = background;

        public static void SetPaddingRelative(View view, int start, int top, int end, int bottom) => view.SetPaddingRelative(start, top, end, bottom);

        public static int GetPaddingStart(View view) => view.PaddingStart;

        public static int GetPaddingEnd(View view) => view.PaddingEnd;

        public static void PostInvalidateOnAnimation(View view) => view.PostInvalidateOnAnimation();

        public static void PostOnAnimation(View view, Action action) => view.PostOnAnimation(action);

        public static void PostOnAnimationDelayed(View view, Action action, long delayMillis) => view.PostOnAnimationDelayed(action, delayMillis);

        public static bool IsAttachedToWindow(View view) => view.IsAttachedToWindow;

        public static bool IsLaidOut(View view) => view.IsLaidOut;

        public static int GetLayoutDirection(View view) => (int)view.LayoutDirection;

        public static void SetLayoutDirection(View view, int layoutDirection) => view.LayoutDirection = (LayoutDirection)layoutDirection;

        public static void SetImportantForAccessibility(View view, int mode) => view.ImportantForAccessibility = (ImportantForAccessibility)mode;

        /// <summary>
        /// Ignores the delegate; the real method installs it on the view.
        /// </summary>
        public static void SetAccessibilityDelegate(View view, AccessibilityDelegateCompat @delegate)
        {
        }

        public static void SetNestedScrollingEnabled(View view, bool enabled) => view.NestedScrollingEnabled = enabled;

        public static bool CanScrollVertically(View view, int direction) => view.CanScrollVertically(direction);

        /// <summary>
        /// Takes an id from ResourceTable under a fresh unique name; the real GenerateViewId hands
        /// out ids from an increasing counter.
        /// </summary>
        public static int GenerateViewId() => ResourceTable.GetOrAddId("generated_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Does nothing; the real method records the transition name on the view.
        /// </summary>
        public static void SetTransitionName(View view, string transitionName)
        {
        }

        /// <summary>
        /// Does nothing; the real method registers the insets listener, and RequestApplyInsets
        /// below then triggers it.
        /// </summary>
        public static void SetOnApplyWindowInsetsListener(View view, Java.Lang.Object listener)
        {
        }

        public static void RequestApplyInsets(View view)
        {
        }

        public static int GetMinimumHeight(View view) => view.MinimumHeight;

        public static int GetMinimumWidth(View view) => view.MinimumWidth;

        public static void SetAlpha(View view, float value) => view.Alpha = value;

        public static void SetTranslationY(View view, float value) => view.TranslationY = value;

        public static void SetTranslationX(View view, float value) => view.TranslationX = value;

        public static float GetTranslationY(View view) => view.TranslationY;

        public static void SetScaleX(View view, float value) => view.ScaleX = value;

        public static void SetScaleY(View view, float value) => view.ScaleY = value;

        /// <summary>
        /// Does nothing; the real method makes the view's drawables skip their state-change
        /// animations.
        /// </summary>
        public static void JumpDrawablesToCurrentState(View view)
        {
        }
    }

    public class AccessibilityDelegateCompat : Java.Lang.Object
    {
    }

    public interface IViewPropertyAnimatorListener : IJavaObject
    {
        void OnAnimationCancel(View view);
        void OnAnimationEnd(View view);
        void OnAnimationStart(View view);
    }

    public class ViewPropertyAnimatorListenerAdapter : Java.Lang.Object, IViewPropertyAnimatorListener
    {
        public ViewPropertyAnimatorListenerAdapter()
        {
        }

        protected ViewPropertyAnimatorListenerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual void OnAnimationCancel(View view)
        {
        }

        public virtual void OnAnimationEnd(View view)
        {
        }

        public virtual void OnAnimationStart(View view)
        {
        }
    }

    /// <summary>Property animations end at once (no frames are shown).</summary>
    public sealed class ViewPropertyAnimatorCompat : Java.Lang.Object
    {
        private readonly View _view;
        private readonly List<Action> _changes = new List<Action>();
        private IViewPropertyAnimatorListener _listener;
        private Action _start;
        private Action _end;
        private bool _cancelled;

        internal ViewPropertyAnimatorCompat(View view)
        {
            _view = view;
            // Queues every requested change to run at once on the next Device.Queue turn, with no
            // frames in between; the real animator interpolates over Duration after StartDelay.
            Device.Queue.Post(Run);
        }

        public long Duration { get; private set; } = 300;

        public long StartDelay { get; private set; }

        private void Run()
        {
            if (_cancelled)
            {
                return;
            }
            _start?.Invoke();
            _listener?.OnAnimationStart(_view);
            foreach (var c in _changes)
            {
                c();
            }
            _listener?.OnAnimationEnd(_view);
            _end?.Invoke();
        }

        private ViewPropertyAnimatorCompat Change(Action a)
        {
            _changes.Add(a);
            return this;
        }

        public ViewPropertyAnimatorCompat Alpha(float value) => Change(() => _view.Alpha = value);
        public ViewPropertyAnimatorCompat AlphaBy(float value) => Change(() => _view.Alpha += value);
        public ViewPropertyAnimatorCompat TranslationX(float value) => Change(() => _view.TranslationX = value);
        public ViewPropertyAnimatorCompat TranslationY(float value) => Change(() => _view.TranslationY = value);
        public ViewPropertyAnimatorCompat TranslationXBy(float value) => Change(() => _view.TranslationX += value);
        public ViewPropertyAnimatorCompat TranslationYBy(float value) => Change(() => _view.TranslationY += value);
        public ViewPropertyAnimatorCompat X(float value) => Change(() => _view.X = value);
        public ViewPropertyAnimatorCompat Y(float value) => Change(() => _view.Y = value);
        public ViewPropertyAnimatorCompat ScaleX(float value) => Change(() => _view.ScaleX = value);
        public ViewPropertyAnimatorCompat ScaleY(float value) => Change(() => _view.ScaleY = value);
        public ViewPropertyAnimatorCompat Rotation(float value) => Change(() => _view.Rotation = value);

        public ViewPropertyAnimatorCompat SetDuration(long value)
        {
            Duration = value;
            return this;
        }

        public ViewPropertyAnimatorCompat SetStartDelay(long value)
        {
            StartDelay = value;
            return this;
        }

        /// <summary>
        /// Ignores the interpolator; the real animator uses it to shape the animation's progress.
        /// </summary>
        public ViewPropertyAnimatorCompat SetInterpolator(Android.Views.Animations.IInterpolator value) => this;

        public ViewPropertyAnimatorCompat SetListener(IViewPropertyAnimatorListener listener)
        {
            _listener = listener;
            return this;
        }

        public ViewPropertyAnimatorCompat WithStartAction(Action runnable)
        {
            _start = runnable;
            return this;
        }

        public ViewPropertyAnimatorCompat WithEndAction(Action runnable)
        {
            _end = runnable;
            return this;
        }

        public ViewPropertyAnimatorCompat WithLayer() => this;

        /// <summary>
        /// Does nothing, because the changes are already queued by the constructor.
        /// </summary>
        public void Start()
        {
        }

        /// <summary>
        /// Before the queued run this skips all changes and the end callbacks; after it, the
        /// listener still gets OnAnimationCancel even though the values are already set.
        /// </summary>
        public void Cancel()
        {
            _cancelled = true;
            _listener?.OnAnimationCancel(_view);
        }
    }

    public static class MenuItemCompat
    {
        public static View GetActionView(IMenuItem item) => item.ActionView;

        public static IMenuItem SetActionView(IMenuItem item, View view) => item.SetActionView(view);

        public static void SetShowAsAction(IMenuItem item, int actionEnum) => item.SetShowAsAction((ShowAsAction)actionEnum);

        public static bool ExpandActionView(IMenuItem item) => item.ExpandActionView();

        public static bool CollapseActionView(IMenuItem item) => item.CollapseActionView();

        public static IMenuItem SetOnActionExpandListener(IMenuItem item, IMenuItemOnActionExpandListener listener) => item.SetOnActionExpandListener(listener);
    }

    public class GestureDetectorCompat : Java.Lang.Object
    {
        /// <summary>
        /// Ignores the listener, so no gesture is ever detected; the real detector passes touch
        /// events to the listener.
        /// </summary>
        public GestureDetectorCompat(Context context, GestureDetector.IOnGestureListener listener)
        {
        }

        public GestureDetectorCompat(Context context, GestureDetector.IOnGestureListener listener, Handler handler)
        {
        }

        public bool IsLongpressEnabled { get; set; } = true;

        /// <summary>
        /// Always false; the real detector returns true when the event completes a gesture it
        /// handled.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e) => false;

        public void SetOnDoubleTapListener(GestureDetector.IOnDoubleTapListener listener)
        {
        }
    }

    /// <summary>
    /// Pages of views. The pages around the current one are instantiated in the layout pass, as
    /// the pager does; the host shows only the current page.
    /// </summary>
    public class ViewPager : ViewGroup, ILayoutPass
    {
        private PagerAdapter _adapter;
        private int _current;
        private readonly Dictionary<int, Java.Lang.Object> _items = new Dictionary<int, Java.Lang.Object>();
        private readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
        private readonly Observer _observer;
        private bool _dirty = true;
        private int _lastSelectedNotified = -1;

        public ViewPager(Context context)
            : base(context)
        {
            _observer = new Observer(this);
        }

        public ViewPager(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _observer = new Observer(this);
        }

        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            _observer = new Observer(this);
        }

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null)
                {
                    _adapter.UnregisterDataSetObserver(_observer);
                    _adapter.StartUpdate(this);
                    foreach (var kv in _items.ToList())
                    {
                        _adapter.DestroyItem(this, kv.Key, kv.Value);
                    }
                    _adapter.FinishUpdate(this);
                    _items.Clear();
                }
                var old = _adapter;
                _adapter = value;
                _current = 0;
                _lastSelectedNotified = -1;
                _adapter?.RegisterDataSetObserver(_observer);
                Populate();
                foreach (var l in _adapterChangeListeners.ToList())
                {
                    l.OnAdapterChanged(this, old, value);
                }
            }
        }

        private readonly List<IOnAdapterChangeListener> _adapterChangeListeners = new List<IOnAdapterChangeListener>();

        public void AddOnAdapterChangeListener(IOnAdapterChangeListener listener) => _adapterChangeListeners.Add(listener);

        public void RemoveOnAdapterChangeListener(IOnAdapterChangeListener listener) => _adapterChangeListeners.Remove(listener);

        public int CurrentItem
        {
            get => _current;
            set => SetCurrentItem(value, true);
        }

        /// <summary>
        /// Accepts any value, so 0 or less narrows the kept range to the current page or empties
        /// it; the real ViewPager raises a limit below 1 to 1.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;

        public int PageMargin { get; set; }

        /// <summary>
        /// Always false, so fake drags never start; the real pager returns true unless a drag is
        /// already in progress.
        /// </summary>
        public bool BeginFakeDrag() => false;

        /// <summary>
        /// Ignores the transformer; the real pager calls it for each page as pages scroll.
        /// </summary>
        public void SetPageTransformer(bool reverseDrawingOrder, IPageTransformer transformer)
        {
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        /// <summary>
        /// Never raised, nor is PageScrollStateChanged below, and listeners' OnPageScrolled and
        /// OnPageScrollStateChanged are never called; the real pager reports these while pages
        /// move.
        /// </summary>
        public event EventHandler<PageScrolledEventArgs> PageScrolled;

        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);

        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Remove(listener);

        public void ClearOnPageChangeListeners() => _listeners.Clear();

        [Obsolete]
        public void SetOnPageChangeListener(IOnPageChangeListener listener)
        {
            _listeners.Clear();
            _listeners.Add(listener);
        }

        /// <summary>
        /// The smoothScroll flag is ignored and the page changes at once; the real pager animates
        /// when it is true.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count == 0)
            {
                // Stores the requested index when there are no pages; the real pager ignores the
                // call in that case.
                _current = Math.Max(0, item);
                return;
            }
            item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
            var changed = item != _current;
            _current = item;
            Populate();
            if (changed)
            {
                NotifySelected(item);
            }
        }

        private void NotifySelected(int item)
        {
            _lastSelectedNotified = item;
            foreach (var l in _listeners.ToList())
            {
                l.OnPageSelected(item);
            }
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        /// <summary>The current page's object (fragment or view) as the adapter returned it.</summary>
        public Java.Lang.Object CurrentPageObject => _items.TryGetValue(_current, out var o) ? o : null;

        /// <summary>The current page's view.</summary>
        public View CurrentPageView => CurrentPageObject == null ? null : Children.FirstOrDefault(c => _adapter.IsViewFromObject(c, CurrentPageObject));

        internal void DataSetChanged()
        {
            if (_adapter == null)
            {
                return;
            }
            _adapter.StartUpdate(this);
            foreach (var kv in _items.ToList())
            {
                // Only PositionNone is handled; a new index returned for a page is ignored and the
                // page keeps its old key, whereas the real pager moves it to that index.
                var pos = _adapter.GetItemPosition(kv.Value);
                if (pos == PagerAdapter.PositionNone)
                {
                    _items.Remove(kv.Key);
                    _adapter.DestroyItem(this, kv.Key, kv.Value);
                }
            }
            _adapter.FinishUpdate(this);
            if (_current >= _adapter.Count)
            {
                _current = Math.Max(0, _adapter.Count - 1);
            }
            Populate();
        }

        private void Populate()
        {
            _dirty = true;
            if (_adapter == null)
            {
                return;
            }
            var count = _adapter.Count;
            var first = Math.Max(0, _current - OffscreenPageLimit);
            var last = Math.Min(count - 1, _current + OffscreenPageLimit);
            _adapter.StartUpdate(this);
            foreach (var kv in _items.Where(kv => kv.Key < first || kv.Key > last || kv.Key >= count).ToList())
            {
                _items.Remove(kv.Key);
                _adapter.DestroyItem(this, kv.Key, kv.Value);
            }
            for (int i = first; i <= last; i++)
            {
                if (!_items.ContainsKey(i))
                {
                    _items[i] = _adapter.InstantiateItem(this, i);
                }
            }
            if (_items.TryGetValue(_current, out var primary))
            {
                _adapter.SetPrimaryItem(this, _current, primary);
            }
            _adapter.FinishUpdate(this);
            RequestLayout();
        }

        public bool OnLayoutPass()
        {
            if (!_dirty)
            {
                return false;
            }
            _dirty = false;
            if (_adapter != null && _adapter.Count > 0 && _lastSelectedNotified < 0)
            {
                // the first page counts as selected once the pager is laid out (listeners added late still hear it)
                _lastSelectedNotified = _current;
            }
            return false;
        }

        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public interface IOnAdapterChangeListener : IJavaObject
        {
            void OnAdapterChanged(ViewPager viewPager, PagerAdapter oldAdapter, PagerAdapter newAdapter);
        }

        public interface IPageTransformer : IJavaObject
        {
            void TransformPage(View page, float position);
        }

        public class SimpleOnPageChangeListener : Java.Lang.Object, IOnPageChangeListener
        {
            public virtual void OnPageScrollStateChanged(int state)
            {
            }

            public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
            {
            }

            public virtual void OnPageSelected(int position)
            {
            }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public class PageScrolledEventArgs : EventArgs
        {
            public int Position { get; set; }
            public float PositionOffset { get; set; }
            public int PositionOffsetPixels { get; set; }
        }

        public class PageScrollStateChangedEventArgs : EventArgs
        {
            public int State { get; set; }
        }

        private sealed class Observer : Android.Database.DataSetObserver
        {
            private readonly ViewPager _pager;

            public Observer(ViewPager pager)
            {
                _pager = pager;
            }

            public override void OnChanged() => _pager.DataSetChanged();
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams()
                : base(MatchParent, MatchParent)
            {
            }

            public LayoutParams(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
            }

            public bool IsDecor { get; set; }
        }
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        private readonly List<Android.Database.DataSetObserver> _observers = new List<Android.Database.DataSetObserver>();

        protected PagerAdapter()
        {
        }

        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            => throw new Java.Lang.UnsupportedOperationException("Required method instantiateItem was not overridden");

        public virtual Java.Lang.Object InstantiateItem(View container, int position) => InstantiateItem((ViewGroup)container, position);

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
            => throw new Java.Lang.UnsupportedOperationException("Required method destroyItem was not overridden");

        public virtual void DestroyItem(View container, int position, Java.Lang.Object @object) => DestroyItem((ViewGroup)container, position, @object);

        public virtual void StartUpdate(ViewGroup container)
        {
        }

        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();

        public virtual float GetPageWidth(int position) => 1f;

        public virtual IParcelable SaveState() => null;

        public virtual void RestoreState(IParcelable state, Java.Lang.ClassLoader loader)
        {
        }

        public virtual void NotifyDataSetChanged()
        {
            foreach (var o in _observers.ToList())
            {
                o.OnChanged();
            }
        }

        public virtual void RegisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Add(observer);

        public virtual void UnregisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Remove(observer);
    }
}

namespace Java.Lang
{
    public class UnsupportedOperationException : RuntimeException
    {
        public UnsupportedOperationException(string message)
            : base(message)
        {
        }
    }

    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException(string message)
            : base(message)
        {
        }
    }

    public class NullPointerException : RuntimeException
    {
        public NullPointerException(string message)
            : base(message)
        {
        }
    }
}

namespace Android.Support.V4.View.Animation
{
    using View = Android.Views.View;

    public class FastOutSlowInInterpolator : Android.Views.Animations.BaseInterpolator
    {
        /// <summary>
        /// Returns the input unchanged, a linear curve; the real interpolator follows a fast-out
        /// slow-in easing curve.
        /// </summary>
        public override float GetInterpolation(float input) => input;
    }

    public class FastOutLinearInInterpolator : Android.Views.Animations.BaseInterpolator
    {
        /// <summary>
        /// Linear as well; the real interpolator follows a fast-out linear-in easing curve.
        /// </summary>
        public override float GetInterpolation(float input) => input;
    }

    public class LinearOutSlowInInterpolator : Android.Views.Animations.BaseInterpolator
    {
        /// <summary>
        /// Linear as well; the real interpolator follows a linear-out slow-in easing curve.
        /// </summary>
        public override float GetInterpolation(float input) => input;
    }
}

namespace Android.Support.V4.Widget
{
    using View = Android.Views.View;

    public static class GravityCompat
    {
        public const int Start = 8388611;
        public const int End = 8388613;
        public const int RelativeHorizontalGravityMask = 8388615;

        /// <summary>
        /// Returns gravity unchanged; the real GravityCompat turns Start and End into left or right
        /// according to the layout direction.
        /// </summary>
        public static int GetAbsoluteGravity(int gravity, int layoutDirection) => gravity;
    }

    public static class TextViewCompat
    {
        public static void SetTextAppearance(Android.Widget.TextView textView, int resId) => textView.SetTextAppearance(resId);

        /// <summary>
        /// Does nothing, as does the overload below; the real methods turn on text auto-sizing.
        /// </summary>
        public static void SetAutoSizeTextTypeWithDefaults(Android.Widget.TextView textView, int autoSizeTextType)
        {
        }

        public static void SetAutoSizeTextTypeUniformWithConfiguration(Android.Widget.TextView textView, int min, int max, int step, int unit)
        {
        }

        public static void SetCompoundDrawablesRelativeWithIntrinsicBounds(Android.Widget.TextView textView, Drawable start, Drawable top, Drawable end, Drawable bottom)
            => textView.SetCompoundDrawablesRelativeWithIntrinsicBounds(start, top, end, bottom);

        public static int GetMaxLines(Android.Widget.TextView textView) => textView.MaxLines;
    }

    public static class ImageViewCompat
    {
        public static void SetImageTintList(Android.Widget.ImageView view, ColorStateList tintList) => view.ImageTintList = tintList;
    }

    public static class CompoundButtonCompat
    {
        public static void SetButtonTintList(Android.Widget.CompoundButton button, ColorStateList tint) => button.ButtonTintList = tint;
    }

    /// <summary>A drawer: its drawer children are hidden until opened.</summary>
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;
        public const int LockModeLockedOpen = 2;

        private readonly HashSet<int> _open = new HashSet<int>();
        private readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();

        public DrawerLayout(Context context)
            : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected DrawerLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int LockMode { get; private set; }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;

        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        public void AddDrawerListener(IDrawerListener listener) => _listeners.Add(listener);

        public void RemoveDrawerListener(IDrawerListener listener) => _listeners.Remove(listener);

        public void SetDrawerListener(IDrawerListener listener)
        {
            _listeners.Clear();
            _listeners.Add(listener);
        }

        public void SetDrawerLockMode(int lockMode) => LockMode = lockMode;

        public void SetDrawerLockMode(int lockMode, int edgeGravity) => LockMode = lockMode;

        public void SetDrawerShadow(int resId, int gravity)
        {
        }

        public void SetScrimColor(Color color)
        {
        }

        /// <summary>
        /// Falls back to the second child when no child has a matching gravity; the real
        /// DrawerLayout throws IllegalArgumentException when no drawer has that gravity.
        /// </summary>
        private View Drawer(int gravity) => Children.FirstOrDefault(c => c.LayoutParameters is LayoutParams lp && (lp.Gravity & 7) == (gravity & 7) && lp.Gravity != 0) ?? Children.Skip(1).FirstOrDefault();

        public bool IsDrawerOpen(int drawerGravity) => _open.Contains(drawerGravity & 7);

        /// <summary>
        /// True when any drawer is open, whatever view is passed; the real method checks that
        /// particular drawer.
        /// </summary>
        public bool IsDrawerOpen(View drawer) => _open.Count > 0;

        public bool IsDrawerVisible(int drawerGravity) => IsDrawerOpen(drawerGravity);

        public void OpenDrawer(int gravity) => OpenDrawer(gravity, true);

        public void OpenDrawer(int gravity, bool animate)
        {
            if (_open.Add(gravity & 7))
            {
                var d = Drawer(gravity);
                foreach (var l in _listeners.ToList())
                {
                    l.OnDrawerOpened(d);
                }
                DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(d));
            }
        }

        /// <summary>
        /// Always opens the start drawer and ignores the view passed in; the real method opens the
        /// drawer that was given.
        /// </summary>
        public void OpenDrawer(View drawer) => OpenDrawer(GravityCompat.Start);

        public void CloseDrawer(int gravity) => CloseDrawer(gravity, true);

        public void CloseDrawer(int gravity, bool animate)
        {
            if (_open.Remove(gravity & 7))
            {
                var d = Drawer(gravity);
                foreach (var l in _listeners.ToList())
                {
                    l.OnDrawerClosed(d);
                }
                DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(d));
            }
        }

        /// <summary>
        /// Closes every open drawer, not just the one passed in.
        /// </summary>
        public void CloseDrawer(View drawer) => CloseDrawers();

        public void CloseDrawers()
        {
            foreach (var g in _open.ToList())
            {
                CloseDrawer(g);
            }
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public interface IDrawerListener : IJavaObject
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
            /// <summary>
            /// The stub never calls this method or OnDrawerStateChanged; the real layout reports
            /// slide offsets and drag state changes.
            /// </summary>
            void OnDrawerSlide(View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

        public class SimpleDrawerListener : Java.Lang.Object, IDrawerListener
        {
            public virtual void OnDrawerClosed(View drawerView)
            {
            }

            public virtual void OnDrawerOpened(View drawerView)
            {
            }

            public virtual void OnDrawerSlide(View drawerView, float slideOffset)
            {
            }

            public virtual void OnDrawerStateChanged(int newState)
            {
            }
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(View drawerView)
            {
                DrawerView = drawerView;
            }

            public View DrawerView { get; }
        }

        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(View drawerView)
            {
                DrawerView = drawerView;
            }

            public View DrawerView { get; }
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
                var g = attrs.GetAttributeValue(null, "layout_gravity");
                Gravity = g == null ? 0 : g.Contains("start") || g.Contains("left") ? GravityCompat.Start : g.Contains("end") || g.Contains("right") ? GravityCompat.End : 0;
            }

            public int Gravity { get; set; }
        }
    }

    public class SwipeRefreshLayout : ViewGroup
    {
        private IOnRefreshListener _listener;

        public SwipeRefreshLayout(Context context)
            : base(context)
        {
        }

        public SwipeRefreshLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;

        public void SetOnRefreshListener(IOnRefreshListener listener) => _listener = listener;

        public void SetColorSchemeResources(params int[] colorResIds)
        {
        }

        public void SetColorSchemeColors(params int[] colors)
        {
        }

        /// <summary>The user pulls to refresh.</summary>
        public void PerformRefresh()
        {
            Refreshing = true;
            _listener?.OnRefresh();
            Refresh?.Invoke(this, EventArgs.Empty);
        }

        public interface IOnRefreshListener : IJavaObject
        {
            void OnRefresh();
        }
    }

    public class NestedScrollView : Android.Widget.FrameLayout
    {
        public NestedScrollView(Context context)
            : base(context)
        {
        }

        public NestedScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public NestedScrollView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected NestedScrollView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool FillViewport { get; set; }

        public bool SmoothScrollingEnabled { get; set; } = true;

        /// <summary>
        /// Jumps to the target at once; the real view animates the scroll.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);

        public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);

        /// <summary>
        /// Always returns true without scrolling, as PageScroll below does; the real methods scroll
        /// to the edge or by a page.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) => true;

        public bool PageScroll(FocusSearchDirection direction) => true;

        /// <summary>
        /// Never raised, and SetOnScrollChangeListener below ignores its listener.
        /// </summary>
        public event EventHandler<ScrollChangeEventArgs> ScrollChanged;

        public void SetOnScrollChangeListener(IOnScrollChangeListener listener)
        {
        }

        public new interface IOnScrollChangeListener : IJavaObject
        {
            void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
        }

        public new class ScrollChangeEventArgs : EventArgs
        {
            public int ScrollX { get; set; }
            public int ScrollY { get; set; }
        }
    }

    public class ContentLoadingProgressBar : Android.Widget.ProgressBar
    {
        public ContentLoadingProgressBar(Context context)
            : base(context)
        {
        }

        public ContentLoadingProgressBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <summary>
        /// Shows at once, and Hide below hides at once; the real bar delays showing and keeps
        /// itself on screen for a minimum time to avoid flicker.
        /// </summary>
        public void Show() => Visibility = ViewStates.Visible;

        public void Hide() => Visibility = ViewStates.Gone;
    }
}

namespace Android.Support.Transitions
{
    public static class TransitionManager
    {
        /// <summary>
        /// Does nothing, as does the overload below, so layout changes are not animated.
        /// </summary>
        public static void BeginDelayedTransition(ViewGroup sceneRoot)
        {
        }

        public static void BeginDelayedTransition(ViewGroup sceneRoot, Transition transition)
        {
        }
    }

    public class Transition : Java.Lang.Object
    {
        /// <summary>
        /// Ignores the duration and returns the same transition.
        /// </summary>
        public Transition SetDuration(long duration) => this;
    }

    public class AutoTransition : Transition
    {
    }

    public class Fade : Transition
    {
    }

    public class ChangeBounds : Transition
    {
    }
}

namespace Android.Gestures
{
    public class GestureOverlayView : Android.Widget.FrameLayout
    {
        public GestureOverlayView(Context context)
            : base(context)
        {
        }

        public GestureOverlayView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}

namespace Android.Opengl
{
    public static class GLES20
    {
        public const int GlMaxTextureSize = 3379;

        /// <summary>
        /// Answers only GlMaxTextureSize, with a fixed 4096, and leaves the array untouched for
        /// other names; real GLES20 queries the graphics driver.
        /// </summary>
        public static void GlGetIntegerv(int pname, int[] @params, int offset)
        {
            if (pname == GlMaxTextureSize && @params != null && @params.Length > offset)
            {
                @params[offset] = 4096;
            }
        }
    }
}
