/*
 * Contract for the synchronization screen: it receives profile, database and version state, and
 * paired start and finish notices for synchronization and database upgrade, with each finish
 * carrying a success flag. It also offers an awaitable APK install request.
 */
using Fenrovo.CompactFramework.Presentation;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Synchronization
{
	public interface ISynchronizationView : IPresentationView, INexusNotifier
	{
		void SetProfileInfo(SyncProfileInfo syncProfile, bool databaseExists, bool corruptDatabaseExists);
		void SetVersionInfo(string version);

		void NotifySynchronizationStart(string syncOperations);
		void NotifySynchronizationFinish(bool success);
		void NotifyUpgradeDatabaseStart();
		void NotifyUpgradeDatabaseFinish(bool success);

		string SyncOperation { get; set; }
		bool AutoStartSync { get; set; }

		Task<bool> VerifyAndInstallApk(string apkFile);
	}
}
