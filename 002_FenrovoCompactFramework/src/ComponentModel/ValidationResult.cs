namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// The outcome of a check: whether it passed, and the message to show when it did not.
    /// </summary>
    public class ValidationResult
    {
        public ValidationResult(bool isValid)
            : this(isValid, null)
        {
        }

        public ValidationResult(bool isValid, string message)
        {
            this.IsValid = isValid;
            this.Message = message;
        }

        public bool IsValid { get; set; }

        public string Message { get; set; }
    }
}
