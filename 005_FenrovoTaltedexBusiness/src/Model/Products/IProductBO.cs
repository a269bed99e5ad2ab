/*
 * Named, identified product with the ID of its measure unit.
 */
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Products {
    public interface IProductBO : IBusinessObject, IIdentityObject, INamedObject {
        int MeasureUnitID { get; }
    }
}
