// Stand-in for the Android host: the UI thread's message queue, which the host pumps.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.Hosting
{
    /// <summary>
    /// The one UI thread's queue: posted work (Handler, View.Post, RunOnUiThread, awaits that
    /// come back to the UI thread) waits here until the thread that owns the queue pumps it.
    /// </summary>
    public sealed class MainQueue
    {
        private sealed class Item
        {
            public long Due;
            public long Sequence;
            public Action Action;
            public object Token;
        }

        private readonly object _lock = new object();
        private readonly List<Item> _items = new List<Item>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private long _sequence;

        public MainQueue()
        {
            Thread = Thread.CurrentThread;
        }

        /// <summary>The UI thread: the one that pumps this queue.</summary>
        public Thread Thread { get; private set; }

        public bool IsCurrentThread => Thread.CurrentThread == Thread;

        /// <summary>Makes the calling thread the UI thread, with a synchronization context that posts here.</summary>
        public void Attach()
        {
            Thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new MainSynchronizationContext(this));
            // pool threads busy before the app runs (a test runner's) are not the app's work
            _workersBaseline = BusyWorkers();
        }

        private int _workersBaseline;

        public long Now => _clock.ElapsedMilliseconds;

        public void Post(Action action, long delayMillis = 0, object token = null)
        {
            if (action == null)
            {
                return;
            }
            lock (_lock)
            {
                _items.Add(new Item { Due = Now + Math.Max(0, delayMillis), Sequence = ++_sequence, Action = action, Token = token ?? action });
                Monitor.PulseAll(_lock);
            }
        }

        public void PostAtFront(Action action)
        {
            lock (_lock)
            {
                _items.Add(new Item { Due = long.MinValue, Sequence = ++_sequence, Action = action, Token = action });
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>Removes posted work by its token (the runnable or action); a null token removes everything.</summary>
        public void Remove(object token)
        {
            lock (_lock)
            {
                _items.RemoveAll(i => token == null || Equals(i.Token, token));
            }
        }

        public int Count
        {
            get
            {
                lock (_lock)
                {
                    return _items.Count;
                }
            }
        }

        /// <summary>Milliseconds until the next posted item is due, or -1 when nothing is posted.</summary>
        public long NextDueIn
        {
            get
            {
                lock (_lock)
                {
                    if (_items.Count == 0)
                    {
                        return -1;
                    }
                    long min = long.MaxValue;
                    foreach (var i in _items)
                    {
                        min = Math.Min(min, i.Due);
                    }
                    return Math.Max(0, min - Now);
                }
            }
        }

        private Item TakeDue()
        {
            lock (_lock)
            {
                Item best = null;
                var now = Now;
                foreach (var i in _items)
                {
                    if (i.Due <= now && (best == null || i.Due < best.Due || (i.Due == best.Due && i.Sequence < best.Sequence)))
                    {
                        best = i;
                    }
                }
                if (best != null)
                {
                    _items.Remove(best);
                }
                return best;
            }
        }

        /// <summary>Runs everything that is due now; returns how many items ran.</summary>
        public int RunDue()
        {
            int count = 0;
            Item item;
            while ((item = TakeDue()) != null)
            {
                Run(item.Action);
                count++;
            }
            return count;
        }

        /// <summary>Runs one action on the UI thread as the looper would: a crash is recorded, not thrown.</summary>
        public void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Device.ReportCrash(ex);
            }
        }

        /// <summary>
        /// Pumps until the app is quiet: nothing due, nothing due within <paramref name="horizon"/>,
        /// no worker thread busy, for <paramref name="settle"/>; or until <paramref name="max"/>.
        /// </summary>
        public void Pump(TimeSpan max, TimeSpan settle, TimeSpan horizon)
        {
            var start = Now;
            long quietSince = -1;
            while (Now - start < max.TotalMilliseconds)
            {
                if (RunDue() > 0)
                {
                    quietSince = -1;
                    continue;
                }
                var next = NextDueIn;
                bool workersBusy = WorkersBusy();
                if ((next >= 0 && next <= horizon.TotalMilliseconds) || workersBusy || Device.IsBusy)
                {
                    quietSince = -1;
                }
                else if (quietSince < 0)
                {
                    quietSince = Now;
                }
                else if (Now - quietSince >= settle.TotalMilliseconds)
                {
                    return;
                }
                lock (_lock)
                {
                    var wait = next < 0 ? 20 : Math.Min(20, Math.Max(1, next));
                    Monitor.Wait(_lock, (int)wait);
                }
            }
        }

        private static int BusyWorkers()
        {
            ThreadPool.GetAvailableThreads(out var workers, out var io);
            ThreadPool.GetMaxThreads(out var maxWorkers, out var maxIo);
            return maxWorkers - workers;
        }

        /// <summary>
        /// Whether the app has background work running: pool workers busy beyond those that were
        /// busy when the UI thread was attached (a test runner holds some for its whole run); the
        /// baseline follows the lowest count seen since.
        /// </summary>
        private bool WorkersBusy()
        {
            var busy = BusyWorkers();
            if (busy < _workersBaseline)
            {
                _workersBaseline = busy;
            }
            return busy > _workersBaseline || ThreadPool.PendingWorkItemCount > 0;
        }
    }

    /// <summary>Brings awaits started on the UI thread back to it, through the queue.</summary>
    public sealed class MainSynchronizationContext : SynchronizationContext
    {
        private readonly MainQueue _queue;

        public MainSynchronizationContext(MainQueue queue)
        {
            _queue = queue;
        }

        public override void Post(SendOrPostCallback d, object state) => _queue.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (_queue.IsCurrentThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                _queue.Post(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
