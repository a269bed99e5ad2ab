using System;
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Logging
{
    /// <summary>
    /// Receives the entries of the levels it enables.
    /// </summary>
    public interface ILogListener
    {
        bool IsDebugEnabled { get; }

        bool IsInfoEnabled { get; }

        bool IsWarningEnabled { get; }

        bool IsErrorEnabled { get; }

        void Write(ILog log, LogLevel logLevel, DateTime time, string message, LogData logData, object extraData);
    }

    /// <summary>
    /// A listener that keeps the errors in a file the application can show or send.
    /// </summary>
    public interface IErrorLogListener : ILogListener
    {
        string ErrorLogFilePath { get; }
    }

    /// <summary>
    /// A listener that collects entries and writes them in batches.
    /// </summary>
    public interface IBatchLogListener : ILogListener
    {
        Task FlushAsync();
    }
}
