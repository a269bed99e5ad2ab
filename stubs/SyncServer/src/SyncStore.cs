// Stand-in for the sync server (stubs/SyncServer): its SQLite store, built from the SQL files of
// its data folder, plus what it keeps per device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SyncServer
{
    /// <summary>
    /// The server's store. At start the *.sql files of the data folder are run in file-name order
    /// into a new store when there is none yet, when those files changed since the store was built
    /// (a new store gets a new server id, so devices synced with the old one must start over), or
    /// when a reset is asked for. Every table of the store is served, except the server's own
    /// tables, whose names start with SyncServer_:
    /// <list type="bullet">
    /// <item>SyncServer_Users (UserName, Password): who may sync; the data folder fills it.</item>
    /// <item>SyncServer_ExecFiles (Command, Pattern): device files that an exec command such as
    /// SendPictures uploads (paths or wildcards on the device); optional.</item>
    /// <item>SyncServer_Info, SyncServer_Map, SyncServer_SentFiles: the server id and, per device,
    /// which server row is which local row (and the content last sent) and which files it got.</item>
    /// <item>SyncServer_IDs: per device, the server ID given to each row that the device made
    /// under a negative ID of its own.</item>
    /// </list>
    /// Not thread-safe: the server uses it under one lock.
    /// </summary>
    public class SyncStore : IDisposable
    {
        public const string InternalPrefix = "SyncServer_";

        /// <summary>
        /// Columns that the device keeps for itself in every synced table (its row id, its change
        /// flag, the server row id); a served table's own columns of these names are not sent.
        /// </summary>
        public static readonly HashSet<string> DeviceColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "LUID", "_DIRTY", "GUID" };

        private readonly SqliteConnection _conn;
        private SqliteTransaction _tran;
        private readonly string _dataFolder;
        private readonly string _storePath;
        private readonly Dictionary<string, List<ColumnInfo>> _columns = new Dictionary<string, List<ColumnInfo>>(StringComparer.OrdinalIgnoreCase);

        public SyncStore(string dataFolder, string storePath, bool reset)
        {
            _dataFolder = Path.GetFullPath(dataFolder);
            _storePath = Path.GetFullPath(storePath);
            string dataHash = HashDataFiles(_dataFolder);

            bool rebuild = reset || !File.Exists(_storePath);
            if (!rebuild)
            {
                _conn = Open(_storePath);
                rebuild = !TableExists("SyncServer_Info") || GetInfo("DataHash") != dataHash;
                if (rebuild)
                {
                    _conn.Dispose();
                    SqliteConnection.ClearAllPools();
                }
            }
            if (rebuild)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_storePath));
                if (File.Exists(_storePath))
                    File.Delete(_storePath);
                _conn = Open(_storePath);
                RunDataFiles();
                CreateInternalTables();
                SetInfo("ServerGUID", Guid.NewGuid().ToString("D"));
                SetInfo("DataHash", dataHash);
                Rebuilt = true;
            }
            else
            {
                CreateInternalTables();
            }
            ServerGuid = GetInfo("ServerGUID");
        }

        /// <summary>
        /// The id the server answers with; the device refuses to sync its database with another one.
        /// </summary>
        public string ServerGuid { get; private set; }

        /// <summary>
        /// True when this start built the store anew from the data folder.
        /// </summary>
        public bool Rebuilt { get; private set; }

        public string DataFolder
        {
            get { return _dataFolder; }
        }

        public string StorePath
        {
            get { return _storePath; }
        }

        /// <summary>
        /// Files in this folder are sent to every device (once per content).
        /// </summary>
        public string FilesFolder
        {
            get { return Path.Combine(_dataFolder, "files"); }
        }

        /// <summary>
        /// The server's own address (http://127.0.0.1:PORT/) once it listens: "{ServerUrl}" in a
        /// text value is sent as that address, so that the data can link to what the server serves.
        /// </summary>
        public string ServerUrl { get; set; }

        /// <summary>
        /// Files uploaded by a device are kept in a folder of its own here.
        /// </summary>
        public string ReceivedFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(_storePath), "received"); }
        }

        public SqliteConnection Connection
        {
            get { return _conn; }
        }

        private static SqliteConnection Open(string path)
        {
            SqliteConnection conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
            conn.Open();
            return conn;
        }

        private static string HashDataFiles(string folder)
        {
            using (SHA256 sha = SHA256.Create())
            {
                StringBuilder text = new StringBuilder();
                foreach (string file in DataFiles(folder))
                    text.Append(Path.GetFileName(file)).Append('\n').Append(File.ReadAllText(file)).Append('\n');
                return Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(text.ToString())));
            }
        }

        private static IEnumerable<string> DataFiles(string folder)
        {
            if (!Directory.Exists(folder))
                return Enumerable.Empty<string>();
            return Directory.GetFiles(folder, "*.sql").OrderBy(p => Path.GetFileName(p), StringComparer.Ordinal);
        }

        private void RunDataFiles()
        {
            foreach (string file in DataFiles(_dataFolder))
            {
                using (SqliteTransaction tran = _conn.BeginTransaction())
                using (SqliteCommand cmd = _conn.CreateCommand())
                {
                    cmd.Transaction = tran;
                    cmd.CommandText = File.ReadAllText(file);
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (SqliteException e)
                    {
                        throw new InvalidOperationException(string.Format("Data file {0}: {1}", Path.GetFileName(file), e.Message), e);
                    }
                    tran.Commit();
                }
            }
        }

        private void CreateInternalTables()
        {
            Execute("CREATE TABLE IF NOT EXISTS SyncServer_Info (Property TEXT PRIMARY KEY, Value TEXT)");
            Execute("CREATE TABLE IF NOT EXISTS SyncServer_Users (UserName TEXT PRIMARY KEY COLLATE NOCASE, Password TEXT NOT NULL)");
            Execute("CREATE TABLE IF NOT EXISTS SyncServer_ExecFiles (Command TEXT NOT NULL, Pattern TEXT NOT NULL)");
            Execute("CREATE TABLE IF NOT EXISTS SyncServer_Map (DeviceID TEXT NOT NULL, TableName TEXT NOT NULL, GUID INTEGER NOT NULL, LUID INTEGER NOT NULL, Hash TEXT, PRIMARY KEY (DeviceID, TableName, GUID))");
            Execute("CREATE INDEX IF NOT EXISTS SyncServer_Map_LUID ON SyncServer_Map (DeviceID, TableName, LUID)");
            Execute("CREATE TABLE IF NOT EXISTS SyncServer_SentFiles (DeviceID TEXT NOT NULL, FileName TEXT NOT NULL, Hash TEXT NOT NULL, PRIMARY KEY (DeviceID, FileName))");
            Execute("CREATE TABLE IF NOT EXISTS SyncServer_IDs (DeviceID TEXT NOT NULL, OldID INTEGER NOT NULL, NewID INTEGER NOT NULL, PRIMARY KEY (DeviceID, OldID))");
        }

        private void Execute(string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(sql, args))
                cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// A command whose parameters @p0, @p1 ... take the given values.
        /// </summary>
        private SqliteCommand Command(string sql, params object[] args)
        {
            SqliteCommand cmd = _conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = _tran;
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        private bool TableExists(string name)
        {
            using (SqliteCommand cmd = Command("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @p0", name))
                return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
        }

        private string GetInfo(string property)
        {
            using (SqliteCommand cmd = Command("SELECT Value FROM SyncServer_Info WHERE Property = @p0", property))
                return cmd.ExecuteScalar() as string;
        }

        private void SetInfo(string property, string value)
        {
            Execute("INSERT OR REPLACE INTO SyncServer_Info (Property, Value) VALUES (@p0, @p1)", property, value);
        }

        public static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        #region users and exec files

        /// <summary>
        /// The device sends "1" + the MD5 (lowercase hex) of the password, or "2" + the employee's
        /// translated password, MD5 of "login#" + MD5 of the password, as the app keeps it in
        /// _EmployeeDetails.Password. The "2" form is checked against the user's password and
        /// against the served _EmployeeDetails row of that login (where a changed password
        /// arrives from the device), and so is the "1" form of such a changed password. The
        /// password itself is accepted too.
        /// </summary>
        public bool CheckUser(string userName, string password)
        {
            if (string.IsNullOrEmpty(userName) || password == null)
                return false;
            string stored;
            using (SqliteCommand cmd = Command("SELECT Password FROM SyncServer_Users WHERE UserName = @p0", userName))
                stored = cmd.ExecuteScalar() as string;
            if (stored == null)
                return false;
            if (password == stored)
                return true;
            if (password.Length < 2)
                return false;
            string hash = password.Substring(1);
            if (password[0] == '1')
            {
                if (string.Equals(hash, Md5Hex(stored), StringComparison.OrdinalIgnoreCase))
                    return true;
                // A password the employee changed on the device is known here in its translated form.
                hash = Md5Hex(userName.ToLowerInvariant() + "#" + hash);
            }
            else if (password[0] != '2')
                return false;
            else if (string.Equals(hash, Md5Hex(userName.ToLowerInvariant() + "#" + Md5Hex(stored)), StringComparison.OrdinalIgnoreCase))
                return true;
            if (!TableExists("_EmployeeDetails"))
                return false;
            try
            {
                using (SqliteCommand cmd = Command("SELECT count(*) FROM [_EmployeeDetails] WHERE lower([Login]) = lower(@p0) AND lower([Password]) = lower(@p1)", userName, hash))
                    return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
            }
            catch (SqliteException)
            {
                // A served _EmployeeDetails without Login or Password columns.
                return false;
            }
        }

        public static string Md5Hex(string text)
        {
            using (MD5 md5 = MD5.Create())
                return Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        public List<string> GetExecFilePatterns(string command)
        {
            List<string> patterns = new List<string>();
            using (SqliteCommand cmd = Command("SELECT Pattern FROM SyncServer_ExecFiles WHERE Command = @p0 ORDER BY rowid", command ?? string.Empty))
            using (SqliteDataReader rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                    patterns.Add(rdr.GetString(0));
            }
            return patterns;
        }

        #endregion

        #region tables and rows

        /// <summary>
        /// The served tables, in the order they were created.
        /// </summary>
        public List<string> GetTables()
        {
            List<string> tables = new List<string>();
            using (SqliteCommand cmd = Command("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite\\_%' ESCAPE '\\' AND name NOT LIKE 'SyncServer\\_%' ESCAPE '\\' ORDER BY rowid"))
            using (SqliteDataReader rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                    tables.Add(rdr.GetString(0));
            }
            return tables;
        }

        public bool IsServed(string table)
        {
            return !string.IsNullOrEmpty(table) && GetTables().Contains(table, StringComparer.OrdinalIgnoreCase);
        }

        public List<ColumnInfo> GetColumns(string table)
        {
            List<ColumnInfo> columns;
            if (_columns.TryGetValue(table, out columns))
                return columns;
            columns = new List<ColumnInfo>();
            using (SqliteCommand cmd = Command("PRAGMA table_info(" + Quote(table) + ")"))
            using (SqliteDataReader rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                {
                    string name = rdr.GetString(1);
                    // The device adds these columns to every table itself.
                    if (DeviceColumns.Contains(name))
                        continue;
                    columns.Add(new ColumnInfo(name, rdr.IsDBNull(2) ? string.Empty : rdr.GetString(2), rdr.GetInt64(3) != 0, rdr.GetInt64(5) > 0));
                }
            }
            _columns[table] = columns;
            return columns;
        }

        private string SelectColumns(string table)
        {
            return string.Join(", ", GetColumns(table).Select(c => Quote(c.Name)));
        }

        /// <summary>
        /// Every row of the table as (rowid, values in column order), by rowid.
        /// </summary>
        public List<KeyValuePair<long, object[]>> ReadRows(string table)
        {
            List<KeyValuePair<long, object[]>> rows = new List<KeyValuePair<long, object[]>>();
            int count = GetColumns(table).Count;
            using (SqliteCommand cmd = Command("SELECT rowid, " + SelectColumns(table) + " FROM " + Quote(table) + " ORDER BY rowid"))
            using (SqliteDataReader rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                {
                    object[] values = new object[count];
                    for (int i = 0; i < count; i++)
                        values[i] = WithServerUrl(rdr.GetValue(i + 1));
                    rows.Add(new KeyValuePair<long, object[]>(rdr.GetInt64(0), values));
                }
            }
            return rows;
        }

        public object[] ReadRow(string table, long rowid)
        {
            int count = GetColumns(table).Count;
            using (SqliteCommand cmd = Command("SELECT " + SelectColumns(table) + " FROM " + Quote(table) + " WHERE rowid = @p0", rowid))
            using (SqliteDataReader rdr = cmd.ExecuteReader())
            {
                if (!rdr.Read())
                    return null;
                object[] values = new object[count];
                for (int i = 0; i < count; i++)
                    values[i] = WithServerUrl(rdr.GetValue(i));
                return values;
            }
        }

        private object WithServerUrl(object value)
        {
            string text = value as string;
            return text != null && ServerUrl != null ? text.Replace("{ServerUrl}", ServerUrl) : value;
        }

        /// <summary>
        /// Updates the row with that rowid when there is one, else inserts the values (replacing a
        /// row with the same key); returns the rowid of the stored row.
        /// </summary>
        public long WriteRow(string table, object[] values, long? rowid)
        {
            List<ColumnInfo> columns = GetColumns(table);
            if (rowid.HasValue)
            {
                string set = string.Join(", ", columns.Select((c, i) => Quote(c.Name) + " = @p" + i));
                object[] args = values.Concat(new object[] { rowid.Value }).ToArray();
                using (SqliteCommand cmd = Command("UPDATE " + Quote(table) + " SET " + set + " WHERE rowid = @p" + columns.Count, args))
                {
                    if (cmd.ExecuteNonQuery() > 0)
                        return rowid.Value;
                }
            }
            string names = SelectColumns(table);
            string parameters = string.Join(", ", columns.Select((c, i) => "@p" + i));
            using (SqliteCommand cmd = Command("INSERT OR REPLACE INTO " + Quote(table) + " (" + names + ") VALUES (" + parameters + ")", values))
                cmd.ExecuteNonQuery();
            using (SqliteCommand cmd = Command("SELECT last_insert_rowid()"))
                return Convert.ToInt64(cmd.ExecuteScalar());
        }

        /// <summary>
        /// Until it is committed or disposed (rolled back), the store's commands run in it.
        /// </summary>
        public StoreTransaction BeginTransaction()
        {
            return new StoreTransaction(this);
        }

        public sealed class StoreTransaction : IDisposable
        {
            private readonly SyncStore _store;
            private SqliteTransaction _tran;

            internal StoreTransaction(SyncStore store)
            {
                _store = store;
                _tran = store._conn.BeginTransaction();
                store._tran = _tran;
            }

            public void Commit()
            {
                _tran.Commit();
                Dispose();
            }

            public void Dispose()
            {
                if (_tran == null)
                    return;
                _tran.Dispose();
                _tran = null;
                _store._tran = null;
            }
        }

        #endregion

        #region per-device state

        /// <summary>
        /// The device's local row ids and the content last sent, by server rowid.
        /// </summary>
        public Dictionary<long, KeyValuePair<long, string>> GetMappings(string deviceId, string table)
        {
            Dictionary<long, KeyValuePair<long, string>> map = new Dictionary<long, KeyValuePair<long, string>>();
            using (SqliteCommand cmd = Command("SELECT GUID, LUID, Hash FROM SyncServer_Map WHERE DeviceID = @p0 AND TableName = @p1", deviceId, table))
            using (SqliteDataReader rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                    map[rdr.GetInt64(0)] = new KeyValuePair<long, string>(rdr.GetInt64(1), rdr.IsDBNull(2) ? null : rdr.GetString(2));
            }
            return map;
        }

        public long? FindGuid(string deviceId, string table, long luid)
        {
            using (SqliteCommand cmd = Command("SELECT GUID FROM SyncServer_Map WHERE DeviceID = @p0 AND TableName = @p1 AND LUID = @p2", deviceId, table, luid))
            {
                object guid = cmd.ExecuteScalar();
                return guid == null ? (long?)null : Convert.ToInt64(guid);
            }
        }

        /// <summary>
        /// Links the server row to the device's local row; a link of that local row to another
        /// server row goes.
        /// </summary>
        public void SetMapping(string deviceId, string table, long guid, long luid, string hash)
        {
            Execute("DELETE FROM SyncServer_Map WHERE DeviceID = @p0 AND TableName = @p1 AND LUID = @p2 AND GUID <> @p3", deviceId, table, luid, guid);
            Execute("INSERT OR REPLACE INTO SyncServer_Map (DeviceID, TableName, GUID, LUID, Hash) VALUES (@p0, @p1, @p2, @p3, @p4)", deviceId, table, guid, luid, hash);
        }

        public void DeleteMapping(string deviceId, string table, long guid)
        {
            Execute("DELETE FROM SyncServer_Map WHERE DeviceID = @p0 AND TableName = @p1 AND GUID = @p2", deviceId, table, guid);
        }

        public void ClearMappings(string deviceId, string table)
        {
            Execute("DELETE FROM SyncServer_Map WHERE DeviceID = @p0 AND TableName = @p1", deviceId, table);
        }

        /// <summary>
        /// Forgets what the device had: its database is new.
        /// </summary>
        public void ClearDevice(string deviceId)
        {
            Execute("DELETE FROM SyncServer_Map WHERE DeviceID = @p0", deviceId);
            Execute("DELETE FROM SyncServer_SentFiles WHERE DeviceID = @p0", deviceId);
            Execute("DELETE FROM SyncServer_IDs WHERE DeviceID = @p0", deviceId);
        }

        /// <summary>
        /// A row that the device made has a negative ID (the app's counter, one for all its
        /// tables) in a key of one int column named ID: the row gets the next ID of its table on
        /// the server, or the one given before to that device ID (the row sent again, or an
        /// owner made with its customer's ID), and the column named after the table (OrderID in
        /// _Orders, VisitID in _Visits) keeps the device's ID, where the app looks for it. The
        /// device's row takes both over with the next Get of the table.
        /// </summary>
        public void GiveServerId(string deviceId, string table, long rowid)
        {
            List<ColumnInfo> columns = GetColumns(table);
            if (columns.Count(c => c.IsKey) != 1 || !columns.Any(c => c.IsKey && c.Name == "ID" && c.WireType == "int"))
                return;
            long id;
            using (SqliteCommand cmd = Command("SELECT [ID] FROM " + Quote(table) + " WHERE rowid = @p0", rowid))
                id = Convert.ToInt64(cmd.ExecuteScalar());
            if (id >= 0)
                return;
            object newId;
            using (SqliteCommand cmd = Command("SELECT NewID FROM SyncServer_IDs WHERE DeviceID = @p0 AND OldID = @p1", deviceId, id))
                newId = cmd.ExecuteScalar();
            if (newId == null)
            {
                using (SqliteCommand cmd = Command("SELECT coalesce(max([ID]), 0) + 1 FROM " + Quote(table) + " WHERE [ID] > 0"))
                    newId = cmd.ExecuteScalar();
                Execute("INSERT INTO SyncServer_IDs (DeviceID, OldID, NewID) VALUES (@p0, @p1, @p2)", deviceId, id, newId);
            }
            string own = DeviceIdColumn(table);
            Execute("UPDATE " + Quote(table) + " SET [ID] = @p0" + (columns.Any(c => c.Name == own) ? ", " + Quote(own) + " = @p1" : string.Empty) + " WHERE rowid = @p2", newId, id, rowid);
        }

        /// <summary>
        /// The device's rows follow the server IDs given to the rows it made: in every int column
        /// whose name ends in ID (a contact's CustomerID, an order line's OrderID) or that is an
        /// install's RelocationNo (its uninstall request's ID), but the one that keeps the device's
        /// ID, such a negative ID becomes the server's.
        /// </summary>
        public void FollowServerIds(string deviceId)
        {
            foreach (string table in GetTables())
            {
                foreach (ColumnInfo column in GetColumns(table))
                {
                    if (column.WireType != "int" || !(column.Name.EndsWith("ID", StringComparison.Ordinal) || column.Name == "RelocationNo") || column.Name == DeviceIdColumn(table))
                        continue;
                    string name = Quote(table) + "." + Quote(column.Name);
                    Execute("UPDATE " + Quote(table) + " SET " + Quote(column.Name) + " = (SELECT NewID FROM SyncServer_IDs WHERE DeviceID = @p0 AND OldID = " + name + ")" +
                        " WHERE " + name + " < 0 AND " + name + " IN (SELECT OldID FROM SyncServer_IDs WHERE DeviceID = @p0)" +
                        " AND rowid IN (SELECT GUID FROM SyncServer_Map WHERE DeviceID = @p0 AND TableName = @p1)", deviceId, table);
                }
            }
        }

        /// <summary>The column named after the table: _Orders gives OrderID.</summary>
        private static string DeviceIdColumn(string table)
        {
            string name = table.TrimStart('_');
            return (name.EndsWith("s", StringComparison.Ordinal) ? name.Substring(0, name.Length - 1) : name) + "ID";
        }

        public string GetSentFileHash(string deviceId, string fileName)
        {
            using (SqliteCommand cmd = Command("SELECT Hash FROM SyncServer_SentFiles WHERE DeviceID = @p0 AND FileName = @p1", deviceId, fileName))
                return cmd.ExecuteScalar() as string;
        }

        public void SetSentFileHash(string deviceId, string fileName, string hash)
        {
            Execute("INSERT OR REPLACE INTO SyncServer_SentFiles (DeviceID, FileName, Hash) VALUES (@p0, @p1, @p2)", deviceId, fileName, hash);
        }

        #endregion

        public static string Hash(byte[] data)
        {
            using (SHA1 sha = SHA1.Create())
                return Convert.ToHexString(sha.ComputeHash(data));
        }

        public void Dispose()
        {
            _conn.Dispose();
        }
    }
}
