/*
 * Runs the device sync client end to end against a sync server started in-process, and checks the
 * binary protocol pieces both sides share. Each test writes its server data as SQL scripts into a
 * folder under a per-instance temp directory. It then starts a server on that folder with its own
 * store file and points a NexusConfiguration at the server's Url, with a device database under the
 * same directory. Sync drives the client and fails the test with the errors the notifier
 * collected. Query and Execute open the device file without pooling, while Scalar runs statements
 * on the server store's own connection, and Dispose stops every started server before deleting the
 * directory. The codec tests round-trip messages through BinaryCodec in memory and feed it
 * truncated or hand-built bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenrovo.CompactFramework.Security;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Core.Security;
using Fenrovo.CompactFramework.Synchronization.Protocol;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs.Binary;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;
using Microsoft.Data.Sqlite;
using SyncServer;
using Xunit;

namespace Fenrovo.Tests.Synchronization
{
    /// <summary>
    /// Part 003's sync client (NexusService over HTTPTransport) against the sync server stand-in
    /// (stubs/SyncServer) started in-process on 127.0.0.1, and the rules of the protocol they share.
    /// </summary>
    public class SyncTests : IDisposable
    {
        /// <summary>
        /// User and Secret match the row every test script inserts into SyncServer_Users; the
        /// client never sends Secret itself, only "1" followed by its MD5 hash (see Config and
        /// Header).
        /// </summary>
        private const string User = "agent";
        private const string Secret = "secret";

        /// <summary>
        /// Smallest data set for most tests: one user row, a _Customers table whose columns cover
        /// int, text, decimal, bit, datetime, blob, float, tinyint and smallint, and a _Visits
        /// table keyed on two columns. Row 2 carries a non-ASCII name, a balance of -0.000001 and
        /// nulls from Created through Rank; row 3 holds the last second of 1999.
        /// </summary>
        private const string SmallData = @"
CREATE TABLE SyncServer_Users (UserName TEXT PRIMARY KEY, Password TEXT NOT NULL);
INSERT INTO SyncServer_Users VALUES ('agent', 'secret');
CREATE TABLE [_Customers] ([ID] int NOT NULL, [Name] nvarchar(50) NOT NULL, [Balance] decimal(19,6), [Active] bit,
    [Created] datetime, [Photo] blob, [Score] float, [Kind] tinyint, [Rank] smallint, PRIMARY KEY ([ID]));
INSERT INTO [_Customers] VALUES (1, 'Alpha Srl', 12.5, 1, '2024-01-02 03:04:05', x'0102FF', 1.25, 3, -7);
INSERT INTO [_Customers] VALUES (2, 'Bêta & Co', -0.000001, 0, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [_Customers] VALUES (3, 'Gamma', 0, 1, '1999-12-31 23:59:59', NULL, NULL, NULL, NULL);
CREATE TABLE [_Visits] ([CustomerID] int NOT NULL, [Date] datetime NOT NULL, [Note] nvarchar(500), PRIMARY KEY ([CustomerID], [Date]));
INSERT INTO [_Visits] VALUES (1, '2024-05-06 08:00:00', 'first');
";

        /// <summary>
        /// Per-instance temp root holding the server data folders, store files and the device
        /// folder; deleted in Dispose.
        /// </summary>
        private readonly string _dir;
        /// <summary>
        /// Every server this instance started, so Dispose can stop them even when a test fails
        /// midway.
        /// </summary>
        private readonly List<HiveSyncServer> _servers = new List<HiveSyncServer>();

        /// <summary>
        /// Sets the process-wide resources folder only when it is unset, so whichever test runs
        /// first fixes it for all later ones.
        /// </summary>
        public SyncTests()
        {
            // The client's texts are the app's string resources, read by the Android stand-in.
            if (Android.Hosting.Device.ResourcesFolder == null)
                Android.Hosting.Device.ResourcesFolder = Path.Combine(RepositoryRoot(), "001_FenrovoTaltedex", "Resources");
            // A fresh GUID per instance keeps each test's files apart, since xUnit creates a new
            // class instance for every test.
            _dir = Path.Combine(Path.GetTempPath(), "fenrovo-sync-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
        }

        /// <summary>
        /// Runs after each test; servers are disposed first so they let go of their store files
        /// before the folder is removed.
        /// </summary>
        public void Dispose()
        {
            foreach (HiveSyncServer server in _servers)
                server.Dispose();
            // Clears the pooled Microsoft.Data.Sqlite connections in this process, so no pooled
            // handle keeps a database file open when the folder is deleted.
            SqliteConnection.ClearAllPools();
            try
            {
                // Recursive delete; an IOException from a file still in use is ignored, so cleanup
                // cannot fail an otherwise passing test.
                Directory.Delete(_dir, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Notifier that discards progress, status and log calls and keeps only errors, which Sync
        /// uses as the failure message.
        /// </summary>
        private class Notifier : INexusNotifier
        {
            public readonly List<string> Errors = new List<string>();

            public void NotifyProgress(string message, int now, int total)
            {
            }

            public void NotifyStatus(string info)
            {
            }

            public void NotifyError(string error, Exception exception)
            {
                // Appends the exception's ToString so the assertion text shows its stack trace; a
                // null exception adds only a trailing space.
                Errors.Add(error + " " + exception);
            }

            public void LogMessage(string message, bool logInErrorFile)
            {
            }
        }

        /// <summary>
        /// Creates a named folder under the temp root with the given SQL in 01_data.sql and returns
        /// it, for StartServer to use as the server's data source.
        /// </summary>
        private string DataFolder(string name, string sql)
        {
            string folder = Path.Combine(_dir, name);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "01_data.sql"), sql);
            return folder;
        }

        /// <summary>
        /// Starts a server on a data folder with its store file under the temp root; the default
        /// name suits one-server tests, and a distinct storeName gives a second server its own
        /// store.
        /// </summary>
        private HiveSyncServer StartServer(string dataFolder, string storeName = "store.db")
        {
            HiveSyncServer server = new HiveSyncServer(dataFolder, Path.Combine(_dir, storeName), false);
            // Registered before Start, so the server is still disposed if Start throws.
            _servers.Add(server);
            server.Start(0);
            return server;
        }

        /// <summary>
        /// Builds client settings for a server: its Url, the test user with the password sent as
        /// "1" plus its MD5 hash, and a device database and receive folder under the temp root.
        /// Passing another password yields a hash the server refuses.
        /// </summary>
        private NexusConfiguration Config(HiveSyncServer server, string password = Secret)
        {
            return new NexusConfiguration
            {
                SyncUrl = server.Url,
                UserName = User,
                Password = "1" + CryptEngine.GetMD5Hash(password),
                DatabaseLocation = Path.Combine(_dir, "device", "data.db"),
                ReceiveFilesFolder = Path.Combine(_dir, "device"),
                IsRequiredSQLConnection = true,
                UseCompresion = true,
                ApplicationName = "Taltedex",
                ApplicationVersion = "1.0"
            };
        }

        private static void Sync(NexusConfiguration config, string operation = null)
        {
            // The receive folder is the parent of the device database, so it must exist before the
            // client writes data.db into it.
            Directory.CreateDirectory(config.ReceiveFilesFolder);
            Notifier notifier = new Notifier();
            bool ok = new NexusService().SynchronizeData(config, notifier, operation);
            // A false result fails the test and lists every error the client reported, one per
            // line.
            Assert.True(ok, string.Join(Environment.NewLine, notifier.Errors));
        }

        /// <summary>
        /// Reads every row of a device-database query as object arrays of provider types: integers
        /// come back as long, reals as double, text as string, blobs as byte[] and NULL as DBNull,
        /// which is why tests compare with 1L and the like.
        /// </summary>
        private static List<object[]> Query(string database, string sql)
        {
            List<object[]> rows = new List<object[]>();
            // Pooling=False closes the file handle on dispose, so the client can reopen the file
            // and Dispose can delete it.
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + database + ";Pooling=False"))
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    using (SqliteDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            object[] row = new object[rdr.FieldCount];
                            rdr.GetValues(row);
                            rows.Add(row);
                        }
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Runs one statement on the device database to imitate writes made by the app, including
        /// setting _DIRTY by hand.
        /// </summary>
        private static void Execute(string database, string sql)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + database + ";Pooling=False"))
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Runs any statement on the server store's open connection and returns the first column of
        /// the first row; tests also use it for UPDATE, DELETE and INSERT and ignore the result.
        /// </summary>
        private static object Scalar(HiveSyncServer server, string sql)
        {
            using (SqliteCommand cmd = server.Store.Connection.CreateCommand())
            {
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void FirstSyncFillsANewDatabaseAndTheNextSendsBackWhatTheDeviceWrote()
        {
            HiveSyncServer server = StartServer(DataFolder("data", SmallData));
            NexusConfiguration config = Config(server);

            // The device database does not exist yet, so this sync creates it and fills it with
            // the server's three customers and one visit.
            Sync(config);

            string db = config.DatabaseLocation;
            List<object[]> customers = Query(db, "SELECT ID, Name, Balance, Active, Created, Photo, Score, Kind, Rank, _DIRTY FROM _Customers ORDER BY ID");
            Assert.Equal(3, customers.Count);
            // Row 1 column by column: bit 1 reads as 1L, blob x'0102FF' as bytes 1, 2, 255,
            // tinyint 3 and smallint -7 as longs, and _DIRTY is 0 for rows from the server;
            // NormalizeDates lets Created match whichever date form was stored.
            Assert.Equal(new object[] { 1L, "Alpha Srl", 12.5, 1L, "2024-01-02 03:04:05", new byte[] { 1, 2, 255 }, 1.25, 3L, -7L, 0L }, NormalizeDates(customers[0]));
            Assert.Equal("Bêta & Co", customers[1][1]);
            // Compared as a double to 9 decimal places, so the balance must arrive as -0.000001
            // and not be rounded to zero.
            Assert.Equal(-0.000001, Convert.ToDouble(customers[1][2]), 9);
            // Skip(4).Take(5) picks Created, Photo, Score, Kind and Rank, all null in row 2.
            Assert.All(customers[1].Skip(4).Take(5), v => Assert.Equal(DBNull.Value, v));
            Assert.Equal("1999-12-31 23:59:59", NormalizeDates(customers[2])[4]);
            // The key of two columns gives the device's table a GUID column for the server's row id.
            Assert.Single(Query(db, "SELECT GUID FROM _Visits WHERE CustomerID = 1 AND Note = 'first' AND GUID IS NOT NULL"));

            // Device writes set _DIRTY = 1 themselves, which marks the rows the next sync sends: a
            // new row with ID 4 and a renamed row 1.
            Execute(db, "INSERT INTO _Customers (_DIRTY, ID, Name, Balance, Active) VALUES (1, 4, 'Delta from device', 3.75, 1)");
            Execute(db, "UPDATE _Customers SET Name = 'Alpha renamed', _DIRTY = 1 WHERE ID = 1");
            // Made on the device: a negative ID, and a visit that links to it.
            Execute(db, "INSERT INTO _Customers (_DIRTY, ID, Name) VALUES (1, -1, 'Epsilon made here')");
            Execute(db, "INSERT INTO _Visits (_DIRTY, CustomerID, Date, Note) VALUES (1, -1, '2024-05-07 09:00:00', 'new')");

            // Sends the four dirty rows and takes the server's answer within the same run.
            Sync(config);

            Assert.Equal("Delta from device", Scalar(server, "SELECT Name FROM _Customers WHERE ID = 4"));
            Assert.Equal(3.75, Convert.ToDouble(Scalar(server, "SELECT Balance FROM _Customers WHERE ID = 4")));
            Assert.Equal("Alpha renamed", Scalar(server, "SELECT Name FROM _Customers WHERE ID = 1"));
            // Five rows on the server: the original three, ID 4, and the device-made row under a
            // server ID instead of -1.
            Assert.Equal(5L, Scalar(server, "SELECT count(*) FROM _Customers"));
            // Sent rows are no longer dirty, and nothing came back twice.
            Assert.Empty(Query(db, "SELECT ID FROM _Customers WHERE _DIRTY = 1"));
            // Still five on the device, so the row stored under -1 was replaced by its server copy
            // rather than kept beside it.
            Assert.Equal(5L, Query(db, "SELECT count(*) FROM _Customers")[0][0]);
            // The made row came back in the same sync under the server's ID, and its visit with it.
            Assert.Equal(5L, Query(db, "SELECT ID FROM _Customers WHERE Name = 'Epsilon made here'")[0][0]);
            // The visit that pointed to -1 now points to 5 on the server, and below on the device,
            // where it is also clean.
            Assert.Equal(5L, Scalar(server, "SELECT CustomerID FROM _Visits WHERE Note = 'new'"));
            Assert.Equal(new object[] { 5L, 0L }, Query(db, "SELECT CustomerID, _DIRTY FROM _Visits WHERE Note = 'new'")[0]);
        }

        /// <summary>
        /// Brings dates to "yyyy-MM-dd HH:mm:ss": a DateTime is formatted, a 19-character string
        /// with 'T' at index 10 such as "2024-01-02T03:04:05" becomes "2024-01-02 03:04:05", and
        /// every other value passes unchanged.
        /// </summary>
        private static object[] NormalizeDates(object[] row)
        {
            return row.Select(v => v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss") : v is string && ((string)v).Length == 19 && ((string)v)[10] == 'T' ? ((string)v).Replace('T', ' ') : v).ToArray();
        }

        [Fact]
        public void TheServedDataFillsEveryTableOfTheDevice()
        {
            string source = FindServedData();
            string folder = Path.Combine(_dir, "served");
            Directory.CreateDirectory(folder);
            // Only the *.sql scripts are copied into a new folder, so the repository's own folder
            // is never written to.
            foreach (string file in Directory.GetFiles(source, "*.sql"))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            // IF NOT EXISTS and OR REPLACE let this script succeed whether or not the copied
            // scripts already created the users table or this user.
            File.WriteAllText(Path.Combine(folder, "zz_test_user.sql"),
                "CREATE TABLE IF NOT EXISTS SyncServer_Users (UserName TEXT PRIMARY KEY, Password TEXT NOT NULL);" +
                "INSERT OR REPLACE INTO SyncServer_Users VALUES ('agent', 'secret');");
            HiveSyncServer server = StartServer(folder);
            NexusConfiguration config = Config(server);

            Sync(config);

            // For each table the server store lists, the device must end with the same row count;
            // total makes the test fail if every table was empty.
            List<string> tables = server.Store.GetTables();
            Assert.NotEmpty(tables);
            long total = 0;
            foreach (string table in tables)
            {
                // The same SyncStore.Quote form of the table name is used on the server and on the
                // device.
                long onServer = (long)Scalar(server, "SELECT count(*) FROM " + SyncStore.Quote(table));
                Assert.Equal(onServer, (long)Query(config.DatabaseLocation, "SELECT count(*) FROM " + SyncStore.Quote(table))[0][0]);
                total += onServer;
            }
            Assert.True(total > 0, "the served data has no rows");
        }

        /// <summary>
        /// Walks up from the test binary's folder to the first one containing
        /// stubs/SyncServer/data; past the filesystem root dir becomes null and Assert.NotNull
        /// fails the test instead of returning a bad path.
        /// </summary>
        private static string RepositoryRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "stubs", "SyncServer", "data")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return dir.FullName;
        }

        private static string FindServedData()
        {
            return Path.Combine(RepositoryRoot(), "stubs", "SyncServer", "data");
        }

        [Fact]
        public void ChangesOnTheServerReachTheDeviceOnTheNextSync()
        {
            HiveSyncServer server = StartServer(DataFolder("data", SmallData));
            NexusConfiguration config = Config(server);
            Sync(config);
            // Keeps Gamma's local row id to check later that a server update edits the device row
            // in place.
            long luidOfGamma = (long)Query(config.DatabaseLocation, "SELECT LUID FROM _Customers WHERE ID = 3")[0][0];

            // Three changes made straight in the server store: an update, a delete and an insert.
            Scalar(server, "UPDATE _Customers SET Name = 'Gamma changed' WHERE ID = 3");
            Scalar(server, "DELETE FROM _Customers WHERE ID = 2");
            Scalar(server, "INSERT INTO _Customers (ID, Name) VALUES (9, 'New on server')");

            Sync(config);

            List<object[]> rows = Query(config.DatabaseLocation, "SELECT ID, Name, LUID FROM _Customers ORDER BY ID");
            // ID 2 is gone and 9 is added, and ordering by ID puts Gamma at index 1.
            Assert.Equal(new[] { 1L, 3L, 9L }, rows.Select(r => (long)r[0]));
            Assert.Equal("Gamma changed", rows[1][1]);
            // Same LUID after the update: the row was changed in place, not deleted and inserted
            // again.
            Assert.Equal(luidOfGamma, rows[1][2]);
            Assert.Equal("New on server", rows[2][1]);
        }

        [Fact]
        public void AnExecCommandExchangesChangedRowsBothWays()
        {
            HiveSyncServer server = StartServer(DataFolder("data", SmallData));
            NexusConfiguration config = Config(server);
            Sync(config);
            // The device changes its one visit while the server changes a customer, so the
            // exchange must carry one row each way.
            Execute(config.DatabaseLocation, "UPDATE _Visits SET Note = 'seen', _DIRTY = 1");
            Scalar(server, "UPDATE _Customers SET Name = 'Alpha via exec' WHERE ID = 1");

            // This sync passes the operation name "SyncMessages" to the client.
            Sync(config, "SyncMessages");

            Assert.Equal("seen", Scalar(server, "SELECT Note FROM _Visits WHERE CustomerID = 1"));
            Assert.Equal("Alpha via exec", Query(config.DatabaseLocation, "SELECT Name FROM _Customers WHERE ID = 1")[0][0]);
            // Still one visit on the server: the device's change updated the existing row instead
            // of adding one.
            Assert.Equal(1L, Scalar(server, "SELECT count(*) FROM _Visits"));
        }

        [Fact]
        public void ATableLargerThanOneAnswerArrivesInPagesOnce()
        {
            // 3000 rows of about 600 characters each, some 1.8 million characters in all, to
            // exceed what one answer carries.
            string filler = new string('x', 600);
            string sql = "CREATE TABLE SyncServer_Users (UserName TEXT PRIMARY KEY, Password TEXT NOT NULL); INSERT INTO SyncServer_Users VALUES ('agent', 'secret');" +
                "CREATE TABLE [_Big] ([ID] int NOT NULL, [Text] nvarchar(1000), PRIMARY KEY ([ID]));" +
                "WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 3000) INSERT INTO [_Big] SELECT i, '" + filler + "' || i FROM n;";
            HiveSyncServer server = StartServer(DataFolder("data", sql));
            NexusConfiguration config = Config(server);

            Sync(config);

            // count equals count(DISTINCT ID) and the range runs 1 to 3000, so every row arrived
            // and none twice.
            List<object[]> stats = Query(config.DatabaseLocation, "SELECT count(*), count(DISTINCT ID), min(ID), max(ID) FROM _Big");
            Assert.Equal(new object[] { 3000L, 3000L, 1L, 3000L }, stats[0]);
            // The server's SyncServer_Map holds 3000 entries for _Big, one per row sent.
            Assert.Equal(3000L, Scalar(server, "SELECT count(*) FROM SyncServer_Map WHERE TableName = '_Big'"));
        }

        [Fact]
        public void AWrongPasswordIsRefusedWith401AndCreatesNoDatabase()
        {
            HiveSyncServer server = StartServer(DataFolder("data", SmallData));
            // Config hashes "wrong", so the server receives a hash that does not match the stored
            // password.
            NexusConfiguration config = Config(server, "wrong");
            // Needed here because Sync, which normally creates it, is bypassed to catch the
            // exception.
            Directory.CreateDirectory(config.ReceiveFilesFolder);

            // The client throws instead of returning false, and the exception's Status names the
            // cause.
            ProtocolException e = Assert.Throws<ProtocolException>(() => new NexusService().SynchronizeData(config, new Notifier(), null));

            Assert.Equal(StatusCode.INVALID_CREDENTIALS, e.Status);
            // The refusal leaves no device database behind.
            Assert.False(File.Exists(config.DatabaseLocation));
        }

        [Fact]
        public void ADatabaseSyncedWithAnotherServerIsRefused()
        {
            // Both servers read the same data folder but keep separate store files.
            string data = DataFolder("data", SmallData);
            NexusConfiguration config = Config(StartServer(data, "first.db"));
            Sync(config);

            HiveSyncServer other = StartServer(data, "second.db");
            // The device database already filled by the first server is pointed at the second.
            config.SyncUrl = other.Url;

            Assert.Throws<ProtocolException>(() => new NexusService().SynchronizeData(config, new Notifier(), null));
            // The refused sync leaves the device's three customers untouched.
            Assert.Equal(3L, Query(config.DatabaseLocation, "SELECT count(*) FROM _Customers")[0][0]);
        }

        [Fact]
        public void FilesGoToTheDeviceOnceAndABackupGoesToTheServer()
        {
            string data = DataFolder("data", SmallData);
            Directory.CreateDirectory(Path.Combine(data, "files"));
            // 45000 bytes from a Random seeded with 7, so the content is the same on every run.
            byte[] content = new byte[45000];
            new Random(7).NextBytes(content);
            File.WriteAllBytes(Path.Combine(data, "files", "catalog.bin"), content);
            HiveSyncServer server = StartServer(data);
            NexusConfiguration config = Config(server);

            Sync(config);

            string received = Path.Combine(config.ReceiveFilesFolder, "catalog.bin");
            Assert.Equal(content, File.ReadAllBytes(received));
            // After the received copy is deleted, a second sync does not send the file again.
            File.Delete(received);
            Sync(config);
            Assert.False(File.Exists(received));

            string backup = Path.Combine(_dir, "device", "backup.db");
            // The backup is a copy of the synced database; its bytes are read first because
            // sending removes the file, as checked at the end.
            File.Copy(config.DatabaseLocation, backup);
            byte[] backupBytes = File.ReadAllBytes(backup);
            NexusConfiguration send = Config(server);
            send.DatabaseLocation = backup;
            send.IsRequiredSQLConnection = false;
            Assert.True(new NexusService().SendDatabase(send, new Notifier(), true));

            // The upload may sit in a subfolder, so the search covers all directories under
            // ReceivedFolder and expects exactly one copy.
            string[] uploads = Directory.GetFiles(server.Store.ReceivedFolder, "backup.db", SearchOption.AllDirectories);
            Assert.Single(uploads);
            Assert.Equal(backupBytes, File.ReadAllBytes(uploads[0]));
            Assert.False(File.Exists(backup));
        }

        /// <summary>
        /// Encodes into memory and decodes with the same codec at code page 65001, the page the
        /// content type without a charset maps to, so a message is seen as it would arrive over the
        /// wire.
        /// </summary>
        private static Message RoundTrip(Message message)
        {
            BinaryCodec codec = new BinaryCodec(65001);
            using (MemoryStream ms = new MemoryStream())
            {
                codec.WriteMessageToStream(message, ms);
                return (Message)codec.DecodeMessage(ms.ToArray());
            }
        }

        /// <summary>
        /// Builds a header for a given protocol version and session id, with basic authentication
        /// and the test user's hashed password; the other arguments are fixed, and the codec test
        /// reads MessageID 4, the app name and a null session URI back from them.
        /// </summary>
        private static SyncHeader Header(string protocol, string session)
        {
            Credential cred = new Credential(new BasicAuthentication(65001), new User(User, "1" + CryptEngine.GetMD5Hash(Secret)));
            return new SyncHeader(new ProtocolVersion(protocol), session, 4, "Taltedex\\SendDb", "2.0", null, 2048000, cred, "Android\\SameApp", "1.0.0.00000", "DEV-42", "Model", "SN");
        }

        [Fact]
        public void TheBinaryCodecCarriesAMessageWhole()
        {
            // Mode, offset and both dates are set but not Length, so the decoded Length shows what
            // an unset length reads back as.
            Meta meta = new Meta { Name = "_Customers", SyncMode = SyncType.ONE_WAY_FROM_CLIENT, Offset = 0, Last = new DateTime(2024, 2, 3, 4, 5, 6), Next = new DateTime(2024, 2, 4, 0, 0, 0) };
            ArrayList items = new ArrayList { new Item(new Meta { LUID = 7, GUID = -3, Action = ReqClientAction.UPDATE }, new Data(new byte[] { 0, 1, 2, 250 })) };
            AbstractCommand[] commands =
            {
                new AlertCommand(1, AlertCode.NEXT_MESSAGE),
                new PutCommand(2, meta, items, false),
                new ResultsCommand(3, new Meta { Name = "t" }, new ArrayList(), true),
                new StatusCommand(4, StatusCode.ITEM_ADDED, null)
            };

            // An empty session id and a final body, to check that both survive the round trip.
            Message decoded = RoundTrip(new Message(Header("3.1", string.Empty), new SyncBody(commands, true)));

            Assert.Equal("3.1", decoded.Header.ProtoVersion.Value);
            Assert.Equal(string.Empty, decoded.Header.SyncSessionID);
            Assert.Equal((short)4, decoded.Header.MessageID);
            Assert.Equal("Taltedex\\SendDb", decoded.Header.AppName);
            Assert.Null(decoded.Header.SessionURI);
            Assert.Equal(User, decoded.Header.Cred.getUser().Name);
            Assert.Equal("1" + CryptEngine.GetMD5Hash(Secret), decoded.Header.Cred.getUser().Password);
            Assert.True(decoded.Body.Final);
            Assert.Equal(new[] { "Alert", "Put", "Results", "Status" }, decoded.Body.Commands.Select(c => c.Name));
            Assert.Equal(AlertCode.NEXT_MESSAGE, ((AlertCommand)decoded.Body.Commands[0]).AlertCode);

            PutCommand put = (PutCommand)decoded.Body.Commands[1];
            Assert.Equal(SyncType.ONE_WAY_FROM_CLIENT, put.Meta.SyncMode);
            Assert.Equal(new DateTime(2024, 2, 3, 4, 5, 6), put.Meta.Last);
            // A Length never set decodes as int.MinValue.
            Assert.Equal(int.MinValue, put.Meta.Length);
            Item item = Assert.Single(put.Items);
            Assert.Equal(new object[] { 7, -3, ReqClientAction.UPDATE }, new object[] { item.Meta.LUID, item.Meta.GUID, item.Meta.Action });
            Assert.Equal(new byte[] { 0, 1, 2, 250 }, item.Data.Value);

            ResultsCommand results = (ResultsCommand)decoded.Body.Commands[2];
            Assert.True(results.HasMoreData);
            Assert.Empty(results.Items);
            StatusCommand status = (StatusCommand)decoded.Body.Commands[3];
            Assert.Equal((short)4, status.CmdID);
            Assert.Equal(StatusCode.ITEM_ADDED, status.Status);
            // A status built with a null description reads back as an empty string.
            Assert.Equal(string.Empty, status.Description);
        }

        [Fact]
        public void TheDecoderRejectsMalformedMessages()
        {
            BinaryCodec codec = new BinaryCodec(65001);
            byte[] bytes;
            using (MemoryStream ms = new MemoryStream())
            {
                // A valid one-alert message whose bytes are cut short below.
                codec.WriteMessageToStream(new Message(Header("3.1", "s"), new SyncBody(new AbstractCommand[] { new AlertCommand(1, AlertCode.NEXT_MESSAGE) }, false)), ms);
                bytes = ms.ToArray();
            }

            // Dropping the last byte or the last 8 bytes, or passing no bytes, must fail as a
            // representation error instead of decoding a partial message.
            Assert.Throws<RepresentationException>(() => codec.DecodeMessage(bytes.Take(bytes.Length - 1).ToArray()));
            Assert.Throws<RepresentationException>(() => codec.DecodeMessage(bytes.Take(bytes.Length - 8).ToArray()));
            Assert.Throws<RepresentationException>(() => codec.DecodeMessage(new byte[0]));
            // Header (2) as the root instead of HiveSync (1).
            Assert.Throws<RepresentationException>(() => codec.DecodeMessage(new byte[] { 2, 0 }));
            // Tag 45 is not assigned.
            Assert.Throws<ProtocolException>(() => codec.DecodeMessage(new byte[] { 1, 45, 0, 0 }));
            // A body with Final but no command, and a body with an element that is no command.
            Assert.Throws<RepresentationException>(() => codec.DecodeMessage(BodyWith("Final")));
            Assert.Throws<RepresentationException>(() => codec.DecodeMessage(BodyWith("Map")));
            // The constructor keeps the decoder's rule: a body needs at least one command.
            Assert.Throws<RepresentationException>(() => new SyncBody(new AbstractCommand[0], false));
        }

        /// <summary>
        /// Writes a message element by element through DOMOperationImpl: the root, a real header,
        /// then a body holding only the named element, so tests can build bodies SyncBody would
        /// refuse to construct.
        /// </summary>
        private static byte[] BodyWith(string element)
        {
            DOMOperationImpl op = new DOMOperationImpl(65001);
            using (MemoryStream ms = new MemoryStream())
            {
                op.elementRepresentation(ms, "HiveSync", 0);
                Header("3.1", "s").ToStream(op, ms);
                op.elementRepresentation(ms, "Body", 0);
                op.elementRepresentation(ms, element, 2);
                op.elementRepresentation(ms, "Body", 1);
                op.elementRepresentation(ms, "HiveSync", 1);
                return ms.ToArray();
            }
        }

        [Theory]
        [InlineData("12.5", 2, "12.50")]
        [InlineData("2.345", 2, "2.35")]
        [InlineData("-2.345", 2, "-2.35")]
        [InlineData("-0.000001", 6, "-0.000001")]
        [InlineData("1234567890123.1234567", 6, "1234567890123.123457")]
        [InlineData("0", 6, "0.000000")]
        [InlineData("79228162514264337593543950335", 6, "79228162514264337593543950335")]
        public void ADecimalTravelsRoundedToItsScale(string value, byte scale, string expected)
        {
            // Rounding is half away from zero: 2.345 and -2.345 at scale 2 give 2.35 and -2.35,
            // 1234567890123.1234567 at scale 6 gives 1234567890123.123457, 0 keeps six zero
            // places, and decimal.MaxValue has no fraction and comes back unchanged.
            byte[] bytes = new BinDecimal(decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture), scale).GetBytes();
            // A guard byte 9 on both sides checks that reading starts at offset 1 and that Length
            // counts only the value's own bytes.
            byte[] framed = new byte[] { 9 }.Concat(bytes).Concat(new byte[] { 9 }).ToArray();

            BinDecimal read = new BinDecimal(framed, 1);

            Assert.Equal(bytes.Length, read.Length);
            Assert.Equal(expected, read.ToDecimal().ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void TheContentTypeNamesTheCodePage()
        {
            // No charset gives 65001 and iso-8859-1 gives 1252, while an explicit charset=utf-8 is
            // refused with UnsupportedMediaTypeException.
            Assert.Equal(65001, MessagePackager.GetCodePageFromContentType("application/vnd.hivesync.bin"));
            Assert.Equal(1252, MessagePackager.GetCodePageFromContentType("application/vnd.hivesync.bin; charset=iso-8859-1"));
            Assert.Throws<UnsupportedMediaTypeException>(() => MessagePackager.GetCodePageFromContentType("application/vnd.hivesync.bin; charset=utf-8"));
        }

        [Fact]
        public void TheServerRefusesAnotherProtocolVersionAndAnUnknownSession()
        {
            HiveSyncServer server = StartServer(DataFolder("data", SmallData));
            // The same one-alert body goes out under three headers that differ only in protocol
            // version and session id.
            AbstractCommand[] alert = { new AlertCommand(1, AlertCode.NEXT_MESSAGE) };

            // RoundTrip first, so Process gets exactly what the decoder produces, along with the
            // request path and code page.
            Message oldVersion = server.Process(RoundTrip(new Message(Header("2.0", string.Empty), new SyncBody(alert, false))), "/sync.aspx", 65001);
            Message unknownSession = server.Process(RoundTrip(new Message(Header("3.1", "nope"), new SyncBody(alert, false))), "/sync.aspx", 65001);
            Message opened = server.Process(RoundTrip(new Message(Header("3.1", string.Empty), new SyncBody(alert, false))), "/sync.aspx", 65001);

            // Each refusal answers with a single status command.
            Assert.Equal(StatusCode.PROTOCOL_VERSION_NOT_SUPPORTED, ((StatusCommand)Assert.Single(oldVersion.Body.Commands)).Status);
            Assert.Equal(StatusCode.SESSION_ABORTED, ((StatusCommand)Assert.Single(unknownSession.Body.Commands)).Status);
            // A new database is installed first; the session's address goes back to the device.
            Assert.Equal(StatusCode.INSTALL_APPLICATION, ((StatusCommand)Assert.Single(opened.Body.Commands)).Status);
            Assert.Equal("/sync.aspx?session=" + opened.Header.SyncSessionID, opened.Header.SessionURI);
            // The opened session's header carries the store's ServerGuid in its DeviceID field.
            Assert.Equal(server.Store.ServerGuid, opened.Header.DeviceID);
        }

        [Fact]
        public void ACredentialReadsBackWithItsAuthentication()
        {
            // MD5Authentication is given the plain Secret, whereas Header's basic credential is
            // given the hashed form.
            Credential md5 = new Credential(new MD5Authentication(65001), new User(User, Secret));
            SyncHeader header = new SyncHeader(new ProtocolVersion("3.1"), string.Empty, 4, "Taltedex\\SendDb", "2.0", null, 2048000, md5, "Android\\SameApp", "1.0.0.00000", "DEV-42", "Model", "SN");
            AbstractCommand[] alert = { new AlertCommand(1, AlertCode.NEXT_MESSAGE) };

            Credential decoded = RoundTrip(new Message(header, new SyncBody(alert, false))).Header.Cred;

            Assert.IsType<MD5Authentication>(decoded.getAuth());
            // The credential's data must match after decoding, and the authentication type must
            // come back as MD5 here and as basic for Header's credential.
            Assert.Equal(md5.getData(), decoded.getData());
            Assert.IsType<BasicAuthentication>(RoundTrip(new Message(Header("3.1", string.Empty), new SyncBody(alert, false))).Header.Cred.getAuth());
        }
    }
}
