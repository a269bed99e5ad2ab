/*
 * Hosts SynchronizationFragment, passing it the operation and auto-start flag taken from a
 * SynchronizationViewProxy, and allows rotation. It also opens the system screen where the user
 * can allow this app to install packages, exposing the outcome as a task completed from
 * OnActivityResult.
 */
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Synchronization
{
    [Activity]
    public class SynchronizationActivity : FragmentActivity<SynchronizationFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Stays null when the proxy is of another type, so the fragment then gets no
            // arguments.
            Bundle args = null;
            //
            if (viewProxy is SynchronizationViewProxy syncViewProxy)
            {
                args = new Bundle();
                args.PutString("SyncOperation", syncViewProxy.SyncOperation);
                args.PutBoolean("AutoStartSync", syncViewProxy.AutoStartSync);
            }

            return args;
        }

        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            EnableRotation(true);
            base.ConfigureActivity(savedInstanceState);
        }

        #region Permisiunea de instalare pentru Andorid (versiunea 8 sau mai noua)
        /// <summary>
        /// Matches the result in OnActivityResult to the install-permission request.
        /// </summary>
        private const int c_requestCode_RequestInstallsPermission = 25252;
        private TaskCompletionSource<Result> _completionSourceRequestInstall;

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == c_requestCode_RequestInstallsPermission)
            {
                // TrySetResult avoids throwing if this result arrives again after completion, and
                // the null check covers results arriving before any request.
                _completionSourceRequestInstall?.TrySetResult(resultCode);
            }
        }


        public Task<Result> RequestInstallsPermision()
        {
            // Each call replaces the pending source, so only the latest request receives the
            // result.
            _completionSourceRequestInstall = new TaskCompletionSource<Result>();
            var intent = new Intent("android.settings.MANAGE_UNKNOWN_APP_SOURCES");
            // The package URI points the settings screen at this app rather than the full list.
            intent.SetData(Android.Net.Uri.Parse("package:" + this.PackageName));
            StartActivityForResult(intent, c_requestCode_RequestInstallsPermission);
            return _completionSourceRequestInstall.Task;
        }
        #endregion
    }
}
