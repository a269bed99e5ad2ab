// Stand-in for the Android host: Android.Text (char sequences with spans, watchers, filters, input types).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Runtime;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        MaskClass = 15,
        TextVariationNormal = 0,
        TextVariationUri = 16,
        TextVariationEmailAddress = 32,
        TextVariationEmailSubject = 48,
        TextVariationShortMessage = 64,
        TextVariationLongMessage = 80,
        TextVariationPersonName = 96,
        TextVariationPostalAddress = 112,
        TextVariationPassword = 128,
        TextVariationVisiblePassword = 144,
        TextVariationWebEditText = 160,
        TextVariationFilter = 176,
        TextVariationPhonetic = 192,
        TextVariationWebEmailAddress = 208,
        TextVariationWebPassword = 224,
        NumberVariationNormal = 0,
        NumberVariationPassword = 16,
        DatetimeVariationNormal = 0,
        DatetimeVariationDate = 16,
        DatetimeVariationTime = 32,
        MaskVariation = 4080,
        TextFlagCapCharacters = 4096,
        TextFlagCapWords = 8192,
        TextFlagCapSentences = 16384,
        TextFlagAutoCorrect = 32768,
        TextFlagAutoComplete = 65536,
        TextFlagMultiLine = 131072,
        TextFlagImeMultiLine = 262144,
        TextFlagNoSuggestions = 524288,
        NumberFlagSigned = 4096,
        NumberFlagDecimal = 8192,
        MaskFlags = 16773120,
    }

    [Flags]
    public enum SpanTypes
    {
        Composing = 256,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        Intermediate = 512,
        MarkMark = 17,
        MarkPoint = 18,
        PointMark = 33,
        PointPoint = 34,
        Paragraph = 51,
        PointMarkMask = 51,
        Priority = 16711680,
        PriorityShift = 16,
        User = -16777216,
        UserShift = 24,
    }

    [Flags]
    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
        ModeCompact = 63,
        SeparatorLineBreakParagraph = 1,
    }

    public interface ISpanned : ICharSequence
    {
        int GetSpanStart(Java.Lang.Object tag);
        int GetSpanEnd(Java.Lang.Object tag);
        SpanTypes GetSpanFlags(Java.Lang.Object tag);
        Java.Lang.Object[] GetSpans(int start, int end, Class type);
        int NextSpanTransition(int start, int limit, Class type);
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, [GeneratedEnum] SpanTypes flags);
        void RemoveSpan(Java.Lang.Object what);
    }

    public interface IEditable : ISpannable, IAppendable
    {
        IEditable Append(ICharSequence text);
        IEditable Append(string text);
        IEditable Append(char text);
        IEditable Insert(int where, ICharSequence text);
        IEditable Insert(int where, string text);
        IEditable Delete(int st, int en);
        IEditable Replace(int st, int en, ICharSequence text);
        IEditable Replace(int st, int en, string text);
        void Clear();
        void ClearSpans();
        IInputFilter[] GetFilters();
        void SetFilters(IInputFilter[] filters);
    }

    /// <summary>Text with spans: the shared body of SpannableString and SpannableStringBuilder.</summary>
    public abstract partial class SpannedBase : Java.Lang.Object, ISpannable
    {
        protected StringBuilder Chars = new StringBuilder();
        protected readonly List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> Spans = new List<(Java.Lang.Object, int, int, SpanTypes)>();

        public char CharAt(int index) => Chars[index];

        public int Length() => Chars.Length;

        public ICharSequence SubSequenceFormatted(int start, int end)
        {
            var s = new SpannableString(Chars.ToString(start, end - start));
            foreach (var sp in Spans.Where(sp => sp.Start < end && sp.End > start))
            {
                s.SetSpan(sp.What, Math.Max(0, sp.Start - start), Math.Min(end, sp.End) - start, sp.Flags);
            }
            return s;
        }

        public string SubSequence(int start, int end) => Chars.ToString(start, end - start);

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > Chars.Length || start > end)
            {
                throw new IndexOutOfBoundsException($"setSpan ({start} ... {end}) ends beyond length {Chars.Length}");
            }
            Spans.RemoveAll(s => ReferenceEquals(s.What, what));
            Spans.Add((what, start, end, flags));
        }

        public void RemoveSpan(Java.Lang.Object what) => Spans.RemoveAll(s => ReferenceEquals(s.What, what));

        public int GetSpanStart(Java.Lang.Object tag) => Spans.Where(s => ReferenceEquals(s.What, tag)).Select(s => s.Start).DefaultIfEmpty(-1).First();

        public int GetSpanEnd(Java.Lang.Object tag) => Spans.Where(s => ReferenceEquals(s.What, tag)).Select(s => s.End).DefaultIfEmpty(-1).First();

        public SpanTypes GetSpanFlags(Java.Lang.Object tag) => Spans.Where(s => ReferenceEquals(s.What, tag)).Select(s => s.Flags).DefaultIfEmpty((SpanTypes)0).First();

        public Java.Lang.Object[] GetSpans(int start, int end, Class type)
            => Spans.Where(s => s.Start <= end && s.End >= start && (type == null || type.Type.IsInstanceOfType(s.What))).Select(s => s.What).ToArray();

        public T[] GetSpans<T>(int start, int end) where T : Java.Lang.Object => Spans.Where(s => s.Start <= end && s.End >= start).Select(s => s.What).OfType<T>().ToArray();

        /// <summary>
        /// The type argument is never read and every span counts here, unlike Android, which looks
        /// only at spans of the given kind.
        /// </summary>
        public int NextSpanTransition(int start, int limit, Class type)
        {
            var next = limit;
            foreach (var s in Spans)
            {
                if (s.Start > start && s.Start < next)
                {
                    next = s.Start;
                }
                if (s.End > start && s.End < next)
                {
                    next = s.End;
                }
            }
            return next;
        }

        public IEnumerator<char> GetEnumerator() => Chars.ToString().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => Chars.ToString();
    }

    public class SpannableString : SpannedBase
    {
        public SpannableString(string source)
        {
            Chars.Append(source);
        }

        public SpannableString(ICharSequence source)
        {
            Chars.Append(source?.ToString());
            if (source is SpannedBase sb)
            {
                Spans.AddRange(sb.SpansCopy());
            }
        }

        public static SpannableString ValueOf(ICharSequence source) => source as SpannableString ?? new SpannableString(source);

        public static SpannableString ValueOf(string source) => new SpannableString(source);
    }

    public abstract partial class SpannedBase
    {
        internal List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> SpansCopy() => Spans.ToList();
    }

    public class SpannableStringBuilder : SpannedBase, IEditable
    {
        private IInputFilter[] _filters = new IInputFilter[0];

        public SpannableStringBuilder()
        {
        }

        public SpannableStringBuilder(string text)
        {
            Chars.Append(text);
        }

        public SpannableStringBuilder(ICharSequence text)
        {
            Chars.Append(text?.ToString());
            if (text is SpannedBase sb)
            {
                Spans.AddRange(sb.SpansCopy());
            }
        }

        /// <summary>Called before and after every change (the EditText that owns this text listens): start, before, count.</summary>
        internal Action<int, int, int> Changing;

        internal Action<int, int, int> Changed;

        public static SpannableStringBuilder ValueOf(ICharSequence source) => source as SpannableStringBuilder ?? new SpannableStringBuilder(source);

        public IEditable Append(ICharSequence text) => Replace(Chars.Length, Chars.Length, text);

        public IEditable Append(string text) => Replace(Chars.Length, Chars.Length, text);

        public IEditable Append(char text) => Replace(Chars.Length, Chars.Length, text.ToString());

        public SpannableStringBuilder Append(ICharSequence text, Java.Lang.Object what, SpanTypes flags)
        {
            var start = Chars.Length;
            Append(text);
            SetSpan(what, start, Chars.Length, flags);
            return this;
        }

        public SpannableStringBuilder Append(string text, Java.Lang.Object what, SpanTypes flags) => Append(new Java.Lang.String(text), what, flags);

        public IEditable Insert(int where, ICharSequence text) => Replace(where, where, text);

        public IEditable Insert(int where, string text) => Replace(where, where, text);

        public IEditable Delete(int st, int en) => Replace(st, en, string.Empty);

        public IEditable Replace(int st, int en, string text) => Replace(st, en, new Java.Lang.String(text ?? string.Empty));

        public IEditable Replace(int st, int en, ICharSequence text)
        {
            var source = text ?? new Java.Lang.String(string.Empty);
            foreach (var f in _filters)
            {
                var filtered = f.FilterFormatted(source, 0, source.Length(), this, st, en);
                if (filtered != null)
                {
                    source = filtered;
                }
            }
            var s = source.ToString();
            var before = en - st;
            // Only the Changing and Changed delegates hear of the edit; ITextWatcher objects set
            // as spans on this text get no calls here, unlike Android, which notifies them before,
            // during and after.
            Changing?.Invoke(st, before, s.Length);
            Chars.Remove(st, before);
            Chars.Insert(st, s);
            var delta = s.Length - before;
            // Span flags are not read here; Android uses their point and mark bits to decide
            // whether a span touching the edit grows or moves, and drops exclusive spans that
            // become empty.
            for (int i = 0; i < Spans.Count; i++)
            {
                var sp = Spans[i];
                if (sp.Start >= en)
                {
                    Spans[i] = (sp.What, sp.Start + delta, sp.End + delta, sp.Flags);
                }
                else if (sp.End >= st)
                {
                    Spans[i] = (sp.What, sp.Start, Math.Max(sp.Start, sp.End + delta), sp.Flags);
                }
            }
            if (source is SpannedBase sb)
            {
                foreach (var sp in sb.SpansCopy())
                {
                    Spans.Add((sp.What, sp.Start + st, sp.End + st, sp.Flags));
                }
            }
            Changed?.Invoke(st, before, s.Length);
            return this;
        }

        public void Clear() => Replace(0, Chars.Length, string.Empty);

        public void ClearSpans() => Spans.Clear();

        public IInputFilter[] GetFilters() => _filters;

        public void SetFilters(IInputFilter[] filters) => _filters = filters ?? new IInputFilter[0];
    }

    public interface ITextWatcher : INoCopySpan
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public interface INoCopySpan : IJavaObject
    {
    }

    public interface IInputFilter : IJavaObject
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        public int Max { get; }

        public virtual ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            var keep = Max - (dest.Length() - (dend - dstart));
            if (keep <= 0)
            {
                return new Java.Lang.String(string.Empty);
            }
            if (keep >= end - start)
            {
                return null;
            }
            // Android steps back one char when the cut would split a surrogate pair and keeps the
            // source's spans; here the string is cut as plain chars.
            return new Java.Lang.String(source.ToString().Substring(start, keep));
        }
    }

    public class InputFilterAllCaps : Java.Lang.Object, IInputFilter
    {
        /// <summary>
        /// Always returns a new plain upper-case string, even when nothing changes; Android returns
        /// null then and keeps the source's spans.
        /// </summary>
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
            => new Java.Lang.String(source.ToString().Substring(start, end - start).ToUpperInvariant());
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public IEnumerable<char> Text { get; }

        public int Start { get; }

        public int BeforeCount { get; }

        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; }
    }

    public static class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);

        public static bool IsEmpty(ICharSequence str) => str == null || str.Length() == 0;

        public static string Join(string delimiter, IEnumerable tokens) => string.Join(delimiter, tokens.Cast<object>());

        public static bool Equals(string a, string b) => a == b;

        public static string HtmlEncode(string s) => System.Net.WebUtility.HtmlEncode(s);

        /// <summary>
        /// Null gives false here, while Android throws.
        /// </summary>
        public static bool IsDigitsOnly(string str) => str != null && str.All(char.IsDigit);

        public static ICharSequence ConcatFormatted(params ICharSequence[] text)
        {
            var sb = new SpannableStringBuilder();
            foreach (var t in text)
            {
                sb.Append(t);
            }
            return sb;
        }

        /// <summary>
        /// The text comes back unchanged; Android shortens it with an ellipsis to fit avail.
        /// </summary>
        public static ICharSequence EllipsizeFormatted(ICharSequence text, TextPaint p, float avail, TruncateAt where) => text;

        public enum TruncateAt
        {
            Start,
            Middle,
            End,
            Marquee,
        }
    }

    public class TextPaint : Paint
    {
        public TextPaint()
        {
        }

        public TextPaint(PaintFlags flags)
            : base(flags)
        {
        }

        public TextPaint(Paint p)
            : base(p)
        {
        }

        public int BgColor { get; set; }

        public int LinkColor { get; set; }

        public int BaselineShift { get; set; }

        public float Density { get; set; } = 1f;

        public int[] DrawableState { get; set; }
    }

    public abstract class Layout : Java.Lang.Object
    {
        public enum Alignment
        {
            AlignNormal = 0,
            AlignOpposite = 1,
            AlignCenter = 2,
        }

        public abstract int LineCount { get; }

        /// <summary>
        /// These return 0 for any offset or line, unlike Android, which measures the laid-out text.
        /// </summary>
        public int GetLineForOffset(int offset) => 0;

        public int GetLineTop(int line) => 0;

        public int GetLineBottom(int line) => 0;

        public float GetPrimaryHorizontal(int offset) => 0;

        public int GetEllipsisCount(int line) => 0;
    }

    public class StaticLayout : Layout
    {
        private readonly string _text;

        public StaticLayout(ICharSequence source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
        {
            _text = source?.ToString() ?? string.Empty;
        }

        public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
        {
            _text = source ?? string.Empty;
        }

        /// <summary>
        /// Lines are counted only by '\n', with no wrapping to width; paint, spacing and padding
        /// are ignored, Height assumes 20 per line, and Draw paints nothing, unlike Android.
        /// </summary>
        public override int LineCount => _text.Split('\n').Length;

        public int Height => LineCount * 20;

        public void Draw(Canvas canvas)
        {
        }
    }

    /// <summary>HTML to text: tags dropped (b, i, u, font … become plain), br/p become new lines, entities decoded.</summary>
    public static class Html
    {
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

        /// <summary>
        /// The flags are not read and the result has no spans, unlike Android, which adds style
        /// spans and spaces paragraphs by mode.
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            var s = source ?? string.Empty;
            s = Regex.Replace(s, @"\s+", " ");
            s = Regex.Replace(s, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"</p\s*>|</div\s*>|</li\s*>|</h\d\s*>", "\n\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<li[^>]*>", "• ", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]+>", string.Empty);
            s = System.Net.WebUtility.HtmlDecode(s);
            return new SpannableString(s.Trim('\n', ' '));
        }

        /// <summary>
        /// The image getter and tag handler are never called, unlike Android.
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags, IImageGetter imageGetter, ITagHandler tagHandler) => FromHtml(source, flags);

        /// <summary>
        /// Spans are not written out as tags, unlike Android, which turns styles into markup.
        /// </summary>
        public static string ToHtml(ISpanned text) => "<p>" + System.Net.WebUtility.HtmlEncode(text?.ToString() ?? string.Empty).Replace("\n", "<br>") + "</p>";

        public static string EscapeHtml(ICharSequence text) => System.Net.WebUtility.HtmlEncode(text?.ToString() ?? string.Empty);

        public interface IImageGetter : IJavaObject
        {
        }

        public interface ITagHandler : IJavaObject
        {
        }
    }

    public interface IGetChars : ICharSequence
    {
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
        public virtual void UpdateDrawState(Android.Text.TextPaint tp)
        {
        }
    }

    public abstract class MetricAffectingSpan : CharacterStyle
    {
        public virtual void UpdateMeasureState(Android.Text.TextPaint textPaint)
        {
        }
    }

    public interface IUpdateAppearance : IJavaObject
    {
    }

    public interface IParcelableSpan : IJavaObject
    {
    }

    public class ForegroundColorSpan : CharacterStyle, IUpdateAppearance
    {
        public ForegroundColorSpan(Color color)
        {
            ForegroundColor = color;
        }

        public ForegroundColorSpan(int color)
            : this(new Color(color))
        {
        }

        public Color ForegroundColor { get; }
    }

    public class BackgroundColorSpan : CharacterStyle, IUpdateAppearance
    {
        public BackgroundColorSpan(Color color)
        {
            BackgroundColor = color;
        }

        public BackgroundColorSpan(int color)
            : this(new Color(color))
        {
        }

        public Color BackgroundColor { get; }
    }

    public class StyleSpan : MetricAffectingSpan
    {
        public StyleSpan(TypefaceStyle style)
        {
            Style = style;
        }

        public TypefaceStyle Style { get; }
    }

    public class UnderlineSpan : CharacterStyle
    {
    }

    public class StrikethroughSpan : CharacterStyle
    {
    }

    public class RelativeSizeSpan : MetricAffectingSpan
    {
        public RelativeSizeSpan(float proportion)
        {
            SizeChange = proportion;
        }

        public float SizeChange { get; }
    }

    public class AbsoluteSizeSpan : MetricAffectingSpan
    {
        public AbsoluteSizeSpan(int size)
        {
            Size = size;
        }

        public AbsoluteSizeSpan(int size, bool dip)
        {
            Size = size;
            Dip = dip;
        }

        public int Size { get; }

        public bool Dip { get; }
    }

    public class TypefaceSpan : MetricAffectingSpan
    {
        public TypefaceSpan(string family)
        {
            Family = family;
        }

        public string Family { get; }
    }

    public class TextAppearanceSpan : MetricAffectingSpan
    {
        public TextAppearanceSpan(Android.Content.Context context, int appearance)
        {
            Appearance = appearance;
            ReadAppearance(appearance);
        }

        public TextAppearanceSpan(Android.Content.Context context, int appearance, int colorList)
        {
            Appearance = appearance;
            ReadAppearance(appearance);
        }

        public TextAppearanceSpan(string family, TypefaceStyle style, int size, Android.Content.Res.ColorStateList color, Android.Content.Res.ColorStateList linkColor)
        {
            Family = family;
            TextStyle = style;
            TextSize = size;
            TextColor = color;
            LinkTextColor = linkColor;
        }

        private void ReadAppearance(int style)
        {
            var name = Android.Hosting.ResourceTable.NameOf(style, "style");
            if (name == null)
            {
                return;
            }
            Family = Android.Content.Res.Resources.Theme.StyleItem(name, "fontFamily") ?? Android.Content.Res.Resources.Theme.StyleItem(name, "typeface");
            var size = Android.Content.Res.Resources.Theme.StyleItem(name, "textSize");
            TextSize = size == null ? -1 : (int)Android.Hosting.ResourceValues.ParseDimension(size);
            var color = Android.Content.Res.Resources.Theme.StyleItem(name, "textColor");
            TextColor = color == null ? null : Android.Content.Res.ColorStateList.ValueOf(new Color(Android.Hosting.ResourceValues.ParseColor(color)));
            // Only the exact value "bold" gives Bold; "italic" or "bold|italic" give Normal here,
            // unlike Android.
            TextStyle = Android.Content.Res.Resources.Theme.StyleItem(name, "textStyle") == "bold" ? TypefaceStyle.Bold : TypefaceStyle.Normal;
        }

        public int Appearance { get; }

        public string Family { get; private set; }

        public TypefaceStyle TextStyle { get; private set; }

        public int TextSize { get; private set; } = -1;

        public Android.Content.Res.ColorStateList TextColor { get; private set; }

        public Android.Content.Res.ColorStateList LinkTextColor { get; private set; }
    }

    public class SuperscriptSpan : MetricAffectingSpan
    {
    }

    public class SubscriptSpan : MetricAffectingSpan
    {
    }

    public enum SpanAlign
    {
        Bottom = 0,
        Baseline = 1,
        Center = 2,
    }

    public abstract class ReplacementSpan : MetricAffectingSpan
    {
        public abstract int GetSize(Paint paint, Java.Lang.ICharSequence text, int start, int end, Paint.FontMetricsInt fm);

        public abstract void Draw(Canvas canvas, Java.Lang.ICharSequence text, int start, int end, float x, int top, int y, int bottom, Paint paint);
    }

    public abstract class DynamicDrawableSpan : ReplacementSpan
    {
        protected DynamicDrawableSpan()
        {
        }

        protected DynamicDrawableSpan(SpanAlign verticalAlignment)
        {
            VerticalAlignment = verticalAlignment;
        }

        public SpanAlign VerticalAlignment { get; }

        public abstract Android.Graphics.Drawables.Drawable Drawable { get; }

        /// <summary>
        /// The font metrics are never filled in and Draw paints nothing; Android sets the metrics
        /// from the drawable's height and draws it.
        /// </summary>
        public override int GetSize(Paint paint, Java.Lang.ICharSequence text, int start, int end, Paint.FontMetricsInt fm) => Drawable?.Bounds.Width() ?? 0;

        public override void Draw(Canvas canvas, Java.Lang.ICharSequence text, int start, int end, float x, int top, int y, int bottom, Paint paint)
        {
        }
    }

    public class ImageSpan : DynamicDrawableSpan
    {
        private readonly Android.Graphics.Drawables.Drawable _drawable;

        public ImageSpan(Android.Graphics.Drawables.Drawable drawable)
        {
            _drawable = drawable;
        }

        public ImageSpan(Android.Graphics.Drawables.Drawable drawable, SpanAlign verticalAlignment)
            : base(verticalAlignment)
        {
            _drawable = drawable;
        }

        public ImageSpan(Android.Content.Context context, int resourceId)
        {
            _drawable = context.Resources.GetDrawable(resourceId);
        }

        public ImageSpan(Android.Content.Context context, int resourceId, SpanAlign verticalAlignment)
            : base(verticalAlignment)
        {
            _drawable = context.Resources.GetDrawable(resourceId);
        }

        public ImageSpan(Android.Content.Context context, Bitmap bitmap)
        {
            _drawable = new Android.Graphics.Drawables.BitmapDrawable(context.Resources, bitmap);
        }

        public ImageSpan(Android.Content.Context context, Bitmap bitmap, SpanAlign verticalAlignment)
            : base(verticalAlignment)
        {
            _drawable = new Android.Graphics.Drawables.BitmapDrawable(context.Resources, bitmap);
        }

        public override Android.Graphics.Drawables.Drawable Drawable => _drawable;
    }

    public abstract class ClickableSpan : CharacterStyle, IUpdateAppearance
    {
        public abstract void OnClick(Android.Views.View widget);

        /// <summary>
        /// Empty here; Android applies the link color and an underline.
        /// </summary>
        public override void UpdateDrawState(Android.Text.TextPaint ds)
        {
        }
    }

    public class URLSpan : ClickableSpan
    {
        public URLSpan(string url)
        {
            URL = url;
        }

        public string URL { get; }

        public override void OnClick(Android.Views.View widget)
        {
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(URL));
            widget.Context.StartActivity(intent);
        }
    }

    public interface ILeadingMarginSpan : IJavaObject
    {
    }

    public interface IAlignmentSpan : IJavaObject
    {
        Android.Text.Layout.Alignment Alignment { get; }
    }

    public class AlignmentSpanStandard : Java.Lang.Object, IAlignmentSpan
    {
        public AlignmentSpanStandard(Android.Text.Layout.Alignment align)
        {
            Alignment = align;
        }

        public Android.Text.Layout.Alignment Alignment { get; }
    }

    public class LeadingMarginSpanStandard : Java.Lang.Object, ILeadingMarginSpan
    {
        /// <summary>
        /// The margins are discarded; Android keeps them and indents the paragraph.
        /// </summary>
        public LeadingMarginSpanStandard(int every)
        {
        }

        public LeadingMarginSpanStandard(int first, int rest)
        {
        }
    }
}

namespace Android.Graphics
{
    public partial class Paint
    {
        public class FontMetricsInt : Java.Lang.Object
        {
            public int Ascent { get; set; }
            public int Bottom { get; set; }
            public int Descent { get; set; }
            public int Leading { get; set; }
            public int Top { get; set; }
        }

        public class FontMetrics : Java.Lang.Object
        {
            public float Ascent { get; set; }
            public float Bottom { get; set; }
            public float Descent { get; set; }
            public float Leading { get; set; }
            public float Top { get; set; }
        }
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener : IJavaObject
    {
        Android.Text.InputTypes InputType { get; }
    }

    public interface IMovementMethod : IJavaObject
    {
    }

    public interface ITransformationMethod : IJavaObject
    {
        ICharSequence GetTransformationFormatted(ICharSequence source, Android.Views.View view);
    }

    public abstract class MetaKeyKeyListener : Java.Lang.Object
    {
    }

    public abstract class BaseKeyListener : MetaKeyKeyListener, IKeyListener
    {
        public abstract Android.Text.InputTypes InputType { get; }
    }

    /// <summary>Accepts only the characters GetAcceptedChars names (typing goes through FilterFormatted).</summary>
    public abstract class NumberKeyListener : BaseKeyListener, Android.Text.IInputFilter
    {
        protected NumberKeyListener()
        {
        }

        protected NumberKeyListener(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        protected abstract char[] GetAcceptedChars();

        public virtual ICharSequence FilterFormatted(ICharSequence source, int start, int end, Android.Text.ISpanned dest, int dstart, int dend)
        {
            var accepted = GetAcceptedChars();
            var s = source.ToString().Substring(start, end - start);
            var kept = new string(s.Where(c => Array.IndexOf(accepted, c) >= 0).ToArray());
            return kept.Length == s.Length ? null : new Java.Lang.String(kept);
        }

        protected static bool Ok(char[] accept, char c) => Array.IndexOf(accept, c) >= 0;
    }

    public class DigitsKeyListener : NumberKeyListener
    {
        private readonly char[] _accepted;
        private readonly Android.Text.InputTypes _inputType;

        public DigitsKeyListener()
            : this(false, false)
        {
        }

        public DigitsKeyListener(bool sign, bool @decimal)
        {
            // Signs and '.' are accepted anywhere and any number of times here; Android allows a
            // sign only at the start and one decimal point.
            var chars = "0123456789" + (sign ? "-+" : string.Empty) + (@decimal ? "." : string.Empty);
            _accepted = chars.ToCharArray();
            _inputType = Android.Text.InputTypes.ClassNumber | (sign ? Android.Text.InputTypes.NumberFlagSigned : 0) | (@decimal ? Android.Text.InputTypes.NumberFlagDecimal : 0);
        }

        private DigitsKeyListener(string accepted)
        {
            _accepted = accepted.ToCharArray();
            _inputType = Android.Text.InputTypes.ClassText;
        }

        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener(accepted);

        public static DigitsKeyListener GetInstance(bool sign, bool @decimal) => new DigitsKeyListener(sign, @decimal);

        /// <summary>
        /// Each read makes a new listener; Android hands out a shared instance.
        /// </summary>
        public static DigitsKeyListener Instance => new DigitsKeyListener();

        protected override char[] GetAcceptedChars() => _accepted;

        public override Android.Text.InputTypes InputType => _inputType;
    }

    public class TextKeyListener : BaseKeyListener
    {
        public override Android.Text.InputTypes InputType => Android.Text.InputTypes.ClassText;

        public static TextKeyListener Instance => new TextKeyListener();

        public enum Capitalize
        {
            None,
            Sentences,
            Words,
            Characters,
        }
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        /// <summary>
        /// This class has no touch handling of its own, unlike Android, where it finds the
        /// ClickableSpan under a tap and calls OnClick.
        /// </summary>
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new ScrollingMovementMethod();
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();

        /// <summary>
        /// Every char is masked at once; Android briefly shows the last typed char.
        /// </summary>
        public ICharSequence GetTransformationFormatted(ICharSequence source, Android.Views.View view) => new Java.Lang.String(new string('•', source?.Length() ?? 0));
    }

    public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();

        /// <summary>
        /// The source comes back unchanged; Android replaces each '\r' with a zero-width no-break
        /// space.
        /// </summary>
        public ICharSequence GetTransformationFormatted(ICharSequence source, Android.Views.View view) => source;
    }

    public class SingleLineTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static SingleLineTransformationMethod Instance { get; } = new SingleLineTransformationMethod();

        /// <summary>
        /// Android also replaces each '\r' with a zero-width no-break space; only '\n' is replaced
        /// here.
        /// </summary>
        public ICharSequence GetTransformationFormatted(ICharSequence source, Android.Views.View view) => new Java.Lang.String(source?.ToString().Replace('\n', ' '));
    }
}

namespace Android.Text.Util
{
    [Flags]
    public enum MatchOptions
    {
        WebUrls = 1,
        EmailAddresses = 2,
        PhoneNumbers = 4,
        MapAddresses = 8,
        All = 15,
    }

    public static class Linkify
    {
        public static bool AddLinks(Android.Widget.TextView text, MatchOptions mask)
        {
            // Only the mask is stored, no spans are added and the result is always true; Android
            // adds links and returns true only when one was found.
            text.AutoLinkMask = mask;
            return true;
        }

        /// <summary>
        /// No URLSpan is added and the result is always true, unlike Android.
        /// </summary>
        public static bool AddLinks(Android.Text.ISpannable text, MatchOptions mask) => true;
    }
}

namespace Android.Text.Format
{
    public static class DateFormat
    {
        /// <summary>
        /// Always true; Android reads the user's 24-hour setting.
        /// </summary>
        public static bool Is24HourFormat(Android.Content.Context context) => true;

        /// <summary>
        /// The pattern goes to .NET formatting with only "aa" mapped to "tt", so Android pattern
        /// letters that .NET reads differently give other output.
        /// </summary>
        public static string Format(string inFormat, long inTimeInMillis) => DateTimeOffset.FromUnixTimeMilliseconds(inTimeInMillis).LocalDateTime.ToString(inFormat.Replace("aa", "tt"));
    }
}
