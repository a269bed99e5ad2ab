using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Fenrovo.CompactFramework.Reflection;

namespace Fenrovo.CompactFramework.Utils
{
    /// <summary>
    /// Writes and reads lists as one XML element with an element per item. An item that is
    /// IXmlSerializable writes itself inside an element named by its XmlRoot attribute (else by
    /// its type name); any other item is written as text.
    /// </summary>
    public static class SerializationHelper
    {
        public static void WriteXmlList<T>(XmlWriter writer, string elementName, IEnumerable<T> items)
        {
            Guard.ArgumentNull(writer, nameof(writer));
            Guard.ArgumentNullOrEmpty(elementName, nameof(elementName));

            string itemName = GetItemElementName(typeof(T));
            writer.WriteStartElement(elementName);
            if (items != null)
            {
                foreach (var item in items)
                {
                    writer.WriteStartElement(itemName);
                    var serializable = item as IXmlSerializable;
                    if (serializable != null)
                    {
                        serializable.WriteXml(writer);
                    }
                    else if (item != null)
                    {
                        writer.WriteString(Convert.ToString(item, CultureInfo.InvariantCulture));
                    }

                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the list element the reader stands on and leaves the reader after it. When the
        /// reader is not on an element, nothing is read and the list is empty.
        /// </summary>
        public static IList<T> ReadXmlList<T>(XmlReader reader)
        {
            Guard.ArgumentNull(reader, nameof(reader));

            var result = new List<T>();
            reader.MoveToContent();
            if (reader.NodeType != XmlNodeType.Element)
            {
                return result;
            }

            if (reader.IsEmptyElement)
            {
                reader.Read();
                return result;
            }

            reader.Read();
            while (reader.MoveToContent() == XmlNodeType.Element)
            {
                result.Add(ReadItem<T>(reader));
            }

            if (reader.NodeType == XmlNodeType.EndElement)
            {
                reader.ReadEndElement();
            }

            return result;
        }

        private static T ReadItem<T>(XmlReader reader)
        {
            if (typeof(IXmlSerializable).IsAssignableFrom(typeof(T)))
            {
                bool isEmpty = reader.IsEmptyElement;
                var item = (IXmlSerializable)Reflect.CreateInstance(typeof(T));
                if (isEmpty)
                {
                    reader.Read();
                    return (T)item;
                }

                item.ReadXml(reader);
                // The item reads its children but leaves its own end tag.
                reader.MoveToContent();
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    reader.ReadEndElement();
                }

                return (T)item;
            }

            string text = reader.ReadElementContentAsString();
            return (T)Convert.ChangeType(text, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
        }

        private static string GetItemElementName(Type type)
        {
            var root = type.GetCustomAttribute<XmlRootAttribute>();
            if (root != null && !string.IsNullOrEmpty(root.ElementName))
            {
                return root.ElementName;
            }

            return type == typeof(string) ? "string" : type.Name;
        }
    }
}
