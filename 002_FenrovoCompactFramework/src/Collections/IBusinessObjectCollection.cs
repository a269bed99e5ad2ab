using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.CompactFramework.Collections
{
    /// <summary>
    /// A list of records reached without knowing their type.
    /// </summary>
    public interface IBusinessObjectCollection
    {
        int Count { get; }

        IBusinessObject this[int index] { get; set; }

        IBusinessObject GetByID(int id);

        bool HasChanges();

        void AcceptChanges();

        void RejectChanges();
    }
}
