/*
 * Holds the shared database connection and a counter that hands out record IDs counting downward.
 * DataContext opens the database on first read and disposes the old one when another is assigned.
 * DbCounter caches the counter read from the "DbCounter" application state parameter and writes it
 * back either on each GetNextValue call or, between BeginTransaction and EndTransaction(true),
 * once at commit.
 */
using System;
using System.Data.Common;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Provides interface to application data store
    /// </summary>
    internal static class DataContext
    {
        #region Private Members

        private static readonly ILog Log = LogManager.GetLogger(typeof(DataContext));

        /// <summary>
        /// Null until the first read, or after null is assigned; the getter then opens the current
        /// database again.
        /// </summary>
        private static Database _database = null;

        private static readonly object _lockObject = new object();

        #endregion

        public static Database Database
        {
            get
            {
                if (_database == null)
                {
                    lock(_lockObject)
                    {
                        _database = DatabaseManager.GetCurrentDatabase();
                        // Each lazy connect also refreshes the custom-attribute properties;
                        // assigning a database through the setter does not.
                        CustomAttributesHelper.UpdateProperties();
                        Log.Info("Connected to database (lazy initialization).");
                    }
                }

                return _database;
            }
            set
            {
                lock(_lockObject)
                {
                    // Assigning the same instance does nothing; a different one disposes the
                    // previous database first, so callers must not keep using the old instance.
                    if(_database != value)
                    {
                        if (_database != null)
                            _database.Dispose();

                        _database = value;
                        Log.Info((_database == null) ? "Disconnected from database." : "Connected to database (explicit initialization).");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Database Counter is used for generating identity for database records.
    /// </summary>
    internal class DbCounter
    {
        #region Private Members

        private static DbCounter _currentCounter;

        private static readonly object _lockObject = new object();

        /// <summary>
        /// Cached counter; null until Value first loads it from application state.
        /// </summary>
        private int? _value;

        /// <summary>
        /// While true, GetNextValue only moves the cache, and the stored counter is written by
        /// EndTransaction(true).
        /// </summary>
        private bool _inTransaction;

        #endregion

        #region CTOR

        private DbCounter() { }

        #endregion

        #region Public Properties

        public static DbCounter Current
        {
            get
            {
                if (_currentCounter == null)
                {
                    lock (_lockObject)
                    {
                        // The null check is repeated under the lock so only one instance is
                        // created when threads race.
                        if (_currentCounter == null)
                        {
                            _currentCounter = new DbCounter();
                        }
                    }
                }

                return _currentCounter;
            }
        }

        public int Value
        {
            get
            {
                if (!_value.HasValue)
                    _value = GetCounterValue();
                return _value.Value;
            }
        }

        #endregion

        #region public Methods

        /// <summary>
        /// Transactions do not nest: a second BeginTransaction before EndTransaction throws.
        /// </summary>
        public void BeginTransaction()
        {
            if (_inTransaction)
                throw new BugCheckException("Cannot begin a new transaction on DbCounter while the current is not ended.");

            _inTransaction = true;
        }

        public void EndTransaction(Boolean commit)
        {
            if (commit)
            {
                // Stores one below the last value handed out, the same value a GetNextValue call
                // outside a transaction would have stored. EndTransaction(false) writes nothing
                // and keeps the cached value.
                UpdateCounterValue(Value - 1);
            }

            _inTransaction = false;
        }

        /// <summary>
        /// Example: a stored counter of -10 gives Value -10, so this returns -11, stores -12 and
        /// caches -11; the next call returns -12 and stores -13.
        /// </summary>
        public int GetNextValue()
        {
            // Get current value
            int retVal = Value - 1;

            // Adjust counter
            if (!_inTransaction)
                UpdateCounterValue(retVal - 1);

            // Cache new value
            _value = retVal;

            return retVal;
        }

        #endregion

        #region Private Methods

        private static int GetCounterValue()
        {
            return ConfigurationManager.GetApplicationStateParameter<int>("DbCounter");
        }

        private static void UpdateCounterValue(int value)
        {
            ConfigurationManager.SetApplicationStateParameter<int>("DbCounter", value);
        }

        #endregion
    }
}
