// Stand-in for Mono.Data.Sqlite.SqliteFunctionAttribute (the Mono SQLite provider): names a
// SqliteFunction subclass for SQL, with its argument count and kind.
using System;

namespace Mono.Data.Sqlite
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class SqliteFunctionAttribute : Attribute
    {
        public SqliteFunctionAttribute()
        {
            this.Name = string.Empty;
            this.Arguments = -1;
            this.FuncType = FunctionType.Scalar;
        }

        /// <summary>The name SQL calls the function or collation by.</summary>
        public string Name { get; set; }

        /// <summary>The number of arguments; -1 for any number.</summary>
        public int Arguments { get; set; }

        public FunctionType FuncType { get; set; }
    }
}
