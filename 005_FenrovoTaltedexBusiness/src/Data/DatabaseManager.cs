/*
 * Manages the database file of each synchronization profile, kept under a Profiles subfolder of
 * the data folder. It opens and closes the shared connection held in DataContext.Database, makes
 * timestamped backup and corrupt copies, gathers them into a SendDB folder for sending, and
 * restores the newest backup. Most instance methods use the current sync profile from
 * LocalSettings and the shared DataContext.Database, so Connect must run before any method that
 * queries or backs up the database. EnsureDatabaseIntegrity adds missing local tables, indexes and
 * customer-specific tables, and UpdateDatabase runs upgrades based on the app version stored in
 * _SyncData.
 */
namespace Fenrovo.Taltedex.Business.Data
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.IO;

    using Common;
    using CompactFramework;
    using CompactFramework.DataAccess;
    using CompactFramework.IO;
    using CompactFramework.Logging;
    using CompactFramework.Synchronization;

    using Interfaces;
    using Model.Common;

    internal partial class DatabaseManager : TaltedexManager, IDatabaseManager
    {
        private const string DatabaseFileName = "Data.db";
        /// <summary>
        /// Corrupt and backup copies get the timestamp in place of {0}; the matching *Search
        /// patterns below find every copy of each kind in a profile folder.
        /// </summary>
        private const string CorruptPattern = "Data_bad_{0}.db";
        private const string BackupPattern = "Data_bak_{0}.db";
        private const string CorruptPatternSearch = "Data_bad_*.db";
        private const string BackupPatternSearch = "Data_bak_*.db";
        /// <summary>
        /// The fields of this stamp run from largest unit to smallest and have fixed width, so
        /// sorting file names as text also sorts them by time; OrderByDescending on paths relies on
        /// this to pick the newest backup.
        /// </summary>
        private const string FormatDateTimeInFile = "yyyyMMdd_HHmmss";

        #region IDatabaseManager Implementation
        public bool DatabaseExists()
        {
            return this.DatabaseExists(LocalSettings.Instance.GetCurrentSyncProfile(), false);
        }

        /// <summary>
        /// With isBackup set, the path is the newest backup file and may be null when the folder
        /// holds none; File.Exists returns false for null, so this then reports false.
        /// </summary>
        public bool DatabaseExists(SyncProfileInfo syncProfile, bool isBackup)
        {
            return (syncProfile != null && File.Exists(GetDatabasePath(syncProfile, isBackup)));
        }

        /// <summary>
        /// Sets the shared DataContext.Database that the query, backup and integrity methods below
        /// all use; with no current profile it throws instead of leaving the connection unset.
        /// </summary>
        public void Connect()
        {
            var syncProfile = LocalSettings.Instance.GetCurrentSyncProfile();
            if (syncProfile == null)
            {
                throw new BugCheckException("Cannot connect to database. There is no current synchronization profile available!");
            }

            DataContext.Database = GetDatabase(syncProfile, false);
        }

        public void Disconnect()
        {
            DataContext.Database = null;
        }

        /// <summary>
        /// With ensureExists set, the parent folder is created so callers can write to the path at
        /// once. A null backup path gives a null folder, which the empty check skips.
        /// </summary>
        public string GetDatabaseLocation(SyncProfileInfo syncProfile, bool isBackup, bool ensureExists = true)
        {
            var path = GetDatabasePath(syncProfile, isBackup);
            if (ensureExists)
            {
                var folder = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(folder))
                {
                    FileHelper.EnsureDirectoryExists(folder);
                }
            }

            return path;
        }

        /// <summary>
        /// Reads the time of the newest backup from its file name rather than from file system
        /// dates.
        /// </summary>
        public DateTime? GetLastBackupDateTime(SyncProfileInfo syncProfile)
        {
            if (syncProfile == null)
            {
                return null;
            }

            var path = this.GetDatabaseLocation(syncProfile, true, false);
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            var filename = Path.GetFileNameWithoutExtension(path);
            // A backup name such as Data_bak_ followed by the 15-character stamp is 24 characters
            // long; Substring(9) drops the 9-character Data_bak_ prefix and leaves only the stamp
            // for parsing. A shorter name, or a stamp that does not match the format, gives null.
            if (filename.Length > FormatDateTimeInFile.Length)
            {
                filename = filename.Substring(9);
                if (DateTime.TryParseExact(filename, FormatDateTimeInFile, null, DateTimeStyles.None, out var result))
                {
                    return result;
                }
            }

            return null;
        }

        public void DeleteDatabase(SyncProfileInfo syncProfile)
        {
            FileHelper.SafeDelete(GetDatabasePath(syncProfile, false));
        }

        /// <summary>
        /// The profile folder must exist, since enumerating a missing directory throws.
        /// </summary>
        public void DeleteBackups(SyncProfileInfo syncProfile)
        {
            var folder = GetDatabaseFolder(syncProfile);
            foreach (var path in Directory.EnumerateFiles(folder, BackupPatternSearch))
            {
                FileHelper.SafeDelete(path);
            }
        }

        /// <summary>
        /// Writes a new timestamped backup of the connected database into the profile folder, then
        /// keeps only the three newest backups.
        /// </summary>
        public void CreateBackup()
        {
            var syncProfile = LocalSettings.Instance.GetCurrentSyncProfile();
            var folder = GetDatabaseFolder(syncProfile);
            var filename = string.Format(BackupPattern, DateTime.Now.ToString(FormatDateTimeInFile));

            DataContext.Database.Backup(folder, filename);

            // Names sort newest first because of the timestamp format, so Skip(3) leaves the three
            // newest and deletes every older backup.
            foreach (var path in Directory.GetFiles(folder, string.Format(BackupPattern, "*")).OrderByDescending((p) => p).Skip(3))
            {
                FileHelper.SafeDelete(path);
            }
        }

        /// <summary>
        /// Keeps a Data_bad_ copy of the current database for later sending, then removes the live
        /// file.
        /// </summary>
        public void MarkDatabaseAsCorrupt()
        {
            var syncProfile = LocalSettings.Instance.GetCurrentSyncProfile();
            var folder = GetDatabaseFolder(syncProfile);
            var filename = string.Format(CorruptPattern, DateTime.Now.ToString(FormatDateTimeInFile));

            DataContext.Database.Backup(folder, filename);
            // The connection is cleared before the file is deleted so DataContext.Database no
            // longer refers to the removed database.
            this.Disconnect();

            this.DeleteDatabase(syncProfile);
        }

        /// <summary>
        /// Gathers what is sent for analysis into the SendDB subfolder: every corrupt copy is moved
        /// there and the newest backup is copied, staying in place for restores.
        /// </summary>
        public bool PrepareCorruptDatabaseForSend(SyncProfileInfo syncProfile = null)
        {
            if (syncProfile == null)
            {
                syncProfile = LocalSettings.Instance.GetCurrentSyncProfile();
            }

            var folder = GetDatabaseFolder(syncProfile);
            var dest = Path.Combine(folder, "SendDB");
            if (!Directory.Exists(folder))
            {
                return false;
            }

            var files = Directory.GetFiles(folder, CorruptPatternSearch);
            FileHelper.EnsureDirectoryExists(dest);
            foreach (var corrupt in files)
            {
                var move = Path.Combine(dest, Path.GetFileName(corrupt));
                FileHelper.SafeMove(corrupt, move);
            }

            var backup = Directory.GetFiles(folder, BackupPatternSearch).OrderByDescending((p) => p).FirstOrDefault();
            if (!string.IsNullOrEmpty(backup))
            {
                var copy = Path.Combine(dest, Path.GetFileName(backup));
                FileHelper.SafeCopy(backup, copy);
            }

            // The result tells only whether a backup was found and copied; moving corrupt files
            // does not affect it.
            return (!string.IsNullOrEmpty(backup));
        }

        /// <summary>
        /// Returns null when nothing was prepared; otherwise a lazy sequence of corrupt copies
        /// followed by backups, read from the folder when enumerated.
        /// </summary>
        public IEnumerable<string> GetDatabaseFilesForSend(SyncProfileInfo syncProfile = null)
        {
            if (syncProfile == null)
            {
                syncProfile = LocalSettings.Instance.GetCurrentSyncProfile();
            }

            var folder = Path.Combine(GetDatabaseFolder(syncProfile), "SendDB");
            if (!Directory.Exists(folder))
            {
                return null;
            }

            var corrupt = Directory.EnumerateFiles(folder, CorruptPatternSearch);
            var backup = Directory.EnumerateFiles(folder, BackupPatternSearch);

            return corrupt.Concat(backup);
        }

        /// <summary>
        /// Replaces Data.db with the newest backup and consumes that backup, so a later call picks
        /// the next-newest one.
        /// </summary>
        public bool TryRestoreBackup(SyncProfileInfo syncProfile = null)
        {
            if (syncProfile == null)
            {
                syncProfile = LocalSettings.Instance.GetCurrentSyncProfile();
            }

            var result = false;
            var databasePath = this.GetDatabaseLocation(syncProfile, false);
            // May be null when the profile folder has no backups; File.Exists then returns false
            // and the method returns false.
            var backupPath = this.GetDatabaseLocation(syncProfile, true);

            this.Log.Info("Restore backup {0}", backupPath);
            if (!File.Exists(backupPath))
            {
                return result;
            }

            if (File.Exists(databasePath))
            {
                FileHelper.SafeDelete(databasePath);
            }

            File.Copy(backupPath, databasePath);
            // The backup is deleted after copying, so a backup that fails to restore well is not
            // tried again.
            File.Delete(backupPath);
            if (File.Exists(databasePath))
            {
                var database = GetDatabase(syncProfile, false);
                result = this.IsValidTaltedexDatabase(database);
            }

            return result;
        }

        private bool IsValidTaltedexDatabase(Database database)
        {
            return true;
        }

        /// <summary>
        /// Uses the current profile when none is given and returns false when there is still none,
        /// before GetDatabaseFolder would read its name.
        /// </summary>
        public bool CorruptDatabaseExists(SyncProfileInfo syncProfile = null)
        {
            if (syncProfile == null)
            {
                syncProfile = LocalSettings.Instance.GetCurrentSyncProfile();
            }

            if (syncProfile == null)
            {
                return false;
            }

            var folder = GetDatabaseFolder(syncProfile);
            return Directory.Exists(folder) 
                && Directory.GetFiles(folder, CorruptPatternSearch).Length > 0;
        }

        /// <summary>
        /// Brings the connected database up to the expected schema; it does nothing unless
        /// _SyncData holds an AppName value.
        /// </summary>
        public void EnsureDatabaseIntegrity()
        {
            if (!VerifyNexusData())
            {
                return;
            }

            this.CheckLocalTables(_localStateTables);
            this.CheckLocalTables(_localTables);
            CustomAttributesDbHelper.CreateLinksTables();

            // Existing indexed tables are read once before the loop, so each table is compared
            // against the state at the start of this call.
            var indexedTables = DataContext.Database.GetExistingIndexedTables();
            foreach (var tableName in _indexedTables)
            {
                // CUSTOM_ATTRIBUTES is tracked by an application state flag instead of the index
                // list, so its indexes are created only once; the flag is set again on every pass.
                if (tableName == "CUSTOM_ATTRIBUTES")
                {
                    if (!ConfigurationManager.GetApplicationStateParameter<bool>("IndexesCreated"))
                    {
                        CreateIndexes(tableName);
                    }
                    ConfigurationManager.SetApplicationStateParameter<bool>("IndexesCreated", true);
                }
                else if (!indexedTables.Contains(tableName))
                {
                    this.Log.Info("Creating indexes for table: {0}", tableName);
                    CreateIndexes(tableName);
                }
            }

            CustomAttributesHelper.UpdateProperties();

            VerifyData();

            // Customer-specific tables are created only when missing, so repeated calls add
            // nothing; Telvovik and any other customer get no extra tables.
            switch (ApplicationContext.Current.GetSetting<string>("Customer", true))
            {
                case "Lorlebex":
                    {
                        if (!DataContext.Database.TableExists("_SummaryPhotoPresences"))
                        {
                            CreateLocalTable("_SummaryPhotoPresences");
                        }
                        this.GenerateCustomDataTable("ReportPresence", "_ReportPresence");
                        this.GenerateCustomDataTable("SummaryData", "_PhotoPresenceMap");
                        
                        break;
                    }

                case "Cylerex":
                    {
                        // Tabel local pentru Cylerex
                        if (!DataContext.Database.TableExists("_CylerexDetails"))
                        {
                            CreateLocalTable("_CylerexDetails");
                        }
                        if (!DataContext.Database.TableExists("_CylerexGrouped1"))
                        {
                            CreateLocalTable("_CylerexGrouped1");
                        }
                        if (!DataContext.Database.TableExists("_CylerexGrouped2"))
                        {
                            CreateLocalTable("_CylerexGrouped2");
                        }
                        if (!DataContext.Database.TableExists("_CylerexResults"))
                        {
                            CreateLocalTable("_CylerexResults");
                        }
                        break;
                    }

                case "Telvovik":
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns the newest SyncDate of a successful run (SyncError = 0) of the given command.
        /// </summary>
        public DateTime? GetLastTimeSync(string syncCommand)
        {
            var sql = "SELECT SyncDate FROM _SyncLog WHERE SyncError = 0 AND SyncCommand = @SyncCommand ORDER BY SyncDate DESC LIMIT 1";
            var param = new[]
            {
                DataContext.Database.CreateParameter("SyncCommand", System.Data.DbType.String, syncCommand)
            };
            return DataContext.Database.ExecuteScalar<DateTime?>(sql, param);
        }

        public DateTime? GetLastTimeSync(IEnumerable<string> syncCommands)
        {
            var commands = syncCommands.ToList();
            // An empty list would produce an empty IN () clause, so a single empty-string command
            // is added to keep the SQL valid.
            if (commands.Count == 0)
            {
                commands.Add(string.Empty);
            }

            var names = commands.Select((c, i) => "SyncCommand" + i).ToList();
            var param = commands.Select((c, i) => DataContext.Database.CreateParameter(names[i], System.Data.DbType.String, c)).ToArray();
            var sql = "SELECT SyncDate FROM _SyncLog WHERE SyncError = 0 AND SyncCommand IN (" + string.Join(", ", names.Select((n) => "@" + n)) + ") ORDER BY SyncDate DESC LIMIT 1";
            return DataContext.Database.ExecuteScalar<DateTime?>(sql, param);
        }

        /// <summary>
        /// A missing or badly formed AppVersion value gives null, as Version.TryParse then fails.
        /// </summary>
        public Version GetLastSyncAppVersion()
        {
            var result = GetSyncData("AppVersion");
            Version value;
            return (Version.TryParse(result, out value)) ? value : null;
        }

        /// <summary>
        /// Runs upgrade steps only when a stored version is known and older than the running one; a
        /// database with no stored version is left alone.
        /// </summary>
        public void UpdateDatabase(INexusNotifier nexusNotifier, Version currentVersion)
        {
            var syncVersion = GetLastSyncAppVersion();
            if (syncVersion != null && syncVersion < currentVersion)
            {
                UpdateDbInfo.UpdateDatabase(nexusNotifier, syncVersion, currentVersion);
                // Records the target version under UpdateToAppVersion, then drops the local
                // tables.
                UpdateSyncData("UpdateToAppVersion", currentVersion.ToString());
                DeleteLocalTables();
            }
        }
        #endregion

        #region Private Methods
        private string GetSyncData(string property)
        {
            string sql = "SELECT Value FROM _SyncData WHERE Property = @property";
            var param = new[]
            {
                DataContext.Database.CreateParameter("property", System.Data.DbType.String, property)
            };
            return DataContext.Database.ExecuteScalar<string>(sql, param);
        }

        /// <summary>
        /// Upserts a _SyncData property: it updates first and inserts only when no row was changed,
        /// so each property keeps a single row.
        /// </summary>
        private void UpdateSyncData(string property, string value)
        {
            string sql = "UPDATE _SyncData SET Value = @Value WHERE Property = @Property";
            var param = new[]
            {
                DataContext.Database.CreateParameter("Value", System.Data.DbType.String, value),
                DataContext.Database.CreateParameter("Property", System.Data.DbType.String, property)
            };
            if (DataContext.Database.ExecuteNonQuery(sql, param) == 0)
            {
                // Trebuie sa facem INSERT, pentru ca nu s-a facut UPDATE
                sql = "INSERT INTO _SyncData (Property, Value) VALUES (@Property, @Value)";
                param = new[]
                {
                    DataContext.Database.CreateParameter("Value", System.Data.DbType.String, value),
                    DataContext.Database.CreateParameter("Property", System.Data.DbType.String, property)
                };
                DataContext.Database.ExecuteNonQuery(sql, param);
            }
        }
        #endregion

        #region Internal Methods
        internal static string GetCurrentDatabaseFolder()
        {
            return GetDatabaseFolder(LocalSettings.Instance.GetCurrentSyncProfile());
        }

        internal static Database GetCurrentDatabase()
        {
            return GetDatabase(LocalSettings.Instance.GetCurrentSyncProfile(), false);
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Folder is &lt;data folder&gt;/Profiles/&lt;profile name&gt;; a null profile throws here,
        /// so callers must supply or check one.
        /// </summary>
        private static string GetDatabaseFolder(SyncProfileInfo syncProfile)
        {
            return Path.Combine(LocalSettings.GetDataFolder(), "Profiles", syncProfile.Name);
        }

        /// <summary>
        /// Returns the database location of the specified sync profile
        /// </summary>
        private static string GetDatabasePath(SyncProfileInfo syncProfile, bool isBackup)
        {
            var folder = GetDatabaseFolder(syncProfile);
            if (isBackup)
            {
                if (Directory.Exists(folder))
                {
                    return Directory.EnumerateFiles(folder, BackupPatternSearch).OrderByDescending((p) => p).FirstOrDefault();
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return Path.Combine(folder, DatabaseFileName);
            }
        }

        private static Database GetDatabase(SyncProfileInfo syncProfile, bool isBackup)
        {
            var factory = new DatabaseFactory(ProviderType.Microsoft);
            return factory.CreateDatabase(GetDatabasePath(syncProfile, isBackup), syncProfile.Name);
        }

        /// <summary>
        /// Rebuilds server and profile settings from the profile databases on disk, choosing the
        /// one with the latest LastSyncDate.
        /// </summary>
        internal static bool TryRecoverProfileFromDatabase(out SyncServerInfo syncServer, out SyncProfileInfo syncProfile)
        {
            syncServer = null;
            syncProfile = null;

            var directory = new DirectoryInfo(Path.Combine(LocalSettings.GetDataFolder(), "Profiles"));
            if (!directory.Exists)
            {
                return false;
            }

            string latestLastSyncDate = null;
            string latestOwner = null;
            string latestServerUrl = null;
            string latestProfile = null;
            foreach (var dir in directory.EnumerateDirectories())
            {
                var path = Path.Combine(dir.FullName, DatabaseFileName);
                // A database that cannot be opened or read is skipped by the empty catch, so one
                // bad profile does not stop the scan.
                if (System.IO.File.Exists(path))
                {
                    using (var db = new DatabaseFactory(ProviderType.Microsoft).CreateDatabase(path, null))
                    {
                        try
                        {
                            var lastSyncDate = db.ExecuteScalar<string>("SELECT Value FROM _SyncData WHERE Property = @property", db.CreateParameter("property", System.Data.DbType.String, "LastSyncDate"));
                            // Dates are compared as text, ignoring case. Any non-null value ranks
                            // above the initial null, so the first readable date wins at the
                            // start, and a database with no LastSyncDate is never chosen.
                            if (string.Compare(lastSyncDate, latestLastSyncDate, true) > 0)
                            {
                                var owner = db.ExecuteScalar<string>("SELECT Value FROM _SyncData WHERE Property = @property", db.CreateParameter("property", System.Data.DbType.String, "Owner"));
                                var serverUrl = db.ExecuteScalar<string>("SELECT Value FROM _SyncData WHERE Property = @property", db.CreateParameter("property", System.Data.DbType.String, "ServerURL"));

                                latestLastSyncDate = lastSyncDate;
                                latestOwner = owner;
                                latestServerUrl = serverUrl;
                                // The folder name is kept as the profile name and later passed to
                                // ExtractServerName with the owner to get the server name.
                                latestProfile = dir.Name;
                            }
                        }
                        catch (Exception)
                        { }
                    }
                }
            }

            if (string.IsNullOrEmpty(latestProfile))
            {
                return false;
            }

            var serverName = SyncProfileInfo.ExtractServerName(latestProfile, latestOwner);
            syncServer = new SyncServerInfo(serverName);
            syncServer.Url = latestServerUrl;

            syncProfile = new SyncProfileInfo();
            syncProfile.SyncServerName = syncServer.Name;
            syncProfile.UserName = latestOwner;
            // No password is stored in the database, so the recovered profile gets an empty one.
            syncProfile.Password = string.Empty;
            return true;
        }

        /// <summary>
        /// Serves as the gate for EnsureDatabaseIntegrity: true only when _SyncData exists and has
        /// a non-empty AppName value.
        /// </summary>
        private static bool VerifyNexusData()
        {
            // Daca baza de date are tabela _SyncData cu proprietatile necesare
            return DataContext.Database.TableExists("_SyncData")
                && !string.IsNullOrEmpty(DataContext.Database.ExecuteScalar<string>("SELECT Value FROM [_SyncData] WHERE [Property] = 'AppName'"));
        }
        #endregion
    }
}
