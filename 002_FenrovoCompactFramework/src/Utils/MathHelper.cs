using System;

namespace Fenrovo.CompactFramework.Utils
{
    public static class MathHelper
    {
        /// <summary>
        /// The number of digits Round keeps when no precision is given.
        /// </summary>
        public const int DefaultPrecision = 2;

        public static decimal Round(this decimal value)
        {
            return Round(value, DefaultPrecision, MathRounding.Default);
        }

        /// <summary>
        /// Rounds to the given number of decimal digits: Default to the nearest value, halves away
        /// from zero; Down towards zero; Up away from zero.
        /// </summary>
        public static decimal Round(this decimal value, int precision, MathRounding rounding = MathRounding.Default)
        {
            if (precision < 0)
            {
                precision = 0;
            }

            switch (rounding)
            {
                case MathRounding.Down:
                    return Math.Round(value, precision, MidpointRounding.ToZero);
                case MathRounding.Up:
                    return Math.Round(value, precision, value >= 0 ? MidpointRounding.ToPositiveInfinity : MidpointRounding.ToNegativeInfinity);
                default:
                    return Math.Round(value, precision, MidpointRounding.AwayFromZero);
            }
        }

        public static decimal? Round(this decimal? value, int precision, MathRounding rounding = MathRounding.Default)
        {
            return value.HasValue ? Round(value.Value, precision, rounding) : (decimal?)null;
        }

        /// <summary>
        /// The number of digits after the decimal point once trailing zeros are dropped: 1.50 gives
        /// 1, 3 gives 0.
        /// </summary>
        public static int GetDecimalDigits(decimal value)
        {
            value = Math.Abs(value);
            int digits = 0;
            while (value != Math.Truncate(value) && digits < 28)
            {
                value *= 10m;
                digits++;
            }

            return digits;
        }

        /// <summary>
        /// Greatest common divisor; 0 only when both numbers are 0.
        /// </summary>
        public static int ComputeGCD(int a, int b)
        {
            a = Math.Abs(a);
            b = Math.Abs(b);
            while (b != 0)
            {
                int t = a % b;
                a = b;
                b = t;
            }

            return a;
        }

        /// <summary>
        /// Least common multiple; 0 when either number is 0.
        /// </summary>
        public static int ComputeLCM(int a, int b)
        {
            if (a == 0 || b == 0)
            {
                return 0;
            }

            return Math.Abs(a / ComputeGCD(a, b) * b);
        }
    }
}
