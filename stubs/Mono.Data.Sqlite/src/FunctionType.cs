// Stand-in for Mono.Data.Sqlite.FunctionType (the Mono SQLite provider): the kinds of
// SqliteFunction that the project registers.
namespace Mono.Data.Sqlite
{
    public enum FunctionType
    {
        Scalar = 0,
        Collation = 2
    }
}
