/*
 * Supplies Android list-row holders for questionnaire questions whose answers are integers,
 * numbers, dates, radio or check groups, or drop-down choices. It also supplies a text watcher
 * that the two numeric holders share. Each holder wires its widgets in InitializeViews and writes
 * user input to RowItem through SaveResponse or SaveEmptyResponse. Most save paths then call
 * UpdateWidgetResponse, so the widgets show the stored response and the read-only state reported
 * by the IQuestionOperation target. Handlers are detached while the code itself sets a widget
 * value, so that assignment is not saved back as user input. Dispose unhooks handlers and releases
 * the widgets the holder keeps.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;
using System.Diagnostics;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{     
    //Integer up&down
    internal class QuestionIntegerUpDownRowItemHolder : QuestionTextRowItemHolder2
    {
        #region fields
        private ImageView _increaseButton;
        private ImageView _decreaseButton;
        /// <summary>
        /// Base amount per tick. It is multiplied by _factor, whose sign sets the direction and
        /// whose size grows tenfold during a long press.
        /// </summary>
        private int _increseStep = 1;
        private int _factor = 1;
        /// <summary>
        /// Number mirrored from the text field. It is null when the text is not a plain integer,
        /// and a press then starts stepping from 0.
        /// </summary>
        private int? _value = null;
        /// <summary>
        /// Ticks since _factor last grew; ChangeFactor resets it to 1 at each growth.
        /// </summary>
        private int _consecutiveOperation = 0;
        /// <summary>
        /// Set by StopChangeValue and read by ChangeValue on every tick, so releasing the button
        /// ends the repeat at the next tick.
        /// </summary>
        private bool _stopChange = true;
        /// <summary>
        /// Count of ChangeValue callbacks treated as pending on the view's queue. The response is
        /// saved only when the count falls to zero.
        /// </summary>
        private int _countDelayAction = 0;
        /// <summary>
        /// Lower clamp applied to stepped values only; typed text is not clamped here.
        /// </summary>
        private int _minValue = 0;
        /// <summary>
        /// Pixel size of the 4 dp margin that the Move check in OnButtonTouch tolerates beyond the
        /// button edges.
        /// </summary>
        private int _expandTouchPx;
        private TextWatcherMathExpression _textWatcher;
        #endregion

        #region constructor
        /// <summary>
        /// Used when the runtime wraps an existing Java peer; no view setup happens here.
        /// </summary>
        public QuestionIntegerUpDownRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }


        public QuestionIntegerUpDownRowItemHolder(View itemView, IQuestionOperation questionOperation, int answerClassID)
            : base(itemView, questionOperation, answerClassID)
        {
        }

        #endregion

        #region IQuestionRowItemHolder
        /// <summary>
        /// Sets the text field up for number entry with the expression key listener and watcher, so
        /// text ending in '=' is evaluated in place. It then finds both step buttons and routes
        /// their touches to OnButtonTouch.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();
            this.EditTextWidget.InputType = InputTypes.ClassNumber;
            this.EditTextWidget.KeyListener = Fenrovo.CompactFramework.UI.MathExpressionKeyListener.GetInstance();
            this._textWatcher = new TextWatcherMathExpression();
            this.EditTextWidget.AddTextChangedListener(this._textWatcher);
            this._increaseButton = base.ItemView.FindViewById<ImageView>(Resource.Id.IncreaseButtonImageView);
            this._decreaseButton = base.ItemView.FindViewById<ImageView>(Resource.Id.DecreaseButtonImageView);

            // Button visibility follows the field's enabled state at setup only. Later read-only
            // changes just toggle Enabled in UpdateWidgetResponse.
            this._increaseButton.SetVisible(this.EditTextWidget.Enabled);
            this._decreaseButton.SetVisible(this.EditTextWidget.Enabled);

            //Invia touchable area
            _increaseButton.ExpandTouchArea(4);
            _decreaseButton.ExpandTouchArea(4);
            // Converts the same 4 used for the touch-area expansion into pixels, for the bounds
            // test on Move events.
            _expandTouchPx = MetricsHelper.ConvertDpToPx(base.ItemView.Context, 4); 

            this._increaseButton.Touch += OnButtonTouch;
            this._decreaseButton.Touch += OnButtonTouch;
        }

        /// <summary>
        /// The watcher is removed from the field before it is disposed, so the field keeps no
        /// listener whose peer has been released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.EditTextWidget != null)
                {
                    if (this._textWatcher != null)
                    {
                        this.EditTextWidget.RemoveTextChangedListener(this._textWatcher);
                        this._textWatcher.Dispose();
                        this._textWatcher = null;
                    }
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Empty text clears the response. Any other text is evaluated as an expression, and the
        /// result is stored in the row's database format.
        /// </summary>
        protected override void SaveWidgetResponse()
        {
            try
            {
                if (String.IsNullOrEmpty(this.EditTextWidget.Text))
                {
                    this.RowItem.SaveEmptyResponse();
                }
                else
                {
                    // A text that cannot be evaluated throws here. The catch below swallows it,
                    // and the previously stored response stays unchanged.
                    var value = Fenrovo.CompactFramework.Utils.MathExpression.Compute(this.EditTextWidget.Text);
                    this.RowItem.SaveResponse(this.RowItem.FormatDbResponse(value));
                }
            }
            catch
            {
                //Invalid expression
            }

            // Runs even after a failed expression, so _value and the button state are refreshed
            // from what the field holds now.
            this.UpdateWidgetResponse();
        }

        protected override void UpdateWidgetResponse()
        {
            base.UpdateWidgetResponse();
            int value;
            // Only plain integer text sets _value. A decimal such as "2.5", or an unfinished
            // expression, leaves it null.
            if (int.TryParse(this.EditTextWidget.Text, out value))
            {
                this._value = value;
            }
            else
            {
                this._value = null;
            }
            IQuestionOperation target;
            if (this._questionOperation.TryGetTarget(out target))
            {
                // Both step buttons are disabled together whenever the operation target reports
                // the question as read-only. If the target is no longer alive, their state is left
                // as it was.
                _decreaseButton.Enabled = _increaseButton.Enabled = !target.IsQuestionReadOnly(this.RowItem);
            }
        }

        #endregion

        #region events handlers
        /// <summary>
        /// A finger going down starts a repeating step in the button's direction. Lifting,
        /// cancelling or leaving the expanded bounds stops the repeat.
        /// </summary>
        private void OnButtonTouch(object source, View.TouchEventArgs args)
        {
            switch (args.Event.Action)
            {
                case MotionEventActions.Down:
                    // Stopping first means a new press restarts direction and speed instead of
                    // running alongside an earlier repeat.
                    this.StopChangeValue();
                    if (source.Equals(this._increaseButton))
                    {
                        this.StartChangeValue(true);
                    }
                    else if (source.Equals(this._decreaseButton))
                    {
                        this.StartChangeValue(false);
                    }
                    break;
                case MotionEventActions.Move:
                    var imageButton = source as ImageButton;
                    if (imageButton != null)
                    {
                        var x = args.Event.GetX();
                        var y = args.Event.GetY();
                        // Event coordinates are relative to the touched view. For example, with a
                        // 48 px button and a 12 px margin, a finger at x = 61 stops the repeat,
                        // while x = 59 keeps it going.
                        if (x < -_expandTouchPx || x > imageButton.Width + _expandTouchPx || y < -_expandTouchPx || y > imageButton.Height + _expandTouchPx)
                        {
                            //on leav ImageButton
                            this.StopChangeValue();
                        }
                    }
                    break;

                // Each way a gesture can end stops the stepping. The final value is saved by the
                // last ChangeValue tick.
                case MotionEventActions.Up:
                case MotionEventActions.Outside:
                case MotionEventActions.Cancel:
                        this.StopChangeValue();
                    break;
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Resets speed and direction, then posts the first tick 100 ms later. The counter records
        /// that one callback is now pending.
        /// </summary>
        private void StartChangeValue(bool increase)
        {
            this._consecutiveOperation = 0;
            this._factor = increase ? 1 : -1;
            this._stopChange = false;
            this._countDelayAction++;
            base.ItemView.PostDelayed(this.ChangeValue, 100);
        }

        private void StopChangeValue()
        {
            this._stopChange = true;
        }

        /// <summary>
        /// One tick of the repeat. It applies a step unless stopped, writes the value to the field,
        /// and either schedules the next tick or saves the response once nothing is pending.
        /// </summary>
        private void ChangeValue()
        {
            this._countDelayAction--;
            if (!this._stopChange)
            {
                // A field with no integer value is stepped from 0, so the first increase on empty
                // text shows 1.
                if (!this._value.HasValue)
                {
                    this._value = 0;
                }
                this._value = this._value + (this._increseStep * this._factor);
                // Decreases stop at _minValue; for example, 3 minus a step of 10 shows 0.
                if (this._value < this._minValue)
                {
                    this._value = this._minValue;
                }

                ChangeFactor();
                
                // Keeps a single repeat on the queue. When no other callback is counted as
                // pending, this one posts the next tick 300 ms later and records it.
                if (this._countDelayAction <= 0)
                {
                    base.ItemView.PostDelayed(this.ChangeValue, 300);
                    this._countDelayAction = 1;
                }
            }
            if (this._value.HasValue)
            {
                this.EditTextWidget.Text = this._value.ToString();
            }
            else
            {
                this.EditTextWidget.Text = String.Empty;
            }
            this.EditTextWidget.Invalidate();
            // A count of zero means the repeat has ended with nothing queued, so the final value
            // is saved once rather than on every tick.
            if (this._countDelayAction <= 0)
            {
                this._countDelayAction = 0;
                this.SaveWidgetResponse();
            }
        }

        /// <summary>
        /// Grows the step tenfold every tenth tick. Increasing from 0: ticks 1 to 10 add 1 each to
        /// reach 10, ticks 11 to 19 add 10 each to reach 100, and from tick 20 each tick adds 100.
        /// </summary>
        private void ChangeFactor()
        {
            this._consecutiveOperation++;
            if (this._consecutiveOperation >= 10)
            {
                this._consecutiveOperation = 1;
                this._factor *= 10;
            }
        }

        #endregion

    }

    //Numeric
    internal class QuestionNumericRowItemHolder : QuestionTextRowItemHolder2
    {
        #region fields

        /// <summary>
        /// Evaluates expressions typed with a trailing '=' and marks failed ones in red.
        /// </summary>
        private TextWatcherMathExpression _textWatcher;

        #endregion

        #region constructor
        public QuestionNumericRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }


        public QuestionNumericRowItemHolder(View itemView, IQuestionOperation questionOperation, int answerClassID)
            : base(itemView, questionOperation, answerClassID)
        {
        }

        #endregion

        #region IQuestionRowItemHolder
        /// <summary>
        /// Same number-entry setup as the integer holder, without step buttons.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();
            this.EditTextWidget.InputType = InputTypes.ClassNumber;
            this.EditTextWidget.KeyListener = Fenrovo.CompactFramework.UI.MathExpressionKeyListener.GetInstance();
            this._textWatcher = new TextWatcherMathExpression();
            this.EditTextWidget.AddTextChangedListener(this._textWatcher);
        }

        /// <summary>
        /// The watcher is removed from the field before it is disposed, so the field keeps no
        /// listener whose peer has been released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.EditTextWidget != null)
                {
                    if (this._textWatcher != null)
                    {
                        this.EditTextWidget.RemoveTextChangedListener(this._textWatcher);
                        this._textWatcher.Dispose();
                        this._textWatcher = null;
                    }
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Empty text clears the response; other text is evaluated and stored. An evaluation
        /// failure is swallowed, and the earlier stored response remains.
        /// </summary>
        protected override void SaveWidgetResponse()
        {
            try
            {
                if (!String.IsNullOrEmpty(this.EditTextWidget.Text))
                {
                    var value = Fenrovo.CompactFramework.Utils.MathExpression.Compute(this.EditTextWidget.Text);
                    this.RowItem.SaveResponse(this.RowItem.FormatDbResponse(value));
                }
                else
                {
                    this.RowItem.SaveEmptyResponse();
                }
            }
            catch
            {
                //Invalid expression
            }

            // Refreshes the widget from the stored response whether or not the save succeeded.
            this.UpdateWidgetResponse();
        }

        #endregion
    }

    #region Question Compound Button
    //DateTime
    internal class QuestionDateTimeRowItemHolder : QuestionRowItemHolder
    {
        #region Constructors
        public QuestionDateTimeRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The style is kept until the picker is first inflated, and it is applied to the picker at
        /// that point.
        /// </summary>
        public QuestionDateTimeRowItemHolder(View itemView, IQuestionOperation questionOperation, int answerClassID, DateTimePickerStyle pickerStyle)
            : base(itemView, questionOperation, answerClassID)
        {
            this.PickerStyle = pickerStyle;
        }
        #endregion

        #region Properties
        public SwitchCompat SwitchWidget
        {
            get; protected set;
        }

        /// <summary>
        /// Stays null until a date is first shown, because the picker lives in a ViewStub that
        /// ToggleVisibilityDateTime inflates.
        /// </summary>
        public DateTimePicker DateTimePickerWidget
        {
            get; protected set;
        }
        public DateTimePickerStyle PickerStyle
        {
            get; protected set;
        }
        #endregion

        #region IQuestionRowItemHolder
        /// <summary>
        /// Clicking either the question text or the response toggles the picker. The switch sets or
        /// clears the date response.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();
            
            this.SwitchWidget = base.ItemView.FindViewById<SwitchCompat>(Resource.Id.SwitchWidget);
            this.SwitchWidget.CheckedChange += OnSwitchWidget_CheckedChange;
            
            this.ResponseWidget.Click += OnResponseWidget_Click;
            this.QuestionWidget.Click += OnQuestionWidget_Click;
        }


        /// <summary>
        /// Unhooks the picker only if it was ever inflated. The response and question widgets are
        /// unhooked but not disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(this.SwitchWidget != null)
                {
                    this.SwitchWidget.CheckedChange -= OnSwitchWidget_CheckedChange;
                    this.SwitchWidget.Dispose();
                    this.SwitchWidget = null;
                }
                if(this.DateTimePickerWidget != null)
                {
                    this.DateTimePickerWidget.ValueChanged -= OnDateTimePickerWidget_ValueChanged;
                    this.DateTimePickerWidget.Dispose();
                    this.DateTimePickerWidget = null;
                }
                if(this.ResponseWidget != null)
                {
                    this.ResponseWidget.Click -= OnResponseWidget_Click;
                }
                if (this.QuestionWidget != null)
                {
                    this.QuestionWidget.Click -= OnQuestionWidget_Click;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebinding a row collapses the picker and sets the switch to show whether a date exists.
        /// The handler is detached, so this assignment does not save a new or empty response.
        /// </summary>
        protected override void OnUpdate(QuestionRowItem item, bool isExpanded, string highlightedText)
        {
            base.OnUpdate(item, isExpanded, highlightedText);
            if (this.DateTimePickerWidget != null)
            {
                this.DateTimePickerWidget.Visibility = ViewStates.Gone;
            }
            this.SwitchWidget.CheckedChange -= OnSwitchWidget_CheckedChange;
            this.SwitchWidget.Checked = item.DateTimeResponse.HasValue;
            this.SwitchWidget.CheckedChange += OnSwitchWidget_CheckedChange;

            IQuestionOperation target;
            if (this._questionOperation.TryGetTarget(out target))
            {
                // The switch and response text share one enabled state, taken from the read-only
                // check on this item.
                this.ResponseWidget.Enabled = this.SwitchWidget.Enabled = !target.IsQuestionReadOnly(item);
            }
        }
        #endregion

        #region Events handlers
        private void OnQuestionWidget_Click(object sender, EventArgs e)
        {
            this.ToggleVisibilityDateTime();
        }

        private void OnResponseWidget_Click(object sender, EventArgs e)
        {
            this.ToggleVisibilityDateTime();
        }

        /// <summary>
        /// The picker is shown only while a date response exists. On first use it is inflated from
        /// the stub and given the stored value; later calls flip it between visible and gone.
        /// </summary>
        private void ToggleVisibilityDateTime()
        {
            if (this.RowItem.DateTimeResponse.HasValue)
            {
                if (this.DateTimePickerWidget == null)
                {
                    var stublInflate = base.ItemView.FindViewById<ViewStub>(Resource.Id.dateTimePickerStub);
                    // Inflate replaces the stub in the layout, so a second FindViewById for the
                    // stub would return null. The inflated picker is kept in the property instead.
                    this.DateTimePickerWidget = stublInflate?.Inflate() as DateTimePicker;
                    if (this.DateTimePickerWidget != null)
                    {
                        this.DateTimePickerWidget.PickerStyle = this.PickerStyle;
                        this.DateTimePickerWidget.ValueChanged += OnDateTimePickerWidget_ValueChanged;
                    }
                    // Runs only on first inflation. A picker that is already there is given the
                    // stored response again each time it is shown.
                    this.DateTimePickerWidget.Value = this.RowItem.DateTimeResponse.Value;
                    this.DateTimePickerWidget.Visibility = ViewStates.Visible;
                }
                else
                {
                    // When reopening, the stored response is pushed into the picker with its
                    // handler detached, so the refresh is not saved back as a user change.
                    if (this.DateTimePickerWidget.Visibility != ViewStates.Visible)
                    {
                        this.DateTimePickerWidget.ValueChanged -= OnDateTimePickerWidget_ValueChanged;
                        this.DateTimePickerWidget.Value = this.RowItem.DateTimeResponse.Value;
                        this.DateTimePickerWidget.ValueChanged += OnDateTimePickerWidget_ValueChanged;
                    }
                    this.DateTimePickerWidget.Visibility = (this.DateTimePickerWidget.Visibility != ViewStates.Visible) ? ViewStates.Visible : ViewStates.Gone;
                }
            }
            else
            {
                // With no date stored, the picker is hidden and left inflated for later use.
                if (this.DateTimePickerWidget != null)
                {
                    this.DateTimePickerWidget.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Every picker change is saved at once in the row's database format.
        /// </summary>
        private void OnDateTimePickerWidget_ValueChanged(object sender, EventArgs e)
        {
            this.RowItem.SaveResponse(RowItem.FormatDbResponse(this.DateTimePickerWidget.Value));
            this.UpdateWidgetResponse();
        }

        /// <summary>
        /// Checking the switch stores the current time and opens the picker on that value.
        /// Unchecking clears the response, and the following toggle hides the picker because no
        /// date remains.
        /// </summary>
        private void OnSwitchWidget_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                this.RowItem.SaveResponse(this.RowItem.FormatDbResponse(DateTime.Now));
            }
            else
            {
                this.RowItem.SaveEmptyResponse();
            }

            this.UpdateWidgetResponse();

            this.ToggleVisibilityDateTime();
        }
        #endregion
    }

    //Question Compound Button
    internal class QuestionCompoundButtonRowItemHolder : QuestionRowItemHolder
    {
        #region Constructors
        public QuestionCompoundButtonRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// widthList sets the width the button group is laid out to in InitializeViews.
        /// </summary>
        public QuestionCompoundButtonRowItemHolder(View itemView, IQuestionOperation questionOperation, int answerClassID, int widthList)
                : base(itemView, questionOperation, answerClassID)
        {
            this.WidthList = widthList;
        }
        #endregion

        #region Properties
        protected int WidthList { get; set; }

        protected  QuestionGroupCompoundButtons GroupCompoundButtons
        {
            get; private set;
        }
        #endregion

        #region IQuestionRowItemHolder

        /// <summary>
        /// Measure(0, 0) measures the row with unspecified constraints before the group is
        /// configured. The group gets WidthList minus 100 for both width arguments; for example, a
        /// list width of 720 passes 620 twice.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();
            
            var ac = AnswerClass.GetByID(this._answerClassID);
            this.GroupCompoundButtons = base.ItemView.FindViewById<QuestionGroupCompoundButtons>(Resource.Id.GroupCompoundButtons);
            base.ItemView.Measure(0, 0);
            var width = this.WidthList - 100;
            this.GroupCompoundButtons.Configure(ac, width, width, false, 0);
            this.GroupCompoundButtons.ValueChanged += GroupCompoundButtons_ValueChanged;
        }

        /// <summary>
        /// Radio groups save the checked answer's ID as text, and check groups save their list of
        /// checked answers. Any other sender saves nothing but still refreshes.
        /// </summary>
        private void GroupCompoundButtons_ValueChanged(object sender, EventArgs e)
        {
            var radios = sender as QuestionGroupRadios;
            if (radios != null)
            {
                // With no radio checked, CheckedAnswer is null, so null is passed as the response.
                this.RowItem.SaveResponse(radios.CheckedAnswer?.ID.ToString());
            }
            else
            {
                var checks = sender as QuestionGroupChecks;
                if (checks != null)
                {
                    this.RowItem.SaveResponse(checks.CheckedAnswers);
                }
            }
            this.UpdateWidgetResponse();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.GroupCompoundButtons != null)
                {
                    this.GroupCompoundButtons.ValueChanged -= GroupCompoundButtons_ValueChanged;
                    this.GroupCompoundButtons.Dispose();
                    this.GroupCompoundButtons = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Pushes the stored response back into the group, choosing a single answer or a list
        /// according to the group's concrete type.
        /// </summary>
        protected override void UpdateWidgetResponse()
        {
            base.UpdateWidgetResponse();
            var radios = this.GroupCompoundButtons as QuestionGroupRadios;
            if (radios != null)
            {
                radios.CheckedAnswer = this.RowItem.AnswerResponse;
            }
            else
            {
                var checks = this.GroupCompoundButtons as QuestionGroupChecks;
                if (checks != null)
                {
                    checks.CheckedAnswers = this.RowItem.ListAnswersResponse;
                }
            }
            IQuestionOperation target;
            if (this._questionOperation.TryGetTarget(out target))
            {
                GroupCompoundButtons.Enabled = !target.IsQuestionReadOnly(this.RowItem);
            }
        }

        #endregion
    }
    #endregion

    #region Question Spinner
    //Question Spinner
    internal class QuestionSpinnerRowItemHolder : QuestionRowItemHolder
    {
        #region Fields
        /// <summary>
        /// Started when the code sets a selection itself. An ItemSelected event arriving within 200
        /// ms of that is treated as the spinner's own echo and ignored once.
        /// </summary>
        private Stopwatch _skipSelectEvent;
        /// <summary>
        /// Filter parent that the current adapter was built for. A change forces the answer list to
        /// be rebuilt.
        /// </summary>
        private int? _filterAnswersParentID;
        #endregion
        
        #region Constructors
        public QuestionSpinnerRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public QuestionSpinnerRowItemHolder(View itemView, IQuestionOperation questionOperation, int answerClassID)
                : base(itemView, questionOperation, answerClassID)
        {
        }
        #endregion

        #region Properties
        public AppCompatSpinner SpinnerWidget
        {
            get; protected set;
        }

        public ImageButton EditButtonWidget
        {
            get; protected set;
        }
        #endregion

        #region IQuestionRowItemHolder

        /// <summary>
        /// Fills the spinner with every answer of the answer class. When that class has no answers,
        /// no adapter is set and no selection handler is attached.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();

            SpinnerWidget = base.ItemView.FindViewById<AppCompatSpinner>(Resource.Id.SpinnerWidget);
            this._filterAnswersParentID = null;

            var answers = AnswerClass.GetByID(this._answerClassID)?.GetAnswers();
            if (answers != null)
            {
                this.SpinnerWidget.Adapter = new AnswersComboBoxAdapter(SpinnerWidget.Context, answers);

                // Setting an adapter can make the spinner report an initial selection. The
                // stopwatch lets OnSpinnerWidget_ItemSelected ignore that report.
                _skipSelectEvent = Stopwatch.StartNew();
                this.SpinnerWidget.ItemSelected += OnSpinnerWidget_ItemSelected;
            }

            EditButtonWidget = base.ItemView.FindViewById<ImageButton>(Resource.Id.EditButtonWidget);
            EditButtonWidget.Click += OnEditButtonWidget_Click;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.SpinnerWidget != null)
                {
                    this.SpinnerWidget.ItemSelected -= OnSpinnerWidget_ItemSelected;
                    this.SpinnerWidget.Dispose();
                    this.SpinnerWidget = null;
                }

                if (this.EditButtonWidget != null)
                {
                    this.EditButtonWidget.Click -= OnEditButtonWidget_Click;
                    this.EditButtonWidget.Dispose();
                    this.EditButtonWidget = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilds the adapter when the row's answer count or filter parent differs from what is
        /// shown. Otherwise it only moves the selection to the stored answer.
        /// </summary>
        protected override void UpdateWidgetResponse()
        {
            base.UpdateWidgetResponse();
            var answers = this.RowItem.GetAnswers();
            IQuestionOperation target;
            if (answers.Count != this.SpinnerWidget.Count || this._filterAnswersParentID != this.RowItem.FilterAnswersParentID)
            {
                //reload list answers data
                this._filterAnswersParentID = this.RowItem.FilterAnswersParentID;
                this.SpinnerWidget.ItemSelected -= OnSpinnerWidget_ItemSelected;
                var adapter = new AnswersComboBoxAdapter(SpinnerWidget.Context, answers);
                this.SpinnerWidget.Adapter = adapter;
                var selectedPosition = adapter.GetPositionByAnswerID(this.RowItem.QuestionResponse);
                // An answer ID that is not found gives -1. The adapter is then told to allow an
                // empty selection, and position 0 is shown.
                adapter.AllowEmptySelection = selectedPosition == -1;

                if (selectedPosition < 0) selectedPosition = 0;
                // The handler is detached for this SetSelection, so no skip timer is needed and
                // any leftover one is dropped.
                this._skipSelectEvent = null;
                this.SpinnerWidget.SetSelection(selectedPosition, false);

                this.SpinnerWidget.ItemSelected += OnSpinnerWidget_ItemSelected;
            }
            else
            {
                var adapter = this.SpinnerWidget.Adapter as AnswersComboBoxAdapter;
                if (adapter != null)
                {
                    var selectedPosition = adapter.GetPositionByAnswerID(this.RowItem.QuestionResponse);
                    adapter.AllowEmptySelection = selectedPosition == -1;
                    if (selectedPosition < 0) selectedPosition = 0;
                    // The selection is set only when it differs, and the skip timer is started so
                    // the resulting event is not saved back.
                    if (this.SpinnerWidget.SelectedItemPosition != selectedPosition)
                    {
                        this._skipSelectEvent = Stopwatch.StartNew();
                        this.SpinnerWidget.SetSelection(selectedPosition, false);
                    }
                }
            }
            if (this._questionOperation.TryGetTarget(out target))
            {
                this.SpinnerWidget.Enabled = !target.IsQuestionReadOnly(this.RowItem);
                // The edit button is shown only while the spinner can be changed.
                this.EditButtonWidget.SetVisible(this.SpinnerWidget.Enabled);
            }
        }

        /// <summary>
        /// Saves the ID of the item at the selected position. A null item clears the response, and
        /// no adapter means nothing is saved.
        /// </summary>
        protected override void SaveWidgetResponse()
        {
            var adapter = this.SpinnerWidget.Adapter as AnswersComboBoxAdapter;
            var selectedPosition = this.SpinnerWidget.SelectedItemPosition;
            if (adapter != null)
            {
                var item = adapter.GetItem(selectedPosition);
                if (item != null)
                {
                    this.RowItem.SaveResponse(item.ID.ToString());
                    // After a real answer is picked, the refresh posted here recomputes
                    // AllowEmptySelection against the new response. It runs after the current
                    // event has finished.
                    if (adapter.AllowEmptySelection)
                    {
                        this.SpinnerWidget.Post(this.UpdateWidgetResponse);
                    }
                }
                else
                {
                    this.RowItem.SaveEmptyResponse();
                }
            }
        }

        /// <summary>
        /// Selections reported within 200 ms of a code-driven change are dropped. Any later or
        /// user-driven selection is saved.
        /// </summary>
        private void OnSpinnerWidget_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            //skip fast select (side aeffect)
            if(this._skipSelectEvent != null && this._skipSelectEvent.IsRunning)
            {
                // The timer is used once: it is stopped and cleared, so only the first event after
                // a code-driven change can be skipped.
                this._skipSelectEvent.Stop();
                var millis = this._skipSelectEvent.ElapsedMilliseconds;
                this._skipSelectEvent = null;
                if (millis < 200) //skip events fired for less than 200ms
                {
                    return;
                }
            }
            //save and update
            this.SaveWidgetResponse();
        }

        /// <summary>
        /// Opens the spinner's drop-down, so the button acts as a second way to pick an answer.
        /// </summary>
        private void OnEditButtonWidget_Click(object sender, EventArgs e)
        {
            this.SpinnerWidget?.PerformClick();
        }
        #endregion
    }
    #endregion

    //Extension Watcher
    internal class TextWatcherMathExpression : Java.Lang.Object, ITextWatcher
    {
        #region constructors
        public TextWatcherMathExpression()
        {
        }
        public TextWatcherMathExpression(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
        #endregion

        #region fields
        /// <summary>
        /// Red span currently applied, kept so that ClearError can remove that exact span.
        /// </summary>
        private ForegroundColorSpan _spanColorRed;
        #endregion

        #region ITextWatcher

        /// <summary>
        /// Text containing '=' is evaluated with the '=' removed and replaced by its result. Text
        /// without '=' drops any error colour.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
            bool hasEqualSign = false;
            // Scans from the last character down to the second one and stops at the first '='
            // found.
            for (int i = s.Length() - 1; i > 0; i--)
            {
                if (s.CharAt(i) == '=')
                {
                    hasEqualSign = true;
                    break;
                }
            }
            if (hasEqualSign)
            {
                //test expression
                var str = s.ToString();
                // Every '=' is removed, not only the trailing one.
                str = str.Replace("=", "");

                try
                {
                    var result = Fenrovo.CompactFramework.Utils.MathExpression.Compute(str);
                    //show result max 4 decimals
                    s.Clear();
                    // Editing the text inside AfterTextChanged calls this method again. The new
                    // text has no '=', so that nested call only clears the error. For example, a
                    // result of 0.333333 shows as "0.3333" and a result of 6 shows as "6".
                    s.Append(result.ToString("0.####"));
                }
                catch (Exception)
                {
                    // The nested call triggered by Append clears any error first. SetError then
                    // runs afterwards, so the red mark survives.
                    s.Clear();
                    s.Append(str); //remove '='
                    
                    this.SetError(s);
                }
            }
            else
            {
                // An error mark stays until the user makes an edit that leaves no '=' in the text.
                this.ClearError(s);
            }
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
        }
        #endregion

        #region private methods
        /// <summary>
        /// The span covers the whole text, and inclusive ends let it grow over characters typed at
        /// either end. Each call replaces the field with a new span.
        /// </summary>
        public void SetError(IEditable s)
        {
            _spanColorRed = new Android.Text.Style.ForegroundColorSpan(Android.Graphics.Color.Red);
            s.SetSpan(_spanColorRed, 0, s.Length(), SpanTypes.InclusiveInclusive);
        }
        /// <summary>
        /// Removes and releases only the span held in the field. It does nothing when no error is
        /// marked.
        /// </summary>
        public void ClearError(IEditable s)
        {
            if (_spanColorRed != null)
            {
                s.RemoveSpan(_spanColorRed);
                _spanColorRed.Dispose();
                _spanColorRed = null;
            }
        }

        /// <summary>
        /// Releases the held span's peer before the base watcher is released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_spanColorRed != null)
            {
                _spanColorRed.Dispose();
                _spanColorRed = null;
            }
            base.Dispose(disposing);
        }
        #endregion
    }

 }
