using System;
using System.Text;
using System.Text.RegularExpressions;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Business.Common
{
    /// <summary>
    /// Clasa cu metode in vederea validarii datelor
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// Verifica daca textul specificat reprezinta o adresa de email valida
        /// </summary>
        public static Boolean IsValidEmail(string text)
        {
            Boolean result = true;

            if (!string.IsNullOrEmpty(text))
            {
                // The pattern is not anchored, so the text is accepted if any part of it looks
                // like an address. Empty or null text counts as valid.
                result = Regex.IsMatch(
                text, @"([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5})");
            }
            return result;
        }

        /// <summary>
        /// Verifica daca textul specificat este sub forma unei adrese de pagina web
        /// </summary>
        public static Boolean IsValidWebPage(string text)
        {
            Boolean result = true;

            if (!string.IsNullOrEmpty(text))
            {
                // The pattern is anchored and needs http or https, a host ending in a 2 to 3
                // letter suffix, and optionally a path with no spaces. Empty text counts as valid.
                result = Regex.IsMatch(text, @"^https?\://[a-zA-Z0-9\-\.]+\.[a-zA-Z]{2,3}(/\S*)?$");
            }
            return result;
        }

        /// <summary>
        /// Verifica daca textul specificat (codul unic de identificare client) este valid
        /// </summary>
        public static Boolean IsValidCustomerUniqueCode(String text, Country country)
        {
            if (country == Country.Romania)
            {
                // A null text is treated as empty. A bare "RO" is rejected. Any
                // other "RO" prefix, in any case, is removed before the checksum.
                text = (text ?? String.Empty).Trim();
                if (text.ToUpper() == "RO")
                    return false;
                if (text.StartsWith("RO", StringComparison.OrdinalIgnoreCase))
                    text = text.Substring(2, text.Length - 2);
                return IsValidCUI(text);
            }
            // Codes for other countries are not checked and are always accepted.
            return true;
        }

        /// <summary>
        /// Verifica daca textul specificat (codul unic de identificare al unei persoane fizice)
        /// este valid
        /// </summary>
        public static Boolean IsValidPersonalCode(String text, Country country)
        {
            if (country == Country.Romania)
                return IsValidCNP(text);
            return true;
        }

        private static Boolean IsValidCNP(string text)
        {
            Boolean result = true;

            if (!string.IsNullOrEmpty(text))
            {
                text = text.Trim();
                if (text.Length != 13 || !TypeHelper.IsNumeric(text))
                    result = false;
                else
                {
                    // A first digit of 0 rejects the code. Both the date check and the checksum
                    // below must pass.
                    Int32 sex = ((Int32)text[0]) - 48;
                    if (sex != 0)
                    {
                        result = ValidateCNPDate(sex, text);
                        String key = "279146358279";
                        Int32 sum = 0;
                        for (int i = 0; i < 12; i++)
                        {
                            // Each of the first 12 digits is multiplied by the matching key digit.
                            // A remainder mod 11 of 10 counts as 1 and must equal the 13th digit.
                            sum = sum + (((Int32)text[i]) - 48) * (key[i] - 48);
                        }
                        Int32 rest = sum % 11;
                        if (rest == 10)
                            rest = 1;
                        result = result && rest == (text[12] - 48);
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        private static Boolean ValidateCNPDate(Int32 firstDigit, String text)
        {
            // The two-digit year gets a century prefix from the first digit: 1 or 2 give 19, 3 or
            // 4 give 18, 5 or 6 give 20.
            StringBuilder builder = new StringBuilder(text.Substring(1, 2));
            switch (firstDigit)
            {
                case 1:
                case 2:
                    {
                        builder = builder.Insert(0, "19");
                        break;
                    }
                case 3:
                case 4:
                    {
                        builder = builder.Insert(0, "18");
                        break;
                    }
                case 5:
                case 6:
                    {
                        builder = builder.Insert(0, "20");
                        break;
                    }
            }

            Int32 month = Convert.ToInt32(text.Substring(3, 2));
            Int32 day = Convert.ToInt32(text.Substring(5, 2));

            Boolean result;

            // For other first digits the year is still 2 digits long, so the centuries 18, 19 and
            // 20 are tried in turn, each in place of the one before.
            if(builder.Length == 4)
            {
                result = ValidateDate(Convert.ToInt32(builder.ToString()), month, day);
            }
            else
            {
                result = ValidateDate(Convert.ToInt32(builder.Insert(0, "18").ToString()), month, day);
                if(!result)
                {
                    result = ValidateDate(Convert.ToInt32(builder.Remove(0, 2).Insert(0, "19").ToString()), month, day);
                    if(!result)
                    {
                        result = ValidateDate(Convert.ToInt32(builder.Remove(0, 2).Insert(0, "20").ToString()), month, day);
                    }
                }
            }

            return result;
        }

        private static Boolean ValidateDate(int year, int month, int day)
        {
            try
            {
                Int32 comparedValue = DateTime.Compare(
                    new DateTime(year, month, day),
                        DateTime.Today);

                // A date that is today or later, or that cannot be built (a bad month or day
                // throws), counts as invalid.
                if (comparedValue >= 0)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static Boolean IsValidCUI(String text)
        {
            Boolean result = true;

            if (!String.IsNullOrEmpty(text))
            {
                text = text.Trim();
                // At most 10 digits are allowed. The last digit is the check digit, and the others
                // are weighted by the key aligned from the right.
                if (text.Length > 10 || !TypeHelper.IsNumeric(text))
                    result = false;
                else
                {
                    // Controlul codurilor CUI PJ.
                    String key = "753217532";
                    Int32 position = text.Length - 2;
                    int keyPosition = key.Length - 1;

                    Int32 sum = 0;
                    while (position >= 0)
                    {
                        // suma * calcul
                        sum += (((Int32)text[position--]) - 48) *
                            (key[keyPosition--] - 48);
                    }

                    // The weighted sum is multiplied by 10 and reduced mod 11. A result of 10 maps
                    // to 0 and must equal the final digit.
                    Int32 rest = sum * 10 % 11;
                    if (rest == 10)
                    {
                        rest = 0;
                    }

                    if (rest != (text[text.Length - 1] - 48))
                    {
                        result = false;
                    }
                }
            }
            return result;
        }
    }
}
