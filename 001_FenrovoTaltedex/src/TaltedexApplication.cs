/*
 * Android application class: on creation it routes unhandled exceptions of the current AppDomain
 * to a logger, starts current-activity tracking with this application, then runs the bootstrapper
 * setup.
 */
using System;
using Android.App;
using Android.Runtime;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.Taltedex.Infrastructure;
namespace Fenrovo.Taltedex
{
    [Application(Theme = "@style/Theme.Taltedex")]
    [Register("fenrovo.taltedex.TaltedexApplication")]
    public class TaltedexApplication : Application
    {
        /// <summary>
        /// Android runtime uses this handle-and-ownership constructor to wrap an existing Java-side
        /// instance.
        /// </summary>
        public TaltedexApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Subscribing before setup lets exceptions escaping Setup reach the logger.
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            CrossCurrentActivity.Current.Init(this);
            Bootstrapper.Instance.Setup();
        }

        public override void OnTerminate()
        {
            AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
            base.OnTerminate();
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; such objects are silently ignored.
            if (e.ExceptionObject is Exception ex)
                Log.Error(ex, "Unhandled exception caught", null);
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(TaltedexApplication));
    }
}
