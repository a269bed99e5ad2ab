// Stand-in for Mono.Data.Sqlite.SqliteFunction (the Mono SQLite provider): a user-defined scalar
// function or collation written in C#. RegisterFunction records a class marked with
// SqliteFunctionAttribute; every SqliteConnection that opens afterwards gets each recorded class
// through Microsoft.Data.Sqlite's CreateFunction / CreateCollation, with a new instance per
// connection.
using System;
using System.Collections.Generic;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public abstract class SqliteFunction : IDisposable
    {
        private static readonly List<KeyValuePair<SqliteFunctionAttribute, Type>> Registered = new List<KeyValuePair<SqliteFunctionAttribute, Type>>();

        /// <summary>A scalar function's body: the result for one row, null giving SQL NULL.</summary>
        public virtual object Invoke(object[] args)
        {
            return null;
        }

        /// <summary>A collation's body: the order of two strings.</summary>
        public virtual int Compare(string param1, string param2)
        {
            return 0;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Records a SqliteFunction subclass marked with SqliteFunctionAttribute, for the
        /// connections opened from now on.
        /// </summary>
        public static void RegisterFunction(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            object[] attributes = type.GetCustomAttributes(typeof(SqliteFunctionAttribute), false);
            if (attributes.Length == 0 || !typeof(SqliteFunction).IsAssignableFrom(type))
                throw new ArgumentException(string.Format("{0} is not a SqliteFunction marked with SqliteFunctionAttribute.", type.FullName), nameof(type));
            lock (Registered)
            {
                SqliteFunctionAttribute attribute = (SqliteFunctionAttribute)attributes[0];
                Registered.RemoveAll(r => string.Equals(r.Key.Name, attribute.Name, StringComparison.OrdinalIgnoreCase)
                    && r.Key.FuncType == attribute.FuncType && r.Key.Arguments == attribute.Arguments);
                Registered.Add(new KeyValuePair<SqliteFunctionAttribute, Type>(attribute, type));
            }
        }

        internal static void BindRegisteredFunctions(Ms.SqliteConnection connection)
        {
            KeyValuePair<SqliteFunctionAttribute, Type>[] registered;
            lock (Registered)
                registered = Registered.ToArray();
            foreach (KeyValuePair<SqliteFunctionAttribute, Type> entry in registered)
            {
                SqliteFunctionAttribute attribute = entry.Key;
                SqliteFunction function = (SqliteFunction)Activator.CreateInstance(entry.Value);
                switch (attribute.FuncType)
                {
                    case FunctionType.Collation:
                        connection.CreateCollation(attribute.Name, (x, y) => function.Compare(x, y));
                        break;
                    case FunctionType.Scalar:
                        BindScalar(connection, attribute, function);
                        break;
                    default:
                        throw new NotSupportedException(string.Format("Function type {0} of {1} is not supported.", attribute.FuncType, attribute.Name));
                }
            }
        }

        private static void BindScalar(Ms.SqliteConnection connection, SqliteFunctionAttribute attribute, SqliteFunction function)
        {
            // A fixed argument count is registered as such, so SQLite refuses a call with another
            // count; -1 takes any count.
            switch (attribute.Arguments)
            {
                case 0:
                    connection.CreateFunction<object>(attribute.Name, () => Result(function.Invoke(new object[0])));
                    break;
                case 1:
                    connection.CreateFunction<object, object>(attribute.Name, a => Result(function.Invoke(new[] { Arg(a) })));
                    break;
                case 2:
                    connection.CreateFunction<object, object, object>(attribute.Name, (a, b) => Result(function.Invoke(new[] { Arg(a), Arg(b) })));
                    break;
                case 3:
                    connection.CreateFunction<object, object, object, object>(attribute.Name, (a, b, c) => Result(function.Invoke(new[] { Arg(a), Arg(b), Arg(c) })));
                    break;
                default:
                    connection.CreateFunction<object>(attribute.Name, args =>
                    {
                        object[] values = new object[args.Length];
                        for (int i = 0; i < args.Length; i++)
                            values[i] = Arg(args[i]);
                        return Result(function.Invoke(values));
                    });
                    break;
            }
        }

        private static object Arg(object value)
        {
            return value ?? DBNull.Value;
        }

        private static object Result(object value)
        {
            return value == DBNull.Value ? null : value;
        }
    }
}
