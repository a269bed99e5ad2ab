using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
#if NETFX_CORE
using Windows.Storage.Streams;
#endif
namespace Fenrovo.CompactFramework.Utils.Extensions
{
	public static class StringExtensions
	{
		public static string Reverse(this string value)
		{
			if (string.IsNullOrEmpty(value) || value.Length == 1) return value;
			var charArray = value.ToCharArray();
			Array.Reverse(charArray);
			return new string(charArray);
		}

		/// <summary>
		/// Removes the diacritics (accents).
		/// </summary>
		/// http://msdn.microsoft.com/en-us/library/system.globalization.unicodecategory.aspx
		/// http://msdn.microsoft.com/en-us/library/system.text.normalizationform.aspx
		/// http://sourceforge.net/p/oxygenxml/feature-requests/1391/
		/// <param name="value">The value.</param>
		public static string RemoveDiacritics(this string value)
		{
			if (value.Length == 0) return value;
			var sb = new StringBuilder();
			string decomposed = value.Normalize(NormalizationForm.FormD);
			for (int index = 0; index < decomposed.Length; index++)
			{
				var ci = CharUnicodeInfo.GetUnicodeCategory(decomposed[index]);
				if (ci != UnicodeCategory.NonSpacingMark) sb.Append(decomposed[index]);
			}
			return sb.ToString().Normalize(NormalizationForm.FormC);
		}

		public static string Truncate(this string value, int length, bool appendEllipsis = false)
		{
			if (string.IsNullOrEmpty(value) || value.Length <= length || (appendEllipsis && length < 4)) return value;
			return value.Substring(0, length - (appendEllipsis ? 3 : 0)) + (appendEllipsis ? "..." : string.Empty);
		}

		public static string ToCRLF(this string value, int? maxLength = null)
		{
			if (string.IsNullOrEmpty(value)) return value;
			var result = value.IndexOf("\n") != -1 ? value.Replace("\r\n", "\n").Replace("\n", "\r\n") : value;
			if (maxLength.HasValue && result.Length > maxLength.Value) result = result.Substring(0, maxLength.Value);
			return result;
		}

		public static string CRLFToSpace(this string value)
		{
			if (string.IsNullOrEmpty(value)) return value;
			if (value.IndexOf('\n') == -1) return value;
			return value.Replace("\r\n", " ").Replace('\n', ' ');
		}

		public static string ToLF(this string value)
		{
			if (string.IsNullOrEmpty(value)) return value;
			if (value.IndexOf("\r") == -1) return value;
			return value.Replace("\r\n", "\n");
		}

		public static bool IsInt16(this string value)
		{
			if (string.IsNullOrEmpty(value)) return false;
			short result;
			return short.TryParse(value, out result);
		}

		public static bool IsInt32(this string value)
		{
			if (string.IsNullOrEmpty(value)) return false;
			int result;
			return int.TryParse(value, out result);
		}

		public static bool IsDecimal(this string value)
		{
			if (string.IsNullOrEmpty(value)) return false;
			decimal result;
			return decimal.TryParse(value, out result);
		}

		public static string RemoveAllNonNumeric(this string value)
		{
			return Regex.Replace(value, @"[^0-9]", "");
		}

		public static string[] ExtractSearchTokens(this string searchText)
		{
			var tokens = searchText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			bool emptyTokenPresence = false;
			for (var i = 0; i < tokens.Length; i++)
			{
				tokens[i] = tokens[i].Trim(new char[] { '%', '*' }).ToLower();
				emptyTokenPresence |= string.IsNullOrEmpty(tokens[i]);
			}
			if (emptyTokenPresence) tokens = tokens.Where(p => !string.IsNullOrEmpty(p)).ToArray();
			return tokens;
		}
	}
}
