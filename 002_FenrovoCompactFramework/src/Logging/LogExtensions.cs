/*
 * Convenience calls on ILog that check the global level switch, format the message and pass it to
 * WriteWithData.
 */
using System;

namespace Fenrovo.CompactFramework.Logging
{
    public static class LogExtensions
    {
        public static void Write(this ILog log, LogLevel logLevel, string messageFormat, params object[] args)
        {
            // A disabled level, null log or null format returns silently. Formatting runs only
            // when arguments are given, so Debug("{x}") with no arguments is logged as written.
            if (!LogManager.IsLogLevelEnabled(logLevel) || log == null || messageFormat == null)
                return;

            string message = messageFormat;

            if (args != null && args.Length > 0)
                message = String.Format(messageFormat, args);

            log.WriteWithData(logLevel, message, null, null);
        }

        public static void Debug(this ILog log, string messageFormat, params object[] args)
        {
            Write(log, LogLevel.Debug, messageFormat, args);
        }

        public static void Info(this ILog log, string messageFormat, params object[] args)
        {
            Write(log, LogLevel.Info, messageFormat, args);
        }

        public static void Warning(this ILog log, string messageFormat, params object[] args)
        {
            Write(log, LogLevel.Warning, messageFormat, args);
        }

        public static void Error(this ILog log, string messageFormat, params object[] args)
        {
            Write(log, LogLevel.Error, messageFormat, args);
        }

        /// <summary>
        /// A null exception writes nothing; a null message falls back to exception.Message, and the
        /// exception travels as extra data so the error listener can expand it.
        /// </summary>
        public static void Error(this ILog log, Exception exception, string message, LogData logData = null)
        {
            if (exception == null || !LogManager.IsLogLevelEnabled(LogLevel.Error) || log == null)
                return;

            log.WriteWithData(LogLevel.Error, message ?? exception.Message, logData, exception);
        }
    }
}
