using System;

namespace Fenrovo.CompactFramework.Synchronization.Core.Error
{
    /// <summary>
    /// Base of the errors raised by the synchronization engine.
    /// </summary>
    public class NexusException : Exception
    {
        public NexusException(string message) : base(message)
        {
        }

        public NexusException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
