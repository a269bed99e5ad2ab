using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// Tracks whether a record is new, changed or deleted against its stored copy.
    /// </summary>
    public interface IStateObject
    {
        ObjectState State { get; }

        void SetAdded();

        void SetModified();

        void SetDeleted();

        void AcceptChanges();

        void RejectChanges();
    }
}
