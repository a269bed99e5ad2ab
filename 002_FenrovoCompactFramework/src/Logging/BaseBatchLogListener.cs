/*
 * Queues log entries in memory and hands them to WriteBatchAsync in batches, either every five
 * seconds from a timer or once the queue grows past MaxBatchCount. Write and FlushAsync share one
 * lock; FlushAsync swaps in an empty list under it and writes the old list outside it, so logging
 * continues during a slow write. Dispose stops the timer and then flushes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.Logging
{
    public abstract class BaseBatchLogListener : BaseLogListener, IBatchLogListener, IDisposable
    {
        /// <summary>
        /// Static, so every batch listener instance locks on the same object.
        /// </summary>
        private static readonly object _lockObject = new object();

        private Timer _timer;
        private List<LogEntry> _logEntries = new List<LogEntry>();

        protected BaseBatchLogListener(int maxBatchCount = 100)
        {
            MaxBatchCount = maxBatchCount;
            TimeSpan interval = TimeSpan.FromSeconds(5);
            _timer = new Timer(OnTimerTick, null, interval, interval);
        }

        public int MaxBatchCount { get; protected set; }

        protected override void Write(ILog log, LogLevel logLevel, DateTime time, string message, LogData logData,
            object extraData)
        {
            LogEntry logEntry = new LogEntry(log, logLevel, time, message, logData, extraData);

            lock (_lockObject)
            {
                _logEntries.Add(logEntry);
                // Strictly greater: with the default 100, the 101st queued entry schedules a flush
                // on the thread pool without waiting for it.
                if (_logEntries.Count > MaxBatchCount)
                {
                    Task.Run(async () => { await FlushAsync(); });
                }
            }
        }

        protected virtual Task WriteBatchAsync(List<LogEntry> logEntries) { return Task.CompletedTask; }

        private void OnTimerTick(object state)
        {
            lock (_lockObject)
            {
                Task.Run(async () => { await FlushAsync(); });
            }
        }

        public async Task FlushAsync()
        {
            List<LogEntry> logEntries;

            lock (_lockObject)
            {
                logEntries = _logEntries;
                _logEntries = new List<LogEntry>();
            }

            // Several queued flushes are harmless, since each takes whatever list is current and
            // skips an empty one.
            if (logEntries.Count > 0)
                await WriteBatchAsync(logEntries);
        }

        public void Dispose()
        {
            OnDispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void OnDispose(bool disposing)
        {
            // The timer is released, then entries still pending are written before returning.
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _timer);
                Task.Run(() => FlushAsync()).GetAwaiter().GetResult();
            }
        }
    }
}
