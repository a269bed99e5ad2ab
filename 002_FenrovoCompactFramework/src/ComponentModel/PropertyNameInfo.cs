/*
 * Describes one sortable property and writes or reads itself as a small JSON object with Name and
 * FriendlyName fields, using the Json.NET writer and reader directly. A nested comparer orders a
 * list of these by their shown text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// A property a list can be sorted on: its name and the text shown for it.
    /// </summary>
    public class PropertyNameInfo : IJsonSerializable
    {
        public PropertyNameInfo()
        {
        }

        public PropertyNameInfo(string name, string friendlyName)
        {
            this.Name = name;
            this.FriendlyName = friendlyName;
        }

        public string Name { get; set; }

        public string FriendlyName { get; set; }

        public override string ToString()
        {
            // Only a null FriendlyName falls back to Name; an empty one is returned as is.
            return this.FriendlyName ?? this.Name;
        }

        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyValue("Name", this.Name);
            writer.WritePropertyValue("FriendlyName", this.FriendlyName);
            writer.WriteEndObject();
        }

        public void ReadJson(JsonTextReader reader)
        {
            // Reading stops at the first end of object, so the reader must be on or before this
            // object's start. Values of any property other than Name and FriendlyName are ignored.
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
                else if (currentProperty == "Name")
                {
                    // A non-string value, such as a number, becomes null through the as cast.
                    this.Name = reader.Value as string;
                }
                else if (currentProperty == "FriendlyName")
                {
                    this.FriendlyName = reader.Value as string;
                }
            }
        }

        /// <summary>
        /// Orders by the shown text under the current culture, ignoring case.
        /// </summary>
        public class FriendlyNameComparer : IComparer<PropertyNameInfo>
        {
            public int Compare(PropertyNameInfo x, PropertyNameInfo y)
            {
                // A null object or a null FriendlyName sorts before any text.
                return string.Compare(x?.FriendlyName, y?.FriendlyName, StringComparison.CurrentCultureIgnoreCase);
            }
        }
    }
}
