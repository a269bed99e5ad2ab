using System;

namespace Fenrovo.CompactFramework.Utils
{
    public static class DisposeHelper
    {
        /// <summary>
        /// Disposes the object held in the field, if any, and clears the field.
        /// </summary>
        public static void DisposeAndNullify<T>(ref T instance)
            where T : class
        {
            T current = instance;
            instance = null;
            (current as IDisposable)?.Dispose();
        }
    }
}
