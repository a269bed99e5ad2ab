using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Host;
using Android.Hosting;
using Fenrovo.Taltedex.Business.Common;
using Microsoft.Data.Sqlite;
using SyncServer;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// The app as a person has it after the first start, shared by the job tests.
    /// <para>
    /// The fixture starts the sync server stand-in in-process on a free 127.0.0.1 port over the
    /// real sample data (stubs/SyncServer/data) with its store in a temp folder, then the Android
    /// host stand-in (AppHost) on the app (001's build output, which the test project copies here
    /// with its merged Resources) with an empty temp device. It then walks the first start as a
    /// person does, by the screens: the sync screen asks for a profile, the profile editor takes
    /// agent1 / demo123 and the server's URL, the first sync creates the database, the day dialogs
    /// (close the days left open, log in, open today) lead to the main dashboard.
    /// </para>
    /// <para>
    /// Use: mark the test class <c>[Collection(AppCollection.Name)]</c>, take an AppFixture in its
    /// constructor and call <see cref="BackToMain"/> there, drive <see cref="Do"/> (the host's
    /// typed commands: "click ID|TEXT", "type ID TEXT", "menu ITEM", "back", "view URI" …; it
    /// fails on a crash or an input error) or <see cref="Host"/>, read <see cref="Screen"/> and
    /// <see cref="Activity"/>, captions through <see cref="Text"/>, data through
    /// <see cref="DeviceQuery"/> and <see cref="ServerScalar"/>. <see cref="Restart"/> launches the
    /// app again on the same device and <see cref="WalkToDashboard"/> answers the start's screens
    /// (login with <see cref="LoginPassword"/>). Leave the app logged in, with a database, on the
    /// main dashboard. The app, its settings and the device are process-wide, so there is one
    /// fixture per test run and its tests run one after another.
    /// </para>
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public const string User = "agent1";
        public const string Password = "demo123";
        public const string ServerName = "standin";

        private AppHost _host;

        public AppFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "fenrovo-jobs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Server = new HiveSyncServer(Path.Combine(RepositoryRoot(), "stubs", "SyncServer", "data"), Path.Combine(Folder, "server", "store.db"), false);
            Server.Start(0);
            // The app's process starts with no settings nor context in memory; the synced-database
            // fixtures of other test classes may have left theirs (a profile of their own server,
            // which the first start would sync with).
            ForgetStatic(typeof(LocalSettings), "_instance");
            ForgetStatic(typeof(ApplicationContext), "_currentContext");
            _host = AppHost.Start(Path.Combine(AppContext.BaseDirectory, "Fenrovo.Taltedex.dll"), Path.Combine(Folder, "device"));
            WalkToDashboard();
        }

        /// <summary>The agent's password for the app's login, as the tests leave it.</summary>
        public string LoginPassword { get; set; } = Password;

        public HiveSyncServer Server { get; }

        /// <summary>The temp folder of the server's store and the device.</summary>
        public string Folder { get; }

        /// <summary>The host, with the calling thread as the app's UI thread.</summary>
        public AppHost Host
        {
            get
            {
                // A test may run on another thread than the fixture, or under the runner's own
                // synchronization context: awaits in the app must come back through the app's queue.
                if (!Device.Queue.IsCurrentThread)
                    Device.Queue.Attach();
                else if (!(SynchronizationContext.Current is MainSynchronizationContext))
                    SynchronizationContext.SetSynchronizationContext(new MainSynchronizationContext(Device.Queue));
                return _host;
            }
        }

        /// <summary>The current sync profile's local database, where 005 keeps it.</summary>
        public string DatabasePath => Path.Combine(Device.Folder("files"), ".local", "share", "Profiles", LocalSettings.Instance.CurrentSyncProfile, "Data.db");

        public string Activity => ActivityManager.Top?.GetType().Name;

        public string Screen => Host.Screen();

        /// <summary>Runs one typed command, as a person types it into the host.</summary>
        public string Do(string command)
        {
            string answer = Host.Execute(command);
            Assert.DoesNotContain("CRASH", answer);
            Assert.False(answer.StartsWith("error:", StringComparison.Ordinal), command + " -> " + answer);
            return answer;
        }

        /// <summary>The app's text of a string resource (the captions a person reads).</summary>
        public static string Text(string name)
        {
            var resources = Android.App.Application.Context.Resources;
            return resources.GetString(resources.GetIdentifier(name, "string", Android.App.Application.Context.PackageName));
        }

        /// <summary>Backs out to the main dashboard.</summary>
        public void BackToMain()
        {
            for (int i = 0; i < 10 && Activity != "MainActivity"; i++)
            {
                if (Screen.Contains("dialog: "))
                    Do("click Button1");
                else
                    Do("back");
            }
            Assert.Equal("MainActivity", Activity);
        }

        /// <summary>Syncs from the dashboard's menu, as a person does, and closes its success message.</summary>
        public void Sync()
        {
            BackToMain();
            Do("menu " + Text("NavigationAction_Synchronize"));
            Do("click btnSync");
            Do("wait 120");
            Assert.Contains(Text("SynchronizationView_SyncSuccess"), Screen);
            Do("menu " + Text("CommonTexts_OK"));
        }

        /// <summary>
        /// Closes the app and launches it again on the same device, as a person does; the app
        /// shows its first screen (the login, once there is a database).
        /// </summary>
        public void Restart()
        {
            _host.Quit();
            _host = AppHost.Start(Path.Combine(AppContext.BaseDirectory, "Fenrovo.Taltedex.dll"), Path.Combine(Folder, "device"));
        }

        /// <summary>Runs SQL on the server's store.</summary>
        public object ServerScalar(string sql, params (string Name, object Value)[] parameters)
        {
            using (SqliteCommand command = Server.Store.Connection.CreateCommand())
            {
                command.CommandText = sql;
                foreach (var p in parameters)
                    command.Parameters.AddWithValue(p.Name, p.Value);
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// A synced setting (_CustomData), changed on the device's database; the app keeps a
        /// setting once read, so its kept value is changed as well (as a new start would read it).
        /// </summary>
        public void UseCustomSetting(string property, string value)
        {
            using (var connection = new SqliteConnection("Data Source=" + DatabasePath + ";Pooling=False"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "UPDATE [_CustomData] SET [Value] = @value WHERE [Property] = @property";
                    command.Parameters.AddWithValue("@property", property);
                    command.Parameters.AddWithValue("@value", value);
                    Assert.Equal(1, command.ExecuteNonQuery());
                }
            }
            typeof(ApplicationContext).GetMethod("UpdateCachedSetting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(ApplicationContext.Current, new object[] { property, value });
        }

        /// <summary>Reads the device's database.</summary>
        public List<object[]> DeviceQuery(string sql)
        {
            var rows = new List<object[]>();
            using (var connection = new SqliteConnection("Data Source=" + DatabasePath + ";Mode=ReadOnly;Pooling=False"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                    }
                }
            }
            return rows;
        }

        /// <summary>Writes the device's database, to set the state a test starts from.</summary>
        public void DeviceExecute(string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + DatabasePath + ";Pooling=False"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Answers what the app shows on a start, screen by screen, until the dashboard: the sync
        /// profile and the first sync on an empty device, the days left open, the login, today's
        /// opening.
        /// </summary>
        public void WalkToDashboard()
        {
            for (int step = 0; step < 30; step++)
            {
                string screen = Screen;
                if (screen.Contains("dialog: "))
                {
                    // The one question of the start: days left open since the last working day;
                    // "No" goes on to close them.
                    Assert.Contains(Prefix(Text(screen.Contains(Prefix(Text("OpenCloseDays_UnclosedDayMessage"))) ? "OpenCloseDays_UnclosedDayMessage" : "OpenCloseDays_UnclosedDaysMessage")), screen);
                    Do("click Button2");
                    continue;
                }
                switch (Activity)
                {
                    case "SynchronizationActivity":
                        if (screen.Contains(Text("SynchronizationView_NoProfile")))
                        {
                            Do("click imgStatus");
                        }
                        else if (screen.Contains(Text("SynchronizationView_SyncSuccess")))
                        {
                            Do("menu " + Text("CommonTexts_OK"));
                        }
                        else
                        {
                            Assert.Contains(Text("SynchronizationView_NoDatabase"), screen);
                            Do("click btnSync");
                            Do("wait 120");
                        }
                        break;
                    case "SyncProfilesActivity":
                        Do($"type \"{Text("SyncProfilesView_User")}\" {User}");
                        Do($"type \"{Text("SyncProfilesView_Password")}\" {Password}");
                        Do($"type \"{Text("SyncProfilesView_ServerName")}\" {ServerName}");
                        Do($"type \"{Text("SyncProfilesView_ServerUrl")}\" {Server.Url}");
                        Do("click positiveButton");
                        Do("menu " + Text("CommonTexts_OK"));
                        break;
                    case "CloseDaysActivity":
                        if (screen.Contains(Text("OpenCloseDays_ChooseDayType")) || !screen.Contains("Holiday"))
                        {
                            Do("menu " + Text("OpenCloseDays_CloseAllAction"));
                        }
                        else
                        {
                            Do("menu " + Text("CommonTexts_OK"));
                        }
                        break;
                    case "OpenCloseDayActivity":
                        if (screen.Contains(Text("OpenCloseDays_CloseAllAction")))
                        {
                            // The days left open were not worked: a holiday, picked among the day type's choices.
                            Do("pick detail_item_editor " + Regex.Match(screen, @"(\d+):Holiday\b").Groups[1].Value);
                        }
                        else if (screen.Contains(Text("OpenCloseDays_KmBefore")))
                        {
                            Do($"type {Text("OpenCloseDays_KmBefore")} 12200");
                        }
                        Do("menu " + Text("CommonTexts_OK"));
                        break;
                    case "LoginActivity":
                        Do("type login_txtPassword " + LoginPassword);
                        Do("click login_btnLogin");
                        break;
                    case "MainActivity":
                        if (screen.Contains("dashboard_item_text"))
                            return;
                        Do("wait 5");
                        break;
                    default:
                        Assert.Fail("the start stopped on an unexpected screen:\n" + screen);
                        break;
                }
            }
            Assert.Fail("the start did not reach the dashboard:\n" + Screen);
        }

        private static void ForgetStatic(Type type, string field)
        {
            System.Reflection.FieldInfo info = type.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            Assert.NotNull(info);
            info.SetValue(null, null);
        }

        /// <summary>A format text up to its first placeholder.</summary>
        private static string Prefix(string format)
        {
            int brace = format.IndexOf('{');
            return brace < 0 ? format : format.Substring(0, brace);
        }

        public void Dispose()
        {
            _host.Quit();
            Server.Dispose();
            SqliteConnection.ClearAllPools();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        internal static string RepositoryRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "stubs", "SyncServer", "data")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return dir.FullName;
        }
    }

    [CollectionDefinition(Name)]
    public sealed class AppCollection : ICollectionFixture<AppFixture>
    {
        public const string Name = "The app after its first start";
    }
}
