using Fenrovo.CompactFramework.Synchronization.Core.Error;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error
{
	/// <summary>
	/// Raised when a protocol element cannot be built or read: a missing required element, an
	/// illegal value or a malformed message.
	/// </summary>
	public class RepresentationException : NexusException
	{
		public RepresentationException(string message) : base(message)
		{
		}
	}
}
