using System;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// A record whose properties can be read and written by name and whose values can be kept in a
    /// snapshot and compared later.
    /// </summary>
    public interface IBusinessObject : IStateObject
    {
        bool HasProperty(string propertyName);

        Type GetPropertyType(string propertyName);

        object GetPropertyValue(string propertyName);

        V GetPropertyValue<V>(string propertyName);

        void SetPropertyValue(string propertyName, object value);

        void SetPropertyValue<V>(string propertyName, V value);

        void SetPropertyValue<V>(string propertyName, V value, bool suppressChangeNotifications);

        string GetFriendlyName();

        bool SuppressChangeNotifications { get; set; }

        bool IsEdit { get; }

        bool IsDisposed { get; }

        void TakeSnapshot();

        void TakeSnapshot(string propertyName);

        bool IsPropertyValueChanged(string propertyName);

        bool IsPropertyValueChanged<V>(string propertyName);

        void RestoreSnapshot(bool suppressChangeNotifications);

        void RestoreSnapshot(string propertyName, bool suppressChangeNotifications);
    }
}
