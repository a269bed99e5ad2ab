// Stand-in for Mono.Data.Sqlite.SqliteConnection (the Mono SQLite provider): a DbConnection that
// hands on to Microsoft.Data.Sqlite. It accepts the Mono-style connection string
// ("data source=PATH;version=3"), opens without pooling (a deleted and re-created database file is
// then really opened again) and registers the SqliteFunction classes on every open.
using System;
using System.Data;
using System.Data.Common;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteConnection : DbConnection
    {
        private string _connectionString = string.Empty;
        private string _dataSource = string.Empty;
        private Ms.SqliteConnection _inner;
        private SqliteTransaction _transaction;

        public SqliteConnection()
        {
        }

        public SqliteConnection(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        internal Ms.SqliteConnection Inner
        {
            get { return _inner; }
        }

        /// <summary>The transaction begun on this connection and not yet ended, or null.</summary>
        internal SqliteTransaction ActiveTransaction
        {
            get { return _transaction; }
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                if (this.State != ConnectionState.Closed)
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                _connectionString = value ?? string.Empty;
                _dataSource = ReadDataSource(_connectionString);
            }
        }

        public override string Database
        {
            get { return "main"; }
        }

        public override string DataSource
        {
            get { return _dataSource; }
        }

        public override string ServerVersion
        {
            get { return _inner != null ? _inner.ServerVersion : string.Empty; }
        }

        public override ConnectionState State
        {
            get { return _inner != null ? _inner.State : ConnectionState.Closed; }
        }

        public override void Open()
        {
            if (this.State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");
            if (string.IsNullOrEmpty(_dataSource))
                throw new ArgumentException("The connection string names no data source.");

            // Only the file name is taken from the connection string. Keys that the Mono provider
            // acts on, such as FailIfMissing or Read Only, are dropped, so this stub always opens
            // the file read-write and creates it when it is missing.
            Ms.SqliteConnectionStringBuilder builder = new Ms.SqliteConnectionStringBuilder
            {
                DataSource = _dataSource,
                Mode = Ms.SqliteOpenMode.ReadWriteCreate,
                Pooling = false
            };
            _inner = new Ms.SqliteConnection(builder.ToString());
            _inner.Open();
            SqliteFunction.BindRegisteredFunctions(_inner);
        }

        public override void Close()
        {
            if (_transaction != null)
            {
                _transaction.Dispose();
                _transaction = null;
            }
            if (_inner != null)
            {
                _inner.Dispose();
                _inner = null;
            }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("SQLite has one database per connection.");
        }

        public new SqliteTransaction BeginTransaction()
        {
            return (SqliteTransaction)this.BeginDbTransaction(IsolationLevel.Unspecified);
        }

        public new SqliteTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return (SqliteTransaction)this.BeginDbTransaction(isolationLevel);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (this.State != ConnectionState.Open)
                throw new InvalidOperationException("The connection is not open.");
            Ms.SqliteTransaction inner = isolationLevel == IsolationLevel.Unspecified
                ? _inner.BeginTransaction()
                : _inner.BeginTransaction(isolationLevel);
            _transaction = new SqliteTransaction(this, inner);
            return _transaction;
        }

        internal void TransactionEnded(SqliteTransaction transaction)
        {
            if (_transaction == transaction)
                _transaction = null;
        }

        public new SqliteCommand CreateCommand()
        {
            return new SqliteCommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return this.CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.Close();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads the file name from a connection string such as "data source=/x/db.sqlite;version=3"
        /// or "Data Source = /x/db.sqlite"; keys that Microsoft.Data.Sqlite does not know (version,
        /// pooling, ...) are not handed on.
        /// </summary>
        private static string ReadDataSource(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            foreach (string key in new[] { "data source", "datasource", "filename", "uri" })
            {
                object value;
                if (builder.TryGetValue(key, out value) && value != null)
                {
                    string text = Convert.ToString(value).Trim();
                    if (key == "uri" && text.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                        text = new Uri(text).LocalPath;
                    return text;
                }
            }
            return string.Empty;
        }
    }
}
