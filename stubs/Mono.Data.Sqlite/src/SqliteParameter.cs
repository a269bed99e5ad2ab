// Stand-in for Mono.Data.Sqlite.SqliteParameter (the Mono SQLite provider): a DbParameter holding
// a name, a DbType, a size and a value. A parameter without a name is bound to the next unnamed
// "?" of the command text (see SqliteCommand).
using System;
using System.Data;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteParameter : DbParameter
    {
        private string _parameterName;
        private DbType _dbType = DbType.String;
        private bool _dbTypeSet;
        private object _value;
        private int _size;
        private string _sourceColumn = string.Empty;

        public SqliteParameter()
        {
        }

        public SqliteParameter(DbType dbType, object value)
        {
            this.DbType = dbType;
            _value = value;
        }

        public SqliteParameter(string parameterName, DbType dbType)
        {
            _parameterName = parameterName;
            this.DbType = dbType;
        }

        public SqliteParameter(string parameterName, DbType dbType, int size)
        {
            _parameterName = parameterName;
            this.DbType = dbType;
            _size = size;
        }

        public override DbType DbType
        {
            get { return _dbType; }
            set
            {
                _dbType = value;
                _dbTypeSet = true;
            }
        }

        public override ParameterDirection Direction
        {
            get { return ParameterDirection.Input; }
            set
            {
                if (value != ParameterDirection.Input)
                    throw new NotSupportedException("SQLite parameters are input parameters only.");
            }
        }

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return _parameterName; }
            set { _parameterName = value; }
        }

        public override int Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public override string SourceColumn
        {
            get { return _sourceColumn; }
            set { _sourceColumn = value ?? string.Empty; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // Without an explicit DbType the type follows the value, as DbParameter
                // implementations do.
                if (!_dbTypeSet && value != null && value != DBNull.Value)
                    _dbType = TypeToDbType(value.GetType());
            }
        }

        public override void ResetDbType()
        {
            _dbType = DbType.String;
            _dbTypeSet = false;
        }

        /// <summary>The value as Microsoft.Data.Sqlite binds it.</summary>
        internal object GetBindValue()
        {
            object value = _value;
            if (value == null || value == DBNull.Value)
                return DBNull.Value;
            Type type = value.GetType();
            if (type.IsEnum)
                return Convert.ToInt64(value);
            return value;
        }

        private static DbType TypeToDbType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return DbType.Boolean;
                case TypeCode.Byte: return DbType.Byte;
                case TypeCode.SByte: return DbType.SByte;
                case TypeCode.Int16: return DbType.Int16;
                case TypeCode.UInt16: return DbType.UInt16;
                case TypeCode.Int32: return DbType.Int32;
                case TypeCode.UInt32: return DbType.UInt32;
                case TypeCode.Int64: return DbType.Int64;
                case TypeCode.UInt64: return DbType.UInt64;
                case TypeCode.Single: return DbType.Single;
                case TypeCode.Double: return DbType.Double;
                case TypeCode.Decimal: return DbType.Decimal;
                case TypeCode.DateTime: return DbType.DateTime;
                case TypeCode.String:
                case TypeCode.Char: return DbType.String;
            }
            if (type == typeof(byte[]))
                return DbType.Binary;
            if (type == typeof(Guid))
                return DbType.Guid;
            return DbType.Object;
        }
    }
}
