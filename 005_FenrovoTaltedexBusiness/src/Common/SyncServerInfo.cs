/*
 * Holds a named sync server with an ordered list of URLs, where Url reads and replaces the first
 * entry. Equality compares the name and every URL in order. XML output writes the name and a list
 * of quoted URLs. Reading accepts either a single Url element or a Urls list and strips the
 * quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Business.Common
{
	[XmlRoot("SyncServer")]
	public class SyncServerInfo : IEquatable<SyncServerInfo>, IDeepCloneable<SyncServerInfo>, IDeepCloneable, IXmlSerializable
	{
		/// <summary>
		/// DeepClone uses this constructor so it can set Name through its private setter.
		/// </summary>
		SyncServerInfo()
		{

		}

		public SyncServerInfo(string name)
		{
			Name = name;
		}

		public override int GetHashCode()
		{
			// Only the first URL is hashed, which is enough because equal objects always share
			// their first URL.
			return HashHelper.GetHashCode(Name, Url);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			var item = obj as SyncServerInfo;
			return item != null && Equals(item);
		}

		public bool Equals(SyncServerInfo other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Checking the counts first keeps the indexed loop below inside both lists.
			if (other.Urls.Count != Urls.Count) return false;
			if (other.Name != Name) return false;
			for (int i = 0; i < Urls.Count; ++i)
			{
				if (other.Urls[i] != Urls[i]) return false;
			}
			return true;
		}

		public string Name { get; private set; }
		[JsonIgnore]
		public string Url
		{
			get { return Urls?.FirstOrDefault(); }
			// Replaces the first entry instead of appending, e.g. ["a","b"] set to "c" gives
			// ["c","b"].
			set
			{
				if (Urls == null) Urls = new List<string>();
				if (Urls.Count == 0)
					Urls.Add(value);
				else
					Urls[0] = value;
			}
		}
		public List<string> Urls { get; set; } = new List<string>();

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// Moves past the start tag so that the optional Name, Url and Urls children are tested
			// in that order.
			reader.Read();
			if (reader.Name == nameof(Name))
				Name = reader.ReadElementString(nameof(Name));
			if (reader.Name == nameof(Url))
			{
				var url = reader.ReadElementString(nameof(Url)).Trim('"');
				if (Urls == null) Urls = new List<string>();
				if (Urls.Count == 0)
					Urls.Add(url);
				else
					Urls[0] = url;
			}
			if (reader.Name == nameof(Urls))
				Urls = SerializationHelper.ReadXmlList<string>(reader).Select(p => p.Trim('"')).ToList();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteElementString(nameof(Name), Name);
			SerializationHelper.WriteXmlList(writer, nameof(Urls), Urls.Select(p => '"' + p + '"'));
		}

		public SyncServerInfo DeepClone()
		{
			return new SyncServerInfo
			{
				Name = Name,
				Urls = new List<string>(Urls)
			};
		}

		object IDeepCloneable.DeepClone() { return DeepClone(); }
	}
}
