/*
 * Names the operations a sync can run, decides which of them need an SQL connection, and lists the
 * three that count as data commands.
 */
using System.Collections.Generic;
namespace Fenrovo.Taltedex.Business.Common {
	public static class SyncOperations {
		public const string SyncMain = @"";
		public const string SyncMessages = @"SyncMessages";
		public const string SyncUpdateDatabase = @"SyncUpdate";
		
		public const string PutInfoForVisit = @"PutInfoForVisit";
		public const string GetInfoForVisit = @"GetInfoForVisit";
		
		public const string SendBackup = @"SendBackup";
		public const string SendPictures = @"SendPictures";
		public const string SendErrorLog = @"SendErrorLog";
		
		public const string GetDWProfile = @"GetDWProfile";

		/// <summary>
		/// Only SendBackup and SendErrorLog return false. Every other value, listed or not and
		/// including null, reaches true, so an unknown operation is treated as needing SQL.
		/// </summary>
		public static bool IsRequiredSQLConnection(string syncOperation) {
			switch(syncOperation) {
				case SyncMessages:
				case PutInfoForVisit:
				case GetInfoForVisit:
				case SendPictures:
					return true;
				case SendBackup:
				case SendErrorLog:
					return false;
				default:
					return true;
			}
		}
		/// <summary>
		/// An iterator, so the three values are produced again on each enumeration and no list is
		/// stored.
		/// </summary>
		public static IEnumerable<string> DataCommands {
			get {
				yield return SyncMain;
				yield return PutInfoForVisit;
				yield return GetInfoForVisit;
			}
		}
	}
}
