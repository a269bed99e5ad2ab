using Android.App;
using Android.Text;
using Android.Text.Style;

using Fenrovo.CompactFramework.Localization;

namespace Fenrovo.CompactFramework.UI
{
    /// <summary>
    /// Builds styled texts for list rows: a text with a second part aligned to the right, and a
    /// row of icons drawn from the app's drawables.
    /// </summary>
    public static class TextHelper
    {
        /// <summary>
        /// The left text, then the right text on a line of its own aligned to the opposite side;
        /// the spans of both parts are kept. A null part is left out.
        /// </summary>
        public static SpannableString BuildLeftRightText(SpannableString leftText, SpannableString rightText)
        {
            using (var builder = new SpannableStringBuilder())
            {
                if (leftText != null)
                    builder.Append(leftText);
                if (rightText != null && rightText.Length() > 0)
                {
                    if (builder.Length() > 0)
                        builder.Append("\n");
                    int start = builder.Length();
                    builder.Append(rightText);
                    using (var span = new AlignmentSpanStandard(Layout.Alignment.AlignOpposite))
                        builder.SetSpan(span, start, builder.Length(), SpanTypes.ExclusiveExclusive);
                }
                return new SpannableString(builder);
            }
        }

        /// <summary>
        /// One character for each icon, drawn as the drawable of that name; with spacing, icons
        /// are separated by a gap of that many pixels. Names without a drawable are skipped.
        /// </summary>
        public static SpannableString BuildIconsText(string[] imageNames, SpanAlign align = SpanAlign.Bottom, int spacing = 0)
        {
            var context = Application.Context;
            var drawables = new System.Collections.Generic.List<Android.Graphics.Drawables.Drawable>();
            foreach (var imageName in imageNames ?? new string[0])
            {
                var drawable = ResourceHelper.GetDrawable(imageName, context);
                if (drawable != null)
                    drawables.Add(drawable);
            }

            // Icon characters alternate with gap characters when spacing is set: "I I I".
            int step = spacing > 0 ? 2 : 1;
            int length = drawables.Count == 0 ? 0 : (drawables.Count - 1) * step + 1;
            var text = new SpannableString(new string(' ', length));
            for (int i = 0; i < drawables.Count; i++)
            {
                var drawable = drawables[i];
                drawable.SetBounds(0, 0, drawable.IntrinsicWidth, drawable.IntrinsicHeight);
                using (var span = new ImageSpan(drawable, align))
                    text.SetSpan(span, i * step, i * step + 1, SpanTypes.ExclusiveExclusive);

                if (step == 2 && i < drawables.Count - 1)
                {
                    // The gap is a transparent drawable exactly spacing pixels wide.
                    var gap = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent);
                    gap.SetBounds(0, 0, spacing, 1);
                    using (var span = new ImageSpan(gap, align))
                        text.SetSpan(span, i * step + 1, i * step + 2, SpanTypes.ExclusiveExclusive);
                }
            }
            return text;
        }
    }
}
