/*
 * Describes sorting by one named property in one direction, and compares equal only when both
 * parts match. It serialises itself as a JSON object with PropertyName and Direction, storing the
 * direction as its integer value. GetListSortDirection converts it to the standard
 * ListSortDirection for sorting code.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// A sort on one property by name. It is written to JSON so a view can keep it across a
    /// restart.
    /// </summary>
    [Serializable]
    public class PropertySortDescriptor : IJsonSerializable, IEquatable<PropertySortDescriptor>
    {
        public PropertySortDescriptor()
        {
        }

        /// <summary>
        /// A descriptor built from a name alone sorts ascending.
        /// </summary>
        public PropertySortDescriptor(string propertyName)
            : this(propertyName, SortDirection.Ascending)
        {
        }

        public PropertySortDescriptor(string propertyName, SortDirection direction)
        {
            this.PropertyName = propertyName;
            this.Direction = direction;
        }

        public string PropertyName { get; set; }

        public SortDirection Direction { get; set; }

        /// <summary>
        /// None counts as ascending, the default of a list sort.
        /// </summary>
        public ListSortDirection GetListSortDirection()
        {
            return this.Direction == SortDirection.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending;
        }

        public bool Equals(PropertySortDescriptor other)
        {
            // Names compare with ordinal, case-sensitive equality, so "name" and "Name" are
            // different sorts.
            return other != null && other.PropertyName == this.PropertyName && other.Direction == this.Direction;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as PropertySortDescriptor);
        }

        public override int GetHashCode()
        {
            // A null name hashes like an empty one. This only adds collisions, because Equals
            // still tells the two apart.
            return (this.PropertyName ?? string.Empty).GetHashCode() ^ (int)this.Direction;
        }

        public override string ToString()
        {
            // Example: ("Price", Descending) prints "Price Descending".
            return this.PropertyName + " " + this.Direction;
        }

        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyValue("PropertyName", this.PropertyName);
            writer.WritePropertyValue("Direction", (int)this.Direction, -1);
            writer.WriteEndObject();
        }

        public void ReadJson(JsonTextReader reader)
        {
            // Uses the same flat reading loop as PropertyNameInfo: it stops at the first end of
            // object and ignores unknown property names.
            string currentProperty = null;
            while (reader.Read())
            {
                if (reader.TokenType == JsonToken.PropertyName)
                {
                    currentProperty = reader.Value.ToString();
                }
                else if (reader.TokenType == JsonToken.EndObject)
                {
                    break;
                }
                else if (currentProperty == "PropertyName")
                {
                    this.PropertyName = reader.Value as string;
                }
                else if (currentProperty == "Direction")
                {
                    // Json.NET hands integers over as long, so Convert.ToInt32 narrows them. A
                    // null value gives 0, and a number that no SortDirection member names is cast
                    // anyway.
                    this.Direction = (SortDirection)Convert.ToInt32(reader.Value);
                }
            }
        }
    }
}
