using System.Diagnostics;
using System.IO;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>Class representing an Alert command</summary>
	public sealed class AlertCommand : AbstractCommand, RequestCommand
	{
		public const string COMMAND_NAME = "Alert";
		AlertCode m_iAlertCode;

		/// <summary>Constructor for AlertCommand </summary>
		/// <param name="cmdid">non-zero msg-unique identifier for this command</param>
		/// <param name="iAlertCode">the type/role of this alert instance; must be
		/// defined in AlertCode</param>
		public AlertCommand(short cmdid, AlertCode iAlertCode) : base(cmdid)
		{
			// The trace runs before the field is set, but the base constructor has already
			// validated cmdid.
			Trace.WriteLine("Adding command: id=" + cmdid + " alertCode=" +iAlertCode);
			this.m_iAlertCode = iAlertCode;
		}

		/// <summary>AlertCommand factory for DOM parsing</summary>
		public AlertCommand(DOMOperationBase helper, IElement eAlert) : this(Util.extractCommandId(helper, eAlert, true),
			(AlertCode)Util.extractAlertCode(helper, eAlert, true))
		{
		}

		public AlertCode AlertCode
		{
			get
			{
				return m_iAlertCode;
			}
		}

		public override string Name
		{
			get
			{
				return COMMAND_NAME;
			}
		}

		///<seealso cref="AbstractCommand.ToStream(DOMOperationBase, Stream)" />
		public override void ToStream(DOMOperationBase helper, Stream stream)
		{
			// Written by hand rather than through the base helper so the alert code follows CmdID;
			// the last argument 0 opens the element and 1 closes it.
			helper.elementRepresentation(stream, Name, 0);
			new NamedValue("CmdID", m_cmdid).ToStream(helper, stream);
			// The code is sent as its short numeric value.
			new NamedValue("Code", (short)m_iAlertCode)
				.ToStream(helper, stream);
			helper.elementRepresentation(stream, Name, 1);
		}
	}
}
