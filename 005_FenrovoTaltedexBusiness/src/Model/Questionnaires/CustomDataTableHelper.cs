/*
 * Converts raw text into nullable int, bool and DateTime values, giving null instead of an
 * exception when the text is empty, unrecognised or malformed.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    class CustomDataTableHelper
    {
        /// <summary>
        /// Null or empty input skips parsing. Non-numeric or out-of-range text, such as
        /// "2147483648", makes int.Parse throw, and the catch turns that into null.
        /// </summary>
        public static int? ParseInt32(string intValueString)
        {
            int? value = null;
            try
            {
                if (!string.IsNullOrEmpty(intValueString))
                {
                    value = int.Parse(intValueString);
                }
            }
            catch (Exception)
            {
                value = null;
            }
            return value;
        }

        public static bool? ParseBoolean(string boolValueString)
        {
            bool? value = null;
            // Only the exact strings "0" and "1" produce a value; "true", " 1", null and anything
            // else give null.
            if (boolValueString == "0")
            {
                value = false;
            }
            else if (boolValueString == "1")
            {
                value = true;
            }
            return value;
        }

        public static DateTime? ParseDateTime(string datetimeString)
        {
            DateTime? datetime = null;
            try
            {
                // Text of ten characters or fewer yields null without parsing. Null input throws
                // on Length, and the catch returns null.
                if (datetimeString.Length > 10)
                {
                    datetime = DateTime.ParseExact(datetimeString, "yyyy.MM.dd HH:mm:ss", null);
                }
            }
            catch (Exception)
            {
                datetime = null;
            }
            return datetime;
        }
    }
}
