/*
 * Wraps an Android DatePicker and TimePicker, inflated from one layout, into a control that holds
 * a single DateTime. Assigning Value clamps it to MaxAllowedPeriod and pushes it into both pickers
 * while _isInitializing is set, so the pickers' own change callbacks are ignored during that push.
 * User edits come back through OnDateChanged and OnTimeChanged. These rebuild the value and pass
 * the ValueChanged notification to TryRaiseValueChanged, which raises it at once right after
 * ClearEditorFocus or otherwise debounces it on a main-looper handler. PickerStyle chooses which
 * of the two pickers is visible.
 */
using System;
using System.Diagnostics;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Android.Text;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DateTimePicker : LinearLayout, DatePicker.IOnDateChangedListener, TimePicker.IOnTimeChangedListener
    {
        private DateTimePickerStyle _pickerStyle;
        private DateTime _value = DateTime.Now;
        /// <summary>
        /// Set only while InitializePickers writes into the pickers. The listener callbacks return
        /// early while it is true, so programmatic updates neither overwrite _value nor raise
        /// ValueChanged.
        /// </summary>
        private bool _isInitializing;

        private DatePicker _datePicker;
        private TimePicker _timePicker;
        /// <summary>
        /// Started by ClearEditorFocus and stopped by the next TryRaiseValueChanged, so it only
        /// marks the first change that follows a focus clear.
        /// </summary>
        private Stopwatch _clearFocusWatch;

        /// <summary>
        /// Bound to the main looper, so the delayed ValueChanged runs on the UI thread.
        /// </summary>
        private Android.OS.Handler _handler = new Android.OS.Handler(Android.OS.Looper.MainLooper);

        protected DateTimePicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DateTimePicker(Context context) : this(context, null)
        {
        }

        public DateTimePicker(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public DateTimePicker(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public DateTimePicker(Context context, IAttributeSet attrs,
             int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            var inflater = (Android.Views.LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            inflater.Inflate(Resource.Layout.DateTimePicker, this);

            _datePicker = FindViewById<DatePicker>(Resource.Id.datePicker);
            _timePicker = FindViewById<TimePicker>(Resource.Id.timePicker);
            // The date picker gets its listener later, through the Init call in InitializePickers.
            _timePicker.SetOnTimeChangedListener(this);
            // Uses a 24-hour clock when the current culture's short time pattern contains an
            // uppercase H, e.g. "HH:mm"; a pattern like "h:mm tt" gives the 12-hour view.
            var is24HourFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo != null && System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern.Contains("H");
            _timePicker.SetIs24HourView(is24HourFormat ? Java.Lang.Boolean.True : Java.Lang.Boolean.False);

            // Shows the initial value, which is DateTime.Now at construction.
            InitializePickers();
        }

        #region Events

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Control disposing

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _handler);
                DisposeHelper.DisposeAndNullify(ref _datePicker);

                if (_timePicker != null)
                {
                    _timePicker.SetOnTimeChangedListener(null);
                    DisposeHelper.DisposeAndNullify(ref _timePicker);
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        public DateTimePickerStyle PickerStyle
        {
            get { return _pickerStyle; }
            set
            {
                if (_pickerStyle != value)
                {
                    _pickerStyle = value;
                    RefreshLayout();
                }
            }
        }

        public TimePeriod MaxAllowedPeriod { get; set; }

        public DateTime Value
        {
            get { return _value; }
            set
            {
                // When the clamped value equals the stored one but differs from the input,
                // ValueChanged is not raised, but the pickers are still re-initialized from the
                // stored value.
                var validatedDateTime = GetValidatedDateTime(value);

                if (_value != validatedDateTime)
                {
                    _value = validatedDateTime;

                    InitializePickers();
                    OnValueChanged();
                }
                else if (validatedDateTime != value)
                {
                    InitializePickers();
                }
            }
        }

        private void RefreshLayout()
        {
            // A style outside these three cases leaves visibility as it is.
            switch (PickerStyle)
            {
                case DateTimePickerStyle.DateTime:
                    _datePicker.SetVisible(true, true);
                    _timePicker.SetVisible(true, true);

                    break;
                case Presentation.DateTimePickerStyle.Date:
                    _datePicker.SetVisible(true, true);
                    _timePicker.SetVisible(false, true);

                    break;
                case Presentation.DateTimePickerStyle.Time:
                    _datePicker.SetVisible(false, true);
                    _timePicker.SetVisible(true, true);

                    break;
            }
        }

        private void InitializePickers()
        {
            try
            {
                _isInitializing = true;

                // Android's DatePicker months are zero-based, so March (Month 3) is passed as 2.
                // Passing this also registers the control as the date listener.
                _datePicker.Init(_value.Year, _value.Month - 1, _value.Day, this);
                _timePicker.SetTime(_value.Hour, _value.Minute);
            }
            finally
            {
                _isInitializing = false;
            }
        }

        private DateTime GetValidatedDateTime(DateTime value)
        {
            // Undefined means no limit. Otherwise the value is clamped: one hour before Start
            // becomes Start, one hour after End becomes End, and values between them are kept.
            if (MaxAllowedPeriod == TimePeriod.Undefined)
            {
                return value;
            }

            if (value < MaxAllowedPeriod.Start)
            {
                value = MaxAllowedPeriod.Start;
            }
            else if (value > MaxAllowedPeriod.End)
            {
                value = MaxAllowedPeriod.End;
            }

            return value;
        }

        internal void ClearEditorFocus()
        {
            // Both pickers are checked, and the watch restarts for each one that had focus.
            if (_datePicker.HasFocus)
            {
                _clearFocusWatch = Stopwatch.StartNew();
                _datePicker.ClearFocus();
            }

            if (_timePicker.HasFocus)
            {
                _clearFocusWatch = Stopwatch.StartNew();
                _timePicker.ClearFocus();
            }
        }

        private void TryRaiseValueChanged()
        {
            // A change that arrives within 100 ms of ClearEditorFocus is raised immediately.
            // Stopping the watch sends later changes to the debounce path.
            if (_clearFocusWatch?.IsRunning ?? false)
            {
                _clearFocusWatch.Stop();

                if (_clearFocusWatch.ElapsedMilliseconds < 100)
                {
                    OnValueChanged();

                    return;
                }
            }

            // Debounce: any pending post is removed and a new one is scheduled 500 ms out, so a
            // burst of spinner changes raises ValueChanged once, after the last of them.
            _handler.RemoveCallbacks(OnValueChanged);
            _handler.PostDelayed(OnValueChanged, 500);
        }

        public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            if (_isInitializing)
            {
                return;
            }

            // monthOfYear is zero-based, so 1 becomes February (2). The time of day is kept and
            // seconds are reset to zero.
            _value = new DateTime(year, monthOfYear + 1, dayOfMonth, _value.Hour, _value.Minute, 0);

            TryRaiseValueChanged();
        }

        public void OnTimeChanged(TimePicker view, int hourOfDay, int minute)
        {
            if (_isInitializing)
            {
                return;
            }

            // Keeps the current date, replaces hour and minute, and drops seconds.
            _value = new DateTime(_value.Year, _value.Month, _value.Day, hourOfDay, minute, 0);

            TryRaiseValueChanged();
        }
    }
}
