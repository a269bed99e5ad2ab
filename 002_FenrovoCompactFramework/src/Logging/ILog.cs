using System;

namespace Fenrovo.CompactFramework.Logging
{
    /// <summary>
    /// The logger of one type. The Debug/Info/Warning/Error helpers are in LogExtensions.
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// The type the logger writes for.
        /// </summary>
        Type TargeType { get; }

        /// <summary>
        /// True when the type belongs to the framework rather than to the application.
        /// </summary>
        bool IsFrameworkLogging { get; }

        void WriteWithData(LogLevel logLevel, string message, LogData logData, object extraData);
    }
}
