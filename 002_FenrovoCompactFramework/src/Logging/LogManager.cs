/*
 * Central registry that hands out one logger per type, keeps the listener list and routes each
 * message to the listeners that accept its level. Loggers raise their event into OnLogMessage,
 * which first fires the public LogMessage event and then, if the global level is enabled, writes
 * to interested listeners under the shared lock. LogInfo caches per-level switches computed from
 * all listeners and the nullable overrides, and must be recomputed whenever either changes.
 * Unloading the app domain or an unhandled exception triggers FlushAll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.IO;

namespace Fenrovo.CompactFramework.Logging
{
    public static class LogManager
    {
        private static readonly List<ILogListener> _logListeners;
        private static readonly Dictionary<Type, ILog> _loggers;
        /// <summary>
        /// Null means no override and the level follows the listeners; true or false forces it.
        /// </summary>
        private static bool? _debugEnabled = null;
        private static bool? _infoEnabled = null;
        private static bool? _warningEnabled = null;
        private static bool? _errorEnabled = null;
        /// <summary>
        /// One lock guards the listener list, the logger map and LogInfo's recomputation.
        /// </summary>
        private static readonly object _lockObject;
        private static readonly ILog Log;

        static LogManager()
        {
            _logListeners = new List<ILogListener>();
            _loggers = new Dictionary<Type, ILog>();
            // _lockObject must be set before GetLogger runs on the next line, because GetLogger
            // locks on it.
            _lockObject = new object();
            Log = GetLogger(typeof(LogManager));
            AppDomain.CurrentDomain.DomainUnload += (s, e) => FlushAll();
            AppDomain.CurrentDomain.UnhandledException += (s, e) => FlushAll();
        }

        /// <summary>
        /// Raised for every message from every logger, before and regardless of the level check.
        /// </summary>
        public static event EventHandler<LogMessageEventArgs> LogMessage;

        public static ILog GetLogger(Type type)
        {
            Guard.ArgumentNull(type, nameof(type));
            lock (_lockObject)
            {
                // Creates and subscribes at most one logger per type; later calls with the same
                // type return the cached one.
                if (!_loggers.ContainsKey(type))
                {
                    Log log = new Log(type);
                    log.LogMessage += OnLogMessage;
                    _loggers.Add(type, log);
                }

                return _loggers[type];
            }
        }

        public static void AddListener(ILogListener listener)
        {
            Guard.ArgumentNull(listener, nameof(listener));
            lock (_lockObject)
            {
                _logListeners.Add(listener);
                // Recomputing before logging means the Debug check for this message already counts
                // the new listener.
                LogInfo.UpdateLogInfo();
                Log.Write(LogLevel.Debug, "Added listener of type: '{0}'", listener.GetType().FullName);
            }
        }

        public static void RemoveListener(ILogListener listener)
        {
            Guard.ArgumentNull(listener, nameof(listener));
            lock (_lockObject)
            {
                _logListeners.Remove(listener);
                LogInfo.UpdateLogInfo();
                Log.Write(LogLevel.Debug, "Removed listener of type: '{0}'", listener.GetType().FullName);
            }
        }

        public static bool IsListenerRegistered(ILogListener listener)
        {
            Guard.ArgumentNull(listener, nameof(listener));
            lock (_lockObject)
            {
                return _logListeners.Contains(listener);
            }
        }

        public static bool IsListenerRegistered(Type listenerType)
        {
            Guard.ArgumentNull(listenerType, nameof(listenerType));

            lock (_lockObject)
            {
                // IsInstanceOfType also matches subclasses and interface implementations, so
                // passing a base type finds any derived listener.
                if (_logListeners.Any(listenerType.IsInstanceOfType))
                    return true;
            }

            return false;
        }

        public static void ClearListeners()
        {
            // Only empties the list; LogInfo keeps its last values until the next UpdateLogInfo
            // call.
            lock (_lockObject)
                _logListeners.Clear();
        }

        public static void FlushAll()
        {
            lock (_lockObject)
            {
                // Flushes are started but not awaited, so FlushAll can return before the batches
                // are written; non-batch listeners are skipped.
                foreach (var listener in _logListeners)
                    (listener as IBatchLogListener)?.FlushAsync();
            }
        }

        public static bool IsErrorLogAvailable
        {
            get
            {
                IErrorLogListener errorLogListener = GetListener<IErrorLogListener>();
                // True only when an error listener is registered and FileHelper reports its file
                // as non-empty.
                return errorLogListener != null && !FileHelper.IsFileEmpty(errorLogListener.ErrorLogFilePath);
            }
        }

        public static string ErrorLogFilePath
        {
            get
            {
                IErrorLogListener errorLogListener = GetListener<IErrorLogListener>();
                return errorLogListener?.ErrorLogFilePath;
            }
        }

        private static ILogListener GetListener(Type listenerType)
        {
            Guard.ArgumentNull(listenerType, nameof(listenerType));

            // Returns the first matching listener in registration order, or null.
            lock (_lockObject)
                return _logListeners.FirstOrDefault(listenerType.IsInstanceOfType);
        }

        private static T GetListener<T>() where T : ILogListener
        {
            return (T) GetListener(typeof(T));
        }

        private static bool IsListenerInterested(ILogListener listener, LogLevel logLevel)
        {
            Guard.ArgumentNull(listener, nameof(listener));

            // A level outside the four known values is never written.
            switch (logLevel)
            {
                case LogLevel.Debug:
                    return listener.IsDebugEnabled;
                case LogLevel.Info:
                    return listener.IsInfoEnabled;
                case LogLevel.Warning:
                    return listener.IsWarningEnabled;
                case LogLevel.Error:
                    return listener.IsErrorEnabled;
            }

            return false;
        }

        private static void OnLogMessage(object sender, LogMessageEventArgs e)
        {
            // Subscribers see the message even when no listener would accept its level.
            LogMessage?.Invoke(sender, e);

            if (!IsLogLevelEnabled(e.LogLevel))
                return;

            lock (_lockObject)
            {
                if (_logListeners.Count == 0)
                    return;

                // Listeners write while the lock is held, so writes from different threads reach
                // listeners one at a time.
                foreach (var listener in _logListeners)
                {
                    if (IsListenerInterested(listener, e.LogLevel))
                        listener.Write(e.Log, e.LogLevel, e.Time, e.Message, e.LogData, e.ExtraData);
                }
            }
        }

        public static bool IsLogLevelEnabled(LogLevel logLevel)
        {
            // Reads the cached LogInfo flags; an unknown level returns false.
            switch (logLevel)
            {
                case LogLevel.Debug:
                    return LogInfo.IsDebugEnabled;
                case LogLevel.Info:
                    return LogInfo.IsInfoEnabled;
                case LogLevel.Warning:
                    return LogInfo.IsWarningEnabled;
                case LogLevel.Error:
                    return LogInfo.IsErrorEnabled;
            }

            return false;
        }

        public static bool? DebugEnabled
        {
            get => _debugEnabled;
            // Each setter recomputes LogInfo at once, so the new override applies to the next
            // message.
            set
            {
                _debugEnabled = value;
                LogInfo.UpdateLogInfo();
            }
        }

        public static bool? InfoEnabled
        {
            get => _infoEnabled;
            set
            {
                _infoEnabled = value;
                LogInfo.UpdateLogInfo();
            }
        }

        public static bool? WarningEnabled
        {
            get => _warningEnabled;
            set
            {
                _warningEnabled = value;
                LogInfo.UpdateLogInfo();
            }
        }

        public static bool? ErrorEnabled
        {
            get => _errorEnabled;
            set
            {
                _errorEnabled = value;
                LogInfo.UpdateLogInfo();
            }
        }

        /// <summary>
        /// Cached per-level switches that decide whether a message is built and routed at all.
        /// </summary>
        public static class LogInfo
        {
            public static bool IsDebugEnabled { get; private set; }

            public static bool IsInfoEnabled { get; private set; }

            public static bool IsWarningEnabled { get; private set; }

            public static bool IsErrorEnabled { get; private set; }

            /// <summary>
            /// A level is on when any listener enables it; a non-null override then replaces that
            /// result. Example: listeners with Debug off and on give true, and DebugEnabled = false
            /// turns it back off. Runs only from listener add, remove and override setters, so
            /// later changes to a listener's own flags are not seen until then.
            /// </summary>
            internal static void UpdateLogInfo()
            {
                lock (_lockObject)
                {
                    IsDebugEnabled = false;
                    IsInfoEnabled = false;
                    IsWarningEnabled = false;
                    IsErrorEnabled = false;

                    foreach (var listener in _logListeners)
                    {
                        if (listener.IsDebugEnabled)
                            IsDebugEnabled = true;

                        if (listener.IsInfoEnabled)
                            IsInfoEnabled = true;

                        if (listener.IsWarningEnabled)
                            IsWarningEnabled = true;

                        if (listener.IsErrorEnabled)
                            IsErrorEnabled = true;
                    }

                    if (DebugEnabled != null)
                        IsDebugEnabled = DebugEnabled.Value;

                    if (InfoEnabled != null)
                        IsInfoEnabled = InfoEnabled.Value;

                    if (WarningEnabled != null)
                        IsWarningEnabled = WarningEnabled.Value;

                    if (ErrorEnabled != null)
                        IsErrorEnabled = ErrorEnabled.Value;
                }
            }
        }
    }
}
