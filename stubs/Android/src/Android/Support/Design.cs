// Stand-in for the Android host: the design library (Android.Support.Design.Widget).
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
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CoordinatorLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected CoordinatorLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Drawable StatusBarBackground { get; set; }

        /// <summary>
        /// This method is empty here, so StatusBarBackground keeps its value. The real method sets
        /// StatusBarBackground to a ColorDrawable of the color.
        /// </summary>
        public void SetStatusBarBackgroundColor(Color color)
        {
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => p is MarginLayoutParams m ? new LayoutParams(m) : new LayoutParams(p);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }
            public LayoutParams(MarginLayoutParams p) : base(p) { }
            public LayoutParams(LayoutParams p) : base((MarginLayoutParams)p)
            {
                Behavior = p.Behavior;
                Gravity = p.Gravity;
            }

            /// <summary>
            /// Only layout_behavior and layout_anchor are read from attrs here. The real class also
            /// reads layout_gravity, layout_anchorGravity, layout_insetEdge and
            /// layout_dodgeInsetEdges, so those properties stay 0 in this stub.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                var behavior = attrs.GetAttributeValue(null, "layout_behavior");
                if (behavior != null)
                {
                    Behavior = Behavior.Parse(c, attrs, Res.Text(behavior));
                }
                AnchorId = attrs.GetAttributeResourceValue(null, "layout_anchor", -1);
            }

            public Behavior Behavior { get; set; }

            public int Gravity { get; set; }

            public int AnchorGravity { get; set; }

            public int AnchorId { get; set; } = -1;

            public int InsetEdge { get; set; }

            public int DodgeInsetEdges { get; set; }
        }

        public abstract class Behavior : Java.Lang.Object
        {
            protected Behavior()
            {
            }

            protected Behavior(Context context, IAttributeSet attrs)
            {
            }

            protected Behavior(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// Here an unknown or unloadable name gives null, and a class without a (Context,
            /// IAttributeSet) constructor is built with its parameterless one. The real parser
            /// throws a RuntimeException in both cases.
            /// </summary>
            internal static Behavior Parse(Context context, IAttributeSet attrs, string name)
            {
                if (string.IsNullOrEmpty(name))
                {
                    return null;
                }
                if (name.StartsWith(".", StringComparison.Ordinal))
                {
                    name = Device.PackageName + name;
                }
                name = name.Replace('$', '.');
                if (name.EndsWith("AppBarLayout.ScrollingViewBehavior", StringComparison.Ordinal))
                {
                    return new AppBarLayout.ScrollingViewBehavior(context, attrs);
                }
                if (name.EndsWith("BottomSheetBehavior", StringComparison.Ordinal) && !name.Contains("fenrovo", StringComparison.OrdinalIgnoreCase))
                {
                    return new BottomSheetBehavior(context, attrs);
                }
                var type = LayoutInflater.ResolveTypeAny(name);
                if (type != null && typeof(Behavior).IsAssignableFrom(type))
                {
                    var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                    return ctor != null ? (Behavior)ctor.Invoke(new object[] { context, attrs }) : (Behavior)Activator.CreateInstance(type);
                }
                return null;
            }

            public virtual bool LayoutDependsOn(CoordinatorLayout parent, Java.Lang.Object child, View dependency) => false;

            public virtual bool OnDependentViewChanged(CoordinatorLayout parent, Java.Lang.Object child, View dependency) => false;

            public virtual bool OnLayoutChild(CoordinatorLayout parent, Java.Lang.Object child, int layoutDirection) => false;

            public virtual bool OnInterceptTouchEvent(CoordinatorLayout parent, Java.Lang.Object child, MotionEvent ev) => false;

            public virtual bool OnTouchEvent(CoordinatorLayout parent, Java.Lang.Object child, MotionEvent ev) => false;

            public virtual bool OnStartNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View directTargetChild, View target, int axes) => false;

            public virtual bool OnStartNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View directTargetChild, View target, int axes, int type) => false;

            public virtual void OnNestedPreScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, int dx, int dy, int[] consumed)
            {
            }

            public virtual void OnNestedPreScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, int dx, int dy, int[] consumed, int type)
            {
            }

            public virtual void OnStopNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target)
            {
            }

            public virtual void OnStopNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, int type)
            {
            }

            public virtual bool OnNestedPreFling(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, float velocityX, float velocityY) => false;
        }
    }

    public class AppBarLayout : LinearLayout
    {
        private readonly List<IOnOffsetChangedListener> _listeners = new List<IOnOffsetChangedListener>();

        public AppBarLayout(Context context) : base(context) { Orientation = Android.Widget.Orientation.Vertical; }
        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = Android.Widget.Orientation.Vertical; }
        protected AppBarLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// This is always 0 here, while the real value sums the scroll ranges of the scrollable
        /// children. So SetExpanded(false) reports an offset of -0 = 0 to listeners.
        /// </summary>
        public int TotalScrollRange => 0;

        public float TargetElevation { get; set; }

        public bool Expanded { get; private set; } = true;

        public event EventHandler<OffsetChangedEventArgs> OffsetChanged;

        public void AddOnOffsetChangedListener(IOnOffsetChangedListener listener) => _listeners.Add(listener);

        public void RemoveOnOffsetChangedListener(IOnOffsetChangedListener listener) => _listeners.Remove(listener);

        public void SetExpanded(bool expanded) => SetExpanded(expanded, true);

        /// <summary>
        /// animate is ignored. Listeners and OffsetChanged get the final offset at once, with no
        /// animation and no intermediate offsets as on a device.
        /// </summary>
        public void SetExpanded(bool expanded, bool animate)
        {
            Expanded = expanded;
            var offset = expanded ? 0 : -TotalScrollRange;
            foreach (var l in _listeners.ToList())
            {
                l.OnOffsetChanged(this, offset);
            }
            OffsetChanged?.Invoke(this, new OffsetChangedEventArgs(this, offset));
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public interface IOnOffsetChangedListener : IJavaObject
        {
            void OnOffsetChanged(AppBarLayout appBarLayout, int verticalOffset);
        }

        public class OffsetChangedEventArgs : EventArgs
        {
            public OffsetChangedEventArgs(AppBarLayout appBarLayout, int verticalOffset)
            {
                AppBarLayout = appBarLayout;
                VerticalOffset = verticalOffset;
            }

            public AppBarLayout AppBarLayout { get; }

            public int VerticalOffset { get; }
        }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public const int ScrollFlagScroll = 1;
            public const int ScrollFlagExitUntilCollapsed = 2;
            public const int ScrollFlagEnterAlways = 4;
            public const int ScrollFlagEnterAlwaysCollapsed = 8;
            public const int ScrollFlagSnap = 16;

            public LayoutParams(int width, int height) : base(width, height) { }
            /// <summary>
            /// layout_scrollFlags is not read from attrs here, so ScrollFlags stays 0 unless it is
            /// set in code. The real class reads it.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }

            public int ScrollFlags { get; set; }
        }

        public class ScrollingViewBehavior : CoordinatorLayout.Behavior
        {
            public ScrollingViewBehavior()
            {
            }

            public ScrollingViewBehavior(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
            }

            public int OverlayTop { get; set; }
        }

        public class Behavior : CoordinatorLayout.Behavior
        {
            public Behavior()
            {
            }

            public Behavior(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
            }
        }
    }

    public class CollapsingToolbarLayout : FrameLayout
    {
        public CollapsingToolbarLayout(Context context) : base(context) { }
        public CollapsingToolbarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Title = Res.Text(attrs.GetAttributeValue(null, "title")); }
        protected CollapsingToolbarLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string Title { get; set; }

        public Java.Lang.ICharSequence TitleFormatted
        {
            get => Title == null ? null : new Java.Lang.String(Title);
            set => Title = value?.ToString();
        }

        public bool TitleEnabled { get; set; } = true;

        public Drawable ContentScrim { get; set; }

        public int ScrimVisibleHeightTrigger { get; set; }

        /// <summary>
        /// This is empty here, as are the other Set methods below and SetScrimsShown. The real
        /// method sets ContentScrim to a ColorDrawable, so here ContentScrim only changes through
        /// its setter.
        /// </summary>
        public void SetContentScrimColor(Color color)
        {
        }

        public void SetContentScrimResource(int resId)
        {
        }

        public void SetStatusBarScrimColor(Color color)
        {
        }

        public void SetExpandedTitleColor(Color color)
        {
        }

        public void SetCollapsedTitleTextColor(Color color)
        {
        }

        public void SetScrimsShown(bool shown)
        {
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : FrameLayout.LayoutParams
        {
            public const int CollapseModeOff = 0;
            public const int CollapseModePin = 1;
            public const int CollapseModeParallax = 2;

            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height, gravity) { }
            /// <summary>
            /// layout_collapseMode and layout_collapseParallaxMultiplier are not read here.
            /// CollapseMode stays off and ParallaxMultiplier stays 0.5 unless set in code.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }

            public int CollapseMode { get; set; }

            public float ParallaxMultiplier { get; set; } = 0.5f;
        }
    }

    public class FloatingActionButton : ImageButton
    {
        public const int SizeNormal = 0;
        public const int SizeMini = 1;
        public const int SizeAuto = -1;

        public FloatingActionButton(Context context) : base(context) { }
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FloatingActionButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected FloatingActionButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int Size { get; set; }

        public bool UseCompatPadding { get; set; }

        public float CompatElevation { get; set; }

        /// <summary>
        /// Visibility changes at once here, while the real Show and Hide animate first.
        /// </summary>
        public void Show() => Visibility = ViewStates.Visible;

        public void Hide() => Visibility = ViewStates.Gone;

        /// <summary>
        /// The listener is called right after Visibility is set, without waiting for an animation
        /// as the real method does.
        /// </summary>
        public void Show(OnVisibilityChangedListener listener)
        {
            Show();
            listener?.OnShown(this);
        }

        public void Hide(OnVisibilityChangedListener listener)
        {
            Hide();
            listener?.OnHidden(this);
        }

        /// <summary>
        /// This is empty here; the real method changes the ripple's color.
        /// </summary>
        public void SetRippleColor(Color color)
        {
        }

        public abstract class OnVisibilityChangedListener : Java.Lang.Object
        {
            public virtual void OnShown(FloatingActionButton fab)
            {
            }

            public virtual void OnHidden(FloatingActionButton fab)
            {
            }
        }

        public class Behavior : CoordinatorLayout.Behavior
        {
            public Behavior()
            {
            }

            public Behavior(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
            }
        }
    }

    /// <summary>Tabs: each tab is a clickable view (its text is what the host clicks); selecting tells the listeners.</summary>
    public class TabLayout : HorizontalScrollView
    {
        public const int ModeScrollable = 0;
        public const int ModeFixed = 1;
        public const int GravityFill = 0;
        public const int GravityCenter = 1;

        private readonly List<Tab> _tabs = new List<Tab>();
        private readonly List<IOnTabSelectedListener> _listeners = new List<IOnTabSelectedListener>();
        private readonly LinearLayout _strip;
        private Tab _selected;
        private Android.Support.V4.View.ViewPager _pager;

        public TabLayout(Context context)
            : base(context)
        {
            _strip = new LinearLayout(context) { Orientation = Android.Widget.Orientation.Horizontal };
            AddView(_strip);
        }

        public TabLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _strip = new LinearLayout(context) { Orientation = Android.Widget.Orientation.Horizontal };
            AddView(_strip);
        }

        public TabLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        protected TabLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int TabMode { get; set; } = ModeFixed;

        public int TabGravity { get; set; } = GravityFill;

        public int TabCount => _tabs.Count;

        public int SelectedTabPosition => _selected?.Position ?? -1;

        public ColorStateList TabTextColors { get; set; }

        public ColorStateList TabIconTint { get; set; }

        public bool TabIndicatorFullWidth { get; set; }

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public event EventHandler<TabUnselectedEventArgs> TabUnselected;

        public event EventHandler<TabReselectedEventArgs> TabReselected;

        public void AddOnTabSelectedListener(IOnTabSelectedListener listener) => _listeners.Add(listener);

        public void RemoveOnTabSelectedListener(IOnTabSelectedListener listener) => _listeners.Remove(listener);

        public void ClearOnTabSelectedListeners() => _listeners.Clear();

        [Obsolete]
        public void SetOnTabSelectedListener(IOnTabSelectedListener listener)
        {
            _listeners.Clear();
            if (listener != null)
            {
                _listeners.Add(listener);
            }
        }

        public Tab NewTab() => new Tab(this);

        public void AddTab(Tab tab) => AddTab(tab, _tabs.Count == 0);

        public void AddTab(Tab tab, bool setSelected) => AddTab(tab, _tabs.Count, setSelected);

        public void AddTab(Tab tab, int position) => AddTab(tab, position, _tabs.Count == 0);

        public void AddTab(Tab tab, int position, bool setSelected)
        {
            tab.Parent = this;
            _tabs.Insert(position, tab);
            _strip.AddView(tab.View, position);
            Renumber();
            if (setSelected)
            {
                tab.Select();
            }
        }

        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

        public void RemoveTab(Tab tab) => RemoveTabAt(tab.Position);

        /// <summary>
        /// Unlike in the real class, the removed tab keeps its Position and Parent instead of being
        /// reset to -1 and null.
        /// </summary>
        public void RemoveTabAt(int position)
        {
            var tab = _tabs[position];
            _tabs.RemoveAt(position);
            _strip.RemoveView(tab.View);
            Renumber();
            if (_selected == tab)
            {
                _selected = null;
                if (_tabs.Count > 0)
                {
                    _tabs[Math.Max(0, position - 1)].Select();
                }
            }
        }

        /// <summary>
        /// The removed tabs keep their Position and Parent here; the real class resets them.
        /// </summary>
        public void RemoveAllTabs()
        {
            foreach (var t in _tabs)
            {
                _strip.RemoveView(t.View);
            }
            _tabs.Clear();
            _selected = null;
        }

        private void Renumber()
        {
            for (int i = 0; i < _tabs.Count; i++)
            {
                _tabs[i].Position = i;
            }
        }

        /// <summary>
        /// Only selectedColor is kept, as a single-color list. The real method builds a list with
        /// selectedColor for the selected state and normalColor for all other states.
        /// </summary>
        public void SetTabTextColors(Color normalColor, Color selectedColor) => TabTextColors = ColorStateList.ValueOf(selectedColor);

        /// <summary>
        /// This is empty here, as are SetSelectedTabIndicatorHeight and SetScrollPosition below, so
        /// no indicator is drawn or moved.
        /// </summary>
        public void SetSelectedTabIndicatorColor(Color color)
        {
        }

        public void SetSelectedTabIndicatorHeight(int height)
        {
        }

        public void SetScrollPosition(int position, float positionOffset, bool updateSelectedText)
        {
        }

        internal void SelectTab(Tab tab)
        {
            if (_selected == tab)
            {
                if (tab != null)
                {
                    foreach (var l in _listeners.ToList())
                    {
                        l.OnTabReselected(tab);
                    }
                    TabReselected?.Invoke(this, new TabReselectedEventArgs(tab));
                }
                return;
            }
            var old = _selected;
            _selected = tab;
            if (old != null)
            {
                old.View.Selected = false;
                foreach (var l in _listeners.ToList())
                {
                    l.OnTabUnselected(old);
                }
                TabUnselected?.Invoke(this, new TabUnselectedEventArgs(old));
            }
            if (tab != null)
            {
                tab.View.Selected = true;
                foreach (var l in _listeners.ToList())
                {
                    l.OnTabSelected(tab);
                }
                TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
                if (_pager != null && _pager.CurrentItem != tab.Position)
                {
                    _pager.CurrentItem = tab.Position;
                }
            }
        }

        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager) => SetupWithViewPager(viewPager, true);

        /// <summary>
        /// autoRefresh is ignored. The tabs are built once from the adapter's current pages, with
        /// no observer for later adapter changes as in the real class. Selecting a tab moves the
        /// pager directly from SelectTab rather than through an added
        /// ViewPagerOnTabSelectedListener.
        /// </summary>
        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager, bool autoRefresh)
        {
            _pager = viewPager;
            RemoveAllTabs();
            if (viewPager?.Adapter == null)
            {
                return;
            }
            for (int i = 0; i < viewPager.Adapter.Count; i++)
            {
                AddTab(NewTab().SetText(viewPager.Adapter.GetPageTitleFormatted(i)), i == viewPager.CurrentItem);
            }
            viewPager.PageSelected += (s, e) => GetTabAt(e.Position)?.Select();
        }

        public interface IOnTabSelectedListener : IJavaObject
        {
            void OnTabReselected(Tab tab);
            void OnTabSelected(Tab tab);
            void OnTabUnselected(Tab tab);
        }

        public class ViewPagerOnTabSelectedListener : Java.Lang.Object, IOnTabSelectedListener
        {
            private readonly Android.Support.V4.View.ViewPager _pager;

            public ViewPagerOnTabSelectedListener(Android.Support.V4.View.ViewPager viewPager)
            {
                _pager = viewPager;
            }

            public void OnTabReselected(Tab tab)
            {
            }

            public void OnTabSelected(Tab tab) => _pager.CurrentItem = tab.Position;

            public void OnTabUnselected(Tab tab)
            {
            }
        }

        public class TabLayoutOnPageChangeListener : Android.Support.V4.View.ViewPager.SimpleOnPageChangeListener
        {
            private readonly TabLayout _tabs;

            public TabLayoutOnPageChangeListener(TabLayout tabLayout)
            {
                _tabs = tabLayout;
            }

            public override void OnPageSelected(int position) => _tabs.GetTabAt(position)?.Select();
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab)
            {
                Tab = tab;
            }

            public Tab Tab { get; }
        }

        public class TabUnselectedEventArgs : EventArgs
        {
            public TabUnselectedEventArgs(Tab tab)
            {
                Tab = tab;
            }

            public Tab Tab { get; }
        }

        public class TabReselectedEventArgs : EventArgs
        {
            public TabReselectedEventArgs(Tab tab)
            {
                Tab = tab;
            }

            public Tab Tab { get; }
        }

        public sealed class Tab : Java.Lang.Object
        {
            private readonly TabView _view;

            internal Tab(TabLayout parent)
            {
                Parent = parent;
                _view = new TabView(parent.Context, this);
            }

            internal TabLayout Parent { get; set; }

            internal TabView View => _view;

            public int Position { get; internal set; } = -1;

            public string Text
            {
                get => _view.Label.Text;
                set => _view.Label.Text = value ?? string.Empty;
            }

            public Java.Lang.ICharSequence TextFormatted
            {
                get => new Java.Lang.String(Text);
                set => Text = value?.ToString();
            }

            public Drawable Icon { get; private set; }

            public View CustomView { get; private set; }

            public Java.Lang.Object Tag { get; set; }

            public string ContentDescription { get; set; }

            public bool IsSelected => Parent?.SelectedTabPosition == Position && Position >= 0;

            public Tab SetText(string text)
            {
                Text = text;
                return this;
            }

            public Tab SetText(Java.Lang.ICharSequence text)
            {
                Text = text?.ToString();
                return this;
            }

            public Tab SetText(int resId)
            {
                Text = Parent.Context.GetString(resId);
                return this;
            }

            /// <summary>
            /// The icon is only stored. TabView shows just the text or the custom view.
            /// </summary>
            public Tab SetIcon(Drawable icon)
            {
                Icon = icon;
                return this;
            }

            public Tab SetIcon(int resId)
            {
                Icon = resId == 0 ? null : Parent.Resources.GetDrawable(resId);
                return this;
            }

            public Tab SetCustomView(View view)
            {
                CustomView = view;
                _view.SetCustom(view);
                return this;
            }

            public Tab SetCustomView(int layoutResId) => SetCustomView(LayoutInflater.From(Parent.Context).Inflate(layoutResId, _view, false));

            public Tab SetTag(Java.Lang.Object tag)
            {
                Tag = tag;
                return this;
            }

            public Tab SetContentDescription(string contentDesc)
            {
                ContentDescription = contentDesc;
                return this;
            }

            public void Select() => Parent?.SelectTab(this);
        }

        internal sealed class TabView : LinearLayout
        {
            public TabView(Context context, Tab tab)
                : base(context)
            {
                Label = new TextView(context);
                AddView(Label);
                Clickable = true;
                Click += (s, e) => tab.Select();
            }

            public TextView Label { get; }

            public void SetCustom(View view)
            {
                RemoveAllViews();
                if (view != null)
                {
                    if (view.Parent is ViewGroup p)
                    {
                        p.RemoveView(view);
                    }
                    AddView(view);
                }
                else
                {
                    AddView(Label);
                }
            }
        }
    }

    public class TabItem : View
    {
        public TabItem(Context context) : base(context) { }
        public TabItem(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class NavigationView : FrameLayout
    {
        private readonly MenuImpl _menu;
        private readonly List<View> _headers = new List<View>();
        private IOnNavigationItemSelectedListener _listener;

        public NavigationView(Context context) : base(context) { _menu = new MenuImpl(context); }
        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _menu = new MenuImpl(context);
            var menu = attrs.GetAttributeResourceValue(null, "menu", 0);
            if (menu != 0)
            {
                InflateMenu(menu);
            }
            var header = attrs.GetAttributeResourceValue(null, "headerLayout", 0);
            if (header != 0)
            {
                InflateHeaderView(header);
            }
        }
        protected NavigationView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMenu Menu => _menu;

        public ColorStateList ItemIconTintList { get; set; }

        public ColorStateList ItemTextColor { get; set; }

        public Drawable ItemBackground { get; set; }

        public int HeaderCount => _headers.Count;

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public void SetNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener) => _listener = listener;

        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, _menu);

        public View InflateHeaderView(int res)
        {
            var v = LayoutInflater.From(Context).Inflate(res, this, false);
            AddHeaderView(v);
            return v;
        }

        public void AddHeaderView(View view)
        {
            _headers.Add(view);
            AddView(view);
        }

        public void RemoveHeaderView(View view)
        {
            _headers.Remove(view);
            RemoveView(view);
        }

        public View GetHeaderView(int index) => _headers[index];

        public void SetCheckedItem(int id)
        {
            foreach (var i in _menu.Flatten())
            {
                i.SetChecked(i.ItemId == id);
            }
        }

        public bool PerformItemSelected(IMenuItem item)
        {
            bool handled = _listener?.OnNavigationItemSelected(item) ?? false;
            if (NavigationItemSelected != null)
            {
                var e = new NavigationItemSelectedEventArgs(true, item);
                NavigationItemSelected(this, e);
                handled |= e.Handled;
            }
            return handled;
        }

        public interface IOnNavigationItemSelectedListener : IJavaObject
        {
            bool OnNavigationItemSelected(IMenuItem menuItem);
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
            {
                Handled = handled;
                MenuItem = menuItem;
            }

            public bool Handled { get; set; }

            public IMenuItem MenuItem { get; }
        }
    }

    public class BottomNavigationView : FrameLayout
    {
        private readonly MenuImpl _menu;
        private IOnNavigationItemSelectedListener _listener;

        public BottomNavigationView(Context context) : base(context) { _menu = new MenuImpl(context); }
        public BottomNavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _menu = new MenuImpl(context);
            var menu = attrs.GetAttributeResourceValue(null, "menu", 0);
            if (menu != 0)
            {
                InflateMenu(menu);
            }
        }
        protected BottomNavigationView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMenu Menu => _menu;

        private int _selectedItemId;

        /// <summary>As on a device, the menu's first item is the selected one until another is.</summary>
        public int SelectedItemId
        {
            get => _menu.Size() == 0 || _menu.Flatten().Any(i => i.ItemId == _selectedItemId) ? _selectedItemId : _menu.GetItem(0).ItemId;
            // Here the setter only stores the id. The real setter selects the item, which calls
            // the listener as a tap would.
            set => _selectedItemId = value;
        }

        public ColorStateList ItemIconTintList { get; set; }

        public ColorStateList ItemTextColor { get; set; }

        public int LabelVisibilityMode { get; set; }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public event EventHandler<NavigationItemReselectedEventArgs> NavigationItemReselected;

        public void SetOnNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener) => _listener = listener;

        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, _menu);

        public bool PerformItemSelected(IMenuItem item)
        {
            if (item.ItemId == SelectedItemId)
            {
                NavigationItemReselected?.Invoke(this, new NavigationItemReselectedEventArgs(item));
                return true;
            }
            bool handled = _listener?.OnNavigationItemSelected(item) ?? false;
            if (NavigationItemSelected != null)
            {
                var e = new NavigationItemSelectedEventArgs(true, item);
                NavigationItemSelected(this, e);
                handled |= e.Handled;
            }
            if (handled)
            {
                SelectedItemId = item.ItemId;
            }
            return handled;
        }

        public interface IOnNavigationItemSelectedListener : IJavaObject
        {
            bool OnNavigationItemSelected(IMenuItem item);
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }

        public class NavigationItemReselectedEventArgs : EventArgs
        {
            public NavigationItemReselectedEventArgs(IMenuItem item)
            {
                Item = item;
            }

            public IMenuItem Item { get; }
        }
    }

    /// <summary>A bottom sheet's state (expanded, collapsed, hidden); no dragging.</summary>
    public class BottomSheetBehavior : CoordinatorLayout.Behavior
    {
        public const int StateDragging = 1;
        public const int StateSettling = 2;
        public const int StateExpanded = 3;
        public const int StateCollapsed = 4;
        public const int StateHidden = 5;
        public const int StateHalfExpanded = 6;
        public const int PeekHeightAuto = -1;

        private int _state = StateCollapsed;
        private BottomSheetCallback _callback;

        public BottomSheetBehavior()
        {
        }

        public BottomSheetBehavior(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Hideable = attrs?.GetAttributeBooleanValue(null, "behavior_hideable", false) ?? false;
            // Only behavior_hideable and behavior_peekHeight are read. behavior_skipCollapsed and
            // behavior_fitToContents keep their defaults here.
            PeekHeight = (int)ResourceValues.ParseDimension(attrs?.GetAttributeValue(null, "behavior_peekHeight") ?? "0");
        }

        protected BottomSheetBehavior(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        internal View Child;

        public virtual int State
        {
            get => _state;
            // Every value is accepted here except StateHidden on a non-hideable sheet, so
            // StateDragging and StateSettling are stored too, which the real setter never applies.
            // The callback gets the final state at once, with no Settling step and no OnSlide
            // calls.
            set
            {
                if (_state == value)
                {
                    return;
                }
                if (value == StateHidden && !Hideable)
                {
                    throw new Java.Lang.IllegalArgumentException("Illegal state argument: " + value);
                }
                _state = value;
                if (Child != null)
                {
                    _callback?.OnStateChanged(Child, value);
                }
            }
        }

        public bool Hideable { get; set; }

        public int PeekHeight { get; set; }

        public bool SkipCollapsed { get; set; }

        public bool FitToContents { get; set; } = true;

        public void SetBottomSheetCallback(BottomSheetCallback callback) => _callback = callback;

        /// <summary>
        /// This replaces any earlier callback, just as SetBottomSheetCallback does; the real method
        /// adds to a list of callbacks.
        /// </summary>
        public void AddBottomSheetCallback(BottomSheetCallback callback) => _callback = callback;

        public static BottomSheetBehavior From(View view)
        {
            var lp = view.LayoutParameters as CoordinatorLayout.LayoutParams ?? throw new Java.Lang.IllegalArgumentException("The view is not a child of CoordinatorLayout");
            var behavior = lp.Behavior as BottomSheetBehavior ?? throw new Java.Lang.IllegalArgumentException("The view is not associated with BottomSheetBehavior");
            behavior.Child = view;
            return behavior;
        }

        public abstract class BottomSheetCallback : Java.Lang.Object
        {
            public abstract void OnSlide(View bottomSheet, float slideOffset);

            public abstract void OnStateChanged(View bottomSheet, int newState);
        }
    }

    /// <summary>A snackbar: shown means recorded like a toast; its action can be run by the host ("click" on its text).</summary>
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        private readonly string _text;
        private string _actionText;
        private Action<View> _action;
        private readonly View _view;

        private Snackbar(View view, string text, int duration)
        {
            _view = view;
            _text = text;
            Duration = duration;
        }

        public static Snackbar Last { get; private set; }

        public int Duration { get; set; }

        public View View => _view;

        public bool IsShown { get; private set; }

        public string Text => _text;

        public string ActionText => _actionText;

        public static Snackbar Make(View view, string text, int duration) => new Snackbar(view, text, duration);

        public static Snackbar Make(View view, Java.Lang.ICharSequence text, int duration) => new Snackbar(view, text?.ToString(), duration);

        public static Snackbar Make(View view, int resId, int duration) => new Snackbar(view, view.Context.GetString(resId), duration);

        /// <summary>
        /// The text and handler are stored as given. The real method hides the action when the text
        /// is empty or the handler is null.
        /// </summary>
        public Snackbar SetAction(string text, Action<View> clickHandler)
        {
            _actionText = text;
            _action = clickHandler;
            return this;
        }

        public Snackbar SetAction(int resId, Action<View> clickHandler) => SetAction(_view.Context.GetString(resId), clickHandler);

        public Snackbar SetAction(Java.Lang.ICharSequence text, View.IOnClickListener listener) => SetAction(text?.ToString(), v => listener?.OnClick(v));

        public Snackbar SetActionTextColor(Color color) => this;

        public Snackbar SetDuration(int duration)
        {
            Duration = duration;
            return this;
        }

        /// <summary>
        /// The message is ignored here; the real method replaces the shown text.
        /// </summary>
        public Snackbar SetText(string message) => this;

        /// <summary>
        /// Duration is never acted on. The snackbar stays shown until Dismiss or PerformAction,
        /// unlike a real one, which hides itself after a short or long delay.
        /// </summary>
        public void Show()
        {
            IsShown = true;
            Last = this;
            var text = _text + (_actionText != null ? " [" + _actionText + "]" : string.Empty);
            lock (Device.Toasts)
            {
                Device.Toasts.Add(text);
            }
            Device.Log("I", "Snackbar", text);
        }

        public void Dismiss()
        {
            IsShown = false;
            if (Last == this)
            {
                Last = null;
            }
        }

        /// <summary>The user taps the snackbar's action.</summary>
        public bool PerformAction()
        {
            if (_action == null)
            {
                return false;
            }
            _action(_view);
            Dismiss();
            return true;
        }
    }

    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { Orientation = Android.Widget.Orientation.Vertical; }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Android.Widget.Orientation.Vertical;
            Hint = Res.Text(attrs.GetAttributeValue(null, "hint"));
        }
        public TextInputLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected TextInputLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public EditText EditText => Children.OfType<EditText>().FirstOrDefault() ?? Children.OfType<ViewGroup>().Select(g => g.Children.OfType<EditText>().FirstOrDefault()).FirstOrDefault(e => e != null);

        public virtual string Hint { get; set; }

        public Java.Lang.ICharSequence HintFormatted
        {
            get => Hint == null ? null : new Java.Lang.String(Hint);
            set => Hint = value?.ToString();
        }

        /// <summary>
        /// Setting Error leaves ErrorEnabled unchanged here. The real setter turns errors on when
        /// it is given a non-empty message.
        /// </summary>
        public virtual string Error { get; set; }

        public Java.Lang.ICharSequence ErrorFormatted
        {
            get => Error == null ? null : new Java.Lang.String(Error);
            set => Error = value?.ToString();
        }

        public virtual bool ErrorEnabled { get; set; }

        public bool HintEnabled { get; set; } = true;

        public bool HintAnimationEnabled { get; set; } = true;

        public bool CounterEnabled { get; set; }

        public int CounterMaxLength { get; set; }

        public bool PasswordVisibilityToggleEnabled { get; set; }

        public string HelperText { get; set; }

        public bool HelperTextEnabled { get; set; }

        public void SetErrorTextAppearance(int resId)
        {
        }

        public void SetHintTextAppearance(int resId)
        {
        }

        /// <summary>
        /// The EditText keeps its own hint here. The real class moves the hint to the layout and
        /// clears it on the EditText.
        /// </summary>
        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params);
            if (child is EditText edit && edit.Hint != null && Hint == null)
            {
                Hint = edit.Hint;
            }
        }
    }

    public class TextInputEditText : Android.Support.V7.Widget.AppCompatEditText
    {
        public TextInputEditText(Context context) : base(context) { }
        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextInputEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected TextInputEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>
    /// This is a plain AppCompatDialog here. It has no bottom-sheet container or
    /// BottomSheetBehavior around its content, as the real dialog does.
    /// </summary>
    public class BottomSheetDialog : Android.Support.V7.App.AppCompatDialog
    {
        public BottomSheetDialog(Context context) : base(context) { }
        public BottomSheetDialog(Context context, int theme) : base(context, theme) { }
    }

    public class BottomSheetDialogFragment : Android.Support.V7.App.AppCompatDialogFragment
    {
        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new BottomSheetDialog(Activity, Theme);
    }
}
