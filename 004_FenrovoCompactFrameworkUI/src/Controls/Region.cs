/*
 * Describes one run of text shown by SpannedTextView, together with its indentation, color, style,
 * image and click options. IsSpannable tells the renderer whether any span is needed. Length gives
 * the number of characters the region occupies in the composed text. Each Android span is created
 * on first access and cached, so later renders reuse the same instance until Dispose releases it.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Text.Style;
using Android.Views;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class Region : IDisposable
    {
        /// <summary>
        /// A single shared instance holding Environment.NewLine; wherever it is added, it is the
        /// same object.
        /// </summary>
        public static readonly Region NewLine = new Region(Environment.NewLine);

        private SpannedTextView.RegionClickableSpan _clickableSpan;
        private ForegroundColorSpan _foregroundSpan;
        private ImageSpan _imageSpan;
        private StyleSpan _typeFaceSpan;

        public Region(String text)
        {
            Text = text;
            ForeColor = UIHelper.TextColor;
            TypefaceStyle = TypefaceStyle.Normal;
        }

        public String Text { get; set; }

        public Int32 Indentation { get; set; }

        public Boolean IsClickable { get; set; }

        public Boolean IsLink { get; set; }

        public Color ForeColor { get; set; }

        public TypefaceStyle TypefaceStyle { get; set; }

        public Int32 ImageResourceID { get; set; }

        public Object Tag { get; set; }

        /// <summary>
        /// True when any option differs from the defaults set in the constructor.
        /// </summary>
        internal Boolean IsSpannable => IsClickable || IsLink || ForeColor != UIHelper.TextColor || ImageResourceID != 0 || TypefaceStyle != TypefaceStyle.Normal;

        /// <summary>
        /// Counts the indentation tabs that ComposeText writes before the text. For example,
        /// Indentation 2 and Text "abc" give 5; a null or empty Text counts 0.
        /// </summary>
        internal Int32 Length => Indentation + (String.IsNullOrEmpty(Text) ? 0 : Text.Length);

        internal SpannedTextView.RegionClickableSpan ClickableSpan => _clickableSpan ?? (_clickableSpan = new SpannedTextView.RegionClickableSpan(this));

        /// <summary>
        /// The color is captured on first access. Later ForeColor changes are not picked up until
        /// Dispose clears the cached span.
        /// </summary>
        internal ForegroundColorSpan ForegroundSpan => _foregroundSpan ?? (_foregroundSpan = new ForegroundColorSpan(ForeColor));

        /// <summary>
        /// Built from the current activity's context and aligned to the text baseline.
        /// </summary>
        internal ImageSpan ImageSpan => _imageSpan ?? (_imageSpan = new ImageSpan(CrossCurrentActivity.Current.Context, ImageResourceID, SpanAlign.Baseline));

        internal StyleSpan TypeFaceSpan => _typeFaceSpan ?? (_typeFaceSpan = new StyleSpan(TypefaceStyle));

        public override String ToString()
        {
            return Text;
        }

        /// <summary>
        /// Nulling each field means the next access to a span property builds a fresh span.
        /// </summary>
        public void Dispose()
        {
            DisposeHelper.DisposeAndNullify(ref _clickableSpan);
            DisposeHelper.DisposeAndNullify(ref _foregroundSpan);
            DisposeHelper.DisposeAndNullify(ref _imageSpan);
            DisposeHelper.DisposeAndNullify(ref _typeFaceSpan);
        }
    }
}
