namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>
	/// Marks a command sent to be answered; its identifier is written as CmdID.
	/// </summary>
	public interface RequestCommand
	{
	}
}
