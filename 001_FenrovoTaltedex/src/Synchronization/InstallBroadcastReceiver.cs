/*
 * Reports back from the package installer on an install session, and asks the user to confirm the
 * install when the installer says it is waiting for them. On that status it takes the confirmation
 * intent from the broadcast and starts it from the activity given to the constructor. It then
 * sends that activity's task to the background and finishes its affinity group.
 */
using Android.Content;
using Android.Content.PM;
using Android.Support.V4.App;

namespace Fenrovo.Taltedex.Synchronization
{
  public class InstallBroadcastReceiver : BroadcastReceiver
    {
        Android.App.Activity _activity;

        public InstallBroadcastReceiver(Android.App.Activity activity)
        {
            _activity = activity;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Action != "android.intent.action.INSTALL_PACKAGE")
            {
                return;
            }

            int status = intent.GetIntExtra(PackageInstaller.ExtraStatus, (int)PackageInstallStatus.Failure);
            var packageName = intent.GetStringExtra(PackageInstaller.ExtraPackageName);

            // Every status other than PendingUserAction, including the Failure default used when
            // the extra is missing, ends here.
            if (status != (int)PackageInstallStatus.PendingUserAction)
            {
                return;
            }

            // ask the user to confirm the installation
            Intent launchIntent = intent.GetParcelableExtra(Intent.ExtraIntent) as Intent;
            if (launchIntent == null)
            {
                return;
            }

            ComponentName target = launchIntent.ResolveActivity(context.PackageManager);
            // The confirmation intent must resolve to some other package's activity. An unresolved
            // intent, or one resolving to this app itself, is dropped.
            if (target == null || target.PackageName == context.PackageName)
            {
                return;
            }

            // The selector is cleared and the resolved component pinned, so the launch goes to
            // exactly the target checked above. The URI grant flags are stripped, so the launched
            // activity gets no URI access from this app.
            launchIntent.SetSelector(null);
            launchIntent.SetComponent(target);
            launchIntent.RemoveFlags(ActivityFlags.GrantReadUriPermission |
                                     ActivityFlags.GrantWriteUriPermission |
                                     ActivityFlags.GrantPersistableUriPermission |
                                     ActivityFlags.GrantPrefixUriPermission);
            _activity.StartActivity(launchIntent);
            _activity.MoveTaskToBack(true);
            ActivityCompat.FinishAffinity(_activity);
        }
    }
}
