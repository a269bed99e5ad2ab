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

	/// <summary>
	/// Date/time row with a caption, a second caption showing the item text, a switch shown only
	/// when AllowEmptyDate is set, and a date/time picker inflated on first use (the row's
	/// detail_item_stub).
	/// </summary>
	public class DetailDateTimeItemView : DetailItemView
	{
		protected DetailDateTimeItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public DetailDateTimeItemView(Context context) : base(context) { }

		public DetailDateTimeItemView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public DetailDateTimeItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public DetailDateTimeItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

		#region Properties (protected)

		/// <summary>
		/// There is no single editor widget; the picker is created later from a stub.
		/// </summary>
		protected override View EditorWidget => null;

		public TextView Caption2Widget { get; protected set; }

		public SwitchCompat SwitchWidget { get; protected set; }

		public DateTimePicker DateTimePickerWidget { get; protected set; }

		#endregion

		#region Methods (private)

		private ViewStub _pickerViewStub;

		/// <summary>
		/// The first call inflates the stub and configures the picker. Later calls only toggle
		/// visibility, and reopening reloads the last date.
		/// </summary>
		private void ToogleDateTimePicker()
		{
			DetailDateTimeItem item = (DetailDateTimeItem)this._owner;

			if (this.DateTimePickerWidget == null)
			{
				this.DateTimePickerWidget = this._pickerViewStub.Inflate() as DateTimePicker;
				if (this.DateTimePickerWidget != null)
				{
					this.DateTimePickerWidget.PickerStyle = item.PickerStyle;
					this.DateTimePickerWidget.MaxAllowedPeriod = item.MaxAllowedPeriod;

					// An empty date is replaced by the last remembered one, so the picker never
					// opens without a value.
					if (item.DateTime == DateTime.MinValue)
						item.RestoreLastDate();
					this.DateTimePickerWidget.Value = item.DateTime;
						
					// Subscribed only after the initial value is set, so that assignment is not
					// handled as a user change.
					this.DateTimePickerWidget.ValueChanged += this.OnDateTimePickerWidgetValueChanged;
				}
			}
			else
			{
				bool visible = this.DateTimePickerWidget.Visibility == ViewStates.Visible;
				this.DateTimePickerWidget.Visibility = !visible ? ViewStates.Visible : ViewStates.Gone;
				if (!visible)
				{
					item.RestoreLastDate();
					this.DateTimePickerWidget.Value = item.DateTime;
				}
			}
			// Showing or hiding the picker changes the row height, so the parent must lay out
			// again.
			this._owner.Parent?.RaiseLayoutChanged();

		} //method: ToogleDateTimePicker

		/// <summary>
		/// Tapping the second caption behaves like tapping the row.
		/// </summary>
		private void OnCaption2WidgetClick(object sender, EventArgs e)
		{
			this.OnClick();

		} //method: OnCaption2WidgetClick

		private async void OnSwitchWidgetCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// Waits for the switch animation before expanding or collapsing the picker.
			await UIHelper.AnimationDuration();

			if (e.IsChecked)
			{
				this.ToogleDateTimePicker();
			}
			else
			{
				// Switching off clears the date; the picker is hidden.
				this.DateTimePickerWidget?.SetVisible(false);
				((DetailDateTimeItem)this._owner).DateTime = DateTime.MinValue;
			}

		} //method: OnSwitchWidgetCheckedChange

		private void OnDateTimePickerWidgetValueChanged(object sender, EventArgs e)
		{
			((DetailDateTimeItem)this._owner).DateTime = this.DateTimePickerWidget.Value;

		} //method: OnDateTimePickerWidgetValueChanged

		#endregion

		#region Methods (protected)

		protected override void InitializeWidgets()
		{
			this.IconWidget = this.FindViewById<ImageView>(Resource.Id.detail_item_icon);
			this.CaptionWidget = this.FindViewById<TextView>(Resource.Id.detail_item_caption);
			this.Caption2Widget = this.FindViewById<TextView>(Resource.Id.detail_item_caption2);
			this.SwitchWidget = this.FindViewById<SwitchCompat>(Resource.Id.detail_item_switch);
			this.ErrorWidget = this.FindViewById<TextView>(Resource.Id.detail_item_error);
			this._pickerViewStub = this.FindViewById<ViewStub>(Resource.Id.detail_item_stub);

		} //method: InitializeWidgets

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
			if (this.DateTimePickerWidget != null)
			{
				this.DateTimePickerWidget.Dispose();
				this.DateTimePickerWidget = null;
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
			// The picker exists only after it has been opened once, so it may have no subscription
			// to remove.
			if (this.DateTimePickerWidget!=null)
				this.DateTimePickerWidget.ValueChanged -= this.OnDateTimePickerWidgetValueChanged;

		} //method: UnregisterEvents

		protected override void ConfigureWidgets()
		{
			base.ConfigureWidgets();
			DetailDateTimeItem item = (DetailDateTimeItem)this._owner;

			TextViewCompat.SetTextAppearance(this.Caption2Widget, this._owner.Parent.EditorTextAppearance);
			
			this.Caption2Widget.Text = item.Text;
			this.Caption2Widget.Enabled = item.Enabled;

			this.SwitchWidget.SetVisible(item.AllowEmptyDate);
			this.SwitchWidget.Enabled = item.Enabled;
			// The switch shows whether a date is set; an empty date leaves it off.
			this.SwitchWidget.Checked = item.DateTime != DateTime.MinValue;

		} //method: ConfigureWidgets

		public override void UpdateWidgets(string propertyName)
		{
			base.UpdateWidgets(propertyName);
			DetailDateTimeItem item = (DetailDateTimeItem)this._owner;

			switch (propertyName)
			{
				case nameof(DetailDateTimeItem.Text):
					this.Caption2Widget.Text = item.Text;
					break;

				case nameof(DetailDateTimeItem.Enabled):
					this.SwitchWidget.Enabled = this.Caption2Widget.Enabled = item.Enabled;
					break;

				case nameof(DetailDateTimeItem.PickerStyle):
					// Before the first inflation there is no picker; the style is applied when it
					// is created.
					if (this.DateTimePickerWidget != null)
						this.DateTimePickerWidget.PickerStyle = item.PickerStyle;
					break;

				case nameof(DetailDateTimeItem.AllowEmptyDate):
					this.SwitchWidget.SetVisible(item.AllowEmptyDate);
					break;
			} //switch

		} //method: UpdateWidgets

		protected override void OnClick()
		{
			base.OnClick();
			// The picker opens only when the item is enabled and the switch is on or not in use.
			if (this._owner.Enabled && (this.SwitchWidget.Checked || !((DetailDateTimeItem)this._owner).AllowEmptyDate))
				this.ToogleDateTimePicker();

		} //method: OnClick

		#endregion
	} //class: DetailDateTimeItemView
} //namespace
