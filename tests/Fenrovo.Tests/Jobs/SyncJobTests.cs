/*
 * Drives the synchronization screen against the test server: two syncs, a wrong password, a
 * missing or unreachable server URL, sending the database as a backup, deleting it and importing a
 * configuration link, restoring a damaged database, and a profile on the local server. OpenSync
 * opens the screen, Sync presses btnSync, waits and requires success, and EditProfile rewrites the
 * current profile's password and, when given, its URL. Results are read through DeviceQuery,
 * ServerScalar, the files the server received and LocalSettings. Each test puts the profile and
 * database back and walks to the dashboard, since the app is shared.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Fenrovo.CompactFramework.ComponentModel.IoC;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 3: synchronize — sync profiles, the local database a sync creates, syncing with the
    /// server, the sync password, importing a sync configuration, backup and restore. The
    /// protocol itself is tested in Synchronization/SyncTests.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SyncJobTests
    {
        private readonly AppFixture _app;

        public SyncJobTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void TheFirstSyncCreatedTheDatabaseAndADayOpenedOnTheDeviceReachesTheServer()
        {
            // The first start made the database from the server's rows.
            Assert.True(File.Exists(_app.DatabasePath));
            // IDs above 0 come from the server, rows made on the device having negative ones, so
            // the device must hold at least every server customer.
            long serverCustomers = Convert.ToInt64(_app.ServerScalar("SELECT count(*) FROM [_Customers]"));
            Assert.True(serverCustomers > 0);
            Assert.True(Convert.ToInt64(_app.DeviceQuery("SELECT count(*) FROM [_Customers] WHERE [ID] > 0")[0][0]) >= serverCustomers);
            // An other activity of today made on the device.
            _app.Do("menu home");
            _app.Do("click \"Other activities\"");
            Screens.Settle(_app);
            _app.Do("click " + AppFixture.Text("Activities_CreateOtherActivity"));
            Screens.Settle(_app);
            // The activity type is picked at Office work's position among the types sorted by
            // name, plus one.
            _app.Do("pick detail_item_editor " + (_app.DeviceQuery("SELECT [Name] FROM [_ActivityTypes] ORDER BY [Name]").FindIndex(r => (string)r[0] == "Office work") + 1));
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            // The highest LUID is the local ID of the activity just made, and it still finds the
            // row after the server gives it an ID.
            long activity = Convert.ToInt64(_app.DeviceQuery("SELECT max([LUID]) FROM [_OtherActivities]")[0][0]);
            _app.BackToMain();
            // Everything the server logs during both syncs is collected in a ConcurrentQueue, as
            // lines may arrive from other threads; setting Log to null afterwards stops the
            // collection.
            var log = new ConcurrentQueue<string>();
            _app.Server.Log = log.Enqueue;

            OpenSync();
            Assert.Contains(string.Format(AppFixture.Text("SynchronizationView_ReadyForSync"), AppFixture.User), _app.Screen);
            // The first sync sends today's day and the activity; after OK the app is walked to the
            // dashboard and synced again, which must not send the activity a second time.
            Sync();
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            _app.WalkToDashboard();
            OpenSync();
            Sync();
            _app.Server.Log = null;

            // Today, opened on the device with the odometer reading typed in, and the activity came
            // back under the IDs the server gave them in the first sync, which sent them once.
            object[] today = _app.DeviceQuery("SELECT [ID], [KmBefore] FROM [_EmployeeDays] WHERE date([Date]) = date('now', 'localtime')").Single();
            Assert.True(Convert.ToInt64(today[0]) > 0);
            // The server's row with the same positive ID carries the same odometer reading as the
            // device.
            Assert.Equal(Convert.ToInt64(today[1]), Convert.ToInt64(_app.ServerScalar("SELECT [KmBefore] FROM [_EmployeeDays] WHERE [ID] = @id", ("@id", today[0]))));
            object[] made = _app.DeviceQuery("SELECT [ID], [EmployeeDayID] FROM [_OtherActivities] WHERE [LUID] = " + activity).Single();
            Assert.True(Convert.ToInt64(made[0]) > 0);
            Assert.Equal(today[0], made[1]);
            // Across both syncs exactly one Put of _OtherActivities was logged.
            Assert.Single(log, line => line.Contains("Put _OtherActivities "));

            // Deleted now, it is emptied on the server as well.
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            _app.WalkToDashboard();
            _app.Do("menu home");
            _app.Do("click \"Other activities\"");
            Screens.Settle(_app);
            _app.Do("click Delete#0");
            _app.Do("click Button1");
            Screens.Settle(_app);
            _app.BackToMain();
            OpenSync();
            Sync();
            // The deleted activity reaches the server with equal start and end; the SQL comparison
            // yields 1 when they match.
            Assert.Equal(1L, Convert.ToInt64(_app.ServerScalar("SELECT [StartTime] = [EndTime] FROM [_OtherActivities] WHERE [ID] = @id", ("@id", made[0]))));
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            _app.WalkToDashboard();
        }

        [Fact]
        public void AWrongSyncPasswordIsRefusedByTheServer()
        {
            OpenSync();
            // Appending x makes the stored password wrong, so the sync shows the server's invalid
            // credentials error.
            EditProfilePassword(_app.LoginPassword + "x");
            _app.Do("click btnSync");
            _app.Do("wait 60");
            string screen = _app.Screen;
            Assert.Contains(AppFixture.Text("SynchronizationView_SyncError"), screen);
            Assert.Contains(AppFixture.Text("SyncError_InvalidUsernameOrPassword"), screen);
            _app.Do("click Button1");

            // The right password is put back and proven by a successful sync, so later tests find
            // a working profile.
            EditProfilePassword(_app.LoginPassword);
            Sync();
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            _app.WalkToDashboard();
        }

        [Fact]
        public void AProfileNeedsItsServerUrlAndAnUnreachableServerFailsTheSync()
        {
            OpenSync();
            // An empty URL clears the field, and saving is refused with the mandatory URL message.
            EditProfile(_app.LoginPassword, string.Empty);
            Assert.Contains(AppFixture.Text("Synchronization_MandatoryServerUrl"), _app.Screen);
            _app.Do("click Button1");
            _app.Do("back");

            // Nothing listens on port 1.
            EditProfile(_app.LoginPassword, "http://127.0.0.1:1/sync.aspx");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            _app.Do("click btnSync");
            _app.Do("wait 60");
            Assert.Contains(AppFixture.Text("SynchronizationView_SyncError"), _app.Screen);
            // A failed sync leaves the existing database in place.
            Assert.True(File.Exists(_app.DatabasePath));

            // Restoring the test server's URL and syncing once more leaves the profile as it was.
            EditProfile(_app.LoginPassword, _app.Server.Url);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Sync();
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            _app.WalkToDashboard();
        }

        [Fact]
        public void TheDatabaseGoesToTheServerAsABackup()
        {
            OpenSync();
            _app.Do("menu " + AppFixture.Text("NavigationAction_SendDatabase"));
            _app.Do("wait 60");
            Assert.Contains(AppFixture.Text("SynchronizationView_SyncSuccess"), _app.Screen);
            // The newest Data_bak_ file the server received, by write time, in any folder.
            string backup = Directory.GetFiles(_app.Server.Store.ReceivedFolder, "Data_bak_*.db", SearchOption.AllDirectories).OrderBy(File.GetLastWriteTimeUtc).Last();
            // The backup must hold as many customers as the device database.
            Assert.Equal(_app.DeviceQuery("SELECT count(*) FROM [_Customers]")[0][0], Scalar(backup, "SELECT count(*) FROM [_Customers]"));
            // What was sent is not kept on the device.
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(_app.DatabasePath), "Data_bak_*.db"));
        }

        [Fact]
        public void ProfilesCannotBeAddedNorAConfigurationImportedWhileADatabaseExists()
        {
            // The current profile is remembered to show that the refused import did not switch it.
            string profile = LocalSettings.Instance.CurrentSyncProfile;
            OpenSync();
            _app.Do("menu " + AppFixture.Text("NavigationAction_EditSyncProfile"));
            Assert.Equal("SyncProfilesActivity", _app.Activity);
            _app.Do("menu AddProfile");
            Assert.Contains(AppFixture.Text("SynchronizationConfig_ErrorNewProfile"), _app.Screen);
            _app.Do("click Button1");
            _app.Do("menu DeleteProfile");
            Assert.Contains(AppFixture.Text("SynchronizationConfig_ErrorDeleteProfile"), _app.Screen);
            _app.Do("click Button1");
            _app.Do("back");

            // The configuration link names the server 'other' at the test server's port; with a
            // database present it is refused and no server 'other' is added.
            _app.Do($"view hermesapp://config/127.0.0.1:{new Uri(_app.Server.Url).Port}/sync.aspx?server=other&user={AppFixture.User}");
            Assert.Contains(AppFixture.Text("SynchronizationConfig_ErrorExistsDatabase"), _app.Screen);
            _app.Do("click Button1");
            Assert.Equal(profile, LocalSettings.Instance.CurrentSyncProfile);
            Assert.DoesNotContain(LocalSettings.Instance.SyncServers, s => s.Name == "other");
        }

        [Fact]
        public void AfterDeletingTheDatabaseAnImportedConfigurationAndTheSyncPasswordCreateItAgain()
        {
            string before = _app.DatabasePath;
            OpenSync();
            _app.Do("menu " + AppFixture.Text("NavigationAction_DeleteDatabase"));
            Assert.Contains(AppFixture.Text("Synchronization_ConfirmDeleteDatabase"), _app.Screen);
            _app.Do("click Button1");
            // Deleting removes the file, and the screen reports that there is no database.
            Assert.False(File.Exists(before));
            Assert.Contains(AppFixture.Text("SynchronizationView_NoDatabase"), _app.Screen);

            // A link with the server's address, as an administrator sends it, names the profile's server.
            string url = _app.Server.Url;
            _app.Do($"view hermesapp://config/127.0.0.1:{new Uri(url).Port}/sync.aspx?server=imported&user={AppFixture.User}");
            Assert.Contains(AppFixture.Text("SynchronizationConfig_ComfirmUpdateSettings"), _app.Screen);
            _app.Do("click Button1");
            Assert.Contains(AppFixture.Text("SynchronizationConfig_UpdatedSettings"), _app.Screen);
            _app.Do("click Button1");
            // The import makes a profile named 'imported_' plus the user, on a server 'imported'
            // whose URL must equal the test server's.
            Assert.Equal("imported_" + AppFixture.User, LocalSettings.Instance.CurrentSyncProfile);
            Assert.Equal(url, LocalSettings.Instance.SyncServers.Single(s => s.Name == "imported").Url);

            // The deleted database took the saved sync password with it: the sync asks for it.
            Assert.Equal("SynchronizationActivity", _app.Activity);
            // The saved password went with the database, so btnSync asks for it, with the user
            // already filled in.
            _app.Do("click btnSync");
            Assert.Equal("SyncPasswordActivity", _app.Activity);
            Assert.Contains("[txtUser] AppCompatEditText \"" + AppFixture.User + "\"", _app.Screen);
            _app.Do("type txtPassword " + AppFixture.Password);
            _app.Do("click positiveButton");
            _app.Do("wait 60");
            Assert.Contains(AppFixture.Text("SynchronizationView_SyncSuccess"), _app.Screen);
            Assert.True(File.Exists(_app.DatabasePath));
            // The new profile keeps its database in its own folder, so the path differs from the
            // deleted one.
            Assert.NotEqual(before, _app.DatabasePath);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            _app.WalkToDashboard();
        }

        [Fact]
        public void ADamagedDatabaseIsRestoredFromTheLastBackupAndBothGoToTheServer()
        {
            // The backup the app makes when a visit ends, then the damage the app finds and marks.
            var databaseManager = DependencyProvider.GetDependency<IDatabaseManager>();
            // The day count is read after the backup, so it is what the restore must bring back.
            databaseManager.CreateBackup();
            string backupDay = _app.DeviceQuery("SELECT count(*) FROM [_EmployeeDays]")[0][0].ToString();
            // Marking the database damaged removes it from its path, as the next assertion checks.
            databaseManager.MarkDatabaseAsCorrupt();
            Assert.False(File.Exists(_app.DatabasePath));

            OpenSync();
            string screen = _app.Screen;
            // Only the first line of the multi-line message is matched, and further down only the
            // text before the first format placeholder.
            Assert.Contains(AppFixture.Text("Synchronization_CorruptedDB").Split('\n')[0], screen);
            Assert.Contains(AppFixture.Text("SynchronizationView_ReadyForRestore"), screen);
            _app.Do("click Button1");
            _app.Do("click btnRestore");
            _app.Do("wait 60");
            screen = _app.Screen;
            Assert.Contains(AppFixture.Text("Synchronization_RestoreSuccess").Split('{')[0], screen);
            _app.Do("click Button1");
            Assert.True(File.Exists(_app.DatabasePath));
            Assert.Equal(backupDay, _app.DeviceQuery("SELECT count(*) FROM [_EmployeeDays]")[0][0].ToString());
            // The damaged database and the backup were sent to the server before the restore.
            string[] received = Directory.GetFiles(_app.Server.Store.ReceivedFolder, "*.db", SearchOption.AllDirectories).Select(Path.GetFileName).ToArray();
            Assert.Contains(received, f => f.Contains("_bak_"));
            Assert.Contains(received, f => f.Contains("_bad_"));
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            _app.WalkToDashboard();
        }

        [Fact]
        public void TheLocalProfileWithoutItsFileOnTheCardKeepsTheDatabase()
        {
            // The local profile (server "local") takes its database from data.db on the memory
            // card; set up beside this one with a copy of its database, and no such file on the card.
            SyncProfileInfo standin = LocalSettings.Instance.GetCurrentSyncProfile();
            SyncProfileInfo local = standin.DeepClone();
            local.SyncServerName = "local";
            string database = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(_app.DatabasePath)), local.Name, "Data.db");
            Directory.CreateDirectory(Path.GetDirectoryName(database));
            File.Copy(_app.DatabasePath, database, true);
            LocalSettings.Instance.SyncServers.Add(new SyncServerInfo("local") { Url = _app.Server.Url });
            LocalSettings.Instance.SyncProfiles.Add(local);
            LocalSettings.Instance.CurrentSyncProfile = local.Name;
            try
            {
                OpenSync();
                // With no data.db on the card the sync fails, but the copied database must remain.
                _app.Do("click btnSync");
                _app.Do("wait 60");
                Assert.Contains(AppFixture.Text("SynchronizationView_SyncError"), _app.Screen);
                Assert.True(File.Exists(database));
            }
            finally
            {
                // This runs even when an assertion fails: it removes the local profile and server,
                // makes the previous profile current, saves the settings and restarts the app, so
                // later tests start from the previous profile.
                LocalSettings.Instance.SyncProfiles.RemoveAll(p => p.SyncServerName == "local");
                LocalSettings.Instance.SyncServers.RemoveAll(s => s.Name == "local");
                LocalSettings.Instance.CurrentSyncProfile = standin.Name;
                LocalSettings.SaveJson();
                _app.Restart();
                _app.WalkToDashboard();
            }
        }

        /// <summary>
        /// Opens the given database file read-only without pooling, so the file is released once
        /// the connection is disposed, and returns the first column of the first row, or null when
        /// there is none.
        /// </summary>
        private static object Scalar(string database, string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + database + ";Mode=ReadOnly;Pooling=False"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return command.ExecuteScalar();
                }
            }
        }

        private void OpenSync()
        {
            _app.Do("menu " + AppFixture.Text("NavigationAction_Synchronize"));
            Assert.Equal("SynchronizationActivity", _app.Activity);
        }

        private void Sync()
        {
            // btnSync starts the sync and wait 60 gives it time; success must show before the
            // caller goes on.
            _app.Do("click btnSync");
            _app.Do("wait 60");
            Assert.Contains(AppFixture.Text("SynchronizationView_SyncSuccess"), _app.Screen);
        }

        /// <summary>
        /// Sets only the password, leaving the URL as it is, then confirms with OK and requires the
        /// sync screen again.
        /// </summary>
        private void EditProfilePassword(string password)
        {
            EditProfile(password, null);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Assert.Equal("SynchronizationActivity", _app.Activity);
        }

        /// <summary>Edits the current profile (the editor asks for its password again) and saves it.</summary>
        private void EditProfile(string password, string url)
        {
            _app.Do("menu " + AppFixture.Text("NavigationAction_EditSyncProfile"));
            _app.Do("menu EditProfile");
            _app.Do($"type \"{AppFixture.Text("SyncProfilesView_Password")}\" {password}");
            // A null URL leaves the field untouched, while an empty one is typed in and so clears
            // it.
            if (url != null)
                _app.Do($"type \"{AppFixture.Text("SyncProfilesView_ServerUrl")}\" {url}");
            _app.Do("click positiveButton");
        }
    }
}
