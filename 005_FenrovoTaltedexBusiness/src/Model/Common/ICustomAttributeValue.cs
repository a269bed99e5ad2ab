/*
 * One entity's value of a custom attribute, kept with its original value and display text; the
 * generic form narrows both the value and the original to a comparable, convertible type V.
 */
using System;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Common {
    public interface ICustomAttributeValue : IChildBusinessObject, IValueComponent, IDeepCloneable {
        int EntityID { get; }
        int AttributeID { get; }
        object OriginalValue { get; }
        string DisplayValue { get; }
    }

    public interface ICustomAttributeValue<V>
        : ICustomAttributeValue,
          IValueComponent<V>
          where V : IComparable, IConvertible, IComparable<V>, IEquatable<V> {
        V OriginalValue { get; }
    }
}
