/*
 * Supplies Mono.Data.Sqlite connections, commands, parameters and data adapters to the Database
 * base. Its static constructor runs before the type is first used and registers the custom SQL
 * functions, so they are available to connections created afterwards.
 */
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Fenrovo.CompactFramework.DataAccess.SQLite
{
	public class SQLiteProviderFactory : DbProviderFactory
	{
		static SQLiteProviderFactory()
		{
			RegisterSQLiteFunctions();
		}

		#region Methods

		public override DbConnection CreateConnection()
		{
			return new SqliteConnection();
		}

		public override DbCommand CreateCommand()
		{
			return new SqliteCommand();
		}

		public override DbParameter CreateParameter()
		{
			return new SqliteParameter();
		}

		public override DbDataAdapter CreateDataAdapter()
		{
			return new SqliteDataAdapter();
		}

		private static void RegisterSQLiteFunctions()
		{
			SqliteFunction.RegisterFunction(typeof(LocalizationCollation));
			SqliteFunction.RegisterFunction(typeof(ToLower));
			SqliteFunction.RegisterFunction(typeof(ToLowerIgnoreDiacritics));
			SqliteFunction.RegisterFunction(typeof(SearchIgnoreCaseDiacritics));
		}

		#endregion Methods

	}
}
