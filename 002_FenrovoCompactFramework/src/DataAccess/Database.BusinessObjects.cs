using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils.Extensions;

namespace Fenrovo.CompactFramework.DataAccess
{
  /// <summary>
  /// The part of Database that works with business objects: streaming query rows into records,
  /// and turning property filters into SQL.
  /// </summary>
  public abstract partial class Database
  {
    private const char LikeEscapeCharacter = '\\';

    /// <summary>
    /// Returns a connector that reads the command's rows as records of type T, one at a time.
    /// With newConnection the rows are read on a connection of their own.
    /// </summary>
    public BusinessObjectConnector<T> GetConnector<T>(DbCommand command, bool newConnection = false)
      where T : class, IDataRecordObject
    {
      Guard.ArgumentNull(command, "command");
      return new BusinessObjectConnector<T>(this, command, newConnection);
    }

    /// <summary>
    /// Counts the rows a command returns, by running it as a subquery with copies of its
    /// parameters, so the command itself stays untouched.
    /// </summary>
    internal long CountRows(DbCommand command)
    {
      Guard.ArgumentNull(command, "command");
      using (DbCommand countCommand = CreateSqlStringCommand("SELECT COUNT(*) FROM (" + command.CommandText + ")"))
      {
        var parameters = new List<DbParameter>();
        foreach (DbParameter parameter in command.Parameters)
        {
          DbParameter copy = _providerFactory.CreateParameter();
          copy.ParameterName = parameter.ParameterName;
          copy.DbType = parameter.DbType;
          copy.Size = parameter.Size;
          copy.Value = parameter.Value;
          parameters.Add(copy);
        }
        object result = ExecuteScalar(countCommand, parameters.ToArray());
        return result == null || result == DBNull.Value ? 0L : Convert.ToInt64(result);
      }
    }

    /// <summary>
    /// Turns a filter built from the Property* helpers of BusinessObjectBase, and its And, Or and
    /// Not combinations, into a WHERE clause without the WHERE keyword. Every value becomes a
    /// parameter, added to parameters. A null filter gives an empty clause. A filter given as code
    /// has no SQL form and is refused.
    /// </summary>
    public string TranslateFilterSpecification<T>(IFilterSpecification<T> filterSpecification, ref IList<DbParameter> parameters)
      where T : BusinessObjectBase<T>
    {
      if (parameters == null)
        parameters = new List<DbParameter>();
      if (filterSpecification == null)
        return string.Empty;
      return TranslateFilter(filterSpecification, parameters);
    }

    private string TranslateFilter<T>(IFilterSpecification<T> filter, IList<DbParameter> parameters)
      where T : BusinessObjectBase<T>
    {
      var and = filter as AndFilterSpecification<T>;
      if (and != null)
        return "(" + TranslateFilter(and.Left, parameters) + " AND " + TranslateFilter(and.Right, parameters) + ")";

      var or = filter as OrFilterSpecification<T>;
      if (or != null)
        return "(" + TranslateFilter(or.Left, parameters) + " OR " + TranslateFilter(or.Right, parameters) + ")";

      var not = filter as NotFilterSpecification<T>;
      if (not != null)
        return "NOT (" + TranslateFilter(not.Inner, parameters) + ")";

      if (filter is NoMatchFilterSpecification<T>)
        return "1 = 0";

      var property = filter as BusinessObjectBase<T>.PropertyFilterSpecification;
      if (property != null)
        return TranslatePropertyFilter(property, parameters);

      throw new NotSupportedException(string.Format("A filter of type '{0}' cannot be translated to SQL.", filter.GetType().Name));
    }

    private string TranslatePropertyFilter<T>(BusinessObjectBase<T>.PropertyFilterSpecification filter, IList<DbParameter> parameters)
      where T : BusinessObjectBase<T>
    {
      string column = "[" + (string.IsNullOrEmpty(filter.PropertyNameAlias) ? filter.Property.Name : filter.PropertyNameAlias) + "]";
      object value = filter.Value;
      bool isNull = value == null || value == DBNull.Value;

      switch (filter.FilterOperator)
      {
        case FilterOperator.Equals:
          return isNull ? column + " IS NULL" : column + " = " + AddFilterParameter(parameters, column, value);
        case FilterOperator.NotEquals:
          return isNull
            ? column + " IS NOT NULL"
            : "(" + column + " IS NULL OR " + column + " <> " + AddFilterParameter(parameters, column, value) + ")";
        case FilterOperator.GreaterThan:
          return column + " > " + AddFilterParameter(parameters, column, value);
        case FilterOperator.GreaterOrEqualThan:
          return column + " >= " + AddFilterParameter(parameters, column, value);
        case FilterOperator.LessThan:
          return column + " < " + AddFilterParameter(parameters, column, value);
        case FilterOperator.LessOrEqualThan:
          return column + " <= " + AddFilterParameter(parameters, column, value);
        case FilterOperator.Contains:
          return TranslateLike(column, value, "%", "%", false, parameters);
        case FilterOperator.StartsWith:
          return TranslateLike(column, value, string.Empty, "%", false, parameters);
        case FilterOperator.EndsWith:
          return TranslateLike(column, value, "%", string.Empty, false, parameters);
        case FilterOperator.ContainsIgnoreDiacritics:
          return TranslateLike(column, value, "%", "%", true, parameters);
        case FilterOperator.StartsWithIgnoreDiacritics:
          return TranslateLike(column, value, string.Empty, "%", true, parameters);
        case FilterOperator.EndsWithIgnoreDiacritics:
          return TranslateLike(column, value, "%", string.Empty, true, parameters);
        case FilterOperator.In:
          var list = value as IList;
          if (list == null || list.Count == 0)
            return "1 = 0";
          var names = new List<string>();
          foreach (var item in list)
            names.Add(AddFilterParameter(parameters, column, item));
          return column + " IN (" + string.Join(", ", names.ToArray()) + ")";
        case FilterOperator.MatchMask:
          string mask = AddFilterParameter(parameters, column, Convert.ToInt32(value));
          return "(" + column + " & " + mask + ") = " + mask;
        case FilterOperator.DoesNotMatchMask:
          string notMask = AddFilterParameter(parameters, column, Convert.ToInt32(value));
          return "(" + column + " & " + notMask + ") <> " + notMask;
        case FilterOperator.IsNull:
          return column + " IS NULL";
        case FilterOperator.IsNotNull:
          return column + " IS NOT NULL";
      }

      throw new NotSupportedException(string.Format("Filter operator '{0}' cannot be translated to SQL.", filter.FilterOperator));
    }

    /// <summary>
    /// Text comparisons ignore case, as the in-memory filters do. The wildcards of LIKE in the
    /// value are escaped so they match themselves. A null value matches nothing.
    /// </summary>
    private string TranslateLike(string column, object value, string prefix, string suffix, bool ignoreDiacritics, IList<DbParameter> parameters)
    {
      if (value == null || value == DBNull.Value)
        return "1 = 0";
      string text = value.ToString().ToLower();
      if (ignoreDiacritics)
        text = text.RemoveDiacritics();
      var escaped = new StringBuilder();
      foreach (char c in text)
      {
        if (c == '%' || c == '_' || c == LikeEscapeCharacter)
          escaped.Append(LikeEscapeCharacter);
        escaped.Append(c);
      }
      string parameterName = AddFilterParameter(parameters, column, prefix + escaped + suffix);
      return PrepareComparison(column, ignoreDiacritics) + " LIKE " + parameterName + " ESCAPE '" + LikeEscapeCharacter + "'";
    }

    /// <summary>
    /// A parameter is named after its column, so a select query that filters by that name itself
    /// gets the value too; a name already taken (IN lists, ranges) gets a number instead.
    /// </summary>
    private string AddFilterParameter(IList<DbParameter> parameters, string column, object value)
    {
      string name = BuildParameterName(column.Trim('[', ']'));
      if (parameters.Any(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase)))
        name = BuildParameterName("filter" + parameters.Count);
      parameters.Add(CreateParameter(name, GetParameterDbType(value), ToParameterValue(value)));
      return name;
    }

    /// <summary>
    /// The DbType that fits a value; enumerations go as their numbers.
    /// </summary>
    internal static DbType GetParameterDbType(object value)
    {
      if (value == null || value == DBNull.Value)
        return DbType.Object;
      Type type = value.GetType();
      if (type.IsEnum)
        type = Enum.GetUnderlyingType(type);
      if (type == typeof(byte[]))
        return DbType.Binary;
      if (type == typeof(Guid))
        return DbType.Guid;
      if (type == typeof(char))
        return DbType.String;
      try
      {
        return DbTypeConverter.ToDbType(type);
      }
      catch (DataAccessException)
      {
        return DbType.Object;
      }
    }

    internal static object ToParameterValue(object value)
    {
      if (value == null)
        return DBNull.Value;
      if (value is Enum)
        return Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
      if (value is char)
        return value.ToString();
      return value;
    }
  }
}
