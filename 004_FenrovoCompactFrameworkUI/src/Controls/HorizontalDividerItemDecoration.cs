/*
 * Draws a horizontal divider drawable below each RecyclerView child whose view holder implements
 * IDividerView and reports HasDivider. GetItemOffsets reserves the drawable's intrinsic height
 * under such children. OnDrawOver then paints the drawable into that gap, across the parent's
 * width minus its padding and the holder's left and right divider margins. The drawable is loaded
 * in the constructor and released on dispose; while it is null, no space is reserved and nothing
 * is drawn.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Math = System.Math;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// Horizontal divider item decoration for recycler view.
    /// </summary>
    /// <seealso cref="Android.Support.V7.Widget.RecyclerView.ItemDecoration" />
    public class HorizontalDividerItemDecoration : RecyclerView.ItemDecoration
    {
        private Drawable _divider;

        /// <summary>
        /// Initializes a new instance of the <see cref="HorizontalDividerItemDecoration"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public HorizontalDividerItemDecoration(Context context)
        {
            _divider = ContextCompat.GetDrawable(context, Resource.Drawable.HorizontalDivider);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _divider);
            }
            base.Dispose(disposing);
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            // The base call sets all offsets to zero, so children without a divider get no extra
            // space.
            base.GetItemOffsets(outRect, view, parent, state);

            if (_divider != null)
            {
                if (parent.GetChildViewHolder(view) is IDividerView dividerView)
                {
                    // Only the bottom offset is set, which makes room for exactly one divider
                    // height below the child.
                    if (dividerView.HasDivider)
                        outRect.Set(0, 0, 0, _divider.IntrinsicHeight);
                }

            }
        }

        public override void OnDrawOver(Canvas canvas, RecyclerView parent, RecyclerView.State state)
        {
            if (_divider == null)
            {
                base.OnDrawOver(canvas, parent, state);
                return;
            }

            // The horizontal bounds follow the parent's content area, so the divider does not run
            // under the parent's padding.
            var left = parent.PaddingLeft;
            var right = parent.Width - parent.PaddingRight;

            var childCount = parent.ChildCount;
            for (var i = 0; i < childCount; i++)
            {
                var child = parent.GetChildAt(i);
                var layoutParams = (RecyclerView.LayoutParams) child.LayoutParameters;
                if (parent.GetChildViewHolder(child) is IDividerView dividerView)
                {
                    if (dividerView.HasDivider)
                    {
                        var dividerLeft = dividerView.DividerMarginLeft;
                        var dividerRight = dividerView.DividerMarginRight;

                        // The divider starts below the child's bottom margin, inside the gap that
                        // GetItemOffsets reserved. OnDrawOver runs after the children are drawn,
                        // so the divider is painted on top of them.
                        var top = child.Bottom + layoutParams.BottomMargin;
                        var bottom = top + _divider.IntrinsicHeight;

                        _divider.SetBounds(left + dividerLeft, top, right - dividerRight, bottom);
                        _divider.Draw(canvas);
                    }
                }
            }
        }
    }
}
