/*
 * Models an Install request made of a command id and an optional Meta. The DOM constructor reads
 * both from a parsed element, and ToStream writes an Install element with CmdID first and Meta
 * after it.
 */
using System.IO;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>Class representing an Install command</summary>
	public sealed class InstallCommand : AbstractCommand, RequestCommand
	{
		public const string COMMAND_NAME = "Install";
		private readonly Meta m_meta;

		/// <summary>Constructor for Install command</summary>
		/// <param name="meta"> Meta instance for this command</param>
		public InstallCommand(short cmdid, Meta meta) : base(cmdid)
		{
			m_meta = meta;

		}

		public InstallCommand(DOMOperationBase helper, IElement eParent) : this(Util.extractCommandId(helper, eParent, true),
			Util.extractMeta(helper, eParent, true))
		{
		}

		public override string Name
		{
			get
			{
				return COMMAND_NAME;
			}
		}

		///<seealso cref="AbstractCommand.ToStream(DOMOperationBase, Stream)"/>
		public override void ToStream(DOMOperationBase helper, Stream stream)
		{
			// Marker 0 opens and marker 1 closes the element around its children; Meta is skipped
			// when null, so a command built without one still serializes.
			helper.elementRepresentation(stream, Name, 0);
			new NamedValue("CmdID", m_cmdid).ToStream(helper, stream);
			if (m_meta != null)
			{
				m_meta.ToStream(helper, stream);
			}
			helper.elementRepresentation(stream, Name, 1);
		}
	}
}
