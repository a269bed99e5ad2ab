using System;

namespace Fenrovo.CompactFramework.Printing
{
    /// <summary>
    /// Raised when a printer cannot be reached or written to.
    /// </summary>
    public class PrintingException : Exception
    {
        public PrintingException(string message)
            : base(message)
        {
        }

        public PrintingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
