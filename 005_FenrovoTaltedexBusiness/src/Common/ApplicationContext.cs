/*
 * Holds one process-wide context that lazily loads and caches session values (default country and
 * currency, the signed-in employee, the current planning, employee day and visit) plus named
 * configuration settings. Each value is fetched on first read, either through DependencyProvider
 * services or through model lookups. All lazy getters, resets and cache updates share one static
 * lock with double-checked tests, so a value is loaded once and kept until Reset or
 * ResetCurrentEmployeeDay clears it; the next read then loads it again. LoadLocalSettings runs the
 * startup path for LocalSettings: the JSON file, else a legacy XML import, else profile recovery
 * from the database, followed by configuration setup. GetDataFileName builds per-employee data
 * file paths from a cached setting and the current employee.
 */
namespace Fenrovo.Taltedex.Business.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Model;
    using Model.Activities;
    using Model.Organization;
    using Model.Prices;
    using Fenrovo.CompactFramework;
    using Fenrovo.CompactFramework.Collections;
    using Fenrovo.CompactFramework.ComponentModel.IoC;
    using Fenrovo.CompactFramework.Logging;
    using Fenrovo.CompactFramework.Security;
    using Fenrovo.CompactFramework.Utils;

    public class ApplicationContext
        : DependencyProvider
    {
        #region Statics

        /// <summary>
        /// Shared by every lazy getter, reset and cache update in this class, and held while each
        /// value is actually loaded.
        /// </summary>
        private static readonly object _lockObject = new object();

        private static ILog Log = LogManager.GetLogger(typeof(ApplicationContext));

        #endregion

        #region Fields

        /// <summary>
        /// Nullable so that null means not loaded yet; Reset sets it back to null.
        /// </summary>
        private Country? _defaultCountryID;
        private CurrencyInfo _defaultCurrency;
        private EmployeeInfo _currentEmployee;
        /// <summary>
        /// Null until CurrentPlanningID is first read; both Reset and ResetCurrentEmployeeDay clear
        /// it.
        /// </summary>
        private int? _currentPlanningID;
        private EmployeeDay _currentEmployeeDay;
        private Visit _currentVisit;
        /// <summary>
        /// Cache for GetSetting keyed by setting name only, so a standard and a custom setting with
        /// the same name share one entry, filled by whichever is read first.
        /// </summary>
        private readonly Dictionary<string, object> _settings
            = new Dictionary<string, object>();

        private static ApplicationContext _currentContext;

        #endregion

        #region Constructors

        /// <summary>
        /// Private so that the only instance is the one created by Current.
        /// </summary>
        private ApplicationContext()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Created on first access with double-checked locking; Reset clears the cached values but
        /// keeps this same instance.
        /// </summary>
        public static ApplicationContext Current
        {
            get
            {
                if (_currentContext == null)
                {
                    lock (_lockObject)
                    {
                        if (_currentContext == null)
                        {
                            _currentContext = new ApplicationContext();
                        }
                    }
                }
                return _currentContext;
            }
        }

        public Country DefaultCountry
        {
            get
            {
                if (_defaultCountryID == null)
                {
                    lock (_lockObject)
                    {
                        if (_defaultCountryID == null)
                        {
                            // The configuration manager is asked only on the first read; later
                            // reads return the cached enum value.
                            _defaultCountryID = DependencyProvider.GetDependency<Interfaces.IConfigurationManager>()
                                .GetDefaultCountry();
                        }
                    }
                }
                return _defaultCountryID.Value;
            }
        }

        public CurrencyInfo DefaultCurrency
        {
            get
            {
                if (_defaultCurrency == null)
                {
                    lock (_lockObject)
                    {
                        if (_defaultCurrency == null)
                        {
                            _defaultCurrency = CurrencyInfo.GetDefault();
                            Guard.ArgumentNull(_defaultCurrency, "DefaultCurrency");
                        }
                    }
                }
                return _defaultCurrency;
            }
        }

        public EmployeeInfo CurrentEmployeeInfo
        {
            get
            {
                if (_currentEmployee == null)
                {
                    lock (_lockObject)
                    {
                        if (_currentEmployee == null)
                        {
                            _currentEmployee = EmployeeInfo.GetInstance();
                            Guard.ArgumentNull(_currentEmployee, "CurrentEmployeeInfo");
                        }
                    }
                }
                return _currentEmployee;
            }
        }

        public int CurrentPlanningID
        {
            get
            {
                if (_currentPlanningID == null)
                {
                    lock (_lockObject)
                    {
                        if (_currentPlanningID == null)
                        {
                            // Needs CurrentEmployeeInfo, which may itself be loaded here while the
                            // lock is already held; nesting the same lock works because Monitor
                            // locks are reentrant.
                            _currentPlanningID = DependencyProvider.GetDependency<Interfaces.IPlanningManager>()
                                .GetCurrentPlanningID(CurrentEmployeeInfo.ID);
                        }
                    }
                }
                return _currentPlanningID.Value;
            }
        }

        public EmployeeDay CurrentEmployeeDay
        {
            get
            {
                if (_currentEmployeeDay == null)
                {
                    lock (_lockObject)
                    {
                        if (_currentEmployeeDay == null)
                        {
                            // The last employee day is taken as the current one;
                            // ResetCurrentEmployeeDay forces a fresh lookup.
                            _currentEmployeeDay = DependencyProvider.GetDependency<Interfaces.IActivityManager>()
                                .GetLastEmployeeDay();
                            Guard.ArgumentNull(_currentEmployeeDay, "CurrentEmployeeDay");
                        }
                    }
                }
                return _currentEmployeeDay;
            }
        }

        public Visit CurrentVisit
        {
            get
            {
                if (_currentVisit == null)
                {
                    lock (_lockObject)
                    {
                        if (_currentVisit == null)
                        {
                            // The visit is found through the application state parameter
                            // VisitLUID; if GetByLUID yields null nothing is cached, so every
                            // later read repeats the lookup and the log line.
                            var visitLUID = Data.ConfigurationManager.GetApplicationStateParameter<int>("VisitLUID");
                            _currentVisit = Visit.GetByLUID(visitLUID);
                            Log.Info($"Getting currentvisit with luid={visitLUID}. _currentVisit = {_currentVisit}");
                        }
                    }
                }
                return _currentVisit;
            }
            internal set
            {
                // Assigning the same instance does nothing; assigning another one, including null,
                // disposes the old visit first, so a replaced visit must not be used afterwards.
                // After null is assigned, the next read loads from VisitLUID again.
                if (!ReferenceEquals(_currentVisit, value))
                {
                    _currentVisit?.Dispose();

                    _currentVisit = value;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears every cached value so each is reloaded on its next access: disposable values are
        /// disposed, country and planning ID are only set to null, and all cached settings are
        /// dropped.
        /// </summary>
        internal void Reset()
        {
            lock (_lockObject)
            {
                _defaultCountryID = null;
                _currentPlanningID = null;

                DisposeHelper.DisposeAndNullify(ref _defaultCurrency);
                DisposeHelper.DisposeAndNullify(ref _currentEmployee);
                DisposeHelper.DisposeAndNullify(ref _currentEmployeeDay);
                DisposeHelper.DisposeAndNullify(ref _currentVisit);
                _settings.Clear();
            }
        }

        /// <summary>
        /// Drops only the employee day and the planning ID; both reload on their next read, while
        /// the employee, visit and settings stay cached.
        /// </summary>
        public void ResetCurrentEmployeeDay()
        {
            lock (_lockObject)
            {
                _currentPlanningID = null;

                DisposeHelper.DisposeAndNullify(ref _currentEmployeeDay);
            }
        }

        public void LoadLocalSettings()
        {
            try
            {
                // Cleared first so that it ends up true only when the database recovery below
                // succeeds during this call.
                LocalSettings.ProfileRecoverFromDB = false;

                // JSON wins when both files exist; the XML branch runs only when there is no JSON
                // file.
                if (LocalSettings.ExistJsonSettings())
                {
                    LocalSettings.LoadJson();
                }
                else if (LocalSettings.ExistXmlSettings())
                {
                    // backword compatabily
                    // check to import old settings.xml to json file 
                    LocalSettings.LoadXml();
                    // Saving JSON before deleting the XML means a later start takes the JSON
                    // branch; if saving throws, the delete is skipped and the XML stays for
                    // another attempt.
                    LocalSettings.SaveJson();
                    LocalSettings.DeleteXml();
                }
            }
            catch (Exception ex)
            {
                // Load errors are logged and swallowed so that startup continues to the recovery
                // step.
                Log.Error(ex, "Error load settings file");
            }

            // No instance means neither file produced settings; reading LocalSettings.Instance
            // below creates a default instance before the recovered server and profile are added
            // to it.
            if (LocalSettings.HasInstance() == false)
            {
                if (Data.DatabaseManager.TryRecoverProfileFromDatabase(out SyncServerInfo syncServer, out SyncProfileInfo syncProfile))
                {
                    LocalSettings.Instance.SyncServers.Add(syncServer);
                    LocalSettings.Instance.SyncProfiles.Add(syncProfile);
                    // Selecting the recovered profile by name lets GetCurrentSyncProfile resolve
                    // it, since its server was added just above.
                    LocalSettings.Instance.CurrentSyncProfile = syncProfile.Name;

                    LocalSettings.SaveJson();

                    LocalSettings.ProfileRecoverFromDB = true;
                }
            }

            try
            {
                // A failure while applying settings from the database is logged and marks the
                // database corrupt instead of propagating.
                DependencyProvider.GetDependency<Services.IConfigurationService>().SetupLocalSettings();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error update settings configuration from database");
                DependencyProvider.GetDependency<Interfaces.IDatabaseManager>().MarkDatabaseAsCorrupt();
            }
        }

        /// <summary>
        /// The first read of a name loads it from the standard or custom source according to
        /// isCustom and caches the raw value, null included. Later reads use the cache whatever
        /// isCustom says and pass it through TypeHelper.ConvertValue to T. For example, after
        /// GetSetting&lt;string&gt;("X") caches "5", GetSetting&lt;int&gt;("X") converts the cached
        /// "5" instead of asking the configuration manager again.
        /// </summary>
        public T GetSetting<T>(string settingName, bool isCustom = false)
        {
            if (!_settings.ContainsKey(settingName))
            {
                lock (_lockObject)
                {
                    if (!_settings.ContainsKey(settingName))
                    {
                        var configurationManager = DependencyProvider.GetDependency<Interfaces.IConfigurationManager>();

                        var value = (isCustom == false)
                            ? configurationManager.GetSetting<T>(settingName)
                            : configurationManager.GetCustomSetting<T>(settingName);

                        _settings.Add(settingName, value);
                    }
                }
            }
            return (T)TypeHelper.ConvertValue(_settings[settingName], typeof(T));
        }

        /// <summary>
        /// The form callers use for a flag: GetSetting(name, false) reads a bool setting.
        /// </summary>
        public bool GetSetting(string settingName, bool isCustom = false)
        {
            return GetSetting<bool>(settingName, isCustom);
        }

        /// <summary>
        /// Only names that are already cached change; an unread name is ignored, so its first
        /// GetSetting still loads from the configuration manager.
        /// </summary>
        internal void UpdateCachedSetting(string settingName, object value)
        {
            lock (_lockObject)
            {
                if (_settings.ContainsKey(settingName))
                {
                    _settings[settingName] = value;
                }
            }
        }

        /// <summary>
        /// Looks in the LoggerLocalPath folder for a .dat file whose name starts with the MD5 hash
        /// of "e{ID}u{UserID}" followed by type. For employee ID 12 and user ID 34 the prefix is
        /// the hash of "e12u34" plus type. The first file returned by the search is used.
        /// Otherwise, when generateWhenMissing is true, a new path is built with a 14-digit local
        /// timestamp before ".dat"; when it is false, null is returned.
        /// </summary>
        internal string GetDataFileName(string type, bool generateWhenMissing = false)
        {
            var currentEmployee = Current.CurrentEmployeeInfo;

            var rootPath = Current.GetSetting<string>("LoggerLocalPath");
            var searchPattern = CryptEngine.GetMD5Hash($"e{currentEmployee.ID}u{currentEmployee.UserID}") + type;

            var files = Fenrovo.CompactFramework.IO.FileHelper.GetFiles(rootPath, $"{searchPattern}*.dat");

            if (!files.IsNullOrEmpty())
            {
                return files.First();
            }

            if (generateWhenMissing)
            {
                return Path.Combine(rootPath, $"{searchPattern}{DateTime.Now.ToString("yyyyMMddHHmmss")}.dat");
            }

            return null;
        }

        #endregion
    }
}
