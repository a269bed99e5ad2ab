using System;
using System.Threading;
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.ComponentModel.Async
{
    /// <summary>
    /// Lets the handlers of an event ask the raiser to wait: each handler that needs time takes a
    /// deferral and disposes it when done; the raiser awaits WaitForDeferralsAsync before it reads
    /// the event arguments.
    /// </summary>
    public sealed class DeferralManager
    {
        private readonly object _lockObject = new object();
        private int _count;
        private TaskCompletionSource<bool> _completion;

        public DeferralManager()
        {
            DeferralSource = new Source(this);
        }

        public IDeferralSource DeferralSource { get; private set; }

        /// <summary>
        /// Completes when every deferral taken so far has been disposed; at once when none is
        /// pending.
        /// </summary>
        public Task WaitForDeferralsAsync()
        {
            lock (_lockObject)
            {
                if (_count == 0)
                {
                    return Task.CompletedTask;
                }

                if (_completion == null)
                {
                    _completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                }

                return _completion.Task;
            }
        }

        private IDisposable Take()
        {
            lock (_lockObject)
            {
                _count++;
            }

            return new Deferral(this);
        }

        private void Release()
        {
            TaskCompletionSource<bool> completion = null;
            lock (_lockObject)
            {
                _count--;
                if (_count == 0 && _completion != null)
                {
                    completion = _completion;
                    _completion = null;
                }
            }

            completion?.TrySetResult(true);
        }

        private sealed class Source : IDeferralSource
        {
            private readonly DeferralManager _manager;

            public Source(DeferralManager manager)
            {
                _manager = manager;
            }

            public IDisposable GetDeferral()
            {
                return _manager.Take();
            }
        }

        /// <summary>
        /// Counts once however often it is disposed.
        /// </summary>
        private sealed class Deferral : IDisposable
        {
            private DeferralManager _manager;

            public Deferral(DeferralManager manager)
            {
                _manager = manager;
            }

            public void Dispose()
            {
                Interlocked.Exchange(ref _manager, null)?.Release();
            }
        }
    }

    /// <summary>
    /// Hands out deferrals.
    /// </summary>
    public interface IDeferralSource
    {
        IDisposable GetDeferral();
    }
}
