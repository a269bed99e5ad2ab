using System.Collections;
using System.IO;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>Class representing Item building block</summary>
	public class Item : IMessageElement
	{
		private Meta m_meta;
		private Data m_data;

		/// <summary>Constructor for Item instance.
		/// At least one of the two parameters must be non-null</summary>
		/// <param name="meta">Meta instance for this item</param>
		/// <param name="d">Data for this item</param>
		public Item(Meta meta, Data d)
		{
			m_meta = meta;
			m_data = d;
		}

		/// <summary>Item factory for DOM parsing</summary>
		public Item(DOMOperationBase helper, IElement eItem) : this(Util.extractMeta(helper, eItem, false),
			Util.extractData(helper, eItem, false))
		{
		}

		public Meta Meta
		{
			get
			{
				return m_meta;
			}
			set
			{
				m_meta = value;
			}
		}

		public Data Data
		{
			get
			{
				return m_data;
			}
			set
			{
				m_data = value;
			}
		}

		/// <summary>
		/// Serialize the Item to stream, as Item element containing
		/// an array of Meta and Data element represenations.
		/// </summary>
		/// <param name="stream">stream to write to</param>
		public void ToStream(DOMOperationBase helper, Stream stream)
		{
			// Meta is written before Data, and null parts are omitted.
			ArrayList al = new ArrayList();
			if (m_meta!=null)
				al.Add(m_meta);
			if (m_data!=null)
				al.Add(m_data);
			helper.toStream("Item", al.ToArray(),stream);
		}
	}
}
