namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>
	/// Marks a command that answers a request; its identifier is the request's, written as RefID.
	/// </summary>
	public interface ResponseCommand
	{
	}
}
