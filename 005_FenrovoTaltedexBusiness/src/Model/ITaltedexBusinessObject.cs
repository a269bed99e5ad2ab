/*
 * Merges the framework's object, state, editing, notification, JSON and identity interfaces under
 * an int identity. Dirty can be set, and the other flags are read-only.
 */
using System;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Business.Model
{
    public interface ITaltedexBusinessObject : IBusinessObject, IDynamicObject, IStateObject, IDataRecordObject, IEditableObject, INotifyPropertyChanged, INotifyPropertyChangingEx, IJsonSerializable, IDisposable, IIdentityObject, IIdentityObject<int>, IStatusObject
    {
        bool Dirty { get; set; }
        bool IsDefault { get; }
        bool IsPredefined { get; }
        bool IsImported { get; }
        bool IsExported { get; }
        bool IsSynchronized { get; }
    }
}
