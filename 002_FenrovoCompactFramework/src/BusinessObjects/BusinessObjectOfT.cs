using System;

namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// A record with a numeric identifier, the usual kind.
    /// </summary>
    [Serializable]
    public abstract class BusinessObject<T> : BusinessObject<T, int>
        where T : BusinessObject<T>
    {
        protected BusinessObject() : base() { }

        protected BusinessObject(T instance) : base(instance) { }
    }
}
