/*
 * Keeps a nullable decimal clamped to a minimum/maximum range and shows it as formatted text in a
 * single-line, right-aligned input field. User edits pass through an EditTextTextBinding that
 * commits when focus changes. Its ValueChanging handler strips display decoration, converts the
 * text to a decimal and clamps it, and its ValueChanged handler then assigns the result to Value.
 * Setting Value clamps again, rewrites the editor text and raises ValueChanged only when the
 * stored value differs. The keyboard handler is either supplied by the caller or created lazily,
 * and only a lazily created one is disposed here.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Fenrovo.CompactFramework.Utils;
using TF = Fenrovo.CompactFramework.Utils.TypeHelper;
using DH = Fenrovo.CompactFramework.Utils.DisposeHelper;
using Fenrovo.CompactFramework.UI.Bindings;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class NumberEditText : Android.Support.Design.Widget.TextInputEditText
    {
        #region Static fields and properties
 
        public const decimal DefaultMinimumValue = decimal.MinValue;
        public const decimal DefaultMaximumValue = decimal.MaxValue;

        private const string DefaultDisplayFormat = "{0}";

        #endregion

        #region Instance fields

        /// <summary>
        /// Both bounds start at the full decimal range, so nothing is clamped until a range is set.
        /// </summary>
        private decimal _minValue = decimal.MinValue;
        private decimal _maxValue = decimal.MaxValue;
        /// <summary>
        /// Null means an empty field, and it survives only when AllowEmptyValue is true; otherwise
        /// CoerceValue turns it into 0.
        /// </summary>
        private decimal? _value;
        private int _decimalPlaces;
        private string _displayFormat = DefaultDisplayFormat;

        private EditTextTextBinding _editorBinding;
        private KeyboardHandler _keyboardHandler;
        /// <summary>
        /// True only when _keyboardHandler was created by the KeyboardHandler getter, which makes
        /// this control responsible for disposing it.
        /// </summary>
        private bool _isLocalKeyboardHandler;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// This constructor does not call Initialize, so no editor binding exists and UpdateEditor
        /// leaves the text untouched.
        /// </summary>
        protected NumberEditText(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

        public NumberEditText(Context context)
            : this(context, null) { 
        }

        public NumberEditText(Context context, IAttributeSet attrs)
            : base(context, attrs) {
            Initialize();
        }

        public NumberEditText(Context context, IAttributeSet attrs, int defStyleAttr)
			: base(context, attrs, defStyleAttr) {
			Initialize();
		}

		#endregion

        #region Events

        public event EventHandler ValueChanged;
        protected virtual void OnValueChanged() {
            ValueChanged?.Invoke(this, EventArgs.Empty); 
        }

        #endregion

        #region Instance Methods

        private void Initialize() {
            this.SetHorizontalAlignment(HorizontalAlignment.Right);
            this.SetSelectAllOnFocus(true);
            this.SetSingleLine(true);
            // Sets the input type from the current fields before the binding is created, so the
            // editor starts with the right keyboard.
            UpdateNumericInput();
            // Initialize editor:
            _editorBinding = new EditTextTextBinding(this, TextBindingType.FocusChange);
            _editorBinding.RegisterEvents();
            _editorBinding.ValueChanging += _editorBinding_ValueChanging;
            _editorBinding.ValueChanged += _editorBinding_ValueChanged;
        }

        /// <summary>
        /// The binding is unregistered and unsubscribed before it is disposed, so no late focus
        /// event can reach the handlers below.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (_editorBinding != null) {
                    _editorBinding.UnregisterEvents();
                    _editorBinding.ValueChanging  -= _editorBinding_ValueChanging;
                    _editorBinding.ValueChanged -= _editorBinding_ValueChanged;
                    DH.DisposeAndNullify(ref _editorBinding);
                }
                if (_isLocalKeyboardHandler) {
                    DH.DisposeAndNullify(ref _keyboardHandler);
                }
            }
            base.Dispose(disposing);
        }

        // Get/Set current value:
        public decimal? Value {
			get { return _value; }
			set {
				// Coercion happens before the comparison, so with MaxValue 10 and a current value
				// of 10, assigning 15 stores 10 and raises no event.
				value = CoerceValue(value);
				if (_value != value) {
					_value = value; 
                    UpdateEditor();
                    OnValueChanged();
                }
			}
		}

        public decimal MinValue {
            get { return _minValue; }
            set {
                if (_minValue != value) {
                    // The check uses the current maximum, so raising both bounds past the old
                    // maximum requires setting MaxValue first, or calling SetRange.
                    if (value > _maxValue) {
                        throw new InvalidOperationException("NumberPicker MinValue should be less than MaxValue.");
                    }
                    _minValue = value;
                    UpdateNumericInput();
                }
            }
        }

        public decimal MaxValue {
            get { return _maxValue; }
            set {
                if (_maxValue != value) {
                    if (value < _minValue) {
                        throw new InvalidOperationException("NumberPicker MaxValue should be greater than MaxValue.");
                    }
                    _maxValue = value;
                }
            }
        }
        
        public bool AllowEmptyValue { get; set; }

        public string DisplayFormat {
            get { return _displayFormat; }
            set {
				if (string.IsNullOrEmpty(value)) {
					value = DefaultDisplayFormat;
				}
                if (_displayFormat != value) {
                    _displayFormat = value;
                    UpdateEditor();
                }
            }
        }

        public int DecimalPlaces {
            get { return _decimalPlaces; }
            set {
                Guard.ArgumentLessThan(value, "value", 0);
                if (_decimalPlaces != value) {
                    _decimalPlaces = value;
                    UpdateNumericInput();
                }
            }
        }

        /// <summary>
        /// Validates the pair once and then assigns both bounds together, so the order in which
        /// they are set does not matter.
        /// </summary>
        public void SetRange(decimal minValue, decimal maxValue) {
            if (minValue > maxValue) {
                throw new InvalidOperationException("NumberPicker MinValue should be less than MaxValue.");
            }
            SetInterval(minValue, maxValue);
        }

		// This method is used to update the editableDecimal's value without invoking ValueChanged
		public void SetValue(decimal? value, bool suppressEvents = true) {
            // This path stores the coerced value and refreshes the text without comparing it to
            // the old value or raising ValueChanged.
            if (suppressEvents) {
                _value = CoerceValue(value);
                UpdateEditor();
            }
            else {
                Value = value;
            }
        }

		// This is a faster way to set the min and max because we blow past datachecking
		internal void SetInterval(decimal minValue, decimal maxValue) {
			// No validation is done here, so callers must pass minValue <= maxValue themselves.
			_minValue = minValue;
			_maxValue = maxValue;
            UpdateNumericInput();
        }

        #region Keyboard

        public void SetKeyboardHandler(KeyboardHandler keyboardHandler) {
            // A handler this control created is disposed before it is replaced; the new one stays
            // owned by the caller.
            if (_isLocalKeyboardHandler) {
                DH.DisposeAndNullify(ref _keyboardHandler);
            }
            _keyboardHandler = keyboardHandler;
            _isLocalKeyboardHandler = false;
        }

        protected KeyboardHandler KeyboardHandler {
            get {
                // Created on first access and marked as owned, so Dispose will release it.
                if (_keyboardHandler == null) {
                    _keyboardHandler = new KeyboardHandler(Context);
                    _isLocalKeyboardHandler = true;
                }
                return _keyboardHandler;
            }
        }

        #endregion

        #region Misc Private Instance Methods

        /// <summary>
        /// With a range of 0..100, 150 becomes 100 and -5 becomes 0; a null with AllowEmptyValue
        /// false becomes 0 without being checked against the range.
        /// </summary>
        private decimal? CoerceValue(decimal? value) {
            if (value != null) {
                if (value < MinValue) {
                    value = MinValue;
                }
                else if (value > MaxValue) {
                    value = MaxValue;
                }
            }
            else if(!AllowEmptyValue) {
                value = 0;
            }
            return value;
        }

		private string GetTextFromValue(decimal? value) {
            if (value == null) {
                return string.Empty;
            }
            // A custom format such as "{0} kg" is applied with string.Format; only the default
            // format uses DecimalPlaces.
            if (DisplayFormat != DefaultDisplayFormat) {
                return string.Format(DisplayFormat, value);
            }
            return FormattingHelper.FormatDecimalValue(value.Value, DecimalPlaces);
        }

        private string RemoveDisplayFormat(string text) {
            if (DisplayFormat == DefaultDisplayFormat) {
                return text;
            }
            // Removes ASCII letters and spaces so that "12.5 kg" becomes "12.5" before it is
            // converted.
            return System.Text.RegularExpressions.Regex.Replace(text, "[A-Za-z ]", string.Empty);
        }

        private void UpdateNumericInput() {
            // A decimal separator is allowed only when DecimalPlaces > 0, and a sign only when the
            // minimum is negative.
            this.SetNumericInput(_decimalPlaces > 0, _minValue < 0);
        }

        private void UpdateEditor() {
            // Reads the stored, already coerced value, so the text always shows the clamped
            // number.
            _editorBinding?.UpdateTarget(GetTextFromValue(Value));
        }

        #endregion

        #endregion

        #region Event handlers

        private void _editorBinding_ValueChanging(object sender, BindingValueChangingEventArgs e) {
            // Be sensitive to whatever we get back from the editor:
            var text = RemoveDisplayFormat(Convert.ToString(e.ProposedValue));
            // Replaces the proposed text with a clamped decimal, so the binding commits a number
            // rather than the raw text.
            e.ProposedValue = CoerceValue((decimal?)TF.ConvertValue(text, typeof(decimal?)));
        }

        private void _editorBinding_ValueChanged(object sender, BindingValueChangedEventArgs e) {
            // Going through the setter clamps the value again, and it raises ValueChanged only if
            // the committed number differs from the stored one.
            Value = (e.NewValue == null) ? (decimal?)null : Convert.ToDecimal(e.NewValue);
        }

        #endregion
    }
}
