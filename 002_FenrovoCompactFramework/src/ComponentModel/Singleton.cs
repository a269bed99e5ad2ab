using System;
using System.Threading;

namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// One lazily built instance of T per process.
    /// </summary>
    public abstract class Singleton<T>
        where T : class, new()
    {
        private static readonly Lazy<T> _instance = new Lazy<T>(() => new T(), LazyThreadSafetyMode.ExecutionAndPublication);

        public static T Instance
        {
            get { return _instance.Value; }
        }
    }
}
