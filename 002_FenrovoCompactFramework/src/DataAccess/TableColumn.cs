/*
 * Describes table and index columns for DDL generation. TableColumn.GetSQLDefinition builds one
 * column clause in the order name and type, collation, NOT NULL, DEFAULT, PRIMARY KEY, then
 * AUTOINCREMENT or IDENTITY. The provider type decides the dialect-specific words, and
 * SQLiteDatabase.CreateTable joins these clauses into a CREATE TABLE statement.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Utils.Extensions;

namespace Fenrovo.CompactFramework.DataAccess
{
	public class IndexColumn
	{
		public IndexColumn(string name, bool ascending = true)
		{
			this.Name = name;
			this.Ascending = ascending;
		}

		public string Name { get; private set; }

		public bool Ascending { get; private set; }

		public string GetSQLDefinition()
		{
			// For example, IndexColumn("Date", false) gives "[Date] DESC".
			return string.Format("[{0}] {1}", Name, Ascending ? "ASC" : "DESC");
		}
	}

	public class TableColumn
	{
		public TableColumn(string name, DbType type)
		{
			this.Name = name;
			this.Type = type;
			// A new column is nullable, not auto-incremented and unsized. IsPrimaryKey and
			// DefaultValue keep their language defaults, false and null.
			this.IsNullable = true;
			this.AutoIncrement = false;
			this.MaxLength = this.Scale = this.Precision = null;
		}

		public string Name { get; set; }
		public DbType Type { get; set; }
		public bool IsPrimaryKey { get; set; }
		public bool IsNullable { get; set; }
		public bool AutoIncrement { get; set; }
		public int? MaxLength { get; set; }
		public int? Precision { get; set; }
		public int? Scale { get; set; }
		public object DefaultValue { get; set; }

		internal string GetSQLDefinition(ProviderType providerType, bool includePrimaryKey)
		{
			StringBuilder field = new StringBuilder();

			field.AppendFormat("[{0}] {1}", Name, GetSQLTypeName(providerType));

			if (providerType == ProviderType.SQLite && Type == DbType.String)
			{
				// NOCASE makes SQLite string comparisons and uniqueness checks ignore ASCII case.
				field.Append(" COLLATE NOCASE");
			}

			if (!IsNullable)
			{
				field.Append(" NOT NULL");
			}

			if (null != DefaultValue)
			{
				// The .NET type mapped from Type decides whether the default is quoted.
				Type dataType = DbTypeConverter.ToNetType(Type);
				if (dataType == typeof(string))
				{
					// String defaults are quoted with single quotes doubled; booleans become 1 or
					// 0; dates are quoted; any other value is written in its invariant form.
					field.AppendFormat(" DEFAULT '{0}'", Convert.ToString(DefaultValue).Replace("'", "''"));
				}
				else if (dataType == typeof(bool))
				{
					field.AppendFormat(" DEFAULT {0}", ((bool)TypeHelper.ConvertValue(DefaultValue, typeof(bool)) ? "1" : "0"));
				}
				else if (DefaultValue is DateTime)
				{
					// Dates are written in invariant "yyyy-MM-dd HH:mm:ss.fff" form, keeping
					// milliseconds.
					field.AppendFormat(" DEFAULT '{0}'", ((DateTime)DefaultValue).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
				}
				else
				{
					// Invariant formatting keeps the decimal point, so 1.5 is written as "1.5" in
					// every culture.
					field.AppendFormat(CultureInfo.InvariantCulture, " DEFAULT {0}", DefaultValue);
				}
			}

			// includePrimaryKey is false when CreateTable writes a table-level composite key,
			// which stops a duplicate clause.
			if (IsPrimaryKey & includePrimaryKey)
			{
				field.Append(" PRIMARY KEY");
			}

			if (AutoIncrement)
			{
				if (providerType == ProviderType.SQLite)
				{
					// SQLite accepts AUTOINCREMENT only on an INTEGER PRIMARY KEY, which Int32
					// columns get from GetSQLTypeName.
					field.Append(" AUTOINCREMENT");
				}
				else
				{
					field.Append(" IDENTITY");
				}
			}

			return field.ToString();
		}

		private string GetSQLTypeName(ProviderType providerType)
		{
			switch (this.Type)
			{
				case DbType.String:
					// A null MaxLength gives a bare "NVARCHAR".
					return MaxLength.HasValue ? string.Format("NVARCHAR({0})", MaxLength) : "NVARCHAR";
				case DbType.Int32:
					// SQLite makes a column an alias of its rowid only when the type is spelled
					// INTEGER.
					return (providerType == ProviderType.SQLite) ? "INTEGER" : "INT";
				case DbType.Int16:
					return "SMALLINT";
				case DbType.Byte:
				case DbType.SByte:
					return "TINYINT";
				case DbType.Boolean:
					return (providerType == ProviderType.SQLite) ? "BOOLEAN" : "BIT";
				case DbType.Single:
				case DbType.Double:
					return "FLOAT";
				case DbType.Decimal:
					// A null Precision gives a bare "DECIMAL"; a null Scale is 0.
					return Precision.HasValue ? string.Format("DECIMAL({0}, {1})", Precision, Scale ?? 0) : "DECIMAL";
				case DbType.DateTime:
					return "DATETIME";
				case DbType.Object:
					return (providerType == ProviderType.SQLite) ? "BLOB" : "BINARY";
				default:
					Guard.ThrowInvalidArgument(this.Type, "this.Type");
					return null;
			}
		}
	}
}
