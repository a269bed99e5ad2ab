/*
 * Common base for listeners: it keeps per-level enable flags, all on by default, filters framework
 * messages, and builds the text the concrete listeners share. LogManager calls the explicit
 * ILogListener.Write, which forwards to the subclass Write only when the message passes the
 * framework filter; level filtering happens in LogManager, not here.
 */
using System;
using System.Text;

namespace Fenrovo.CompactFramework.Logging
{
    public abstract class BaseLogListener : ILogListener
    {
        protected abstract void Write(ILog log, LogLevel logLevel, DateTime time, string message, LogData logData,
            object extraData);

        protected BaseLogListener(bool ignoreFrameworkLogging = false)
        {
            IsDebugEnabled = true;
            IsInfoEnabled = true;
            IsWarningEnabled = true;
            IsErrorEnabled = true;

            IgnoreFrameworkLogging = ignoreFrameworkLogging;
        }

        public bool IgnoreFrameworkLogging { get; set; }

        protected string FormatLogEntry(LogEntry entry)
        {
            return FormatLogEntry(entry.Log, entry.LogLevel, entry.Time, entry.Message, entry.LogData, entry.ExtraData);
        }

        protected virtual string FormatLogEntry(ILog log, LogLevel logLevel, DateTime time, string message,
            LogData logData, object extraData)
        {
            StringBuilder sb = new StringBuilder();
            // FFF drops trailing zero digits of the fraction, so 120 ms prints as .12; each
            // LogData pair then follows on its own line.
            sb.AppendLine($"[{time:yyyy-MM-dd HH:mm:ss.FFF}].[{log.TargeType.Name}].[{logLevel}]: {message}");

            if (logData != null)
                foreach (var data in logData)
                    sb.AppendLine($"{data.Key}: {data.Value}");

            return sb.ToString();
        }

        public bool IsDebugEnabled { get; set; }

        public bool IsInfoEnabled { get; set; }

        public bool IsWarningEnabled { get; set; }

        public bool IsErrorEnabled { get; set; }

        void ILogListener.Write(ILog log, LogLevel logLevel, DateTime time, string message, LogData logData,
            object extraData)
        {
            // Messages from framework loggers are dropped only when this listener opted out.
            if (IgnoreFrameworkLogging && log.IsFrameworkLogging)
                return;

            Write(log, logLevel, time, message, logData, extraData);
        }
    }
}
