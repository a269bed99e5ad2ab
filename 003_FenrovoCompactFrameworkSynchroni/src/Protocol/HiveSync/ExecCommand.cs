using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>Class representing a Exec Command</summary>
	public sealed class ExecCommand : ItemizedCommand, RequestCommand
	{
		public const string COMMAND_NAME = "Exec";

		/// <summary>Constructor for Exec command</summary>
		/// <param name="cmdid">non-zero identifier for this command (msg-unique)</param>
		/// <param name="meta">Meta instance to be used for this command</param>
		/// <param name="items">List of items to be sent</param>
		public ExecCommand(short cmdid, Meta meta, System.Collections.ArrayList items) : base(cmdid, meta, items, false)
		{
		}

		/// <summary>ExecCommand factory for DOM parsing</summary>
		public ExecCommand(DOMOperationBase helper, IElement eExec) : this(Util.extractCommandId(helper, eExec, true),
			Util.extractMeta(helper, eExec, true),
			Util.extractItems(helper, eExec, false))
		{
		}

		public override string Name
		{
			get
			{
				return COMMAND_NAME;
			}
		}
	}
}
