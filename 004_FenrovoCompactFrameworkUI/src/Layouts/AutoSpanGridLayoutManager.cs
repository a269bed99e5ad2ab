/*
 * Sets a grid's span count from the space it has. The constructors convert a column width given in
 * dp into pixels. The first layout pass with a known size divides the usable width (vertical) or
 * height (horizontal), minus padding, by that column width and applies the result as the span
 * count. A flag then stops later passes from recomputing it until a different column width is
 * stored.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.View.Animation;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Accessibility;
using Android.Widget;
using Java.Util.Concurrent;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Properties;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Layouts {
	public class AutoSpanGridLayoutManager: GridLayoutManager {
		private int _columnWidth;
		/// <summary>
		/// Set when a new column width is stored and cleared once the span count is applied, so the
		/// division runs once per width rather than on every layout pass.
		/// </summary>
		private bool _shouldUpdateLayout = true;

		protected AutoSpanGridLayoutManager(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer) { }

		public AutoSpanGridLayoutManager(Context context, int columnWidth) : base(context, 1) 
			=> SetColumnWidth(context, columnWidth);

		public AutoSpanGridLayoutManager(Context context, int columnWidth, int orientation, bool reverseLayout) 
			: base(context, 1, orientation, reverseLayout) { SetColumnWidth(context, columnWidth); }

		/// <summary>
		/// This constructor leaves the column width at zero, so OnLayoutChildren never changes the
		/// span count the base class read from attributes.
		/// </summary>
		public AutoSpanGridLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
			: base(context, attrs, defStyleAttr, defStyleRes) { }

		public override void OnLayoutChildren(RecyclerView.Recycler recycler, RecyclerView.State state) {
			int width = Width;

			int height = Height;

			// A size of zero means the view hasn't been measured yet, so the flag stays set and
			// the next pass tries again.
			if (_shouldUpdateLayout && _columnWidth > 0 && width > 0 && height > 0) {
				int totalSpace;
				if (Orientation == Vertical) {
					totalSpace = width - (PaddingLeft + PaddingRight);
				}
				else {
					totalSpace = height - (PaddingTop + PaddingBottom);
				}

				// Integer division drops the remainder: 1000 px of space with 300 px columns gives
				// 3 spans, and space narrower than one column still yields 1.
				int spanCount = Math.Max(1, totalSpace / _columnWidth);

				SpanCount = spanCount;

				_shouldUpdateLayout = false;
			}

			base.OnLayoutChildren(recycler, state);
		}

		private void SetColumnWidth(Context context, int dpColumnWidth) {
			// A negative dp width falls back to 100 dp. A converted width that isn't positive, or
			// equals the current one, leaves the width and the flag unchanged.
			int newColumnWidth = MetricsHelper.ConvertDpToPx(context, dpColumnWidth < 0 ? 100 : dpColumnWidth);
			if (newColumnWidth > 0 && _columnWidth != newColumnWidth) {
				this._columnWidth = newColumnWidth;
				this._shouldUpdateLayout = true;
			}
		}		
	}
}
