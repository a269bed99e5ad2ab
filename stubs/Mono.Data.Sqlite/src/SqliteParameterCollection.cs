// Stand-in for Mono.Data.Sqlite.SqliteParameterCollection (the Mono SQLite provider): the
// parameters of a SqliteCommand, found by position or by name (ignoring case).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteParameterCollection : DbParameterCollection
    {
        private readonly List<SqliteParameter> _items = new List<SqliteParameter>();
        private readonly object _syncRoot = new object();

        internal SqliteParameterCollection()
        {
        }

        internal IList<SqliteParameter> Items
        {
            get { return _items; }
        }

        public new SqliteParameter this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public new SqliteParameter this[string parameterName]
        {
            get
            {
                int index = this.IndexOf(parameterName);
                if (index < 0)
                    throw new IndexOutOfRangeException(string.Format("No parameter named '{0}'.", parameterName));
                return _items[index];
            }
            set
            {
                int index = this.IndexOf(parameterName);
                if (index < 0)
                    throw new IndexOutOfRangeException(string.Format("No parameter named '{0}'.", parameterName));
                _items[index] = value;
            }
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override object SyncRoot
        {
            get { return _syncRoot; }
        }

        public SqliteParameter Add(SqliteParameter parameter)
        {
            _items.Add(parameter);
            return parameter;
        }

        public SqliteParameter Add(string parameterName, DbType dbType)
        {
            return this.Add(new SqliteParameter(parameterName, dbType));
        }

        public SqliteParameter Add(string parameterName, DbType dbType, int size)
        {
            return this.Add(new SqliteParameter(parameterName, dbType, size));
        }

        public override int Add(object value)
        {
            _items.Add(Cast(value));
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
                this.Add(value);
        }

        public override void Clear()
        {
            _items.Clear();
        }

        public override bool Contains(object value)
        {
            return value is SqliteParameter && _items.Contains((SqliteParameter)value);
        }

        public override bool Contains(string value)
        {
            return this.IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)_items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return value is SqliteParameter ? _items.IndexOf((SqliteParameter)value) : -1;
        }

        public override int IndexOf(string parameterName)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (string.Equals(_items[i].ParameterName, parameterName, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        public override void Insert(int index, object value)
        {
            _items.Insert(index, Cast(value));
        }

        public override void Remove(object value)
        {
            _items.Remove(Cast(value));
        }

        public override void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            int index = this.IndexOf(parameterName);
            if (index >= 0)
                _items.RemoveAt(index);
        }

        protected override DbParameter GetParameter(int index)
        {
            return _items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return this[parameterName];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            _items[index] = Cast(value);
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            this[parameterName] = Cast(value);
        }

        private static SqliteParameter Cast(object value)
        {
            SqliteParameter parameter = value as SqliteParameter;
            if (parameter == null)
                throw new InvalidCastException("Only SqliteParameter objects can be added.");
            return parameter;
        }
    }
}
