// Stand-in for the Android host: java.util.Formatter patterns (%s, %1$d, %.2f …) as string resources use them.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Android.Hosting
{
    public static class JavaFormat
    {
        private static readonly Regex Spec = new Regex(@"%(?:(\d+)\$)?([-#+ 0,(<]*)?(\d+)?(?:\.(\d+))?([a-zA-Z%])");

        public static string Format(string format, params object[] args)
        {
            if (format == null)
            {
                return null;
            }
            args = args ?? new object[0];
            int next = 0;
            var culture = CultureInfo.CurrentCulture;
            return Spec.Replace(format, m =>
            {
                var conv = m.Groups[5].Value;
                if (conv == "%")
                {
                    return "%";
                }
                if (conv == "n")
                {
                    return "\n";
                }
                int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) - 1 : next++;
                // A missing argument gives null here, printed as "null" by %s, where Java throws
                // MissingFormatArgumentException.
                var arg = index >= 0 && index < args.Length ? args[index] : null;
                // Only the '-', '0', '+' and ',' flags take effect. '#', ' ' and '(' are dropped,
                // and '<' takes the next argument instead of reusing the previous one as Java
                // does.
                var flags = m.Groups[2].Value;
                var width = m.Groups[3].Success ? int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture) : 0;
                int? precision = m.Groups[4].Success ? int.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture) : (int?)null;
                string text;
                switch (conv)
                {
                    case "d":
                        text = Convert.ToInt64(arg, culture).ToString(flags.Contains(",") ? "N0" : "D", culture);
                        break;
                    case "f":
                        text = Convert.ToDouble(arg, culture).ToString((flags.Contains(",") ? "N" : "F") + (precision ?? 6), culture);
                        break;
                    case "e":
                    case "E":
                        text = Convert.ToDouble(arg, culture).ToString(conv + (precision ?? 6), culture);
                        break;
                    case "x":
                    case "X":
                        text = Convert.ToInt64(arg, culture).ToString(conv, culture);
                        break;
                    case "c":
                        text = arg is int code ? ((char)code).ToString() : Convert.ToString(arg, culture);
                        break;
                    case "b":
                    case "B":
                        text = arg == null ? "false" : arg is bool b ? (b ? "true" : "false") : "true";
                        break;
                    default:
                        text = arg == null ? "null" : Convert.ToString(arg, culture);
                        if (conv == "S")
                        {
                            text = text.ToUpperInvariant();
                        }
                        if (precision.HasValue && text.Length > precision.Value)
                        {
                            text = text.Substring(0, precision.Value);
                        }
                        break;
                }
                if (flags.Contains("+") && (conv == "d" || conv == "f") && !text.StartsWith("-", StringComparison.Ordinal))
                {
                    text = "+" + text;
                }
                if (text.Length < width)
                {
                    text = flags.Contains("-") ? text.PadRight(width) : flags.Contains("0") ? text.PadLeft(width, '0') : text.PadLeft(width);
                }
                return text;
            });
        }
    }
}
