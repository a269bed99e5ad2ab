using System;

namespace Fenrovo.CompactFramework.DataAccess
{
  /// <summary>
  /// Raised when the database cannot do what was asked; the provider's own error is the inner
  /// exception.
  /// </summary>
  [Serializable]
  public class DataAccessException : Exception
  {
    public DataAccessException(string message)
      : base(message)
    {
    }

    public DataAccessException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
