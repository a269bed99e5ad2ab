/*
 * File listener that records only errors and appends, after the usual entry, a block for each
 * exception in the chain passed as extra data, followed by a line of twenty '=' and a blank line.
 * The explicit ErrorLogFilePath exposes FilePath for LogManager.
 */
using System;
using System.Collections;
using System.Text;

namespace Fenrovo.CompactFramework.Logging
{
    public class BaseErrorLogListener : FileLogListener, IErrorLogListener
    {
        private static readonly string Separator = new string('=', 20);

        public BaseErrorLogListener(string errorLogFilePath)
            : base(errorLogFilePath)
        {
            // Error stays enabled from the base constructor; the other three levels are turned
            // off.
            IsDebugEnabled = false;
            IsInfoEnabled = false;
            IsWarningEnabled = false;
        }

        protected override string FormatLogEntry(ILog log, LogLevel logLevel, DateTime time, string message,
            LogData logData, object extraData)
        {
            StringBuilder sb = new StringBuilder(base.FormatLogEntry(log, logLevel, time, message, logData, extraData));

            Exception exception = extraData as Exception;

            if (exception != null)
            {
                // Follows InnerException: an exception wrapping one inner exception yields two
                // blocks, outermost first.
                do
                {
                    sb.AppendLine(FormatException(exception));
                    exception = exception.InnerException;
                } while (exception != null);
            }

            sb.AppendLine(Separator);
            sb.AppendLine();

            return sb.ToString();
        }

        protected string FormatException(Exception exception)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Exception: " + exception.GetType().FullName);
            sb.AppendLine("Message: " + exception.Message);

            // Each Exception.Data pair is written as "key: value" between the message and the
            // stack trace.
            foreach (DictionaryEntry item in exception.Data)
                sb.AppendLine(String.Format("{0}: {1}", item.Key, item.Value));

            sb.AppendLine("StackTrace:");
            sb.AppendLine(exception.StackTrace);

            return sb.ToString();
        }

        string IErrorLogListener.ErrorLogFilePath
        {
            get { return FilePath; }
        }
    }
}
