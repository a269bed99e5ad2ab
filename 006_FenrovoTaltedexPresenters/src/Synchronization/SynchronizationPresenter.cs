/*
 * Drives the synchronization screen. It reads the current sync profile and database state, shows
 * or hides navigation actions to match, and runs the chosen action: editing profiles, deleting,
 * sending, restoring or exporting the database, or sending or exporting the error log. Data
 * transfer goes through the nexus service on background tasks, with this presenter passed in as
 * the notifier so that progress and errors reach the view. Loading runs OnBeginLoadViewDataAsync,
 * then OnLoadDataAsync, then OnEndLoadViewDataAsync. The first snapshots the profile and database
 * existence, and the last may upgrade the database and start a sync automatically. Flags set by
 * sync, restore and profile changes are read back by VerifySyncContextChanged to decide whether
 * the connection and cached data must be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Connectivity;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Security;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Services;


namespace Fenrovo.Taltedex.Presenters.Synchronization
{
    /// <summary>
    /// INexusNotifier is implemented explicitly at the end of the class, so nexus calls report
    /// progress, status, errors and log messages straight to the view.
    /// </summary>
    public class SynchronizationPresenter : ViewPresenter<ISynchronizationView>, INexusNotifier
    {
        private readonly INexusService _nexusService;
        private readonly INetworkService _networkService;
        private readonly IConfigurationService _configurationService;
        private readonly IDownloadService _downloadService;
        private readonly IOperationService _operationService;

        /// <summary>
        /// Taken once at load and compared with _currentSyncProfile by Equals in
        /// VerifySyncContextChanged. It is a deep clone so that edits to the current profile cannot
        /// change the snapshot.
        /// </summary>
        private SyncProfileInfo _initialSyncProfile;
        private SyncProfileInfo _currentSyncProfile;
        /// <summary>
        /// Copied from _currentDatabaseExists at load and compared with it later, just like the
        /// profile snapshot.
        /// </summary>
        private bool _initialDatabaseExists;
        private bool _currentDatabaseExists;
        /// <summary>
        /// True when the database manager reports a corrupt database for the current profile. At
        /// load it triggers an info message, and it hides the send-database action. When no current
        /// database exists, it makes a default sync prepare the corrupt copy for sending first.
        /// </summary>
        private bool _databaseCorruptExists;
        /// <summary>
        /// Set only after a successful sync or restore, and cleared in OnLoadDataAsync. Either flag
        /// makes VerifySyncContextChanged return true without comparing profiles.
        /// </summary>
        private bool _isSyncPerformed;
        private bool _isRestorePerformed;

        /// <summary>
        /// Action names matched in PerformActionAsync and used as keys in GetNavigationAction. The
        /// send-error-log name is also passed as the sync operation name to the nexus service.
        /// </summary>
        public const string NavigationActionEditSyncProfile = "EditSyncProfile";
        public const string NavigationActionDeleteDatabase = "DeleteDatabase";
        public const string NavigationActionSendDatabase = "SendDatabase";
        public const string NavigationActionSendErrorLog = "SendErrorLog";
        public const string NavigationActionRestoreBackup = "RestoreBackup";
        public const string NavigationActionExportDatabase = "ExportDatabase";
        public const string NavigationActionExportErrorLog = "ExportErrorLog";


        /// <summary>
        /// Written into a profile's Encrypted2Password when its database is deleted.
        /// StartSynchronizationAsync compares against it to decide whether to ask the user for the
        /// password.
        /// </summary>
        public const string Hash2CodeCleared = "??????";

        public SynchronizationPresenter(INexusService nexusService, IConfigurationService configurationService, INetworkService networkService,
          IDownloadService downloadService, IOperationService operationService)
        {
            _nexusService = nexusService;
            _configurationService = configurationService;
            _networkService = networkService;
            _downloadService = downloadService;
            _operationService = operationService;
        }

        /// <summary>
        /// Read from the database manager for the current profile. When it has no value, SendBackup
        /// creates a backup first and the restore messages show an empty date.
        /// </summary>
        public DateTime? LastBackupDateTime { get; private set; }

        /// <summary>
        /// Only the edit-profile and delete-database actions start visible. RefreshView and
        /// ExportErrorLog later toggle the others by name.
        /// </summary>
        public override void ConfigureView()
        {
            View.Title = Properties.Resources.Synchronization_Caption;
            View.NeedsSavingConfirmation = false;
            View.AddNavigationActions(new[]
            {
        new NavigationAction(NavigationActionEditSyncProfile, Properties.Resources.NavigationAction_EditSyncProfile, Properties.Resources.NavigationAction_EditSyncProfileDescription, "ActionEditProfile"),
        new NavigationAction(NavigationActionDeleteDatabase, Properties.Resources.NavigationAction_DeleteDatabase, null, "ActionDeleteDatabase"),
        new NavigationAction(NavigationActionSendDatabase, Properties.Resources.NavigationAction_SendDatabase, null, "ActionSendDatabase") {Visible = false},
        new NavigationAction(NavigationActionRestoreBackup, "Restore backup", null, "ActionSendDatabase") {Visible = false},
        new NavigationAction(NavigationActionSendErrorLog, Properties.Resources.NavigationAction_SendErrorLog, null, "ActionSendErrorLog") {Visible = false},
        new NavigationAction(NavigationActionExportDatabase, "Export database", null, null) {Visible = false},
        new NavigationAction(NavigationActionExportErrorLog, Properties.Resources.NavigationAction_ExportErrorLog, null, "ActionExportErrorLog") {Visible = false}
      }, null);
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            View.SetVersionInfo(_configurationService.ApplicationVersion.ToString());

            // Must run before the snapshot lines below, because it fills _currentSyncProfile and
            // _currentDatabaseExists. The null-conditional leaves the snapshot null when there is
            // no current profile.
            InitializeCurrentSyncProfile();

            _initialSyncProfile = _currentSyncProfile?.DeepClone();
            _initialDatabaseExists = _currentDatabaseExists;
            return Task.CompletedTask;
        }

        protected override Task OnLoadDataAsync()
        {
            // Clears both result flags on every data load, so VerifySyncContextChanged reports
            // only syncs and restores done after it.
            _isSyncPerformed = false;
            _isRestorePerformed = false;
            return Task.CompletedTask;
        }

        protected override async Task OnEndLoadViewDataAsync()
        {
            // The corrupt-database notice is awaited before any automatic sync, so the user sees
            // it first.
            if (_databaseCorruptExists)
                await View.ShowInfoAsync(Properties.Resources.Synchronization_CorruptedDB);

            if (View.AutoStartSync)
            {
                var continueWithSync = true;
                // For "SyncUpdate", the database is first upgraded to the application version on a
                // worker thread, with this presenter as the notifier. A failed upgrade is reported
                // to the view and cancels the automatic sync. The operation is cleared either way,
                // so a following sync runs with an empty operation name.
                if (View.SyncOperation == "SyncUpdate")
                {
                    View.NotifyUpgradeDatabaseStart();
                    try
                    {
                        await Task.Run(() => _configurationService.DatabaseManager.UpdateDatabase(this, _configurationService.ApplicationVersion));
                        View.NotifyUpgradeDatabaseFinish(true);
                        continueWithSync = true;
                    }
                    catch (Exception)
                    {
                        View.NotifyUpgradeDatabaseFinish(false);
                        continueWithSync = false;
                    }
                    View.SyncOperation = string.Empty;
                }
                if (continueWithSync)
                {
                    // IsBusy is cleared first because StartSynchronizationAsync returns at once
                    // when the view is busy.
                    View.IsBusy = false;
                    await StartSynchronizationAsync();
                }
            }
        }

        public override void RebindData()
        {
        }

        public override async Task PerformActionAsync(NavigationAction action)
        {
            // Action names not listed here fall through the switch and do nothing.
            switch (action.Name)
            {
                case NavigationActionEditSyncProfile:
                    await ShowSyncProfileViewAsync(false);
                    break;
                case NavigationActionDeleteDatabase:
                    await DeleteDatabase();
                    break;
                case NavigationActionSendDatabase:
                    await SendBackup();
                    break;
                case NavigationActionRestoreBackup:
                    await RestoreBackup();
                    break;
                case NavigationActionSendErrorLog:
                    await SendErrorLog(null, true);
                    break;
                case NavigationActionExportDatabase:
                    await ExportDatabase();
                    break;
                case NavigationActionExportErrorLog:
                    await ExportErrorLog();
                    break;
            }
        }

        /// <summary>
        /// Re-reads the current profile from local settings and recomputes database existence, last
        /// backup time and corruption, then refreshes the view. It is called after every operation
        /// that can change these values.
        /// </summary>
        private void InitializeCurrentSyncProfile()
        {
            _currentSyncProfile = LocalSettings.Instance.GetCurrentSyncProfile();

            _currentDatabaseExists = _configurationService.DatabaseManager.DatabaseExists(_currentSyncProfile, false);
            LastBackupDateTime = _configurationService.DatabaseManager.GetLastBackupDateTime(_currentSyncProfile);
            _databaseCorruptExists = _configurationService.DatabaseManager.CorruptDatabaseExists(_currentSyncProfile);

            RefreshView();
        }

        /// <summary>
        /// Pushes profile state to the view and sets action visibility with change notifications
        /// suppressed, turning them back on at the end. Send-database shows only when a backup or a
        /// database exists and no corrupt database exists. Restore-backup is always hidden here.
        /// </summary>
        private void RefreshView()
        {
            View.SetProfileInfo(_currentSyncProfile, _currentDatabaseExists, _databaseCorruptExists);

            View.SuppressNavigationActionsChangeNotifications = true;
            View.GetNavigationAction(NavigationActionDeleteDatabase).Visible = _currentDatabaseExists;
            View.GetNavigationAction(NavigationActionSendDatabase).Visible = (LastBackupDateTime.HasValue || _currentDatabaseExists) && !_databaseCorruptExists;
            View.GetNavigationAction(NavigationActionSendErrorLog).Visible = _configurationService.ErrorLogExists();
            View.GetNavigationAction(NavigationActionRestoreBackup).Visible = false;
            View.SuppressNavigationActionsChangeNotifications = false;
        }

        private async Task ShowSyncProfileViewAsync(bool activateAddMode)
        {
            // The profiles view is disposed when the using block ends. The current profile is
            // re-read after the view closes because the user may have switched or edited it.
            using (var syncProfilesView = GetView<ISyncProfilesView>())
            {
                syncProfilesView.SingleProfile = false;
                syncProfilesView.ActivateAddMode = activateAddMode;
                var predefinedButtons = PredefinedButtons.OK;
                if (syncProfilesView.SingleProfile)
                    predefinedButtons |= PredefinedButtons.Custom;

                await View.DisplayPresentationViewAsync(syncProfilesView, predefinedButtons, PresentationMode.Default);
                InitializeCurrentSyncProfile();
            }
        }

        private async Task DeleteDatabase()
        {
            // Pending photos change the confirmation text, and on yes the pictures folder is
            // emptied along with the database.
            var existingPictures = _operationService.PictureManager.HasPhotosToSend();
            if (await View.ShowYesNoQuestionAsync(existingPictures ? Properties.Resources.Synchronization_ConfirmDeleteDatabaseAndPictures : Properties.Resources.Synchronization_ConfirmDeleteDatabase) == ViewResult.Yes)
            {
                if (existingPictures)
                    _operationService.PictureManager.EmptyPicturesFolder();

                var profile = LocalSettings.Instance.GetCurrentSyncProfile();
                // Disconnects before deleting so the database file is not in use while it is
                // removed.
                _configurationService.DatabaseManager.Disconnect();
                _configurationService.DatabaseManager.DeleteDatabase(profile);
                _currentDatabaseExists = false;

                // A stored Encrypted2Password is replaced by the cleared marker and settings are
                // saved. If the profile also has no EncryptedPassword, the next sync prompts for
                // the password.
                if (!string.IsNullOrEmpty(profile.Encrypted2Password))
                {
                    profile.Encrypted2Password = Hash2CodeCleared;
                    LocalSettings.SaveJson();
                }

                Log.Info("Database was deleted");

                RefreshView();
            }
        }

        /// <summary>
        /// Sends the prepared error log through the nexus service as the send-error-log operation.
        /// It returns false without sending when offline, when no URL is found, or when no prepared
        /// log exists. Exceptions are logged, shown as a failed synchronization, and also return
        /// false. A caller that already resolved a URL passes it to skip the lookup;
        /// prepareErrorLog false reuses a log that was already prepared.
        /// </summary>
        private async Task<bool> SendErrorLog(string syncUrl = null, bool prepareErrorLog = true)
        {
            try
            {
                if (_networkService.InternetConnectionStatus() == NetworkStatus.NotReachable)
                {
                    await View.ShowWarningAsync(Properties.Resources.Network_NotReachable);
                    return false;
                }

                if (string.IsNullOrEmpty(syncUrl))
                {
                    syncUrl = await GetFirstAvailableUrl(_currentSyncProfile.SyncServerName);
                    if (string.IsNullOrEmpty(syncUrl))
                    {
                        await View.ShowWarningAsync(Properties.Resources.Synchronization_ErrorUrlNotReachable);
                        return false;
                    }
                }

                if (prepareErrorLog)
                    _configurationService.PrepareSendErrorLog();

                if (!_configurationService.PreparedErrorLogExists())
                    return false;

                var config = GetNexusConfiguration(NavigationActionSendErrorLog);
                config.SyncUrl = syncUrl;

                View.IsBusy = true;
                View.NotifySynchronizationStart(NavigationActionSendErrorLog);

                await Task.Run(() => _nexusService.SynchronizeData(config, this, NavigationActionSendErrorLog));

                View.IsBusy = false;
                View.NotifySynchronizationFinish(true);

                return true;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "Send error log failed");
                View.IsBusy = false;
                View.NotifySynchronizationFinish(false);
                return false;
            }
        }

        public async Task RestoreBackup()
        {
            // If the corrupt database cannot be prepared for sending, the backup counts as
            // missing. The flags are cleared, the view is reloaded, and the restore stops.
            if (!_configurationService.DatabaseManager.PrepareCorruptDatabaseForSend(_currentSyncProfile))
            {
                await View.ShowInfoAsync(Properties.Resources.Synchronization_BackupNotFound);
                Log.Error(Properties.Resources.Synchronization_BackupNotFound);
                _isRestorePerformed = false;
                _databaseCorruptExists = false;
                InitializeCurrentSyncProfile();
                RefreshView();
                return;
            }
            // When offline, the user is warned but the restore still goes on; only the upload of
            // the prepared database files is skipped.
            if (_networkService.InternetConnectionStatus() == NetworkStatus.NotReachable)
            {
                await View.ShowWarningAsync(Properties.Resources.Network_NotReachable);
            }
            else
            {
                var dbList = _configurationService.DatabaseManager.GetDatabaseFilesForSend(_currentSyncProfile);
                if (dbList != null)
                    foreach (var db in dbList)
                        await SendBackup(null, db);
            }

            // Builds a short name for log messages from the backup file name without its
            // extension. Names longer than 10 characters drop their first 9, so a 14-character
            // name keeps its last 5.
            var dbBackup = _configurationService.DatabaseManager.GetDatabaseLocation(_currentSyncProfile, true, true);
            dbBackup = Path.GetFileNameWithoutExtension(dbBackup);
            if (dbBackup.Length > 10)
                dbBackup = dbBackup.Substring(9);
            try
            {
                Log.Error("Start restore backup ({0})", dbBackup);
                // A successful restore runs post-sync processing on a worker thread so cached data
                // and settings match the restored database.
                if (_configurationService.DatabaseManager.TryRestoreBackup(_currentSyncProfile))
                {
                    await Task.Run(() => PerformPostSyncProcessing());
                    Log.Error(Properties.Resources.Synchronization_RestoreSuccess, dbBackup);
                    _isRestorePerformed = true;
                    _databaseCorruptExists = false;
                }
                else
                {
                    Log.Error(Properties.Resources.Synchronization_RestoreFailed, dbBackup);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Format(Properties.Resources.Synchronization_RestoreFailed, dbBackup));
            }

            // The error log is prepared whatever the restore outcome. It is sent with
            // prepareErrorLog false so it is not prepared a second time.
            _configurationService.PrepareSendErrorLog();
            if (_networkService.InternetConnectionStatus() != NetworkStatus.NotReachable)
                await SendErrorLog(null, false);

            // The message uses LastBackupDateTime as read before the restore, formatted as short
            // date and time, or empty when there is none.
            if (_isRestorePerformed)
                await View.ShowInfoAsync(string.Format(Properties.Resources.Synchronization_RestoreSuccess, LastBackupDateTime.HasValue ? Utilities.FormatShortDateAndTime(LastBackupDateTime.Value, false) : string.Empty));
            else
                await View.ShowWarningAsync(string.Format(Properties.Resources.Synchronization_RestoreFailed, LastBackupDateTime.HasValue ? Utilities.FormatShortDateAndTime(LastBackupDateTime.Value, false) : string.Empty));

            // Reloads profile and database state so the view reflects the restored or
            // still-missing database.
            InitializeCurrentSyncProfile();
            RefreshView();
        }

        /// <summary>
        /// Sends a database file with the "SendBackup" operation. Without dbFile, the configuration
        /// points at the backup location, and a backup is created first when none is recorded. With
        /// dbFile, that file is sent instead. Returns true only when the nexus call completes;
        /// offline state, no URL, a missing file or an exception return false.
        /// </summary>
        private async Task<bool> SendBackup(string syncUrl = null, string dbFile = null)
        {
            try
            {
                if (_networkService.InternetConnectionStatus() == NetworkStatus.NotReachable)
                {
                    await View.ShowWarningAsync(Properties.Resources.Network_NotReachable);
                    return false;
                }

                if (string.IsNullOrEmpty(syncUrl))
                {
                    syncUrl = await GetFirstAvailableUrl(_currentSyncProfile.SyncServerName);
                    if (string.IsNullOrEmpty(syncUrl))
                    {
                        await View.ShowWarningAsync(Properties.Resources.Synchronization_ErrorUrlNotReachable);
                        return false;
                    }
                }

                if (string.IsNullOrEmpty(dbFile))
                {
                    if (!LastBackupDateTime.HasValue)
                        _configurationService.DatabaseManager.CreateBackup();
                }

                var config = GetNexusConfiguration("SendBackup");
                config.SyncUrl = syncUrl;
                if (!string.IsNullOrEmpty(dbFile))
                {
                    config.DatabaseLocation = dbFile;
                    // A file that cannot be opened is deleted. If it is still present after that,
                    // it is renamed with "invalid" appended so it is not picked up again, and
                    // false is returned.
                    if (!FileHelper.CanBeOpened(dbFile))
                    {
                        await View.ShowErrorAsync(Properties.Resources.Synchronization_ErrorSendDB);
                        FileHelper.SafeDelete(dbFile);
                        if (File.Exists(dbFile))
                            FileHelper.SafeMove(dbFile, dbFile + "invalid");
                        return false;
                    }
                }

                // When the chosen file is missing, nothing is sent and no busy state is shown.
                if (!File.Exists(config.DatabaseLocation))
                    return false;

                View.IsBusy = true;
                View.NotifySynchronizationStart("SendBackup");

                await Task.Run(() => _nexusService.SendDatabase(config, this, true));

                View.IsBusy = false;
                View.NotifySynchronizationFinish(true);

                return true;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "Send backup database failed");
                View.IsBusy = false;
                View.NotifySynchronizationFinish(false);
                return false;
            }
        }

        /// <summary>
        /// Copies the live database, not the backup, to external storage under a name stamped with
        /// local time as year, month, day, hour, minute and second. Nothing happens when storage
        /// permission is refused or no external storage exists.
        /// </summary>
        private async Task ExportDatabase()
        {
            if (await PermissionsService.Current.TryAquirePermissionAsync(Permission.Storage) && Device.Current.HasExternalStorage)
            {
                var dbLocation = _configurationService.DatabaseManager.GetDatabaseLocation(_currentSyncProfile, false, true);
                var dbExportLocation = Path.Combine(Device.Current.ExternalStoragePath, $"Data_{DateTime.Now:yyyyMMdd_HHmmss}.db");
                FileHelper.SafeCopy(dbLocation, dbExportLocation);
                await View.ShowNotificationAsync("Database was exported");
            }
        }

        /// <summary>
        /// Moves the error log rather than copying it. IsErrorLogAvailable is then read again to
        /// set the export action's visibility.
        /// </summary>
        private async Task ExportErrorLog()
        {
            if (LogManager.IsErrorLogAvailable && Device.Current.HasExternalStorage)
            {
                var logLocation = LogManager.ErrorLogFilePath;
                var logExportLocation = Path.Combine(Device.Current.ExternalStoragePath, $"errorlog_{DateTime.Now:yyyyMMdd_HHmmss}.txt");
                FileHelper.SafeMove(logLocation, logExportLocation);
                View.GetNavigationAction(NavigationActionExportErrorLog).Visible = LogManager.IsErrorLogAvailable;
                await View.ShowNotificationAsync(Properties.Resources.Synchronization_ErrorLogExported);
            }
        }


        /// <summary>
        /// Resets cached configuration data, checks database integrity and reapplies local
        /// settings. It runs after a sync, a restore or a profile change so that later reads use
        /// the new database.
        /// </summary>
        private void PerformPostSyncProcessing()
        {
            _configurationService.ResetCachedData();
            _configurationService.DatabaseManager.EnsureDatabaseIntegrity();
            _configurationService.SetupLocalSettings();
        }

        /// <summary>
        /// Tells the caller whether this screen changed the sync context. A sync or restore returns
        /// true at once. Otherwise a changed profile or database existence disconnects, reconnects
        /// only if a database exists, and runs post-sync processing only when the profile changed
        /// and a database exists. Example: the database was deleted and the profile is unchanged,
        /// so the method only disconnects and returns true.
        /// </summary>
        public bool VerifySyncContextChanged()
        {
            if (_isRestorePerformed)
                return true;

            if (_isSyncPerformed)
                return true;
            
            if (_initialDatabaseExists != _currentDatabaseExists || !Equals(_initialSyncProfile, _currentSyncProfile))
            {
                _configurationService.DatabaseManager.Disconnect();
                if (_currentDatabaseExists)
                    _configurationService.DatabaseManager.Connect();

                if (!Equals(_initialSyncProfile, _currentSyncProfile) && _currentDatabaseExists)
                    PerformPostSyncProcessing();

                return true;
            }

            return false;
        }

        public async Task CreateSyncProfileAsync()
        {
            await ShowSyncProfileViewAsync(true);
        }

        public async Task StartSynchronizationAsync()
        {
            try
            {
                if (_networkService.InternetConnectionStatus() == NetworkStatus.NotReachable)
                {
                    await View.ShowWarningAsync(Properties.Resources.Network_NotReachable);
                    return;
                }
                // Returns early when already busy, which keeps a second sync from starting while
                // one runs.
                if (View.IsBusy)
                    return;
                View.IsBusy = true;
                var syncUrl = await GetFirstAvailableUrl(_currentSyncProfile.SyncServerName);
                if (string.IsNullOrEmpty(syncUrl))
                {
                    await View.ShowWarningAsync(Properties.Resources.Synchronization_ErrorUrlNotReachable);
                    View.IsBusy = false;
                    return;
                }

                // The user is asked for a password when Encrypted2Password holds the cleared
                // marker and there is no EncryptedPassword; cancelling stops the sync. The typed
                // password is used for this run as "1" plus its MD5 hash, and is passed to
                // UpdateProfilePassword afterwards.
                string onlySyncPassword = null;
                if (_currentSyncProfile.Encrypted2Password == Hash2CodeCleared && string.IsNullOrEmpty(_currentSyncProfile.EncryptedPassword))
                {
                    var syncPasswordView = GetView<ISyncPasswordView>();
                    syncPasswordView.UserName = _currentSyncProfile.UserName;
                    var result = await View.DisplayPresentationViewAsync(syncPasswordView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default);
                    if (result == ViewResult.OK || result == ViewResult.Yes)
                    {
                        onlySyncPassword = syncPasswordView.Password;
                    }
                    else
                    {
                        View.IsBusy = false;
                        return;
                    }
                }

                // Pending database files and a prepared error log are uploaded before the main
                // sync only when no password was prompted. With no operation, no database and a
                // corrupt one present, the corrupt database is prepared first so it is among the
                // files sent.
                if (onlySyncPassword == null)
                {
                    if (string.IsNullOrEmpty(View.SyncOperation) && !_currentDatabaseExists && _databaseCorruptExists)
                    {
                        _configurationService.DatabaseManager.PrepareCorruptDatabaseForSend(_currentSyncProfile);
                        Log.Error("Sync full after corrupt databases");
                    }

                    var dbList = _configurationService.DatabaseManager.GetDatabaseFilesForSend(_currentSyncProfile);
                    if (dbList != null)
                        foreach (var db in dbList)
                            await SendBackup(syncUrl, db);

                    if (_configurationService.PreparedErrorLogExists())
                        await SendErrorLog(syncUrl, false);
                }

                View.IsBusy = true;
                View.NotifySynchronizationStart(View.SyncOperation);

                var config = GetNexusConfiguration(View.SyncOperation);
                config.SyncUrl = syncUrl;
                if (onlySyncPassword != null)
                    config.Password = "1" + CryptEngine.GetMD5Hash(onlySyncPassword);

                // Disconnects before the transfer. Any leftover apk in the receive folder is
                // deleted, so that finding one afterwards means this sync delivered it.
                _configurationService.DatabaseManager.Disconnect();
                var apkFile = Path.Combine(config.ReceiveFilesFolder, "taltedex.apk");
                if (File.Exists(apkFile))
                    File.Delete(apkFile);
                bool success;

                // The server name "local" skips the network and copies data.db from external
                // storage over the database location. Success requires both storage permission and
                // the source file.
                if (_currentSyncProfile.SyncServerName == "local")
                {
                    success = false;
                    if (await PermissionsService.Current.TryAquirePermissionAsync(Permission.Storage))
                    {
                        var localPath =
                            Path.Combine(Device.Current.ExternalStoragePath, "data.db");
                        if (File.Exists(localPath))
                        {
                            FileHelper.SafeDelete(config.DatabaseLocation);
                            FileHelper.SafeCopy(localPath, config.DatabaseLocation);
                            success = true;
                        }
                    }
                }
                else
                {
                    success = await Task.Run(() => _nexusService.SynchronizeData(config, this, View.SyncOperation));
                    Log.Info("Synchronization ended (success={0})...", success);
                    // After a successful default sync with no apk received, pictures are sent in a
                    // second "SendPictures" pass when the setting is on and photos are pending.
                    // The result of that pass replaces success.
                    if(success && !File.Exists(apkFile) && string.IsNullOrEmpty(View.SyncOperation) &&
                       ApplicationContext.Current.GetSetting<bool>("SendPicturesOnMainDataSync", false) && _operationService.PictureManager.HasPhotosToSend())
                    {
                        var config2 = GetNexusConfiguration("SendPictures");
                        config2.SyncUrl = syncUrl;
                        View.NotifySynchronizationStart("SendPictures");
                        success = await Task.Run(() => _nexusService.SynchronizeData(config2, this, "SendPictures"));
                    }
                }

                // If an apk arrived and there was no database before, the newly received database
                // is deleted; otherwise it is connected. The profile password is updated only if a
                // database still exists after that.
                if (_configurationService.DatabaseManager.DatabaseExists())
                {
                    if (File.Exists(apkFile) && !_currentDatabaseExists)
                        _configurationService.DatabaseManager.DeleteDatabase(_currentSyncProfile);
                    else
                        _configurationService.DatabaseManager.Connect();
                    if (_configurationService.DatabaseManager.DatabaseExists())
                        _configurationService.ConfigurationManager.UpdateProfilePassword(_currentSyncProfile, onlySyncPassword);
                }
                else if (string.IsNullOrEmpty(View.SyncOperation) || View.SyncOperation == "PutInfoForVisit" || View.SyncOperation == "GetInfoForVisit") //sincronizare reusita dar fara download db pleaca exceptie!
                {
                    throw new Exception(Properties.Resources.Synchronization_SyncUnsuccessfull);
                }
                // On success, backups are deleted and post-sync processing runs on a worker
                // thread, except when an apk was received.
                if (success)
                {
                    _configurationService.DatabaseManager.DeleteBackups(_currentSyncProfile);
                    if (!File.Exists(apkFile))
                    {
                        ((INexusNotifier)View).NotifyStatus(Properties.Resources.Synchronization_PrepareLocalDatabase);
                        await Task.Run(() => PerformPostSyncProcessing());
                    }
                    _isSyncPerformed = true;
                }

                View.NotifySynchronizationFinish(success);
                View.IsBusy = false;
                // Installing the received apk is awaited after the busy state is cleared.
                if (File.Exists(apkFile))
                {
                    Log.Info("Install new version {0}", apkFile);
                    await View.VerifyAndInstallApk(apkFile);
                }

                // An automatically started sync closes the screen with OK once it completes
                // without an exception.
                if (View.AutoStartSync)
                    View.Result = ViewResult.OK;
            }
            catch (Exception ex)
            {
                // Any exception, including the unsuccessful-sync one thrown above, is shown as a
                // failed sync and handed to the view, and the busy state is cleared last.
                View.NotifySynchronizationFinish(false);
                await View.HandleExceptionAsync(ex);
                View.IsBusy = false;
            }
        }

        private CompactFramework.Synchronization.NexusConfiguration GetNexusConfiguration(string syncOperation)
        {
            // Only "SendBackup" points at the backup location. ReceiveFilesFolder is the directory
            // of the chosen location, which is where StartSynchronizationAsync looks for the apk.
            var withBackupValue = syncOperation == "SendBackup";
            var dbLocation = _configurationService.DatabaseManager.GetDatabaseLocation(_currentSyncProfile, withBackupValue, true);
            var password = string.Empty;
            // Password priority is Encrypted2Password with prefix "2", then EncryptedPassword with
            // prefix "1", then the MD5 hash of the plain password with prefix "1". For example, an
            // empty Encrypted2Password and EncryptedPassword "abc" give "1abc"; with none set the
            // password stays empty.
            if (!string.IsNullOrEmpty(_currentSyncProfile.Encrypted2Password))
                password = "2" + _currentSyncProfile.Encrypted2Password;
            else if (!string.IsNullOrEmpty(_currentSyncProfile.EncryptedPassword))
                password = "1" + _currentSyncProfile.EncryptedPassword;
            else if (!string.IsNullOrEmpty(_currentSyncProfile.Password))
                password = "1" + CryptEngine.GetMD5Hash(_currentSyncProfile.Password);

            return new CompactFramework.Synchronization.NexusConfiguration
            {
                ApplicationName = "Taltedex",
                ApplicationVersion = _configurationService.ApplicationVersion.ToString(),
                DatabaseLocation = dbLocation,
                IsRequiredSQLConnection = SyncOperations.IsRequiredSQLConnection(syncOperation),
                ReceiveFilesFolder = Path.GetDirectoryName(dbLocation),
                UserName = _currentSyncProfile.UserName,
                Password = password,
                UseCompresion = true
            };
        }

        private async Task<string> GetFirstAvailableUrl(string serverName)
        {
            // Returns null when the profile's server has no entry or no URL list.
            var serverInfo = LocalSettings.Instance.SyncServers.Find(x => x.Name == _currentSyncProfile.SyncServerName);
            if (serverInfo?.Urls == null)
                return null;
            // A single URL is returned as stored, with no check and no suffix change.
            if (serverInfo.Urls.Count == 1)
                return serverInfo.Urls[0];

            for (var idx = 0; idx < serverInfo.Urls.Count; idx++)
            {
                var url = serverInfo.Urls[idx];
                var urlSync = url;
                // The probe URL has "/sync.aspx" (10 characters) removed, and the returned URL
                // always ends with it. An entry X is probed as X and returned as X plus
                // /sync.aspx, while X plus /sync.aspx is probed as X and returned unchanged.
                if (url.EndsWith("/sync.aspx", StringComparison.OrdinalIgnoreCase))
                    url = url.Remove(url.Length - 10);
                else
                    urlSync = url + "/sync.aspx";
                if (await _downloadService.VerifyUrlAsync(url))
                {
                    return urlSync;
                }
                if (await _downloadService.VerifyUrlAsync(url))
                {
                    return urlSync;
                }
            }

            return null;
        }

        /// <summary>
        /// Forwards progress from the nexus service, which may call in while SynchronizeData runs
        /// inside Task.Run.
        /// </summary>
        void INexusNotifier.NotifyProgress(string message, int now, int total)
        {
            View.NotifyProgress(message, now, total);
        }

        void INexusNotifier.NotifyStatus(string info)
        {
            View.NotifyStatus(info);
        }

        void INexusNotifier.NotifyError(string error, Exception exception)
        {
            View.NotifyError(error, exception);
        }

        void INexusNotifier.LogMessage(string message, bool logInErrorFile)
        {
            View.LogMessage(message, logInErrorFile);
        }
    }
}
