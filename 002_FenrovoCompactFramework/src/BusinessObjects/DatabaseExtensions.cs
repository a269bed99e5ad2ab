using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// Writes a record with the SQL it gives itself (IDatabaseObject): an Added record is
    /// inserted, a Modified one updated, a Deleted one deleted, and an Unchanged one left alone.
    /// The @names in the query are filled from GetParameterValue.
    /// </summary>
    /// <summary>
    /// A record that a save marks as stored without touching the records it owns.
    /// </summary>
    internal interface IStoredRecord
    {
        void MarkStored();
    }

    public static class DatabaseExtensions
    {
        private const string DefaultKeyProperty = "ID";

        private static readonly Regex ParameterPattern = new Regex(@"@(\w+)", RegexOptions.Compiled);

        /// <summary>
        /// Saves a record with a numeric key. The key is ID unless uniqueProperties name others.
        /// When a new record's single key is still empty, getNextValue gives it a value first.
        /// Returns the key value of the saved record, or null when it was deleted or its key is not
        /// one number.
        /// </summary>
        public static int? SaveBusinessObject<T>(this Database database, T instance, Func<int> getNextValue = null, params string[] uniqueProperties)
            where T : BusinessObject<T>, IDatabaseObject
        {
            Func<object> nextValue = null;
            if (getNextValue != null)
            {
                nextValue = () => getNextValue();
            }

            object key = Save(database, instance, nextValue, uniqueProperties);
            if (key == null || key == DBNull.Value || !(key is IConvertible))
            {
                return null;
            }

            return Convert.ToInt32(key);
        }

        /// <summary>
        /// Saves a record whose identifier has type K; primaryKeyProperties name the key when it is
        /// not ID. Returns the key value, or the default of K when it was deleted or has no single
        /// key of type K.
        /// </summary>
        public static K SaveBusinessObject<T, K>(this Database database, T instance, Func<K> getNextValue = null, params string[] primaryKeyProperties)
            where T : BusinessObject<T, K>, IDatabaseObject
        {
            Func<object> nextValue = null;
            if (getNextValue != null)
            {
                nextValue = () => getNextValue();
            }

            object key = Save(database, instance, nextValue, primaryKeyProperties);
            return key is K ? (K)key : default(K);
        }

        private static object Save<T>(Database database, T instance, Func<object> nextValue, string[] keyProperties)
            where T : IBusinessObject, IDatabaseObject
        {
            Guard.ArgumentNull(database, nameof(database));
            Guard.ArgumentNull(instance, nameof(instance));

            if (keyProperties == null || keyProperties.Length == 0)
            {
                keyProperties = new[] { DefaultKeyProperty };
            }

            ObjectState state = instance.State;
            string query;
            switch (state)
            {
                case ObjectState.Added:
                    if (nextValue != null && keyProperties.Length == 1 && IsEmptyKey(instance.GetPropertyValue(keyProperties[0])))
                    {
                        instance.SetPropertyValue(keyProperties[0], nextValue());
                    }
                    query = instance.GetInsertQuery();
                    break;
                case ObjectState.Modified:
                    query = instance.GetUpdateQuery();
                    break;
                case ObjectState.Deleted:
                    query = instance.GetDeleteQuery();
                    break;
                default:
                    return GetKey(instance, keyProperties);
            }

            database.ExecuteNonQuery(query, CreateParameters(database, instance, query));

            if (state == ObjectState.Deleted)
            {
                return null;
            }

            // Only the record itself is marked stored: AcceptChanges would also accept the records
            // it owns (a document's lines), which its SaveComplete writes after it.
            ((IStoredRecord)instance).MarkStored();
            return GetKey(instance, keyProperties);
        }

        /// <summary>
        /// One parameter for each distinct @name of the query, with the value the record gives.
        /// </summary>
        private static DbParameter[] CreateParameters(Database database, IDatabaseObject instance, string query)
        {
            var parameters = new List<DbParameter>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match match in ParameterPattern.Matches(query))
            {
                string name = match.Groups[1].Value;
                if (!seen.Add(name))
                {
                    continue;
                }

                object value = instance.GetParameterValue(name);
                parameters.Add(database.CreateParameter(name, Database.GetParameterDbType(value), Database.ToParameterValue(value)));
            }

            return parameters.ToArray();
        }

        private static object GetKey(IBusinessObject instance, string[] keyProperties)
        {
            return keyProperties.Length == 1 ? instance.GetPropertyValue(keyProperties[0]) : null;
        }

        private static bool IsEmptyKey(object value)
        {
            if (TypeHelper.IsEmptyValue(value))
            {
                return true;
            }

            var convertible = value as IConvertible;
            if (convertible == null)
            {
                return false;
            }

            TypeCode typeCode = convertible.GetTypeCode();
            // int.MinValue is the ID a new record holds until it is saved.
            return typeCode >= TypeCode.SByte && typeCode <= TypeCode.Decimal && (Convert.ToDecimal(value) == 0m || value is int && (int)value == int.MinValue);
        }
    }
}
