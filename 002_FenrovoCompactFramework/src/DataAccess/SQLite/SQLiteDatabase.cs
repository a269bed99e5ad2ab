using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.Properties;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Utils.Extensions;

namespace Fenrovo.CompactFramework.DataAccess.SQLite
{
	public class SQLiteDatabase : Database
	{
		//|---------------------

		#region Constructors

		public SQLiteDatabase(string connectionString, string name = null)
			: base(connectionString, new SQLiteProviderFactory(), name)
		{ }

		#endregion Constructors


		//|---------------------

		#region Properties

		public override ProviderType ProviderType
		{
			get { return ProviderType.SQLite; }
		}

		#endregion Properties


		//|---------------------

		#region Methods

		public override string BuildParameterName(string name)
		{
			Guard.ArgumentNullOrEmpty(name, nameof(name));

			// The '@' prefix is added only when absent: "id" becomes "@id" and "@id" stays as it
			// is. The guard rejects null or empty input before name[0] is read.
			return (name[0] == '@' ? name : new String('@', 1) + name);
		}

		public override IList<string> GetTables()
		{
			// sqlite_master lists every schema object, so filtering on type = 'table' leaves out
			// indexes, views and triggers.
			string sql = "SELECT name FROM sqlite_master WHERE type = 'table'";
			return ExecuteList<string>(sql);
		}

		public override IList<string> GetExistingTables(IList<string> tableNames)
		{
			// Null or empty input returns null, not an empty list, so callers must check for null.
			if (tableNames == null || 0 == tableNames.Count)
				return null;

			// Each name becomes a quoted literal with embedded quotes doubled, so O'Brien turns
			// into 'O''Brien'. A null entry becomes ''.
			string sql = string.Format("SELECT name FROM sqlite_master WHERE type = 'table' AND name IN ({0})",
				string.Join(",", tableNames.Select(t => "'" + (t ?? string.Empty).Replace("'", "''") + "'").ToArray()));

			return ExecuteList<string>(sql);
		}

		public override IList<string> GetExistingIndexedTables()
		{
			// Requiring non-null sql leaves out the indexes SQLite creates itself for PRIMARY KEY
			// and UNIQUE constraints. A table appears only if it has an explicit index, and
			// DISTINCT lists it once.
			string sql = "SELECT DISTINCT tbl_Name FROM sqlite_master WHERE type='index' AND  [sql] is not NULL";
			return ExecuteList<string>(sql);
		}

		/// <summary>
		/// See also http://www.sqlite.org/datatype3.html
		/// </summary>
		/// <param name="tableName"></param>
		/// <returns></returns>
		public override TableColumn[] GetTableColumns(string tableName)
		{
			List<TableColumn> columns = new List<TableColumn>();
			using (IDataReader reader = base.ExecuteReader(string.Format("PRAGMA table_info('{0}')", (tableName ?? string.Empty).Replace("'", "''"))))
			{
				while (reader.Read())
				{
					string name = reader.GetString(1);
					string dbType = reader.GetString(2);
					int? maxLength = null;
					int? precision = null;
					int? scale = null;
					// Size information sits inside parentheses. "NVARCHAR(50)" splits into
					// ["NVARCHAR", "50", ""] and sets maxLength to 50. "DECIMAL(10,2)" gives
					// precision 10 and scale 2.
					if (-1 != dbType.IndexOf('('))
					{
						string[] typeParts = dbType.Split('(', ')');
						dbType = typeParts[0].Trim();
						if (-1 == typeParts[1].IndexOf(','))
						{
							maxLength = Convert.ToInt32(typeParts[1].Trim());
						}
						else
						{
							string[] decimalParts = typeParts[1].Trim().Split(',');
							precision = Convert.ToInt32(decimalParts[0].Trim());
							scale = Convert.ToInt32(decimalParts[1].Trim());
						}
					}
					// A notnull flag of 0 means the column accepts nulls. Only the bare type name,
					// with its size stripped, reaches ParseDbType.
					TableColumn column = new TableColumn(name, this.ParseDbType(dbType))
					{
						IsNullable = reader.GetByte(3) == 0,
						MaxLength = maxLength,
						Precision = precision,
						Scale = scale
					};
					columns.Add(column);
				}
			}
			return columns.ToArray();
		}

		public override bool TableExists(string tableName)
		{
			Guard.ArgumentNullOrEmpty(tableName, nameof(tableName));

			string sql = string.Format(@"
                SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = '{0}'
            ", tableName.Replace("'", "''"));

			object result = base.ExecuteScalar(sql);
			// The count is read as true only when a value came back and it is above zero.
			return !TypeHelper.IsEmptyValue(result) && Convert.ToInt32(result) > 0;
		}

		public override void CreateTable(string tableName, TableColumn[] columns, bool dropExisting)
		{
			Guard.ArgumentNullOrEmpty(tableName, nameof(tableName));
			Guard.ArgumentNullOrEmpty(columns, nameof(columns));

			// IF EXISTS lets the drop succeed when the table is not there yet.
			if (dropExisting)
			{
				string sql = string.Format("DROP TABLE IF EXISTS [{0}]", tableName);
				ExecuteNonQuery(sql);
			}

			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("CREATE TABLE [{0}] (", tableName);

			TableColumn[] primaryKeys = columns.Where(c => c.IsPrimaryKey).ToArray();

			// With zero or one key column, that column carries its own PRIMARY KEY clause. With
			// two or more, the column definitions omit it and a table-level PRIMARY KEY (a, b) is
			// appended, since SQLite allows one primary key per table.
			if (1 >= primaryKeys.Length)
			{
				sb.AppendFormat("{0})", string.Join(", ", columns.Select(tc => tc.GetSQLDefinition(ProviderType, true)).ToArray()));
			}
			else
			{
				sb.AppendFormat("{0}, PRIMARY KEY ({1}))",
					string.Join(", ", columns.Select(tc => tc.GetSQLDefinition(ProviderType, false)).ToArray()),
					string.Join(", ", primaryKeys.Select(c => c.Name).ToArray())
				);
			}

			ExecuteNonQuery(sb.ToString());
		}

		public override DbType ParseDbType(string dbTypeName)
		{
			Guard.ArgumentNullOrEmpty(dbTypeName, nameof(dbTypeName));

			// Matching ignores case, so "INTEGER" and "integer" both give Int32. Any name not
			// listed throws ArgumentException.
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
					throw new ArgumentException(string.Format(Resources.Exceptions_InvalidDbTypeName, dbTypeName, ProviderType.SQLite), nameof(dbTypeName));
			}
		}

		protected override string ProvideDataSourcePattern()
		{
			// The capture group takes everything after "data source=" up to the next semicolon, so
			// a match needs that trailing ';'.
			return "data source=([^;]+);";
		}

		public override string PrepareComparison(string value, bool ignoreDiacritics)
		{
			Guard.ArgumentNullOrEmpty(value, nameof(value));

			string function = ignoreDiacritics ? "ToLowerIgnoreDiacritics" : "ToLower";
			// The function names match scalar functions registered by SQLiteProviderFactory. The
			// value is inserted verbatim as an expression, so "Name" gives "ToLower(Name)".
			string sql = string.Format("{0}({1})", function, value);

			return sql;
		}

		public override string PrepareDatesEqualityComparison(string date1, string date2)
		{
			// SQLite's Date() cuts each operand down to its date part, so the time of day is
			// ignored.
			return string.Format("Date({0}) = Date({1})", date1, date2);
		}

		public override void Backup(string backupFolder, string backupFile)
		{
			Guard.ArgumentNullOrEmpty(backupFolder, nameof(backupFolder));

			if (!Directory.Exists(backupFolder))
				throw new DirectoryNotFoundException("Resources.SQLiteDatabase_BackupFolderNotFound");

			string src = DataSource;
			string dst = backupFile;

			if (string.IsNullOrEmpty(dst))
				dst = string.Format("{0}_bak{1}", Path.GetFileNameWithoutExtension(src), Path.GetExtension(src));

			string dstFile = Path.Combine(backupFolder, dst);

			try
			{
				// Overwrite is true, so an earlier backup of the same name is replaced. A failed
				// copy is rethrown as DataAccessException with the cause as inner exception.
				File.Copy(src, dstFile, true);
			}
			catch (Exception ex)
			{
				throw new DataAccessException("Resources.SQLiteDatabase_CannotPerformBackup", ex);
			}
		}

		public override void Shrink()
		{
			// VACUUM rebuilds the database file and gives free pages back to the file system.
			ExecuteNonQuery("VACUUM");
		}

		#endregion Methods

	}
}
