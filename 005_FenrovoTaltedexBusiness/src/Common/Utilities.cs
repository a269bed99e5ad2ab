using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Common
{
    /// <summary>
    /// Clasa cu metode statice utile in aplicatie
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Obtine formatul pentru o valoare numerica
        /// </summary>
        public static string GetDecimalFormat(
            int decimalPlaces,
            bool useThousandSeparator = false,
            bool alwaysShowDecimals = true)
        {
            return FormattingHelper.GetDecimalFormat(
                decimalPlaces, useThousandSeparator, alwaysShowDecimals);
        }

        /// <summary>
        /// Obtine formatul pentru afisarea unei valori monetare (ex. 0.00 RON)
        /// </summary>
        /// <param name="currencyInfo">Informatii despre moneda</param>
        public static string GetCurrencyStringFormat(CurrencyInfo currencyInfo)
        {
            //obtine formatul pentru reprezentarea valoriilor ca string
            StringBuilder format = new StringBuilder("{0:0.");

            // Precision sets how many zeros follow the point, so 2 gives "{0:0.00} RON" once the
            // code is appended. With Precision 0 the format ends in a bare point.
            for (int i = 0; i < currencyInfo.Precision; i++)
            {
                format.Append("0");
            }
            format.Append("} ");
            format.Append(currencyInfo.Code);

            return format.ToString();
        }

        /// <summary>
        /// Obtine formatul pentru afisarea unei valori de tip cantitate alocata la
        /// unitatea de masura specificata.
        /// </summary>
        /// <param name="measureUnit">Unitatea de masura</param>
        public static string GetQuantityStringFormat(this IMeasureUnitBO measureUnit)
        {
            if (measureUnit == null)
            {
                // With no measure unit the value is written unformatted, followed by a question
                // mark in place of the unit name.
                return "{0} ?";
            }
            //obtine formatul pentru reprezentarea valoriilor ca string
            StringBuilder format = new StringBuilder("{0:0.");

            for (int i = 0; i < measureUnit.Precision; i++)
            {
                format.Append("0");
            }
            format.Append("} ");
            format.Append(measureUnit.Name);

            return format.ToString();
        }

        /// <summary>
        /// Obtine formatul pentru o data calendaristica (zi/luna/an)
        /// </summary>
        /// <param name="date">Data calendaristica de formatat</param>
        public static string FormatShortDate(
            this DateTime date,
            bool includeDayName = false,
            bool friendlyName = false)
        {
            if (includeDayName)
            {
                // The date is left out only when a friendly name was asked for and the day is
                // today or yesterday, since the day name alone then says which day it is.
                bool includeShortDate = !date.IsTodayOrYesterday() || !friendlyName;
                String dayName = date.GetFriendlyDayName(true);

                if (includeShortDate)
                {
                    return String.Format("{0}, {1}",
                        dayName, date.ToShortDateString());
                }
                else
                {
                    return dayName;
                }
            }
            return date.ToShortDateString();
        }

        /// <summary>
        /// Converteste data calendaristica la care delimitatorul intre zi/luna/an distinct.
        /// Ex. 09 Ianuarie 2018 = 9/01/2018
        /// </summary>
        /// <param name="date">Data de format</param>
        /// <param name="dateSeparator">Delimitatorul intre zi/luna/an</param>
        public static string FormatShortDate(this DateTime date, String dateSeparator)
        {
            // The current culture's format info is cloned and not changed in place, so the new
            // separator affects only this one call.
            DateTimeFormatInfo info = (DateTimeFormatInfo)
                System.Globalization.DateTimeFormatInfo.CurrentInfo.Clone();
            info.DateSeparator = dateSeparator;
            return date.ToString("d", info);
        }

        /// <summary>
        /// Obtine formatul pentru o data calendaristica / ora
        /// </summary>
        public static string FormatShortDateAndTime(this DateTime date, bool friendlyName = false)
        {
            if (friendlyName && date.IsTodayOrYesterday())
            {
                return String.Format("{0}, {1}", 
                    date.GetFriendlyDayName(false), date.ToShortTimeString());
            }
            return date.ToShortDateString() + " " + date.ToShortTimeString();
        }

        /// <summary>
        /// Obtine formatul pentru o ora
        /// </summary>
        /// <param name="date">Data/ora sursa</param>
        public static string FormatShortTime(this DateTime date)
        {
            return date.ToShortTimeString();
        }

        /// <summary>
        /// Formateaza valoarea specificata conform cu precizia zecimala furnizata
        /// </summary>
        public static string FormatDecimalValue(this decimal value, int decimalPlaces)
        {
            return FormattingHelper.FormatDecimalValue(value, decimalPlaces);
        }

        /// <summary>
        /// Formateaza o valoare monetara (cu moneda default)
        /// </summary>
        public static string FormatCurrencyValue(this decimal value)
        {
            return FormatCurrencyValue(
                value, ApplicationContext.Current.DefaultCurrency);
        }

        /// <summary>
        /// Formateaza o valoare monetara (cu moneda default)
        /// </summary>
        public static string FormatCurrencyValue(this decimal value, int precision)
        {
            return String.Format("{0} {1}",
                FormatDecimalValue(value, precision),
                    ApplicationContext.Current.DefaultCurrency.Code);
        }

        /// <summary>
        /// Formateaza o valoare monetara
        /// </summary>
        /// <param name="value">Valoarea</param>
        /// <param name="precision">Precizie zecimala</param>
        /// <param name="currencyCode">Codul valutei</param>
        public static string FormatCurrencyValue(
            this decimal value, int precision, string currencyCode)
        {
            return String.Format("{0} {1}",
                FormatDecimalValue(value, precision), currencyCode);
        }

        public static string FormatCurrencyValue(this decimal value, CurrencyInfo currencyInfo)
        {
            return String.Format("{0} {1}",
                FormatDecimalValue(value, currencyInfo.Precision), currencyInfo.Code);
        }

        /// <summary>
        /// Formateaza o valoare procentuala
        /// </summary>
        public static string FormatPercentValue(decimal value)
        {
            return value.ToString("P");
        }

        /// <summary>
        /// Formateaza valoarea procentuala, specificand si numarul de zecimale si
        /// daca se include semnul procent in final
        /// </summary>
        public static string FormatPercentValue(decimal value,
            int decimalPlaces, bool showPercentSign = true)
        {
            if (showPercentSign)
                return value.ToString(string.Format("P{0}", decimalPlaces));
            else
            {
                // Without the percent sign the fraction is scaled by hand, so 0.125 with 1 decimal
                // place gives "12.5" and not "12.5 %".
                return FormatDecimalValue(value * 100, decimalPlaces);
            }
        }

        /// <summary>
        /// Formateaza o valoare, ca unitate de masura
        /// </summary>
        /// <param name="value">Valoarea</param>
        /// <param name="measureUnit">Unitatea de masura</param>
        /// <param name="includeName">Include sau nu denumirea unitatii de
        /// masura alocata la reprezentarea numerica</param>
        public static string FormatQuantityValue(this decimal value,
            IMeasureUnitBO measureUnit, bool includeName = true)
        {
            if (measureUnit == null)
            {
                return includeName ? String.Format("{0} ?", value) : value.ToString(
                    CultureInfo.CurrentCulture);
            }
            string valueString = FormatDecimalValue(value, measureUnit.Precision);
            return includeName ? String.Format(
                "{0} {1}", valueString, measureUnit.Name) : valueString;
        }

        /// <summary>
        /// Formateaza o valoare numerica sub forma de text
        /// </summary>
        public static string FormatValueAsText(this decimal value)
        {
            CurrencyInfo currencyInfo = ApplicationContext.Current.DefaultCurrency;
            StringBuilder returnResult = new StringBuilder("");
            // The integer part is truncated toward minus infinity before being spelled out. It is
            // followed by the code of the default currency.
            returnResult.AppendFormat("{0} {1}", ChangeNumber(Math.Floor((double)value)),
                ApplicationContext.Current.DefaultCurrency.Code);
            // decimalNumber becomes 10 to the power of Precision, so 2 gives 100 and the fraction
            // 0.45 becomes 45 subdivisions. Precision 0 gives a multiplier of 0, so the fractional
            // part is always spelled as zero.
            int decimalNumber = 10;
            if (currencyInfo.Precision == 0)
                decimalNumber = 0;
            else
            {
                for (long i = 1;
                    i < Convert.ToInt64(currencyInfo.Precision); i++)
                {
                    decimalNumber *= 10;
                }
            }
            // The fractional part goes through double arithmetic, so the scaled value may not be a
            // whole number. ChangeNumber rounds it when it converts to Int32.
            returnResult.AppendFormat(" {0} {1} {2}",
                Resources.ResourceManager.GetString("Numbers_And"), ChangeNumber((
                (double)value - Math.Floor((double)value)) * decimalNumber),
                currencyInfo.Subdivision);
            return returnResult.ToString();
        }

        /// <summary>
        /// Formateaza o digita sub forma de text
        /// </summary>
        public static string FormatDigitAsText(int value)
        {
            // Only the digits 1 to 9 have a word. Zero, negative numbers and anything from 10 up
            // return an empty string.
            if (value <= 0 || value > 9)
                return string.Empty;
            return Resources.ResourceManager.GetString(GetNumberResourceName(value));
        }

        /// <summary>
        /// Formateaza o valoare de credit (valoarea -1 inseamna credit nelimitat).
        /// </summary>
        public static string FormatCreditValue(decimal value)
        {
            // Only exactly -1 means unlimited credit. Any other negative value is clamped to 0
            // before it is formatted.
            if (value == decimal.MinusOne)
            {
                return TypeHelper.GetEnumFriendlyName(
                    typeof(CreditRestriction), CreditRestriction.Unlimited);
            }
            return Utilities.FormatCurrencyValue(Math.Max(0, value));
        }

        /// <summary>
        /// Formateaza eticheta cu care este anuntata o anumita caracteristica
        /// </summary>
        /// <param name="text">Eticheta</param>
        public static string FormatLabelText(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            string label = text.TrimEnd();
            // A label that already ends in a colon is returned trimmed, with no trailing space.
            // Otherwise ": " is added, space included.
            if (!label.EndsWith(":"))
            {
                label += ": ";
            }
            return label;
        }

        /// <summary>
        /// Formateaza dimensiunea unui fisier in octeti
        /// </summary>
        public static string FormatFileSize(long bytesCount)
        {
            string[] sizes = {"B", "KB", "MB", "GB", "TB"};
            // Zero bytes is reported in KB and not in B, unlike every other value.
            if (bytesCount == 0)
                return "0 " + sizes[1];
            long bytes = Math.Abs(bytesCount);
            // The unit index is the floor of log base 1024, so 1536 bytes gives pow 1 and "1.5
            // KB". Anything at or beyond 1024^5 is capped at TB.
            int pow = Convert.ToInt32(Math.Floor((Math.Log(bytes, 1024))));
            if (pow >= sizes.Length)
            { 
                pow = sizes.Length - 1;
            }
            double roundedValue = Math.Round(
                (double) bytes / Math.Pow(1024, pow), 2);

            // The sign is applied again after working with the absolute value, so negative sizes
            // keep their minus sign.
            return string.Format(
                "{0} {1}", Math.Sign(bytesCount) * roundedValue, sizes[pow]);
        }

        /// <summary>
        /// Formateaza distanta specificata (exprimata in metri)
        /// </summary>
        public static string FormatDistance(decimal distance)
        {
            string[] sizes = { "m", "km"};
            if (distance == 0)
                return "0 " + sizes[0];
            double realDistance = Math.Abs((double)distance);
            // For distances under 1 m the logarithm is negative, so pow is clamped to 0 and the
            // value stays in metres. For example, 1500 gives "1.5 km".
            int pow = Convert.ToInt32(Math.Floor((Math.Log(realDistance, 1000))));
            if (pow >= sizes.Length)
            { 
                pow = sizes.Length - 1;
            }
            if (pow < 0)
            {
                pow = 0;
            }
            double roundedValue = Math.Round(
                realDistance / Math.Pow(1000, pow), 2);

            return string.Format(
                "{0} {1}", Math.Sign(distance) * roundedValue, sizes[pow]);
        }

        /// <summary>
        /// Formateaza o perioada de timp in secunde, intr-un format mai usor de citit
        /// pentru omul de rand (ex. 3h 10m 2s)
        /// </summary>
        /// <param name="timeSpan">Perioada de timp</param>
        public static string FormatTimelapse(TimeSpan timeSpan)
        {
            // The sign of the time span is dropped, and the total seconds are rounded to the
            // nearest whole second by Convert.
            return Utilities.FormatTimelapse(
                Convert.ToUInt64(Math.Abs(timeSpan.TotalSeconds)));
        }

        /// <summary>
        /// Formateaza o perioada de timp in secunde, intr-un format mai usor de citit
        /// pentru omul de rand (ex. 3h 10m 2s)
        /// </summary>
        public static string FormatTimelapse(ulong totalSeconds, byte maxParts = 3)
        {
            uint hours = Convert.ToUInt32(
                Math.Floor((double) totalSeconds / 3600));
            uint minutes = 0, remainingSeconds = 0;

            // This holds the seconds left over after the whole hours. For example, 11402 s gives
            // 3h and 602 s, which is 10m 2s.
            ulong minutesAndSecs = totalSeconds - hours * 3600;
            if (minutesAndSecs > 0)
            {
                minutes = Convert.ToUInt32(Math.Floor(minutesAndSecs / 60.0));
                remainingSeconds = Convert.ToUInt32(
                    minutesAndSecs - minutes * 60);
            }
            List<string> parts = new List<string>();
            if (hours > 0)
            {
                parts.Add(String.Format("{0}h", hours));
                // When there are hours and seconds, minutes are always shown, even if zero, so the
                // parts keep their order (for example "1h 0m 5s").
                if (remainingSeconds > 0)
                {
                    parts.Add(String.Format("{0}m", minutes));
                    parts.Add(String.Format("{0}s", remainingSeconds));
                }
                else if (minutes > 0)
                {
                    parts.Add(String.Format("{0}m", minutes));
                }
            }
            else if (minutes > 0)
            {
                parts.Add(String.Format("{0}m", minutes));
                if (remainingSeconds > 0)
                {
                    parts.Add(String.Format("{0}s", remainingSeconds));
                }
            }
            else if (remainingSeconds > 0)
            {
                parts.Add(String.Format("{0}s", remainingSeconds));
            }

            // maxParts keeps only the most significant leading parts. A zero duration gives an
            // empty string.
            return string.Join(" ", parts.Take(maxParts));
        }

        /// <summary>
        /// Formateaza coordonata gps pentru a avea o forma mai usor de citit pentru om
        /// </summary>
        public static string FormatGpsCoordinate(decimal coordinate, bool dms = false)
        {
            return FormattingHelper.FormatGpsCoordinate(coordinate, dms);
        }

        /// <summary>
        /// Formateaza o valoare numerica intreaga din punct de vedere gramatical. Asta
        /// practic presupune ca se va ataseaza denumirii entitatii, o flexiune (agregat)
        /// pe baza valorii numerice alocata entitatii. Mai simplu spus se va efectua
        /// acordul in numar intre valoarea numerica si denumirea entitatii.
        /// (ex.vechi : 10 produse, 1 produse, nou: 10 produse, 1 produs)
        /// </summary>
        /// <param name="count">Numarul de elemente</param>
        /// <param name="singularName">Denumirea entitatii la forma de singular</param>
        /// <param name="pluralName">Denumirea entitatii la forma de plural</param>
        public static string FormatCount(
            long count, string singularName, string pluralName, bool feminineGender = false)
        {
            return FormattingHelper.FormatCount(count, singularName, pluralName, feminineGender);
        }

        private static String ChangeNumber(double value)
        {
            StringBuilder returnResult = new StringBuilder("");
            Int32 currentGroup;
            // Convert.ToInt32 rounds to the nearest even integer, so values below 0.5 are written
            // as the digit "0" and not as a word.
            if (Convert.ToInt32(value) == 0)
            {
                returnResult.Append("0");
                return returnResult.ToString();
            }
            else
            {
                String number = Convert.ToInt32(value).ToString(), group;
                Int32 numberLength = number.Length, startIndex = 0;
                while (numberLength != 0)
                {
                    // The leading group takes the leftover digits, from 1 to 3, so that every
                    // later group is exactly 3 digits. For example, 1234567 splits into 1, 234,
                    // 567.
                    currentGroup = numberLength / 3;
                    Int32 takeLength = numberLength - (3 * currentGroup);
                    if (takeLength == 0)
                    {
                        takeLength = 3;
                    }
                    numberLength = numberLength - takeLength;
                    group = number.Substring(startIndex, takeLength);
                    startIndex += takeLength;
                    StringBuilder currentResult = new StringBuilder("");
                    currentResult.AppendFormat(
                        "{0}", ChangeThreeLengthNumber(group));
                    // A power-of-ten word is added only when at least one more group of three
                    // follows. Its resource name is built from 10 raised to the number of digits
                    // still left.
                    if (numberLength >= 3)
                    {
                        int integerGroup = Convert.ToInt32(group);
                        // The group value picks the grammatical form: 1 takes the singular
                        // resource, below 20 takes the "s" resource, and from 20 up adds the
                        // Numbers_Of word before the "s" resource.
                        if (integerGroup == 1)
                        {
                            currentResult.AppendFormat("{0}",
                                Resources.ResourceManager.GetString(
                                    GetNumberResourceName(
                                       Convert.ToInt32(Math.Pow(10,
                                        Convert.ToInt32(numberLength))), string.Empty)));
                        }
                        else if (integerGroup < 20)
                        {
                            currentResult.AppendFormat("{0}",
                                Resources.ResourceManager.GetString(
                                    GetNumberResourceName(
                                       Convert.ToInt32(Math.Pow(10,
                                        Convert.ToInt32(numberLength))), "s")));
                        }
                        else
                        {
                            currentResult.AppendFormat("{0}{1}",
                                Resources.ResourceManager.GetString("Numbers_Of"),
                                Resources.ResourceManager.GetString(
                                    GetNumberResourceName(
                                       Convert.ToInt32(Math.Pow(10,
                                        Convert.ToInt32(numberLength))), "s")));
                        }
                    }
                    returnResult.AppendFormat("{0}", currentResult);
                }
                return returnResult.ToString();
            }
        }

        private static String ChangeThreeLengthNumber(String valueString)
        {
            StringBuilder returnResult = new StringBuilder("");
            // Groups shorter than three digits are padded with leading zeros, so the first
            // character is always the hundreds digit and the last two are the remainder.
            if (valueString.Length < 3)
            {
                valueString = valueString.PadLeft(3, '0');
            }
            int hundreds = Convert.ToInt16(valueString.Substring(0, 1));
            int multiply = Convert.ToInt16(valueString.Substring(1, 2));

            // Hundreds use different resources by digit. Above 2 they use the plain digit word
            // plus the "s" form of 100. For 2 they use the digit's "f" form plus the "s" form. For
            // 1 they use the "f" form plus the plain 100. Zero writes nothing.
            if (hundreds > 2)
            {
                returnResult.AppendFormat("{0}{1}",
                    Resources.ResourceManager.GetString(GetNumberResourceName(hundreds)),
                    Resources.ResourceManager.GetString(
                        GetNumberResourceName(100, "s")));
            }
            else
            {
                if (hundreds == 2)
                {
                    returnResult.AppendFormat("{0}{1}",
                        Resources.ResourceManager.GetString(GetNumberResourceName(hundreds, "f")),
                        Resources.ResourceManager.GetString(
                            GetNumberResourceName(100, "s")));
                }
                else
                {
                    if (hundreds == 1)
                    {
                        returnResult.AppendFormat("{0}{1}",
                            Resources.ResourceManager.GetString(GetNumberResourceName(hundreds, "f")),
                            Resources.ResourceManager.GetString(
                                GetNumberResourceName(100)));
                    }
                }
            }

            if (multiply > 0)
            {
                // Remainders from 1 to 19 each have their own resource. Only 1 and 2 take the "f" form.
                // From 20 up, the tens and units are combined.
                if (multiply <= 19)
                {
                    if (multiply == 1 || multiply == 2)
                    {
                        returnResult.AppendFormat("{0}",
                            Resources.ResourceManager.GetString(GetNumberResourceName(multiply, "f")));
                    }
                    else
                    {
                        returnResult.AppendFormat("{0}",
                            Resources.ResourceManager.GetString(GetNumberResourceName(multiply)));
                    }
                }
                else
                {
                    returnResult.AppendFormat("{0}", GetTwoLengthNumber(multiply.ToString()));
                }
            }
            return returnResult.ToString();
        }

        private static String GetTwoLengthNumber(String valueString)
        {
            int decimals = Convert.ToInt16(valueString.Substring(0, 1));
            int units = Convert.ToInt16(valueString.Substring(1, 1));
            StringBuilder returnResult = new StringBuilder("");

            // The tens word comes from the resource for decimals * 10, for example Numbers_40 for
            // 47. A non-zero unit is joined with the Numbers_And word.
            returnResult.AppendFormat(
                "{0}", Resources.ResourceManager.GetString(GetNumberResourceName(decimals * 10)));
            if (units > 0)
            {
                returnResult.AppendFormat("{0}{1}",
                    Resources.ResourceManager.GetString("Numbers_And"),
                        Resources.ResourceManager.GetString(GetNumberResourceName(units)));
            }

            return returnResult.ToString();
        }

        private static string GetNumberResourceName(int number)
        {
            return string.Format("Numbers_{0}", number);
        }

        private static String GetNumberResourceName(int number, String suffix)
        {
            return string.Format("{0}{1}", GetNumberResourceName(number), suffix);
        }
    }
}
