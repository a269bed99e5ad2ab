/*
 * Contract for the local database files and their lifecycle: checking existence, marking and
 * packaging a corrupt database, creating, restoring and deleting backups, connecting, reading sync
 * times and the last synced app version, and updating the schema.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Business.Interfaces {

    public interface IDatabaseManager {

        bool DatabaseExists();
        bool DatabaseExists(SyncProfileInfo syncProfile, bool isBackup);
        /// <summary>
        /// syncProfile defaults to null here and on PrepareCorruptDatabaseForSend, TryRestoreBackup
        /// and GetDatabaseFilesForSend.
        /// </summary>
        bool CorruptDatabaseExists(SyncProfileInfo syncProfile = null);
        void MarkDatabaseAsCorrupt();
        bool PrepareCorruptDatabaseForSend(SyncProfileInfo syncProfile = null);
        bool TryRestoreBackup(SyncProfileInfo syncProfile = null);
        void Connect();
        void Disconnect();
        /// <summary>
        /// ensureExists defaults to true when omitted.
        /// </summary>
        string GetDatabaseLocation(SyncProfileInfo syncProfile, bool isBackup, bool ensureExists = true);
        IEnumerable<string> GetDatabaseFilesForSend(SyncProfileInfo syncProfile = null);
        void CreateBackup();
        void DeleteDatabase(SyncProfileInfo syncProfile);
        void DeleteBackups(SyncProfileInfo syncProfile);
        DateTime? GetLastBackupDateTime(SyncProfileInfo syncProfile);
        /// <summary>
        /// Overloaded for one sync command or several; the nullable result allows no time to be
        /// returned.
        /// </summary>
        DateTime? GetLastTimeSync(string syncCommand);
        DateTime? GetLastTimeSync(IEnumerable<string> syncCommands);
        void EnsureDatabaseIntegrity();
        Version GetLastSyncAppVersion();
        /// <summary>
        /// Takes the running version alongside a notifier.
        /// </summary>
        void UpdateDatabase(INexusNotifier nexusNotifier, Version currentVersion);
    }

}
