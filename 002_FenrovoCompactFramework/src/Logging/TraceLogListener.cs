/*
 * Sends each formatted entry to System.Diagnostics.Trace, choosing the call by level: Debug goes
 * to plain WriteLine, while Info, Warning and Error use the matching Trace methods so trace
 * listeners see an event type.
 */
using System;
using System.Diagnostics;

namespace Fenrovo.CompactFramework.Logging
{
    public class TraceLogListener : BaseLogListener
    {
        protected override void Write(ILog log, LogLevel logLevel, DateTime time, string message, LogData logData,
            object extraData)
        {
            string entry = FormatLogEntry(log, logLevel, time, message, logData, extraData);

            // Any other level produces no output.
            switch (logLevel)
            {
                case LogLevel.Debug:
                    Trace.WriteLine(entry);
                    break;

                case LogLevel.Info:
                    Trace.TraceInformation(entry);
                    break;

                case LogLevel.Warning:
                    Trace.TraceWarning(entry);
                    break;

                case LogLevel.Error:
                    Trace.TraceError(entry);
                    break;
            }
        }
    }
}
