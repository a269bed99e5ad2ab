/*
 * Drives the synchronization screen. It shows the state of the sync profile and the database, and
 * sends the sync, restore and create-profile actions to the presenter. It also shows progress and
 * status pushed by the sync engine through the INexusNotifier methods. Each of those callbacks is
 * posted to the UI thread and skipped once the widgets are gone, which WidgetsAreSetted detects
 * from the field nulled in OnDestroyView. The _isSynchronizing flag is kept across view rebuilds
 * and saved state, and it decides whether the status image animates. The fragment also installs
 * downloaded APK updates. SynchronizationViewProxy implements the same view interface with empty
 * bodies and is bound to SynchronizationActivity.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Synchronization;
using Fenrovo.Taltedex.Properties;
using Convert = System.Convert;
using Environment = System.Environment;
using FileInfo = System.IO.FileInfo;
using Path = System.IO.Path;
using Permission = Fenrovo.CompactFramework.Runtime.Permission;
using Uri = Android.Net.Uri;

namespace Fenrovo.Taltedex.Synchronization
{
    public class SynchronizationFragment : BaseFragment<SynchronizationPresenter>, ISynchronizationView
    {
        /// <summary>
        /// Set by NotifySynchronizationStart, cleared by NotifySynchronizationFinish and
        /// NotifyUpgradeDatabaseFinish. It survives OnDestroyView and is written to the saved
        /// state.
        /// </summary>
        private bool _isSynchronizing;
        private Button _btnSync;
        private Button _btnRestore;
        private TextView _lblVersion;
        private TextView _lblWelcome;
        private TextView _lblWelcomeDetails;
        private ImageView _imgStatus;
        private TextView _lblStatus;
        private TextView _lblProgress;
        private ProgressBar _progress;
        /// <summary>
        /// Created on the first InstallPackage call and reused by later calls.
        /// </summary>
        private InstallBroadcastReceiver _installBroadcastReceiver;
        private const int InstallIntentCode = 101;
        private const int UninstallIntentCode = 102;

        #region Overrides of BaseFragment
        protected override int FragmentLayoutId
        {
            get
            {
                return Resource.Layout.SynchronizationView;
            }
        }
        
        protected override void InitializeFromArguments(Bundle args)
        {
            // Missing keys give an empty operation and no auto start.
            SyncOperation = args.GetString("SyncOperation", string.Empty);
            AutoStartSync = args.GetBoolean("AutoStartSync", false);
        }

        protected override void InitializeWidgets(View view)
        {
            _lblVersion = view.FindViewById<TextView>(Resource.Id.lblVersion);
            // Labels stay visible in portrait or on large screens. Otherwise the separator and the
            // version label are hidden.
            bool showLabels = Device.Current.IsInPortrait() || Device.Current.HasLargeScreen;
            if (!showLabels)
            {
                // The separator's wrapper is disposed right after hiding, because it is not needed
                // again. _lblVersion is kept because SetVersionInfo writes to it.
                using (View sep = view.FindViewById<View>(Resource.Id.sep))
                {
                    sep.SetVisible(false);
                }

                _lblVersion.SetVisible(false);
            }

            _lblWelcome = view.FindViewById<TextView>(Resource.Id.lblWelcome);
            _lblWelcomeDetails = view.FindViewById<TextView>(Resource.Id.lblWelcomeDetails);
            _lblProgress = view.FindViewById<TextView>(Resource.Id.lblProgress);
            _imgStatus = view.FindViewById<ImageView>(Resource.Id.imgStatus);
            _progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
            // Matches the 0..100 range that NotifyProgress clamps its percentage into.
            _progress.Max = 100;
            // A view rebuilt while a sync is running starts the animation again, because the field
            // outlives the view.
            SetupStatusImage(_isSynchronizing);
            _imgStatus.Click += _imgStatus_Click;
            _lblStatus = view.FindViewById<TextView>(Resource.Id.lblStatus);
            _btnSync = view.FindViewById<Button>(Resource.Id.btnSync);
            _btnSync.Click += _btnSync_Click;
            _btnRestore = view.FindViewById<Button>(Resource.Id.btnRestore);
            _btnRestore.Click += _btnRestore_Click;
        }

        /// <summary>
        /// Nulling _btnSync here makes WidgetsAreSetted false, so UI-thread callbacks queued from
        /// the sync engine after this point do nothing.
        /// </summary>
        public override void OnDestroyView()
        {
            DisposeHelper.DisposeAndNullify(ref _lblVersion);
            DisposeHelper.DisposeAndNullify(ref _lblWelcome);
            DisposeHelper.DisposeAndNullify(ref _lblWelcomeDetails);
            DisposeHelper.DisposeAndNullify(ref _lblStatus);
            DisposeHelper.DisposeAndNullify(ref _progress);
            if (_imgStatus != null)
            {
                // Stops any running animation before the image view is destroyed.
                SetupStatusImage(false);
                _imgStatus.Click -= _imgStatus_Click;
                UIHelper.DestroyImageView(ref _imgStatus);
            }

            if (_btnSync != null)
            {
                _btnSync.Click -= _btnSync_Click;
                DisposeHelper.DisposeAndNullify(ref _btnSync);
            }

            if (_btnRestore != null)
            {
                _btnRestore.Click -= _btnRestore_Click;
                DisposeHelper.DisposeAndNullify(ref _btnRestore);
            }

            base.OnDestroyView();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Written even after the view is gone, because the flag lives on the fragment and not
            // on a widget.
            outState.PutBoolean("_isSynchronizing", _isSynchronizing);
            // The views are released with the view, so a fragment saved after OnDestroyView skips them.
            if (_imgStatus == null)
                return;
            // Visibility enums are stored as ints and cast back in OnRestoreInstanceState.
            outState.PutInt("_imgStatus.Visibility", Convert.ToInt32(_imgStatus.Visibility));
            outState.PutInt("_btnSync.Visibility", Convert.ToInt32(_btnSync.Visibility));
            outState.PutInt("_btnRestore.Visibility", Convert.ToInt32(_btnRestore.Visibility));
            outState.PutInt("_lblProgress.Visibility", Convert.ToInt32(_lblProgress.Visibility));
            outState.PutString("_lblProgress.Text", _lblProgress.Text);
            outState.PutInt("_progress.Visibility", Convert.ToInt32(_progress.Visibility));
            outState.PutInt("_progress.Progress", _progress.Progress);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            _isSynchronizing = savedInstanceState.GetBoolean("_isSynchronizing");
            // Every visibility key missing from the bundle falls back to Gone. A missing progress
            // value falls back to 0.
            _imgStatus.Visibility = (ViewStates)savedInstanceState.GetInt("_imgStatus.Visibility", (int)ViewStates.Gone);
            _btnSync.Visibility = (ViewStates)savedInstanceState.GetInt("_btnSync.Visibility", (int)ViewStates.Gone);
            _btnRestore.Visibility = (ViewStates)savedInstanceState.GetInt("_btnRestore.Visibility", (int)ViewStates.Gone);
            _lblProgress.Visibility = (ViewStates)savedInstanceState.GetInt("_lblProgress.Visibility", (int)ViewStates.Gone);
            _lblProgress.Text = savedInstanceState.GetString("_lblProgress.Text", string.Empty);
            _progress.Visibility = (ViewStates)savedInstanceState.GetInt("_progress.Visibility", (int)ViewStates.Gone);
            _progress.Progress = savedInstanceState.GetInt("_progress.Progress");
            // Restores the base busy state when the saved state says a sync was running.
            if (_isSynchronizing)
            {
                IsBusy = true;
            }
        }
        #endregion

        /// <summary>
        /// _btnSync serves as the marker because InitializeWidgets assigns it and OnDestroyView
        /// nulls it.
        /// </summary>
        private bool WidgetsAreSetted
        {
            get
            {
                return _btnSync != null;
            }
        }

        /// <summary>
        /// The animation runs as the view's background, so the foreground image is cleared first to
        /// keep it from covering the frames. The stop path uses a conditional cast because the
        /// background may not be an AnimationDrawable.
        /// </summary>
        private void SetupStatusImage(bool showAnimation)
        {
            if (showAnimation)
            {
                _imgStatus.SetImageResource(0);
                _imgStatus.SetBackgroundResource(Resource.Drawable.AniSync);
                AnimationDrawable drawable = (AnimationDrawable)_imgStatus.Background;
                drawable.Start();
            }
            else
            {
                (_imgStatus.Background as AnimationDrawable)?.Stop();
                _imgStatus.SetBackgroundResource(0);
                _imgStatus.SetImageResource(Resource.Drawable.ic_play_circle_outline_dp40);
            }
        }

        /// <summary>
        /// Four outcomes. With no profile, the tappable status image shows and the sync button
        /// hides. A corrupt database with a known backup time shows restore instead of sync. An
        /// existing database shows sync. Otherwise the no-database text shows alongside the sync
        /// button. A corrupt database with no backup time falls through to the databaseExists
        /// check.
        /// </summary>
        public void SetProfileInfo(SyncProfileInfo syncProfile, bool databaseExists, bool corruptDatabaseExists)
        {
            DateTime? backupDateTime = Presenter.LastBackupDateTime;
            if (syncProfile == null)   
            {
                _imgStatus.Visibility = ViewStates.Visible;
                _lblWelcome.Text = Properties.Resources.SynchronizationView_NoProfile;
                _lblWelcomeDetails.Text = Properties.Resources.SynchronizationView_NoProfileDetails;
                _btnSync.Visibility = ViewStates.Invisible;
            }
            else
            {
                _imgStatus.Visibility = ViewStates.Gone;
                if (corruptDatabaseExists && backupDateTime != null)
                {
                    _lblWelcome.Text = string.Format(Properties.Resources.SynchronizationView_ReadyForRestore, syncProfile.UserName);
                    _lblWelcomeDetails.Text = string.Format(Properties.Resources.SynchronizationView_ReadyForRestoreDetails,
                        Utilities.FormatShortDateAndTime(Presenter.LastBackupDateTime.Value, false));
                    _btnSync.Visibility = ViewStates.Gone;
                    _btnRestore.Visibility = ViewStates.Visible;
                }
                else if (databaseExists)
                {
                    _lblWelcome.Text = string.Format(Properties.Resources.SynchronizationView_ReadyForSync, syncProfile.UserName);
                    _lblWelcomeDetails.Text = string.Format(Properties.Resources.SynchronizationView_ReadyForSyncDetails, syncProfile.SyncServerName);
                    _btnSync.Text = Properties.Resources.SynchronizationView_SyncAction;
                    _btnRestore.Visibility = ViewStates.Gone;
                    _btnSync.Visibility = ViewStates.Visible;
                }
                else
                {
                    _lblWelcome.Text = Properties.Resources.SynchronizationView_NoDatabase;
                    _lblWelcomeDetails.Text = Properties.Resources.SynchronizationView_NoDatabaseDetails;
                    _btnRestore.Visibility = ViewStates.Gone;
                    _btnSync.Visibility = ViewStates.Visible;
                }
            }
        }

        public void SetVersionInfo(string version)
        {
            _lblVersion.Text = version;
        }

        /// <summary>
        /// "SendBackup" and "SendErrorLog" get their own headline. Any other value, including
        /// empty, gets the generic sync text. Keep-screen-on stays set until a finish call clears
        /// it.
        /// </summary>
        public void NotifySynchronizationStart(string syncOperation)
        {
            _isSynchronizing = true;
            Activity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            _lblWelcome.Visibility = _lblWelcomeDetails.Visibility = ViewStates.Visible;
            switch (syncOperation)
            {
                case "SendBackup":
                    _lblWelcome.Text = Properties.Resources.SynchronizationView_SendBackupInProgress;
                    _lblWelcomeDetails.Text = Properties.Resources.SynchronizationView_SyncInProgressDetails;
                    break;
                case "SendErrorLog":
                    _lblWelcome.Text = Properties.Resources.SynchronizationView_SendErrorLogInProgress;
                    _lblWelcomeDetails.Text = Properties.Resources.SynchronizationView_SyncInProgressDetails;
                    break;
                default:
                    _lblWelcome.Text = Properties.Resources.SynchronizationView_SyncInProgress;
                    _lblWelcomeDetails.Text = Properties.Resources.SynchronizationView_SyncInProgressDetails;
                    break;
            }

            SetupStatusImage(true);
            // Invisible rather than Gone keeps the button's layout space while it is hidden.
            _btnSync.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// On success the sync button hides and the status is cleared. On failure the button stays
        /// visible for another attempt, and the status is left alone so text set by NotifyError
        /// remains.
        /// </summary>
        public void NotifySynchronizationFinish(bool success)
        {
            Activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
            _isSynchronizing = false;
            _lblWelcome.Visibility = _lblWelcomeDetails.Visibility = ViewStates.Visible;
            _lblWelcome.Text = success ? Properties.Resources.SynchronizationView_SyncSuccess : Properties.Resources.SynchronizationView_SyncError;
            _lblWelcomeDetails.Text = success ? Properties.Resources.SynchronizationView_SyncSuccessDetails : Properties.Resources.SynchronizationView_SyncErrorDetails;
            SetupStatusImage(false);
            if (success)
            {
                NotifyStatus(string.Empty);
            }

            _imgStatus.Visibility = ViewStates.Gone;
            _btnSync.Visibility = success ? ViewStates.Gone : ViewStates.Visible;
        }   

        /// <summary>
        /// Shares the animation and keep-screen-on handling of a sync start, but leaves
        /// _isSynchronizing as it is.
        /// </summary>
        public void NotifyUpgradeDatabaseStart()
        {
            Activity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            _lblWelcome.Visibility = _lblWelcomeDetails.Visibility = ViewStates.Visible;
            _lblWelcome.Text = "Actualizare baza de date";
            _lblWelcomeDetails.Text = "Baze de data locala se aduce la versionea actuala a aplicatiei";  
            SetupStatusImage(true);
            _btnSync.Visibility = ViewStates.Invisible;
        }

        public void NotifyUpgradeDatabaseFinish(bool success)
        {
            Activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
            _lblWelcome.Text = success ? "Actualizare reusita" : "Actualizare esuata";
            _lblWelcomeDetails.Text = success ? "Actualizarea bazei de date s-a incheiat cu success" : "Actualizarea bazei de date a esuat";

            if (success)
            {
                NotifyStatus(string.Empty);
            }
            _isSynchronizing = false;
            _imgStatus.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Streams the APK into a PackageInstaller full-install session and commits it. The commit
        /// carries a PendingIntent broadcast limited to this package, and InstallBroadcastReceiver
        /// handles that broadcast to ask the user for confirmation. A true result only means the
        /// session was committed; the outcome arrives later through the broadcast. Any exception
        /// goes to HandleExceptionAsync and yields false.
        /// </summary>
        private async Task<bool> InstallPackage(string apkFile)
        {
            try
            {

                if (_installBroadcastReceiver == null)
                {
                    _installBroadcastReceiver = new InstallBroadcastReceiver(Activity);
                }

                // The receiver is registered before the session is committed, so it is listening
                // when the installer's status broadcast arrives.
                Activity.RegisterReceiver(_installBroadcastReceiver, new IntentFilter("android.intent.action.INSTALL_PACKAGE"));

                FileInfo updateFile = new FileInfo(apkFile);
                var intentResultPending = new Intent("android.intent.action.INSTALL_PACKAGE");
                // Restricting the intent to this package keeps the status broadcast inside the
                // app.
                intentResultPending.SetPackage(Activity.PackageName);
                int sessionId;
                PackageInstaller installer = Activity.PackageManager.PackageInstaller;
                var sparams = new PackageInstaller.SessionParams(PackageInstallMode.FullInstall);
                sparams.SetAppPackageName("com.fenrovo.taltedex");
                sessionId = installer.CreateSession(sparams);
                var session = installer.OpenSession(sessionId);

                FileStream fileFromNet = null;

                // The session entry is declared with offset 0 and exactly the file's length, so
                // the whole file is copied into it.
                using (var sessionStream = session.OpenWrite("taltedex.apk", 0, updateFile.Length))
                {
                    using (fileFromNet = updateFile.OpenRead())
                    {
                        fileFromNet.CopyTo(sessionStream);
                    }
                    // The written data is flushed to the session before the stream closes and the
                    // session is committed.
                    session.Fsync(sessionStream);
                    sessionStream.Close();
                }

                GC.Collect();
                // Using the session id as the request code gives each session its own
                // PendingIntent.
                var pendingIntent = PendingIntent.GetBroadcast(Activity,
                     sessionId,
                    intentResultPending,
                    0);

                // Commit returns at once, and the installer reports the result asynchronously
                // through the broadcast.
                session.Commit(pendingIntent.IntentSender);
                session.Close();
                session.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
                return false;
            }
        }

        /// <summary>
        /// Starts the system installer for a downloaded APK and then moves this task to the back.
        /// On API 26 and later, it first makes sure the app may request package installs, asking
        /// once through SynchronizationActivity and checking again after a one-second wait. It
        /// tries a FileProvider content URI first. If that is skipped or throws, it copies the file
        /// to the public Downloads folder, provided storage permission is granted, and opens it by
        /// file URI. It returns true once an installer activity is started, and false after a
        /// message if no route worked.
        /// </summary>
        public async Task<bool> VerifyAndInstallApk(string apkFile)
        {
            //on Android O, installing from unknown sources is disabled by default
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 26)
            {
                // The as-cast gives null for any other host activity, so the permission request
                // needs a SynchronizationActivity host.
                var synchronizationActivity = Activity as SynchronizationActivity;
                if (!Activity.PackageManager.CanRequestPackageInstalls())
                {
                    await ShowInfoAsync(Properties.Resources.SynchronizationView_InstallPermissionInfo);
                    await synchronizationActivity.RequestInstallsPermision();
                    await Task.Delay(1000);
                }

                if (!Activity.PackageManager.CanRequestPackageInstalls())
                {
                    // Still lacking permission after the request, the method stops here and tries
                    // neither install route.
                    await ShowInfoAsync(Properties.Resources.SynchronizationView_InstallPermissionNotReceived);
                    return false;
                }
            }

            const string apkMimeType = "application/vnd.android.package-archive";

            // For example, API 24 or later on any brand takes this route, and API 23 on a
            // non-Huawei device does too. Only Huawei devices below API 24 go straight to the
            // Downloads copy.
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 24 || global::Android.OS.Build.Brand.ToUpper() != "HUAWEI")
            {
                try
                {
                    Intent installIntent = new Intent(Intent.ActionView);
                    Java.IO.File file = new Java.IO.File(apkFile);
                    // Readable by everyone, with the owner-only flag false.
                    file.SetReadable(true, false);
                    // The authority is built as the package name plus ".fileprovider".
                    installIntent.SetDataAndType(FileProvider.GetUriForFile(Context, Context.PackageName + ".fileprovider", file), apkMimeType);
                    // GrantReadUriPermission lets the installer read the content URI. NewTask is
                    // needed because the intent goes out as its own task.
                    installIntent.SetFlags(ActivityFlags.ClearWhenTaskReset |
                                           ActivityFlags.NewTask |                      // If set, this activity will become the start of a new task on this history stack.
                                           ActivityFlags.ClearTop |
                                           ActivityFlags.GrantReadUriPermission);
                    StartActivity(installIntent);

                    //ask the system to reinstall main app
                    Activity.MoveTaskToBack(true);
                    return true;
                }
                catch (Exception ex)
                {
                    // The failure is only logged, and control falls through to the Downloads
                    // route.
                    Log.Error(ex, Properties.Resources.SynchronizationView_FailedApplicationUpdate);
                }
            }

            if (await PermissionsService.Current.TryAquirePermissionAsync(Permission.Storage))
            {
                try
                {
                    string downloadsFolder;
                    using (Java.IO.File dir = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDownloads))
                    {
                        downloadsFolder = Path.Combine(dir.AbsolutePath, Path.GetFileName(apkFile));
                    }

                    // Overwrites any earlier copy of the same file name. The Exists check gates
                    // the launch on the copy being present.
                    System.IO.File.Copy(apkFile, downloadsFolder, true);
                    if (System.IO.File.Exists(downloadsFolder))
                    {
                        var intent = new Intent();
                        intent.SetAction(Intent.ActionView);
                        Uri apkUri = Android.Net.Uri.Parse("file://" + downloadsFolder);
                        intent.SetDataAndType(apkUri, apkMimeType);
                        intent.AddFlags(ActivityFlags.ClearWhenTaskReset |
                                        ActivityFlags.NewTask);                      // If set, this activity will become the start of a new task on this history stack.
                        StartActivity(intent);

                        //ask the system to reinstall main app
                        Activity.MoveTaskToBack(true);
                        return true;
                        
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, Properties.Resources.SynchronizationView_FailedApplicationUpdate);
                }
            }

            await ShowErrorAsync(Properties.Resources.SynchronizationView_FailedApplicationUpdate);

            return false;
        }

        public string SyncOperation { get; set; }
        public bool AutoStartSync { get; set; }    

        #region Implementation of INexusNotifier

        /// <summary>
        /// The engine may call these notifier methods from any thread, so each one posts its widget
        /// work through RunOnUiThread and checks WidgetsAreSetted inside the lambda, because the
        /// view can be torn down before the lambda runs.
        /// </summary>
        public void NotifyProgress(string message, int now, int total)
        {
            Activity.RunOnUiThread(() =>
            {
                if (!WidgetsAreSetted)
                    return;
                if (_progress.Visibility != ViewStates.Visible)
                    _progress.Visibility = ViewStates.Visible;
                if (_lblProgress.Visibility != ViewStates.Visible)
                    _lblProgress.Visibility = ViewStates.Visible;

                // For example, now 3 and total 8 give 300 / 8 = 37. A total of 0 leaves 0. The
                // product is int arithmetic, so a value that wraps negative is clamped to 0, and
                // anything above 100 is clamped to 100.
                int percent = 0;
                if (total != 0)
                    percent = (now * 100) / total;
                if (percent < 0)
                    percent = 0;
                else if (percent > 100)
                    percent = 100;
                _lblProgress.Text = message;
                _progress.Progress = percent;
            });
        }

        /// <summary>
        /// Writing a status hides the progress bar and its label. NotifySynchronizationFinish
        /// relies on this when it passes an empty string on success.
        /// </summary>
        public void NotifyStatus(string info)
        {
            Activity.RunOnUiThread(() =>
            {
                if (!WidgetsAreSetted)
                    return;
                _lblStatus.Text = info;
                _progress.Visibility = _lblProgress.Visibility = ViewStates.Invisible;
            });
        }

        public void NotifyError(string error, Exception exception)
        {
            Activity.RunOnUiThread(() =>
            {
                if (!WidgetsAreSetted)
                    return;
                // An empty or null error text shows the exception's message instead.
                if (string.IsNullOrEmpty(error))
                    _lblStatus.Text = exception.Message;
                else
                    _lblStatus.Text = error;
                _progress.Visibility = _lblProgress.Visibility = ViewStates.Invisible;
            });

            // Logged outside the UI lambda, so it is recorded even when the widgets are gone.
            Log.Error(exception, error);
        }

        /// <summary>
        /// logInErrorFile is not consulted, and every message is logged as a warning.
        /// </summary>
        public void LogMessage(string message, bool logInErrorFile)
        {
            Log.Warning(message);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// The status image is visible when no profile exists, so tapping it starts profile
        /// creation.
        /// </summary>
        private async void _imgStatus_Click(object sender, System.EventArgs e)
        {
            await Presenter.CreateSyncProfileAsync();
        }

        private async void _btnSync_Click(object sender, EventArgs eventArgs)
        {
            await Presenter.StartSynchronizationAsync();
        }

        private async void _btnRestore_Click(object sender, EventArgs eventArgs)
        {
            await Presenter.RestoreBackup();
        }
        #endregion
    }

    /// <summary>
    /// Implements ISynchronizationView with no UI. Every notification is a no-op, and the base
    /// constructor binds it to SynchronizationActivity.
    /// </summary>
    public class SynchronizationViewProxy : PresentationViewProxy, ISynchronizationView
    {
        public SynchronizationViewProxy() : base(typeof(SynchronizationActivity))
        {

        }

        void ISynchronizationView.SetProfileInfo(SyncProfileInfo syncProfile, bool databaseExists, bool corruptDatabaseExists)
        {

        }

        void ISynchronizationView.SetVersionInfo(string version)
        {

        }
        void ISynchronizationView.NotifySynchronizationStart(string syncOperation)
        {

        }

        void ISynchronizationView.NotifySynchronizationFinish(bool success)
        {
        }

        void ISynchronizationView.NotifyUpgradeDatabaseStart()
        {

        }

        void ISynchronizationView.NotifyUpgradeDatabaseFinish(bool success)
        {
        }

        Task<bool> ISynchronizationView.VerifyAndInstallApk(string apkFile)
        {
            // Always reports that no install was started.
            return Task.FromResult(false);
        }

        public string SyncOperation { get; set; }
        public bool AutoStartSync { get; set; }

        #region Implementation of INexusNotifier

        void INexusNotifier.NotifyProgress(string message, int now, int total)
        {
        }

        void INexusNotifier.NotifyStatus(string info)
        {
        }

        void INexusNotifier.NotifyError(string error, Exception exception)
        {
        }

        void INexusNotifier.LogMessage(string message, bool logInErrorFile)
        {
        }
        #endregion
    }
}
