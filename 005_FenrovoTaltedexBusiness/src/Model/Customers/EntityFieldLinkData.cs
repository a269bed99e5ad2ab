using System;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    /// <summary>
    /// One choice of a combo-box entity field: the key and display text of a row of the linked
    /// table. Two choices of the same field with the same key are the same choice. A business
    /// object with an ID, as a combo box lists only those (ID as value, Name as text).
    /// </summary>
    public class EntityFieldLinkData : BusinessObject<EntityFieldLinkData>, IEquatable<EntityFieldLinkData>
    {
        public string Name { get; private set; }

        public int FieldID { get; private set; }

        public object SortField { get; private set; }

        /// <summary>
        /// False for a row read only because the record being edited holds its key, outside the
        /// field's filtered list.
        /// </summary>
        public bool IsValid { get; private set; }

        protected EntityFieldLinkData()
        {
        }

        /// <summary>
        /// Reads the [Id], [Name], [FieldId], [SortField], [IsValid] columns of EntityInfo's
        /// links query.
        /// </summary>
        public static EntityFieldLinkData CreateFromRecord(IDataRecord record)
        {
            return new EntityFieldLinkData
            {
                ID = Convert.ToInt32(record["Id"]),
                Name = record.IsDBNull(record.GetOrdinal("Name")) ? string.Empty : Convert.ToString(record["Name"]),
                FieldID = Convert.ToInt32(record["FieldId"]),
                SortField = record.IsDBNull(record.GetOrdinal("SortField")) ? null : record["SortField"],
                IsValid = Convert.ToInt32(record["IsValid"]) != 0
            };
        }

        public bool Equals(EntityFieldLinkData other)
        {
            return other != null && other.FieldID == FieldID && other.ID == ID;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EntityFieldLinkData);
        }

        public override int GetHashCode()
        {
            return (FieldID * 397) ^ ID;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
