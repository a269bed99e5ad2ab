using System;

namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// A record that can get properties at run time, on one instance.
    /// </summary>
    public interface IDynamicObject : IBusinessObject
    {
        void AddDynamicProperty<TType>(string propertyName);

        void AddDynamicProperty<TType>(string propertyName, TType defaultValue, TType value);

        void AddDynamicProperty(string propertyName, Type propertyType);

        void AddDynamicProperty(string propertyName, Type propertyType, object defaultValue, object value);

        void RemoveDynamicProperty(string propertyName);

        void RemoveDynamicProperties();

        string[] GetDynamicProperties();

        void ResetDynamicPropertiesValues();
    }
}
