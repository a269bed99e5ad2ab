using System.Diagnostics;
using Fenrovo.CompactFramework.Logging;

namespace Fenrovo.CompactFramework.Utils
{
    /// <summary>
    /// Measures how long a piece of work takes, from its creation on, for the given logger.
    /// Durations under MinimumExecutionDuration milliseconds are not worth reporting.
    /// </summary>
    public class ExecutionWatcher
    {
        private readonly Stopwatch _stopwatch;

        public ExecutionWatcher(ILog log)
        {
            this.Log = log;
            this._stopwatch = Stopwatch.StartNew();
        }

        public ILog Log { get; private set; }

        public int MinimumExecutionDuration { get; set; }
    }
}
