/*
 * A composite control that edits a TimePeriod using two DateTimePicker children, start and end,
 * which a tab layout shows one at a time. Assigning Value validates the period by clamping it into
 * MaxAllowedPeriod and, if asked, widening it to whole minutes. It then stores the period, loads
 * it into both pickers and raises ValueChanged right away. Edits in either picker build a new
 * period with start no later than end and feed it back through Value. The _isInitializing flag
 * makes the pickers' own change events ignore writes that come from this control.
 */
namespace Fenrovo.CompactFramework.UI.Controls
{
	using System;
	using Android.Content;
	using Android.Runtime;
	using Android.Support.Design.Widget;
	using Android.Util;
	using Android.Views;
	using Android.Widget;
	using Presentation;
	using Fenrovo.CompactFramework.Utils;

	public class PeriodPicker : LinearLayout
	{
		//------------------------------------------------------------
		#region Fields

		private DateTimePickerStyle _pickerStyle;
		private TimePeriod _value;
		/// <summary>
		/// True only while InitializePickers writes the children, so their ValueChanged handlers
		/// return early instead of re-entering Value.
		/// </summary>
		private bool _isInitializing;
		private TabLayout _tabLayout;
		private DateTimePicker _pickerStart;
		private DateTimePicker _pickerEnd;

		#endregion

		//------------------------------------------------------------
		#region Ctors

		protected PeriodPicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public PeriodPicker(Context context)
			: this(context, null) { }

		public PeriodPicker(Context context, IAttributeSet attrs)
			: this(context, attrs, 0) { }

		public PeriodPicker(Context context, IAttributeSet attrs, int defStyleAttr)
			: this(context, attrs, defStyleAttr, 0) { }

		public PeriodPicker(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
			: base(context, attrs, defStyleAttr, defStyleRes)
		{
			var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
			inflater.Inflate(Resource.Layout.PeriodPicker, this);

			_tabLayout = FindViewById<TabLayout>(Resource.Id.tabLayout);
			_tabLayout.TabSelected += _tabLayout_TabSelected;
			_pickerStart = FindViewById<DateTimePicker>(Resource.Id.pickerStart);
			_pickerStart.ValueChanged += _pickerStart_ValueChanged;
			_pickerEnd = FindViewById<DateTimePicker>(Resource.Id.pickerEnd);
			_pickerEnd.ValueChanged += _pickerEnd_ValueChanged;
			// Loads the current _value into both pickers at construction, with their change
			// handlers already attached.
			InitializePickers();
		}

		#endregion

		//------------------------------------------------------------
		#region Public API

		public event EventHandler ValueChanged;

		protected virtual void OnValueChanged() => ValueChanged?.Invoke(this, EventArgs.Empty);

		#endregion

		//------------------------------------------------------------
		#region Overrides

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_tabLayout != null)
				{
					_tabLayout.TabSelected -= _tabLayout_TabSelected;
					DisposeHelper.DisposeAndNullify(ref _tabLayout);
				}
				if (_pickerStart != null)
				{
					_pickerStart.ValueChanged -= _pickerStart_ValueChanged;
					DisposeHelper.DisposeAndNullify(ref _pickerStart);
				}
				if (_pickerEnd != null)
				{
					_pickerEnd.ValueChanged -= _pickerEnd_ValueChanged;
					DisposeHelper.DisposeAndNullify(ref _pickerEnd);
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		//------------------------------------------------------------
		#region Properties

		public DateTimePickerStyle PickerStyle
		{
			get { return _pickerStyle; }
			set
			{
				if (_pickerStyle != value)
				{
					_pickerStyle = value;
					// Both children share the style; GetPeriodKind turns it into the kind of each
					// period built from picker edits.
					_pickerStart.PickerStyle = _pickerStyle;
					_pickerEnd.PickerStyle = _pickerStyle;
				}
			}
		}

		/// <summary>
		/// When set, Start gets second 0 and End gets second 59: 10:15:30 to 10:20:10 becomes
		/// 10:15:00 to 10:20:59. AdjustDateTime also drops milliseconds.
		/// </summary>
		public bool ConsiderFullMinute { get; set; }

		public TimePeriod MaxAllowedPeriod { get; set; }

		public TimePeriod Value
		{
			get { return _value; }
			set
			{
				// If validation changed the input but the result equals the stored period, no
				// event is raised. The pickers are still reloaded so they show the clamped value
				// rather than the one the user picked.
				TimePeriod validatedValue = GetValidatedPeriod(value);
				if (_value != validatedValue)
				{
					_value = validatedValue;
					InitializePickers();
					OnValueChanged();
					return;
				}
				if (validatedValue != value)
				{
					InitializePickers();
				}
			}
		}

		#endregion

		//------------------------------------------------------------
		#region Private API

		private void InitializePickers()
		{
			// The finally block clears the flag even if assigning a picker throws, so later user
			// edits are not ignored.
			try
			{
				_isInitializing = true;
				_pickerStart.Value = _value.Start;
				_pickerEnd.Value = _value.End;
			}
			finally
			{
				_isInitializing = false;
			}
		}

		private DateTime AdjustDateTime(DateTime value, int second) => new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, second);

		private TimePeriod GetValidatedPeriod(TimePeriod period)
		{
			// Clamping only moves Start forward and End back, and only when a limit is defined.
			if (MaxAllowedPeriod != TimePeriod.Undefined)
			{
				if (period.Start < MaxAllowedPeriod.Start)
				{
					period.Start = MaxAllowedPeriod.Start;
				}
				if (period.End > MaxAllowedPeriod.End)
				{
					period.End = MaxAllowedPeriod.End;
				}
			}

			if (ConsiderFullMinute)
			{
				period.Start = AdjustDateTime(period.Start, 0);
				period.End = AdjustDateTime(period.End, 59);
			}

			return period;
		}

		private TimePeriodKind GetPeriodKind()
		{
			switch (PickerStyle)
			{
				case DateTimePickerStyle.DateTime:
					return TimePeriodKind.DateTime;
				case DateTimePickerStyle.Date:
					return TimePeriodKind.Date;
				case DateTimePickerStyle.Time:
					return TimePeriodKind.Time;
				default:
					// Any style outside the three mapped here throws, so edits made under such a
					// style cannot build a period.
					throw new BugCheckException("Unknown PickerStyle");
			}
		}

		private async void _tabLayout_TabSelected(object sender, TabLayout.TabSelectedEventArgs e)
		{
			// The picker swap waits for the tab animation to finish. Tab 0 shows the start picker,
			// tab 1 the end picker, and any other position hides both.
			await UI.UIHelper.AnimationDuration();
			_pickerStart.SetVisible(e.Tab.Position == 0);
			_pickerEnd.SetVisible(e.Tab.Position == 1);
		}

		private void _pickerStart_ValueChanged(object sender, EventArgs e)
		{
			if (_isInitializing)
			{
				return;
			}

			DateTime newStartValue = _pickerStart.Value;
			DateTime newEndValue = _pickerEnd.Value;
			// Moving start past end pulls end along with it: start 12:00 with end 11:00 gives
			// 12:00 to 12:00.
			if (newStartValue > newEndValue)
			{
				newEndValue = newStartValue;
			}
			Value = new TimePeriod(newStartValue, newEndValue, GetPeriodKind());
		}

		private void _pickerEnd_ValueChanged(object sender, EventArgs e)
		{
			if (_isInitializing)
			{
				return;
			}

			DateTime newStartValue = _pickerStart.Value;
			DateTime newEndValue = _pickerEnd.Value;
			// Moving end before start pulls start back to it, so the period never reaches Value
			// reversed from picker edits.
			if (newEndValue < newStartValue)
			{
				newStartValue = newEndValue;
			}
			Value = new TimePeriod(newStartValue, newEndValue, GetPeriodKind());
		}

		#endregion

	}
}
