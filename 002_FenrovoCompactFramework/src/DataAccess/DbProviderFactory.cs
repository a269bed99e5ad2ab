using System.Data.Common;

namespace Fenrovo.CompactFramework.DataAccess
{
  /// <summary>
  /// Represents a DbProviderFactory including some extensions of functionality.
  /// </summary>
  public abstract class DbProviderFactory
  {
    /// <summary>
    /// Returns a new instance of the provider's class that implements the <see cref="DbConnection"/> class.
    /// </summary>
    /// <returns>A new instance of <see cref="DbConnection"/>. </returns>
    public abstract DbConnection CreateConnection();
    /// <summary>
    /// Returns a new instance of the provider's class that implements the <see cref="DbCommand"/> class.
    /// </summary>
    /// <returns>A new instance of <see cref="DbCommand"/>.</returns>
    public abstract DbCommand CreateCommand();
    /// <summary>
    /// Returns a new instance of the provider's class that implements the <see cref="DbParameter"/> class.
    /// </summary>
    /// <returns>A new instance of <see cref="DbParameter"/>.</returns>
    public abstract DbParameter CreateParameter();
    /// <summary>
    /// Returns a new instance of the provider's class that implements the <see cref="DbDataAdapter"/> class.
    /// </summary>
    /// <returns>A new instance of <see cref="DbDataAdapter"/>.</returns>
    public virtual DbDataAdapter CreateDataAdapter()
    {
      // Null means the provider offers no data adapter; callers must check for that.
      return null;
    }
  }
}
