using System.Collections.Generic;
using System.IO;
using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Core.Error;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>
	/// Class for generic Sync Commands.
	/// It wraps elements of the form:
	///&lt;Name&gt;
	///	&lt;CmdID&gt; msg-unique command id &lt;/CmdID&gt;
	///	*(elements)		
	///&lt;/Name&gt;
	/// </summary>
	public abstract class AbstractCommand : IMessageElement
	{
		protected short m_cmdid;

		/// <summary>
		/// Constructor for AbstractCommand.
		/// Not publicly accessible.
		/// </summary>
		/// <param name="cmdid"> non-zero identifier for this command (msg-unique)</param>
		protected AbstractCommand(short cmdid)
		{
			// Zero is rejected so every command carries a usable identifier for replies.
			if(cmdid == 0)
				throw (new RepresentationException("cmdid == 0"));
			this.m_cmdid = cmdid;
		}

		/// <summary>
		/// This method produces a list of object containing the inner
		/// representations of this command.
		/// Subclasses will override it to add the specialized
		/// representations of the command.
		/// </summary>
		/// <returns>An array of inner representation made of CmdID or
		/// RefID and the objects added by the subclasses invocation.</returns>
		protected object[] GetInternalObjects(object[] aObject)
		{
			List<object> al = new List<object>();

			// Requests are numbered with CmdID and responses with RefID; a class implementing
			// neither gets no identifier.
			if(this is RequestCommand)
				al.Add(new NamedValue("CmdID", this.m_cmdid));

			if(this is ResponseCommand)
				al.Add(new NamedValue("RefID", this.m_cmdid));

			if(aObject != null)
				al.AddRange(aObject);
			return al.ToArray();
		}

		public short CmdID
		{
			get
			{
				return this.m_cmdid;
			}
		}

		//Helper methods for ToStream
		public virtual void ToStream(DOMOperationBase helper, Stream stream)
		{
			ToStream(helper, null, stream);
		}

		/// <summary>Helper for serialization of internal objects.
		/// Provides serialization of AbstractCommand's children plus a list
		/// specified as an additional parameter. It can be used by the
		/// ToStream method of the inheriting classes.</summary>
		/// <param name="aObject">List of additional objects for serialization.
		///These objects must by (possible indirectly) instance of AbstractMessageElement.</param>
		/// <param name="stream">Output stream passed to content representation operations</param>
		protected virtual void ToStream(DOMOperationBase helper, object[] aObject, Stream stream)
		{
			// The prefix from GetInternalObjects comes before the subclass objects, so the
			// identifier is written first.
			helper.toStream(Name, GetInternalObjects(aObject), stream);
		}
		public abstract string Name { get; }
	}
}
