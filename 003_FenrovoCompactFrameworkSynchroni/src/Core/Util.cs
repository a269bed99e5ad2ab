using System;

namespace Fenrovo.CompactFramework.Synchronization.Core
{
    /// <summary>
    /// Argument checks shared by the protocol classes.
    /// </summary>
    public static class Util
    {
        public static void verifyNonNull(object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
        }
    }
}
