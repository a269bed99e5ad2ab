// Stand-in for Mono.Data.Sqlite.SqliteCommand (the Mono SQLite provider): a DbCommand that runs
// through a Microsoft.Data.Sqlite command on the same connection.
// Binding follows the Mono provider: an unnamed "?" takes the next parameter that has no name; a
// named parameter goes to "@name", ":name" or "$name" in the text (ignoring case) and, when the
// text has no such name, to the "?" at its own position in the collection. A placeholder that no
// parameter fills is bound to NULL. While the connection has an open transaction the command runs
// inside it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteCommand : DbCommand
    {
        private const string UnnamedPrefix = "@__p";

        private string _commandText = string.Empty;
        private CommandType _commandType = CommandType.Text;
        private int _commandTimeout = 30;
        private SqliteConnection _connection;
        private SqliteTransaction _transaction;
        private readonly SqliteParameterCollection _parameters = new SqliteParameterCollection();

        private Ms.SqliteCommand _inner;
        private Ms.SqliteConnection _innerConnection;
        private SqliteDataReader _openReader;
        private string _rewrittenText;
        private List<string> _namedPlaceholders;
        private int _unnamedCount;

        public SqliteCommand()
        {
        }

        public SqliteCommand(string commandText)
        {
            this.CommandText = commandText;
        }

        public SqliteCommand(string commandText, SqliteConnection connection)
        {
            this.CommandText = commandText;
            _connection = connection;
        }

        public override string CommandText
        {
            get { return _commandText; }
            set
            {
                if (value != _commandText)
                {
                    _commandText = value ?? string.Empty;
                    _rewrittenText = null;
                    this.DropInner();
                }
            }
        }

        public override int CommandTimeout
        {
            get { return _commandTimeout; }
            set { _commandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return _commandType; }
            set
            {
                if (value != CommandType.Text)
                    throw new NotSupportedException("SQLite runs text commands only.");
                _commandType = value;
            }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqliteConnection Connection
        {
            get { return _connection; }
            set
            {
                if (value != _connection)
                {
                    _connection = value;
                    this.DropInner();
                }
            }
        }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { this.Connection = (SqliteConnection)value; }
        }

        public new SqliteParameterCollection Parameters
        {
            get { return _parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return _parameters; }
        }

        /// <summary>
        /// The value set here is kept but never read by this stub: GetInner attaches the
        /// connection's open transaction instead. In SQLite that is the one transaction a
        /// connection can have, so the command still runs inside it.
        /// </summary>
        public new SqliteTransaction Transaction
        {
            get { return _transaction; }
            set { _transaction = value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set { _transaction = (SqliteTransaction)value; }
        }

        public override void Cancel()
        {
            if (_inner != null)
                _inner.Cancel();
        }

        public new SqliteParameter CreateParameter()
        {
            return new SqliteParameter();
        }

        protected override DbParameter CreateDbParameter()
        {
            return this.CreateParameter();
        }

        public override void Prepare()
        {
            if (_connection != null && _connection.State == ConnectionState.Open)
                this.GetInner(false);
        }

        public override int ExecuteNonQuery()
        {
            return this.GetInner(true).ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return this.GetInner(true).ExecuteScalar();
        }

        public new SqliteDataReader ExecuteReader()
        {
            return this.ExecuteReader(CommandBehavior.Default);
        }

        public new SqliteDataReader ExecuteReader(CommandBehavior behavior)
        {
            // Only these flags reach the inner command, so values such as SchemaOnly and KeyInfo
            // are dropped here, while the Mono provider acts on them. CloseConnection is not
            // handed on but is honoured by the reader wrapper, which receives the connection to
            // close.
            const CommandBehavior handedOn = CommandBehavior.SingleResult | CommandBehavior.SingleRow | CommandBehavior.SequentialAccess;
            Ms.SqliteDataReader reader = this.GetInner(true).ExecuteReader(behavior & handedOn);
            _openReader = new SqliteDataReader(reader, (behavior & CommandBehavior.CloseConnection) != 0 ? _connection : null);
            return _openReader;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return this.ExecuteReader(behavior);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.DropInner();
            base.Dispose(disposing);
        }

        private void DropInner()
        {
            if (_inner != null)
            {
                // A reader still open keeps reading: it takes the inner command over and disposes
                // it when it is closed.
                if (_openReader != null && !_openReader.IsClosed)
                    _openReader.TakeOver(_inner);
                else
                    _inner.Dispose();
                _inner = null;
                _innerConnection = null;
            }
            _openReader = null;
        }

        /// <summary>
        /// The Microsoft.Data.Sqlite command for the current text and connection, made once and
        /// kept (so its statements stay prepared); with bind set, the parameters' values are bound
        /// and the connection's open transaction attached.
        /// </summary>
        private Ms.SqliteCommand GetInner(bool bind)
        {
            if (_connection == null || _connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The command needs an open connection.");
            if (_inner == null || _innerConnection != _connection.Inner || (bind && _openReader != null && !_openReader.IsClosed))
            {
                this.DropInner();
                if (_rewrittenText == null)
                    _rewrittenText = RewritePlaceholders(_commandText, out _namedPlaceholders, out _unnamedCount);
                _innerConnection = _connection.Inner;
                _inner = _innerConnection.CreateCommand();
                _inner.CommandText = _rewrittenText;
            }
            _inner.CommandTimeout = _commandTimeout;
            if (bind)
            {
                SqliteTransaction transaction = _connection.ActiveTransaction;
                _inner.Transaction = transaction != null ? transaction.Inner : null;
                this.BindParameters();
            }
            return _inner;
        }

        private void BindParameters()
        {
            Dictionary<string, SqliteParameter> bound = new Dictionary<string, SqliteParameter>(StringComparer.OrdinalIgnoreCase);
            int nextUnnamed = 0;
            IList<SqliteParameter> items = _parameters.Items;
            for (int position = 0; position < items.Count; position++)
            {
                SqliteParameter parameter = items[position];
                string name = parameter.ParameterName;
                if (string.IsNullOrEmpty(name))
                {
                    if (nextUnnamed < _unnamedCount)
                        bound[UnnamedPrefix + nextUnnamed] = parameter;
                    nextUnnamed++;
                    continue;
                }
                bool mapped = false;
                foreach (string placeholder in _namedPlaceholders)
                {
                    if (string.Equals(placeholder, name, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(placeholder.Substring(1), name, StringComparison.OrdinalIgnoreCase))
                    {
                        bound[placeholder] = parameter;
                        mapped = true;
                    }
                }
                if (!mapped && position < _unnamedCount)
                    bound[UnnamedPrefix + position] = parameter;
            }

            _inner.Parameters.Clear();
            foreach (string placeholder in _namedPlaceholders)
                this.AddInnerParameter(placeholder, bound);
            for (int i = 0; i < _unnamedCount; i++)
                this.AddInnerParameter(UnnamedPrefix + i, bound);
        }

        private void AddInnerParameter(string placeholder, Dictionary<string, SqliteParameter> bound)
        {
            SqliteParameter parameter;
            object value = bound.TryGetValue(placeholder, out parameter) ? parameter.GetBindValue() : DBNull.Value;
            _inner.Parameters.AddWithValue(placeholder, value);
        }

        /// <summary>
        /// Gives each unnamed "?" of the text (outside literals, quoted names and comments) its own
        /// name, @__p0, @__p1 ..., numbered across all the statements of the text, and collects the
        /// names the text uses itself (@x, :x, $x).
        /// </summary>
        private static string RewritePlaceholders(string text, out List<string> named, out int unnamedCount)
        {
            named = new List<string>();
            unnamedCount = 0;
            StringBuilder sb = new StringBuilder(text.Length + 16);
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '\'' || c == '"' || c == '`' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    int end = text.IndexOf(close, i + 1);
                    // A doubled quote inside a literal stands for one quote and does not end it.
                    while (end >= 0 && close != ']' && end + 1 < text.Length && text[end + 1] == close)
                        end = text.IndexOf(close, end + 2);
                    end = end < 0 ? text.Length - 1 : end;
                    sb.Append(text, i, end - i + 1);
                    i = end + 1;
                }
                else if (c == '-' && i + 1 < text.Length && text[i + 1] == '-')
                {
                    int end = text.IndexOf('\n', i);
                    end = end < 0 ? text.Length - 1 : end;
                    sb.Append(text, i, end - i + 1);
                    i = end + 1;
                }
                else if (c == '/' && i + 1 < text.Length && text[i + 1] == '*')
                {
                    int end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? text.Length - 1 : end + 1;
                    sb.Append(text, i, end - i + 1);
                    i = end + 1;
                }
                else if (c == '?')
                {
                    if (i + 1 < text.Length && char.IsDigit(text[i + 1]))
                    {
                        // "?NNN" is a numbered placeholder that SQLite names itself.
                        int start = i++;
                        while (i < text.Length && char.IsDigit(text[i]))
                            i++;
                        string name = text.Substring(start, i - start);
                        if (!named.Contains(name))
                            named.Add(name);
                        sb.Append(name);
                    }
                    else
                    {
                        sb.Append(UnnamedPrefix).Append(unnamedCount++);
                        i++;
                    }
                }
                else if ((c == '@' || c == ':' || c == '$') && i + 1 < text.Length && IsNameChar(text[i + 1]))
                {
                    int start = i++;
                    while (i < text.Length && IsNameChar(text[i]))
                        i++;
                    string name = text.Substring(start, i - start);
                    if (!named.Contains(name))
                        named.Add(name);
                    sb.Append(name);
                }
                else
                {
                    sb.Append(c);
                    i++;
                }
            }
            return sb.ToString();
        }

        private static bool IsNameChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }
    }
}
