namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// A proposed value after a check: the value to keep (maybe corrected) and whether it passed.
    /// A value handed to the constructor counts as valid until a check says otherwise; an empty
    /// instance is not valid until it is set so.
    /// </summary>
    public class ValidatedValue : ValidationResult
    {
        public ValidatedValue()
            : base(false)
        {
        }

        public ValidatedValue(object value)
            : this(value, true)
        {
        }

        public ValidatedValue(object value, bool isValid)
            : this(value, isValid, null)
        {
        }

        public ValidatedValue(object value, bool isValid, string message)
            : base(isValid, message)
        {
            this.Value = value;
        }

        public object Value { get; set; }
    }
}
