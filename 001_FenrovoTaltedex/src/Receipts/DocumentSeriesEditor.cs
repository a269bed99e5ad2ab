/*
 * Edits a document series as three text boxes (prefix, number and suffix) and keeps them in sync
 * with one dot-joined Value string. Edits commit through each box's binding into the Prefix,
 * Number or Suffix setter. The setter validates, records messages in an error dictionary, writes
 * its part into a three-slot array and recomposes Value, which raises ErrorChanged and, if the
 * text changed, ValueChanged, before pushing the parts back into the boxes. SetValue goes the
 * other way: it splits a string into the parts, holding events back unless asked for them. Part
 * flags decide which boxes are enabled, visible and mandatory, and a keyboard handler, built here
 * or supplied, follows the boxes' focus.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Bindings;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using TaltedexProperties = Fenrovo.Taltedex.Properties;
using Presentation = Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Receipts
{
	public class DocumentSeriesEditor : LinearLayout, IKeyboardAwareControl
	{
		#region Constructors
		/// <summary>
		/// Used by the Android runtime to wrap an existing Java peer; it skips layout inflation and
		/// child setup.
		/// </summary>
		protected DocumentSeriesEditor(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		
		public DocumentSeriesEditor(Context context) : this(context, null) { }

		public DocumentSeriesEditor(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

		public DocumentSeriesEditor(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

		/// <summary>
		/// All public constructors end here. The layout must be inflated before the child boxes are
		/// looked up, and the part array must exist before UpdateEditor reads it, so these steps
		/// keep this order.
		/// </summary>
		public DocumentSeriesEditor(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			InflateLayout();

			SetupControlReferences();

			_internalValue = new string[PART_LENGTH];
			// Every slot starts as an empty string, never null, because GetTextFromValue trims
			// each slot.
			_internalValue[PART_PREFIX] = _internalValue[PART_NUMBER] = _internalValue[PART_SUFFIX] = string.Empty;
			UpdateEditor();
		} 
		#endregion
		#region Controller references
		private EditText _txtPrefix;
		private EditTextTextBinding _txtPrefixBinding;
		private TextView _lblPrefixSeparator;

		private EditText _txtNumber;
		private EditTextTextBinding _txtNumberBinding;

		private EditText _txtSuffix;
		private EditTextTextBinding _txtSuffixBinding;
		private TextView _lblSuffixSeparator;
		#endregion

		#region Fields
		/// <summary>
		/// Dot-joined series as last composed or as given to SetValue, for example "A.12.B".
		/// </summary>
		private string _value;
		private string _number;
		private int _minValue;
		/// <summary>
		/// Upper bound starting at DefaultMaximumValue; setting it to int.MaxValue turns off
		/// clamping in GetValidatedNumber.
		/// </summary>
		private int _maxValue = DefaultMaximumValue;
		private string _prefix;
		private string _suffix;
		private KeyboardHandler _keyboardHandler;
		/// <summary>
		/// True only when the KeyboardHandler getter built the handler, which makes this control
		/// responsible for disposing it.
		/// </summary>
		private bool _isLocalKeyboardHandler;
		private DocumentSeriesPartProperties _prefixProperties;
		private DocumentSeriesPartProperties _suffixProperties;
		/// <summary>
		/// One message per property name (Number, Prefix, Suffix), created on first use by the
		/// Errors property.
		/// </summary>
		private Dictionary<string, string> _errors;
		/// <summary>
		/// Prefix, number and suffix texts at indexes PART_PREFIX, PART_NUMBER and PART_SUFFIX;
		/// PutTextToValue joins them into Value.
		/// </summary>
		private string[] _internalValue;
		/// <summary>
		/// Set while SetValue parses a string, so the Number setter writes only its slot and leaves
		/// Value and its events alone.
		/// </summary>
		private bool _isSettingValue;
		#endregion
		#region Controller event handlers
		#region Events
		public event EventHandler ValueChanged;

		protected virtual void OnValueChanged()
		{
			ValueChanged?.Invoke(this, EventArgs.Empty);
		}

		public event EventHandler ErrorChanged;

		protected virtual void OnErrorChanged()
		{
			ErrorChanged?.Invoke(this, EventArgs.Empty);
		}
		#endregion
		#region Dispose
		/// <summary>
		/// Each binding drops its events and handlers before it and then its text box are disposed;
		/// the keyboard handler is disposed only when this control created it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_errors != null)
				{
					_errors.Clear();
					_errors = null;
				}

				if (_txtPrefixBinding != null)
				{
					_txtPrefixBinding.UnregisterEvents();
					_txtPrefixBinding.ValueChanged -= _txtPrefixBinding_ValueChanged;
					DisposeHelper.DisposeAndNullify(ref _txtPrefixBinding);
				}
				if (_txtPrefix != null)
				{
					_txtPrefix.OnFocusChangeListener = null;
					_txtPrefix.EditorAction -= _txtEditor_EditorAction;
					_txtPrefix.FocusChange -= _txtEditor_FocusChange;
					DisposeHelper.DisposeAndNullify(ref _txtPrefix);
				}
				if (_lblPrefixSeparator != null)
				{
					DisposeHelper.DisposeAndNullify(ref _lblPrefixSeparator);
				}

				if (_txtNumberBinding != null)
				{
					_txtNumberBinding.UnregisterEvents();
					_txtNumberBinding.ValueChanging -= _numberEditorBinding_ValueChanging;
					_txtNumberBinding.ValueChanged -= _numberEditorBinding_ValueChanged;
					DisposeHelper.DisposeAndNullify(ref _txtNumberBinding);
				}
				if (_txtNumber != null)
				{
					_txtNumber.OnFocusChangeListener = null;
					_txtNumber.EditorAction -= _txtEditor_EditorAction;
					_txtNumber.FocusChange -= _txtEditor_FocusChange;
					DisposeHelper.DisposeAndNullify(ref _txtNumber);
				}
				if (_txtSuffixBinding != null)
				{
					_txtSuffixBinding.UnregisterEvents();
					_txtSuffixBinding.ValueChanged -= _txtSuffixBinding_ValueChanged;
					DisposeHelper.DisposeAndNullify(ref _txtSuffixBinding);
				}
				if (_txtSuffix != null)
				{
					_txtSuffix.OnFocusChangeListener = null;
					_txtSuffix.EditorAction -= _txtEditor_EditorAction;
					_txtSuffix.FocusChange -= _txtEditor_FocusChange;
					DisposeHelper.DisposeAndNullify(ref _txtSuffix);
				}
				if (_lblSuffixSeparator != null)
				{
					DisposeHelper.DisposeAndNullify(ref _lblSuffixSeparator);
				}

				if (_isLocalKeyboardHandler)
				{
					DisposeHelper.DisposeAndNullify(ref _keyboardHandler);
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#endregion
		#region Base class implementations
		/// <summary>
		/// Reports focus when the container or any of its three boxes has it, since focus normally
		/// sits in a child box.
		/// </summary>
		public override bool IsFocused
		{
			get
			{
				return base.IsFocused ||
					(_txtPrefix?.IsFocused ?? false) ||
					(_txtNumber?.IsFocused ?? false) ||
					(_txtSuffix?.IsFocused ?? false);
			}
		}
		public override bool Enabled
		{
			get { return base.Enabled; }
			// Only the number box follows the given value; the prefix and suffix boxes take their
			// state from the Enabled flag of their part properties, whatever value is passed.
			set
			{
				base.Enabled = value;
				_txtNumber.Enabled = value;
				_txtPrefix.Enabled = PrefixProperties.HasFlag(DocumentSeriesPartProperties.Enabled);
				_txtSuffix.Enabled = SuffixProperties.HasFlag(DocumentSeriesPartProperties.Enabled);
			}
		}
		/// <summary>
		/// Focus goes to the prefix box unless the prefix lacks the Enabled flag, in which case it
		/// goes to the number box.
		/// </summary>
		public override bool RequestFocus(FocusSearchDirection direction, Rect previouslyFocusedRect)
		{
			if (!PrefixProperties.HasFlag(DocumentSeriesPartProperties.Enabled))
			{
				return _txtNumber.RequestFocus(direction, previouslyFocusedRect);
			}

			return _txtPrefix.RequestFocus(direction, previouslyFocusedRect);
		}
		/// <summary>
		/// Only the child boxes are cleared; the base implementation is not called.
		/// </summary>
		public override void ClearFocus()
		{
			_txtPrefix.ClearFocus();
			_txtNumber.ClearFocus();
			_txtSuffix.ClearFocus();
		}
		/// <summary>
		/// Freezes and thaws only this view's own state and skips the child boxes, whose text comes
		/// from the part array through UpdateEditor.
		/// </summary>
		protected override void DispatchSaveInstanceState(SparseArray container)
		{
			DispatchFreezeSelfOnly(container);
		}
		protected override void DispatchRestoreInstanceState(SparseArray container)
		{
			DispatchThawSelfOnly(container);
		}
		#endregion
		#region Properties
		/// <summary>
		/// Created lazily, so reading errors never finds a null dictionary.
		/// </summary>
		protected Dictionary<string, string> Errors
		{
			get { return _errors ?? (_errors = new Dictionary<string, string>()); }
		}
		public int MinimumValue
		{
			get { return _minValue; }
			// Rejects negatives and values above the current maximum, then resets Number to the
			// new minimum; for example, with FixedLength 3, MinimumValue = 5 sets Number to "005",
			// which recomposes Value and raises its events.
			set
			{
				if (value < 0) throw new InvalidOperationException("MinimumValue must be greater than or equal to zero.");
				if (value > _maxValue) throw new InvalidOperationException("MinimumValue should be less than MaxValue.");

				_minValue = value;
				Number = _minValue.ToString();
			}
		}
		public int MaximumValue
		{
			get { return _maxValue; }
			// Checks only against the minimum; the current number is not re-clamped until Number
			// is next set.
			set
			{
				if (value < _minValue) throw new InvalidOperationException("MaximumValue must be greater than or equal to MinimumValue.");
				_maxValue = value;
			}
		}
		#region Functional properties
		public string Number
		{
			get { return _number; }
			// Clears the old number error, then clamps a parsable value through GetValidatedNumber
			// and pads it when FixedLength is set; unparsable text is kept as given. With
			// FixedLength 4 and bounds 0 to 1000, "7" becomes "0007" and "1500" becomes "1000"
			// with a maximum message.
			set
			{
				SetPropertyError("Number", null);

				var newValue = value;
				if (int.TryParse(newValue, out int currentValue))
				{
					var normalizedValue = GetValidatedNumber(currentValue);
					if (FixedLength.HasValue)
					{
						newValue = Convert.ToString(normalizedValue).PadLeft(FixedLength.Value, '0');
					}
					else if (normalizedValue != currentValue)
					{
						newValue = normalizedValue.ToString();
					}
				}
				// An empty or null number is still stored, but it records the mandatory-number
				// message.
				if (string.IsNullOrEmpty(newValue))
				{
					SetPropertyError("Number", TaltedexProperties.Resources.DocumentSeries_MandatoryNumber);
				}

				_number = newValue;
				// During SetValue only the part slot is written; otherwise the recomposed string
				// goes through Value so the events fire.
				if (_isSettingValue) PutTextToValue(PART_NUMBER, newValue);
				else Value = PutTextToValue(PART_NUMBER, newValue);
			}
		}
		public string Prefix
		{
			get { return _prefix; }
			// The mandatory check runs on every assignment, but the part and Value are rewritten
			// only when the text differs.
			set
			{
				SetPropertyError("Prefix", null);
				if (string.IsNullOrEmpty(value) && PrefixProperties.HasFlag(DocumentSeriesPartProperties.Mandatory))
				{
					SetPropertyError("Prefix", TaltedexProperties.Resources.DocumentSeries_MandatoryPrefix);
				}

				if (_prefix != value)
				{
					_prefix = value;
					Value = PutTextToValue(PART_PREFIX, _prefix);
				}
			}
		}
		public string Suffix
		{
			get { return _suffix; }
			// Same rule as Prefix, using SuffixProperties.
			set
			{
				SetPropertyError("Suffix", null);
				if (string.IsNullOrEmpty(value) && SuffixProperties.HasFlag(DocumentSeriesPartProperties.Mandatory))
				{
					SetPropertyError("Suffix", TaltedexProperties.Resources.DocumentSeries_MandatorySuffix);
				}

				if (_suffix != value)
				{
					_suffix = value;
					Value = PutTextToValue(PART_SUFFIX, _suffix);
				}
			}
		}
		public string Value
		{
			get { return _value; }
			// ErrorChanged is raised on every assignment and ValueChanged only when the string
			// differs. The boxes are refreshed either way, so listeners see new validation
			// messages even when the value stays the same.
			internal set
			{
				OnErrorChanged();
				if (_value != value)
				{
					_value = value;
					OnValueChanged();
				}
				UpdateEditor();
			}
		} 
		/// <summary>
		/// Digit count that the number is left-padded to with zeros; null means no padding, and
		/// longer numbers are not truncated.
		/// </summary>
		public int? FixedLength { get; set; }
		#endregion
		#region Formatting properties
		public DocumentSeriesPartProperties PrefixProperties
		{
			get { return _prefixProperties; }
			// The Enabled flag decides whether the prefix box can be edited; a ReadOnly flag hides
			// the box and its separator, and SetValue then reads a two-part string as number and
			// suffix.
			set
			{
				_prefixProperties = value;
				_txtPrefix.Enabled = _prefixProperties.HasFlag(DocumentSeriesPartProperties.Enabled);
				var visible = !_prefixProperties.HasFlag(DocumentSeriesPartProperties.ReadOnly);
				_lblPrefixSeparator.SetVisible(visible);
				_txtPrefix.SetVisible(visible);
			}
		}
		public DocumentSeriesPartProperties SuffixProperties
		{
			get { return _suffixProperties; }
			// Same handling as PrefixProperties, applied to the suffix box and its separator.
			set
			{
				_suffixProperties = value;
				_txtSuffix.Enabled = _suffixProperties.HasFlag(DocumentSeriesPartProperties.Enabled);
				var visible = !_suffixProperties.HasFlag(DocumentSeriesPartProperties.ReadOnly);
				_lblSuffixSeparator.SetVisible(visible);
				_txtSuffix.SetVisible(visible);
			}
		}
		#endregion
		#region Utility
		protected KeyboardHandler KeyboardHandler
		{
			// Builds a handler on first use when none was supplied, so this getter never returns
			// null.
			get
			{
				if (_keyboardHandler == null)
				{
					_keyboardHandler = new KeyboardHandler(Context);
					_isLocalKeyboardHandler = true;
				}
				return _keyboardHandler;
			}
		}
		#endregion
		#endregion
		#region Public methods
		/// <summary>
		/// With events suppressed, the string is split and applied directly to the fields.
		/// Otherwise the quiet path runs first, the previous value is put back and Value is
		/// assigned, so it sees a change: replacing "A.1" with "A.2" stores "A.2" quietly, restores
		/// "A.1", then assigning Value raises ValueChanged.
		/// </summary>
		public void SetValue(string value, bool suppressEvents = true)
		{
			if (!suppressEvents)
			{
				var oldValue = _value;
				SetValue(value, true);
				_value = oldValue;
				Value = value;
			}
			else
			{
				// An empty string clears all parts without going through the part setters, so no
				// error entries change on this path.
				if (string.IsNullOrEmpty(value))
				{
					_internalValue[PART_PREFIX] =
					_internalValue[PART_NUMBER] =
					_internalValue[PART_SUFFIX] = string.Empty;
					_prefix =
					_suffix =
					_number = null;
				}
				else
				{
					_internalValue[PART_PREFIX] =
					_internalValue[PART_NUMBER] =
					_internalValue[PART_SUFFIX] = string.Empty;
					_prefix =
					_suffix =
					_number = null;

					// One part is the number. Two parts are prefix and number, or number and
					// suffix when the prefix is ReadOnly. Three parts are prefix, number and
					// suffix, and any other count leaves every part empty. Prefix and suffix go
					// straight into their fields, so only the number is validated here.
					var parts = value.Split(PART_SEPARATOR_CHAR, StringSplitOptions.None);
					_isSettingValue = true;
					switch (parts.Length)
					{
						case 1:
							{
								Number = parts[0].Trim();
								PutTextToValue(PART_NUMBER, _number);
								break;
							}
						case 2:
							{
								// With a ReadOnly prefix, "12.B" gives number 12 and suffix B;
								// otherwise "A.12" gives prefix A and number 12.
								if (PrefixProperties.HasFlag(DocumentSeriesPartProperties.ReadOnly))
								{
									Number = parts[0].Trim();
									PutTextToValue(PART_NUMBER, _number);
									_suffix = parts[1].Trim();
									PutTextToValue(PART_SUFFIX, parts[1].Trim());
								}
								else
								{
									_prefix = parts[0].Trim();
									PutTextToValue(PART_PREFIX, parts[0].Trim());
									Number = parts[1].Trim();
									PutTextToValue(PART_NUMBER, _number);
								}
								break;
							}
						case 3:
							{
								_prefix = parts[0].Trim();
								PutTextToValue(PART_PREFIX, parts[0].Trim());
								Number = parts[1].Trim();
								PutTextToValue(PART_NUMBER, _number);
								_suffix = parts[2].Trim();
								PutTextToValue(PART_SUFFIX, parts[2].Trim());
								break;
							}
					}
					_isSettingValue = false;
				}
				// Value keeps the string as passed, not the padded or clamped parts that the boxes
				// show.
				_value = value;

				UpdateEditor();
			}
		}
		public void SetKeyboardHandler(KeyboardHandler keyboardHandler)
		{
			// Only a handler built by the KeyboardHandler getter is disposed before it is replaced;
			// one the caller supplied stays the caller's.
			if (_isLocalKeyboardHandler)
			{
				DisposeHelper.DisposeAndNullify(ref _keyboardHandler);
			}
			_keyboardHandler = keyboardHandler;
			_isLocalKeyboardHandler = false;
		}
		#endregion

		private int GetValidatedNumber(int value)
		{
			// Do not validate if maximum is the max value of int32
			if(MaximumValue == int.MaxValue) return value;

			// Out-of-range values are clamped and leave a message naming the bound; with bounds 0
			// to 1000, -3 becomes 0 with a minimum message.
			if (value < MinimumValue)
			{
				SetPropertyError("Number", string.Format(TaltedexProperties.Resources.CommonTexts_MinimumAllowed, MinimumValue));
				value = MinimumValue;
			}
			else if (value > MaximumValue)
			{
				SetPropertyError("Number", string.Format(TaltedexProperties.Resources.CommonTexts_MaximumAllowed, MaximumValue));
				value = MaximumValue;
			}
			return value;
		}

		private string GetTextFromValue(int part)
		{
			// Indexes past the last part yield empty text instead of reading outside the array.
			if (part >= PART_LENGTH) return string.Empty;

			return _internalValue[part].Trim();
		}

		private string PutTextToValue(int part, string newValue)
		{
			// Null is stored as empty, so the join and later Trim calls never see null.
			_internalValue[part] = newValue == null ? string.Empty : newValue;

			// Joining all three slots and trimming the outer dots drops an empty prefix or suffix.
			// "A","12","" gives "A.12", "","12","B" gives "12.B" and all empty gives an empty
			// string, while an empty number between set parts keeps "A..B".
			return string.Join(PART_SEPARATOR_CHAR.ToString(), _internalValue).TrimStart(PART_SEPARATOR_CHAR).TrimEnd(PART_SEPARATOR_CHAR);
		}
		/// <summary>
		/// Pushes the trimmed part texts into the three boxes through their bindings.
		/// </summary>
		private void UpdateEditor()
		{
			_txtPrefixBinding.UpdateTarget(GetTextFromValue(PART_PREFIX));
			_txtNumberBinding.UpdateTarget(GetTextFromValue(PART_NUMBER));
			_txtSuffixBinding.UpdateTarget(GetTextFromValue(PART_SUFFIX));
		}

		private void _numberEditorBinding_ValueChanging(object sender, BindingValueChangingEventArgs e)
		{
			// Trims the proposed text and replaces anything that is not an integer with the
			// minimum; with a minimum of 0, "12a" commits as "0" before Number sees it.
			string value = e.ProposedValue as string;
			value = value.Trim();
			if (int.TryParse(value, out int newValue))
			{
				e.ProposedValue = value;
			}
			else
			{
				e.ProposedValue = _minValue.ToString();
			}
		}
		private void _numberEditorBinding_ValueChanged(object sender, BindingValueChangedEventArgs e)
		{
			// Number then clamps, pads and validates the committed text.
			Number = e.NewValue as string;
		}

		private void _txtPrefixBinding_ValueChanged(object sender, BindingValueChangedEventArgs e)
		{
			Prefix = Convert.ToString(e.NewValue);
		}

		private void _txtSuffixBinding_ValueChanged(object sender, BindingValueChangedEventArgs e)
		{
			Suffix = Convert.ToString(e.NewValue);
		}
		/// <summary>
		/// Any of these actions ends editing in the whole control: focus leaves all three boxes,
		/// they are refreshed from the parts, and the keyboard is hidden.
		/// </summary>
		private void _txtEditor_EditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			if (e.ActionId == ImeAction.Done ||
				e.ActionId == ImeAction.Go ||
				e.ActionId == ImeAction.Next ||
				e.ActionId == ImeAction.Previous ||
				e.ActionId == ImeAction.Send)
			{
				ClearFocus();
				UpdateEditor();
				KeyboardHandler?.SetKeyboardVisible(false);
				e.Handled = true;
			}
		}

		private void _txtEditor_FocusChange(object sender, FocusChangeEventArgs e)
		{
			// Shows the keyboard when a box gains focus and hides it when one loses focus; the
			// getter creates a handler if none was supplied.
			KeyboardHandler?.SetKeyboardVisible(e.HasFocus);
		}
		#region PropertiesHelper
		#region IDataErrorInfo members
		public string Error { get { return GetPropertyError(null); } }
		#endregion
		#region Utility
		/// <summary>
		/// An empty message removes the property's entry; otherwise the message is added or
		/// replaces the existing one.
		/// </summary>
		protected internal void SetPropertyError(string propertyName, string error)
		{
			if (string.IsNullOrEmpty(error))
			{
				if (Errors.ContainsKey(propertyName))
				{
					Errors.Remove(propertyName);
				}
			}
			else
			{
				if (!Errors.ContainsKey(propertyName))
				{
					Errors.Add(propertyName, error);
				}
				else if (Errors[propertyName] != error)
				{
					Errors[propertyName] = error;
				}
			}
		}
		protected string GetPropertyError(string propertyName)
		{
			// With no property name, returns every message ordered by property name and joined by
			// line breaks, so a Number message comes before a Prefix one; returns empty when there
			// are none.
			if (string.IsNullOrEmpty(propertyName))
			{
				return Errors.Count <= 0 ? 
					string.Empty : 
					string.Join(System.Environment.NewLine, Errors.OrderBy(e => e.Key).Select(e => e.Value).ToArray());
			}
			if (!Errors.ContainsKey(propertyName)) return string.Empty;

			return Errors[propertyName];
		}
		#endregion
		#endregion
		#region INotifyDataErrorInfo
		public bool HasErrors { get { return Errors.Count > 0; } }
		public IEnumerable GetErrors(string propertyName)
		{
			// With no property name the dictionary itself is returned, so enumeration yields name
			// and message pairs; a name yields its message text.
			if (string.IsNullOrEmpty(propertyName)) return Errors;

			return GetPropertyError(propertyName);
		} 
		#endregion


		#region Layout support
		private void InflateLayout()
		{
			var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
			// Inflates the child layout directly into this LinearLayout; the lookups in
			// SetupControlReferences depend on it.
			inflater.Inflate(Resource.Layout.control_receiptseriespart, this, true);

			// Lets the container itself take focus, including in touch mode.
			Focusable = FocusableInTouchMode = true;
		}

		private void SetupControlReferences()
		{
			#region Prefix editor textbox
			_txtPrefix = FindViewById<EditText>(Resource.Id.PrefixEditText);
			_txtPrefix.SetHorizontalAlignment(Presentation.HorizontalAlignment.Left);
			_txtPrefix.SetInputType(Presentation.TextInputType.Default);
			_txtPrefix.SetSelectAllOnFocus(true);
			_txtPrefix.EditorAction += _txtEditor_EditorAction;
			_txtPrefix.FocusChange += _txtEditor_FocusChange;
			// Each binding is constructed with TextBindingType.FocusChange, and its ValueChanged
			// feeds the matching part setter.
			_txtPrefixBinding = new EditTextTextBinding(_txtPrefix, TextBindingType.FocusChange);
			_txtPrefixBinding.RegisterEvents();
			_txtPrefixBinding.ValueChanged += _txtPrefixBinding_ValueChanged;

			_lblPrefixSeparator = FindViewById<TextView>(Resource.Id.PrefixSeparatorTextView);
			#endregion
			#region Number editor textbox
			// The number box is centred and uses decimal input; it is the only box whose binding
			// also filters text through ValueChanging before the commit.
			_txtNumber = FindViewById<EditText>(Resource.Id.NumberEditText);
			_txtNumber.SetHorizontalAlignment(Presentation.HorizontalAlignment.Center);
			_txtNumber.SetInputType(Presentation.TextInputType.Decimal);
			_txtNumber.SetSelectAllOnFocus(true);
			_txtNumber.EditorAction += _txtEditor_EditorAction;
			_txtNumber.FocusChange += _txtEditor_FocusChange;
			_txtNumberBinding = new EditTextTextBinding(_txtNumber, TextBindingType.FocusChange);
			_txtNumberBinding.RegisterEvents();
			_txtNumberBinding.ValueChanging += _numberEditorBinding_ValueChanging;
			_txtNumberBinding.ValueChanged += _numberEditorBinding_ValueChanged;
			#endregion
			#region Suffix editor textbox
			_lblSuffixSeparator = FindViewById<TextView>(Resource.Id.SuffixSeparatorTextView);

			_txtSuffix = FindViewById<EditText>(Resource.Id.SuffixEditText);
			_txtSuffix.SetHorizontalAlignment(Presentation.HorizontalAlignment.Left);
			_txtSuffix.SetInputType(Presentation.TextInputType.Default);
			_txtSuffix.SetSelectAllOnFocus(true);
			_txtSuffix.EditorAction += _txtEditor_EditorAction;
			_txtSuffix.FocusChange += _txtEditor_FocusChange;
			_txtSuffixBinding = new EditTextTextBinding(_txtSuffix, TextBindingType.FocusChange);
			_txtSuffixBinding.RegisterEvents();
			_txtSuffixBinding.ValueChanged += _txtSuffixBinding_ValueChanged;
			#endregion
		}
		#endregion

		#region Constant declarations
		#region Part index constants
		/// <summary>
		/// Part constant for the prefix. In the value array it has index 0.
		/// </summary>
		private const int PART_PREFIX = 0;

		/// <summary>
		/// Part constant for the number. In the value array it has index 1.
		/// </summary>
		private const int PART_NUMBER = 1;

		/// <summary>
		/// Part constant for the suffix. In the value array it has index 2.
		/// </summary>
		private const int PART_SUFFIX = 2;

		/// <summary>
		/// Stores how many part constants the class handles.
		/// </summary>
		private const int PART_LENGTH = 3;

		/// <summary>
		/// Separator between the document series parts.
		/// </summary>
		private const char PART_SEPARATOR_CHAR = '.';
		#endregion

		#region Special constants
		/// <summary>
		/// Represents the default minimum value for the number part of the DocumentSeriesEditor, which is 0.
		/// </summary>
		public const int DefaultMinimumValue = 0;

		/// <summary>
		/// Represents the default maximum value for the number part of the DocumentSeriesEditor, which is 1000.
		/// </summary>
		public const int DefaultMaximumValue = 1000;
		#endregion
		#endregion
	}
}
