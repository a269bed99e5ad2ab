/*
 * Holds settings as plain settable properties: a sync URL, credentials, a database location, a
 * receive folder, two flags, and an application name and version; nothing here checks them.
 */
namespace Fenrovo.CompactFramework.Synchronization
{
	public class NexusConfiguration
	{
		public string SyncUrl { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public string DatabaseLocation { get; set; }
		public string ReceiveFilesFolder { get; set; }
		public bool IsRequiredSQLConnection { get; set; }
		public bool UseCompresion { get; set; }
		public string ApplicationName { get; set; }
		public string ApplicationVersion { get; set; }      
	}
}
