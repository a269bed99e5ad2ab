using System;
using System.Globalization;

namespace Fenrovo.CompactFramework.Utils
{
    /// <summary>
    /// Texts for counts, numbers and coordinates, in the current culture.
    /// </summary>
    public static class FormattingHelper
    {
        /// <summary>
        /// "1 item", "5 items": the singular only for exactly one. toLower writes the noun in lower
        /// case, for nouns that come capitalised from the resources.
        /// </summary>
        public static string FormatCount(long count, string singular, string plural, bool toLower = false)
        {
            string noun = count == 1 ? singular : plural;
            if (toLower && noun != null)
            {
                noun = noun.ToLower(CultureInfo.CurrentCulture);
            }

            return string.IsNullOrEmpty(noun)
                ? count.ToString("N0", CultureInfo.CurrentCulture)
                : string.Format(CultureInfo.CurrentCulture, "{0:N0} {1}", count, noun);
        }

        /// <summary>
        /// A label ready to stand before its value: "Name" gives "Name: ", "Name:" stays "Name:".
        /// An empty text gives an empty label.
        /// </summary>
        public static string FormatLabelText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            string label = text.TrimEnd();
            return label.EndsWith(":") ? label : label + ": ";
        }

        /// <summary>
        /// A .NET format string for numbers with the given decimals: "#,##0.00" or "0.##" and the
        /// like. alwaysShowDecimals writes trailing zeros.
        /// </summary>
        public static string GetDecimalFormat(int decimalPlaces, bool useThousandSeparator = false, bool alwaysShowDecimals = true)
        {
            string integerPart = useThousandSeparator ? "#,##0" : "0";
            if (decimalPlaces <= 0)
            {
                return integerPart;
            }

            return integerPart + "." + new string(alwaysShowDecimals ? '0' : '#', decimalPlaces);
        }

        /// <summary>
        /// The value with exactly the given decimals and thousand separators.
        /// </summary>
        public static string FormatDecimalValue(decimal value, int decimalPlaces)
        {
            return value.ToString(GetDecimalFormat(Math.Max(0, decimalPlaces), true, true), CultureInfo.CurrentCulture);
        }

        public static string FormatGpsCoordinate(decimal coordinate, bool dms = false)
        {
            return FormatGpsCoordinate((double)coordinate, dms);
        }

        /// <summary>
        /// Degrees with six decimals (about 10 cm), or degrees, minutes and seconds when dms is set.
        /// </summary>
        public static string FormatGpsCoordinate(double coordinate, bool dms = false)
        {
            if (double.IsNaN(coordinate))
            {
                return string.Empty;
            }

            if (!dms)
            {
                return coordinate.ToString("0.000000", CultureInfo.CurrentCulture);
            }

            double absolute = Math.Abs(coordinate);
            int degrees = (int)absolute;
            double minutesValue = (absolute - degrees) * 60d;
            int minutes = (int)minutesValue;
            double seconds = (minutesValue - minutes) * 60d;
            return string.Format(CultureInfo.CurrentCulture, "{0}{1}°{2:00}'{3:00.00}\"", coordinate < 0 ? "-" : string.Empty, degrees, minutes, seconds);
        }
    }
}
