/*
 * Writes each entry straight to a file as it arrives, opening, appending and closing the file for
 * every message.
 */
using System;
using System.IO;

namespace Fenrovo.CompactFramework.Logging
{
    public class FileLogListener : BaseLogListener
    {
        public FileLogListener(string filePath)
            : base()
        {
            FilePath = filePath;
        }

        public string FilePath { get; protected set; }

        protected override void Write(ILog log, LogLevel logLevel, DateTime time, string message, LogData logData,
            object extraData)
        {
            // Append creates a missing file, FileShare.Read admits concurrent readers, and any
            // exception while formatting, opening or writing is discarded so Write never throws to
            // LogManager.
            try
            {
                using (FileStream fileStream = new FileStream(FilePath, FileMode.Append, FileAccess.Write,
                    FileShare.Read))
                {
                    using (StreamWriter writer = new StreamWriter(fileStream))
                    {
                        string logEntry = FormatLogEntry(log, logLevel, time, message, logData, extraData);
                        writer.WriteLine(logEntry);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
