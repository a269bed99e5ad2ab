/*
 * Named, identified measure unit with a byte precision for its quantities.
 */
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Products {
    public interface IMeasureUnitBO : IBusinessObject, IIdentityObject, INamedObject {
        byte Precision { get; }
    }
}
