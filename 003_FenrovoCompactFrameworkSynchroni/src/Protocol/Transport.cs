using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync;

namespace Fenrovo.CompactFramework.Synchronization.Protocol
{
	/// <summary>
	/// Carries one encoded message to the sync server and brings back its answer.
	/// </summary>
	public abstract class Transport
	{
		/// <summary>
		/// Sends the message encoded by the packager and returns the decoded answer, or null when
		/// the server answered with another code than 200 (given in code). The cookie handed back
		/// by the server is kept in cookie and sent with the next request.
		/// </summary>
		public abstract Message DoRequest(MessagePackager packager, Message msg, string contentType, bool useCompression, bool useEncryption, string userName, ref string cookie, out int code);
	}
}
