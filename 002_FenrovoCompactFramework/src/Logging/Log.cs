/*
 * Turns each entry written for one type into a LogMessage event, after the constructor has checked
 * whether that type's namespace lies inside the framework; with no handler subscribed, entries are
 * dropped.
 */
using System;

namespace Fenrovo.CompactFramework.Logging
{
    /// <summary>
    /// The logger LogManager hands out: it turns each entry into a LogMessage event, which
    /// LogManager passes on to its listeners.
    /// </summary>
    internal class Log : ILog
    {
        private const string FrameworkNamespace = "Fenrovo.CompactFramework";

        public Log(Type targetType)
        {
            Guard.ArgumentNull(targetType, nameof(targetType));
            TargeType = targetType;
            // A type in the global namespace has no namespace, so it is treated as empty and
            // counts as application code.
            string ns = targetType.Namespace ?? string.Empty;
            // "Fenrovo.CompactFramework.UI" matches through the dotted prefix, while
            // "Fenrovo.CompactFrameworkX" does not.
            IsFrameworkLogging = ns == FrameworkNamespace || ns.StartsWith(FrameworkNamespace + ".", StringComparison.Ordinal);
        }

        public event EventHandler<LogMessageEventArgs> LogMessage;

        public Type TargeType { get; private set; }

        public bool IsFrameworkLogging { get; private set; }

        public void WriteWithData(LogLevel logLevel, string message, LogData logData, object extraData)
        {
            LogMessage?.Invoke(this, new LogMessageEventArgs(this, logLevel, message, logData, extraData));
        }

        public override string ToString()
        {
            return TargeType.FullName;
        }
    }
}
