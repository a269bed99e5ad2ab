using System;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Business.Model
{
    /// <summary>
    /// Contract for objects owned by a parent. It repeats the base interfaces except identity and
    /// status, so a child has no ID of its own in this contract.
    /// </summary>
    public interface IChildBusinessObject : IBusinessObject, IDynamicObject, IStateObject, IDataRecordObject, IEditableObject, INotifyPropertyChanged, INotifyPropertyChangingEx, IJsonSerializable, IDisposable
    {
        /// <summary>
        /// This untyped setter accepts any ITaltedexBusinessObject as parent.
        /// </summary>
        void SetParent(ITaltedexBusinessObject parent);
    }

    /// <summary>
    /// P is contravariant, so a child of a base parent type can be used where a child of a derived
    /// parent type is expected.
    /// </summary>
    public interface IChildBusinessObject<in P> : IChildBusinessObject
        where P : ITaltedexBusinessObject
    {
        void SetParent(P parent);

        /// <summary>
        /// Whether a deleted child is kept as a modified link of its saved parent instead of being
        /// deleted. No child asks for it unless it says so.
        /// </summary>
        bool ParentStateSensitive => false;
    }
}
