/*
 * Header area above the list, built like the footer. Header inflates the ViewStub on first read,
 * HeaderText writes into it when it is a TextView, and SetTitle switches to the title layout and
 * underlines it.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Media;

namespace Fenrovo.CompactFramework.UI.Controls
{
	public partial class TabularDataControl
	{
		#region Properties

		public bool HeaderVisible
		{
			get
			{
				return _headerLayout.Visibility == ViewStates.Visible;
			}
			set
			{
				_headerLayout.SetVisible(visible: value);
			}
		}

		public string HeaderText
		{
			get
			{
				return _headerText;
			}
			set
			{
				if (_headerText != value)
				{
					_headerText = value;
					// Reading Header here inflates the stub if needed. A header that is not a
					// TextView keeps the text only in the field.
					if (Header is TextView textView)
						textView.SetText(_headerText, false);
				}
			}
		}

		public View Header
		{
			get
			{
				return _headerView ?? (_headerView = _headerViewStub.Inflate());
			}
		}

		#endregion

		#region Methods

		public void SetHeaderLayoutId(int layoutId, bool inflate = true)
		{
			// Once this method inflates the stub it disposes it, so later calls with a stub no
			// longer present do nothing.
			if (layoutId > 0 && _headerViewStub != null)
			{
				_headerViewStub.LayoutResource = layoutId;
				if (inflate)
				{
					_headerView = _headerViewStub.Inflate();
					DisposeHelper.DisposeAndNullify(ref _headerViewStub);
				}
			}
		}

		public void SetTitle(string title)
		{
			SetHeaderLayoutId(Resource.Layout.DataListViewTitle);
			// A null or empty title hides the header, but the layout is still set and the text
			// stored.
			HeaderVisible = !string.IsNullOrEmpty(title);
			HeaderText = title;
			UpdateHeaderBackground();
		}

		private void UpdateHeaderBackground()
		{
			// Special background to display an underline under the heading
			Header.Background = ImageHelper.CreateUnderlineBackground(
				Context,
				UIHelper.WindowBackground,
				UIHelper.DividerColor,
				MetricsHelper.ConvertDpToPx(Context, 1),
				0,
				0,
				true);
		}

		#endregion
	}
}
