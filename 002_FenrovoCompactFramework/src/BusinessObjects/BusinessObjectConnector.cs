using System;
using System.Collections.Generic;
using System.Data.Common;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.CompactFramework.Reflection;

namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// Reads the rows of a query one at a time and turns each into a record, so a long list can
    /// show its first rows before the rest are read. The number of rows is counted once, before
    /// the first row is read. The reader opens on the first MoveNext and closes after the last row
    /// (or the last row counted); Reset starts the query over.
    /// </summary>
    public class BusinessObjectConnector<T> : IDelayedEnumerator<T>, IEnumerator<T>, IEnumerable<T>
        where T : class, IDataRecordObject
    {
        private readonly Database _database;
        private readonly DbCommand _command;
        private readonly bool _newConnection;
        private DbDataReader _reader;
        private long? _expectedRows;
        private long _rowsRead;
        private T _current;
        private bool _finished;
        private bool _disposed;

        public BusinessObjectConnector(Database database, DbCommand command, bool newConnection = false)
        {
            Guard.ArgumentNull(database, nameof(database));
            Guard.ArgumentNull(command, nameof(command));
            this._database = database;
            this._command = command;
            this._newConnection = newConnection;
        }

        /// <summary>
        /// The number of rows the query returns, counted with the same parameters.
        /// </summary>
        public long ExpectedRows
        {
            get
            {
                if (!this._expectedRows.HasValue)
                {
                    this._expectedRows = this._database.CountRows(this._command);
                }

                return this._expectedRows.Value;
            }
        }

        public int ExpectedCount
        {
            get { return (int)Math.Min(this.ExpectedRows, int.MaxValue); }
        }

        public T Current
        {
            get { return this._current; }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return this._current; }
        }

        public bool MoveNext()
        {
            if (this._disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (this._finished)
            {
                return false;
            }

            if (this._reader == null)
            {
                this._reader = this._database.ExecuteReader(this._command, this._newConnection);
            }

            if (this._reader.Read())
            {
                var item = Reflect.CreateInstance<T>();
                item.LoadFrom(this._reader);
                this._current = item;
                this._rowsRead++;
                // Once the rows counted are all read, the reader (and its own connection) closes
                // at once: a list showing every row then holds no lock on the tables it reads,
                // which its next reload rewrites while this connector still stands. The rows are
                // counted here when nobody asked before (after a Reset the list reads again
                // without asking), else the reader stayed open on its last row.
                if (this._rowsRead >= this.ExpectedRows)
                {
                    this._finished = true;
                    this.CloseReader();
                }
                return true;
            }

            this._current = null;
            this._finished = true;
            this.CloseReader();
            return false;
        }

        public void Reset()
        {
            this.CloseReader();
            this._current = null;
            this._finished = false;
            this._expectedRows = null;
            this._rowsRead = 0;
        }

        /// <summary>
        /// A connector is read once: foreach walks its rows and disposes it at the end.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this;
        }

        public T GetNextItem()
        {
            return this.MoveNext() ? this._current : null;
        }

        object IDelayedEnumerator.GetNextItem()
        {
            return this.GetNextItem();
        }

        private void CloseReader()
        {
            if (this._reader != null)
            {
                this._reader.Dispose();
                this._reader = null;
            }
        }

        public void Dispose()
        {
            if (this._disposed)
            {
                return;
            }

            this._disposed = true;
            this.CloseReader();
            this._command.Dispose();
        }
    }
}
