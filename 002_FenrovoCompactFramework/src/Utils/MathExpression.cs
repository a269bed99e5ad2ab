/*
 * Evaluates a typed arithmetic expression by recursive descent over a single forward-moving
 * position. Compute trims the text and drops a trailing '='. It parses a sum and requires that
 * nothing but spaces remains. ParseSum calls ParseProduct, and ParseProduct calls ParseFactor,
 * which gives * and / higher precedence than + and -. ParseFactor handles unary signs and
 * parentheses before it reads a number.
 */
using System;
using System.Globalization;

namespace Fenrovo.CompactFramework.Utils
{
    /// <summary>
    /// Evaluates the arithmetic a user may type into a quantity field: numbers with '.' or ',' as
    /// decimal separator, + - * /, unary minus, parentheses, and an optional '=' at the end.
    /// Multiplication and division bind before addition and subtraction. An expression that
    /// cannot be read raises FormatException; a division by zero raises DivideByZeroException.
    /// </summary>
    public class MathExpression
    {
        private readonly string _text;
        /// <summary>
        /// Index of the next unread character; it only moves forward.
        /// </summary>
        private int _position;

        private MathExpression(string text)
        {
            _text = text;
        }

        public static decimal Compute(string expression)
        {
            Guard.ArgumentNull(expression, nameof(expression));

            string text = expression.Trim();
            // Only one trailing '=' is removed, so "2+3==" fails on the remaining '='.
            if (text.EndsWith("="))
            {
                text = text.Substring(0, text.Length - 1);
            }

            var parser = new MathExpression(text);
            decimal result = parser.ParseSum();
            parser.SkipSpaces();
            // Text left after a complete sum is an error: "2 3" stops with Unexpected '3' at
            // position 2.
            if (parser._position != parser._text.Length)
            {
                throw new FormatException(string.Format("Unexpected '{0}' at position {1}.", parser._text[parser._position], parser._position));
            }

            return result;
        }

        /// <summary>
        /// Folds from the left, so "10-2-3" is (10-2)-3 = 5.
        /// </summary>
        private decimal ParseSum()
        {
            decimal value = ParseProduct();
            while (true)
            {
                SkipSpaces();
                if (TryTake('+'))
                {
                    value += ParseProduct();
                }
                else if (TryTake('-'))
                {
                    value -= ParseProduct();
                }
                else
                {
                    return value;
                }
            }
        }

        private decimal ParseProduct()
        {
            // "2+3*4": ParseSum gets 2 from here, then sees '+', and this method returns 3*4 = 12,
            // giving 14.
            decimal value = ParseFactor();
            while (true)
            {
                SkipSpaces();
                if (TryTake('*'))
                {
                    value *= ParseFactor();
                }
                else if (TryTake('/'))
                {
                    decimal divisor = ParseFactor();
                    if (divisor == 0m)
                    {
                        throw new DivideByZeroException();
                    }

                    value /= divisor;
                }
                else
                {
                    return value;
                }
            }
        }

        private decimal ParseFactor()
        {
            SkipSpaces();
            // Unary signs recurse, so "--3" is 3, and a sign binds tighter than '*': "-2*3" is
            // (-2)*3.
            if (TryTake('-'))
            {
                return -ParseFactor();
            }

            if (TryTake('+'))
            {
                return ParseFactor();
            }

            if (TryTake('('))
            {
                // A bracketed part starts again at the lowest precedence, so "(2+3)*4" is 20.
                decimal value = ParseSum();
                SkipSpaces();
                if (!TryTake(')'))
                {
                    throw new FormatException("Missing ')'.");
                }

                return value;
            }

            return ParseNumber();
        }

        private decimal ParseNumber()
        {
            int start = _position;
            bool separatorSeen = false;
            // Takes digits and at most one separator. "1.2.3" reads 1.2 and stops, so Compute then
            // fails with Unexpected '.' at position 3.
            while (_position < _text.Length)
            {
                char c = _text[_position];
                if (char.IsDigit(c))
                {
                    _position++;
                }
                else if ((c == '.' || c == ',') && !separatorSeen)
                {
                    separatorSeen = true;
                    _position++;
                }
                else
                {
                    break;
                }
            }

            // A comma becomes a point for the invariant culture, so "1,5" is 1.5. ".5" and "5."
            // also parse, but a lone separator does not.
            string number = _text.Substring(start, _position - start).Replace(',', '.');
            if (number.Length == 0 || number == ".")
            {
                throw new FormatException(_position < _text.Length
                    ? string.Format("Unexpected '{0}' at position {1}.", _text[_position], _position)
                    : "A number is missing at the end.");
            }

            // Signs are handled by ParseFactor, so only a decimal point is allowed here; too many
            // digits make decimal.Parse throw OverflowException.
            return decimal.Parse(number, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
        }

        private bool TryTake(char c)
        {
            if (_position < _text.Length && _text[_position] == c)
            {
                _position++;
                return true;
            }

            return false;
        }

        private void SkipSpaces()
        {
            while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
            {
                _position++;
            }
        }
    }
}
