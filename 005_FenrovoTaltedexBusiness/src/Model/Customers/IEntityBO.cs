/*
 * Business object tagged with an entity type that reports whether it is new and whether it has
 * changes.
 */
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Customers {
    public interface IEntityBO : IBusinessObject {
        EntityType EntityType { get; }

        bool IsNew { get; }
        bool HasChanges();
    }
}
