/*
 * Tracks whether the soft keyboard appears to be shown by comparing the window's visible frame
 * with the root view height on each global layout. It registers itself in the constructor and
 * unregisters only when disposed.
 */
using System;
using Android.Views;


namespace Fenrovo.CompactFramework.UI
{
	internal class GlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
	{
		#region Fields

		private readonly View _decorView;

		#endregion

		#region Constructors

		public GlobalLayoutListener(Android.App.Activity activity)
		{
			Guard.ArgumentNull(activity, nameof(activity));
			_decorView = activity.Window.DecorView;
			_decorView.ViewTreeObserver.AddOnGlobalLayoutListener(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_decorView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
			}
			base.Dispose(disposing);
		}

		#endregion

		public bool IsKeyboardVisible { get; private set; }

		public void OnGlobalLayout()
		{
			using (var rect = new Android.Graphics.Rect())
			{
				_decorView.GetWindowVisibleDisplayFrame(rect);

				int heightView = _decorView.RootView.Height;
				double heightDiff = (heightView - rect.Bottom);
				// The keyboard counts as visible when more than 15% of the root height is hidden.
				// For a root of 2000, a bottom of 1200 (800 hidden) means visible, while a bottom
				// of 1900 (100 hidden) does not.
				if (heightDiff > (heightView * 0.15))
				{
					IsKeyboardVisible = true;
				}
				else
				{
					IsKeyboardVisible = false;
				}
			}
		}
	}
}
