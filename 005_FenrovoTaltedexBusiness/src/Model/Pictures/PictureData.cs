/*
 * Holds a picture's comment, tag names and tag IDs and converts them to and from a compact XML
 * string, which Load and Save read from and write to a file. The constructors and FromXml keep the
 * comment and the arrays non-null. The other members still treat null as empty, so instances
 * filled by hand behave the same.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Fenrovo.Taltedex.Business.Model.Pictures
{
    /// <summary>
    /// The comment and tags a user gave a picture. It is kept as XML in a ".pd" file next to the
    /// picture; two instances are equal when comment and tags are equal.
    /// </summary>
    public class PictureData : IEquatable<PictureData>
    {
        public PictureData()
        {
            Comment = string.Empty;
            Tags = new string[0];
            TagIDs = new int[0];
        }

        /// <summary>
        /// Copies the given data; null gives empty data.
        /// </summary>
        public PictureData(PictureData source)
            : this()
        {
            // The arrays are cloned, so changing the copy's Tags or TagIDs leaves the source
            // unchanged.
            if (source != null)
            {
                Comment = source.Comment;
                Tags = (string[])(source.Tags ?? new string[0]).Clone();
                TagIDs = (int[])(source.TagIDs ?? new int[0]).Clone();
            }
        }

        public string Comment { get; set; }

        public string[] Tags { get; set; }

        public int[] TagIDs { get; set; }

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(Comment) && (Tags == null || Tags.Length == 0) && (TagIDs == null || TagIDs.Length == 0); }
        }

        public static string ToXml(PictureData data)
        {
            if (data == null)
            {
                return null;
            }

            // For example, comment "x", tag "a" and ID 5 give
            // <PictureData><Comment>x</Comment><Tags><Tag>a</Tag></Tags><TagIDs><ID>5</ID></TagIDs></PictureData>
            // on one line.
            var root = new XElement("PictureData",
                new XElement("Comment", data.Comment ?? string.Empty),
                new XElement("Tags", (data.Tags ?? new string[0]).Select(t => new XElement("Tag", t))),
                new XElement("TagIDs", (data.TagIDs ?? new int[0]).Select(t => new XElement("ID", t))));
            return root.ToString(SaveOptions.DisableFormatting);
        }

        public static PictureData FromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            var root = XElement.Parse(xml);
            return new PictureData
            {
                Comment = (string)root.Element("Comment") ?? string.Empty,
                Tags = root.Element("Tags")?.Elements("Tag").Select(e => (string)e).ToArray() ?? new string[0],
                TagIDs = root.Element("TagIDs")?.Elements("ID").Select(e => (int)e).ToArray() ?? new int[0]
            };
        }

        /// <summary>
        /// Reads the data file of a picture; null when there is none.
        /// </summary>
        public static PictureData Load(string dataFilePath)
        {
            if (string.IsNullOrEmpty(dataFilePath) || !File.Exists(dataFilePath))
            {
                return null;
            }

            return FromXml(File.ReadAllText(dataFilePath));
        }

        public void Save(string dataFilePath)
        {
            // ToXml(this) is never null, so the file always receives a full document.
            File.WriteAllText(dataFilePath, ToXml(this));
        }

        public bool Equals(PictureData other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // Null and empty count as the same. Tags and IDs must also be in the same order for
            // two instances to be equal.
            return string.Equals(Comment ?? string.Empty, other.Comment ?? string.Empty)
                && (Tags ?? new string[0]).SequenceEqual(other.Tags ?? new string[0])
                && (TagIDs ?? new int[0]).SequenceEqual(other.TagIDs ?? new int[0]);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PictureData);
        }

        public override int GetHashCode()
        {
            // Uses only the comment and the number of IDs. Equal instances always share both, so
            // equal objects get the same hash.
            return (Comment ?? string.Empty).GetHashCode() ^ (TagIDs?.Length ?? 0);
        }
    }
}
