using System;

namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// A record that computes the values of its dynamic properties when they are first read.
    /// </summary>
    public interface ILazyObject
    {
        object InitializePropertyValue(string propertyName, Type propertyType);

        object PreparePropertyValue(string propertyName, Type propertyType, object actualValue, object proposedValue);
    }
}
