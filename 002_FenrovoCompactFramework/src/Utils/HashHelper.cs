/*
 * Folds values into one hash code by multiplying the running value by 31 and adding each value's
 * hash, starting from 17. Sequences are folded element by element, recursing into nested
 * sequences, so equal contents hash alike.
 */
using System.Collections;

namespace Fenrovo.CompactFramework.Utils
{
    /// <summary>
    /// Combines hash codes of several values. Sequences other than strings are hashed by their
    /// elements, so two lists with the same items hash alike.
    /// </summary>
    public static class HashHelper
    {
        private const int Seed = 17;
        private const int Factor = 31;

        public static int GetHashCode(params object[] values)
        {
            // unchecked lets the multiplications wrap around instead of throwing on overflow.
            unchecked
            {
                int hash = Seed;
                if (values != null)
                {
                    foreach (var value in values)
                    {
                        // With no values the result is 17; one null value gives 17 × 31 + 0 = 527.
                        hash = hash * Factor + GetValueHashCode(value);
                    }
                }

                return hash;
            }
        }

        public static int Hash(params object[] values)
        {
            return GetHashCode(values);
        }

        private static int GetValueHashCode(object value)
        {
            if (value == null)
            {
                return 0;
            }

            // Strings are excluded because they are sequences of chars; they keep their own hash.
            if (!(value is string) && value is IEnumerable sequence)
            {
                unchecked
                {
                    int hash = Seed;
                    foreach (var item in sequence)
                    {
                        hash = hash * Factor + GetValueHashCode(item);
                    }

                    return hash;
                }
            }

            return value.GetHashCode();
        }
    }
}
