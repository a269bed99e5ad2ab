/*
 * Accepts arithmetic expression characters in a numeric field and rewrites every '.' or ',' to the
 * current culture's decimal separator. The base NumberKeyListener first drops characters outside
 * _acceptedChars, and its result, when non-null, becomes the text scanned. A second pass rebuilds
 * the text only when some separator differs from the culture's. GetInstance hands out one shared
 * instance, so the separator captured when it was first created is used for every later call.
 */
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Java.Lang;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Fenrovo.CompactFramework.UI
{
	public class MathExpressionKeyListener : NumberKeyListener
	{
		private readonly char[] _acceptedChars = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', ',', '+', '-', '*', '/', '(', ')', '=' };
		private readonly char _negativeSign;
		private readonly char _decimalSeparator;
		private static MathExpressionKeyListener _instance;

		protected MathExpressionKeyListener()
		{
			_negativeSign = CultureInfo.CurrentCulture.NumberFormat.NegativeSign[0];
			_decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
		}

		protected override char[] GetAcceptedChars()
		{
			return _acceptedChars;
		}

		public override InputTypes InputType =>
 InputTypes.ClassNumber | InputTypes.NumberFlagSigned | InputTypes.NumberFlagDecimal;


		public override ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			var mustReplaceDecimalSeparator = false;

			// With a comma culture, typing "1.5" passes the base filter unchanged (null), and the
			// loops below return "1,5".
			var filtered = base.FilterFormatted(source, start, end, dest, dstart, dend);
			if (filtered != null)
			{
				source = filtered;
				start = 0;
				end = filtered.Length();
			}

			for (int i = start; i < end; i++)
			{
				var c = source.CharAt(i);
				if (c == '.' || c == ',')
				{
					if (c != _decimalSeparator)
					{
						mustReplaceDecimalSeparator = true;
					}
				}
			}

			// The base's result: null, when it kept every character, tells Android to keep the
			// source text unchanged.
			if (!mustReplaceDecimalSeparator) { return filtered; }

			var sb = new System.Text.StringBuilder();

			for (int i = start; i < end; i++)
			{
				var c = source.CharAt(i);
				if (c == '.' || c == ',') { c = _decimalSeparator; }
				sb.Append(c);
			}

			return new Java.Lang.String(sb.ToString());
		}

		public static MathExpressionKeyListener GetInstance()
		{
			return _instance ?? (_instance = new MathExpressionKeyListener());
		}
	}
}
