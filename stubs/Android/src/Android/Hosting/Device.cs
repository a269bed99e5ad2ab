// Stand-in for the Android host: the one headless device the app runs on (folders, queue, screens, records).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Android.Hosting
{
    /// <summary>
    /// The device: one data folder for the app's files, the merged resources folder, the UI
    /// queue, the running activities, and what the user would have seen (toasts, dialogs,
    /// crashes, log lines), kept so that the host can print it.
    /// </summary>
    public static class Device
    {
        private static string _dataFolder;
        private static readonly List<Assembly> _appAssemblies = new List<Assembly>();

        public static MainQueue Queue { get; private set; } = new MainQueue();

        /// <summary>The app's private folder (files, cache, databases, shared_prefs) and its external storage.</summary>
        public static string DataFolder
        {
            get
            {
                if (_dataFolder == null)
                {
                    DataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "android-host-" + Environment.ProcessId);
                }
                return _dataFolder;
            }
            set
            {
                _dataFolder = System.IO.Path.GetFullPath(value);
                Directory.CreateDirectory(_dataFolder);
            }
        }

        private static string _resourcesFolder;

        /// <summary>The app's merged Resources folder (layout/, values/, drawable/ …).</summary>
        public static string ResourcesFolder
        {
            get => _resourcesFolder;
            set
            {
                _resourcesFolder = value == null ? null : System.IO.Path.GetFullPath(value);
                ResourceValues.Reload();
            }
        }

        public static string PackageName { get; set; } = "com.fenrovo.app";

        public static string VersionName { get; set; } = "1.0";

        public static int VersionCode { get; set; } = 1;

        public static string AppFolder => System.IO.Path.Combine(DataFolder, "data");

        public static string ExternalFolder => System.IO.Path.Combine(DataFolder, "sdcard");

        public static string Folder(params string[] parts)
        {
            var path = System.IO.Path.Combine(new[] { AppFolder }.Concat(parts).ToArray());
            Directory.CreateDirectory(path);
            return path;
        }

        public static string ExternalSubFolder(params string[] parts)
        {
            var path = System.IO.Path.Combine(new[] { ExternalFolder }.Concat(parts).ToArray());
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>The app's assemblies, the app first: they hold the Resource classes and the view classes that layouts name.</summary>
        public static IReadOnlyList<Assembly> AppAssemblies => _appAssemblies;

        public static void RegisterAppAssembly(Assembly assembly)
        {
            var first = _appAssemblies.Count == 0;
            AddAssembly(assembly);
            if (first && _appAssemblies.Count > 0)
            {
                ResourceTable.UpdateLibraryIds();
            }
        }

        private static void AddAssembly(Assembly assembly)
        {
            if (assembly == null || _appAssemblies.Contains(assembly))
            {
                return;
            }
            _appAssemblies.Add(assembly);
            foreach (var name in assembly.GetReferencedAssemblies())
            {
                if (IsFrameworkName(name.Name))
                {
                    continue;
                }
                try
                {
                    AddAssembly(Assembly.Load(name));
                }
                catch (Exception)
                {
                    // an optional reference that is not deployed
                }
            }
            ResourceTable.Reset();
        }

        private static bool IsFrameworkName(string name) =>
            name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft", StringComparison.Ordinal)
            || name == "netstandard" || name == "mscorlib" || name == "Mono.Android" || name.StartsWith("SkiaSharp", StringComparison.Ordinal)
            || name == "Newtonsoft.Json";

        public static Android.App.Application Application { get; internal set; }

        /// <summary>Toasts shown, newest last.</summary>
        public static List<string> Toasts { get; } = new List<string>();

        /// <summary>Crashes: exceptions that escaped the app's code on the UI thread.</summary>
        public static List<Exception> Crashes { get; } = new List<Exception>();

        /// <summary>Other things the user would have noticed (notifications, started outside apps, vibration).</summary>
        public static List<string> Events { get; } = new List<string>();

        /// <summary>The log (Android.Util.Log); written to logcat.txt in the data folder too.</summary>
        public static TextWriter LogWriter { get; set; }

        /// <summary>Set while a progress dialog or indeterminate progress is up: the host waits for it.</summary>
        public static bool IsBusy => Android.App.Dialog.OpenDialogs.Any(d => d.IsShowing && d is Android.App.ProgressDialog);

        /// <summary>Files named by the person running the app, standing in for devices: "camera", "barcode", "gps" ("lat,lon"), "file", "ir" (a recognition camera's session).</summary>
        public static Dictionary<string, string> Inputs { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static void ReportCrash(Exception ex)
        {
            Crashes.Add(ex);
            Log("E", "AndroidRuntime", ex.ToString());
        }

        public static void Record(string text)
        {
            Events.Add(text);
            Log("I", "Device", text);
        }

        public static void Log(string level, string tag, string message)
        {
            var line = $"{DateTime.Now:HH:mm:ss.fff} {level}/{tag}: {message}";
            try
            {
                if (LogWriter == null)
                {
                    var path = System.IO.Path.Combine(DataFolder, "logcat.txt");
                    LogWriter = TextWriter.Synchronized(new StreamWriter(path, true) { AutoFlush = true });
                }
                LogWriter.WriteLine(line);
            }
            catch (Exception)
            {
                // the log is best effort
            }
        }

        /// <summary>How long the app must stay quiet before a pump ends (short awaits such as Task.Delay(250) end within it).</summary>
        public static int SettleMilliseconds { get; set; } = 400;

        /// <summary>Runs posted UI work until the app is quiet.</summary>
        public static void Pump(double maxSeconds = 30)
        {
            Queue.Pump(TimeSpan.FromSeconds(maxSeconds), TimeSpan.FromMilliseconds(SettleMilliseconds), TimeSpan.FromMilliseconds(1500));
        }

        /// <summary>Runs an action on the UI thread now (on it) or through the queue.</summary>
        public static void RunOnUiThread(Action action)
        {
            if (Queue.IsCurrentThread)
            {
                action();
            }
            else
            {
                Queue.Post(action);
            }
        }
    }
}
