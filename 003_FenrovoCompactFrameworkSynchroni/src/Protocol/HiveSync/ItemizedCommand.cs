using System.Collections;
using System.IO;
using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>Class for itemized Sync Commands.</summary>
	public abstract class ItemizedCommand : AbstractCommand
	{
		protected Item[] m_items;
		protected Meta m_meta;
		protected bool m_bMoreData;

		/// <summary>Constructor for ItemizedCommand.</summary>
		/// <param name="cmdid"> non-zero identifier for this command (msg-unique)</param>
		/// <param name="meta"> Meta instance to be used for this command </param>
		/// <param name="items"> items to be sent: null if no items to send</param>
		/// <param name="bMoreData"> true if current a Put or Get command has mor data to send</param>
		protected ItemizedCommand(short cmdid, Meta meta, ArrayList items, bool bMoreData) : base(cmdid)
		{
			this.m_meta = meta;
			this.m_bMoreData = bMoreData;
			if(items != null)
			{
				// ToArray throws if the list holds anything other than Item.
				this.m_items = (Item[])items.ToArray(typeof(Item));
				for(int i=0; i<m_items.Length; ++i)
				{
					// Null entries are rejected now so that serialization never meets one.
					if(m_items[i] == null)
						throw (new RepresentationException("Item[] array contains a null value at index " + i));
				}
			}
		}

		/// <returns>Item array containing items or null of no items (Delete item)</returns>
		public Item[] Items
		{
			get
			{
				return m_items;
			}
		}

		public Meta Meta
		{
			get
			{
				return m_meta;
			}
		}

		/// <returns>true in the case of put or get items denoting the availability of more data</returns>
		public bool HasMoreData
		{
			get
			{
				return m_bMoreData;
			}
		}

		///<seealso cref="AbstractCommand.ToStream(DOMOperationBase, Stream)"/>
		public override void ToStream(DOMOperationBase helper, Stream stream)
		{
			// Only a command that is neither request nor response and has no meta, more-data flag
			// or items is written in the short form, mode 2.
			if(!(this is RequestCommand || this is ResponseCommand) &&
				m_meta == null &&
				!(m_bMoreData) &&
				(m_items == null || m_items.Length == 0))
			{
				helper.elementRepresentation(stream, Name, 2);
			}
			else
			{
				helper.elementRepresentation(stream, Name, 0);

				if(this is RequestCommand)
					new NamedValue("CmdID", this.m_cmdid).ToStream(helper, stream);

				if(this is ResponseCommand)
					new NamedValue("RefID", this.m_cmdid).ToStream(helper, stream);

				if(m_meta != null)
					m_meta.ToStream(helper, stream);

				// MoreData is written as an empty element, with the flag as its only meaning.
				if(m_bMoreData)
					new NamedValue("MoreData", null).ToStream(helper, stream);

				if(m_items != null)
				{
					foreach(Item it in m_items)
					{
						// An item that cannot be cast is passed to the helper's generic content
						// path.
						try
						{
							((IMessageElement)it).ToStream(helper, stream);
						}
						catch(System.InvalidCastException)
						{
							helper.contentRepresentation(stream, it);
						}
					}
				}
				helper.elementRepresentation(stream, Name, 1);
			}
		}

		///<seealso cref="AbstractCommand.ToStream(DOMOperationBase, object[], Stream)"/>
		protected override void ToStream(DOMOperationBase helper, object[] aObject, Stream stream)
		{
			// Meta, then MoreData, then items, then the caller's objects; the base adds the
			// identifier before all of them.
			ArrayList al = new ArrayList();
			
			if(m_meta != null)
				al.Add(m_meta);
			
			if(m_bMoreData)
				al.Add(new NamedValue("MoreData", null));
			
			if(m_items != null)
				al.AddRange(m_items);
			
			if(aObject != null)
				al.AddRange(aObject);

			base.ToStream(helper, al.ToArray(), stream);
		}
	}
}
