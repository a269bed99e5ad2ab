/*
 * Footer area below the list. _footerLayout is the container, and the footer view comes from a
 * ViewStub on the first read of Footer or from SetFooterLayoutId. FooterText is written into the
 * footer when it is a TextView.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Utils;
using Android.Text;

namespace Fenrovo.CompactFramework.UI.Controls
{
	public partial class TabularDataControl
	{
		#region Properties

		public bool FooterVisible
		{
			get
			{
				return _footerLayout.Visibility == ViewStates.Visible;
			}
			set
			{
				_footerLayout.SetVisible(visible: value);
			}
		}

		public string FooterText
		{
			get
			{
				return _footerText;
			}
			set
			{
				if (_footerText != value)
				{
					_footerText = value;
					// Reading Footer here inflates the stub if needed. A footer that is not a
					// TextView keeps the text only in the field.
					if (Footer is TextView textView)
						textView.SetText(_footerText, false);
				}
			}
		}

		public View Footer
		{
			get
			{
				return _footerView ?? (_footerView = _footerViewStub.Inflate());
			}
		}

		#endregion

		#region Methods

		public void SetFooterLayoutId(int layoutId, bool inflate = true)
		{
			if (layoutId > 0)
			{
				_footerViewStub.LayoutResource = layoutId;

				// If footer layout is changed, replace the content of the containing layout
				if (inflate)
				{
					// The first inflation goes through the stub, which then leaves the hierarchy.
					// Later layout changes clear the container, inflate the new layout into it
					// directly and take its first child as the footer.
					if (_footerView == null)
					{
						_footerView = _footerViewStub.Inflate();
					}
					else
					{
						_footerLayout.RemoveAllViews();
						DisposeHelper.DisposeAndNullify(ref _footerView);
						var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
						inflater.Inflate(layoutId, _footerLayout);
						_footerView = _footerLayout.GetChildAt(0);
					}
				}
			}
		}

		#endregion
	}
}
