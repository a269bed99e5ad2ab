using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>Class representing a Get Command</summary>
	public sealed class GetCommand : ItemizedCommand, RequestCommand
	{
		public const string COMMAND_NAME = "Get";

		/// <summary>Constructor for Get command</summary>
		/// <param name="cmdid">non-zero identifier for this command (msg-unique)</param>
		/// <param name="m">Meta instance to be used for this command</param>
		/// <param name="items">List of items to be sent</param>
		public GetCommand(short cmdid, Meta m, System.Collections.ArrayList items) : base(cmdid, m, items, false)
		{
		}

		/// <summary>GetCommand factory for DOM parsing</summary>
		public GetCommand(DOMOperationBase helper, IElement eGet) : this(Util.extractCommandId(helper, eGet, true),
			Util.extractMeta(helper, eGet, true),
			Util.extractItems(helper, eGet, false))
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
