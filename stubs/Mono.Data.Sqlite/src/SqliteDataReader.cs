// Stand-in for Mono.Data.Sqlite.SqliteDataReader (the Mono SQLite provider): a DbDataReader over a
// Microsoft.Data.Sqlite reader. Like the Mono provider, GetValue and GetFieldType follow the
// column's declared type (int -> Int32, integer -> Int64, bit/boolean -> Boolean, datetime ->
// DateTime, decimal/numeric -> Decimal, float/real -> Double, tinyint -> Byte, smallint -> Int16,
// guid -> Guid, blob -> byte[], text types -> String); a column without a declared type (an
// expression) gives what SQLite stored (Int64, Double, String, byte[]).
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteDataReader : DbDataReader
    {
        private Ms.SqliteDataReader _inner;
        private SqliteConnection _closeConnection;
        private Ms.SqliteCommand _ownedCommand;
        private bool _closed;

        internal SqliteDataReader(Ms.SqliteDataReader inner, SqliteConnection closeConnection)
        {
            _inner = inner;
            _closeConnection = closeConnection;
        }

        /// <summary>The command that made this reader was disposed or re-run: the reader disposes it.</summary>
        internal void TakeOver(Ms.SqliteCommand command)
        {
            _ownedCommand = command;
        }

        public override int Depth
        {
            // This stub gives 0 even after Close, unlike Mono.Data.Sqlite, whose Depth throws
            // InvalidOperationException once the reader is closed.
            get { return 0; }
        }

        public override int FieldCount
        {
            get { return _inner.FieldCount; }
        }

        public override bool HasRows
        {
            get { return _inner.HasRows; }
        }

        public override bool IsClosed
        {
            get { return _closed; }
        }

        public override int RecordsAffected
        {
            get { return _inner.RecordsAffected; }
        }

        public override object this[int ordinal]
        {
            get { return this.GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return this.GetValue(this.GetOrdinal(name)); }
        }

        public override bool Read()
        {
            return _inner.Read();
        }

        public override bool NextResult()
        {
            return _inner.NextResult();
        }

        public override void Close()
        {
            if (_closed)
                return;
            _closed = true;
            _inner.Dispose();
            if (_ownedCommand != null)
            {
                _ownedCommand.Dispose();
                _ownedCommand = null;
            }
            if (_closeConnection != null)
            {
                _closeConnection.Close();
                _closeConnection = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.Close();
            base.Dispose(disposing);
        }

        public override string GetName(int ordinal)
        {
            return _inner.GetName(ordinal);
        }

        public override int GetOrdinal(string name)
        {
            return _inner.GetOrdinal(name);
        }

        public override string GetDataTypeName(int ordinal)
        {
            return _inner.GetDataTypeName(ordinal);
        }

        public override Type GetFieldType(int ordinal)
        {
            Type type = DeclaredType(ordinal);
            return type ?? _inner.GetFieldType(ordinal);
        }

        public override bool IsDBNull(int ordinal)
        {
            return _inner.IsDBNull(ordinal);
        }

        public override object GetValue(int ordinal)
        {
            if (_inner.IsDBNull(ordinal))
                return DBNull.Value;
            Type type = DeclaredType(ordinal);
            if (type == null)
                return _inner.GetValue(ordinal);
            try
            {
                switch (Type.GetTypeCode(type))
                {
                    case TypeCode.Int32:
                        long wide = _inner.GetInt64(ordinal);
                        if (wide < int.MinValue || wide > int.MaxValue)
                            return wide;
                        return (int)wide;
                    case TypeCode.Int64: return _inner.GetInt64(ordinal);
                    case TypeCode.Int16: return _inner.GetInt16(ordinal);
                    case TypeCode.Byte: return _inner.GetByte(ordinal);
                    case TypeCode.Boolean: return _inner.GetBoolean(ordinal);
                    case TypeCode.Double: return _inner.GetDouble(ordinal);
                    case TypeCode.Decimal: return _inner.GetDecimal(ordinal);
                    case TypeCode.DateTime: return _inner.GetDateTime(ordinal);
                    case TypeCode.String: return _inner.GetString(ordinal);
                }
                if (type == typeof(Guid))
                    return _inner.GetGuid(ordinal);
                if (type == typeof(byte[]))
                    return _inner.GetFieldValue<byte[]>(ordinal);
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
            catch (InvalidCastException)
            {
            }
            // A stored value that does not fit its declared type comes as SQLite holds it.
            return _inner.GetValue(ordinal);
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, this.FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = this.GetValue(i);
            return count;
        }

        public override bool GetBoolean(int ordinal)
        {
            return _inner.GetBoolean(ordinal);
        }

        public override byte GetByte(int ordinal)
        {
            return _inner.GetByte(ordinal);
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override char GetChar(int ordinal)
        {
            return _inner.GetChar(ordinal);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override DateTime GetDateTime(int ordinal)
        {
            return _inner.GetDateTime(ordinal);
        }

        public override decimal GetDecimal(int ordinal)
        {
            return _inner.GetDecimal(ordinal);
        }

        public override double GetDouble(int ordinal)
        {
            return _inner.GetDouble(ordinal);
        }

        public override float GetFloat(int ordinal)
        {
            return _inner.GetFloat(ordinal);
        }

        public override Guid GetGuid(int ordinal)
        {
            return _inner.GetGuid(ordinal);
        }

        public override short GetInt16(int ordinal)
        {
            return _inner.GetInt16(ordinal);
        }

        public override int GetInt32(int ordinal)
        {
            return _inner.GetInt32(ordinal);
        }

        public override long GetInt64(int ordinal)
        {
            return _inner.GetInt64(ordinal);
        }

        public override string GetString(int ordinal)
        {
            return _inner.GetString(ordinal);
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this, false);
        }

        /// <summary>The CLR type of the column's declared SQL type, or null when it has none.</summary>
        private Type DeclaredType(int ordinal)
        {
            string declared;
            try
            {
                declared = _inner.GetDataTypeName(ordinal);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            if (string.IsNullOrEmpty(declared))
                return null;
            int paren = declared.IndexOf('(');
            if (paren >= 0)
                declared = declared.Substring(0, paren);
            switch (declared.Trim().ToUpper(CultureInfo.InvariantCulture))
            {
                case "INT":
                case "MEDIUMINT":
                    return typeof(int);
                case "INTEGER":
                case "BIGINT":
                case "INT8":
                case "LONG":
                case "COUNTER":
                case "AUTOINCREMENT":
                case "IDENTITY":
                    return typeof(long);
                case "SMALLINT":
                case "INT2":
                    return typeof(short);
                case "TINYINT":
                case "BYTE":
                    return typeof(byte);
                case "BIT":
                case "BOOL":
                case "BOOLEAN":
                case "YESNO":
                case "LOGICAL":
                    return typeof(bool);
                case "REAL":
                case "FLOAT":
                case "DOUBLE":
                case "DOUBLE PRECISION":
                    return typeof(double);
                case "DECIMAL":
                case "NUMERIC":
                case "MONEY":
                case "CURRENCY":
                    return typeof(decimal);
                case "DATETIME":
                case "DATE":
                case "SMALLDATE":
                case "TIMESTAMP":
                case "TIME":
                    return typeof(DateTime);
                case "GUID":
                case "UNIQUEIDENTIFIER":
                    return typeof(Guid);
                case "BLOB":
                case "BINARY":
                case "VARBINARY":
                case "IMAGE":
                    return typeof(byte[]);
                case "TEXT":
                case "NTEXT":
                case "CHAR":
                case "NCHAR":
                case "VARCHAR":
                case "NVARCHAR":
                case "CHARACTER":
                case "VARYING CHARACTER":
                case "NATIVE CHARACTER":
                case "CLOB":
                case "STRING":
                case "MEMO":
                case "NOTE":
                    return typeof(string);
            }
            return null;
        }
    }
}
