// Stand-in for Mono.Data.Sqlite.SqliteDataAdapter (the Mono SQLite provider): a DbDataAdapter
// whose commands are SqliteCommands; filling goes through DbDataAdapter.
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteDataAdapter : DbDataAdapter
    {
        public SqliteDataAdapter()
        {
        }

        public SqliteDataAdapter(SqliteCommand selectCommand)
        {
            this.SelectCommand = selectCommand;
        }
    }
}
