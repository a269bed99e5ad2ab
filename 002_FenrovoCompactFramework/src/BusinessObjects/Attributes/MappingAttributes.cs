using System;

namespace Fenrovo.CompactFramework.BusinessObjects.Attributes
{
    /// <summary>
    /// The kind of value a mapped column holds.
    /// </summary>
    public enum DataType
    {
        String,
        Integer,
        Decimal,
        Boolean,
        DateTime,
        Binary
    }

    /// <summary>
    /// The table a record is stored in; synchronized tells whether the sync sends it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class TableMappingAttribute : Attribute
    {
        public TableMappingAttribute(string tableName, bool synchronized = false)
        {
            TableName = tableName;
            Synchronized = synchronized;
        }

        public string TableName { get; private set; }

        public bool Synchronized { get; private set; }
    }

    /// <summary>
    /// The primary-key column of a record's table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PKAttribute : Attribute
    {
        public PKAttribute(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; private set; }
    }

    /// <summary>
    /// A column that refers to a row of another table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class FKAttribute : Attribute
    {
        public FKAttribute(string referencedTable)
        {
            ReferencedTable = referencedTable;
        }

        public string ReferencedTable { get; private set; }
    }

    /// <summary>
    /// The column name the server uses for a property, and its position there.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class ENameAttribute : Attribute
    {
        public ENameAttribute(string externalName, int position)
        {
            ExternalName = externalName;
            Position = position;
        }

        public string ExternalName { get; private set; }

        public int Position { get; private set; }
    }

    /// <summary>
    /// A property stored in a column of the given name and kind.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class PropertyAttribute : Attribute
    {
        public PropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public DataType DataType { get; set; }
    }

    /// <summary>
    /// Records of this type may be removed from the store when they are no longer used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class MarkDestroyableAttribute : Attribute
    {
    }
}
