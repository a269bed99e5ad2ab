// Stand-in for the Android host: AppCompat widgets (Android.Support.V7.Widget) — the framework widgets with their compat names.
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

namespace Android.Support.V7.Widget
{
    using View = Android.Views.View;

    [Register("android/support/v7/widget/AppCompatTextView")]
    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Setting this only stores the list; nothing here tints the background, unlike AppCompat,
        /// where setting the support background tint list recolors the view's background.
        /// </summary>
        public ColorStateList SupportBackgroundTintList { get; set; }
    }

    [Register("android/support/v7/widget/AppCompatEditText")]
    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context) { }
        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ColorStateList SupportBackgroundTintList { get; set; }
    }

    [Register("android/support/v7/widget/AppCompatAutoCompleteTextView")]
    public class AppCompatAutoCompleteTextView : AutoCompleteTextView
    {
        public AppCompatAutoCompleteTextView(Context context) : base(context) { }
        public AppCompatAutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AppCompatAutoCompleteTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/support/v7/widget/AppCompatButton")]
    public class AppCompatButton : Button
    {
        public AppCompatButton(Context context) : base(context) { }
        public AppCompatButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ColorStateList SupportBackgroundTintList { get; set; }
    }

    [Register("android/support/v7/widget/AppCompatCheckBox")]
    public class AppCompatCheckBox : CheckBox
    {
        public AppCompatCheckBox(Context context) : base(context) { }
        public AppCompatCheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatCheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatCheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ColorStateList SupportButtonTintList { get; set; }
    }

    [Register("android/support/v7/widget/AppCompatRadioButton")]
    public class AppCompatRadioButton : RadioButton
    {
        public AppCompatRadioButton(Context context) : base(context) { }
        public AppCompatRadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatRadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatRadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ColorStateList SupportButtonTintList { get; set; }
    }

    [Register("android/support/v7/widget/AppCompatToggleButton")]
    public class AppCompatToggleButton : ToggleButton
    {
        public AppCompatToggleButton(Context context) : base(context) { }
        public AppCompatToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AppCompatToggleButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/support/v7/widget/AppCompatCheckedTextView")]
    public class AppCompatCheckedTextView : CheckedTextView
    {
        public AppCompatCheckedTextView(Context context) : base(context) { }
        public AppCompatCheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AppCompatCheckedTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/support/v7/widget/AppCompatImageView")]
    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context) { }
        public AppCompatImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ColorStateList SupportImageTintList { get; set; }
    }

    [Register("android/support/v7/widget/AppCompatImageButton")]
    public class AppCompatImageButton : ImageButton
    {
        public AppCompatImageButton(Context context) : base(context) { }
        public AppCompatImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/support/v7/widget/AppCompatSeekBar")]
    public class AppCompatSeekBar : SeekBar
    {
        public AppCompatSeekBar(Context context) : base(context) { }
        public AppCompatSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AppCompatSeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/support/v7/widget/AppCompatSpinner")]
    public class AppCompatSpinner : Spinner
    {
        public AppCompatSpinner(Context context) : base(context) { }
        public AppCompatSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatSpinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public AppCompatSpinner(Context context, IAttributeSet attrs, int defStyleAttr, int mode) : base(context, attrs, defStyleAttr, mode) { }
        protected AppCompatSpinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ColorStateList SupportBackgroundTintList { get; set; }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SwitchCompat(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected SwitchCompat(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string TextOn { get; set; }

        public string TextOff { get; set; }

        public bool ShowText { get; set; }

        public bool SplitTrack { get; set; }

        public ColorStateList ThumbTintList { get; set; }

        public ColorStateList TrackTintList { get; set; }
    }

    public class LinearLayoutCompat : ViewGroup
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutCompat(Context context) : base(context) { }
        /// <summary>
        /// Only the orientation attribute is read, and only the literal "vertical" gives Vertical,
        /// so any other value, or none, gives Horizontal. Gravity and the other attributes
        /// AppCompat reads from the styled attributes are ignored.
        /// </summary>
        public LinearLayoutCompat(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = attrs.GetAttributeValue(null, "orientation") == "vertical" ? Vertical : Horizontal; }
        protected LinearLayoutCompat(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int Orientation { get; set; }

        public int Gravity { get; set; }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            /// <summary>
            /// Only layout_weight is read, defaulting to 0; layout_gravity is not read, so Gravity
            /// keeps its initial -1 even when the layout sets it, unlike AppCompat.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { Weight = attrs.GetAttributeFloatValue(null, "layout_weight", 0); }

            public float Weight { get; set; }

            public int Gravity { get; set; } = -1;
        }
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected CardView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Radius, elevations and the padding flags are only stored; nothing here draws rounded
        /// corners, a shadow or the card background, as CardView does.
        /// </summary>
        public float Radius { get; set; }

        public float CardElevation { get; set; }

        public float MaxCardElevation { get; set; }

        public bool UseCompatPadding { get; set; }

        public bool PreventCornerOverlap { get; set; }

        public ColorStateList CardBackgroundColor { get; private set; }

        public void SetCardBackgroundColor(Color color) => CardBackgroundColor = ColorStateList.ValueOf(color);

        public void SetCardBackgroundColor(int color) => CardBackgroundColor = ColorStateList.ValueOf(new Color(color));

        public void SetCardBackgroundColor(ColorStateList color) => CardBackgroundColor = color;

        /// <summary>
        /// Content padding is applied as the view's plain padding, whereas CardView keeps content
        /// padding separate and adds it to the space reserved for its shadow.
        /// </summary>
        public void SetContentPadding(int left, int top, int right, int bottom) => SetPadding(left, top, right, bottom);
    }

    /// <summary>The app bar: title, subtitle, navigation button (clicked by the host as "up") and menu.</summary>
    [Register("android/support/v7/widget/Toolbar")]
    public class Toolbar : ViewGroup
    {
        private IMenu _menu;

        public Toolbar(Context context) : base(context) { }
        /// <summary>
        /// Only the title and subtitle attributes are read from the layout; navigation icon, logo,
        /// insets and text appearance attributes are ignored, unlike the AppCompat Toolbar.
        /// </summary>
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { ApplyToolbarAttributes(attrs); }
        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { ApplyToolbarAttributes(attrs); }
        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        private void ApplyToolbarAttributes(IAttributeSet attrs)
        {
            Title = Res.Text(attrs.GetAttributeValue(null, "title"));
            Subtitle = Res.Text(attrs.GetAttributeValue(null, "subtitle"));
        }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public Java.Lang.ICharSequence TitleFormatted
        {
            get => Title == null ? null : new Java.Lang.String(Title);
            set => Title = value?.ToString();
        }

        public Java.Lang.ICharSequence SubtitleFormatted
        {
            get => Subtitle == null ? null : new Java.Lang.String(Subtitle);
            set => Subtitle = value?.ToString();
        }

        public void SetTitle(int resId) => Title = Context.GetString(resId);

        public void SetSubtitle(int resId) => Subtitle = Context.GetString(resId);

        /// <summary>
        /// This color setter and the two following methods have empty bodies, so title color and
        /// text appearance never change, whereas the AppCompat Toolbar applies them to its title
        /// views.
        /// </summary>
        public void SetTitleTextColor(Color color)
        {
        }

        public void SetSubtitleTextColor(Color color)
        {
        }

        public void SetTitleTextAppearance(Context context, int resId)
        {
        }

        public Drawable NavigationIcon { get; set; }

        public void SetNavigationIcon(int resId) => NavigationIcon = resId == 0 ? null : Resources.GetDrawable(resId);

        public void SetNavigationIcon(Drawable icon) => NavigationIcon = icon;

        public Drawable Logo { get; set; }

        public void SetLogo(int resId) => Logo = resId == 0 ? null : Resources.GetDrawable(resId);

        public Drawable OverflowIcon { get; set; }

        public int ContentInsetStartWithNavigation { get; set; }

        /// <summary>
        /// Both inset setters have empty bodies, so content insets are never changed, unlike the
        /// AppCompat Toolbar.
        /// </summary>
        public void SetContentInsetsAbsolute(int contentInsetLeft, int contentInsetRight)
        {
        }

        public void SetContentInsetsRelative(int contentInsetStart, int contentInsetEnd)
        {
        }

        public IMenu Menu => _menu ?? (_menu = new MenuImpl(Context));

        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, Menu);

        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        private View.IOnClickListener _navigationListener;

        private IOnMenuItemClickListener _menuListener;

        public void SetNavigationOnClickListener(View.IOnClickListener listener) => _navigationListener = listener;

        public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener) => _menuListener = listener;

        public bool HasNavigationClickHandlers => NavigationClick != null || _navigationListener != null;

        /// <summary>The user taps the navigation (up) button.</summary>
        public void PerformNavigationClick()
        {
            _navigationListener?.OnClick(this);
            NavigationClick?.Invoke(this, new NavigationClickEventArgs(this));
        }

        public bool PerformMenuItemClick(IMenuItem item)
        {
            bool handled = _menuListener?.OnMenuItemClick(item) ?? false;
            if (MenuItemClick != null)
            {
                var e = new MenuItemClickEventArgs(true, item);
                MenuItemClick(this, e);
                handled |= e.Handled;
            }
            return handled;
        }

        /// <summary>
        /// SetPopupTheme and DismissPopupMenus do nothing here; the AppCompat Toolbar stores the
        /// popup theme and closes open menus.
        /// </summary>
        public void SetPopupTheme(int resId)
        {
        }

        public void DismissPopupMenus()
        {
        }

        /// <summary>
        /// Both overflow methods always return true without showing or hiding anything, whereas the
        /// AppCompat Toolbar returns whether the overflow menu was actually shown or hidden.
        /// </summary>
        public bool ShowOverflowMenu() => true;

        public bool HideOverflowMenu() => true;

        public interface IOnMenuItemClickListener : IJavaObject
        {
            bool OnMenuItemClick(IMenuItem item);
        }

        public class NavigationClickEventArgs : EventArgs
        {
            public NavigationClickEventArgs(View view)
            {
                View = view;
            }

            public View View { get; }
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

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }

            public int Gravity { get; set; }
        }
    }

    /// <summary>The support search view: a query field; typing into it (host "type") changes the query.</summary>
    public class SearchView : LinearLayoutCompat, ICollapsibleActionView
    {
        private IOnQueryTextListener _listener;
        private readonly SearchAutoComplete _text;

        public SearchView(Context context)
            : base(context)
        {
            _text = new SearchAutoComplete(context, this) { Id = ResourceTable.GetOrAddId("search_src_text") };
            AddView(_text);
        }

        public SearchView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _text = new SearchAutoComplete(context, this) { Id = ResourceTable.GetOrAddId("search_src_text") };
            AddView(_text);
        }

        protected SearchView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public string Query => _text?.Text ?? string.Empty;

        public Java.Lang.ICharSequence QueryFormatted => new Java.Lang.String(Query);

        public string QueryHint
        {
            get => _text.Hint;
            set => _text.Hint = value;
        }

        public Java.Lang.ICharSequence QueryHintFormatted
        {
            get => QueryHint == null ? null : new Java.Lang.String(QueryHint);
            set => QueryHint = value?.ToString();
        }

        public bool Iconified { get; set; } = true;

        public bool IconifiedByDefault { get; set; } = true;

        public bool SubmitButtonEnabled { get; set; }

        public bool QueryRefinementEnabled { get; set; }

        public int MaxWidth { get; set; }

        public int ImeOptions { get; set; }

        public int InputType { get; set; }

        public void SetIconifiedByDefault(bool iconified) => IconifiedByDefault = iconified;

        /// <summary>
        /// The searchable argument is ignored, unlike SearchView, which configures hint, input type
        /// and voice search from it.
        /// </summary>
        public void SetSearchableInfo(Java.Lang.Object searchable)
        {
        }

        /// <summary>
        /// Here submit raises the submit callbacks even for an empty query, whereas SearchView only
        /// submits a non-empty query.
        /// </summary>
        public void SetQuery(string query, bool submit)
        {
            _text.Text = query ?? string.Empty;
            if (submit)
            {
                Submit();
            }
        }

        public void SetQuery(Java.Lang.ICharSequence query, bool submit) => SetQuery(query?.ToString(), submit);

        internal void OnTextChanged(string text)
        {
            var handled = _listener?.OnQueryTextChange(text) ?? false;
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(handled, text));
        }

        public void Submit()
        {
            var handled = _listener?.OnQueryTextSubmit(Query) ?? false;
            QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(handled, Query));
        }

        public void SetOnQueryTextListener(IOnQueryTextListener listener) => _listener = listener;

        public void SetOnCloseListener(IOnCloseListener listener) => _closeListener = listener;

        private IOnCloseListener _closeListener;

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        public event EventHandler<CloseEventArgs> Close;

        /// <summary>
        /// Nothing in this stub ever raises this event, whereas SearchView raises it when the query
        /// field gains or loses focus.
        /// </summary>
        public event EventHandler QueryTextFocusChange;

        public void OnActionViewCollapsed()
        {
            SetQuery(string.Empty, false);
            Iconified = true;
            _closeListener?.OnClose();
            Close?.Invoke(this, new CloseEventArgs(false));
        }

        public void OnActionViewExpanded() => Iconified = false;

        public override bool RequestFocus(FocusSearchDirection direction, Rect previouslyFocusedRect) => _text.RequestFocus(direction, previouslyFocusedRect);

        public override void ClearFocus() => _text.ClearFocus();

        public override bool HasFocus => _text.IsFocused;

        public interface IOnQueryTextListener : IJavaObject
        {
            bool OnQueryTextChange(string newText);
            bool OnQueryTextSubmit(string query);
        }

        public interface IOnCloseListener : IJavaObject
        {
            bool OnClose();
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

        public class CloseEventArgs : EventArgs
        {
            public CloseEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class SearchAutoComplete : AppCompatAutoCompleteTextView
        {
            private readonly SearchView _owner;

            internal SearchAutoComplete(Context context, SearchView owner)
                : base(context)
            {
                _owner = owner;
            }

            public SearchAutoComplete(Context context)
                : base(context)
            {
            }

            public SearchAutoComplete(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
            }

            protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
            {
                base.OnTextChanged(text, start, lengthBefore, lengthAfter);
                _owner?.OnTextChanged(text?.ToString() ?? string.Empty);
            }

            /// <summary>
            /// Every editor action, whatever its code, submits the query through the owner.
            /// </summary>
            public override void OnEditorAction(Android.Views.InputMethods.ImeAction actionCode)
            {
                base.OnEditorAction(actionCode);
                _owner?.Submit();
            }
        }
    }

    public class PopupMenu : Android.Widget.PopupMenu
    {
        public PopupMenu(Context context, View anchor) : base(context, anchor) { }
        public PopupMenu(Context context, View anchor, GravityFlags gravity) : base(context, anchor, gravity) { }
    }

    public class ListPopupWindow : Android.Widget.ListPopupWindow
    {
        public ListPopupWindow(Context context) : base(context) { }
    }

    public class GridLayout : ViewGroup
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public const int Undefined = int.MinValue;

        public GridLayout(Context context) : base(context) { }
        /// <summary>
        /// Only columnCount and rowCount are read, defaulting to 0; orientation, useDefaultMargins
        /// and alignmentMode from the layout are ignored, unlike GridLayout.
        /// </summary>
        public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            ColumnCount = attrs.GetAttributeIntValue(null, "columnCount", 0);
            RowCount = attrs.GetAttributeIntValue(null, "rowCount", 0);
        }
        protected GridLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ColumnCount { get; set; }

        public int RowCount { get; set; }

        public int Orientation { get; set; }

        public bool UseDefaultMargins { get; set; }

        public int AlignmentMode { get; set; }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams();

        public static Spec InvokeSpec(int start) => new Spec(start, 1, 0);

        public static Spec InvokeSpec(int start, int size) => new Spec(start, size, 0);

        public static Spec InvokeSpec(int start, float weight) => new Spec(start, 1, weight);

        public static Spec InvokeSpec(int start, int size, float weight) => new Spec(start, size, weight);

        /// <summary>
        /// The alignment argument is ignored here and in the next overload, so these specs match
        /// the ones without alignment, unlike GridLayout, whose specs keep the alignment.
        /// </summary>
        public static Spec InvokeSpec(int start, Alignment alignment) => new Spec(start, 1, 0);

        public static Spec InvokeSpec(int start, int size, Alignment alignment) => new Spec(start, size, 0);

        public static readonly Alignment Fill = new Alignment();
        public static readonly Alignment Center = new Alignment();
        public static readonly Alignment Start = new Alignment();
        public static readonly Alignment End = new Alignment();
        public static readonly Alignment Top = new Alignment();
        public static readonly Alignment Bottom = new Alignment();
        public static readonly Alignment Left = new Alignment();
        public static readonly Alignment Right = new Alignment();

        public class Spec : Java.Lang.Object
        {
            internal Spec(int start, int size, float weight)
            {
                Start = start;
                Size = size;
                Weight = weight;
            }

            public int Start { get; }

            public int Size { get; }

            public float Weight { get; }
        }

        public class Alignment : Java.Lang.Object
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams() : base(WrapContent, WrapContent) { }
            public LayoutParams(Spec rowSpec, Spec columnSpec) : base(WrapContent, WrapContent)
            {
                RowSpec = rowSpec;
                ColumnSpec = columnSpec;
            }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }

            public Spec RowSpec { get; set; }

            public Spec ColumnSpec { get; set; }

            /// <summary>
            /// The body is empty, so gravity never changes the row or column alignment, unlike
            /// GridLayout, which applies it to both specs.
            /// </summary>
            public void SetGravity(GravityFlags gravity)
            {
            }
        }
    }

    /// <summary>Reads a styleable's attributes for a view (layout attributes, then style, then theme).</summary>
    public class TintTypedArray : Java.Lang.Object
    {
        private readonly TypedArray _array;
        private readonly Context _context;

        private TintTypedArray(Context context, TypedArray array)
        {
            _context = context;
            _array = array;
        }

        public static TintTypedArray ObtainStyledAttributes(Context context, IAttributeSet set, int[] attrs) => new TintTypedArray(context, context.ObtainStyledAttributes(set, attrs));

        public static TintTypedArray ObtainStyledAttributes(Context context, IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
            => new TintTypedArray(context, context.ObtainStyledAttributes(set, attrs, defStyleAttr, defStyleRes));

        public static TintTypedArray ObtainStyledAttributes(Context context, int resid, int[] attrs) => new TintTypedArray(context, context.ObtainStyledAttributes(resid, attrs));

        public TypedArray WrappedTypeArray => _array;

        public bool HasValue(int index) => _array.HasValue(index);

        public int Length() => _array.Length();

        public string GetString(int index) => _array.GetString(index);

        public Java.Lang.ICharSequence GetText(int index) => _array.GetText(index);

        public bool GetBoolean(int index, bool defValue) => _array.GetBoolean(index, defValue);

        public int GetInt(int index, int defValue) => _array.GetInt(index, defValue);

        public int GetInteger(int index, int defValue) => _array.GetInteger(index, defValue);

        public float GetFloat(int index, float defValue) => _array.GetFloat(index, defValue);

        public int GetColor(int index, int defValue) => _array.GetColor(index, defValue).ToArgb();

        public ColorStateList GetColorStateList(int index) => _array.GetColorStateList(index);

        public float GetDimension(int index, float defValue) => _array.GetDimension(index, defValue);

        public int GetDimensionPixelSize(int index, int defValue) => _array.GetDimensionPixelSize(index, defValue);

        public int GetDimensionPixelOffset(int index, int defValue) => _array.GetDimensionPixelOffset(index, defValue);

        public int GetLayoutDimension(int index, int defValue) => _array.GetLayoutDimension(index, defValue);

        public int GetResourceId(int index, int defValue) => _array.GetResourceId(index, defValue);

        public Drawable GetDrawable(int index) => _array.GetDrawable(index);

        /// <summary>
        /// This always delegates to GetDrawable, whereas AppCompat's version returns null when the
        /// resource is not a drawable its drawable manager knows.
        /// </summary>
        public Drawable GetDrawableIfKnown(int index) => _array.GetDrawable(index);

        public Java.Lang.ICharSequence[] GetTextArray(int index) => _array.GetTextArray(index);

        public void Recycle() => _array.Recycle();
    }

    public interface IThemedSpinnerAdapter : ISpinnerAdapter
    {
        Resources.Theme DropDownViewTheme { get; set; }
    }

    public sealed class ThemedSpinnerAdapterHelper : Java.Lang.Object
    {
        private readonly Context _context;

        public ThemedSpinnerAdapterHelper(Context context)
        {
            _context = context;
        }

        public Resources.Theme DropDownViewTheme { get; set; }

        /// <summary>
        /// DropDownViewTheme is ignored here: the inflater always uses the helper's own context,
        /// whereas AppCompat returns an inflater themed with the drop-down theme once one is set.
        /// </summary>
        public LayoutInflater DropDownViewInflater => LayoutInflater.From(_context);
    }

    public class ButtonBarLayout : LinearLayout
    {
        public ButtonBarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ActionMenuView : LinearLayoutCompat
    {
        public ActionMenuView(Context context) : base(context) { }
        public ActionMenuView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ViewStubCompat : View
    {
        public ViewStubCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ContentFrameLayout : FrameLayout
    {
        public ContentFrameLayout(Context context) : base(context) { }
        public ContentFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FitWindowsLinearLayout : LinearLayout
    {
        public FitWindowsLinearLayout(Context context) : base(context) { }
        public FitWindowsLinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
