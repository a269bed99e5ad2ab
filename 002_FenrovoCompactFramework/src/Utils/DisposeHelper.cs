using System;
using System.Collections.Generic;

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

        /// <summary>
        /// Disposes every item held in the field, if any, and clears the field.
        /// </summary>
        public static void DisposeAndNullify<T>(ref IEnumerable<T> items)
            where T : class
        {
            IEnumerable<T> current = items;
            items = null;
            if (current == null)
            {
                return;
            }

            foreach (var item in current)
            {
                (item as IDisposable)?.Dispose();
            }
        }
    }
}
