using Fenrovo.CompactFramework.DataAccess.SQLite;

namespace Fenrovo.CompactFramework.DataAccess
{
  /// <summary>
  /// Enumerates the different DataAccess providers availables.
  /// </summary>
  public enum ProviderType
  {
    /// <summary>
    /// SQLite database (through SQLite ADO.NET provider).
    /// </summary>
    SQLite,
    /// <summary>
    /// The name some callers use for the same SQLite provider.
    /// </summary>
    Microsoft = SQLite
  }

  /// <summary>
  /// Allows creating specialized Database instances.
  /// </summary>
  public class DatabaseFactory
  {
    #region Private Class Members
    private readonly ProviderType _providerType;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="DatabaseFactory"/> class.
    /// </summary>
    /// <param name="providerType">The type of the provider.</param>
    public DatabaseFactory(ProviderType providerType)
    {
      _providerType = providerType;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Creates a database instance based on the connection string name.
    /// </summary>
    /// <param name="path">Path to the sqlite file that contains the database</param>
    /// <param name="name">The unique name of the database instance.</param>
    /// <returns>A Database instance.</returns>
    public Database CreateDatabase(string path, string name = null)
    {
      Database db = null;
      switch (_providerType)
      {
        case ProviderType.SQLite:
          // The connection string is built from the path without escaping, so a path containing
          // ';' would be split into extra connection-string keys.
          db = new SQLiteDatabase($"data source={path};version=3", name);
          break;
      }
      // For a provider type with no case in the switch this returns null rather than throwing.
      return db;
    }
    #endregion
  }
}
