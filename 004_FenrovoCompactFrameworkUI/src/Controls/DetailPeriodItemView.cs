/*
 * Shows a time period row: captions, a switch that appears only when an empty period is allowed,
 * and a PeriodPicker inflated from a ViewStub on first use. Clicks on the row or on Caption2Widget
 * go through OnClick to TooglePeriodPicker, which inflates the picker the first time and
 * afterwards flips its visibility. Picker edits flow back to the item's Period. Turning the switch
 * off stores an undefined period. Widgets are found in InitializeWidgets, and events registered
 * later dereference them.
 */
namespace Fenrovo.CompactFramework.UI.Controls
{
	using global::Android.Content;
	using global::Android.Runtime;
	using global::Android.Support.V4.Widget;
	using global::Android.Support.V7.Widget;
	using global::Android.Util;
	using global::Android.Views;
	using global::Android.Widget;
	using global::System;
	using global::Fenrovo.CompactFramework.Utils;

	public class DetailPeriodItemView : DetailItemView
	{
		protected DetailPeriodItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public DetailPeriodItemView(Context context) : base(context) { }

		public DetailPeriodItemView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public DetailPeriodItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public DetailPeriodItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

		#region Properties (protected)

		/// <summary>
		/// No single editor view exists; editing happens through Caption2Widget, SwitchWidget and
		/// PeriodPickerWidget.
		/// </summary>
		protected override View EditorWidget => null;

		public TextView Caption2Widget { get; protected set; }

		public SwitchCompat SwitchWidget { get; protected set; }

		public PeriodPicker PeriodPickerWidget { get; protected set; }

		#endregion

		#region Methods (private)

		/// <summary>
		/// Placeholder that is replaced by PeriodPickerWidget on the first toggle.
		/// </summary>
		private ViewStub _pickerViewStub;

		/// <summary>
		/// The first call inflates and seeds the picker. Later calls switch it between Visible and
		/// Gone, reloading the last period whenever it is shown.
		/// </summary>
		private void TooglePeriodPicker()
		{
			DetailPeriodItem item = (DetailPeriodItem)this._owner;

			if (this.PeriodPickerWidget == null)
			{
				this.PeriodPickerWidget = this._pickerViewStub.Inflate() as PeriodPicker;
				if (this.PeriodPickerWidget != null)
				{
					this.PeriodPickerWidget.PickerStyle = item.PickerStyle;
					this.PeriodPickerWidget.ConsiderFullMinute = true;
					this.PeriodPickerWidget.MaxAllowedPeriod = item.MaxAllowedPeriod;

					// A cleared period is replaced by the item's last period before it seeds the
					// picker.
					if (item.Period == TimePeriod.Undefined)
						item.RestoreLastPeriod();
					this.PeriodPickerWidget.Value = item.Period;
						
					// Subscribed only after Value is assigned, so the seeding assignment above
					// reaches no handler.
					this.PeriodPickerWidget.ValueChanged += this.OnPeriodPickerWidgetValueChanged;
				}
			}
			else
			{
				bool visible = this.PeriodPickerWidget.Visibility == ViewStates.Visible;
				this.PeriodPickerWidget.Visibility = !visible ? ViewStates.Visible : ViewStates.Gone;
				// Showing a hidden picker reloads the item's last period into it; hiding leaves
				// its value as it is.
				if (!visible)
				{
					item.RestoreLastPeriod();
					this.PeriodPickerWidget.Value = item.Period;
				}
			}
			// The picker appearing or vanishing changes the row height, so the parent is told to
			// relayout. The call is skipped when the item has no parent.
			this._owner.Parent?.RaiseLayoutChanged();

		} //method: TooglePeriodPicker

		private void OnCaption2WidgetClick(object sender, EventArgs e)
		{
			this.OnClick();

		} //method: OnCaption2WidgetClick

		/// <summary>
		/// Waits for UIHelper.AnimationDuration so the switch animation finishes before the row
		/// changes. Turning the switch on toggles the picker. Turning it off hides the picker and
		/// gives it the undefined period; with no picker, the period goes straight into the item.
		/// </summary>
		private async void OnSwitchWidgetCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			await UIHelper.AnimationDuration();

			if (e.IsChecked)
			{
				this.TooglePeriodPicker();
			}
			else
			{
				TimePeriod nulled = new TimePeriod(TimePeriod.Undefined);
				if (this.PeriodPickerWidget != null)
				{
					this.PeriodPickerWidget.SetVisible(false);
					this.PeriodPickerWidget.Value = nulled;
				}
				else
				{
					((DetailPeriodItem)this._owner).Period = nulled;
				}
			}

		} //method: OnSwitchWidgetCheckedChange

		/// <summary>
		/// Copies each picker change into the item's Period.
		/// </summary>
		private void OnPeriodPickerWidgetValueChanged(object sender, EventArgs e)
		{
			((DetailPeriodItem)this._owner).Period = this.PeriodPickerWidget.Value;

		} //method: OnPeriodPickerWidgetValueChanged

		#endregion

		#region Methods (protected)

		/// <summary>
		/// Caption2Widget and SwitchWidget must be found here, since RegisterEvents and
		/// ConfigureWidgets use them without null checks.
		/// </summary>
		protected override void InitializeWidgets()
		{
			this.IconWidget = this.FindViewById<ImageView>(Resource.Id.detail_item_icon);
			this.CaptionWidget = this.FindViewById<TextView>(Resource.Id.detail_item_caption);
			this.Caption2Widget = this.FindViewById<TextView>(Resource.Id.detail_item_caption2);
			this.SwitchWidget = this.FindViewById<SwitchCompat>(Resource.Id.detail_item_switch);
			this.ErrorWidget = this.FindViewById<TextView>(Resource.Id.detail_item_error);
			this._pickerViewStub = this.FindViewById<ViewStub>(Resource.Id.detail_item_stub);

		} //method: InitializeWidgets

		/// <summary>
		/// Each widget is released only if present; PeriodPickerWidget stays null when the picker
		/// was never opened.
		/// </summary>
		protected override void DestroyWidgets()
		{
			if (this.IconWidget != null)
			{
				UIHelper.ClearImageView(this.IconWidget);
				this.IconWidget.Dispose();
				this.IconWidget = null;
			}
			if (this.CaptionWidget != null)
			{
				this.CaptionWidget.Dispose();
				this.CaptionWidget = null;
			}
			if (this.Caption2Widget != null)
			{
				this.Caption2Widget.Dispose();
				this.Caption2Widget = null;
			}
			if (this.SwitchWidget != null)
			{
				this.SwitchWidget.Dispose();
				this.SwitchWidget = null;
			}
			if (this.PeriodPickerWidget != null)
			{
				this.PeriodPickerWidget.Dispose();
				this.PeriodPickerWidget = null;
			}
			if (this.ErrorWidget != null)
			{
				this.ErrorWidget.Dispose();
				this.ErrorWidget = null;
			}
			DisposeHelper.DisposeAndNullify(ref this._pickerViewStub);

		} //method: DestroyWidgets

		protected override void RegisterEvents()
		{
			base.RegisterEvents();
			this.Caption2Widget.Click += this.OnCaption2WidgetClick;
			this.SwitchWidget.CheckedChange += this.OnSwitchWidgetCheckedChange;

		} //method: RegisterEvents

		protected override void UnregisterEvents()
		{
			base.UnregisterEvents();
			this.Caption2Widget.Click -= this.OnCaption2WidgetClick;
			this.SwitchWidget.CheckedChange -= this.OnSwitchWidgetCheckedChange;
			// The picker handler exists only once the picker has been inflated, so it is detached
			// only then.
			if (this.PeriodPickerWidget!=null)
				this.PeriodPickerWidget.ValueChanged -= this.OnPeriodPickerWidgetValueChanged;

		} //method: UnregisterEvents

		protected override void ConfigureWidgets()
		{
			base.ConfigureWidgets();
			DetailPeriodItem item = (DetailPeriodItem)this._owner;

			// Relies on a non-null Parent for the editor text appearance.
			TextViewCompat.SetTextAppearance(this.Caption2Widget, this._owner.Parent.EditorTextAppearance);
			
			this.Caption2Widget.Text = item.Text;
			this.Caption2Widget.Enabled = item.Enabled;

			this.SwitchWidget.SetVisible(item.AllowEmptyPeriod);
			this.SwitchWidget.Enabled = item.Enabled;
			// The switch is on exactly when a period is defined.
			this.SwitchWidget.Checked = item.Period != TimePeriod.Undefined;

		} //method: ConfigureWidgets

		public override void UpdateWidgets(string propertyName)
		{
			base.UpdateWidgets(propertyName);
			DetailPeriodItem item = (DetailPeriodItem)this._owner;

			switch (propertyName)
			{
				case nameof(DetailPeriodItem.Text):
					this.Caption2Widget.Text = item.Text;
					break;

				case nameof(DetailPeriodItem.Enabled):
					this.SwitchWidget.Enabled = this.Caption2Widget.Enabled = item.Enabled;
					break;

				case nameof(DetailPeriodItem.PickerStyle):
					// Before inflation nothing needs updating, because a new picker reads
					// PickerStyle from the item.
					if (this.PeriodPickerWidget != null)
						this.PeriodPickerWidget.PickerStyle = item.PickerStyle;
					break;

				case nameof(DetailPeriodItem.AllowEmptyPeriod):
					this.SwitchWidget.SetVisible(item.AllowEmptyPeriod);
					break;
			} //switch

		} //method: UpdateWidgets

		/// <summary>
		/// With AllowEmptyPeriod false, any click on an enabled item toggles the picker. With
		/// AllowEmptyPeriod true and the switch off, the click opens nothing.
		/// </summary>
		protected override void OnClick()
		{
			base.OnClick();
			// The picker opens only when the item is enabled and the switch is on or not in use.
			if (this._owner.Enabled && (this.SwitchWidget.Checked || !((DetailPeriodItem)this._owner).AllowEmptyPeriod))
				this.TooglePeriodPicker();

		} //method: OnClick

		#endregion
	} //class: DetailPeriodItemView
} //namespace
