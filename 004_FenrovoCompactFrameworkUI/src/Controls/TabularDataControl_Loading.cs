/*
 * Switches between the loading panel, the empty text and the list. ShowLoadingIndicator drives the
 * cross-fade. UpdateEmptyView runs on binding, on data changes and when loading ends, and decides
 * whether the empty text shows.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Graphics.Drawables;
using Fenrovo.CompactFramework.Media;

namespace Fenrovo.CompactFramework.UI.Controls
{
	public partial class TabularDataControl
	{
		#region Properties

		public string EmptyText
		{
			get { return _emptyText; }
			set { _emptyText = value; }
		}
		#endregion

		#region Methods

		public void ShowLoadingIndicator(bool visible)
		{
			_isLoadingIndicatorActive = visible;
			if (visible)
			{
				_emptyView.SetVisible(visible: false, withAnimation: true); // Hide any EmptyTab
				_loadingBar.SetVisible(); // Display the loading bar
				_loadingAnimation.StartTransition();
			}
			else
			{
				_loadingBar.SetVisible(visible: false, withAnimation: true); // Hide the loading bar
				UpdateEmptyView(false);
				// If the empty text is now visible, the panel stays up to show it; otherwise the
				// list fades back in.
				if (_emptyView.Visibility != ViewStates.Visible)
					_loadingAnimation.ReverseTransition();
			}
		}

		private void UpdateEmptyView(bool animation = true)
		{
			// While loading, the indicator owns the panel and data changes leave it alone.
			if (_isLoadingIndicatorActive)
				return;

			// A missing adapter counts as zero items.
			if ((_recyclerView.GetAdapter()?.ItemCount ?? 0) == 0)
			{
				// Without a data source, the empty view shows an empty string rather than
				// EmptyText.
				string text = DataSource != null ? _emptyText : string.Empty;
				if (_emptyView.Text != text)
					_emptyView.SetText(text, false);

				_emptyView.SetVisible(visible: true, withAnimation: true);
				if (animation)
				{
					_loadingPanel.SetVisible(withAnimation: animation); // Display the EmptyTab
					_recyclerView.SetVisible(withAnimation: animation);
				}
			}
			else if (_emptyView.Visibility != ViewStates.Gone)
			{
				_emptyView.SetVisible(visible: false, withAnimation: true); // Show the list view
				if (animation)
					_loadingAnimation.ReverseTransition();
			}
		}

		#endregion
	}
}
