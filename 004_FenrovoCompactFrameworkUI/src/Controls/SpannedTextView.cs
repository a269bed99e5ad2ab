/*
 * Renders a RegionCollection into one SpannableString for display, applying each region's cached
 * spans over its character range, and raises RegionClick when a clickable region is tapped. Render
 * walks the regions with a running offset equal to the sum of the earlier Region.Length values.
 * That offset must match the tab-and-text layout built by ComposeText. RegionClickableSpan ties
 * each span back to its region and forwards clicks to the hosting view. The regions are disposed
 * together with the view.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class RegionClickEventArgs : EventArgs
    {
        public RegionClickEventArgs(Region region)
        {
            Region = region;
        }

        public Region Region { get; private set; }
    }

    public class SpannedTextView : TextView
    {
        internal class RegionClickableSpan : ClickableSpan
        {
            private readonly Region _region;

            public RegionClickableSpan(Region region)
            {
                _region = region;
            }

            /// <summary>
            /// Link regions are drawn in the primary color and underlined; other clickable regions
            /// keep the paint color and have no underline.
            /// </summary>
            public override void UpdateDrawState(TextPaint ds)
            {
                if (_region.IsLink)
                {
                    ds.Color = UIHelper.PrimaryColor;
                }

                ds.UnderlineText = _region.IsLink;
            }

            /// <summary>
            /// Only a SpannedTextView host forwards the click; any other widget ignores it.
            /// </summary>
            public override void OnClick(View widget)
            {
                if (widget is SpannedTextView spannedView)
                {
                    spannedView.OnRegionClick(_region);
                }
            }
        }

        private RegionCollection _regions;

        /// <summary>
        /// Used by the runtime when wrapping an existing Java object; it sets no movement method.
        /// </summary>
        protected SpannedTextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public SpannedTextView(Context context) : this(context, null)
        {
        }

        public SpannedTextView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public SpannedTextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public SpannedTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            MovementMethod = LinkMovementMethod.Instance; // required for CharacterStyles to work appropriately
        }

        public event EventHandler<RegionClickEventArgs> RegionClick;

        /// <summary>
        /// Releases the cached spans of every region held; the collection itself is kept.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_regions != null)
                {
                    foreach (Region region in _regions)
                    {
                        region.Dispose();
                    }
                }
            }

            base.Dispose(disposing);
        }

        protected virtual void OnRegionClick(Region region)
        {
            RegionClick?.Invoke(this, new RegionClickEventArgs(region));
        }

        /// <summary>
        /// Created on first access, so a view that never uses regions allocates nothing.
        /// </summary>
        public RegionCollection Regions => _regions ?? (_regions = new RegionCollection());

        public void Render()
        {
            // The using block disposes the managed wrapper after SetText has passed the string to
            // the view.
            using (SpannableString spanned = new SpannableString(Regions.ComposeText()))
            {
                Int32 position = 0;
                foreach (Region region in Regions)
                {
                    if (region.IsSpannable)
                    {
                        Int32 start = position;
                        // For example, a first region "Hi " (length 3) followed by a region with
                        // Indentation 1 and text "x" gives the second region the range 3..5.
                        Int32 end = position + region.Length;
                        // A region of zero length gets no spans, since an empty range cannot carry
                        // one.
                        if (start < end)
                        {
                            if (region.IsClickable)
                            {
                                // ExclusiveExclusive keeps text inserted at either edge from
                                // joining the span.
                                spanned.SetSpan(region.ClickableSpan, start, end, SpanTypes.ExclusiveExclusive);
                            }
                            if (region.ForeColor != UIHelper.TextColor)
                            {
                                spanned.SetSpan(region.ForegroundSpan, start, end, SpanTypes.ExclusiveExclusive);
                            }
                            // Covers only the last character, which the image replaces on screen.
                            // A region with an image therefore needs at least one trailing
                            // character for the image to take.
                            if (region.ImageResourceID > 0)
                            {
                                spanned.SetSpan(region.ImageSpan, end - 1, end, SpanTypes.ExclusiveExclusive);
                            }
                            if (region.TypefaceStyle != TypefaceStyle.Normal)
                            {
                                spanned.SetSpan(region.TypeFaceSpan, start, end, SpanTypes.ExclusiveExclusive);
                            }
                        }
                    }

                    // Advanced for every region, spannable or not, so later offsets stay aligned.
                    position += region.Length;
                }

                SetText(spanned, Android.Widget.TextView.BufferType.Spannable);
            }
        }
    }
}
