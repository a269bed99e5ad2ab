/*
 * Named custom attribute entry with its own ID, its attribute's ID and a byte level number.
 */
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Common {
    public interface ICustomAttributeItem : INamedObject {
        int ID { get; }
        int AttributeID { get; }
        byte LevelNo { get; }
    }
}
