// Stand-in for the Android host: Android.Views — windows, menus, input events, gravity, action modes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hosting;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    /// <summary>
    /// Models the Android.Views types: gravity, window and soft-input flag enums, a window built
    /// around a decor view with a content frame, menus, key and motion events, gesture helpers and
    /// a resolver for attribute text. Window finds the window of any view through the
    /// DecorViewGroup at its root and keeps focus there. Layout requests post at most one traversal
    /// at a time to Device.Queue. A traversal runs up to four layout passes and stops after the
    /// first pass in which no attached ILayoutPass view reports a changed tree. MenuInflater reads
    /// menu XML files into MenuImpl and MenuItemImpl, which only store their state for the host to
    /// list.
    /// </summary>
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        AxisSpecified = 1,
        AxisPullBefore = 2,
        AxisPullAfter = 4,
        AxisClip = 8,
        AxisXShift = 0,
        AxisYShift = 4,
        Left = 3,
        Right = 5,
        HorizontalGravityMask = 7,
        CenterHorizontal = 1,
        Top = 48,
        Bottom = 80,
        VerticalGravityMask = 112,
        CenterVertical = 16,
        Center = 17,
        FillHorizontal = 7,
        FillVertical = 112,
        Fill = 119,
        ClipHorizontal = 8,
        ClipVertical = 128,
        RelativeLayoutDirection = 8388608,
        Start = 8388611,
        End = 8388613,
        RelativeHorizontalGravityMask = 8388615,
        DisplayClipHorizontal = 16777216,
        DisplayClipVertical = 268435456,
    }

    public static class Gravity
    {
        public const int Left = 3;
        public const int Right = 5;
        public const int Top = 48;
        public const int Bottom = 80;
        public const int Center = 17;
        public const int CenterVertical = 16;
        public const int CenterHorizontal = 1;
        public const int Start = 8388611;
        public const int End = 8388613;
        public const int NoGravity = 0;

        /// <summary>
        /// Always puts a w-by-h box at the container's top-left corner and ignores gravity, unlike
        /// Android, which places the box according to its horizontal and vertical gravity bits.
        /// </summary>
        public static void Apply(GravityFlags gravity, int w, int h, Rect container, Rect outRect) => outRect.Set(container.Left, container.Top, container.Left + w, container.Top + h);

        /// <summary>
        /// Returns the gravity unchanged, unlike Android, which turns Start and End into Left or
        /// Right according to the layout direction.
        /// </summary>
        public static GravityFlags GetAbsoluteGravity(GravityFlags gravity, LayoutDirection layoutDirection) => gravity;
    }

    [Flags]
    public enum WindowManagerFlags
    {
        AllowLockWhileScreenOn = 1,
        DimBehind = 2,
        BlurBehind = 4,
        NotFocusable = 8,
        NotTouchable = 16,
        NotTouchModal = 32,
        TouchableWhenWaking = 64,
        KeepScreenOn = 128,
        LayoutInScreen = 256,
        LayoutNoLimits = 512,
        Fullscreen = 1024,
        ForceNotFullscreen = 2048,
        Dither = 4096,
        Secure = 8192,
        ScaledFlag = 16384,
        IgnoreCheekPresses = 32768,
        LayoutInsetDecor = 65536,
        AltFocusableIm = 131072,
        WatchOutsideTouch = 262144,
        ShowWhenLocked = 524288,
        ShowWallpaper = 1048576,
        TurnScreenOn = 2097152,
        DismissKeyguard = 4194304,
        SplitTouch = 8388608,
        HardwareAccelerated = 16777216,
        LayoutInOverscan = 33554432,
        TranslucentStatus = 67108864,
        TranslucentNavigation = 134217728,
        LocalFocusMode = 268435456,
        DrawsSystemBarBackgrounds = int.MinValue,
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        StateUnchanged = 1,
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        StateAlwaysVisible = 5,
        MaskState = 15,
        AdjustUnspecified = 0,
        AdjustResize = 16,
        AdjustPan = 32,
        AdjustNothing = 48,
        MaskAdjust = 240,
        IsForwardNavigation = 256,
    }

    public enum WindowFeatures
    {
        OptionsPanel = 0,
        NoTitle = 1,
        Progress = 2,
        LeftIcon = 3,
        RightIcon = 4,
        IndeterminateProgress = 5,
        ContextMenu = 6,
        CustomTitle = 7,
        ActionBar = 8,
        ActionBarOverlay = 9,
        ActionModeOverlay = 10,
        ContentTransitions = 12,
        ActivityTransitions = 13,
    }

    public interface IWindowManager : IViewManager
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public static readonly WindowManagerImpl Instance = new WindowManagerImpl();

        public Display DefaultDisplay => Display.Default;

        /// <summary>
        /// Only records the call. No window is created or shown, unlike Android's window manager.
        /// </summary>
        public void AddView(View view, ViewGroup.LayoutParams @params) => Device.Record("window added: " + view);

        /// <summary>
        /// Does nothing, unlike Android, which removes the window.
        /// </summary>
        public void RemoveView(View view)
        {
        }

        /// <summary>
        /// Does nothing, so a window's layout is never updated.
        /// </summary>
        public void UpdateViewLayout(View view, ViewGroup.LayoutParams @params)
        {
        }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams()
            : base(MatchParent, MatchParent)
        {
        }

        public WindowManagerLayoutParams(int w, int h)
            : base(w, h)
        {
        }

        public GravityFlags Gravity { get; set; }

        public WindowManagerFlags Flags { get; set; }

        public SoftInput SoftInputMode { get; set; }

        public float DimAmount { get; set; }

        public float Alpha { get; set; } = 1f;

        public float ScreenBrightness { get; set; } = -1f;

        public int X { get; set; }

        public int Y { get; set; }

        public int WindowAnimations { get; set; }

        public Java.Lang.ICharSequence Title { get; set; }

        public WindowManagerTypes Type { get; set; }

        /// <summary>
        /// Copies only width, height, gravity, flags, soft-input mode and dim amount, and returns
        /// nothing. Android also copies position, alpha, title, type and the other fields, and
        /// returns a mask of the fields that changed.
        /// </summary>
        public void CopyFrom(WindowManagerLayoutParams o)
        {
            Width = o.Width;
            Height = o.Height;
            Gravity = o.Gravity;
            Flags = o.Flags;
            SoftInputMode = o.SoftInputMode;
            DimAmount = o.DimAmount;
        }
    }

    public enum WindowManagerTypes
    {
        BaseApplication = 1,
        Application = 2,
        ApplicationPanel = 1000,
        SystemAlert = 2003,
        Toast = 2005,
        ApplicationOverlay = 2038,
    }

    /// <summary>
    /// A window: the decor view (with the content frame, android:id/content) of an activity or a
    /// dialog, its focus and its layout pass.
    /// </summary>
    public class Window : Java.Lang.Object
    {
        private readonly Context _context;
        private readonly DecorViewGroup _decor;
        private View _focused;
        private bool _traversalScheduled;

        public Window(Context context)
        {
            _context = context;
            _decor = new DecorViewGroup(context, this);
        }

        public Context Context => _context;

        /// <summary>The activity or dialog that owns this window.</summary>
        public Java.Lang.Object Owner { get; internal set; }

        public View DecorView => _decor;

        public View PeekDecorView() => _decor;

        public ViewGroup ContentParent => _decor.Content;

        public View CurrentFocus => _focused;

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public IWindowManager WindowManager => WindowManagerImpl.Instance;

        public bool IsFloating { get; internal set; }

        public bool IsActive { get; internal set; }

        public Color StatusBarColor { get; set; }

        public Color NavigationBarColor { get; set; }

        public LayoutInflater LayoutInflater => LayoutInflater.From(_context);

        public Window.ICallback Callback { get; set; }

        public void SetContentView(int layoutResID)
        {
            _decor.Content.RemoveAllViews();
            LayoutInflater.From(_context).Inflate(layoutResID, _decor.Content, true);
        }

        public void SetContentView(View view)
        {
            _decor.Content.RemoveAllViews();
            _decor.Content.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            _decor.Content.RemoveAllViews();
            _decor.Content.AddView(view, @params);
        }

        public void AddContentView(View view, ViewGroup.LayoutParams @params) => _decor.Content.AddView(view, @params);

        public View FindViewById(int id) => _decor.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)_decor.FindViewById(id);

        public void SetSoftInputMode(SoftInput mode) => Attributes.SoftInputMode = mode;

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);

        public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Attributes.Flags &= ~flags;

        public void SetLayout(int width, int height)
        {
            Attributes.Width = width;
            Attributes.Height = height;
        }

        public void SetGravity(GravityFlags gravity) => Attributes.Gravity = gravity;

        public void SetDimAmount(float amount) => Attributes.DimAmount = amount;

        public void SetStatusBarColor(Color color) => StatusBarColor = color;

        public void SetNavigationBarColor(Color color) => NavigationBarColor = color;

        public void SetBackgroundDrawable(Drawable drawable) => _decor.Background = drawable;

        public void SetBackgroundDrawableResource(int resId) => _decor.SetBackgroundResource(resId);

        public void SetWindowAnimations(int resId) => Attributes.WindowAnimations = resId;

        /// <summary>
        /// Always reports success but records nothing, so requesting a feature has no effect.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId) => true;

        /// <summary>
        /// Ignored.
        /// </summary>
        public void SetFeatureInt(WindowFeatures featureId, int value)
        {
        }

        public void SetTitle(Java.Lang.ICharSequence title) => Attributes.Title = title;

        /// <summary>
        /// Ignored, so elevation has no effect.
        /// </summary>
        public void SetElevation(float elevation)
        {
        }

        public void SetType(WindowManagerTypes type) => Attributes.Type = type;

        /// <summary>
        /// Always false, even after RequestFeature, unlike Android, which reports the features the
        /// window actually has.
        /// </summary>
        public bool HasFeature(WindowFeatures feature) => false;

        public interface ICallback : IJavaObject
        {
        }

        // ----- focus and the layout pass

        private static Window Of(View v) => (v?.RootView as DecorViewGroup)?.Window;

        internal static View FocusedView(View v) => Of(v)?._focused;

        internal static void SetFocus(View view, View clearing = null)
        {
            var w = Of(view ?? clearing);
            if (w == null)
            {
                return;
            }
            var old = w._focused;
            if (old == view)
            {
                return;
            }
            w._focused = view;
            old?.DispatchFocusChanged(false);
            view?.DispatchFocusChanged(true);
        }

        internal static void ScheduleTraversal(View v)
        {
            var w = Of(v);
            if (w == null || w._traversalScheduled)
            {
                return;
            }
            w._traversalScheduled = true;
            Device.Queue.Post(w.PerformTraversal);
        }

        /// <summary>Lays the tree out (nominally), lets list views make their rows, and fires the layout listeners.</summary>
        public void PerformTraversal()
        {
            _traversalScheduled = false;
            for (int pass = 0; pass < 4; pass++)
            {
                _decor.Layout(0, 0, DisplayMetricsDefaults.Width, DisplayMetricsDefaults.Height);
                _decor.LayoutChildren();
                var views = new List<View>();
                Collect(_decor, views);
                bool changed = false;
                foreach (var v in views)
                {
                    if (v is ILayoutPass lp && v.IsAttachedToWindow)
                    {
                        changed |= lp.OnLayoutPass();
                    }
                }
                foreach (var v in views)
                {
                    v.ViewTreeObserverIfAny?.DispatchOnGlobalLayout();
                }
                foreach (var v in views)
                {
                    v.ViewTreeObserverIfAny?.DispatchOnPreDraw();
                }
                if (!changed)
                {
                    break;
                }
            }
            _traversalScheduled = false;
        }

        /// <summary>The view and all its descendants, in tree order.</summary>
        public static void Collect(View v, List<View> into)
        {
            into.Add(v);
            if (v is ViewGroup g)
            {
                foreach (var c in g.Children.ToList())
                {
                    Collect(c, into);
                }
            }
        }

        internal void Attach()
        {
            IsActive = true;
            _decor.DispatchAttachedToWindow();
            ScheduleTraversal(_decor);
        }

        internal void Detach()
        {
            IsActive = false;
            _decor.DispatchDetachedFromWindow();
        }

        /// <summary>android:onClick: calls the named public method (one View parameter) on the activity.</summary>
        internal static void InvokeOnClickMethod(View view, string name)
        {
            var target = (object)(view.Context as Android.App.Activity) ?? Of(view)?.Owner;
            var context = view.Context;
            while (target == null && context is ContextWrapper cw && cw.BaseContext != null && cw.BaseContext != context)
            {
                context = cw.BaseContext;
                target = context as Android.App.Activity;
            }
            var method = target?.GetType().GetMethod(name, new[] { typeof(View) });
            if (method == null)
            {
                throw new Java.Lang.IllegalStateException($"Could not find method {name}(View) in a parent or ancestor Context for android:onClick attribute defined on view {view}");
            }
            method.Invoke(target, new object[] { view });
        }

        /// <summary>The window's root view; its one child is the content frame.</summary>
        internal sealed class DecorViewGroup : ViewGroup
        {
            public DecorViewGroup(Context context, Window window)
                : base(context)
            {
                Window = window;
                Content = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
                AddView(Content, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
            }

            public Window Window { get; }

            public ViewGroup Content { get; }
        }
    }

    /// <summary>A view that does work in the layout pass (list views make their rows there); returns true when it changed the tree.</summary>
    internal interface ILayoutPass
    {
        bool OnLayoutPass();
    }

    public partial class View
    {
        internal ViewTreeObserver ViewTreeObserverIfAny => _treeObserver;
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        private int _themeResource;

        public ContextThemeWrapper()
        {
        }

        public ContextThemeWrapper(Context @base, int themeResId)
            : base(@base)
        {
            _themeResource = themeResId;
        }

        protected ContextThemeWrapper(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public int ThemeResId => _themeResource;

        public override void SetTheme(int resid)
        {
            _themeResource = resid;
            base.SetTheme(resid);
        }

        public virtual void ApplyOverrideConfiguration(Android.Content.Res.Configuration overrideConfiguration)
        {
        }
    }

    // ----- menus

    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
        WithText = 4,
        CollapseActionView = 8,
    }

    [Flags]
    public enum MenuAppendFlags
    {
        None = 0,
        AppendToGroup = 1,
    }

    public static class Menu
    {
        public const int None = 0;
        public const int First = 1;
        public const int CategoryContainer = 65536;
        public const int CategorySystem = 131072;
        public const int CategorySecondary = 196608;
        public const int CategoryAlternative = 262144;
        public const int FlagAppendToGroup = 1;
    }

    public interface IMenu : IJavaObject
    {
        IMenuItem Add(string title);
        IMenuItem Add(int titleRes);
        IMenuItem Add(Java.Lang.ICharSequence title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem Add(int groupId, int itemId, int order, int titleRes);
        IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title);
        ISubMenu AddSubMenu(string title);
        ISubMenu AddSubMenu(int titleRes);
        ISubMenu AddSubMenu(Java.Lang.ICharSequence title);
        ISubMenu AddSubMenu(int groupId, int itemId, int order, string title);
        ISubMenu AddSubMenu(int groupId, int itemId, int order, int titleRes);
        ISubMenu AddSubMenu(int groupId, int itemId, int order, Java.Lang.ICharSequence title);
        void Clear();
        void Close();
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        bool HasVisibleItems { get; }
        bool PerformIdentifierAction(int id, int flags);
        void RemoveGroup(int groupId);
        void RemoveItem(int id);
        void SetGroupCheckable(int group, bool checkable, bool exclusive);
        void SetGroupEnabled(int group, bool enabled);
        void SetGroupVisible(int group, bool visible);
        int Size();
    }

    public interface ISubMenu : IMenu
    {
        IMenuItem Item { get; }
        ISubMenu SetHeaderTitle(string title);
        ISubMenu SetHeaderTitle(int titleRes);
        ISubMenu SetIcon(int iconRes);
        ISubMenu SetIcon(Drawable icon);
        ISubMenu SetHeaderIcon(int iconRes);
        void ClearHeader();
    }

    public interface IContextMenu : IMenu
    {
        IContextMenu SetHeaderTitle(string title);
        IContextMenu SetHeaderTitle(int titleRes);
    }

    public interface IContextMenuContextMenuInfo : IJavaObject
    {
    }

    public interface IMenuItemOnMenuItemClickListener : IJavaObject
    {
        bool OnMenuItemClick(IMenuItem item);
    }

    public interface IMenuItemOnActionExpandListener : IJavaObject
    {
        bool OnMenuItemActionCollapse(IMenuItem item);
        bool OnMenuItemActionExpand(IMenuItem item);
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        Java.Lang.ICharSequence TitleCondensedFormatted { get; }
        Drawable Icon { get; }
        View ActionView { get; }
        ActionProvider ActionProvider { get; }
        bool HasSubMenu { get; }
        ISubMenu SubMenu { get; }
        Intent Intent { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsCheckable { get; }
        bool IsChecked { get; }
        bool IsActionViewExpanded { get; }
        IContextMenuContextMenuInfo MenuInfo { get; }
        char AlphabeticShortcut { get; }
        char NumericShortcut { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(int title);
        IMenuItem SetTitle(Java.Lang.ICharSequence title);
        IMenuItem SetTitleCondensed(Java.Lang.ICharSequence title);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetIcon(Drawable icon);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetIntent(Intent intent);
        IMenuItem SetActionView(View view);
        IMenuItem SetActionView(int resId);
        IMenuItem SetActionProvider(ActionProvider actionProvider);
        IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener);
        IMenuItem SetOnActionExpandListener(IMenuItemOnActionExpandListener listener);
        IMenuItem SetAlphabeticShortcut(char alphaChar);
        IMenuItem SetNumericShortcut(char numericChar);
        IMenuItem SetShortcut(char numericChar, char alphaChar);
        IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum);
        void SetShowAsAction(ShowAsAction actionEnum);
        bool ExpandActionView();
        bool CollapseActionView();
    }

    public abstract class ActionProvider : Java.Lang.Object
    {
        protected ActionProvider(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public abstract View OnCreateActionView();
    }

    /// <summary>A menu (options, popup, context, action mode); the host lists and picks its items.</summary>
    public class MenuImpl : Java.Lang.Object, IContextMenu, ISubMenu
    {
        private readonly List<MenuItemImpl> _items = new List<MenuItemImpl>();
        private readonly Context _context;

        public MenuImpl(Context context, MenuItemImpl owner = null)
        {
            _context = context;
            OwnerItem = owner;
        }

        public MenuItemImpl OwnerItem { get; }

        public IReadOnlyList<MenuItemImpl> Items => _items.OrderBy(i => i.Order).ToList();

        public string HeaderTitle { get; private set; }

        private string Text(int res) => res == 0 ? string.Empty : (_context ?? Android.App.Application.Context).GetString(res);

        public IMenuItem Add(string title) => Add(0, 0, 0, title);
        public IMenuItem Add(int titleRes) => Add(0, 0, 0, Text(titleRes));
        public IMenuItem Add(Java.Lang.ICharSequence title) => Add(0, 0, 0, title?.ToString());
        public IMenuItem Add(int groupId, int itemId, int order, int titleRes) => Add(groupId, itemId, order, Text(titleRes));
        public IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title) => Add(groupId, itemId, order, title?.ToString());

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItemImpl(this, groupId, itemId, order, title, _context);
            _items.Add(item);
            return item;
        }

        public ISubMenu AddSubMenu(string title) => AddSubMenu(0, 0, 0, title);
        public ISubMenu AddSubMenu(int titleRes) => AddSubMenu(0, 0, 0, Text(titleRes));
        public ISubMenu AddSubMenu(Java.Lang.ICharSequence title) => AddSubMenu(0, 0, 0, title?.ToString());
        public ISubMenu AddSubMenu(int groupId, int itemId, int order, int titleRes) => AddSubMenu(groupId, itemId, order, Text(titleRes));
        public ISubMenu AddSubMenu(int groupId, int itemId, int order, Java.Lang.ICharSequence title) => AddSubMenu(groupId, itemId, order, title?.ToString());

        public ISubMenu AddSubMenu(int groupId, int itemId, int order, string title)
        {
            var item = (MenuItemImpl)Add(groupId, itemId, order, title);
            item.SubMenuImpl = new MenuImpl(_context, item);
            return item.SubMenuImpl;
        }

        public void Clear() => _items.Clear();

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Close()
        {
        }

        public IMenuItem FindItem(int id)
        {
            foreach (var i in _items)
            {
                if (i.ItemId == id)
                {
                    return i;
                }
                var sub = i.SubMenuImpl?.FindItem(id);
                if (sub != null)
                {
                    return sub;
                }
            }
            return null;
        }

        public IMenuItem GetItem(int index) => Items[index];

        public bool HasVisibleItems => _items.Any(i => i.IsVisible);

        /// <summary>
        /// Always false and runs nothing, unlike Android, which performs the item with that id
        /// through its listener, intent or sub-menu.
        /// </summary>
        public bool PerformIdentifierAction(int id, int flags) => false;

        public void RemoveGroup(int groupId) => _items.RemoveAll(i => i.GroupId == groupId);

        public void RemoveItem(int id) => _items.RemoveAll(i => i.ItemId == id);

        public void SetGroupCheckable(int group, bool checkable, bool exclusive)
        {
            foreach (var i in _items.Where(i => i.GroupId == group))
            {
                i.SetCheckable(checkable);
            }
        }

        public void SetGroupEnabled(int group, bool enabled)
        {
            foreach (var i in _items.Where(i => i.GroupId == group))
            {
                i.SetEnabled(enabled);
            }
        }

        public void SetGroupVisible(int group, bool visible)
        {
            foreach (var i in _items.Where(i => i.GroupId == group))
            {
                i.SetVisible(visible);
            }
        }

        public int Size() => _items.Count;

        IContextMenu IContextMenu.SetHeaderTitle(string title)
        {
            HeaderTitle = title;
            return this;
        }

        IContextMenu IContextMenu.SetHeaderTitle(int titleRes)
        {
            HeaderTitle = Text(titleRes);
            return this;
        }

        IMenuItem ISubMenu.Item => OwnerItem;

        ISubMenu ISubMenu.SetHeaderTitle(string title)
        {
            HeaderTitle = title;
            return this;
        }

        ISubMenu ISubMenu.SetHeaderTitle(int titleRes)
        {
            HeaderTitle = Text(titleRes);
            return this;
        }

        ISubMenu ISubMenu.SetIcon(int iconRes)
        {
            OwnerItem?.SetIcon(iconRes);
            return this;
        }

        ISubMenu ISubMenu.SetIcon(Drawable icon)
        {
            OwnerItem?.SetIcon(icon);
            return this;
        }

        /// <summary>
        /// The icon is ignored; only the header title is kept.
        /// </summary>
        ISubMenu ISubMenu.SetHeaderIcon(int iconRes) => this;

        void ISubMenu.ClearHeader() => HeaderTitle = null;

        /// <summary>All visible items, sub-menu items after their parent (what the host lists).</summary>
        public IEnumerable<MenuItemImpl> Flatten()
        {
            foreach (var i in Items.Where(i => i.IsVisible))
            {
                yield return i;
                if (i.SubMenuImpl != null)
                {
                    foreach (var s in i.SubMenuImpl.Flatten())
                    {
                        yield return s;
                    }
                }
            }
        }
    }

    public class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        private readonly Context _context;
        private string _title;
        private IMenuItemOnMenuItemClickListener _clickListener;
        private IMenuItemOnActionExpandListener _expandListener;

        internal MenuItemImpl(MenuImpl menu, int groupId, int itemId, int order, string title, Context context)
        {
            Menu = menu;
            GroupId = groupId;
            ItemId = itemId;
            Order = order;
            _title = title;
            _context = context;
        }

        public MenuImpl Menu { get; }

        internal MenuImpl SubMenuImpl { get; set; }

        public int ItemId { get; }

        public int GroupId { get; }

        public int Order { get; }

        public string Title => _title;

        public Java.Lang.ICharSequence TitleFormatted => _title == null ? null : new Java.Lang.String(_title);

        public Java.Lang.ICharSequence TitleCondensedFormatted => TitleFormatted;

        public Drawable Icon { get; private set; }

        public View ActionView { get; private set; }

        public ActionProvider ActionProvider { get; private set; }

        public bool HasSubMenu => SubMenuImpl != null;

        public ISubMenu SubMenu => SubMenuImpl;

        public Intent Intent { get; private set; }

        public bool IsVisible { get; private set; } = true;

        public bool IsEnabled { get; private set; } = true;

        public bool IsCheckable { get; private set; }

        public bool IsChecked { get; private set; }

        public bool IsActionViewExpanded { get; private set; }

        public IContextMenuContextMenuInfo MenuInfo { get; internal set; }

        public char AlphabeticShortcut { get; private set; }

        public char NumericShortcut { get; private set; }

        public ShowAsAction ShowAsAction { get; private set; }

        public IMenuItem SetTitle(string title)
        {
            _title = title;
            return this;
        }

        public IMenuItem SetTitle(int title) => SetTitle(title == 0 ? null : (_context ?? Android.App.Application.Context).GetString(title));

        public IMenuItem SetTitle(Java.Lang.ICharSequence title) => SetTitle(title?.ToString());

        /// <summary>
        /// Ignored. TitleCondensedFormatted always returns the full title, unlike Android, which
        /// keeps a separate condensed title.
        /// </summary>
        public IMenuItem SetTitleCondensed(Java.Lang.ICharSequence title) => this;

        public IMenuItem SetIcon(int iconRes)
        {
            Icon = iconRes == 0 ? null : (_context ?? Android.App.Application.Context).Resources.GetDrawable(iconRes);
            return this;
        }

        public IMenuItem SetIcon(Drawable icon)
        {
            Icon = icon;
            return this;
        }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public IMenuItem SetEnabled(bool enabled)
        {
            IsEnabled = enabled;
            return this;
        }

        public IMenuItem SetCheckable(bool checkable)
        {
            IsCheckable = checkable;
            return this;
        }

        public IMenuItem SetChecked(bool @checked)
        {
            IsChecked = @checked;
            return this;
        }

        public IMenuItem SetIntent(Intent intent)
        {
            Intent = intent;
            return this;
        }

        public IMenuItem SetActionView(View view)
        {
            ActionView = view;
            return this;
        }

        public IMenuItem SetActionView(int resId)
        {
            ActionView = LayoutInflater.From(_context ?? Android.App.Application.Context).Inflate(resId, null);
            return this;
        }

        public IMenuItem SetActionProvider(ActionProvider actionProvider)
        {
            ActionProvider = actionProvider;
            return this;
        }

        public IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener)
        {
            _clickListener = menuItemClickListener;
            return this;
        }

        public IMenuItem SetOnActionExpandListener(IMenuItemOnActionExpandListener listener)
        {
            _expandListener = listener;
            return this;
        }

        public IMenuItem SetAlphabeticShortcut(char alphaChar)
        {
            AlphabeticShortcut = alphaChar;
            return this;
        }

        public IMenuItem SetNumericShortcut(char numericChar)
        {
            NumericShortcut = numericChar;
            return this;
        }

        public IMenuItem SetShortcut(char numericChar, char alphaChar)
        {
            NumericShortcut = numericChar;
            AlphabeticShortcut = alphaChar;
            return this;
        }

        public IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum)
        {
            ShowAsAction = actionEnum;
            return this;
        }

        public void SetShowAsAction(ShowAsAction actionEnum) => ShowAsAction = actionEnum;

        public bool ExpandActionView()
        {
            if (IsActionViewExpanded)
            {
                return false;
            }
            if (_expandListener != null && !_expandListener.OnMenuItemActionExpand(this))
            {
                return false;
            }
            IsActionViewExpanded = true;
            (ActionView as ICollapsibleActionView)?.OnActionViewExpanded();
            return true;
        }

        public bool CollapseActionView()
        {
            if (!IsActionViewExpanded)
            {
                return false;
            }
            if (_expandListener != null && !_expandListener.OnMenuItemActionCollapse(this))
            {
                return false;
            }
            IsActionViewExpanded = false;
            (ActionView as ICollapsibleActionView)?.OnActionViewCollapsed();
            return true;
        }

        /// <summary>The item's own click listener, as the menu calls it before the activity.</summary>
        internal bool InvokeClickListener() => _clickListener != null && _clickListener.OnMenuItemClick(this);

        public override string ToString() => _title;
    }

    public interface ICollapsibleActionView : IJavaObject
    {
        void OnActionViewCollapsed();
        void OnActionViewExpanded();
    }

    /// <summary>Builds menus from Resources/menu/NAME.xml.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context _context;

        public MenuInflater(Context context)
        {
            _context = context;
        }

        public virtual void Inflate(int menuRes, IMenu menu)
        {
            var name = ResourceTable.Lookup(menuRes, "menu")?.Name ?? throw new Android.Content.Res.Resources.NotFoundException($"Resource ID #0x{menuRes:x}");
            var file = ResourceValues.FindFile("menu", name) ?? throw new Android.Content.Res.Resources.NotFoundException($"menu/{name}.xml is not in {Device.ResourcesFolder}");
            var doc = System.Xml.Linq.XDocument.Load(file);
            Fill(doc.Root, menu, 0);
        }

        /// <summary>
        /// Reads only group and item elements. A group's visible attribute is applied to the
        /// group's items after they are added. Group enabled, checkableBehavior and menuCategory,
        /// and item actionProviderClass, titleCondensed and shortcuts, are ignored, unlike
        /// Android's inflater.
        /// </summary>
        private void Fill(System.Xml.Linq.XElement element, IMenu menu, int groupId)
        {
            foreach (var e in element.Elements())
            {
                var attrs = LayoutInflater.Attributes(e);
                string A(string n) => attrs.GetAttributeValue(null, n);
                if (e.Name.LocalName == "group")
                {
                    var gid = Id(A("id"));
                    Fill(e, menu, gid);
                    if (A("visible") == "false")
                    {
                        menu.SetGroupVisible(gid, false);
                    }
                    continue;
                }
                if (e.Name.LocalName != "item")
                {
                    continue;
                }
                int.TryParse(A("orderInCategory"), out var order);
                var title = Res.Text(A("title"));
                IMenuItem item;
                var sub = e.Element(e.Name.Namespace + "menu") ?? e.Elements().FirstOrDefault(x => x.Name.LocalName == "menu");
                if (sub != null)
                {
                    var subMenu = menu.AddSubMenu(groupId, Id(A("id")), order, title);
                    Fill(sub, subMenu, 0);
                    item = subMenu.Item;
                }
                else
                {
                    item = menu.Add(groupId, Id(A("id")), order, title);
                }
                var icon = A("icon");
                if (icon != null)
                {
                    item.SetIcon(Res.Drawable(icon));
                }
                item.SetVisible(A("visible") != "false");
                item.SetEnabled(A("enabled") != "false");
                item.SetCheckable(A("checkable") == "true");
                item.SetChecked(A("checked") == "true");
                var show = A("showAsAction");
                if (show != null)
                {
                    var flags = ShowAsAction.Never;
                    foreach (var part in show.Split('|'))
                    {
                        switch (part.Trim())
                        {
                            case "always": flags |= ShowAsAction.Always; break;
                            case "ifRoom": flags |= ShowAsAction.IfRoom; break;
                            case "withText": flags |= ShowAsAction.WithText; break;
                            case "collapseActionView": flags |= ShowAsAction.CollapseActionView; break;
                        }
                    }
                    item.SetShowAsAction(flags);
                }
                var actionViewClass = A("actionViewClass");
                if (actionViewClass != null)
                {
                    var type = LayoutInflater.ResolveViewType(actionViewClass);
                    if (type != null)
                    {
                        item.SetActionView(LayoutInflater.CreateView(type, _context, null));
                    }
                }
                var actionLayout = A("actionLayout");
                if (actionLayout != null && ResourceTable.TryParseReference(actionLayout, out _, out var layoutName, out _))
                {
                    item.SetActionView(ResourceTable.GetId("layout", layoutName));
                }
            }
        }

        private static int Id(string value)
        {
            if (value == null || !ResourceTable.TryParseReference(value, out _, out var name, out var framework))
            {
                return 0;
            }
            return framework ? ResourceTable.GetId("id", name, true) : ResourceTable.GetOrAddId(name);
        }
    }

    // ----- input events

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
        Multiple = 2,
    }

    [Flags]
    public enum MetaKeyStates
    {
        None = 0,
        ShiftOn = 1,
        AltOn = 2,
        CtrlOn = 4096,
    }

    public enum Keycode
    {
        Unknown = 0,
        SoftLeft = 1,
        SoftRight = 2,
        Home = 3,
        Back = 4,
        Call = 5,
        Endcall = 6,
        Num0 = 7,
        Num1 = 8,
        Num2 = 9,
        Num3 = 10,
        Num4 = 11,
        Num5 = 12,
        Num6 = 13,
        Num7 = 14,
        Num8 = 15,
        Num9 = 16,
        Star = 17,
        Pound = 18,
        DpadUp = 19,
        DpadDown = 20,
        DpadLeft = 21,
        DpadRight = 22,
        DpadCenter = 23,
        VolumeUp = 24,
        VolumeDown = 25,
        Power = 26,
        Camera = 27,
        Clear = 28,
        A = 29,
        Comma = 55,
        Period = 56,
        Tab = 61,
        Space = 62,
        Enter = 66,
        Del = 67,
        Minus = 69,
        Equals = 70,
        Plus = 81,
        Menu = 82,
        Search = 84,
        Escape = 111,
        ForwardDel = 112,
        NumpadEnter = 160,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }

        /// <summary>
        /// The repeat count, meta state and modifier checks below are fixed at 0, None and false. A
        /// shifted, held or repeated key therefore never shows up here, unlike Android events,
        /// which carry this information.
        /// </summary>
        public int RepeatCount => 0;

        public MetaKeyStates MetaState => MetaKeyStates.None;

        public bool IsShiftPressed => false;

        public bool IsCtrlPressed => false;

        public bool IsAltPressed => false;

        public long EventTime => Device.Queue.Now;

        /// <summary>
        /// Only Num0 to Num9 yield a character, '0' plus the offset. For example, Num7 is 14, and
        /// 14 minus Num0 (7) gives '0' + 7, which is '7'. Letters, space and punctuation give 0,
        /// unlike Android, which maps them through the key character map.
        /// </summary>
        public int UnicodeChar => KeyCode >= Keycode.Num0 && KeyCode <= Keycode.Num9 ? '0' + (KeyCode - Keycode.Num0) : 0;

        public bool IsCanceled => false;

        public bool IsTracking => false;

        public bool IsLongPress => false;

        public bool IsPrintingKey => UnicodeChar != 0;

        /// <summary>
        /// The meta state argument is ignored.
        /// </summary>
        public int GetUnicodeChar(MetaKeyStates metaState) => UnicodeChar;

        public char DisplayLabel => (char)UnicodeChar;

        public char Number => (char)UnicodeChar;

        /// <summary>
        /// Always false, unlike Android, which returns true for Shift, Alt, Ctrl and similar keys.
        /// </summary>
        public static bool IsModifierKey(Keycode keyCode) => false;

        public interface ICallback : IJavaObject
        {
            bool OnKeyDown(Keycode keyCode, KeyEvent e);
            bool OnKeyLongPress(Keycode keyCode, KeyEvent e);
            bool OnKeyMultiple(Keycode keyCode, int count, KeyEvent e);
            bool OnKeyUp(Keycode keyCode, KeyEvent e);
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
        PointerDown = 5,
        PointerUp = 6,
        HoverMove = 7,
        Scroll = 8,
        HoverEnter = 9,
        HoverExit = 10,
        Mask = 255,
        PointerIndexMask = 65280,
        PointerIndexShift = 8,
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            ActionMasked = action;
            X = x;
            Y = y;
            RawX = x;
            RawY = y;
        }

        /// <summary>
        /// Down time, event time and meta state are dropped. DownTime is always 0, and EventTime
        /// reads Device.Queue.Now on every access.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
            => new MotionEvent(action, x, y);

        /// <summary>
        /// Copies only the action and the current position, and the copy's raw coordinates become
        /// that position. Android copies the whole event.
        /// </summary>
        public static MotionEvent Obtain(MotionEvent other) => new MotionEvent(other.Action, other.X, other.Y);

        public MotionEventActions Action { get; set; }

        public MotionEventActions ActionMasked { get; }

        /// <summary>
        /// Only one pointer exists: ActionIndex is 0, PointerCount is 1, and every pointer index or
        /// id argument below is ignored.
        /// </summary>
        public int ActionIndex => 0;

        public float X { get; private set; }

        public float Y { get; private set; }

        public float RawX { get; }

        public float RawY { get; }

        public int PointerCount => 1;

        public long DownTime => 0;

        public long EventTime => Device.Queue.Now;

        public float Pressure => 1f;

        public int HistorySize => 0;

        public float GetX() => X;

        public float GetY() => Y;

        public float GetX(int pointerIndex) => X;

        public float GetY(int pointerIndex) => Y;

        public int GetPointerId(int pointerIndex) => 0;

        public int FindPointerIndex(int pointerId) => 0;

        public void OffsetLocation(float deltaX, float deltaY)
        {
            X += deltaX;
            Y += deltaY;
        }

        public void SetLocation(float x, float y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Does nothing, because events are not pooled.
        /// </summary>
        public void Recycle()
        {
        }
    }

    public enum DragAction
    {
        Started = 1,
        Location = 2,
        Drop = 3,
        Ended = 4,
        Entered = 5,
        Exited = 6,
    }

    public sealed class DragEvent : Java.Lang.Object
    {
        public DragAction Action { get; internal set; }

        public float X { get; internal set; }

        public float Y { get; internal set; }

        public Java.Lang.Object LocalState { get; internal set; }

        public ClipData ClipData { get; internal set; }

        public bool Result { get; internal set; }
    }

    public sealed class ViewConfiguration : Java.Lang.Object
    {
        /// <summary>
        /// Returns a new object with fixed pixel values whatever the context, unlike Android, whose
        /// scaled values depend on the screen density.
        /// </summary>
        public static ViewConfiguration Get(Context context) => new ViewConfiguration();

        public int ScaledTouchSlop => 8;

        public int ScaledMinimumFlingVelocity => 50;

        public int ScaledMaximumFlingVelocity => 8000;

        public int ScaledPagingTouchSlop => 16;

        public int ScaledDoubleTapSlop => 100;

        public bool HasPermanentMenuKey => false;

        public static int LongPressTimeout => 500;

        public static int TapTimeout => 100;

        public static int DoubleTapTimeout => 300;
    }

    public class VelocityTracker : Java.Lang.Object
    {
        public static VelocityTracker Obtain() => new VelocityTracker();

        /// <summary>
        /// Movements are ignored and every velocity below is 0, so fling code always sees a pointer
        /// at rest.
        /// </summary>
        public void AddMovement(MotionEvent e)
        {
        }

        public void ComputeCurrentVelocity(int units)
        {
        }

        public void ComputeCurrentVelocity(int units, float maxVelocity)
        {
        }

        public float XVelocity => 0;

        public float YVelocity => 0;

        public float GetXVelocity(int id) => 0;

        public float GetYVelocity(int id) => 0;

        public void Clear()
        {
        }

        public void Recycle()
        {
        }
    }

    /// <summary>Gestures: no touch screen, so detectors only keep their listener.</summary>
    public class GestureDetector : Java.Lang.Object
    {
        private readonly IOnGestureListener _listener;

        public GestureDetector(IOnGestureListener listener)
        {
            _listener = listener;
        }

        public GestureDetector(Context context, IOnGestureListener listener)
        {
            _listener = listener;
        }

        public GestureDetector(Context context, IOnGestureListener listener, Handler handler)
        {
            _listener = listener;
        }

        public bool IsLongpressEnabled { get; set; } = true;

        /// <summary>
        /// Always false and never calls the listener, unlike Android, which detects taps, scrolls
        /// and flings from the events it receives.
        /// </summary>
        public bool OnTouchEvent(MotionEvent ev) => false;

        /// <summary>
        /// The double-tap listener is dropped.
        /// </summary>
        public void SetOnDoubleTapListener(IOnDoubleTapListener onDoubleTapListener)
        {
        }

        public interface IOnGestureListener : IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public interface IOnDoubleTapListener : IJavaObject
        {
            bool OnDoubleTap(MotionEvent e);
            bool OnDoubleTapEvent(MotionEvent e);
            bool OnSingleTapConfirmed(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public virtual bool OnDown(MotionEvent e) => false;
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
            public virtual void OnLongPress(MotionEvent e)
            {
            }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
            public virtual void OnShowPress(MotionEvent e)
            {
            }
            public virtual bool OnSingleTapUp(MotionEvent e) => false;
            public virtual bool OnDoubleTap(MotionEvent e) => false;
            public virtual bool OnDoubleTapEvent(MotionEvent e) => false;
            public virtual bool OnSingleTapConfirmed(MotionEvent e) => false;
        }
    }

    public class ScaleGestureDetector : Java.Lang.Object
    {
        /// <summary>
        /// The listener is dropped. The detector never reports a scale, and it keeps a factor of 1
        /// and a focus of 0,0.
        /// </summary>
        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener)
        {
        }

        public bool IsInProgress => false;

        public float ScaleFactor => 1f;

        public float FocusX => 0;

        public float FocusY => 0;

        public bool OnTouchEvent(MotionEvent e) => false;

        public interface IOnScaleGestureListener : IJavaObject
        {
            bool OnScale(ScaleGestureDetector detector);
            bool OnScaleBegin(ScaleGestureDetector detector);
            void OnScaleEnd(ScaleGestureDetector detector);
        }

        public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
        {
            public virtual bool OnScale(ScaleGestureDetector detector) => false;
            public virtual bool OnScaleBegin(ScaleGestureDetector detector) => true;
            public virtual void OnScaleEnd(ScaleGestureDetector detector)
            {
            }
        }
    }

    public interface XmlResourceParser : IJavaObject
    {
    }

    /// <summary>Resolves attribute text the way views read it (@string/…, @drawable/…, @color/…).</summary>
    internal static class Res
    {
        public static string Text(string value)
        {
            if (value == null)
            {
                return null;
            }
            if (value.StartsWith("\\@", StringComparison.Ordinal) || value.StartsWith("\\?", StringComparison.Ordinal))
            {
                return value.Substring(1);
            }
            if (ResourceTable.TryParseReference(value, out var type, out var name, out var framework))
            {
                var v = framework ? ResourceValues.FrameworkValue(type, name) : ResourceValues.Resolve(type, name);
                return v as string ?? value;
            }
            return value;
        }

        public static Drawable Drawable(string value)
        {
            if (value == null || value == "@null")
            {
                return null;
            }
            if (value.StartsWith("#", StringComparison.Ordinal))
            {
                return new ColorDrawable(new Color(ResourceValues.ParseColor(value)));
            }
            if (ResourceTable.TryParseReference(value, out var type, out var name, out var framework))
            {
                if (type == "color")
                {
                    return new ColorDrawable(new Color(ResourceValues.ParseColor(value)));
                }
                if (type == "attr")
                {
                    var themed = Android.Content.Res.Resources.AppTheme.FindAttribute(name);
                    return themed != null && themed != value ? Drawable(themed) : null;
                }
                var id = ResourceTable.GetId(type, name, framework);
                if (id != 0)
                {
                    try
                    {
                        return Android.Content.Res.Resources.System.GetDrawable(id);
                    }
                    catch (Android.Content.Res.Resources.NotFoundException)
                    {
                        return null;
                    }
                }
            }
            return null;
        }

        public static Color? Color(string value)
        {
            if (value == null)
            {
                return null;
            }
            if (value.StartsWith("?", StringComparison.Ordinal) && ResourceTable.TryParseReference(value, out _, out var attr, out _))
            {
                value = Android.Content.Res.Resources.AppTheme.FindAttribute(attr);
                if (value == null)
                {
                    return null;
                }
            }
            return new Color(ResourceValues.ParseColor(value));
        }

        public static float Dimension(string value) => ResourceValues.ParseDimension(value);
    }
}

namespace Android.Views.Accessibility
{
    [Flags]
    public enum EventTypes
    {
        ViewClicked = 1,
        ViewLongClicked = 2,
        ViewSelected = 4,
        ViewFocused = 8,
        ViewTextChanged = 16,
        WindowStateChanged = 32,
        NotificationStateChanged = 64,
        ViewHoverEnter = 128,
        ViewHoverExit = 256,
        WindowContentChanged = 2048,
        Announcement = 16384,
    }

    public class AccessibilityNodeInfo : Java.Lang.Object
    {
    }

    public class AccessibilityEvent : Java.Lang.Object
    {
    }

    public class AccessibilityManager : Java.Lang.Object
    {
        /// <summary>
        /// Accessibility is always reported as off, so code meant for screen readers never runs.
        /// </summary>
        public bool IsEnabled => false;

        public bool IsTouchExplorationEnabled => false;
    }
}
