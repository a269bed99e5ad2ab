/*
 * Stores synchronized tables in a local SQLite file and converts their rows to and from the packed
 * byte records carried by Item objects. InitializeSyncronization must run first: it sets the file
 * path, opens an existing file, deletes it when neither bookkeeping table is found, and loads the
 * state of the last sync. InitializeDatabase then builds the bookkeeping tables for a new file.
 * PutData and GetData share one connection, a per-table column cache and a cache of prepared
 * commands keyed by table name plus a suffix. The layout of every record follows the column order
 * read from the table schema. MarkComplete saves the outcome of the run and closes its sync log
 * entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync;
using Mono.Data.Sqlite;

namespace Fenrovo.CompactFramework.Synchronization.Client
{

    /// <summary> Implementare ISQLHelper pt. SQLite </summary>
    public class NexusSQLiteHelper : INexusSQLHelper, IDisposable
    {
		/// <summary>
		/// Data tables carry LUID, the local autoincrement key, in column 0 and _DIRTY, the change
		/// flag, in column 1, and GUID, when present, as the last column. CreateTableStructure sets
		/// this order, and GetData and the prepared commands index columns by it.
		/// </summary>
		private const string LuidField = "LUID";
		private const string GuidField = "GUID";
		private const string DirtyField = "_DIRTY";
		private const string SchemaDiscoverySql = "PRAGMA table_info({0})";
		/// <summary>
		/// Key in _preparedCommands for the last_insert_rowid query. ExecuteInsert looks it up
		/// directly, so GetLastInsertCmd must already have run on the current connection.
		/// </summary>
		private const string LastRowIdKey = "select_last_insert_rowid";

        private static readonly ILog Log = LogManager.GetLogger(typeof(NexusSQLiteHelper));
        /// <summary>
        /// Reference instant for DateTime values in packed records: WriteValue sends whole seconds
        /// since it, ReadValue adds them back, and it is the default sent for a NULL date.
        /// </summary>
        private static DateTime _timeOrigin = new DateTime(1904, 1, 1);
		private NexusConfiguration _nexusConfig;
		private string _syncCommand;
        private SqliteConnection _conn;
        /// <summary>
        /// The current transaction, or null when none is open. Commands join it only when their
        /// Transaction property is set to it, as PutData's insert, update and delete paths do.
        /// </summary>
        private SqliteTransaction _tran;

        /// <summary>
        /// Column lists per table name, loaded from the schema on first use by GetTableColumns. The
        /// dictionary is created in InitializeSyncronization, so that call must come before any
        /// table access.
        /// </summary>
        private Dictionary<string, TableColumn[]> _tablesStructure;
        /// <summary>
        /// Prepared commands tied to _conn, keyed "&lt;table&gt;_insert", "_update", "_delete",
        /// "_select", "_select_fast" or LastRowIdKey. OpenConnection starts an empty cache and
        /// CloseConnection disposes every entry, because a command belongs to the connection that
        /// prepared it.
        /// </summary>
        private Dictionary<string, SqliteCommand> _preparedCommands;

		private string _databaseFile;
		private string _connectionString;

		/// <summary>
		/// Set to DateTime.Now at initialization. It is the SyncDate key of this run's _SyncLog
		/// row, and MarkComplete saves it as LastSyncDate.
		/// </summary>
		private DateTime _nextSync;
		private DateTime _lastSync;
		private string _lastServerGUID;

		public DateTime NextSync => _nextSync;

		public DateTime LastSync => _lastSync;

		public string LastServerGUID => _lastServerGUID;

		/// <summary>
		/// True when InitializeSyncronization found no usable database file and so opened no
		/// connection.
		/// </summary>
		public bool IsNewDatabase { get; private set; }

		/// <summary>
		/// True when the stored UpdateToAppVersion value is non-empty. MarkComplete clears that
		/// value at the end of the run.
		/// </summary>
		public bool IsDbUpdate { get; private set; }

		#region INexusSQLHelper implementation

		public void InitializeSyncronization(NexusConfiguration config, string syncCommand)
		{
			// Connection string and column cache are set here, so every other method depends on
			// this call. An existing file is opened and checked. A file with _NexusDATA but no
			// _SyncData is migrated by ExistsNexusDataTable. A file with neither is deleted. With
			// a connection open, the server GUID, last sync date and pending version update are
			// read from _SyncData, and a new _SyncLog row is started for this run.
			_nexusConfig = config;
			_syncCommand = syncCommand;
			// Null becomes empty because AddSyncLog binds this value to a NOT NULL column, and
			// AddParameter calls GetType on the value it is given.
			if (_syncCommand == null)
				_syncCommand = string.Empty;
			_databaseFile = config.DatabaseLocation;
			_connectionString = string.Format("Data Source = {0}", _databaseFile);
			if (this.ExistDatabase())
			{
				this.OpenConnection();
				if (!this.ExistsNexusDataTable())
				{
					// Closing first disposes the cached commands and the connection, so the file
					// is not held open when deleted and the later InitializeDatabase starts with
					// no file.
					this.CloseConnection();
					this.DeleteDatabase();
				}
			}
			this._lastSync = DateTime.MinValue;
			_nextSync = DateTime.Now;
			string updateToAppVersion = string.Empty;
			_tablesStructure = new Dictionary<string, TableColumn[]>();
			// With no file, or a deleted one, no connection is open at this point, which marks the
			// database as new.
			IsNewDatabase = !IsOpenConnection();
			if (!IsNewDatabase)
			{
				_lastServerGUID = GetSyncData("ServerGUID");
				string lastSyncDate = GetSyncData("LastSyncDate");
				updateToAppVersion = GetSyncData("UpdateToAppVersion");
				this._lastSync = DateTime.MinValue;
				DateTime dtLastSync;
				// Parsed with the same "s" pattern that MarkComplete writes. A missing or
				// malformed value leaves _lastSync at DateTime.MinValue.
				if (!string.IsNullOrEmpty(lastSyncDate) && DateTime.TryParseExact(lastSyncDate, "s", null, DateTimeStyles.None, out dtLastSync))
					this._lastSync = dtLastSync;
				// Starts this run's log row, keyed by _nextSync. MarkComplete later fills in its
				// end date and error code.
				AddSyncLog();
			}
			IsDbUpdate = !string.IsNullOrEmpty(updateToAppVersion);
		}

		/// <summary>
		/// Validates and creates the database
		/// </summary>
		public void InitializeDatabase()
		{
			// An existing file was already opened by InitializeSyncronization, so it returns here.
			// Only a missing file gets a new connection, which SQLite creates on open, followed by
			// the bookkeeping tables.
			if (this.ExistDatabase())
				return;
			this.OpenConnection();
			this.ExecuteNexusDataInitialization();
		}
		
		/// <summary> Indica daca exista * tabela </summary>
		public bool ExistsTable(string tableName)
		{
			bool exists = false;
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				// Positional ? placeholder. AddParameter ignores its name argument, so values bind
				// in the order they are added.
				comm.CommandText = "SELECT count(*) FROM sqlite_master WHERE type='table' AND name=?";
				comm.CommandType = CommandType.Text;
				// Null becomes an empty string because AddParameter calls GetType on the value. An
				// empty name matches no table, so the result is false.
				AddParameter(comm, "name", tableName ?? string.Empty);
				comm.Prepare();
				object ret = comm.ExecuteScalar();
				if (ret != null)
					exists = Convert.ToInt32(ret) > 0;
			}
			return exists;
		}

		public List<string> GetTables()
		{
			List<string> tables = new List<string>();
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				// Returns every table in the file, the bookkeeping tables _SyncData, _NexusDATA
				// and _SyncLog included, in the order SQLite lists them.
				comm.CommandText = "SELECT name FROM sqlite_master WHERE type='table'";
				comm.CommandType = CommandType.Text;
				comm.Prepare();
				using (SqliteDataReader rdr = comm.ExecuteReader())
				{
					while (rdr.Read())
						tables.Add(rdr.GetString(0));
				}
			}
			return tables;
		}

		/// <summary> Creaza tabel </summary>
		public void CreateTableStructure(string tableName, Item[] items)
		{
			// Each item describes one column. Data.StringValue is the column name, Meta.Type
			// selects the SQL type, Meta.Length gives the length or decimal precision, Meta.GUID
			// gives the decimal scale, and Meta.LUID equal to 0 adds NOT NULL. Every type written
			// here is one that ParseDbType accepts, so GetTableColumnsFromDB can read the table
			// back.
			StringBuilder tableColumns = new StringBuilder();
			// LUID first and _DIRTY second are fixed positions that GetData skips by starting at
			// index 2.
			tableColumns.Append("LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit default 0");
			int nServerGUID = 0;
			string sTypeServerGUID = null;
			foreach (var clientItem in items)
			{
				var columnName = clientItem.Data.StringValue;
				var columnType = clientItem.Meta.Type;
				var columnLength = clientItem.Meta.Length;
				var precission = clientItem.Meta.GUID;
				var columnIsNullable = clientItem.Meta.LUID == 0 ? "NOT NULL" : string.Empty;
				// Counts the SERVER-mode items and keeps the type of the last one. Together they
				// decide whether a trailing GUID column is added.
				if (clientItem.Meta.SyncMode == SyncType.SERVER)
				{
					nServerGUID++;
					sTypeServerGUID = columnType;
				}
				// Types not listed below fall back to int.
				string columnSqlType = "int";
				switch (columnType)
				{
					case "String":
						columnSqlType = string.Format("nvarchar({0}) COLLATE NOCASE", columnLength);
						break;
					case "Bool":
						columnSqlType = "bit";
						break;
					case "DateTime":
						columnSqlType = "datetime";
						break;
					case "Byte":
						columnSqlType = "tinyint";
						break;
					case "Short":
						columnSqlType = "smallint";
						break;
					case "Double":
						columnSqlType = "float";
						break;
					case "ByteArray":
						columnSqlType = "blob";
						break;
					case "Decimal":
						// Example: Length 10 and Meta.GUID 2 give decimal(10,2), which
						// GetTableColumnsFromDB reads back as Precision 10 and Scale 2.
						columnSqlType = string.Format("decimal({0},{1})", columnLength, precission);
						break;
					default:
						break;
				}
				tableColumns.AppendFormat(",{0} {1} {2}", QuoteIdentifier(columnName), columnSqlType, columnIsNullable);
			}
			// Example: one SERVER item of any type other than String adds no GUID column. One
			// String item, or two items of any type, append "GUID int" as the last column, which
			// is the position that GetData, ExecuteInsert and ExecuteUpdate check.
			if (nServerGUID > 1 || sTypeServerGUID == "String")
				tableColumns.Append(", GUID int");
			SqliteCommand comm = this._conn.CreateCommand();
			comm.CommandText = string.Format("CREATE TABLE {0} ( {1} )", QuoteIdentifier(tableName), tableColumns);
			comm.CommandType = CommandType.Text;
			comm.Prepare();
			comm.ExecuteNonQuery();
			comm.Dispose();
		}

		public bool ExistsNexusDataTable()
		{
			// _SyncData is the current key/value store. If only the single-row _NexusDATA table
			// exists, _SyncData is created and filled from that row, so later reads all go through
			// GetSyncData. _NexusDATA itself is kept.
			var tableExists = ExistsTable("_SyncData");
			if (tableExists)
				return true;
			tableExists = ExistsTable("_NexusDATA");
			if (tableExists)
			{
				// Create new _SyncData & populate it from _NexusDATA
				using (SqliteCommand comm = this._conn.CreateCommand())
				{
					// Same schema that ExecuteNexusDataInitialization creates for a new database.
					comm.CommandText = "CREATE TABLE _SyncData (ID INTEGER PRIMARY KEY AUTOINCREMENT, Property nvarchar(64) not null,  Value nvarchar(256))";
					comm.CommandType = CommandType.Text;
					comm.Prepare();
					comm.ExecuteNonQuery();
				}

				using (SqliteCommand comm = this._conn.CreateCommand())
				{
					comm.CommandText = "SELECT ServerGUID,  Name, Version, LastSync, LastSyncError int, Owner, DeviceID FROM _NexusDATA";
					comm.CommandType = CommandType.Text;
					comm.Prepare();
					// Only the first row is read. ExecuteNexusDataInitialization creates
					// _NexusDATA with exactly one row.
					using (SqliteDataReader rdr = comm.ExecuteReader(CommandBehavior.SingleRow))
					{
						if (rdr.Read())
						{
							string sOwner = String.Empty;
							string sName = string.Empty;
							string sVersion = string.Empty;
							string sDeviceID = string.Empty;

							string sServerGUID = string.Empty;

							DateTime lastSync = DateTime.MinValue;

							sServerGUID = rdr.GetString(0);
							sName = rdr.GetString(1);
							sVersion = rdr.GetString(2);
							// LastSync is parsed into a local, and LastSyncError is read on the
							// next line. Neither is copied to _SyncData: only server GUID, name,
							// version, owner and device id are.
							if (!rdr.IsDBNull(3))
								DateTime.TryParse(rdr.GetString(3), out lastSync);
							rdr.GetInt32(4);
							sOwner = rdr.GetString(5);
							sDeviceID = rdr.GetString(6);

							UpdateSyncData("ServerGUID", sServerGUID);
							UpdateSyncData("AppName", sName);
							UpdateSyncData("AppVersion", sVersion);
							UpdateSyncData("Owner", sOwner);
							UpdateSyncData("DeviceID", sDeviceID);
						}
						rdr.Close();
					}
				}
			}
			return tableExists;
		}

		public void DeleteNexusDataTable()
		{
			// Drops the three bookkeeping tables in the order _SyncData, _NexusDATA, _SyncLog,
			// each with its own command. A DROP without IF EXISTS expects its table to be present.
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				comm.CommandText = "DROP TABLE _SyncData";
				comm.CommandType = CommandType.Text;
				comm.Prepare();
				comm.ExecuteNonQuery();
			}
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				comm.CommandText = "DROP TABLE _NexusDATA";
				comm.CommandType = CommandType.Text;
				comm.Prepare();
				comm.ExecuteNonQuery();
			}
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				comm.CommandText = "DROP TABLE _SyncLog";
				comm.CommandType = CommandType.Text;
				comm.Prepare();
				comm.ExecuteNonQuery();
			}
		}

		/// <summary> Creaza structura interna a framework-ului </summary>
		protected int ExecuteNexusDataInitialization()
		{
			// ExistsNexusDataTable may migrate _NexusDATA into _SyncData before this drop, and the
			// drop then removes both. After it, _NexusDATA gets one row with an empty server GUID,
			// NULL LastSync, LastSyncError -1 and the configured owner and device id. _SyncData
			// gets Owner and DeviceID, and a _SyncLog row is opened. The method always returns 1.
			if (this.ExistsNexusDataTable())
				this.DeleteNexusDataTable();
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				comm.CommandText = "CREATE TABLE _NexusDATA (ServerGUID nvarchar(64) not null,  Name nvarchar(32) not null default '', Version nvarchar(32) not null default '', LastSync datetime, LastSyncError int, Owner nvarchar(64) not null, DeviceID nvarchar(64) not null )";
				comm.CommandType = CommandType.Text;
				comm.Prepare();
				comm.ExecuteNonQuery();
			}
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				// This single row is the one that MarkComplete's UPDATE, which has no WHERE
				// clause, rewrites at the end of each run.
				comm.CommandText = "INSERT INTO _NexusDATA (ServerGUID, Name, Version, LastSync, LastSyncError, Owner, DeviceID) VALUES ('', '', '', NULL, -1, ?, ?)";
				comm.CommandType = CommandType.Text;
				AddParameter(comm, "Owner", this._nexusConfig.UserName);
				AddParameter(comm, "DeviceID", Device.Current.Id);
				comm.Prepare();
				comm.ExecuteNonQuery();
			}
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				comm.CommandText = "CREATE TABLE _SyncData (ID INTEGER PRIMARY KEY AUTOINCREMENT, Property nvarchar(64) not null,  Value nvarchar(256))";
				comm.CommandType = CommandType.Text;
				comm.Prepare();
				comm.ExecuteNonQuery();
			}
			UpdateSyncData("Owner", this._nexusConfig.UserName);
			UpdateSyncData("DeviceID", Device.Current.Id);
			// Add log entry table
			AddSyncLog();
			return 1;
		}

		private string GetSyncData(string property)
		{
			// Returns null when the property has no row or its value is NULL. Property has no
			// unique constraint, but UpdateSyncData inserts only when its UPDATE matched nothing,
			// which keeps one row per property.
			string value = null;
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				comm.CommandText = string.Format("SELECT Value FROM _SyncData WHERE Property = ?");
				AddParameter(comm, "Property", property);
				comm.Prepare();
				using (SqliteDataReader rdr = comm.ExecuteReader())
				{
					if (rdr.Read() && !rdr.IsDBNull(0))
						value = rdr.GetString(0);
				}
			}
			return value;
		}

		private void UpdateSyncData(string property, string value)
		{
			// Upsert in two steps: UPDATE first, then INSERT only when no row matched. Null values
			// are bound as DBNull.Value because AddParameter cannot take a null reference.
			int rows = 0;
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				comm.CommandText = string.Format("UPDATE _SyncData SET Value = ? WHERE Property = ?");
				// Value comes first in this SQL and is added first, because AddParameter binds by
				// position.
				AddParameter(comm, "Value", (value == null ? (object)DBNull.Value : value));
				AddParameter(comm, "Property", property);
				comm.Prepare();
				rows = comm.ExecuteNonQuery();
			}
			if (rows == 0)
			{
				using (SqliteCommand comm = this._conn.CreateCommand())
				{
					comm.CommandText = string.Format("INSERT INTO _SyncData (Property, Value) VALUES (?, ?)");

					// Property comes first here, matching the column order of the INSERT.
					AddParameter(comm, "Property", property);
					AddParameter(comm, "Value", (value == null ? (object)DBNull.Value : value));
					comm.Prepare();
					rows = comm.ExecuteNonQuery();
				}
			}
		}

		public void DeleteAllRecords(string tableName)
		{
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				// Two statements in one command. The first clears the table. The second removes
				// its sqlite_sequence row so the AUTOINCREMENT LUID of an emptied table starts
				// again from 1. The table name is quoted in the DELETE but bound as a value in the
				// sequence lookup.
				comm.CommandText = string.Format("DELETE FROM {0};DELETE FROM sqlite_sequence WHERE name=?", QuoteIdentifier(tableName));
				AddParameter(comm, "name", tableName);
				comm.ExecuteNonQuery();
			}
		}

		public void DeleteTable(string tableName)
		{
			// Evicts the cached column list and every cached command for the table before dropping
			// it. A table later recreated under the same name is then read and prepared afresh
			// instead of reusing SQL built for the old columns.
			if (this._tablesStructure != null)
				this._tablesStructure.Remove(tableName);
			if (this._preparedCommands != null)
			{
				foreach (var suffix in new[] { "_insert", "_delete", "_update", "_select", "_select_fast" })
				{
					SqliteCommand cached;
					if (this._preparedCommands.TryGetValue(tableName + suffix, out cached))
					{
						cached.Dispose();
						this._preparedCommands.Remove(tableName + suffix);
					}
				}
			}
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				comm.CommandText = "DROP TABLE " + QuoteIdentifier(tableName);
				comm.Prepare();
				comm.ExecuteNonQuery();
			}
		}

		public void MarkComplete (string nexusServerGUID, int errorCode)
		{
			// Does nothing when no connection is open or no bookkeeping table exists. Otherwise
			// _nextSync becomes _lastSync and is saved as LastSyncDate, together with the server
			// GUID, configured URL, receive folder, application name and version, and error code.
			if (!this.IsOpenConnection())
				return;
			if (!ExistsNexusDataTable())
				return;

			var syncEndDate = DateTime.Now;
			_lastSync = _nextSync;
			// A null server GUID is stored as an empty string, both here and in the _NexusDATA
			// update below.
			UpdateSyncData("ServerGUID", (nexusServerGUID == null ? string.Empty : nexusServerGUID));
			UpdateSyncData("ServerURL", _nexusConfig.SyncUrl);
			UpdateSyncData("ReceiveFolder", _nexusConfig.ReceiveFilesFolder);
			UpdateSyncData("AppName", _nexusConfig.ApplicationName);
			UpdateSyncData("AppVersion", _nexusConfig.ApplicationVersion);
			// Uses the same "s" pattern that TryParseExact reads in InitializeSyncronization.
			// MinValue is stored as NULL.
			UpdateSyncData(	"LastSyncDate", (_nextSync == DateTime.MinValue ? null : _nextSync.ToString("s")));
			UpdateSyncData("LastSyncError", errorCode.ToString());
			if (IsDbUpdate)
				UpdateSyncData("UpdateToAppVersion", string.Empty);

			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				// No WHERE clause, so every _NexusDATA row is rewritten. That is the single row
				// created at initialization.
				comm.CommandText = "UPDATE _NexusDATA SET ServerGUID = ?, Name=?, [Version]=?, LastSync=?, LastSyncError=?";
				AddParameter(comm, "ServerGUID", (nexusServerGUID == null ? string.Empty : nexusServerGUID));
				AddParameter(comm, "Name", this._nexusConfig.ApplicationName);
				AddParameter(comm, "Version", this._nexusConfig.ApplicationVersion);
				AddParameter(comm, "LastSync", (_nextSync == DateTime.MinValue ? (object)DBNull.Value : _nextSync));
				AddParameter(comm, "LastSyncError", errorCode);
				comm.CommandType = CommandType.Text;
				comm.ExecuteNonQuery();
			}

			// The end date was captured before the writes above, so the log's SyncEndDate does not
			// include the time these updates took.
			UpdateSyncLog(syncEndDate, errorCode);
		}
		#endregion

		public ArrayList GetData(string tableName, bool fastSync)
        {
            // Turns each row into an Item. Meta holds the LUID from column 0. Data holds a packed
            // record: a null bitmap followed by the non-null field values, which WriteValue writes
            // in column order. LUID, _DIRTY and a trailing GUID column are not packed. With
            // fastSync, only rows with _DIRTY=1 are returned.
            ArrayList data = new ArrayList();
            var cmd = this.GetPreparedSelect(tableName, fastSync);
            TableColumn[] cols = this.GetTableColumns(tableName);

            // fieldFirstIdx 2 skips LUID and _DIRTY. fieldLastIdx is exclusive.
            int fieldFirstIdx = 2;
            int fieldLastIdx = cols.Length;
            int guidIdx = fieldLastIdx - 1;
            // Only a column named GUID in the last position is excluded. A GUID column anywhere
            // else would be packed as an ordinary field.
            if (cols[guidIdx].Name != GuidField)
                guidIdx = -1;
            else
                fieldLastIdx--;

            using (SqliteDataReader rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                {
                    using (MemoryStream buff = new MemoryStream())
                    {
                        Protocol.HiveSync.Meta meta = new Meta() { LUID = rdr.GetInt32(0) };
                        // One bit per packed field, rounded up to whole bytes. Example: 13 columns
                        // ending in GUID give fields 2..11, ten fields, and (12 - 2 - 1) / 8 + 1 =
                        // 2 bytes.
                        var utilityByte = new byte[(fieldLastIdx - fieldFirstIdx - 1) / 8 + 1];
                        // Zeros are written first to reserve room for the bitmap. Its bits are
                        // known only after the loop, so it is copied over the start of the
                        // finished buffer below.
                        buff.Write(utilityByte, 0, utilityByte.Length);

                        for (int idx = fieldFirstIdx; idx < fieldLastIdx; idx++)
                        {
                            // In the example above, field 11 sets bit (11 - 2) % 8 = 1 of byte (11
                            // - 2) / 8 = 1. A null field writes no value bytes, so a reader must
                            // check the bit before reading.
                            if (rdr.IsDBNull(idx))
                                utilityByte[(idx - fieldFirstIdx) / 8] |= (byte)(1 << ((idx - fieldFirstIdx) % 8));
                            else
                                WriteValue(buff, rdr.GetValue(idx), cols[idx]);
                        }
                        var bytesS = buff.ToArray();
						utilityByte.CopyTo(bytesS, 0); // sa i dai array existent
                        data.Add(new Item(meta, new Protocol.HiveSync.Data(bytesS)));
                    } // end using stream
                }
            }     
            return data;
        }
        /// <summary> Insereaza sau update record </summary>
        /// <param name="tableName"> table name </param>
        /// <param name="items"> data to be inserted </param>
        public ArrayList PutData(string tableName, Item[] items)
        {
            // Applies a batch of received items in one transaction and returns a map item (new
            // LUID, GUID) for each inserted row. A LUID above Int32.MinValue targets an existing
            // row: UPDATE and INSERT try an update by LUID and insert when no row matched, and
            // DELETE removes the row. A LUID of Int32.MinValue means insert, unless the action is
            // DELETE. Any exception rolls back the whole batch and is rethrown with the table name
            // and LUID.
            Item currentItem = null;            
            // An empty batch returns an empty list without opening a transaction.
            if (items.Length == 0)
                return new ArrayList();
            // Loads and caches the column list that ExecuteInsert and ExecuteUpdate use to build
            // their prepared commands.
            this.GetTableColumns(tableName);
            var maps = new ArrayList(items.Length);
            try
            {
                this.BeginTransaction();
                // Must run before any ExecuteInsert, which reads the LastRowIdKey entry from
                // _preparedCommands directly and would throw KeyNotFoundException if it were
                // missing.
                var cmd = GetLastInsertCmd();
                cmd.Prepare();
                for (int i = 0; i < items.Length; i++)
                {
                    currentItem = items[i];                    
                    if (currentItem.Meta.LUID > Int32.MinValue)
                    {
                        // in cazul acesta este o operatie update sau delete
                        ReqClientAction act = currentItem.Meta.Action;
                        if (act == ReqClientAction.UPDATE || act == ReqClientAction.INSERT)
                        {
                            byte[] data = new byte [currentItem.Data.Value.Count()];
                            currentItem.Data.Value.CopyTo(data, 0);
                            int updateResult = this.ExecuteUpdate(tableName, currentItem.Data.Value, currentItem.Meta.LUID, currentItem.Meta.GUID);
                            // Zero rows means no row has that LUID. The item is then inserted
                            // under a new LUID, and a mapping reports that LUID with the item's
                            // GUID. A successful update adds no mapping.
                            if (updateResult == 0)
                            {
                                int newId = this.ExecuteInsert(tableName, data, currentItem.Meta.GUID);
                                // ExecuteInsert never returns -1, so this branch does not run as
                                // things stand.
                                if (newId == -1)
                                {
                                    newId = Convert.ToInt32(cmd.ExecuteScalar());
                                }
                                maps.Add(this.CreateMapItem(newId, currentItem.Meta.GUID));                                
                            }
						}
						else if (act == ReqClientAction.DELETE)
						{
							this.ExecuteDelete(tableName, currentItem.Meta.LUID);
						}
					}
                    else if (currentItem.Meta.Action != ReqClientAction.DELETE)
					{
						int newId = this.ExecuteInsert(tableName, currentItem.Data.Value, currentItem.Meta.GUID);
						if (newId == -1)
						{
							newId = Convert.ToInt32(cmd.ExecuteScalar());
						}
						maps.Add(this.CreateMapItem(newId, currentItem.Meta.GUID));
					}
				}
                this.CommitTransaction();                
                return maps;
            }
            catch (Exception ex)
            {
                this.RollbackTransaction();
                // currentItem is still null if the failure came before the loop, for example in
                // BeginTransaction, and the null-conditional keeps building the message from
                // throwing.
                throw new Exception(String.Format("PutData Table:{0} Item LUID {1}",tableName,currentItem?.Meta?.LUID), ex);
            }
        }
        /// <summary> Ia din tabela date de mapping [KEY-GUID] pt. tabela data</summary>
        /// <param name="tableName"> nume tabela</param>
        public ArrayList GetMappings(string tableName, string fieldGUID)
        {
            // Returns (LUID, key) pairs for rows whose key column is not NULL. The key column
            // defaults to GUID when none is given. A missing connection gives an empty list. An
            // error is logged, and the pairs collected up to that point are returned.
            ArrayList mappings = new ArrayList();
            
            if (this._conn == null)
                   return mappings;
            if (string.IsNullOrEmpty(fieldGUID))
                fieldGUID = GuidField;
            try
            {
                using (SqliteCommand comm = this._conn.CreateCommand())
                {
                    comm.CommandText = string.Format("SELECT LUID, {1} FROM {0} WHERE {1} IS NOT NULL", QuoteIdentifier(tableName), QuoteIdentifier(fieldGUID));
                    comm.CommandType = CommandType.Text;
                    comm.Prepare();
                    using (SqliteDataReader rdr = comm.ExecuteReader())
                    {
                        while(rdr.Read())
                           mappings.Add(this.CreateMapItem(rdr.GetInt32(0),rdr.GetInt32(1)));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetMappings " + tableName + " " + fieldGUID + " ");
            }
            return mappings;
        }
        public void RollbackTable(string tableName)
        {
        }
		public int ResetDirty(string tableName)
		{
			// Sets _DIRTY to 0 on every row and returns the number of rows updated. It joins the
			// current transaction when one is open and otherwise runs on its own.
			int result;
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				comm.CommandText = string.Format("UPDATE {0} SET _DIRTY = 0", QuoteIdentifier(tableName));
				comm.CommandType = CommandType.Text;
				comm.Transaction = this._tran;
				comm.Prepare();
				result = comm.ExecuteNonQuery();
			}
			return result;
		}

		#region Prepared commands

		private SqliteCommand GetPreparedInsert(string tableName)
        {
            // Builds and caches an INSERT with one positional parameter per column except LUID and
            // _DIRTY, in schema order. Parameter i therefore matches the i-th packed field, and a
            // trailing GUID column becomes the last parameter. String and binary parameters get
            // their size from MaxLength, and a MaxLength above 8000 is added as Binary with size
            // 65535.
            string cacheKey = string.Format("{0}_insert", tableName);
            SqliteCommand comm;
            if (this._preparedCommands.TryGetValue(cacheKey, out comm))
                return comm;
            TableColumn[] cols = this.GetTableColumns(tableName);
            List<string> colNames = new List<string>();
            List<string> colValues = new List<string>();
            foreach (TableColumn col in cols.Where(p => p.Name != LuidField && p.Name != DirtyField))
            {
                colNames.Add(QuoteIdentifier(col.Name));
                colValues.Add("?");
            }
            comm = this._conn.CreateCommand();
            comm.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", QuoteIdentifier(tableName), string.Join(",", colNames), string.Join(",", colValues));
            comm.CommandType = CommandType.Text;
            foreach (var col in cols)
            {
				if (col.Name == LuidField || col.Name == DirtyField) continue;
                switch (col.Type)
                {
                    case DbType.Binary:
                    case DbType.String:                        
                            if (col.MaxLength == null)
                                comm.Parameters.Add(col.Name, col.Type);
                            else
                            if (col.MaxLength > 8000)
                                comm.Parameters.Add(col.Name, DbType.Binary, 65535);
                            else
                                comm.Parameters.Add(col.Name, col.Type, col.MaxLength.Value);                        
                        break;
                    default:
                        comm.Parameters.Add(col.Name, col.Type);
                        break;
                }
            }
            // Prepared once per table per connection. Later calls only set parameter values.
            comm.Prepare();
            this._preparedCommands.Add(cacheKey, comm);
            return comm;
        }

        private SqliteCommand GetPreparedDelete(string tableName)
        {
            // Cached DELETE by LUID with a single Int32 parameter named LUID, which ExecuteDelete
            // sets by name.
            string cacheKey = string.Format("{0}_delete", tableName);
            SqliteCommand comm;
            if (this._preparedCommands.TryGetValue(cacheKey, out comm))
                return comm;
            comm = this._conn.CreateCommand();
            comm.CommandText = string.Format("DELETE FROM {0} WHERE LUID=?", QuoteIdentifier(tableName));
            comm.Parameters.Add(LuidField, DbType.Int32);
            comm.Prepare();
            this._preparedCommands.Add(cacheKey, comm);
            return comm;
        }

        private SqliteCommand GetPreparedUpdate(string tableName)
        {
            // Same parameters as the insert, plus a final LUID parameter for the WHERE clause.
            // ExecuteUpdate therefore finds LUID at Count - 1, and a GUID column, if any, at Count
            // - 2.
            string cacheKey = string.Format("{0}_update", tableName);
            SqliteCommand comm;
            if (this._preparedCommands.TryGetValue(cacheKey, out comm))
                return comm;
            TableColumn[] cols = this.GetTableColumns(tableName);
            var setr = cols.Where(p => p.Name != LuidField && p.Name != DirtyField).Select(p => " " + QuoteIdentifier(p.Name) + "=?").ToArray();
            comm = this._conn.CreateCommand();
            comm.CommandText = string.Format("UPDATE {0} SET {1} WHERE LUID=?", QuoteIdentifier(tableName), string.Join(",",setr));
            comm.CommandType = CommandType.Text;

            foreach (var col in cols)
            {
                if (col.Name == LuidField || col.Name == DirtyField) continue;
                switch (col.Type)
                {
                    case DbType.Binary:
                    case DbType.String:
                        if (col.MaxLength == null)
                            comm.Parameters.Add(col.Name, col.Type);
                        else if (col.MaxLength > 8000)
                            comm.Parameters.Add(col.Name, DbType.Binary, 65535);
                        else
                            comm.Parameters.Add(col.Name, col.Type, col.MaxLength.Value);
                        break;
                    default:
                        comm.Parameters.Add(col.Name, col.Type);
                        break;
                }
            }
            comm.Parameters.Add(LuidField, DbType.Int32);
            comm.Prepare();
            this._preparedCommands.Add(cacheKey, comm);
            return comm;
        }

        /// <summary> Extrage datele din buffer si le pune in parametri SQL </summary>
        private void ExtractFieldsToCmdParams(byte[] data, SqliteCommand cmd, int beginIdx, int endIdx)
        {
            // cati octeti ocupa maskarea campurilor nule
            int currentPos = (endIdx - beginIdx - 1) / 8 + 1;
            // in cine se tine tabela de biti
            int utilityByteIdx = 0;
            // Reads a record in GetData's layout into parameters beginIdx to endIdx - 1.
            // currentPos starts just after the bitmap. A set bit gives DBNull and consumes no
            // bytes, and a clear bit reads one value of the parameter's DbType. Example: ten
            // fields give a 2-byte bitmap, so values start at offset 2. With beginIdx equal to
            // endIdx the bitmap size still comes out as 1, because -1 / 8 is 0 in C#.
            for (int i = beginIdx; i < endIdx; i++)
            {
                SqliteParameter param = cmd.Parameters[i];
                // utilityByteIdx counts from 0 however large beginIdx is. Callers pass beginIdx 0,
                // so bit n belongs to parameter n.
                if ((data[(utilityByteIdx) / 8] >> ((utilityByteIdx) % 8) & 1) == 1)
                    param.Value = DBNull.Value;
				else if (currentPos < data.Length)
					param.Value = ReadValue(data, param.DbType, ref currentPos);
				else {
					// When the record runs out before the parameter list does, each remaining
					// non-null field is set to NULL and logged, instead of reading past the
					// buffer.
					param.Value = DBNull.Value;
					Log.Error("Missing received value for parameter {0} in sql command {1}", param.ParameterName, cmd.CommandText);
				}
                utilityByteIdx++;
            }
        }

		public int ExecuteInsert(string tableName, byte[] data, int guid)
		{
			// The cached INSERT is filled from the packed data. When GUID is the last parameter,
			// it takes the guid argument instead of a packed value. The new LUID comes from
			// last_insert_rowid inside the same transaction.
			SqliteCommand cmd = this.GetPreparedInsert(tableName);
			int lastParamIdx = cmd.Parameters.Count - 1;
			if (cmd.Parameters[lastParamIdx].ParameterName == GuidField)
			{
				cmd.Parameters[lastParamIdx].Value = guid;
				this.ExtractFieldsToCmdParams(data, cmd, 0, cmd.Parameters.Count - 1);
			}
			else
			{
				this.ExtractFieldsToCmdParams(data, cmd, 0, cmd.Parameters.Count);
			}
			try
			{
				cmd.Transaction = this._tran;
				var rows = cmd.ExecuteNonQuery();
				// A rowcount other than 1 skips the rowid lookup and returns 0.
				if (rows == 1)
				{
					var command = _preparedCommands[LastRowIdKey];
					command.Transaction = this._tran;
					// last_insert_rowid belongs to the connection, so it is read straight after
					// this insert, before another insert can change it.
					return Convert.ToInt32(command.ExecuteScalar());
				}
			}
			catch (Exception)
			{
				// When the insert throws, the existing row is looked up by its ID parameter, or
				// failing that by GUID, and that row's LUID is returned. With neither parameter,
				// or no matching row, the original exception is rethrown.
				string keyCol = null;
				int keyVal = 0;
				if (cmd.Parameters.Contains("ID"))
				{
					keyCol = QuoteIdentifier("ID");
					// ID is tried before GUID. Its value is the one just bound from the packed
					// data. Example: ID 42 gives SELECT LUID ... WHERE "ID" = 42.
					keyVal = Convert.ToInt32(cmd.Parameters["ID"].Value);
				}
				else if (cmd.Parameters.Contains(GuidField))
				{
					keyCol = QuoteIdentifier(GuidField);
					keyVal = guid;
				}
				if (keyCol == null)
					throw;
				using (SqliteCommand comm = this._conn.CreateCommand())
				{
					comm.CommandText = string.Format(" SELECT LUID FROM {0} WHERE {1} = {2} ", QuoteIdentifier(tableName), keyCol, keyVal);
					comm.CommandType = CommandType.Text;
					object luid = comm.ExecuteScalar();
					if (luid != null && luid != DBNull.Value)
						return Convert.ToInt32(luid);
				}
				throw;
			}

			// Returns 0 when the insert changed no row; a failed insert with no matching row throws.
			return 0;
		}
		public int ExecuteUpdate(string tableName, byte[] data, int luid, int guid)
		{
			// Returns the number of rows changed: 1 when the LUID exists, since LUID is the
			// primary key, and 0 otherwise, which PutData takes to mean the item must be inserted.
			SqliteCommand cmd = this.GetPreparedUpdate(tableName);
			// LUID goes into the final parameter, which is bound to WHERE LUID=?.
			cmd.Parameters[cmd.Parameters.Count - 1].Value = luid;
			int lastParamIdx = cmd.Parameters.Count - 2;
			if (cmd.Parameters[lastParamIdx].ParameterName == GuidField)
			{
				cmd.Parameters[lastParamIdx].Value = guid;
				this.ExtractFieldsToCmdParams(data, cmd, 0, cmd.Parameters.Count - 2);
			}
			else
			{
				this.ExtractFieldsToCmdParams(data, cmd, 0, cmd.Parameters.Count - 1);
			}
			try
			{
				cmd.Transaction = this._tran;
				return cmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		public int ExecuteDelete(string tableName, int key)
		{
			// Runs inside the current transaction and returns 0 when no row had that LUID.
			SqliteCommand cmd = this.GetPreparedDelete(tableName);
			cmd.Parameters[LuidField].Value = key;
			cmd.Transaction = this._tran;
			return cmd.ExecuteNonQuery();
		}
		#endregion

		private TableColumn[] GetTableColumns(string tableName)
        {
            TableColumn[] tableColumns = null;
            // The schema is read once per table name and cached until DeleteTable removes it. A
            // column change made by any other path is not seen by later calls.
            if (!this._tablesStructure.TryGetValue(tableName, out tableColumns))
            {
                tableColumns = this.GetTableColumnsFromDB(tableName);
                this._tablesStructure.Add(tableName, tableColumns);
            }
            return tableColumns;
        }

        private TableColumn[] GetTableColumnsFromDB(string tableName)
        {
			List<TableColumn> cols = new List<TableColumn>();
			using (SqliteCommand comm = this._conn.CreateCommand())
            {
                comm.CommandType = CommandType.Text;
                comm.CommandText = string.Format(SchemaDiscoverySql, QuoteIdentifier(tableName));
                using (IDataReader rdr = comm.ExecuteReader())
                {
                    while(rdr.Read())
                    {
                        string columnName = rdr.GetString(1);
                        string columnStringType = rdr.GetString(2);

                        int? maxLength = null;
                        int? precision = null;
                        int? scale = null;

                        // The declared type is split on parentheses. "nvarchar(50)" gives type
                        // nvarchar and MaxLength 50. "decimal(10,2)" gives Precision 10 and Scale
                        // 2. A type without parentheses has neither.
                        if (columnStringType.IndexOf('(') != -1)
                        {
                            string[] s = columnStringType.Split(new char[] { '(', ')' });
                            columnStringType = s[0].Trim();
                            if (s[1].IndexOf(',') == -1)
                                maxLength = Convert.ToInt32(s[1].Trim());
                            else
                            {
                                string[] s2 = s[1].Trim().Split(',');
                                precision = Convert.ToInt32(s2[0].Trim());
                                scale = Convert.ToInt32(s2[1].Trim());
                            }
                        }

                        // ParseDbType maps the bare type name and throws for names it does not
                        // know, which aborts reading the whole table.
                        TableColumn newCol = new TableColumn(columnName, this.ParseDbType(columnStringType));
                        // A not-null flag of 0 marks the column nullable.
                        newCol.IsNullable = rdr.GetByte(3) == 0 ? true : false;
                        newCol.MaxLength = maxLength;
                        newCol.Precision = precision;
                        newCol.Scale = scale;
                        cols.Add(newCol);
                    } // end while
                }
            } // end using
            return cols.ToArray();
        }

		private SqliteCommand GetPreparedSelect(string tableName, bool fastSync)
        {
            // SELECT * returns columns in schema order, the same order GetData uses to index the
            // cached column list. Each table has two cached variants, the full select and the
            // dirty-only select.
            string cacheKey = string.Format("{0}_select{1}", tableName, (fastSync? "_fast" :""));
            if (this._preparedCommands.ContainsKey(cacheKey))
                return this._preparedCommands[cacheKey];
            this.GetTableColumns(tableName);
            SqliteCommand comm = this._conn.CreateCommand();
            comm.CommandText = string.Format("SELECT * FROM {0} {1}", QuoteIdentifier(tableName), (fastSync ? "WHERE _DIRTY=1" : ""));
            comm.CommandType = CommandType.Text;
            comm.Prepare();
            this._preparedCommands.Add(cacheKey, comm);
            return comm;
        }

        /// <summary>
        /// Appends one field in the packed format. Strings and binary values are a 2-byte length
        /// followed by the bytes. Int16 and UInt16 take 2 bytes; Int32, UInt32 and DateTime take 4;
        /// Boolean, Byte and StringFixedLength take 1; Double takes 8; Decimal uses BinDecimal
        /// bytes at the column's scale. Other types write nothing. DBNull is first replaced by the
        /// default for its DbType.
        /// </summary>
        private void WriteValue(Stream stream, object value, TableColumn column)
        {
            // solutia asta cu silent conversion e data de faptul ca sqlite nu prea are tipuri de date definibile de user
            // cum orm-ul asta e destinat in primul rand sadowbase mi-am permis...
            if (value is DBNull)            
                value = GetDefaultTypeValue(column.Type);            
            byte[] valueBuff;
            switch (column.Type)
            {
                case DbType.String:
                    // A null result from the conversion is sent as length 0, which ReadValue reads
                    // back as a zero-length string.
                    byte[] charsBytes = StringUtils.StringToASCIIArray(Protocol.HiveSync.Data.CodePage, (string)value);
                    if (charsBytes != null)
                    {
                        valueBuff = TypeUtil.HostToNetUInt16((UInt16)charsBytes.Length);
                        stream.Write(valueBuff, 0, valueBuff.Length);
                        stream.Write(charsBytes, 0, charsBytes.Length);
                    }
                    else
                    {
                        valueBuff = TypeUtil.HostToNetUInt16(0);
                        stream.Write(valueBuff, 0, valueBuff.Length);
                    }
                    break;
                case DbType.Int16:
                    valueBuff = TypeUtil.HostToNetInt16(Convert.ToInt16(value));                    
                    stream.Write(valueBuff, 0, valueBuff.Length);
                    break;
                case DbType.UInt16:
                    valueBuff = TypeUtil.HostToNetUInt16(Convert.ToUInt16(value));
                    stream.Write(valueBuff, 0, valueBuff.Length);
                    break;
                case DbType.Int32:
                    valueBuff = TypeUtil.HostToNetInt32(Convert.ToInt32(value));                    
                    stream.Write(valueBuff, 0, valueBuff.Length);
                    break;
                case DbType.UInt32:
                    valueBuff = TypeUtil.HostToNetUInt32(Convert.ToUInt32(value));
                    stream.Write(valueBuff, 0, valueBuff.Length);
                    break;
                case DbType.Boolean:
                    stream.WriteByte(Convert.ToByte((Convert.ToBoolean(value) ? 1 : 0)));
                    break;
                case DbType.StringFixedLength:
                    stream.WriteByte(Convert.ToByte(value));                    
                    break;
                case DbType.Byte:
                    stream.WriteByte(Convert.ToByte(value));                    
                    break;
                case DbType.Double:                    
                    valueBuff = TypeUtil.HostToNetDouble(Convert.ToDouble(value)); // Poti pune aici orice Type Convertible
                    stream.Write(valueBuff, 0, valueBuff.Length);                    
                    break;
                case DbType.DateTime:
                    try
                    {
                        // Example: a value 90.7 seconds after _timeOrigin is sent as 90, because
                        // the cast to UInt32 drops fractions of a second.
                        valueBuff = TypeUtil.HostToNetUInt32((UInt32)(Convert.ToDateTime(value, CultureInfo.InvariantCulture)- _timeOrigin).TotalSeconds);
                        stream.Write(valueBuff, 0, valueBuff.Length);
                    }
                    catch (Exception ex)
                    {                        
                        throw new Exception(String.Format("Exception ConvertDateTime:'{0}', Type:'{1}'",value.ToString(),value.GetType().ToString()),ex);
                    }
                    break;
                case DbType.Binary:
                case DbType.Object:
                    if (value != null)
                    {
                        byte[] valueBin = (byte[])value;
                        // 65535 is the largest length the 2-byte prefix can hold, so larger arrays
                        // throw instead of being truncated.
                        if (valueBin.Length > 65535)
                            throw new Exception("Imagine mai mare de 64KB!");
                        stream.Write(TypeUtil.HostToNetUInt16((UInt16)valueBin.Length), 0, 2);
                        stream.Write(valueBin, 0, valueBin.Length);
                    }
                    else
                        stream.Write(TypeUtil.HostToNetUInt16(0), 0, 2);                    
                    break;
                case DbType.Decimal:
                    // Scale comes from the declared decimal(p,s) type. A null Scale converts to 0.
                    BinDecimal bindecimal = new BinDecimal(Convert.ToDecimal(value), Convert.ToByte(column.Scale));
                    valueBuff = bindecimal.GetBytes();
                    stream.Write(valueBuff, 0, valueBuff.Length);
                    break;
                default:                    
                    break;
            }
        }

        private object ReadValue(byte[] buffer, DbType type, ref int currentPos)
        {
            // Inverse of WriteValue. It reads one field at currentPos and advances it by the bytes
            // used, so consecutive calls walk the record. An unknown type returns null without
            // advancing.
            object result = null;                        
            switch (type)
            {
                case DbType.String:
                    result = TypeUtil.NetToHostUInt16(buffer, currentPos);
                    currentPos += 2;
                    // Example: a length prefix of 3 reads the next 3 bytes as the string, and
                    // currentPos moves 2 + 3 = 5 bytes in total.
                    int size = Convert.ToInt32(result);
                    result = StringUtils.ASCIIArrayToString(Protocol.HiveSync.Data.CodePage, buffer, currentPos, size);
                    currentPos += size;
                    break;
                case DbType.Int16:
                    result = TypeUtil.NetToHostInt16(buffer, currentPos);
                    currentPos += 2;
                    break;
                case DbType.UInt16:
                    result = TypeUtil.NetToHostUInt16(buffer, currentPos);
                    currentPos += 2;
                    break;
                case DbType.Int32:
                    result = TypeUtil.NetToHostInt32(buffer, currentPos);
                    currentPos += 4;
                    break;
                case DbType.UInt32:
                    result = TypeUtil.NetToHostUInt32(buffer, currentPos);
                    currentPos += 4;
                    break;
                case DbType.Boolean:
                    result = buffer[currentPos] != 0;                    
                    currentPos++;
                    break;
                case DbType.StringFixedLength:
                    // Returns a char, while WriteValue sends this type through Convert.ToByte.
                    result = (char)buffer[currentPos];
                    ++currentPos;
                    break;
                case DbType.Byte:
                    result = buffer[currentPos];
                    currentPos++;
                    break;
                case DbType.Double:
                    result = TypeUtil.NetToHostDouble(buffer, currentPos);                    
                    currentPos += 8;
                    break;
                case DbType.DateTime:                    
                    uint secs = TypeUtil.NetToHostUInt32(buffer, currentPos);
                    currentPos += 4;
                    // The seconds are added to _timeOrigin, so the result has no fractional
                    // seconds and DateTimeKind.Unspecified.
                    TimeSpan timePortion = TimeSpan.FromSeconds(secs);
                    result = _timeOrigin.Add(timePortion);                    
                    break;
                case DbType.Binary:
                case DbType.Object:
                    int imgSize = TypeUtil.NetToHostUInt16(buffer, currentPos);
                    currentPos += 2;
                    byte[] mydata = new byte[imgSize];
                    Array.Copy(buffer, currentPos, mydata, 0, imgSize);
                    result = mydata;
                    currentPos += imgSize;
                    break;
                case DbType.Decimal:
                    BinDecimal bdecimal = new BinDecimal(buffer, currentPos);
                    result = bdecimal.ToDecimal();
                    currentPos += bdecimal.Length;                    
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
		}

		public SqliteCommand GetLastInsertCmd()
		{
			// Created on first use per connection and cached. ExecuteInsert reads it from the
			// cache by LastRowIdKey.
			if (_preparedCommands.ContainsKey(LastRowIdKey))
				return _preparedCommands[LastRowIdKey];
			var cmd = _conn.CreateCommand();
			cmd.CommandText = "SELECT last_insert_rowid()";
			cmd.CommandType = System.Data.CommandType.Text;
			cmd.Prepare();
			_preparedCommands.Add(LastRowIdKey, cmd);
			return cmd;
		}

		private void OpenConnection()
        {
            // Each connection gets a fresh command cache, because cached commands belong to the
            // connection that prepared them. _tablesStructure is kept across reopens.
            this._preparedCommands = new Dictionary<string, SqliteCommand>();
            this._conn = new SqliteConnection(_connectionString);                        
            this._conn.Open();
        }

        private void CloseConnection()
        {
            // Every cached command is disposed before the connection. _conn is set to null so
            // IsOpenConnection reports false afterwards, and a second call finds nothing left to
            // dispose.
            if (this._preparedCommands != null)
            {
                foreach(var cmd in this._preparedCommands.Values)
                    cmd.Dispose();
                this._preparedCommands.Clear();
            }
            if (this._conn != null)
            {
                this._conn.Dispose();
                this._conn = null;
            }
        }

        private bool IsOpenConnection()
        {
            return this._conn != null;
        }

        private void BeginTransaction()
        {
            // A transaction still open is rolled back before the new one starts, so at most one is
            // held in _tran.
            if (this._tran != null)
                this._tran.Rollback();
            this._tran = null;
            this._tran = this._conn.BeginTransaction();
        }

        private void CommitTransaction()
        {
            if (this._tran == null)
                return;
            this._tran.Commit();
            this._tran.Dispose();
            this._tran = null;
        }

        private void RollbackTransaction()
        {
            if (this._tran == null)
                return;
            this._tran.Rollback();
            this._tran.Dispose();
            this._tran = null;
        }
        private bool ExistDatabase()
        {
            // The database counts as existing only if its file is present. An empty file also
            // passes this check.
            return File.Exists(this._databaseFile);
        }
        private void DeleteDatabase()
        {
            File.Delete(this._databaseFile);
        }
        public void AddParameter(SqliteCommand comm, string name, object value)
        {
            // The name argument is not used. Parameters are created without a name and bind to ?
            // placeholders in the order of the AddParameter calls. The DbType comes from the
            // value's runtime type through SystemToDbType, so value must not be null. Callers pass
            // DBNull.Value instead, which maps to DbType.Object.
            comm.Parameters.Add(new SqliteParameter(SystemToDbType(value.GetType()), value));
        }

		private void AddSyncLog ()
		{
			// Creates _SyncLog on first use, then inserts this run's row. SyncDate is the primary
			// key, so there is one row per _nextSync value. The call comes once per run, from
			// InitializeSyncronization for an existing file or from ExecuteNexusDataInitialization
			// for a new one.
			if (!this.ExistsTable("_SyncLog"))
			{
				using (SqliteCommand comm = this._conn.CreateCommand())
				{
					comm.CommandText = "CREATE TABLE _SyncLog (SyncDate DATETIME PRIMARY KEY NOT NULL, SyncCommand NVARCHAR(64) not null default '', AppVersion NVARCHAR(32) not null, SyncEndDate DATETIME, SyncError INTEGER)";
					comm.CommandType = CommandType.Text;
					comm.Prepare();
					comm.ExecuteNonQuery();
				}
			}
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				comm.CommandText = "INSERT INTO _SyncLog (SyncDate, SyncCommand, AppVersion) VALUES (?, ?, ?)";
				comm.CommandType = CommandType.Text;
				AddParameter(comm, "SyncDate", _nextSync);
				AddParameter(comm, "SyncCommand", _syncCommand);
				AddParameter(comm, "AppVersion", _nexusConfig.ApplicationVersion);
				comm.Prepare();
				comm.ExecuteNonQuery();
			}
		}

		private void UpdateSyncLog(DateTime syncEndDate, int errorCode)
		{
			// Closes this run's row, matched by _nextSync, then trims the history based on the
			// oldest row's date.
			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				comm.CommandText = "UPDATE _SyncLog SET SyncEndDate = ?, SyncError = ? WHERE SyncDate = ?";
				AddParameter(comm, "SyncEndDate", syncEndDate);
				AddParameter(comm, "SyncError", errorCode);
				AddParameter(comm, "SyncDate", _nextSync);
				comm.CommandType = CommandType.Text;
				comm.ExecuteNonQuery();
			}

			var syncDateDelta = _nextSync;

			using (SqliteCommand comm = this._conn.CreateCommand())
			{
				comm.CommandText = "SELECT SyncDate FROM _SyncLog ORDER BY SyncDate LIMIT 1";
				comm.CommandType = CommandType.Text;
				var oldestDate = comm.ExecuteScalar();
				// On an empty table the date stays at _nextSync, so the difference below is 0 and
				// nothing is deleted.
				if (oldestDate != null)
					syncDateDelta = Convert.ToDateTime(oldestDate);
			}

			// Example: an oldest row 40 days before _nextSync exceeds 32, so rows earlier than
			// midnight of the day 24 days back are deleted. A gap of 32 days or fewer keeps
			// everything.
			if ((_nextSync - syncDateDelta).Days > 32)
			{
				syncDateDelta = syncDateDelta.AddDays(16);
				using (SqliteCommand comm = this._conn.CreateCommand())
				{
					comm.CommandText = "DELETE FROM _SyncLog WHERE SyncDate < ?";
					comm.CommandType = CommandType.Text;
					AddParameter(comm, "SyncDate", syncDateDelta.Date);
					comm.ExecuteNonQuery();
				}
			}
		}

		private static string QuoteIdentifier(string name)
		{
			// Wraps the name in double quotes and doubles any quote inside it, so my"tab becomes
			// "my""tab". A null name throws.
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		private Item CreateMapItem(int luid,int guid)
        {
            // Map items carry only the LUID and GUID pair, with no Data payload.
            return new Item(new Meta() { LUID = luid, GUID = guid }, null);
        }

        private static DbType SystemToDbType(System.Type t)
        {
            // Matches on the short type name. Signed and unsigned integers of the same width share
            // one DbType, and Char maps to String. DBNull and every other unmatched name give
            // Object.
            switch (t.Name)
            {
                case "String":
                    return DbType.String;
                case "Boolean":
                    return DbType.Boolean;
                case "Char":
                    return DbType.String;
                case "UInt32":
                case "Int32":
                    return DbType.Int32;
                case "UInt16":
                case "Int16":
                    return DbType.Int16;
                case "UInt8":
                case "Byte":
                    return DbType.Byte;
                case "DateTime":
                    return DbType.DateTime;
                case "Double":
                case "Float":
                    return DbType.Double;
                case "Byte[]":
                    return DbType.Binary;
                case "Decimal":
                    return DbType.Decimal;
                default:
                    return DbType.Object;
            }
        }
        private DbType ParseDbType(string dbTypeName)
        {
            // Turns a bare declared type name, in any case, into a DbType. Null or empty input is
            // rejected first. blob maps to Object, which WriteValue and ReadValue handle like
            // Binary. Any other name, for example "text", throws ArgumentException.
            Guard.ArgumentNullOrEmpty(dbTypeName, "dbTypeName");
            switch (dbTypeName.ToLower())
            {
                case "nvarchar":
                    return DbType.String;
                case "bit":
                case "boolean":
                    return DbType.Boolean;
                case "tinyint":
                    return DbType.Byte;
                case "smallint":
                    return DbType.Int16;
                case "int":
                case "integer":
                    return DbType.Int32;
                case "float":
                    return DbType.Double;
                case "decimal":
                case "numeric":
                    return DbType.Decimal;
                case "datetime":
                    return DbType.DateTime;
                case "blob":
                    return DbType.Object;
                default:
                    throw new ArgumentException(string.Format("Exceptions_InvalidDbTypeName {0} {1}"
                        , dbTypeName
                        , ProviderType.SQLite), "dbTypeName");
            }
        }

        private static System.Type GetTypeForString(string s)
        {
            // Maps upper-cased SQLite type names to CLR types. Names not listed fall back to
            // string.
            switch (s.ToUpper())
            {
                case "NVARCHAR":
                case "CHARACTER":
                case "VARYING CHARACTER":
                case "NCHAR":
                case "NATIVE CHARACTER":
                case "VARCHAR":
                case "TEXT":
                case "CLOB":
                    return typeof(string);
                case "BIT":
                    return typeof(bool);
                case "INT":
                case "INTEGER":
                case "MEDIUMINT":
                    return typeof(int);
                case "SMALLINT":
                    return typeof(short);
                case "BIGINT":
                case "UNSIGNED BIG INT":
                    return typeof(long);
                case "TINYINT":
                case "INT2":
                case "INT8":
                case "BYTE":
                    return typeof(byte);
                case "DATETIME":
                    return typeof(DateTime);
                case "REAL":
                case "FLOAT":
                case "DOUBLE":
                case "DOUBLE PRECISION":
                case "NUMERIC":
                    return typeof(double);
                case "DECIMAL":
                    return typeof(decimal);
                case "BLOB":
                case "VARBINARY":
                    return typeof(byte[]);
                default:
                    return typeof(string);
            }
        }

        private static int GetTypeSize(System.Type t)
        {
            // Gives a fixed byte count per CLR type name. Names not listed give 8.
            switch (t.Name)
            {
                case "String":
                    return 1;
                case "Boolean":
                    return 1;
                case "Char":
                    return 2;
                case "UInt32":
                case "Int32":
                    return 4;
                case "UInt16":
                case "Int16":
                    return 2;
                case "UInt8":
                case "Byte":
                    return 1;
                case "DateTime":
                    return 4;
                case "Double":
                case "Float":
                    return 8;
                case "Byte[]":
                    return 10;
                default:
                    return 8;
            }
        }

        private static object GetDefaultTypeValue(System.Type theType)
        {
            object defaultValue = null;
            // Matches on the full type name. Unmatched types give null. The DateTime default is
            // _timeOrigin, which is sent as 0 seconds.
            switch (theType.FullName)
            {
                case "System.String":
                    defaultValue = string.Empty;
                    break;
                case "System.Int16":
                    defaultValue = (short)0;
                    break;
                case "System.Int32":
                    defaultValue = 0;
                    break;
                case "System.Boolean":
                    defaultValue = false;
                    break;
                case "System.Byte":
                    defaultValue = (byte)0;
                    break;
                case "System.Char":
                    defaultValue = (char)0;
                    break;
                case "System.Double":
                    defaultValue = (double)0;
                    break;
                case "System.DateTime":
					defaultValue = _timeOrigin;
                    break;
                case "System.Decimal":
                    defaultValue = decimal.Zero;
                    break;
                default:
                    break;
            }
            return defaultValue;
        }

		private static object GetDefaultTypeValue(System.Data.DbType dbType)
		{
			object defaultValue = null;
			// This is the overload WriteValue uses for DBNull. Types without a case, such as
			// Binary, Object, UInt16 and UInt32, give null. WriteValue then sends a zero-length
			// binary, and Convert.ToUInt16 or Convert.ToUInt32 turns null into 0.
			switch (dbType)
			{
				case DbType.String: //"System.String":
					defaultValue = string.Empty;
					break;
				case DbType.Int16:
					defaultValue = (short)0;
					break;
				case DbType.Int32:
					defaultValue = 0;
					break;
				case DbType.Boolean:
					defaultValue = false;
					break;
				case DbType.Byte:
					defaultValue = (byte)0;
					break;
				case DbType.StringFixedLength:
					defaultValue = (char)0;
					break;
				case DbType.Double:
					defaultValue = (double)0;
					break;
				case DbType.DateTime:
					defaultValue = _timeOrigin;
					break;
				case DbType.Decimal:
					defaultValue = decimal.Zero;
					break;
				default:
					break;
			}
			return defaultValue;
		}

		#region IDisposable Support
		/// <summary>
		/// Set by the first OnDispose, so later calls do nothing.
		/// </summary>
		private bool disposedValue = false; // To detect redundant calls

		protected virtual void OnDispose(bool disposing)
		{
			// Only disposing set to true closes the connection and its cached commands. The flag
			// is set either way.
			if (!disposedValue)
			{
				if (disposing)
				{
					this.CloseConnection();
				}
				disposedValue = true;
			}
		}

		public void Dispose()
		{
			OnDispose(true);
		}
		#endregion
	}
}
