/*
 * Integer-valued custom attribute value that points to a parent value, so values can form a tree.
 */
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Common {
    public interface IHierarchyCustomAttributeValue
        : ICustomAttributeValue<int>,
          IValueComponent<int> {
        IHierarchyCustomAttributeValue Parent { get; }
    }
}
