using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Utils.Extensions;

namespace Fenrovo.CompactFramework.DataAccess
{
  /// <summary>
  /// Represents a generic database, tipically a database file, i.e. on Pocket PC or
  /// other device with storage.
  /// </summary>
  public abstract partial class Database : IDisposable
  {
    // Lock object.
    // We could use lock (this) also, but this might lead to undersireables side effects if,
    // for some reason, the consumer might use lock (database).
    private static readonly object _lockObject = new object();
    // Logging
    protected static readonly ILog Log = LogManager.GetLogger(typeof(Database));

    #region Private Class Members
    private readonly string _connectionString;
    private readonly DbProviderFactory _providerFactory;
    private readonly string _name;
    private DbConnection _connection;
    private DbTransaction _transaction;
    /// <summary>
    /// Keyed by the hash of the query text, not the text itself, so two different queries whose
    /// hashes collide would share one command. A cached command keeps its connection and parameters
    /// between calls.
    /// </summary>
    private Dictionary<int, DbCommand> _cachedCommands; // used for ExecuteNonQuery(bool fromCache,...)
    private readonly ExecutionWatcher _watcher;
    private string _pendingCommandText; // used for debugging purpose only
    #endregion

    #region Abstract Class Members
    public abstract ProviderType ProviderType { get; }

    #region Tables and columns operations
    /// <summary>
    /// Gets a connection data source from the connection string, based on a standard pattern, which might be
    /// modified by the inheriting Database classes, if necessary.
    /// </summary>
    /// <returns>The data source in the connection string.</returns>
    protected abstract string ProvideDataSourcePattern();
    /// <summary>
    /// Gets a non-system list of all tables in the database.
    /// </summary>
    /// <returns>The non-system list of all tables in the database.</returns>
    public abstract IList<string> GetTables();
    /// <summary>
    /// Returns the list of tables existing in a database.
    /// Table names that do not exist are not returned.
    /// </summary>
    /// <param name="tableNames">The names of the tables.</param>
    /// <returns>The list of tables existing in a database.</returns>
    public abstract IList<string> GetExistingTables(IList<string> tableNames);
    /// <summary>
    /// Gets the full list of tables that have indexes defined.
    /// The result is formatted as TABLENAME_COLUMNNAME (i.e. Invoices_InvoiceNo).
    /// </summary>
    /// <returns>The full list of tables that have indexes defined.</returns>
    public abstract IList<string> GetExistingIndexedTables();
    /// <summary>
    /// Gets a list of all columns in the specified <see cref="Database.TableName">table</see>.
    /// </summary>
    /// <param name="tableName">The table name.</param>
    /// <returns>A list of all columns in the specified <see cref="Database.TableName">table</see>.</returns>
    public abstract TableColumn[] GetTableColumns(string tableName);
    /// <summary>
    /// Returns a value that indicates whether the specified table is defined in this database.
    /// </summary>
    /// <param name="tableName">The table name.</param>
    /// <returns><tt>True</tt> if the specified tableName is defined in this database; otherwise, <tt>false</tt>.</returns>
    public abstract bool TableExists(string tableName);
    /// <summary>
    /// Creates a table in the current database instance.
    /// </summary>
    /// <param name="tableName">The name of the table.</param>
    /// <param name="columns">The columns to create.</param>
    /// <param name="dropExisting">Whether to drop the target table if it already exists.</param>
    public abstract void CreateTable(string tableName, TableColumn[] columns, bool dropExisting);
    #endregion

    /// <summary>
    /// Parses a <see cref="DbType"/> based on a SQL data type name.
    /// </summary>
    /// <param name="dbTypeName">Name of the db type.</param>
    /// <returns></returns>
    public abstract DbType ParseDbType(string dbTypeName);

    /// <summary>
    /// Builds a string used for comparing to dates,
    /// mainly used for comparing datetime columns to a date (not datetime) value.
    /// </summary>
    /// <param name="date1">The date which, in most cases, is the table's column</param>
    /// <param name="date2">The date which, in most cases, is a date filter</param>
    /// <returns>A string used for comparing to dates.</returns>
    public abstract string PrepareDatesEqualityComparison(string date1, string date2);
    /// <summary>
    /// Backups the specified database.
    /// </summary>
    /// <param name="backupFolder">The folder where the backup file will be saved.</param>
    /// <param name="backupFile">The backup file name based on the current namings convention for backup files.
    /// If <tt>null</tt>, it will be automatically created.</param>
    public abstract void Backup(string backupFolder, string backupFile = null);
    /// <summary>
    /// Shrinks the specified database, avoiding unused DB space after deletion of records and freeing some space.
    /// </summary>
    public abstract void Shrink();
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="Database"/> class.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="providerFactory">The provider factory.</param>
    /// <param name="name">The name of the database instance.</param>
    protected Database(string connectionString, DbProviderFactory providerFactory, string name = null)
    {
      Guard.ArgumentNullOrEmpty(connectionString, "connectionString");
      Guard.ArgumentNull(providerFactory, "providerFactory");
      // Store connection string, provider factory and name
      _connectionString = connectionString;
      _providerFactory = providerFactory;
      _name = name;
      // Setup execution watcher
      _watcher = new ExecutionWatcher(Log) { MinimumExecutionDuration = 20 };
      // Initialize connection
      _connection = CreateNewConnection(false);
    }
    #endregion

    #region IDisposable Members
    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Releases resources used by the <see cref="T:System.Data.Common.DbConnection"/> object.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Clear cached commands
        ClearCachedCommands();
        DisposeHelper.DisposeAndNullify(ref _transaction);
        DisposeHelper.DisposeAndNullify(ref _connection);
      }
    }
    #endregion

    #region Private Methods
    private DbConnection CreateNewConnection(bool openConnection)
    {
      try
      {
        DbConnection connection = _providerFactory.CreateConnection();
        connection.ConnectionString = _connectionString;
        if (openConnection)
          connection.Open();
        return connection;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("Cannot create a database connection.", ex);
      }
    }

    protected DbConnection GetConnection()
    {
      try
      {
        if (_connection.State != ConnectionState.Open)
          _connection.Open();
        return _connection;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("Cannot open database connection", ex);
      }
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Prepares a specified command, adding parameters to the DbCommand instance.
    /// </summary>
    /// <param name="command">The command to prepare.</param>
    /// <param name="newConnection">Wheter a new connection to the database should be created. If <tt>false</tt>, the existing permanent connection (if any) will be used.</param>
    /// <param name="parameters">The parameters to add to a DbCommand instance.</param>
    protected internal void PrepareCommand(DbCommand command, bool newConnection, params DbParameter[] parameters)
    {
      Guard.ArgumentNull(command, "command");
      // A command that already has a connection counts as prepared: only the values of parameters
      // matched by name are replaced, and none are added. A parameter whose name the command does
      // not already hold makes the indexer lookup fail.
      if (command.Connection != null)
      {
        // Reset parameter values
        if (parameters != null)
        {
          foreach (DbParameter parameter in parameters)
          {
            if (parameter == null)
              continue;
            command.Parameters[parameter.ParameterName].Value = parameter.Value;
          }
        }
        // A command on the permanent connection follows the current transaction (or none).
        if (command.Connection == _connection)
          command.Transaction = _transaction;
        return;
      }

      // A new connection is opened here and is never closed by this class; it is closed only when
      // the reader created with CommandBehavior.CloseConnection is closed.
      if (newConnection)
        // Create and assign a new connection to the command (ExecuteReader())
        command.Connection = CreateNewConnection(true);
      else
      {
        // Create and assign a permanent connection
        // This is used to is used to avoid "The connection referred to cannot be open to perform this operation. (...)"
        command.Connection = GetConnection();
        // A connection that has an active/unpending transaction cannot be closed.
        // Therefore, we have to reset the transaction from the command if it's connection is permanent
        if (_transaction != null)
          command.Transaction = _transaction;
      }

      // Add parameters
      if (parameters != null)
      {
        foreach (DbParameter parameter in parameters)
        {
          if (parameter != null)
            command.Parameters.Add(parameter);
        }
      }
      // Prepare runs only on first use; later calls with the same command skip straight to the
      // value reset above.
      command.Prepare();
    }
    #endregion

    #region Public Members
    #region Properties
    /// <summary>
    /// Gets the name of this database instances (if any).
    /// </summary>
    /// <value>The name of this database instance.</value>
    public string Name => _name;

    /// <summary>
    /// Gets the connection string.
    /// </summary>
    /// <value>The connection string.</value>
    public string ConnectionString => _connectionString;

    /// <summary>
    /// Gets the database file being used.
    /// </summary>
    /// <value>The database file.</value>
    public string DataSource
    {
      get
      {
        // Group 1 of the provider's pattern must capture the file path; when nothing matches, an
        // empty string is returned instead of throwing.
        var match = Regex.Match(ConnectionString, ProvideDataSourcePattern());
        if (!match.Success)
          return string.Empty;
        return match.Groups[1].Value;
      }
    }
    #endregion

    #region Command and Query methods
    /// <summary>
    /// Clears all cached commands from memory.
    /// Cached commands are used by the ExecuteNonQuery(bool fromCache ...) method.
    /// </summary>
    public void ClearCachedCommands()
    {
      if (_cachedCommands != null)
      {
        foreach (var item in _cachedCommands)
          item.Value.Dispose();
        _cachedCommands.Clear();
        _cachedCommands = null;
      }
    }

    internal DbCommand GetCachedCommand(string query, out bool isPrepared)
    {
      isPrepared = false;
      if (_cachedCommands == null)
        _cachedCommands = new Dictionary<int, DbCommand>();
      // String.GetHashCode is only stable within one process run, so these keys must never be
      // persisted or shared across processes.
      Int32 key = query.GetHashCode();
      DbCommand command;
      if (_cachedCommands.ContainsKey(key))
      {
        command = _cachedCommands[key];
        // A cached command that already has a connection was prepared on an earlier call;
        // PrepareCommand then only overwrites parameter values instead of adding them again.
        isPrepared = command.Connection != null;
      }
      else
      {
        command = CreateSqlStringCommand(query);
        _cachedCommands.Add(key, command);
      }
      return command;
    }

    internal DbCommand GetCachedCommand(string query)
    {
      return GetCachedCommand(query, out _);
    }

    /// <summary>
    /// Prepares a command based on a sql query.
    /// The DbCommand class in turn can be used to <see cref="Database.PrepareCommand"/>, <see cref="Database.ExecuteNonQuery(System.Data.Common.DbCommand,System.Data.Common.DbParameter[])"/>
    /// or <see cref="Database.ExecuteReader(System.Data.Common.DbCommand,System.Data.Common.DbParameter[])"/>.
    /// </summary>
    /// <param name="query">The query to parse.</param>
    /// <returns>A prepared DbCommand instance.</returns>
    public DbCommand CreateSqlStringCommand(string query)
    {
      Guard.ArgumentNullOrEmpty(query, "query");
      DbCommand command = _providerFactory.CreateCommand();
      command.CommandType = CommandType.Text;
      command.CommandText = query;
      return command;
    }

    /// <summary>
    /// Builds the name of a parameter.
    /// </summary>
    /// <param name="name">The parameter name <b>without</b> any prefix or suffix.</param>
    /// <returns></returns>
    public virtual string BuildParameterName(string name)
    {
      return name;
    }

    #region Parameters

    /// <summary>
    /// Creates a generic DbParameter, to be used with the other
    /// ExecuteXXXX methods.
    /// </summary>
    /// <param name="name">Parameter name.</param>
    /// <param name="type">Parameter type (DbType).</param>
    /// <param name="value">Parameter value.</param>
    /// <returns></returns>
    public DbParameter CreateParameter(string name, DbType type, object value)
    {
      return CreateParameter(name, type, 0, value);
    }

    /// <summary>
    /// Creates a generic DbParameter, to be used with the other
    /// ExecuteXXXX methods.
    /// </summary>
    /// <param name="name">Parameter name.</param>
    /// <param name="type">Parameter type (DbType).</param>
    /// <param name="size">Parameter size.</param>
    /// <returns></returns>
    public virtual DbParameter CreateParameter(string name, DbType type, Int32 size, object value)
    {
      DbParameter parameter = _providerFactory.CreateParameter();
      parameter.ParameterName = BuildParameterName(name);
      parameter.DbType = type;
      parameter.Size = size;
      parameter.Value = value ?? DBNull.Value;
      return parameter;
    }

    /// <summary>
    /// Adds the specified command to the DbCommand provided.
    /// The value will equal DBNull.Value since no value was provided to this method.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="name">The name of the parameter without any prefix or suffix.</param>
    /// <param name="type">The type of the parameter.</param>
    public void AddParameter(DbCommand command, string name, DbType type)
    {
      AddParameter(command, name, type, 0, null);
    }

    /// <summary>
    /// Adds the specified command to the DbCommand provided.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="name">The name of the parameter, without any prefix or suffix.</param>
    /// <param name="type">The type of the parameter.</param>
    /// <param name="value">The value of the parameter in the DbCommand.</param>
    public void AddParameter(DbCommand command, string name, DbType type, object value)
    {
      AddParameter(command, name, type, 0, value);
    }

    /// <summary>
    /// Adds the specified command to the DbCommand provided.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="name">The name of the parameter.</param>
    /// <param name="type">The type of the parameter.</param>
    /// <param name="size">The size of the parameter.</param>
    /// <param name="value">The value of the parameter in the DbCommand.</param>
    public void AddParameter(DbCommand command, string name, DbType type, Int32 size, object value)
    {
      DbParameter parameter = CreateParameter(name, type, size, value);
      command.Parameters.Add(parameter);
    }

    /// <summary>
    /// Clones a specified collection of DbParameters.
    /// Parameters that do not implement ICloneable are returned as <tt>null</tt>.
    /// </summary>
    /// <param name="parameters">The parameters to clone.</param>
    /// <returns>A copy of the specified collection of parameters.</returns>
    public DbParameter[] CloneParameters(DbParameter[] parameters)
    {
      Guard.ArgumentNull(parameters, "parameters");
      DbParameter[] clone = new DbParameter[parameters.Length];
      for (int i = 0; i < parameters.Length; i++)
        clone[i] = (parameters[i] as ICloneable)?.Clone() as DbParameter;
      return clone;
    }
    #endregion

    /// <summary>
    /// Executes <c>ExecuteScalar()</c> by executing a text based query.
    /// </summary>
    /// <param name="query">The SQL string based query.</param>
    /// <param name="parameters">Query parameters.</param>
    /// <returns></returns>
    public virtual object ExecuteScalar(string query, params DbParameter[] parameters)
    {
      // Disposing the command here does not close the shared connection, because PrepareCommand
      // assigned the permanent connection and not a new one.
      using (var cmd = CreateSqlStringCommand(query))
        return ExecuteScalar(cmd, parameters);
    }

    public T ExecuteScalar<T>(string query, params DbParameter[] parameters)
    {
      var result = ExecuteScalar(query, parameters);
      // Null or empty results (as decided by TypeHelper.IsEmptyValue) return default(T) rather
      // than being converted, so an absent row and a stored zero can look the same for value
      // types.
      if (!TypeHelper.IsEmptyValue(result))
        return (T)TypeHelper.ConvertValue(result, typeof(T));
      return default;
    }

    /// <summary>
    /// Executes <c>ExecuteScalar()</c> by executing a
    /// command based query.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="parameters">Host command or command parameters.</param>
    /// <returns></returns>
    public virtual object ExecuteScalar(DbCommand command, params DbParameter[] parameters)
    {
      Guard.ArgumentNull(command, "command");
      PrepareCommand(command, false, parameters);
      object value = null;
      try
      {
        // A single static lock is shared by every Database instance, so executions across all
        // databases are serialized, not just those on this connection.
        lock (_lockObject)
          value = command.ExecuteScalar();
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteScalar() couldn't be executed.", ex);
      }
      return value;
    }

    public T ExecuteScalar<T>(DbCommand command, params DbParameter[] parameters)
    {
      var result = ExecuteScalar(command, parameters);
      if (!TypeHelper.IsEmptyValue(result))
        return (T)TypeHelper.ConvertValue(result, typeof(T));
      return default;
    }

    /// <summary>
    /// Executes <c>ExecuteReader()</c> by executing a text based query. Uses an existing permanent connection;
    /// </summary>
    /// <param name="query">The SQL string based query.</param>
    /// <param name="parameters">Query parameters.</param>
    /// <returns></returns>
    public virtual DbDataReader ExecuteReader(string query, params DbParameter[] parameters)
    {
      return ExecuteReader(query, false, parameters);
    }

    /// <summary>
    /// Executes <c>ExecuteReader()</c> by executing a text based query.
    /// </summary>
    /// <param name="query">The SQL string based query.</param>
    /// <param name="newConnection">Wheter a new connection to the database should be created. If <tt>false</tt>, the existing permanent connection (if any) will be used.</param>
    /// <param name="parameters">Query parameters.</param>
    /// <returns></returns>
    public virtual DbDataReader ExecuteReader(string query, bool newConnection, params DbParameter[] parameters)
    {
      // The reader is returned after the command is disposed; the reader must still be disposed by
      // the caller, and with newConnection it also closes its private connection.
      using (var cmd = CreateSqlStringCommand(query))
        return ExecuteReader(cmd, newConnection, parameters);
    }

    /// <summary>
    /// Executes <c>ExecuteReader()</c> by executing a command based query. Uses an existing permanent connection.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="parameters">Command parameters.</param>
    /// <returns></returns>
    public virtual DbDataReader ExecuteReader(DbCommand command, params DbParameter[] parameters)
    {
      return ExecuteReader(command, false, parameters);
    }

    public virtual DbDataReader ExecuteReader(DbCommand command, bool newConnection, params DbParameter[] parameters)
    {
      Guard.ArgumentNull(command, "command");
      try
      {
        PrepareCommand(command, newConnection, parameters);
        // The lock only covers starting the reader; reading rows afterwards happens outside it.
        lock (_lockObject)
          return command.ExecuteReader(newConnection ? CommandBehavior.CloseConnection : CommandBehavior.Default);
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteReader() couldn't be executed.", ex);
      }
    }

    /// <summary>
    /// Executes <c>ExecuteNonQuery</c> by a text based query.
    /// </summary>
    /// <param name="query">The SQL string based query.</param>
    /// <param name="parameters">Command parameters to each execution.</param>
    public virtual Int32 ExecuteNonQuery(string query, params DbParameter[] parameters)
    {
      return ExecuteNonQuery(false, query, parameters);
    }

    public virtual Int32 ExecuteNonQuery(bool fromCache, string query, params DbParameter[] parameters)
    {
      Guard.ArgumentNullOrEmpty(query, "query");
      // Cached commands are kept alive for reuse and are only disposed by ClearCachedCommands or
      // Dispose.
      DbCommand cmd = fromCache ? GetCachedCommand(query) : CreateSqlStringCommand(query);
      try
      {
        // The inner overload already wraps errors in a DataAccessException, so a failure here
        // arrives wrapped twice.
        return ExecuteNonQuery(cmd, parameters);
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteNonQuery() couldn't be executed.", ex);
      }
      finally
      {
        if (!(fromCache))
          cmd.Dispose();
      }
    }

    /// <summary>
    /// Executes <c>ExecuteNonQuery</c> by a command based query.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="parameters">Command parameters to each execution.</param>
    public virtual Int32 ExecuteNonQuery(DbCommand command, params DbParameter[] parameters)
    {
      Guard.ArgumentNull(command, "command");
      PrepareCommand(command, false, parameters);
      int rows = 0;
      try
      {
        lock (_lockObject)
          rows = command.ExecuteNonQuery();
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteNonQuery() couldn't be executed.", ex);
      }
      return rows;
    }

    /// <summary>
    /// Executes a T-SQL query returning a list containing the first value of each record. Can be used with a simple
    /// "SELECT [col1] FROM [table]" to return all records of the specified column. 
    /// </summary>
    /// <typeparam name="T">The data type of the column selected.</typeparam>
    /// <param name="query">The query (May contain <seealso cref="DbParameter"/> instances)</param>
    /// <param name="parameters">Ordered list of parameters or null if no parameters are required; never a literal value.</param>
    /// <returns>A list of all records in the first column returned by the specified query.</returns>
    /// <example>
    /// <code>
    ///   var result = database.ExecuteList&lt;string&gt;("SELECT [Name] FROM [Clients]");
    /// </code>
    /// </example>
    public IList<T> ExecuteList<T>(string query, params DbParameter[] parameters)
    {
      try
      {
        List<T> result = new List<T>();
        using (DbDataReader dr = ExecuteReader(query, parameters))
          while (dr.Read())
          {
            T value = (T)TypeHelper.ConvertValue(dr.GetValue(0), typeof(T));
            result.Add(value);
          }
        return result;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteList() couldn't be executed.", ex);
      }
    }

    /// <summary>
    /// Executes a T-SQL query returning a list containing the first value of each record. Can be used with a simple
    /// "SELECT [col1] FROM [table]" to return all records of the specified column. 
    /// </summary>
    /// <typeparam name="T">The data type of the column selected.</typeparam>
    /// <param name="command">Host command or command parameters. This parameter must not be null.</param>
    /// <param name="parameters">Ordered list of parameters or null if no parameters are required; never a literal value.</param>
    /// <returns>A list of all records in the first column returned by the specified query.</returns>
    /// <example>
    /// <code>
    ///   var result = database.ExecuteList&lt;string&gt;("SELECT [Name] FROM [Clients]");
    /// </code>
    /// </example>
    public IList<T> ExecuteList<T>(DbCommand command, params DbParameter[] parameters)
    {
      try
      {
        List<T> result = new List<T>();
        using (DbDataReader dr = ExecuteReader(command, parameters))
          while (dr.Read())
          {
            T value = (T)TypeHelper.ConvertValue(dr.GetValue(0), typeof(T));
            result.Add(value);
          }
        return result;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteList() couldn't be executed.", ex);
      }
    }

    /// <summary>
    /// Executes a T-SQL query returning a Dictionary of two values, extracted from the first two columns
    /// selected. Can be used with a simple "SELECT [col1], [col2] FROM [table]" to return all values of the specified column. 
    /// </summary>
    /// <typeparam name="K">The data type of the first column selected, and key of the dictionary.</typeparam>
    /// <typeparam name="V">The data type of the second column selected, and value of the dictionary.</typeparam>
    /// <param name="query">The query (May contain <seealso cref="DbParameter"/> instances)</param>
    /// <param name="parameters">Ordered list of parameters or null if no parameters are required; never a literal value.</param>
    /// <returns>A dictionary containing all records in the columns returned by the specified query.</returns>
    /// <example>
    /// <code>
    ///   var result = database.ExecuteDictionary&lt;long, string&gt;("SELECT [Id], [Name] FROM [City]");
    /// </code>
    /// </example>
    public IDictionary<K, V> ExecuteDictionary<K, V>(string query, params DbParameter[] parameters)
    {
      try
      {
        Dictionary<K, V> result = new Dictionary<K, V>();
        using (DbDataReader dr = ExecuteReader(query, parameters))
          while (dr.Read())
          {
            K key = (K)TypeHelper.ConvertValue(dr.GetValue(0), typeof(K));
            V value = (V)TypeHelper.ConvertValue(dr.GetValue(1), typeof(V));
            // Dictionary.Add throws on a duplicate first-column value, and that surfaces as a
            // DataAccessException; the query must return unique keys.
            result.Add(key, value);
          }
        return result;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteDictionary() couldn't be executed.", ex);
      }
    }

    /// <summary>
    /// Executes a T-SQL query returning a Dictionary of two values, extracted from the first two columns
    /// selected. Can be used with a simple "SELECT [col1], [col2] FROM [table]" to return all values of the specified column. 
    /// </summary>
    /// <typeparam name="K">The data type of the first column selected, and key of the dictionary.</typeparam>
    /// <typeparam name="V">The data type of the second column selected, and value of the dictionary.</typeparam>
    /// <param name="command">Host command or command parameters. This parameter must not be null.</param>
    /// <param name="parameters">Ordered list of parameters or null if no parameters are required; never a literal value.</param>
    /// <returns>A dictionary containing all records in the columns returned by the specified command.</returns>
    /// <example>
    /// <code>
    ///   // Any of the following:
    ///   // DbCommand cmd = database.CreateSqlStringCommand("SELECT [Id], [Name] FROM [City] WHERE [City].[Name] like ?Optional_Parameter");
    ///   // DbCommand cmd = database.CreateSqlStringCommand("SELECT [Id], [Name] FROM [City] WHERE [City].[Name] like :Optional_Parameter");
    ///   // DbCommand cmd = database.CreateSqlStringCommand("SELECT [Id], [Name] FROM [City] WHERE [City].[Name] like @Optional_Parameter");
    ///   // DbCommand cmd = database.CreateSqlStringCommand("SELECT [Id], [Name] FROM [City] WHERE [City].[Name] like #Optional_Parameter");
    ///   // DbCommand cmd = database.CreateSqlStringCommand("SELECT [Id], [Name] FROM [City] WHERE [City].[Name] like $Optional_Parameter");
    ///   
    ///   var dic = database.ExecuteDictionary&lt;long, string&gt;(cmd, database.CreateParameter("Optional_Parameter", DbType.String, "%James Bond%"));
    /// </code>
    /// </example>
    public IDictionary<K, V> ExecuteDictionary<K, V>(DbCommand command, params DbParameter[] parameters)
    {
      try
      {
        Dictionary<K, V> result = new Dictionary<K, V>();
        using (DbDataReader dr = ExecuteReader(command, parameters))
          while (dr.Read())
          {
            K key = (K)TypeHelper.ConvertValue(dr.GetValue(0), typeof(K));
            V value = (V)TypeHelper.ConvertValue(dr.GetValue(1), typeof(V));
            result.Add(key, value);
          }
        return result;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteDictionary() couldn't be executed.", ex);
      }
    }

    /// <summary>
    /// Executes a T-SQL query returning a Tuple of two values, extracted from the first two columns
    /// selected first record of a <see cref="DataReader"/>.
    /// Can be used with a simple "SELECT [col1], [col2] FROM [table] WHERE [Id] = 5".
    /// </summary>
    /// <typeparam name="T1">The data type of the first column selected on the first item of the tuple.</typeparam>
    /// <typeparam name="T2">The data type of the second column selected on the second item of the tuple.</typeparam>
    /// <param name="query">The query (May contain <seealso cref="DbParameter"/> instances)</param>
    /// <param name="parameters">Ordered list of parameters or null if no parameters are required; never a literal value.</param>
    /// <returns>A <see cref="Tuple{T1, T2}"/> containing the first record in the columns returned by the specified query.</returns>
    /// <example>
    /// <code>
    ///   var tuple = database.ExecuteTuple&lt;long, string&gt;("SELECT [Id], [Name] FROM [City] WHERE [Id] = 5");
    /// </code>
    /// </example>
    public Tuple<T1, T2> ExecuteTuple<T1, T2>(string query, params DbParameter[] parameters)
    {
      try
      {
        Tuple<T1, T2> result = null;
        using (DbDataReader dr = ExecuteReader(query, parameters))
          if (dr.Read())
          {
            result = new Tuple<T1, T2>(
              (T1)TypeHelper.ConvertValue(dr.GetValue(0), typeof(T1)),
              (T2)TypeHelper.ConvertValue(dr.GetValue(1), typeof(T2)));
          }
        return result;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteTuple(T1, T2) couldn't be executed.", ex);
      }
    }

    /// <summary>
    /// Executes a T-SQL query returning a Tuple of two values, extracted from the first two columns
    /// selected first record of a <see cref="DataReader"/>.
    /// Can be used with a simple "SELECT [col1], [col2] FROM [table] WHERE [Id] = 5" as
    /// the command or command parameters. This parameter must not be null.
    /// </summary>
    /// <typeparam name="T1">The data type of the first column selected on the first item of the tuple.</typeparam>
    /// <typeparam name="T2">The data type of the second column selected on the second item of the tuple.</typeparam>
    /// <param name="command">Host command.</param>
    /// <param name="parameters">Ordered list of parameters or null if no parameters are required; never a literal value.</param>
    /// <returns>A <see cref="Tuple{T1, T2}"/> containing the first record in the columns returned by the specified query.</returns>
    /// <example>
    /// <code>
    ///   var tuple = database.ExecuteTuple&lt;long, string&gt;(cmd, database.CreateParameter("WhereIdValue", DbType.Int64, 5));
    /// </code>
    /// </example>
    public Tuple<T1, T2> ExecuteTuple<T1, T2>(DbCommand command, params DbParameter[] parameters)
    {
      try
      {
        Tuple<T1, T2> result = null;
        using (DbDataReader dr = ExecuteReader(command, parameters))
          if (dr.Read())
          {
            result = new Tuple<T1, T2>(
              (T1)TypeHelper.ConvertValue(dr.GetValue(0), typeof(T1)),
              (T2)TypeHelper.ConvertValue(dr.GetValue(1), typeof(T2)));
          }
        return result;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteTuple(T1, T2) couldn't be executed.", ex);
      }
    }

    /// <summary>
    /// Executes a T-SQL query returning a Tuple of three values, extracted from the first three columns
    /// selected first record of a <see cref="DataReader"/>.
    /// Can be used with a simple "SELECT [col1], [col2], [col3] FROM [table] WHERE [Id] = 5".
    /// </summary>
    /// <typeparam name="T1">The data type of the first column selected on the first item of the tuple.</typeparam>
    /// <typeparam name="T2">The data type of the second column selected on the second item of the tuple.</typeparam>
    /// <typeparam name="T3">The data type of the third column selected on the third item of the tuple.</typeparam>
    /// <param name="query">The query (May contain <seealso cref="DbParameter"/> instances)</param>
    /// <param name="parameters">Ordered list of parameters or null if no parameters are required; never a literal value.</param>
    /// <returns>A <see cref="Tuple{T1, T2, T3}"/> containing the first record in the columns returned by the specified query.</returns>
    /// <example>
    /// <code>
    ///   var tuple = database.ExecuteTuple&lt;int, string, bool&gt;("SELECT [Id], [Name], [Enabled] FROM [City] WHERE [Id] = 5");
    /// </code>
    /// </example>
    public Tuple<T1, T2, T3> ExecuteTuple<T1, T2, T3>(string query, params DbParameter[] parameters)
    {
      try
      {
        Tuple<T1, T2, T3> result = null;
        using (DbDataReader dr = ExecuteReader(query, parameters))
          if (dr.Read())
          {
            result = new Tuple<T1, T2, T3>(
              (T1)TypeHelper.ConvertValue(dr.GetValue(0), typeof(T1)),
              (T2)TypeHelper.ConvertValue(dr.GetValue(1), typeof(T2)),
              (T3)TypeHelper.ConvertValue(dr.GetValue(2), typeof(T3)));
          }
        return result;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteTuple(T1, T2, T3) couldn't be executed.", ex);
      }
    }

    /// <summary>
    /// Executes a T-SQL query returning a Tuple of three values, extracted from the first three columns
    /// selected first record of a <see cref="DataReader"/>.
    /// Can be used with a simple "SELECT [col1], [col2], [col3] FROM [table] WHERE [Id] = 5" as
    /// the command or command parameters. This parameter must not be null.
    /// </summary>
    /// <typeparam name="T1">The data type of the first column selected on the first item of the tuple.</typeparam>
    /// <typeparam name="T2">The data type of the second column selected on the second item of the tuple.</typeparam>
    /// <typeparam name="T3">The data type of the third column selected on the third item of the tuple.</typeparam>
    /// <param name="command">Host command.</param>
    /// <param name="parameters">Ordered list of parameters or null if no parameters are required; never a literal value.</param>
    /// <returns>A <see cref="Tuple{T1, T2, T3}"/> containing the first record in the columns returned by the specified query.</returns>
    /// <example>
    /// <code>
    ///   var tuple = database.ExecuteTuple&lt;int, string, bool&gt;(cmd, database.CreateParameter("WhereIdValue", DbType.Int64, 5));
    /// </code>
    /// </example>
    public Tuple<T1, T2, T3> ExecuteTuple<T1, T2, T3>(DbCommand command, params DbParameter[] parameters)
    {
      try
      {
        Tuple<T1, T2, T3> result = null;
        using (DbDataReader dr = ExecuteReader(command, parameters))
          if (dr.Read())
          {
            result = new Tuple<T1, T2, T3>(
              (T1)TypeHelper.ConvertValue(dr.GetValue(0), typeof(T1)),
              (T2)TypeHelper.ConvertValue(dr.GetValue(1), typeof(T2)),
              (T3)TypeHelper.ConvertValue(dr.GetValue(2), typeof(T3)));
          }
        return result;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteTuple(T1, T2, T3) couldn't be executed.", ex);
      }
    }

    /// <summary>
    /// Executes a T-SQL query returning a list of Tuples of two values each, extracted from the first two columns
    /// selected in a <see cref="DataReader"/>. Can be used with a simple "SELECT [col1], [col2] FROM [table]" to
    /// return a list of tuples containing all records retrieved. 
    /// </summary>
    /// <typeparam name="T1">The data type of the first column selected on the first item of each <see cref="Tuple{T1, T2}"/> in the resulting list.</typeparam>
    /// <typeparam name="T2">The data type of the second column selected on the second item of each <see cref="Tuple{T1, T2}"/> in the resulting list.</typeparam>
    /// <param name="query">The query (May contain <seealso cref="DbParameter"/> instances)</param>
    /// <param name="parameters">Ordered list of parameters or null if no parameters are required; never a literal value.</param>
    /// <returns>A list of <see cref="Tuple{T1, T2}"/> instances containing all records in the columns returned by the specified query.</returns>
    /// <example>
    /// <code>
    ///   var tupleList = database.ExecuteTupleList&lt;long, string&gt;("SELECT [Id], [Name] FROM [City]");
    /// </code>
    /// </example>
    public List<Tuple<T1, T2>> ExecuteTupleList<T1, T2>(string query, params DbParameter[] parameters)
    {
      try
      {
        List<Tuple<T1, T2>> result = new List<Tuple<T1, T2>>();
        using (DbDataReader dr = ExecuteReader(query, parameters))
          while (dr.Read())
          {
            result.Add(new Tuple<T1, T2>(
              (T1)TypeHelper.ConvertValue(dr.GetValue(0), typeof(T1)),
              (T2)TypeHelper.ConvertValue(dr.GetValue(1), typeof(T2))));
          }
        return result;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteTupleList(T1, T2) couldn't be executed.", ex);
      }
    }

    /// <summary>
    /// Executes a T-SQL query returning a list of Tuples of two values each, extracted from the first two columns
    /// selected in a <see cref="DataReader"/>. Can be used with a simple "SELECT [col1], [col2] FROM [table]" to
    /// return a list of tuples containing all records retrieved. 
    /// </summary>
    /// <typeparam name="T1">The data type of the first column selected on the first item of each <see cref="Tuple{T1, T2}"/> in the resulting list.</typeparam>
    /// <typeparam name="T2">The data type of the second column selected on the second item of each <see cref="Tuple{T1, T2}"/> in the resulting list.</typeparam>
    /// <param name="command">Host command.</param>
    /// <param name="parameters">Ordered list of parameters or null if no parameters are required; never a literal value.</param>
    /// <returns>A list of <see cref="Tuple{T1, T2}"/> instances containing all records in the columns returned by the specified query.</returns>
    /// <example>
    /// <code>
    ///   var tupleList = database.ExecuteTupleList&lt;long, string&gt;(cmd);
    /// </code>
    /// </example>
    public List<Tuple<T1, T2>> ExecuteTupleList<T1, T2>(DbCommand command, params DbParameter[] parameters)
    {
      try
      {
        List<Tuple<T1, T2>> result = new List<Tuple<T1, T2>>();
        using (DbDataReader dr = ExecuteReader(command, parameters))
          while (dr.Read())
          {
            result.Add(new Tuple<T1, T2>(
              (T1)TypeHelper.ConvertValue(dr.GetValue(0), typeof(T1)),
              (T2)TypeHelper.ConvertValue(dr.GetValue(1), typeof(T2))));
          }
        return result;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteTupleList(T1, T2) couldn't be executed.", ex);
      }
    }

    /// <summary>
    /// Executes a T-SQL query returning a list of Tuples of three values each, extracted from the first three columns
    /// selected in a <see cref="DataReader"/>. Can be used with a simple "SELECT [col1], [col2], [col3] FROM [table]" to
    /// return a list of tuples containing all records retrieved. 
    /// </summary>
    /// <typeparam name="T1">The data type of the first column selected on the first item of each <see cref="Tuple{T1, T2, T3}"/> in the resulting list.</typeparam>
    /// <typeparam name="T2">The data type of the second column selected on the second item of each <see cref="Tuple{T1, T2, T3}"/> in the resulting list.</typeparam>
    /// <typeparam name="T3">The data type of the third column selected on the third item of each <see cref="Tuple{T1, T2, T3}"/> in the resulting list.</typeparam>
    /// <param name="query">The query (May contain <seealso cref="DbParameter"/> instances)</param>
    /// <param name="parameters">Ordered list of parameters or null if no parameters are required; never a literal value.</param>
    /// <returns>A list of <see cref="Tuple{T1, T2, T3}"/> instances containing all records in the columns returned by the specified query.</returns>
    /// <example>
    /// <code>
    ///   var tupleList = database.ExecuteTupleList&lt;int, string, bool&gt;("SELECT [Id], [Name], [Enabled] FROM [City]");
    /// </code>
    /// </example>
    public List<Tuple<T1, T2, T3>> ExecuteTupleList<T1, T2, T3>(string query, params DbParameter[] parameters)
    {
      try
      {
        List<Tuple<T1, T2, T3>> result = new List<Tuple<T1, T2, T3>>();
        using (DbDataReader dr = ExecuteReader(query, parameters))
          while (dr.Read())
          {
            result.Add(new Tuple<T1, T2, T3>(
              (T1)TypeHelper.ConvertValue(dr.GetValue(0), typeof(T1)),
              (T2)TypeHelper.ConvertValue(dr.GetValue(1), typeof(T2)),
              (T3)TypeHelper.ConvertValue(dr.GetValue(2), typeof(T3))));
          }
        return result;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteTupleList(T1, T2, T3) couldn't be executed.", ex);
      }
    }

    /// <summary>
    /// Executes a T-SQL query returning a list of Tuples of three values each, extracted from the first three columns
    /// selected in a <see cref="DataReader"/>. Can be used with a simple "SELECT [col1], [col2], [col3] FROM [table]" to
    /// return a list of tuples containing all records retrieved. 
    /// </summary>
    /// <typeparam name="T1">The data type of the first column selected on the first item of each <see cref="Tuple{T1, T2, T3}"/> in the resulting list.</typeparam>
    /// <typeparam name="T2">The data type of the second column selected on the second item of each <see cref="Tuple{T1, T2, T3}"/> in the resulting list.</typeparam>
    /// <typeparam name="T3">The data type of the third column selected on the third item of each <see cref="Tuple{T1, T2, T3}"/> in the resulting list.</typeparam>
    /// <param name="command">Host command.</param>
    /// <param name="parameters">Ordered list of parameters or null if no parameters are required; never a literal value.</param>
    /// <returns>A list of <see cref="Tuple{T1, T2, T3}"/> instances containing all records in the columns returned by the specified query.</returns>
    /// <example>
    /// <code>
    ///   var tupleList = database.ExecuteTupleList&lt;int, string, bool&gt;(cmd);
    /// </code>
    /// </example>
    public List<Tuple<T1, T2, T3>> ExecuteTupleList<T1, T2, T3>(DbCommand command, params DbParameter[] parameters)
    {
      try
      {
        List<Tuple<T1, T2, T3>> result = new List<Tuple<T1, T2, T3>>();
        using (DbDataReader dr = ExecuteReader(command, parameters))
          while (dr.Read())
          {
            result.Add(new Tuple<T1, T2, T3>(
              (T1)TypeHelper.ConvertValue(dr.GetValue(0), typeof(T1)),
              (T2)TypeHelper.ConvertValue(dr.GetValue(1), typeof(T2)),
              (T3)TypeHelper.ConvertValue(dr.GetValue(2), typeof(T3))));
          }
        return result;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("ExecuteTupleList(T1, T2, T3) couldn't be executed.", ex);
      }
    }

    #endregion

    #region Transaction methods
    public void BeginTransaction()
    {
      try
      {
        // Starting a new transaction drops any previous one without committing it, so its pending
        // changes are lost.
        DisposeHelper.DisposeAndNullify(ref _transaction);
        // The transaction lives on the shared connection; PrepareCommand attaches it to
        // commands that use the shared connection.
        _transaction = GetConnection().BeginTransaction();
      }
      catch (Exception ex)
      {
        throw new DataAccessException("Cannot begin transaction", ex);
      }
    }

    public void CommitTransaction()
    {
      GuardCurrentTransaction();
      try
      {
        // If Commit throws, _transaction keeps pointing at the failed transaction until the next
        // Begin or Rollback replaces it.
        _transaction.Commit();
        _transaction.Dispose();
        _transaction = null;
      }
      catch (Exception ex)
      {
        throw new DataAccessException("Cannot commit transaction", ex);
      }
    }

    public void RollbackTransaction()
    {
      GuardCurrentTransaction();
      try
      {
        _transaction.Rollback();
        DisposeHelper.DisposeAndNullify(ref _transaction);
      }
      catch (Exception ex)
      {
        throw new DataAccessException("Cannot rollback transaction", ex);
      }
    }
    #endregion

    #region Querying and data type helper methods
    /// <summary>
    /// Compiled out of release builds, so it must never hold logic that other code relies on.
    /// </summary>
    [Conditional("DEBUG")]
    protected void CheckPendingCommand(string currentCommandText)
    {
      if (!string.IsNullOrEmpty(_pendingCommandText))
        Log.Warning("Pending command still executing: {0} while trying to execute {1}", _pendingCommandText, currentCommandText);

      _pendingCommandText = currentCommandText;
    }

    [Conditional("DEBUG")]
    protected void ResetPendingCommand()
    {
      _pendingCommandText = null;
    }

    protected string GetDbCommandText(DbCommand command)
    {
      if (command == null)
        return null;

      StringBuilder commandText = new StringBuilder();
      commandText.AppendFormat("ThreadId = {0}; CommandText = {1}", Thread.CurrentThread.ManagedThreadId, command.CommandText);
      commandText.AppendLine();
      if (command.Parameters.Count > 0)
      {
        commandText.Append("Parameters:");
        foreach (DbParameter p in command.Parameters)
          commandText.AppendFormat("{0} = {1}; ", p.ParameterName, p.Value);
      }
      return commandText.ToString();
    }

    private void GuardCurrentTransaction()
    {
      if (_transaction == null)
        throw new InvalidOperationException("There is no transaction available.");
    }

    public void CreateTable(string tableName, params TableColumn[] columns)
    {
      CreateTable(tableName, columns, false);
    }

    /// <summary>
    /// Creates an index in the specified table.
    /// </summary>
    /// <param name="tableName">The table name.</param>
    /// <param name="columns">List of columns to create an index.</param>
    public virtual void CreateIndex(string tableName, IndexColumn[] columns, bool unique)
    {
      Guard.ArgumentNullOrEmpty(tableName, "tableName");
      Guard.ArgumentNullOrEmpty(columns, "columns");
      StringBuilder sb = new StringBuilder("CREATE ");
      if (unique)
        sb.Append("UNIQUE ");
      // Form index name as UQ|IX_tablename_column_name_...
      // Conditional unique or non-unique index + "_TableName_Column name"
      sb.AppendFormat("INDEX {0}_{1}_{2} ON {1} ({3})", unique ? "UQ" : "IX", tableName, string.Join("_", columns.Select(ic => ic.Name).ToArray()), string.Join(", ", columns.Select(ic => ic.GetSQLDefinition()).ToArray()));
      ExecuteNonQuery(sb.ToString());
    }

    /// <summary>
    /// Creates an index in the specified table.
    /// </summary>
    /// <param name="tableName">The table name.</param>
    /// <param name="columns">List of columns to create an index.</param>
    public void CreateIndex(string tableName, IndexColumn column, bool unique)
    {
      CreateIndex(tableName, new[] { column }, unique);
    }

    /// <summary>
    /// Prepares a text for using it in a <c>LIKE</c> type of comparison,
    /// adding LIKE wildcards and converting the filter text to lower case.
    /// </summary>
    /// <param name="text">The text from a macro which might include a '*' at the beginning in case it's not strict mode.</param>
    /// <param name="strictMode">If <c>true</c>, filter text will be used as provided (this is the case of Year filters, i.e.).</param>
    /// <param name="ignoreDiacritics">Whether to remove and ignore diacritics in the specified text.</param>
    /// <returns>The modified filter text.</returns>
    public virtual string PrepareFilterText(string text, bool strictMode = false, bool ignoreDiacritics = true)
    {
      if (!string.IsNullOrEmpty(text))
      {
        // A leading '*' forces a "contains" match even in strict mode; otherwise strict mode only
        // appends a trailing '%'. E.g. "abc" strict becomes "abc%", non-strict "%abc%", and "*abc"
        // becomes "%abc%" either way.
        if (text.StartsWith("*") || !strictMode)
        {
          // Remove the leading '*' that SM macros use for doing "contains" comparisons
          if (text[0] == '*')
            text = text.Substring(1);
          // Add leading '%'
          text = "%" + text;
        }
        // Add trailing '%'
        text += "%";
        // The diacritics are removed after the wildcards are added, so the '%' characters are left
        // in place.
        if (ignoreDiacritics)
          text = text.RemoveDiacritics();
      }
      else
        // If filter text is empty return '%'
        text = "%";
      return text;
    }

    public string PrepareComparison(string value)
    {
      return PrepareComparison(value, true);
    }

    /// <summary>
    /// Prepares a comparison based on the specified value string,
    /// handling empty strings and null values.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="ignoreDiacritics">Wheter to ignorer diacritics.</param>
    /// <returns></returns>
    public virtual string PrepareComparison(string value, bool ignoreDiacritics)
    {
      // Null and empty values are rejected here; subclasses that override this method decide how
      // such values are to be handled.
      Guard.ArgumentNullOrEmpty(value, "value");
      return value;
    }
    #endregion
    #endregion
  }
}
