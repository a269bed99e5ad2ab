/*
 * Shared Android UI helpers. They read theme colors and dimension sizes from the app's resources
 * through Application.Context and cache them in static state, so later reads skip the resource
 * lookup. They also convert framework color and size types, wrap calls whose form depends on the
 * running API level, and find or create fragments. The span builders read the color properties for
 * their highlight and label colors, so building text is often what first fills the color cache.
 * Application.Context must be usable before any property or builder here is called.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.Transitions;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.View;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using ImageHelper = Fenrovo.CompactFramework.Media.ImageHelper;
using DisposeHelper = Fenrovo.CompactFramework.Utils.DisposeHelper;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

using SkiaSharp;

using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Utils.Extensions;

using Math = System.Math;
using Font = Android.Graphics.Typeface;
using Resource = Fenrovo.CompactFramework.UI.Resource;
using String = Java.Lang.String;
using SColor = System.Drawing.Color;
using UColor = Android.Graphics.Color;

namespace Fenrovo.CompactFramework.UI
{
    public static class UIHelper
    {
        /// <summary>
        /// Color cache keyed by resource name, filled lazily by GetColor. Entries are added on
        /// first request and read back on later ones; no code here removes them.
        /// </summary>
        public static readonly Dictionary<string, UColor> _colors = new Dictionary<string, UColor>();

        /// <summary>
        /// Each color property below is a thin name lookup through GetColor, so the first read of a
        /// name resolves it from resources and later reads hit the cache.
        /// </summary>
        public static UColor PrimaryColor { get { return GetColor("primary_color"); } }
        public static UColor PrimaryColorLight { get { return GetColor("primary_color_light"); } }
        public static UColor PrimaryColorDark { get { return GetColor("primary_color_dark"); } }

        public static UColor SecondaryColor { get { return GetColor("secondary_color"); } }
        public static UColor SecondaryColorLight { get { return GetColor("secondary_color_light"); } }
        public static UColor SecondaryColorDark { get { return GetColor("secondary_color_dark"); } }

        public static UColor TernaryColor { get { return GetColor("ternary_color"); } }
        public static UColor TernaryColorLight { get { return GetColor("ternary_color_light"); } }
        public static UColor TernaryColorDark { get { return GetColor("ternary_color_dark"); } }

        public static UColor TextColor { get { return GetColor("text_color"); } }
        public static UColor TextColorInverted { get { return GetColor("text_color_inverted"); } }
        public static UColor TextColorDisabled { get { return GetColor("text_color_disabled"); } }

        public static UColor HighlightColor { get { return GetColor("highlight_color"); } }
        public static UColor HintColor { get { return GetColor("hint_color"); } }
        public static UColor DividerColor { get { return GetColor("divider_color"); } }
        public static UColor WarningColor { get { return GetColor("warning_color"); } }
        public static UColor InactiveColor { get { return GetColor("inactive_color"); } }
        public static UColor WindowBackground { get { return GetColor("window_background"); } }

        /// <summary>
        /// Returns the cached color when present; otherwise it resolves the name to a color
        /// resource id, reads the themed value through ContextCompat, and stores it under the same
        /// name before returning it.
        /// </summary>
        private static UColor GetColor(string colorName)
        {
            if (_colors.ContainsKey(colorName))
                return _colors[colorName];

            UColor color = new UColor(ContextCompat.GetColor(Application.Context, ResourceHelper.GetColorID(colorName, Application.Context)));
            _colors.Add(colorName, color);
            return color;
        }

        /// <summary>
        /// Selection takes priority over activity: selected=true and active=false still gives
        /// PrimaryColor, and only unselected items fall back to TextColor or InactiveColor.
        /// </summary>
        public static UColor GetTextColor(bool selected, bool active)
        {
            if (selected) return PrimaryColor;
            return active ? TextColor : InactiveColor;
        }

        /// <summary>
        /// Copies only R, G and B; the three-component Android Color constructor produces a fully
        /// opaque color, so any alpha in the source is dropped.
        /// </summary>
        public static UColor GetNativeColor(this UXColor uxColor)
        {
            return new UColor(uxColor.R, uxColor.G, uxColor.B);
        }

        /// <summary>
        /// Same as the UXColor overload: SkiaSharp alpha is ignored and the result is opaque.
        /// </summary>
        public static UColor GetNativeColor(SKColor skColor)
        {
            return new UColor(skColor.Red, skColor.Green, skColor.Blue);
        }

        /// <summary>
        /// FromArgb with three arguments gives alpha 255, so this also yields an opaque
        /// System.Drawing color.
        /// </summary>
        public static SColor GetColor(UXColor uxColor)
        {
            return SColor.FromArgb(uxColor.R, uxColor.G, uxColor.B);
        }

        /// <summary>
        /// Created on first access and then kept, so every caller receives the same Drawable
        /// instance, a card background in TernaryColor.
        /// </summary>
        private static Android.Graphics.Drawables.Drawable _selectionHighlightBackground;
        public static Android.Graphics.Drawables.Drawable SelectionHighlightBackground
        {
            get { return _selectionHighlightBackground ?? (_selectionHighlightBackground = ImageHelper.CreateCardBackground(Application.Context, UColor.White, TernaryColor, 4, 0)); }
        }

        /// <summary>
        /// Same lazy, single-instance pattern as the highlight background, but tinted with
        /// WarningColor.
        /// </summary>
        private static Android.Graphics.Drawables.Drawable _selectionWarningBackground;
        public static Android.Graphics.Drawables.Drawable SelectionWarningBackground
        {
            get { return _selectionWarningBackground ?? (_selectionWarningBackground = ImageHelper.CreateCardBackground(Application.Context, UColor.White, WarningColor, 4, 0)); }
        }

        /// <summary>
        /// Each dimension property below caches the pixel size of its dimension resource in a
        /// nullable field, so the resource is read only on the first call.
        /// </summary>
        private static int? _paddingDefault;
        public static int PaddingDefault
        {
            get
            {
                if (_paddingDefault == null) _paddingDefault = Application.Context.Resources.GetDimensionPixelSize(Resource.Dimension.padding_default);
                return _paddingDefault.GetValueOrDefault(4);
            }
        }

        private static int? _spacingDefault;
        public static int SpacingDefault
        {
            get
            {
                if (_spacingDefault == null) _spacingDefault = Application.Context.Resources.GetDimensionPixelSize(Resource.Dimension.spacing_default);
                return _spacingDefault.GetValueOrDefault(8);
            }
        }

        private static int? _marginDefault;
        public static int MarginDefault
        {
            get
            {
                if (_marginDefault == null) _marginDefault = Application.Context.Resources.GetDimensionPixelSize(Resource.Dimension.margin_default);
                return _marginDefault.GetValueOrDefault(16);
            }
        }

        private static int? _detailViewHorizontalMargin;
        public static int DetailViewHorizontalMargin
        {
            get
            {
                if (_detailViewHorizontalMargin == null) _detailViewHorizontalMargin = Application.Context.Resources.GetDimensionPixelSize(Resource.Dimension.detailview_horizontal_margin);
                return _detailViewHorizontalMargin.GetValueOrDefault(0);
            }
        }

        private static int? _listRowMargin;
        public static int ListRowMargin
        {
            get
            {
                if (_listRowMargin == null) _listRowMargin = Application.Context.Resources.GetDimensionPixelSize(Resource.Dimension.list_row_margin);
                return _listRowMargin.GetValueOrDefault(16);
            }
        }

        private static int? _listRowIconSize;
        public static int ListRowIconSize
        {
            get
            {
                if (_listRowIconSize == null) _listRowIconSize = Application.Context.Resources.GetDimensionPixelSize(Resource.Dimension.list_row_icon_size);
                return _listRowIconSize.GetValueOrDefault(40);
            }
        }

        private static int? _listRowIconDividerMargin;
        public static int ListRowIconDividerMargin
        {
            get
            {
                if (_listRowIconDividerMargin == null) _listRowIconDividerMargin = Application.Context.Resources.GetDimensionPixelSize(Resource.Dimension.list_row_icon_divider_margin);
                return _listRowIconDividerMargin.GetValueOrDefault(72);
            }
        }

        /// <summary>
        /// An empty UXSize maps to Size.Empty (0 x 0) instead of copying its fields.
        /// </summary>
        public static Size GetSize(UXSize uxSize)
        {
            return uxSize.IsEmpty ? Size.Empty : new Size(uxSize.Width, uxSize.Height);
        }

        public static SizeF GetSizeF(UXSizeF uxSize)
        {
            // Size.Empty is converted to SizeF so both branches of the conditional have the same
            // type.
            return uxSize.IsEmpty ? (SizeF)Size.Empty : new SizeF(uxSize.Width, uxSize.Height);
        }

        /// <summary>
        /// Looks up the framework's own "status_bar_height" dimension by name. GetIdentifier
        /// returns 0 when it is not found, and the method then returns 0 instead of throwing.
        /// </summary>
        public static int GetStatusBarHeight(Context context)
        {
            int result = 0;

            int resourceId = context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                result = context.Resources.GetDimensionPixelSize(resourceId);
            }

            return result;
        }

        /// <summary>
        /// Status bar coloring exists from API 21 onward; on older versions this method does
        /// nothing.
        /// </summary>
        public static void SetStatusBarColor(Window window)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                // The window must be flagged to draw the system bar backgrounds itself, otherwise
                // the status bar color set below is not shown.
                window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

                // finally, change the color
                window.SetStatusBarColor(PrimaryColorDark);
            }
        }

        /// <summary>
        /// Works as an extension and tolerates a null view through the null-conditional read.
        /// Bitmap drawables get their bitmap released as well as the drawable cleared.
        /// </summary>
        public static void ClearImageView(this ImageView imageView)
        {
            Android.Graphics.Drawables.Drawable drawable = imageView?.Drawable;
            if (drawable != null)
            {
                var drawableBitmap = drawable as Android.Graphics.Drawables.BitmapDrawable;
                if (drawableBitmap != null)
                {
                    // The view is detached from the bitmap before the bitmap is handed to
                    // ImageHelper.DestroyBitmap, so the view no longer refers to it while it is
                    // torn down.
                    imageView.SetImageBitmap(null);
                    var bitmap = drawableBitmap.Bitmap;
                    ImageHelper.DestroyBitmap(ref bitmap);
                }

                // Runs for every drawable type, so non-bitmap drawables are also detached and
                // their managed wrapper disposed.
                imageView.SetImageDrawable(null);
                drawable.Dispose();
            }
        }

        /// <summary>
        /// Takes the view by ref so that DisposeHelper.DisposeAndNullify can act on the caller's
        /// own variable after the image is cleared.
        /// </summary>
        public static void DestroyImageView(ref ImageView imageView)
        {
            if (imageView == null) return;

            ClearImageView(imageView);

            DisposeHelper.DisposeAndNullify(ref imageView);
        }

        /// <summary>
        /// From API 23 the single-rule getter is used. Older versions index the full rules array
        /// with the verb's numeric value, because LayoutRules values match the framework's rule
        /// constants.
        /// </summary>
        public static int GetRule(Android.Widget.RelativeLayout.LayoutParams layoutParams, LayoutRules verb)
        {
#pragma warning disable 618 // Type or member is obsolete. Forward compatibility
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23) return layoutParams.GetRule(verb);
            return layoutParams.GetRules()[(int)verb];
#pragma warning restore 618 // Type or member is obsolete. Forward compatibility
        }

        /// <summary>
        /// RemoveRule exists from API 17. Before that, adding the rule with the value 0 is how a
        /// rule is cleared, since 0 means "no anchor".
        /// </summary>
        public static void RemoveRule(Android.Widget.RelativeLayout.LayoutParams layoutParams, LayoutRules verb)
        {
#pragma warning disable 618 // Type or member is obsolete. Forward compatibility
            if ((int)Android.OS.Build.VERSION.SdkInt >= 17)
            {
                layoutParams.RemoveRule(verb);
            }
            else
            {
                layoutParams.AddRule(verb, 0);
            }
#pragma warning restore 618 // Type or member is obsolete. Forward compatibility
        }

        /// <summary>
        /// Both branches parse the same HTML. Legacy mode keeps paragraph separation the same as
        /// the older single-argument overload, so output does not change with the API level.
        /// </summary>
        public static Android.Text.ISpanned BuildHtmlText(string text)
        {
#pragma warning disable 618 // Type or member is obsolete. Forward compatibility
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
#pragma warning restore 618 // Type or member is obsolete. Forward compatibility
            {
                // FromHtml(String, int) was added in Build.VERSION_CODES.N and replaces FromHtml(String).
                return Android.Text.Html.FromHtml(text, Android.Text.FromHtmlOptions.ModeLegacy);
            }
            else
            {
                return Android.Text.Html.FromHtml(text);
            }
        }

        /// <summary>
        /// Returns null, not an empty spannable, when text is null or empty. Only the first match
        /// is highlighted. For example, text "Pump station" with highlight "STAT" matches at 5, so
        /// both spans cover 5..9.
        /// </summary>
        public static SpannableString BuildHighlightedText(string text, string highlightedText, bool ignoreDiacritics = true)
        {
            if (string.IsNullOrEmpty(text)) return null;

            SpannableString spannable = new SpannableString(text);
            if (!string.IsNullOrEmpty(highlightedText))
            {
                // The query and the displayed text are both stripped of diacritics for the search,
                // with ordinal case-insensitive matching.
                if (ignoreDiacritics) highlightedText = highlightedText.RemoveDiacritics();
                // The match is searched in the stripped copy, but the resulting indices are
                // applied to the original text held by the spannable.
                var searchText = ignoreDiacritics ? text.RemoveDiacritics() : text;

                var textIndex = searchText.IndexOf(highlightedText, StringComparison.OrdinalIgnoreCase);
                if (textIndex != -1)
                {
                    var start = textIndex;
                    var end = textIndex + highlightedText.Length;

                    // Disposing the wrapper right after SetSpan releases only the managed handle,
                    // while the spannable keeps the span it was given. The background and
                    // foreground spans together give the highlight look used by all three
                    // highlight builders.
                    using (var span = new BackgroundColorSpan(HighlightColor))
                        spannable.SetSpan(span, start, end, SpanTypes.ExclusiveExclusive);

                    using (var span = new ForegroundColorSpan(SecondaryColor))
                        spannable.SetSpan(span, start, end, SpanTypes.ExclusiveExclusive);
                }
            }

            return spannable;
        }

        /// <summary>
        /// Uses the disabled text color for the caption and the normal text color for the value.
        /// </summary>
        public static SpannableString BuildLabelText(string caption, string text, string separator = " ", string highlightedText = null)
        {
            return BuildLabelText(caption, TextColorDisabled, text, TextColor, separator, highlightedText);
        }

        /// <summary>
        /// Returns null only when caption and text are both empty. If only one is present, the
        /// caption, separator and text are still joined into one string.
        /// </summary>
        public static SpannableString BuildLabelText(string caption, UColor captionColor, string text, UColor textColor, string separator = " ", string highlightedText = null)
        {
            if (string.IsNullOrEmpty(caption) && string.IsNullOrEmpty(text)) return null;

            var displayCaption = FormattingHelper.FormatLabelText(caption);
            // Span ranges are measured on the formatted caption, not the raw one. For example, a
            // 5-character formatted caption, the separator " " and text "Pump" give a string of
            // length 10, a caption color over 0..5 and a text color over 6..10.
            var displayText = displayCaption + separator + text;

            SpannableString spannable = new SpannableString(displayText);
            using (var span = new ForegroundColorSpan(captionColor))
                spannable.SetSpan(span, 0, displayCaption.Length, SpanTypes.ExclusiveExclusive);
            using (var span = new ForegroundColorSpan(textColor))
                spannable.SetSpan(span, displayCaption.Length + (separator?.Length ?? 0), displayText.Length, SpanTypes.ExclusiveExclusive);

            if (!string.IsNullOrEmpty(highlightedText))
            {
                // The highlight search runs over the whole label, caption included, without
                // removing diacritics, and only the first match is colored.
                var textIndex = displayText.IndexOf(highlightedText, StringComparison.OrdinalIgnoreCase);
                if (textIndex != -1)
                {
                    var start = textIndex;
                    var end = textIndex + highlightedText.Length;

                    using (var span = new BackgroundColorSpan(HighlightColor))
                        spannable.SetSpan(span, start, end, SpanTypes.ExclusiveExclusive);

                    using (var span = new ForegroundColorSpan(SecondaryColor))
                        spannable.SetSpan(span, start, end, SpanTypes.ExclusiveExclusive);
                }
            }

            return spannable;
        }

        /// <summary>
        /// Adds the highlight spans to the given spannable in place instead of building a new one,
        /// so spans already on it are kept.
        /// </summary>
        public static void MakeHighlightText(SpannableString source, string highlightedText)
        {
            if(!string.IsNullOrEmpty(highlightedText))
            {
                var text = source.ToString();
                if (!string.IsNullOrEmpty(text))
                {
                    var textIndex = text.IndexOf(highlightedText, StringComparison.OrdinalIgnoreCase);
                    if (textIndex != -1)
                    {
                        var start = textIndex;
                        var end = textIndex + highlightedText.Length;

                        using (var span = new BackgroundColorSpan(HighlightColor))
                            source.SetSpan(span, start, end, SpanTypes.ExclusiveExclusive);

                        using (var span = new ForegroundColorSpan(SecondaryColor))
                            source.SetSpan(span, start, end, SpanTypes.ExclusiveExclusive);
                    }
                }
            }
        }

        public static Java.Lang.ICharSequence BuildIconizedText(Context context, string imageName, string text, int textDimensionId, UColor textColor)
        {
            var drawable = ResourceHelper.GetDrawable(imageName, context);
            // When the image resource is not found, the plain text is returned without the size or
            // color spans.
            if (drawable == null) return new String(text);

            // The image span replaces the first of the two leading spaces, and the second one
            // leaves a gap before the text. For text "Go", the image covers 0..1 and the size and
            // color spans cover 2..4.
            var displayText = "  " + text;
            const int startGlyph = 0;
            const int lengthGlyph = 1;
            const int startText = 2; // "  ".Length
            var endText = startText + text.Length;

            // The pixel size is applied as an absolute size span, so it overrides the TextView's
            // own text size for this range only.
            var textSize = Application.Context.Resources.GetDimensionPixelSize(textDimensionId);

            SpannableString spannable = new SpannableString(displayText);

            // ImageSpan draws using the drawable's bounds, so they are set to its intrinsic size.
            // Unset bounds would render the image with zero size.
            drawable.SetBounds(0, 0, drawable.IntrinsicWidth, drawable.IntrinsicHeight);
            using (var span = new ImageSpan(drawable, SpanAlign.Baseline))
                spannable.SetSpan(span, startGlyph, startGlyph + lengthGlyph, SpanTypes.ExclusiveExclusive);

            using (var span = new AbsoluteSizeSpan(textSize))
                spannable.SetSpan(span, startText, endText, SpanTypes.ExclusiveExclusive);

            using (var span = new ForegroundColorSpan(textColor))
                spannable.SetSpan(span, startText, endText, SpanTypes.ExclusiveExclusive);

            return spannable;
        }

        public static Java.Lang.ICharSequence BuildIconizedText(Context context, string imageName, string text, bool imageAfterText = false)
        {
            return BuildIconizedText(ResourceHelper.GetDrawable(imageName, context), text, imageAfterText);
        }

        /// <summary>
        /// A null drawable returns the unstyled text, which is also the path the name-based
        /// overload takes when the resource lookup fails.
        /// </summary>
        public static Java.Lang.ICharSequence BuildIconizedText(Android.Graphics.Drawables.Drawable drawable, string text, bool imageAfterText = false)
        {
            if (drawable == null) return new String(text);

            drawable.SetBounds(0, 0, drawable.IntrinsicWidth, drawable.IntrinsicHeight);

            // Three spaces are added on the side where the image goes, and the image replaces the
            // outermost one. For text "Go" with imageAfterText, the string "Go   " has length 5
            // and the image covers 4..5; otherwise it covers 0..1 of "   Go".
            var displayText = (imageAfterText ? string.Empty : "   ") + text + (imageAfterText ? "   " : string.Empty);
            var startGlyph = imageAfterText ? displayText.Length - 1 : 0;
            var endGlyph = imageAfterText ? displayText.Length : 1;

            SpannableString spannable = new SpannableString(displayText);
            using (var span = new ImageSpan(drawable, SpanAlign.Bottom))
                spannable.SetSpan(span, startGlyph, endGlyph, SpanTypes.ExclusiveExclusive);

            return spannable;
        }

        /// <summary>
        /// Defaults to the list row secondary text size for the caption and the Material display-1
        /// size for the value.
        /// </summary>
        public static SpannableString BuildDisplayText(string caption, UColor captionColor, string text, UColor textColor, HorizontalAlignment alignment = HorizontalAlignment.Center)
        {
            return BuildDisplayText(caption, captionColor, Resource.Dimension.list_row_text2_size, text, textColor, Resource.Dimension.abc_text_size_display_1_material, alignment);
        }

        /// <summary>
        /// Builds a two-line block with the caption on the first line and the value below it. Each
        /// line gets its own color, size and alignment spans.
        /// </summary>
        public static SpannableString BuildDisplayText(string caption, UColor captionColor, int captionDimensionId, string text, UColor textColor, int textDimensionId, HorizontalAlignment alignment = HorizontalAlignment.Center)
        {
            bool hasCaption = !string.IsNullOrEmpty(caption);
            // A missing caption adds no line break, so the value spans then cover the whole
            // string.
            string displayText = caption + (hasCaption ? Environment.NewLine : string.Empty) + text;

            SpannableString spannable = new SpannableString(displayText);

            if (hasCaption)
            {
                var textCaptionSize = Application.Context.Resources.GetDimensionPixelSize(captionDimensionId);
                using (var span = new ForegroundColorSpan(captionColor))
                    spannable.SetSpan(span, 0, caption.Length, SpanTypes.ExclusiveExclusive);
                using (var span = new AbsoluteSizeSpan(textCaptionSize))
                    spannable.SetSpan(span, 0, caption.Length, SpanTypes.ExclusiveExclusive);
                using (var span = new AlignmentSpanStandard(GetLayoutAlignment(alignment)))
                    spannable.SetSpan(span, 0, caption.Length, SpanTypes.ExclusiveExclusive);
            }

            // The value spans start at caption.Length + 1, which counts the line break as one
            // character, as Environment.NewLine is on Android. For example, caption "Total" and
            // text "42" give "Total\n42", with the caption spans on 0..5 and the value spans on
            // 6..8.
            var textSize = Application.Context.Resources.GetDimensionPixelSize(textDimensionId);
            using (var span = new AbsoluteSizeSpan(textSize))
                spannable.SetSpan(span, hasCaption ? caption.Length + 1 : 0, displayText.Length, SpanTypes.ExclusiveExclusive);
            using (var span = new ForegroundColorSpan(textColor))
                spannable.SetSpan(span, hasCaption ? caption.Length + 1 : 0, displayText.Length, SpanTypes.ExclusiveExclusive);
            using (var span = new AlignmentSpanStandard(GetLayoutAlignment(alignment)))
                spannable.SetSpan(span, hasCaption ? caption.Length + 1 : 0, displayText.Length, SpanTypes.ExclusiveExclusive);

            return spannable;
        }

        /// <summary>
        /// Settable at run time; its default is the AppCompat styleable index named dialogTheme.
        /// </summary>
        public static int DialogThemeResourceId { get; set; } = Resource.Styleable.AppCompatTheme_dialogTheme;

        /// <summary>
        /// The activity overloads pass on the support fragment manager, and the overloads without a
        /// creator supply one that calls the parameterless constructor.
        /// </summary>
        public static TFragment FindOrCreateFragment<TFragment>(AppCompatActivity activity, string fragmentTag, int containerId) where TFragment : Android.Support.V4.App.Fragment, new()
        {
            return FindOrCreateFragment<TFragment>(activity.SupportFragmentManager, fragmentTag, containerId);
        }

        public static TFragment FindOrCreateFragment<TFragment>(AppCompatActivity activity, string fragmentTag, int containerId, Func<TFragment> fragmentCreator) where TFragment : Android.Support.V4.App.Fragment, new()
        {
            return FindOrCreateFragment<TFragment>(activity.SupportFragmentManager, fragmentTag, containerId, fragmentCreator);
        }

        public static TFragment FindOrCreateFragment<TFragment>(Android.Support.V4.App.FragmentManager fragmentManager, string fragmentTag, int containerId) where TFragment : Android.Support.V4.App.Fragment, new()
        {
            return FindOrCreateFragment<TFragment>(fragmentManager, fragmentTag, containerId, () => new TFragment());
        }

        public static TFragment FindOrCreateFragment<TFragment>(Android.Support.V4.App.FragmentManager fragmentManager, string fragmentTag, int containerId, Func<TFragment> fragmentCreator) where TFragment : Android.Support.V4.App.Fragment, new()
        {
            // A fragment already registered under the tag is reused, for example one the manager
            // restored itself. The "as" cast gives null when the tagged fragment has another type,
            // which leads to a new one being created.
            TFragment fragment = fragmentManager.FindFragmentByTag(fragmentTag) as TFragment;
            if (fragment == null)
            {
                fragment = fragmentCreator();
                // Replace removes whatever fragment is in the container. CommitNow runs the
                // transaction synchronously, so the returned fragment is already attached, but it
                // throws if the activity's state has already been saved.
                fragmentManager.BeginTransaction().Replace(containerId, fragment, fragmentTag).CommitNow();
            }

            return fragment;
        }

        /// <summary>
        /// Awaiting the returned task pauses for 250 milliseconds without blocking the calling
        /// thread.
        /// </summary>
        public static Task AnimationDuration()
        {
            return Task.Delay(250);
        }

        /// <summary>
        /// Left and Right map to the text-direction-relative Normal and Opposite alignments, so in
        /// right-to-left text they are mirrored.
        /// </summary>
        private static Android.Text.Layout.Alignment GetLayoutAlignment(HorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case HorizontalAlignment.Left: return Android.Text.Layout.Alignment.AlignNormal;
                case HorizontalAlignment.Center: return Android.Text.Layout.Alignment.AlignCenter;
                case HorizontalAlignment.Right: return Android.Text.Layout.Alignment.AlignOpposite;
            }

            // Any alignment value without a case above falls back to Normal.
            return Android.Text.Layout.Alignment.AlignNormal;
        }
    }
}
