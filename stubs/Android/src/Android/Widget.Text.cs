// Stand-in for the Android host: Android.Widget text views, buttons and compound buttons.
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
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
    [Register("android/widget/TextView")]
    public class TextView : View
    {
        private ICharSequence _text = new Java.Lang.String(string.Empty);
        private readonly List<ITextWatcher> _watchers = new List<ITextWatcher>();
        private IInputFilter[] _filters = new IInputFilter[0];
        private IOnEditorActionListener _editorActionListener;

        public TextView(Context context)
            : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            var text = attrs.GetAttributeValue(null, "text");
            if (text != null)
            {
                _text = new Java.Lang.String(Res.Text(text));
            }
            var hint = attrs.GetAttributeValue(null, "hint");
            if (hint != null)
            {
                Hint = Res.Text(hint);
            }
            var color = Res.Color(attrs.GetAttributeValue(null, "textColor"));
            if (color.HasValue)
            {
                CurrentTextColor = color.Value;
            }
            var size = attrs.GetAttributeValue(null, "textSize");
            if (size != null)
            {
                TextSize = Res.Dimension(size);
            }
            InputType = ParseInputType(attrs.GetAttributeValue(null, "inputType")) ?? InputType;
            var maxLength = attrs.GetAttributeIntValue(null, "maxLength", -1);
            if (maxLength >= 0)
            {
                _filters = new IInputFilter[] { new InputFilterLengthFilter(maxLength) };
            }
            var lines = attrs.GetAttributeIntValue(null, "lines", -1);
            if (lines > 0)
            {
                MaxLines = lines;
            }
            MaxLines = attrs.GetAttributeIntValue(null, "maxLines", MaxLines);
            if (attrs.GetAttributeBooleanValue(null, "singleLine", false))
            {
                MaxLines = 1;
            }
            var ime = attrs.GetAttributeValue(null, "imeOptions");
            if (ime != null)
            {
                ImeOptions = ParseImeOptions(ime);
            }
            var digits = attrs.GetAttributeValue(null, "digits");
            if (digits != null)
            {
                KeyListener = DigitsKeyListener.GetInstance(digits);
            }
            if (attrs.GetAttributeBooleanValue(null, "textAllCaps", false))
            {
                AllCaps = true;
            }
        }

        internal static InputTypes? ParseInputType(string value)
        {
            if (value == null)
            {
                return null;
            }
            InputTypes t = 0;
            foreach (var part in value.Split('|'))
            {
                switch (part.Trim())
                {
                    case "none": break;
                    case "text": t |= InputTypes.ClassText; break;
                    case "textMultiLine": t |= InputTypes.ClassText | InputTypes.TextFlagMultiLine; break;
                    case "textPassword": t |= InputTypes.ClassText | InputTypes.TextVariationPassword; break;
                    case "textVisiblePassword": t |= InputTypes.ClassText | InputTypes.TextVariationVisiblePassword; break;
                    case "textEmailAddress": t |= InputTypes.ClassText | InputTypes.TextVariationEmailAddress; break;
                    case "textUri": t |= InputTypes.ClassText | InputTypes.TextVariationUri; break;
                    case "textCapCharacters": t |= InputTypes.ClassText | InputTypes.TextFlagCapCharacters; break;
                    case "textCapWords": t |= InputTypes.ClassText | InputTypes.TextFlagCapWords; break;
                    case "textCapSentences": t |= InputTypes.ClassText | InputTypes.TextFlagCapSentences; break;
                    case "textNoSuggestions": t |= InputTypes.ClassText | InputTypes.TextFlagNoSuggestions; break;
                    case "number": t |= InputTypes.ClassNumber; break;
                    case "numberDecimal": t |= InputTypes.ClassNumber | InputTypes.NumberFlagDecimal; break;
                    case "numberSigned": t |= InputTypes.ClassNumber | InputTypes.NumberFlagSigned; break;
                    case "numberPassword": t |= InputTypes.ClassNumber | InputTypes.NumberVariationPassword; break;
                    case "phone": t |= InputTypes.ClassPhone; break;
                    case "date": t |= InputTypes.ClassDatetime | InputTypes.DatetimeVariationDate; break;
                    case "time": t |= InputTypes.ClassDatetime | InputTypes.DatetimeVariationTime; break;
                    case "datetime": t |= InputTypes.ClassDatetime; break;
                    default: t |= InputTypes.ClassText; break;
                }
            }
            return t;
        }

        private static ImeAction ParseImeOptions(string value)
        {
            ImeAction a = 0;
            foreach (var part in value.Split('|'))
            {
                switch (part.Trim())
                {
                    case "actionNone": a |= ImeAction.None; break;
                    case "actionGo": a |= ImeAction.Go; break;
                    case "actionSearch": a |= ImeAction.Search; break;
                    case "actionSend": a |= ImeAction.Send; break;
                    case "actionNext": a |= ImeAction.Next; break;
                    case "actionDone": a |= ImeAction.Done; break;
                    case "actionPrevious": a |= ImeAction.Previous; break;
                    case "flagNoExtractUi": a |= ImeAction.ImeFlagNoExtractUi; break;
                    case "flagNoFullscreen": a |= ImeAction.ImeFlagNoFullscreen; break;
                }
            }
            return a;
        }

        // ----- text

        public virtual string Text
        {
            get => _text?.ToString() ?? string.Empty;
            set => SetText(new Java.Lang.String(value ?? string.Empty), BufferType.Normal);
        }

        public ICharSequence TextFormatted
        {
            get => _text;
            set => SetText(value, BufferType.Normal);
        }

        public void SetText(string text) => SetText(new Java.Lang.String(text ?? string.Empty), BufferType.Normal);

        public void SetText(ICharSequence text) => SetText(text, BufferType.Normal);

        public void SetText(int resid) => SetText(Context.Resources.GetText(resid), BufferType.Normal);

        public void SetText(string text, BufferType type) => SetText(new Java.Lang.String(text ?? string.Empty), type);

        public void SetText(int resid, BufferType type) => SetText(Context.Resources.GetText(resid), type);

        public void SetText(char[] text, int start, int len) => SetText(new string(text, start, len));

        public virtual void SetText(ICharSequence text, BufferType type)
        {
            text = text ?? new Java.Lang.String(string.Empty);
            var old = _text;
            var oldLength = old?.Length() ?? 0;
            foreach (var w in _watchers.ToList())
            {
                w.BeforeTextChanged(old, 0, oldLength, text.Length());
            }
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old?.ToString() ?? string.Empty, 0, oldLength, text.Length()));
            _text = StoreText(ApplyFilters(text, oldLength), type);
            OnTextChanged(_text, 0, oldLength, _text.Length());
            foreach (var w in _watchers.ToList())
            {
                w.OnTextChanged(_text, 0, oldLength, _text.Length());
            }
            TextChanged?.Invoke(this, new TextChangedEventArgs(_text.ToString(), 0, oldLength, _text.Length()));
            var editable = EditableText;
            foreach (var w in _watchers.ToList())
            {
                w.AfterTextChanged(editable);
            }
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
            RequestLayout();
        }

        private ICharSequence ApplyFilters(ICharSequence text, int oldLength)
        {
            // Unlike Android, where setText runs the filters of any TextView, this stub applies
            // the filters (including a maxLength from the layout) only to an EditText; any other
            // TextView keeps the text unfiltered.
            if (!(this is EditText))
            {
                return text;
            }
            var empty = new SpannableStringBuilder();
            foreach (var f in _filters)
            {
                var filtered = f.FilterFormatted(text, 0, text.Length(), empty, 0, 0);
                if (filtered != null)
                {
                    text = filtered;
                }
            }
            return text;
        }

        /// <summary>How the text is kept: an editable builder for edit texts, the sequence itself otherwise.</summary>
        internal virtual ICharSequence StoreText(ICharSequence text, BufferType type)
            => type == BufferType.Editable ? Watch(new SpannableStringBuilder(text)) : type == BufferType.Spannable && !(text is ISpannable) ? new SpannableString(text) : text;

        /// <summary>Edits made through EditableText (typing, Append, Insert …) tell the watchers, as on a device.</summary>
        internal SpannableStringBuilder Watch(SpannableStringBuilder editable)
        {
            editable.SetFilters(_filters);
            editable.Changing = (start, before, count) =>
            {
                foreach (var w in _watchers.ToList())
                {
                    w.BeforeTextChanged(editable, start, before, count);
                }
                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(editable.ToString(), start, before, count));
            };
            editable.Changed = (start, before, count) =>
            {
                OnTextChanged(editable, start, before, count);
                foreach (var w in _watchers.ToList())
                {
                    w.OnTextChanged(editable, start, before, count);
                }
                TextChanged?.Invoke(this, new TextChangedEventArgs(editable.ToString(), start, before, count));
                foreach (var w in _watchers.ToList())
                {
                    w.AfterTextChanged(editable);
                }
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
                RequestLayout();
            };
            return editable;
        }

        /// <summary>What the user would read (password fields masked).</summary>
        public string DisplayedText
        {
            get
            {
                var t = TransformationMethod?.GetTransformationFormatted(_text, this)?.ToString() ?? Text;
                var variation = InputType & InputTypes.MaskVariation;
                if (TransformationMethod == null && ((InputType & InputTypes.MaskClass) == InputTypes.ClassText && (variation == InputTypes.TextVariationPassword || variation == InputTypes.TextVariationWebPassword)
                    || (InputType & InputTypes.MaskClass) == InputTypes.ClassNumber && variation == InputTypes.NumberVariationPassword))
                {
                    t = new string('•', t.Length);
                }
                return AllCaps ? t.ToUpper() : t;
            }
        }

        protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
        }

        public IEditable EditableText => _text as IEditable;

        public int Length() => _text?.Length() ?? 0;

        public void Append(string text) => Append(new Java.Lang.String(text));

        public void Append(ICharSequence text)
        {
            if (_text is IEditable e)
            {
                e.Append(text);
            }
            else
            {
                // Android first turns the text into an editable buffer and then appends to it.
                // Here a non-editable text is replaced through SetText with a plain string, so it
                // stays non-editable and loses its spans.
                SetText(Text + text);
            }
        }

        public string Hint { get; set; }

        public ICharSequence HintFormatted
        {
            get => Hint == null ? null : new Java.Lang.String(Hint);
            set => Hint = value?.ToString();
        }

        public void SetHint(int resid) => Hint = Context.GetString(resid);

        public virtual InputTypes InputType { get; set; } = InputTypes.Null;

        public void SetRawInputType(InputTypes type) => InputType = type;

        public IKeyListener KeyListener { get; set; }

        public IMovementMethod MovementMethod { get; set; }

        public ITransformationMethod TransformationMethod { get; set; }

        public ImeAction ImeOptions { get; set; }

        public string ImeActionLabel { get; private set; }

        public int ImeActionId { get; private set; }

        public void SetImeActionLabel(ICharSequence label, ImeAction actionId)
        {
            ImeActionLabel = label?.ToString();
            ImeActionId = (int)actionId;
        }

        public Android.Text.Util.MatchOptions AutoLinkMask { get; set; }

        public bool LinksClickable { get; set; } = true;

        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;

        public Typeface Typeface { get; set; }

        public TypefaceStyle TypefaceStyle { get; private set; }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = tf;
            TypefaceStyle = style;
        }

        public void SetTypeface(Typeface tf) => Typeface = tf;

        public float TextSize { get; set; } = 14f;

        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics);

        public float TextScaleX { get; set; } = 1f;

        public Color CurrentTextColor { get; private set; } = Color.Black;

        /// <summary>
        /// Android returns the ColorStateList that was set. This stub always builds a single-colour
        /// list from CurrentTextColor, so state-dependent colours are lost.
        /// </summary>
        public ColorStateList TextColors => ColorStateList.ValueOf(CurrentTextColor);

        public ColorStateList HintTextColors { get; private set; }

        public Color CurrentHintTextColor => new Color(HintTextColors?.DefaultColor ?? unchecked((int)0xFF808080));

        public void SetTextColor(Color color) => CurrentTextColor = color;

        /// <summary>
        /// Only the list's default colour is kept here. A null list gives colour 0 in this stub,
        /// unlike Android, which throws a NullPointerException.
        /// </summary>
        public void SetTextColor(ColorStateList colors) => CurrentTextColor = new Color(colors?.DefaultColor ?? 0);

        public void SetHintTextColor(Color color) => HintTextColors = ColorStateList.ValueOf(color);

        public void SetHintTextColor(ColorStateList colors) => HintTextColors = colors;

        /// <summary>
        /// Android stores this colour for link text; this stub ignores it.
        /// </summary>
        public void SetLinkTextColor(Color color)
        {
        }

        /// <summary>
        /// Android stores this colour for the selection highlight; this stub ignores it.
        /// </summary>
        public void SetHighlightColor(Color color)
        {
        }

        /// <summary>
        /// Android applies the text appearance style's size, colour and typeface; this stub changes
        /// nothing, so those properties keep their values.
        /// </summary>
        public void SetTextAppearance(Context context, int resId)
        {
        }

        /// <summary>
        /// Does nothing in this stub, unlike Android, which applies the style.
        /// </summary>
        public void SetTextAppearance(int resId)
        {
        }

        public void SetTextIsSelectable(bool selectable) => TextIsSelectable = selectable;

        public bool TextIsSelectable { get; set; }

        public PaintFlags PaintFlags { get; set; }

        public TextPaint Paint { get; } = new TextPaint();

        public float LineSpacingExtra { get; private set; }

        public float LineSpacingMultiplier { get; private set; } = 1f;

        public void SetLineSpacing(float add, float mult)
        {
            LineSpacingExtra = add;
            LineSpacingMultiplier = mult;
        }

        public int MaxLines { get; set; } = int.MaxValue;

        public int MinLines { get; set; }

        public void SetLines(int lines)
        {
            MaxLines = lines;
            MinLines = lines;
        }

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        public void SetMinLines(int minLines) => MinLines = minLines;

        /// <summary>
        /// Android counts the lines of the laid-out text, wrapped lines included, and gives 0
        /// before layout. Here only newline-separated segments are counted, with at least 1.
        /// </summary>
        public int LineCount => Math.Max(1, Text.Split('\n').Length);

        /// <summary>
        /// Android derives this from the font metrics and the line spacing. This stub uses 1.2
        /// times TextSize, so a size of 20 gives 24.
        /// </summary>
        public int LineHeight => (int)(TextSize * 1.2f);

        public Layout Layout => new StaticLayout(_text, Paint, Width, Layout.Alignment.AlignNormal, 1, 0, false);

        public void SetSingleLine() => MaxLines = 1;

        public void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;

        /// <summary>
        /// This method does nothing in this stub, and neither do SetEms, SetMaxWidth, SetMinWidth,
        /// SetMaxHeight, SetHorizontallyScrolling and SetShadowLayer below. In Android each of them
        /// changes how the text is measured or drawn.
        /// </summary>
        public void SetMaxEms(int maxems)
        {
        }

        public void SetEms(int ems)
        {
        }

        public void SetMaxWidth(int maxpixels)
        {
        }

        /// <summary>
        /// Android's setWidth fixes the TextView's minimum and maximum width and leaves the layout
        /// params alone. This stub writes the width into LayoutParameters instead, creating them
        /// when none are set; SetHeight does the same for the height.
        /// </summary>
        public void SetWidth(int pixels)
        {
            var lp = LayoutParameters ?? new ViewGroup.LayoutParams(pixels, ViewGroup.LayoutParams.WrapContent);
            lp.Width = pixels;
            LayoutParameters = lp;
        }

        public void SetHeight(int pixels)
        {
            var lp = LayoutParameters ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, pixels);
            lp.Height = pixels;
            LayoutParameters = lp;
        }

        public void SetMinWidth(int minpixels)
        {
        }

        public void SetMaxHeight(int maxpixels)
        {
        }

        public void SetHorizontallyScrolling(bool whether)
        {
        }

        public void SetCursorVisible(bool visible) => IsCursorVisible = visible;

        public bool IsCursorVisible { get; private set; } = true;

        public TextUtils.TruncateAt Ellipsize { get; set; }

        public void SetEllipsize(TextUtils.TruncateAt where) => Ellipsize = where;

        public bool AllCaps { get; set; }

        public void SetAllCaps(bool allCaps) => AllCaps = allCaps;

        public void SetShadowLayer(float radius, float dx, float dy, Color color)
        {
        }

        public bool SelectAllOnFocus { get; private set; }

        public void SetSelectAllOnFocus(bool selectAllOnFocus) => SelectAllOnFocus = selectAllOnFocus;

        public int SelectionStart { get; internal set; }

        public int SelectionEnd { get; internal set; }

        public bool HasSelection => SelectionStart != SelectionEnd;

        public bool FreezesText { get; set; }

        public IInputFilter[] GetFilters() => _filters;

        public void SetFilters(IInputFilter[] filters)
        {
            _filters = filters ?? new IInputFilter[0];
            EditableText?.SetFilters(_filters);
        }

        public string Error { get; private set; }

        public ICharSequence ErrorFormatted
        {
            get => Error == null ? null : new Java.Lang.String(Error);
            set => Error = value?.ToString();
        }

        public void SetError(string error) => Error = error;

        public void SetError(ICharSequence error) => Error = error?.ToString();

        /// <summary>
        /// The icon is ignored here; Android shows it next to the error.
        /// </summary>
        public void SetError(string error, Drawable icon) => Error = error;

        public int CompoundDrawablePadding { get; set; }

        public Drawable[] GetCompoundDrawables() => _compound.ToArray();

        public Drawable[] GetCompoundDrawablesRelative() => _compound.ToArray();

        private Drawable[] _compound = new Drawable[4];

        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) => _compound = new[] { left, top, right, bottom };

        /// <summary>
        /// Android sets each drawable's bounds to its intrinsic size before storing it. This stub
        /// only stores the drawables, and the int overload below does the same after loading them.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) => _compound = new[] { left, top, right, bottom };

        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
            => _compound = new[] { left, top, right, bottom }.Select(id => id == 0 ? null : Resources.GetDrawable(id)).ToArray();

        /// <summary>
        /// This stub puts start and end into the left and right slots whatever the layout
        /// direction, and both getters return the same array. Android resolves them against
        /// right-to-left layouts.
        /// </summary>
        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom) => _compound = new[] { start, top, end, bottom };

        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(int start, int top, int end, int bottom) => SetCompoundDrawablesWithIntrinsicBounds(start, top, end, bottom);

        public void SetCompoundDrawablesRelative(Drawable start, Drawable top, Drawable end, Drawable bottom) => _compound = new[] { start, top, end, bottom };

        public void AddTextChangedListener(ITextWatcher watcher) => _watchers.Add(watcher);

        public void RemoveTextChangedListener(ITextWatcher watcher) => _watchers.Remove(watcher);

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetOnEditorActionListener(IOnEditorActionListener l) => _editorActionListener = l;

        /// <summary>The keyboard's action key (Done, Next, Search …) on this view.</summary>
        public virtual void OnEditorAction(ImeAction actionCode)
        {
            bool handled = false;
            if (_editorActionListener != null)
            {
                handled = _editorActionListener.OnEditorAction(this, actionCode, null);
            }
            if (!handled && EditorAction != null)
            {
                var e = new EditorActionEventArgs(true, actionCode, null);
                EditorAction(this, e);
                handled = e.Handled;
            }
            if (!handled && (actionCode & ImeAction.ImeMaskAction) == ImeAction.Next)
            {
                FocusSearch(FocusSearchDirection.Forward)?.RequestFocus();
            }
        }

        public override bool OnCheckIsTextEditor() => this is EditText;

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }

        public interface IOnEditorActionListener : IJavaObject
        {
            bool OnEditorAction(TextView v, [GeneratedEnum] ImeAction actionId, KeyEvent e);
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }

            public ImeAction ActionId { get; }

            public KeyEvent Event { get; }
        }

        public class SavedState : BaseSavedState
        {
            public SavedState(IParcelable superState)
                : base(superState)
            {
            }
        }
    }

    [Register("android/widget/EditText")]
    public class EditText : TextView
    {
        public EditText(Context context)
            : base(context)
        {
            Init();
        }

        public EditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init();
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init();
        }

        protected EditText(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Init();
        }

        private void Init()
        {
            Focusable = true;
            FocusableInTouchMode = true;
            Clickable = true;
            if (InputType == InputTypes.Null)
            {
                InputType = InputTypes.ClassText;
            }
            if (!(TextFormatted is IEditable))
            {
                base.SetText(TextFormatted, BufferType.Editable);
            }
        }

        internal override ICharSequence StoreText(ICharSequence text, BufferType type) => Watch(new SpannableStringBuilder(text));

        public override void SetText(ICharSequence text, BufferType type) => base.SetText(text, BufferType.Editable);

        public void SetSelection(int index)
        {
            CheckIndex(index);
            SelectionStart = SelectionEnd = index;
        }

        public void SetSelection(int start, int stop)
        {
            CheckIndex(start);
            CheckIndex(stop);
            SelectionStart = start;
            SelectionEnd = stop;
        }

        private void CheckIndex(int index)
        {
            if (index < 0 || index > Length())
            {
                throw new IndexOutOfBoundsException($"setSpan ({index} ... {index}) ends beyond length {Length()}");
            }
        }

        public void SelectAll()
        {
            SelectionStart = 0;
            SelectionEnd = Length();
        }

        public void ExtendSelection(int index) => SelectionEnd = index;

        /// <summary>
        /// Typing, as the keyboard does it: the selection (all of the text when it selects all on
        /// focus, else nothing) is replaced, each character goes through the key listener and the
        /// filters.
        /// </summary>
        public void TypeText(string text, bool replaceAll)
        {
            if (!Enabled)
            {
                throw new Java.Lang.IllegalStateException($"{this} is disabled");
            }
            RequestFocus();
            if (replaceAll)
            {
                SetText(string.Empty);
            }
            foreach (var ch in text)
            {
                var current = (SpannableStringBuilder)TextFormatted;
                var at = current.Length();
                var source = (ICharSequence)new Java.Lang.String(ch.ToString());
                if (KeyListener is IInputFilter keyFilter)
                {
                    source = keyFilter.FilterFormatted(source, 0, 1, current, at, at) ?? source;
                }
                if (source.Length() == 0)
                {
                    continue;
                }
                // the editable's own filters (the view's) apply in Replace
                current.Replace(at, at, source);
                SelectionStart = SelectionEnd = Length();
            }
            SetSelection(Length());
        }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context)
            : base(context)
        {
        }

        public AutoCompleteTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected AutoCompleteTextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public IListAdapter Adapter { get; set; }

        public int Threshold { get; set; } = 2;

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public void SetAdapter(IListAdapter adapter) => Adapter = adapter;

        /// <summary>
        /// Shows nothing in this stub, and DismissDropDown does nothing either. The adapter is only
        /// stored and never filtered against the typed text.
        /// </summary>
        public void ShowDropDown()
        {
        }

        public void DismissDropDown()
        {
        }
    }

    public class MultiAutoCompleteTextView : AutoCompleteTextView
    {
        public MultiAutoCompleteTextView(Context context)
            : base(context)
        {
        }

        public MultiAutoCompleteTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    [Register("android/widget/Button")]
    public class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
            Clickable = true;
            Focusable = true;
        }

        public Button(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Clickable = true;
            Focusable = true;
        }

        public Button(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Clickable = true;
            Focusable = true;
        }

        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Clickable = true;
            Focusable = true;
        }

        protected Button(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public interface ICheckable : IJavaObject
    {
        bool Checked { get; set; }
        void Toggle();
    }

    public abstract class CompoundButton : Button, ICheckable
    {
        private bool _checked;
        private bool _broadcasting;
        private IOnCheckedChangeListener _listener;

        protected CompoundButton(Context context)
            : base(context)
        {
        }

        protected CompoundButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            _checked = attrs.GetAttributeBooleanValue(null, "checked", false);
        }

        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                {
                    return;
                }
                _checked = value;
                RefreshDrawableState();
                if (_broadcasting)
                {
                    return;
                }
                _broadcasting = true;
                try
                {
                    _listener?.OnCheckedChanged(this, value);
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                    OnCheckedChangedInternal(value);
                }
                finally
                {
                    _broadcasting = false;
                }
            }
        }

        internal virtual void OnCheckedChangedInternal(bool isChecked)
        {
        }

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public Drawable ButtonDrawable { get; private set; }

        public ColorStateList ButtonTintList { get; set; }

        public void SetButtonDrawable(Drawable drawable) => ButtonDrawable = drawable;

        public void SetButtonDrawable(int resId) => ButtonDrawable = resId == 0 ? null : Resources.GetDrawable(resId);

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public interface IOnCheckedChangeListener : IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    [Register("android/widget/CheckBox")]
    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context)
            : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context)
            : base(context)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override void Toggle()
        {
            if (!Checked)
            {
                Checked = true;
            }
        }

        internal override void OnCheckedChangedInternal(bool isChecked) => (Parent as RadioGroup)?.OnChildChecked(this, isChecked);
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context)
            : base(context)
        {
        }

        public ToggleButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ToggleButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected ToggleButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            TextOn = Res.Text(attrs.GetAttributeValue(null, "textOn")) ?? TextOn;
            TextOff = Res.Text(attrs.GetAttributeValue(null, "textOff")) ?? TextOff;
        }

        public string TextOn { get; set; } = "ON";

        public string TextOff { get; set; } = "OFF";

        public ICharSequence TextOnFormatted
        {
            get => new Java.Lang.String(TextOn);
            set => TextOn = value?.ToString();
        }

        public ICharSequence TextOffFormatted
        {
            get => new Java.Lang.String(TextOff);
            set => TextOff = value?.ToString();
        }

        /// <summary>
        /// Android's ToggleButton replaces its text with TextOn or TextOff whenever the checked
        /// state changes. Here those labels show only while no text has been set.
        /// </summary>
        public override string Text
        {
            get => string.IsNullOrEmpty(base.Text) ? (Checked ? TextOn : TextOff) : base.Text;
            set => base.Text = value;
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context)
            : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected Switch(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public string TextOn { get; set; }

        public string TextOff { get; set; }
    }

    public class CheckedTextView : TextView, ICheckable
    {
        public CheckedTextView(Context context)
            : base(context)
        {
        }

        public CheckedTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected CheckedTextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// A plain flag in this stub: unlike Android, setting it does not refresh the drawable
        /// state or the check mark.
        /// </summary>
        public bool Checked { get; set; }

        public void Toggle() => Checked = !Checked;

        /// <summary>
        /// Both SetCheckMarkDrawable overloads do nothing in this stub; Android draws the given
        /// check mark.
        /// </summary>
        public void SetCheckMarkDrawable(int resId)
        {
        }

        public void SetCheckMarkDrawable(Drawable d)
        {
        }
    }

    public class RadioGroup : LinearLayout
    {
        private bool _protect;
        private IOnCheckedChangeListener _listener;

        public RadioGroup(Context context)
            : base(context)
        {
        }

        public RadioGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            CheckedRadioButtonId = attrs.GetAttributeResourceValue(null, "checkedButton", -1);
        }

        protected RadioGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int CheckedRadioButtonId { get; private set; } = -1;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params);
            if (child is RadioButton rb && rb.Checked)
            {
                OnChildChecked(rb, true);
            }
        }

        /// <summary>
        /// Android unchecks the current button, records the id and tells the listeners even when no
        /// RadioButton has that id. This stub does nothing in that case and changes the selection
        /// only through a found button or through -1.
        /// </summary>
        public void Check(int id)
        {
            if (id != -1 && FindViewById(id) is RadioButton rb)
            {
                rb.Checked = true;
            }
            else if (id == -1)
            {
                ClearCheck();
            }
        }

        public void ClearCheck()
        {
            _protect = true;
            foreach (var rb in Children.OfType<RadioButton>())
            {
                rb.Checked = false;
            }
            _protect = false;
            SetChecked(-1);
        }

        internal void OnChildChecked(RadioButton button, bool isChecked)
        {
            if (_protect || !isChecked)
            {
                return;
            }
            _protect = true;
            foreach (var rb in Children.OfType<RadioButton>().Where(r => r != button))
            {
                rb.Checked = false;
            }
            _protect = false;
            SetChecked(button.Id);
        }

        private void SetChecked(int id)
        {
            if (CheckedRadioButtonId == id)
            {
                return;
            }
            CheckedRadioButtonId = id;
            _listener?.OnCheckedChanged(this, id);
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(this, id));
        }

        public interface IOnCheckedChangeListener : IJavaObject
        {
            void OnCheckedChanged(RadioGroup group, int checkedId);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(RadioGroup group, int checkedId)
            {
                Group = group;
                CheckedId = checkedId;
            }

            public RadioGroup Group { get; }

            public int CheckedId { get; }
        }
    }
}
