/*
 * Static precondition checks. Each returns normally when the argument passes, and otherwise throws
 * ArgumentNullException, ArgumentException or ArgumentOutOfRangeException carrying the argument's
 * name. The two Throw helpers throw unconditionally, for callers that have already decided a value
 * is wrong.
 */
using System;

namespace Fenrovo.CompactFramework
{
    /// <summary>
    /// Argument checks shared by the framework and the application. Each check throws the matching
    /// argument exception when the condition fails.
    /// </summary>
    public static class Guard
    {
        public static void ArgumentNull(object value, string argumentName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// Null and empty are kept apart: null gives ArgumentNullException and "" gives
        /// ArgumentException. A string of spaces passes.
        /// </summary>
        public static void ArgumentNullOrEmpty(string value, string argumentName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(argumentName);
            }

            if (value.Length == 0)
            {
                throw new ArgumentException("The argument cannot be empty.", argumentName);
            }
        }

        /// <summary>
        /// Takes the non-generic ICollection, so arrays and most framework collections qualify; an
        /// empty one is rejected just like an empty string.
        /// </summary>
        public static void ArgumentNullOrEmpty(System.Collections.ICollection value, string argumentName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(argumentName);
            }

            if (value.Count == 0)
            {
                throw new ArgumentException("The argument cannot be empty.", argumentName);
            }
        }

        /// <summary>
        /// Both bounds are inclusive: with min 1 and max 10, the values 1 and 10 pass while 0 and
        /// 11 throw. The message names both bounds.
        /// </summary>
        public static void ArgumentOutOfRange<T>(T value, string argumentName, T minValue, T maxValue)
            where T : IComparable<T>
        {
            if (value.CompareTo(minValue) < 0 || value.CompareTo(maxValue) > 0)
            {
                throw new ArgumentOutOfRangeException(argumentName, value,
                    string.Format("The value must be between {0} and {1}.", minValue, maxValue));
            }
        }

        /// <summary>
        /// A value equal to maxValue passes; only a strictly greater one throws.
        /// </summary>
        public static void ArgumentGreaterThan<T>(T value, string argumentName, T maxValue)
            where T : IComparable<T>
        {
            if (value.CompareTo(maxValue) > 0)
            {
                throw new ArgumentOutOfRangeException(argumentName, value,
                    string.Format("The value cannot be greater than {0}.", maxValue));
            }
        }

        /// <summary>
        /// A value equal to minValue passes; only a strictly smaller one throws.
        /// </summary>
        public static void ArgumentLessThan<T>(T value, string argumentName, T minValue)
            where T : IComparable<T>
        {
            if (value.CompareTo(minValue) < 0)
            {
                throw new ArgumentOutOfRangeException(argumentName, value,
                    string.Format("The value cannot be less than {0}.", minValue));
            }
        }

        public static void ArgumentEqual<T>(T value, string argumentName, T forbiddenValue)
        {
            // Object.Equals treats two nulls as equal, so a null value with a null forbiddenValue
            // throws.
            if (Equals(value, forbiddenValue))
            {
                throw new ArgumentException(string.Format("The value cannot be {0}.", forbiddenValue), argumentName);
            }
        }

        public static void ArgumentIsEnum(Type type, string argumentName)
        {
            // A null type is reported as ArgumentNullException before the enum test runs.
            ArgumentNull(type, argumentName);

            if (!type.IsEnum)
            {
                throw new ArgumentException("The type must be an enumeration.", argumentName);
            }
        }

        public static void ThrowInvalidArgument(object value, string argumentName)
        {
            throw new ArgumentException(string.Format("Invalid value '{0}'.", value), argumentName);
        }

        /// <summary>
        /// Throws InvalidOperationException rather than an argument exception, since no argument is
        /// at fault.
        /// </summary>
        public static void ThrowReadOnlyProperty(string propertyName)
        {
            throw new InvalidOperationException(string.Format("Property '{0}' is read-only.", propertyName));
        }
    }
}
