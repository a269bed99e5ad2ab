// Stand-in for Mono.Data.Sqlite.SqliteTransaction (the Mono SQLite provider): a DbTransaction over
// a Microsoft.Data.Sqlite transaction. While it is open every command run on its connection runs
// inside it, whether or not the command names it, as the Mono provider does.
using System;
using System.Data;
using System.Data.Common;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteTransaction : DbTransaction
    {
        private SqliteConnection _connection;
        private Ms.SqliteTransaction _inner;

        internal SqliteTransaction(SqliteConnection connection, Ms.SqliteTransaction inner)
        {
            _connection = connection;
            _inner = inner;
        }

        internal Ms.SqliteTransaction Inner
        {
            get { return _inner; }
        }

        public new SqliteConnection Connection
        {
            get { return _connection; }
        }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
        }

        public override IsolationLevel IsolationLevel
        {
            get { return _inner != null ? _inner.IsolationLevel : IsolationLevel.Unspecified; }
        }

        public override void Commit()
        {
            if (_inner == null)
                throw new InvalidOperationException("The transaction has already been committed or rolled back.");
            _inner.Commit();
            this.End();
        }

        public override void Rollback()
        {
            if (_inner == null)
                throw new InvalidOperationException("The transaction has already been committed or rolled back.");
            _inner.Rollback();
            this.End();
        }

        protected override void Dispose(bool disposing)
        {
            // An open transaction that is disposed is rolled back.
            if (disposing && _inner != null)
            {
                _inner.Dispose();
                this.End();
            }
            base.Dispose(disposing);
        }

        private void End()
        {
            if (_inner != null)
                _inner.Dispose();
            _inner = null;
            if (_connection != null)
                _connection.TransactionEnded(this);
        }
    }
}
