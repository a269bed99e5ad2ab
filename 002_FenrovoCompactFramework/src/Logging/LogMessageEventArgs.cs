/*
 * Event payload a logger passes to LogManager, carrying the level, text, optional data and extra
 * object; LogEntry can be built from it.
 */
using System;

namespace Fenrovo.CompactFramework.Logging
{
    public class LogMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Stamps the time with DateTime.Now, so this shorter constructor records local time at the
        /// moment the arguments are created.
        /// </summary>
        internal LogMessageEventArgs(ILog log, LogLevel logLevel, string message, LogData logData = null,
            object extraData = null)
            : this(log, logLevel, DateTime.Now, message, logData, extraData)
        {
        }

        internal LogMessageEventArgs(ILog log, LogLevel logLevel, DateTime time, string message,
            LogData logData = null, object extraData = null)
        {
            Log = log;
            LogLevel = logLevel;
            Time = time;
            Message = message;
            LogData = logData;
            ExtraData = extraData;
        }

        public ILog Log { get; }

        public LogLevel LogLevel { get; }

        public DateTime Time { get; }

        public string Message { get; }

        public LogData LogData { get; }

        public object ExtraData { get; }
    }
}
