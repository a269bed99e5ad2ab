using System;
using System.Collections;

namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// Hands out items one at a time while they are read, and tells beforehand how many to expect.
    /// </summary>
    public interface IDelayedEnumerator : IEnumerator, IDisposable
    {
        int ExpectedCount { get; }

        /// <summary>
        /// Moves on and returns the next item, or null at the end.
        /// </summary>
        object GetNextItem();
    }

    public interface IDelayedEnumerator<T> : IDelayedEnumerator
    {
        new T GetNextItem();
    }
}
