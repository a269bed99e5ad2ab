using System;

namespace Fenrovo.CompactFramework.Synchronization.Core.Error
{
    /// <summary>
    /// Raised when the synchronization is set up with something that cannot be used, such as a
    /// missing file.
    /// </summary>
    public class ConfigException : NexusException
    {
        public ConfigException(string message) : base(message)
        {
        }
    }
}
