/*
 * Shows a numeric detail item in the inherited text editor. It sets the input mode from the owning
 * DetailNumericItem's DecimalPlaces and MinValue, first when the widgets are configured and again
 * whenever the range or the decimal places change.
 */
namespace Fenrovo.CompactFramework.UI.Controls
{
	using global::Android.Content;
	using global::Android.Runtime;
	using global::Android.Text.Method;
	using global::Android.Util;
	using global::System;

	public class DetailNumericItemView : DetailTextItemView
	{
		protected DetailNumericItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public DetailNumericItemView(Context context) : base(context) { }

		public DetailNumericItemView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public DetailNumericItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public DetailNumericItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

		#region Methods (protected)

		protected override void ConfigureWidgets()
		{
			base.ConfigureWidgets();
			// Only a DetailNumericItem owner drives the input setup. The two flags say whether
			// DecimalPlaces is above zero and whether MinValue is below zero: DecimalPlaces 2 with
			// MinValue -5 gives (true, true), while 0 and 0 give (false, false).
			if (this._owner is DetailNumericItem detail) EditTextWidget.SetNumericInput(detail.DecimalPlaces > 0, detail.MinValue < 0);

		} //method: ConfigureWidgets

		protected override void DestroyWidgets()
		{
			// The key listener is cleared before the base teardown runs, while EditTextWidget is
			// still held.
			EditTextWidget.KeyListener = null;
			base.DestroyWidgets();

		} //method: DestroyWidgets

		#endregion

		#region Methods

		public override void UpdateWidgets(string propertyName)
		{
			base.UpdateWidgets(propertyName);

			if (!(this._owner is DetailNumericItem detail)) return;
			switch (propertyName)
			{
				// A range change can move MinValue across zero, so it reapplies the same two flags
				// as a DecimalPlaces change.
				case DetailNumericItem.RangeProperty:
				case nameof(DetailNumericItem.DecimalPlaces):
					EditTextWidget.SetNumericInput(detail.DecimalPlaces > 0, detail.MinValue < 0);
					break;

			} //switch

		} //method: UpdateWidgets

		#endregion
	} //class: DetailNumericItemView
} //namespace
