using System.Collections.Generic;

namespace Fenrovo.CompactFramework.Utils
{
    /// <summary>
    /// Keeps a piece of work from running twice at once, such as a second tap while the first one
    /// is still being handled. A lock taken here is not bound to a thread, so it may be released
    /// after an await on another one. It is not re-entrant: taking a held lock fails.
    /// </summary>
    public static class ExecutionHelper
    {
        private static readonly object _syncObject = new object();
        private static readonly HashSet<object> _heldLocks = new HashSet<object>(ReferenceEqualityComparer.Instance);

        /// <summary>
        /// True when the lock was free and is now held by the caller.
        /// </summary>
        public static bool AquireLock(object lockObject)
        {
            Guard.ArgumentNull(lockObject, nameof(lockObject));
            lock (_syncObject)
            {
                return _heldLocks.Add(lockObject);
            }
        }

        /// <summary>
        /// Releasing a lock that is not held does nothing.
        /// </summary>
        public static void ReleaseLock(object lockObject)
        {
            Guard.ArgumentNull(lockObject, nameof(lockObject));
            lock (_syncObject)
            {
                _heldLocks.Remove(lockObject);
            }
        }
    }
}
