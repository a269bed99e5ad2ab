/*
 * Prints each formatted entry to the console; since the entry already ends in a newline, WriteLine
 * leaves a blank line after it.
 */
using System;

namespace Fenrovo.CompactFramework.Logging
{
    public class ConsoleLogListener : BaseLogListener
    {
        protected override void Write(ILog log, LogLevel logLevel, DateTime time, string message, LogData logData,
            object extraData)
        {
            Console.WriteLine(FormatLogEntry(log, logLevel, time, message, logData, extraData));
        }
    }
}
