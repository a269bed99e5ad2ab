/*
 * Restricts an Android text field to digits plus, optionally, one leading negative sign and one
 * decimal separator taken from the current culture. Each flag combination maps to an index from 0
 * to 3. That index picks both the character set built in the constructor and the cached instance
 * in GetInstance. FilterFormatted checks each edit against the text around it. The cache is reset
 * when the culture's LCID changes, so new instances capture the new sign and separator.
 */
using Java.Lang;
using System;
using System.Globalization;
using System.Text;
using Android.Text;
using Android.Text.Method;
using Android.Views;

namespace Fenrovo.CompactFramework.UI
{
	public class LocalizableDigitsKeyListener : NumberKeyListener
	{
		private readonly bool _allowDecimals;
		private readonly bool _allowNegative;
		private readonly char _negativeSign;
		private readonly char _decimalSeparator;
		private readonly char[] _digits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
		private readonly char[] _acceptedChars;
		/// <summary>
		/// One slot per flag combination, indexed with bit 0 for negative allowed and bit 1 for
		/// decimals allowed.
		/// </summary>
		private static readonly LocalizableDigitsKeyListener[] _instances = new LocalizableDigitsKeyListener[4];
		/// <summary>
		/// LCID of the culture the cached instances were built under; GetInstance compares the
		/// current culture against it.
		/// </summary>
		private static int _lcid = 0;

		protected LocalizableDigitsKeyListener() : this(false, false)
		{
		}

		protected LocalizableDigitsKeyListener(bool allowDecimals, bool allowNegative)
		{
			_allowDecimals = allowDecimals;
			_allowNegative = allowNegative;
			// Only the first character of the culture's sign and separator strings is used.
			_negativeSign = CultureInfo.CurrentCulture.NumberFormat.NegativeSign[0];
			_decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];

			// Same bit layout as the _instances index: for example, negative only gives 1, and the
			// array gets the ten digits plus the sign.
			switch ((allowNegative ? 1 : 0) | (allowDecimals ? 2 : 0))
			{
				default:
					break;

				case 0:
					_acceptedChars = new char[10];
					Array.Copy(_digits, _acceptedChars, _digits.Length);
					break;

				case 1:
					_acceptedChars = new char[11];
					Array.Copy(_digits, _acceptedChars, _digits.Length);
					_acceptedChars[10] = _negativeSign;
					break;

				case 2:
					_acceptedChars = new char[11];
					Array.Copy(_digits, _acceptedChars, _digits.Length);
					_acceptedChars[10] = _decimalSeparator;
					break;

				case 3:
					_acceptedChars = new char[12];
					Array.Copy(_digits, _acceptedChars, _digits.Length);
					_acceptedChars[10] = _negativeSign;
					_acceptedChars[11] = _decimalSeparator;
					break;
			}
		}

		protected override char[] GetAcceptedChars()
		{
			return _acceptedChars;
		}

		public override InputTypes InputType
		{
			get
			{
				// Tells the soft keyboard to offer sign and decimal keys only when this listener
				// accepts them.
				var inputType = InputTypes.ClassNumber;
				if (_allowDecimals) { inputType |= InputTypes.NumberFlagDecimal; }
				if (_allowNegative) { inputType |= InputTypes.NumberFlagSigned; }

				return inputType;
			}
		}

		public override ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			if (!_allowDecimals && !_allowNegative) { return base.FilterFormatted(source, start, end, dest, dstart, dend); }

			var len = dest.Length();
			bool hasNegativeSign = false, hasDecimalSeparator = false;

			for (int i = 0; i < dstart; i++)
			{
				var c = dest.CharAt(i);
				if (IsNegativeSign(c)) { hasNegativeSign = true; }
				else if (IsDecimalSeparator(c)) { hasDecimalSeparator = true; }
			}
			// A negative sign after the replaced range means the edit would put text before the
			// sign, so the whole insertion is rejected.
			for (int i = dend; i < len; i++)
			{
				var c = dest.CharAt(i);
				if (IsNegativeSign(c)) { return new Java.Lang.String(string.Empty); }
				if (IsDecimalSeparator(c)) { hasDecimalSeparator = true; }
			}

			var sb = new System.Text.StringBuilder();
			// Walks the source backwards and inserts at the front, which keeps the order but lets
			// the last separator win: typing "1.2.3" into an empty field yields "12.3".
			for (int i = end - 1; i >= start; i--)
			{
				var c = source.CharAt(i);
				var invalid = false;

				if (IsNegativeSign(c))
				{
					// A sign survives only as the first inserted character at position 0.
					if (dstart != 0 || i != start) { invalid = true; }
					else if (hasNegativeSign) { invalid = true; }
					else
					{
						hasNegativeSign = true;
						if (!_allowNegative) { invalid = true; }
					}
				}
				else if (IsDecimalSeparator(c))
				{
					if (hasDecimalSeparator) { invalid = true; }
					else
					{
						hasDecimalSeparator = true;
						// A typed '.' is stored as the culture's separator.
						c = _decimalSeparator;
						if (!_allowDecimals) { invalid = true; }
					}
				}
				else if (c < '0' || c > '9')
				{
					invalid = true;
				}

				if (!invalid) { sb.Insert(0, c); }
			}

			return new Java.Lang.String(sb.ToString());
		}

		private bool IsNegativeSign(char c)
		{
			return c == _negativeSign;
		}
		private bool IsDecimalSeparator(char c)
		{
			return c == '.' || c == _decimalSeparator;
		}

		public static LocalizableDigitsKeyListener GetInstance(bool allowDecimals, bool allowNegative)
		{
			// If locale changes, drop the cached instances to prevent strange behaviour; fields
			// still using one keep it, so they are not disposed
			if (CultureInfo.CurrentCulture.LCID != _lcid)
			{
				_lcid = CultureInfo.CurrentCulture.LCID;
				ReleaseInstances();
			}

			// Lazily creates and caches the listener for this flag combination.
			return _instances[(allowNegative ? 1 : 0) | (allowDecimals ? 2 : 0)] ?? (
				_instances[(allowNegative ? 1 : 0) | (allowDecimals ? 2 : 0)] =
				new LocalizableDigitsKeyListener(allowDecimals, allowNegative));
		}

		public static void ReleaseInstances()
		{
			for (int i = 0; i < _instances.Length; i++)
			{
				if (_instances[i] != null)
				{
					_instances[i] = null;
				}
			}
		}


		/// <summary>
		/// Digits-only listener, hiding the base class's Default.
		/// </summary>
		public static new LocalizableDigitsKeyListener Default => GetInstance(false, false);
	}
}
