using System;

namespace Fenrovo.CompactFramework
{
    /// <summary>
    /// Raised when the code reaches a state that only a programming error can produce.
    /// </summary>
    [Serializable]
    public class BugCheckException : Exception
    {
        public BugCheckException()
        {
        }

        public BugCheckException(string message)
            : base(message)
        {
        }

        public BugCheckException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
