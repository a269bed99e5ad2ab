/*
 * Immutable snapshot of one log call, built either from its parts or from LogMessageEventArgs, and
 * queued by batch listeners until flushed.
 */
using System;

namespace Fenrovo.CompactFramework.Logging
{
    public class LogEntry
    {
        /// <summary>
        /// Copies each field of the event arguments, including the time already stamped on them.
        /// </summary>
        internal LogEntry(LogMessageEventArgs args)
            : this(args.Log, args.LogLevel, args.Time, args.Message, args.LogData, args.ExtraData)
        {
        }

        public LogEntry(ILog log, LogLevel logLevel, DateTime time, string message, LogData logData, object extraData)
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
