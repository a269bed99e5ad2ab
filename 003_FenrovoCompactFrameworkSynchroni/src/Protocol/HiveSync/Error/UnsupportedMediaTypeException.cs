using Fenrovo.CompactFramework.Synchronization.Core.Error;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error
{
	/// <summary>
	/// Raised when a content type names a character set that has no code page here.
	/// </summary>
	public class UnsupportedMediaTypeException : NexusException
	{
		public UnsupportedMediaTypeException(string message) : base(message)
		{
		}
	}
}
