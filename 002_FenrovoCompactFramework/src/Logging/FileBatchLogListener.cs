/*
 * Batch listener that appends each flushed batch to one file, opening it once per batch and
 * writing entries in queue order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Logging
{
    public class FileBatchLogListener : BaseBatchLogListener
    {
        public FileBatchLogListener(string filePath)
            : base()
        {
            FilePath = DiscoverFilePath(filePath);
        }

        public string FilePath { get; private set; }

        /// <summary>
        /// Returns the path unchanged.
        /// </summary>
        private string DiscoverFilePath(string filePath)
        {
            return filePath;
        }

        protected override async Task WriteBatchAsync(List<LogEntry> logEntries)
        {
            // Any exception is discarded; the batch has already left the queue, so its entries are
            // not written.
            try
            {
                string filePath = FilePath;

                // Append creates the file when it does not exist; FileShare.Read lets other
                // readers open it while the batch is written.
                using (FileStream fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write,
                    FileShare.Read))
                {
                    using (StreamWriter writer = new StreamWriter(fileStream))
                    {
                        foreach (var entry in logEntries)
                            await writer.WriteLineAsync(FormatLogEntry(entry));
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
