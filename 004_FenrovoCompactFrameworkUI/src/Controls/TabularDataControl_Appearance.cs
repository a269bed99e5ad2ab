/*
 * Look-and-feel members applied directly to the inner RecyclerView: a divider switch plus
 * background and padding setters.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Fenrovo.CompactFramework.UI.Controls
{
	public partial class TabularDataControl
	{
		#region Properties

		/// <summary>
		/// Specifies whether the data control should display dividers for each line.
		/// The default value is true.
		/// </summary>
		public bool HasDividers
		{
			get
			{
				return _hasDividers;
			}
			set
			{
				// Assigning the current value does nothing. During initialization only the flag
				// changes, and OnInitialize calls RefreshDividers once at the end.
				if (_hasDividers != value)
				{
					_hasDividers = value;
					if (!IsInitializing)
						RefreshDividers();
				}
			}
		}

		#endregion

		#region Methods

		public void SetListBackground(int resourceId)
		{
			_recyclerView.SetBackgroundResource(resourceId);
		}

		public void SetListPadding(int dpPadding)
		{
			int padding = MetricsHelper.ConvertDpToPx(Context, dpPadding);
			_recyclerView.SetPadding(padding, padding, padding, padding);
			// With clipping off, rows scroll through the padding instead of being cut off at its
			// edge; the default padding below does the same.
			_recyclerView.SetClipToPadding(false);
		}

		public void SetListDefaultPadding()
		{
			int padding = Resources.GetDimensionPixelSize(Resource.Dimension.padding_default);
			_recyclerView.SetPadding(padding, padding, padding, padding);
			_recyclerView.SetClipToPadding(false);
		}
		#endregion
	}
}
