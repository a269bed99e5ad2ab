using System.Collections.Generic;

using Android.Views;

namespace Fenrovo.CompactFramework.UI
{
    /// <summary>
    /// A busy flag per view: AquireLock succeeds for one caller until ReleaseLock, so a second
    /// click on a view does not run while the first one is still being handled.
    /// </summary>
    public static class ViewLockExtensions
    {
        private static readonly HashSet<View> _lockedViews = new HashSet<View>();

        public static bool AquireLock(this View view)
        {
            lock (_lockedViews)
            {
                return _lockedViews.Add(view);
            }
        }

        public static void ReleaseLock(this View view)
        {
            lock (_lockedViews)
            {
                _lockedViews.Remove(view);
            }
        }
    }
}
