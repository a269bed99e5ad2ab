using System;
using System.Collections.Generic;
using System.Data;

namespace Fenrovo.CompactFramework.DataAccess
{
  /// <summary>
  /// Provides conversions from .NET data types to
  /// <see cref="DbType"/>s and <see cref="SqlDbType"/>s and vice versa.
  /// </summary>
  public static class DbTypeConverter
  {
    #region Type Mapping
    private struct DbTypeMapEntry
    {
      public readonly DbType DbType;
      public readonly SqlDbType SqlDbType;

      public DbTypeMapEntry(DbType dbType, SqlDbType sqlDbType)
      {
        DbType = dbType;
        SqlDbType = sqlDbType;
      }
    }

    /// <summary>
    /// Each .NET type maps one-to-one here, but the reverse lookups return the first entry whose
    /// DbType or SqlDbType matches, so adding a second type with the same DbType would make
    /// ToNetType depend on enumeration order.
    /// </summary>
    private static readonly Dictionary<Type, DbTypeMapEntry> _map = new Dictionary<Type, DbTypeMapEntry>
    {
      { typeof(bool), new DbTypeMapEntry(DbType.Boolean, SqlDbType.Bit) },
      { typeof(byte), new DbTypeMapEntry(DbType.Byte, SqlDbType.TinyInt) },
      { typeof(DateTime), new DbTypeMapEntry(DbType.DateTime, SqlDbType.DateTime) },
      { typeof(decimal), new DbTypeMapEntry(DbType.Decimal, SqlDbType.Decimal) },
      { typeof(double), new DbTypeMapEntry(DbType.Double, SqlDbType.Float) },
      { typeof(float), new DbTypeMapEntry(DbType.Single, SqlDbType.Real) },
      { typeof(short), new DbTypeMapEntry(DbType.Int16, SqlDbType.SmallInt) },
      { typeof(int), new DbTypeMapEntry(DbType.Int32, SqlDbType.Int) },
      { typeof(long), new DbTypeMapEntry(DbType.Int64, SqlDbType.BigInt) },
      { typeof(object), new DbTypeMapEntry(DbType.Object, SqlDbType.Variant) },
      { typeof(string), new DbTypeMapEntry(DbType.String, SqlDbType.NVarChar) }
    };
    #endregion

    #region Public Methods
    /// <summary>
    /// Converts a <see cref="DbType"/> to a <see cref="Type"/> .NET type for
    /// which is has a well-known conversion.
    /// </summary>
    /// <param name="dbType">A specific <see cref="DbType"/>.</param>
    /// <returns>A <see cref="Type"/>; a <see cref="DataAccessException"/> is thrown if there is no well-known conversion.</returns>
    public static Type ToNetType(DbType dbType)
    {
      foreach (var item in _map)
      {
        if (item.Value.DbType == dbType)
          return item.Key;
      }
      throw new DataAccessException($"Missing .NET type mapping for DbType '{dbType}'.");
    }

    /// <summary>
    /// Converts a <see cref="SqlDbType"/> to a <see cref="Type"/> .NET type for
    /// which is has a well-known conversion.
    /// </summary>
    /// <param name="sqlDbType">A specific <see cref="SqlDbType"/>.</param>
    /// <returns>A <see cref="Type"/>; a <see cref="DataAccessException"/> is thrown if there is no well-known conversion.</returns>
    public static Type ToNetType(SqlDbType sqlDbType)
    {
      // Map varchar, text and ntext to SqlDbType.NVarChar
      if (sqlDbType == SqlDbType.VarChar || sqlDbType == SqlDbType.Text || sqlDbType == SqlDbType.NText)
        sqlDbType = SqlDbType.NVarChar;
      foreach (var item in _map)
      {
        if (item.Value.SqlDbType == sqlDbType)
          return item.Key;
      }
      throw new DataAccessException($"Missing .NET type mapping for SqlDbType '{sqlDbType}'.");
    }

    /// <summary>
    /// Converts a .NET type to a <see cref="DbType"/> from
    /// which is has a well-known conversion.
    /// </summary>
    /// <param name="type">Conversion origin value type.</param>
    /// <returns></returns>
    public static DbType ToDbType(Type type)
    {
      type = ResolveType(type);
      if (_map.ContainsKey(type))
        return _map[type].DbType;
      throw new DataAccessException($"Missing DbType mapping for .NET type '{type.FullName}'.");
    }

    /// <summary>
    /// Converts a .NET type to a <see cref="SqlDbType"/> from
    /// which is has a well-known conversion.
    /// </summary>
    /// <param name="type">Conversion origin value type.</param>
    /// <returns></returns>
    public static SqlDbType ToSqlDbType(Type type)
    {
      type = ResolveType(type);
      if (_map.ContainsKey(type))
        return _map[type].SqlDbType;
      throw new DataAccessException($"Missing SqlDbType mapping for .NET type '{type.FullName}'.");
    }
    #endregion

    #region Private Methods
    private static Type ResolveType(Type type)
    {
      // If enum get underlying type
      if (type.IsEnum)
        return Enum.GetUnderlyingType(type);
      // If it's a nullable type get underlying type
      if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
        return ResolveType(Nullable.GetUnderlyingType(type));
      return type;
    }
    #endregion
  }
}
