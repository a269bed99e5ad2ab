/*
 * A composite Android control that edits an optional decimal within a range, built from an
 * inflated layout with a caption label, decrement and increment buttons and a text editor. Every
 * change goes through CoerceValue and then UpdateEditor: the Value setter, the two buttons, and
 * text typed into the editor, which the EditTextTextBinding passes through its ValueChanging and
 * ValueChanged events. The Value setter raises ValueChanged through a 200 ms delayed post, and
 * SetValue can store a value without raising it at all. Focus and enabled state are forwarded to
 * the inner editor, and a keyboard handler shows or hides the soft keyboard as the editor gains or
 * loses focus.
 */
namespace Fenrovo.CompactFramework.UI.Controls
{
	using System;
	using System.Runtime.CompilerServices;
	using Android.Content;
	using Android.Graphics;
	using Android.Runtime;
	using Android.Util;
	using Android.Views;
	using Android.Views.InputMethods;
	using Android.Widget;
	using Bindings;
	using Presentation;
	using Android.Support.V7.Widget;
	using Fenrovo.CompactFramework.Utils;

	public class NumberPicker : RelativeLayout
	{

		//------------------------------------------------------------
		#region Constants

		public static readonly decimal DefaultMinimumValue = 0M;
		public static readonly decimal DefaultMaximumValue = 100M;

		#endregion

		//------------------------------------------------------------
		#region Fields

		private TextView _lblCaption;
		private ImageButton _btnDecrement;
		private ImageButton _btnIncrement;
		private EditText _txtEditor;
		private EditTextTextBinding _editorBinding;
		/// <summary>
		/// Starts as null and is coerced only when set, so the control shows empty text after
		/// construction even when AllowEmptyValue is false.
		/// </summary>
		private decimal? _value;
		private decimal _minValue;
		/// <summary>
		/// Starts at 100 with _minValue at 0, the same values as the public defaults; the MinValue
		/// and MaxValue setters check against these.
		/// </summary>
		private decimal _maxValue = 100;
		private int _decimalPlaces;
		/// <summary>
		/// Compared with DefaultDisplayFormat in GetTextFromValue to choose between string.Format
		/// and FormattingHelper.
		/// </summary>
		private string _displayFormat = DefaultDisplayFormat;
		private string _caption;
		private string _infoText;
		private UI.KeyboardHandler _keyboardHandler;
		/// <summary>
		/// True only when the KeyboardHandler getter created _keyboardHandler, which decides
		/// whether Dispose and SetKeyboardHandler dispose it.
		/// </summary>
		private bool _isLocalKeyboardHandler;
		private const string DefaultDisplayFormat = "{0}";

		#endregion

		//------------------------------------------------------------
		#region Ctors

		protected NumberPicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public NumberPicker(Context context)
			: this(context, null) { }

		public NumberPicker(Context context, IAttributeSet attrs)
			: this(context, attrs, 0) { }

		public NumberPicker(Context context, IAttributeSet attrs, int defStyleAttr)
			: this(context, attrs, defStyleAttr, 0) { }

		public NumberPicker(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
			: base(context, attrs, defStyleAttr, defStyleRes)
		{
			var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
			// Attaching to this layout makes the inflated children its own, which the FindViewById
			// calls below rely on.
			inflater.Inflate(Resource.Layout.NumberPicker, this, true);

			Focusable = FocusableInTouchMode = true;
			_lblCaption = FindViewById<TextView>(Resource.Id.number_picker_lbl_caption);
			_btnDecrement = FindViewById<ImageButton>(Resource.Id.number_picker_btn_decrement);
			_btnDecrement.Click += _btnDecrement_Click;
			_btnIncrement = FindViewById<ImageButton>(Resource.Id.number_picker_btn_increment);
			_btnIncrement.Click += _btnIncrement_Click;
			_txtEditor = FindViewById<EditText>(Resource.Id.number_picker_txt_editor);
			_txtEditor.SetHorizontalAlignment(HorizontalAlignment.Center);
			_txtEditor.SetInputType(TextInputType.Number);
			// Selecting everything on focus lets a new number replace the old one instead of being
			// inserted into it.
			_txtEditor.SetSelectAllOnFocus(true);
			_txtEditor.EditorAction += _txtEditor_EditorAction;
			_txtEditor.FocusChange += _txtEditor_FocusChange;
			// Typed text comes back through this binding: ValueChanging coerces the proposed value
			// and ValueChanged stores it in Value.
			_editorBinding = new EditTextTextBinding(_txtEditor, TextBindingType.FocusChange);
			_editorBinding.RegisterEvents();
			_editorBinding.ValueChanging += _editorBinding_ValueChanging;
			_editorBinding.ValueChanged += _editorBinding_ValueChanged;

			if (attrs != null)
			{
				// Only the caption is read from XML attributes, and the typed array is recycled
				// right after.
				var typedArray = TintTypedArray.ObtainStyledAttributes(Context, attrs, Resource.Styleable.NumberPicker, defStyleAttr, 0);
				Caption = typedArray.GetString(Resource.Styleable.NumberPicker_caption);
				typedArray.Recycle();
			}

			// _value is still null here, so this writes empty text to the editor.
			UpdateEditor();
		}


		#endregion

		//------------------------------------------------------------
		#region Public API

		public event EventHandler ValueChanged;
		/// <summary>
		/// Called only from the delayed post in TryRaiseValueChanged; SetValue with suppressEvents
		/// true never reaches it.
		/// </summary>
		protected virtual void OnValueChanged() => ValueChanged?.Invoke(this, EventArgs.Empty);

		#endregion

		//------------------------------------------------------------
		#region Overrides

		protected override void Dispose(bool disposing)
		{
			// Each child's handlers are detached before it is disposed; the keyboard handler is
			// disposed only if this control created it.
			if (disposing)
			{
				DisposeHelper.DisposeAndNullify(ref _lblCaption);
				if (_btnDecrement != null)
				{
					_btnDecrement.Click -= _btnDecrement_Click;
					DisposeHelper.DisposeAndNullify(ref _btnDecrement);
				}
				if (_btnIncrement != null)
				{
					_btnIncrement.Click -= _btnIncrement_Click;
					DisposeHelper.DisposeAndNullify(ref _btnIncrement);
				}
				if(_editorBinding != null)
				{
					_editorBinding.UnregisterEvents();
					_editorBinding.ValueChanging -= _editorBinding_ValueChanging;
					_editorBinding.ValueChanged -= _editorBinding_ValueChanged;
					DisposeHelper.DisposeAndNullify(ref _editorBinding);
				}
				if (_txtEditor != null)
				{
					_txtEditor.OnFocusChangeListener = null;
					_txtEditor.EditorAction -= _txtEditor_EditorAction;
					_txtEditor.FocusChange -= _txtEditor_FocusChange;
					DisposeHelper.DisposeAndNullify(ref _txtEditor);
				}
				if (_isLocalKeyboardHandler)
				{
					DisposeHelper.DisposeAndNullify(ref _keyboardHandler);
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Reports focus while the inner editor holds it, because focus requests are redirected
		/// there.
		/// </summary>
		public override bool IsFocused => base.IsFocused || _txtEditor.IsFocused;

		public override bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;
				_btnDecrement.Enabled = _btnIncrement.Enabled = _txtEditor.Enabled = value;
			}
		}

		public override bool RequestFocus(FocusSearchDirection direction, Rect previouslyFocusedRect)
			=> _txtEditor.RequestFocus(direction, previouslyFocusedRect);

		public override void ClearFocus() => _txtEditor.ClearFocus();

		/// <summary>
		/// Only this view's own state is saved and restored. The children use the same IDs in every
		/// picker, so their state is not saved or restored.
		/// </summary>
		protected override void DispatchSaveInstanceState(SparseArray container) => this.DispatchFreezeSelfOnly(container);

		protected override void DispatchRestoreInstanceState(SparseArray container) => this.DispatchThawSelfOnly(container);

		#endregion

		//------------------------------------------------------------
		#region Properties

		public decimal? Value
		{
			get { return _value; }
			set
			{
				// Coercion runs before the comparison. With range 0..100 and a current value of
				// 100, setting 150 gives 100, so nothing is updated or raised.
				value = CoerceValue(value);
				if (_value != value)
				{
					_value = value;
					UpdateEditor();
					TryRaiseValueChanged();
				}
			}
		}

		public decimal MinValue
		{
			get { return _minValue; }
			set
			{
				if (_minValue != value)
				{
					// Changing the range does not coerce the current Value again. Moving from
					// 0..100 to 200..300 this way throws, because MinValue is set while MaxValue
					// is still 100; SetRange avoids this.
					if (value > _maxValue)
					{
						throw new InvalidOperationException("NumberPicker MinValue should be less than MaxValue.");
					}
					_minValue = value;
				}
			}
		}

		public decimal MaxValue
		{
			get { return _maxValue; }
			set
			{
				if (_maxValue != value)
				{
					if (value < _minValue)
					{
						throw new InvalidOperationException("NumberPicker MaxValue should be greater than MinValue.");
					}
					_maxValue = value;
				}
			}
		}

		/// <summary>
		/// The step the buttons add or subtract; it is not checked for zero or sign.
		/// </summary>
		public decimal Increment { get; set; } = 1M;

		public bool AllowEmptyValue { get; set; }

		public string DisplayFormat
		{
			get { return _displayFormat; }
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					value = DefaultDisplayFormat;
				}
				if (_displayFormat != value)
				{
					_displayFormat = value;
					UpdateEditor();
				}
			}
		}

		public int DecimalPlaces
		{
			get { return _decimalPlaces; }
			set
			{
				Guard.ArgumentLessThan(value, nameof(value), 0);
				if (_decimalPlaces != value)
				{
					_decimalPlaces = value;
					// The input mode is rebuilt from DecimalPlaces > 0 and MinValue < 0 as they
					// stand now. This runs only when DecimalPlaces changes, so a later MinValue
					// change does not update it.
					_txtEditor.SetNumericInput(_decimalPlaces > 0, MinValue < 0);
				}
			}
		}

		public string Caption
		{
			get { return _caption; }
			set
			{
				if (_caption != value)
				{
					_caption = value;
					_lblCaption.Text = _caption;
					// The label is hidden whenever the caption is null or empty.
					_lblCaption.SetVisible(!string.IsNullOrEmpty(_caption));
				}
			}
		}

		public string InfoText
		{
			get { return _infoText; }
			set
			{
				if (_infoText != value)
				{
					_infoText = value;
				}
			}
		}

		#endregion

		//------------------------------------------------------------
		#region Public API

		public void SetRange(decimal minValue, decimal maxValue)
		{
			if (minValue > maxValue)
			{
				throw new InvalidOperationException("NumberPicker MinValue should be less than MaxValue.");
			}
			// Both bounds are written together, so the order-dependent checks of the two setters
			// never see a half-updated range.
			SetInterval(minValue, maxValue);
		}

		public void SetValue(decimal? value, bool suppressEvents = true)
		{
			// The default path stores the coerced value and refreshes the editor without comparing
			// it or raising ValueChanged; passing false goes through the Value setter.
			if (suppressEvents)
			{
				_value = CoerceValue(value);
				UpdateEditor();
				return;
			}
			Value = value;
		}

		internal void SetInterval(decimal minValue, decimal maxValue)
		{
			_minValue = minValue;
			_maxValue = maxValue;
		}

		public void SetKeyboardHandler(Fenrovo.CompactFramework.UI.KeyboardHandler keyboardHandler)
		{
			// Only a handler built by the KeyboardHandler getter is disposed before it is replaced;
			// one the caller supplied stays the caller's.
			if (_isLocalKeyboardHandler)
			{
				DisposeHelper.DisposeAndNullify(ref _keyboardHandler);
			}
			_keyboardHandler = keyboardHandler;
			// A caller-supplied handler is never disposed here. Passing null makes the getter
			// create a local one the next time it is used.
			_isLocalKeyboardHandler = false;
		}

		#endregion

		//------------------------------------------------------------
		#region Private & protected API

		protected Fenrovo.CompactFramework.UI.KeyboardHandler KeyboardHandler
		{
			get
			{
				if (_keyboardHandler == null)
				{
					// Created on first use and marked as local, so this control owns and disposes
					// it.
					_keyboardHandler = new Fenrovo.CompactFramework.UI.KeyboardHandler(Context);
					_isLocalKeyboardHandler = true;
				}
				return _keyboardHandler;
			}
		}

		/// <summary>
		/// Clamps into MinValue..MaxValue. With range 0..100, 150 gives 100 and -3 gives 0. A null
		/// stays null when AllowEmptyValue is true and otherwise becomes 0M, which is not clamped
		/// afterwards.
		/// </summary>
		private decimal? CoerceValue(decimal? value)
		{
			if (value != null)
			{
				if (value < MinValue)
				{
					value = MinValue;
				}
				else if (value > MaxValue)
				{
					value = MaxValue;
				}
			}
			else if (!AllowEmptyValue)
			{ 
				value = 0M; //--- if null value is not allowed do not show it in the editor
			}

			return value;
		}

		/// <summary>
		/// A custom format such as "{0:N1} kg" goes to string.Format; the default format uses
		/// FormattingHelper with DecimalPlaces.
		/// </summary>
		private string GetTextFromValue(decimal? value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			if (DisplayFormat != DefaultDisplayFormat)
			{
				return string.Format(DisplayFormat, value);
			}
			return FormattingHelper.FormatDecimalValue(value.Value, DecimalPlaces);
		}

		/// <summary>
		/// Reads Value rather than taking a parameter, so _value must be assigned before this is
		/// called.
		/// </summary>
		private void UpdateEditor() => _editorBinding.UpdateTarget(GetTextFromValue(Value));

		private void TryRaiseValueChanged()
		{
			// Removing the pending post first means a burst of changes raises one event. Three
			// taps 100 ms apart give a single ValueChanged 200 ms after the last tap.
			RemoveCallbacks(OnValueChanged);
			PostDelayed(OnValueChanged, 200);
		}

		private void _btnIncrement_Click(object sender, EventArgs e)
		{
			// Text in the editor that has not been committed yet counts if it is numeric. For
			// example, text "7" with Increment 1 becomes 8. If the text is not numeric and Value
			// is null, null plus Increment stays null and is then coerced.
			var value = TypeHelper.IsNumeric(_txtEditor.Text) ? (decimal?)Convert.ToDecimal(_txtEditor.Text) : Value;
			value += Increment;
			Value = value;
		}

		private void _btnDecrement_Click(object sender, EventArgs e)
		{
			var value = TypeHelper.IsNumeric(_txtEditor.Text) ? (decimal?)Convert.ToDecimal(_txtEditor.Text) : Value;
			value -= Increment;
			Value = value;
		}

		private void _editorBinding_ValueChanging(object sender, BindingValueChangingEventArgs e)
		{
			// The typed text is converted and clamped before the binding accepts it, so "250" with
			// MaxValue 100 is proposed as 100.
			e.ProposedValue = CoerceValue((decimal?)TypeHelper.ConvertValue(e.ProposedValue, typeof(decimal?)));
		}

		private void _editorBinding_ValueChanged(object sender, BindingValueChangedEventArgs e)
		{
			Value = (e.NewValue == null) ? (decimal?)null : Convert.ToDecimal(e.NewValue);
			if (e.IsProposedValueChanged)
			{
				// The Value setter already refreshes the editor when the value changes. This
				// second call covers coercion that produces the current value, such as typing 250
				// while Value is already 100, so that the editor shows 100 again.
				UpdateEditor();
			}
		}

		private void _txtEditor_EditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			// Any of these keyboard actions commits the entry: the text is reformatted, focus is
			// dropped and the keyboard is hidden.
			if (e.ActionId == ImeAction.Done || e.ActionId == ImeAction.Go || e.ActionId == ImeAction.Search || e.ActionId == ImeAction.Next || e.ActionId == ImeAction.Send)
			{
				UpdateEditor();
				_txtEditor.ClearFocus();
				KeyboardHandler?.SetKeyboardVisible(false);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Keyboard visibility follows editor focus, and the first focus change creates a local
		/// handler through the getter.
		/// </summary>
		private void _txtEditor_FocusChange(object sender, View.FocusChangeEventArgs e) => KeyboardHandler?.SetKeyboardVisible(e.HasFocus);

		#endregion

	}
}
