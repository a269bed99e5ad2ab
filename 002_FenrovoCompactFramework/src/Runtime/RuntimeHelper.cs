using System;
using Android.App;
using Android.Content.PM;
using Fenrovo.CompactFramework.Logging;

namespace Fenrovo.CompactFramework.Runtime {

    /// <summary>
    /// What the running application knows about itself.
    /// </summary>
    public static class RuntimeHelper {

        private static readonly ILog Log = LogManager.GetLogger(typeof(RuntimeHelper));

        /// <summary>
        /// The version name of the installed package.
        /// </summary>
        public static string GetApplicationVersion() {
            var context = Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.MetaData).VersionName;
        }

        /// <summary>
        /// The label of the application, as the launcher shows it.
        /// </summary>
        public static string GetApplicationName() {
            var context = Application.Context;
            return context.ApplicationInfo.LoadLabel(context.PackageManager);
        }

        /// <summary>
        /// Writes the managed memory in use to the log, to follow leaks of views and bitmaps.
        /// </summary>
        public static void DumpGrefsTable() {
            Log.Debug("Managed memory in use: {0:N0} bytes", GC.GetTotalMemory(false));
        }
    }
}
