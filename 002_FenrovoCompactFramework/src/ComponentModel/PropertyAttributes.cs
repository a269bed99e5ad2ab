using System;

namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// The position of a property among the columns of its record, and the index it belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class PropertyIndexAttribute : Attribute
    {
        public int OrdinalPosition { get; set; }

        public string IndexTag { get; set; }
    }

    /// <summary>
    /// Marks a property the user may edit, under the given property name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class EditablePropertyAttribute : Attribute
    {
        public EditablePropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }
}
