// Stand-in for the Android host: Android.App — the application, activities and their lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Hosting;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public string LabelFormatted { get; set; }
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;
        public ConfigChanges ConfigurationChanges { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool NoHistory { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public bool ClearTaskOnLaunch { get; set; }
        public bool Exported { get; set; }
        public bool ExcludeFromRecents { get; set; }
        public bool HardwareAccelerated { get; set; }
        public bool FinishOnTaskLaunch { get; set; }
        public string ParentActivity { get; set; }
        public Type ParentActivityType { get; set; }
        public string TaskAffinity { get; set; }
        public bool Enabled { get; set; } = true;
        public string Permission { get; set; }
        public UiOptions UiOptions { get; set; }
        public DocumentLaunchMode DocumentLaunchMode { get; set; }
        public bool ResizeableActivity { get; set; }
    }

    public enum UiOptions
    {
        None = 0,
        SplitActionBarWhenNarrow = 1,
    }

    public enum DocumentLaunchMode
    {
        None = 0,
        IntoExisting = 1,
        Always = 2,
        Never = 3,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public bool AllowBackup { get; set; }
        public bool Debuggable { get; set; }
        public bool LargeHeap { get; set; }
        public bool HardwareAccelerated { get; set; }
        public bool SupportsRtl { get; set; }
        public bool UsesCleartextTraffic { get; set; }
        public string NetworkSecurityConfig { get; set; }
        public Type BackupAgent { get; set; }
        public string Logo { get; set; }
        public bool Persistent { get; set; }
        public string Description { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataHost { get; set; }
        public string DataMimeType { get; set; }
        public string DataPath { get; set; }
        public string DataPathPattern { get; set; }
        public string DataPathPrefix { get; set; }
        public string DataPort { get; set; }
        public string DataScheme { get; set; }
        public string[] DataSchemes { get; set; }
        public string[] DataMimeTypes { get; set; }
        public string[] DataHosts { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public int Priority { get; set; }
        public bool AutoVerify { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Value { get; set; }
        public string Resource { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
        public bool Enabled { get; set; } = true;
        public string Label { get; set; }
        public string Permission { get; set; }
        public string Process { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
        public bool Enabled { get; set; } = true;
        public string Label { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class UsesPermissionAttribute : Attribute
    {
        public UsesPermissionAttribute()
        {
        }

        public UsesPermissionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public int MaxSdkVersion { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class UsesFeatureAttribute : Attribute
    {
        public UsesFeatureAttribute()
        {
        }

        public UsesFeatureAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public bool Required { get; set; }
        public int GLESVersion { get; set; }
    }

    [Flags]
    public enum TrimMemory
    {
        Complete = 80,
        Moderate = 60,
        Background = 40,
        UiHidden = 20,
        RunningCritical = 15,
        RunningLow = 10,
        RunningModerate = 5,
    }

    /// <summary>The application: created once by the host before the first activity.</summary>
    [Register("android/app/Application")]
    public class Application : ContextWrapper
    {
        private static Context _context;
        private readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

        public Application()
            : base(DeviceContext.Instance)
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            AttachBaseContextInternal(DeviceContext.Instance);
        }

        /// <summary>The application context (the device's, before the app is created).</summary>
        public static Context Context => _context ?? (Context)Device.Application ?? DeviceContext.Instance;

        public static Handler SynchronizationContext => new Handler(Looper.MainLooper);

        internal static void SetContext(Application app) => _context = app;

        public virtual void OnCreate()
        {
        }

        public virtual void OnTerminate()
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public virtual void OnTrimMemory(TrimMemory level)
        {
        }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        public override Context ApplicationContext => this;

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Add(callback);

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Remove(callback);

        internal IReadOnlyList<IActivityLifecycleCallbacks> LifecycleCallbacks => _callbacks.ToList();

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    internal enum LifecycleState
    {
        Initialized = 0,
        Created = 1,
        Started = 2,
        Resumed = 3,
        Destroyed = -1,
    }

    /// <summary>
    /// An activity: one screen, run through its lifecycle by the device's activity manager
    /// (create, start, resume; pause, stop, destroy), with its window, options menu and results.
    /// </summary>
    [Register("android/app/Activity")]
    public class Activity : ContextThemeWrapper
    {
        private Intent _intent;
        private Window _window;
        private MenuImpl _optionsMenu;
        private bool _menuInvalid = true;
        private string _title;

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        internal LifecycleState State { get; set; }

        /// <summary>The request code the caller used, or -1.</summary>
        internal int RequestCodeFromCaller { get; set; } = -1;

        internal Activity Caller { get; set; }

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        internal readonly List<(int RequestCode, Result ResultCode, Intent Data)> PendingResults = new List<(int, Result, Intent)>();

        public virtual Intent Intent
        {
            get => _intent;
            set => _intent = value;
        }

        public Application Application => Device.Application;

        public virtual Window Window => _window ?? (_window = new Window(this) { Owner = this });

        public IWindowManager WindowManager => WindowManagerImpl.Instance;

        public View CurrentFocus => Window.CurrentFocus;

        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        /// <summary>
        /// This stub always returns null. Android returns the window's action bar and gives null
        /// only when the activity has none.
        /// </summary>
        public ActionBar ActionBar => null;

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed => State == LifecycleState.Destroyed;

        /// <summary>
        /// This stub always returns false, even while Recreate is rebuilding the activity. Android
        /// returns true while an activity is being destroyed so it can be recreated for a
        /// configuration change.
        /// </summary>
        public bool IsChangingConfigurations => false;

        public bool IsTaskRoot => ActivityManager.Stack.FirstOrDefault() == this;

        public bool HasWindowFocus => State == LifecycleState.Resumed && ActivityManager.Top == this;

        public ComponentName ComponentName => new ComponentName(this, GetType());

        public ComponentName CallingActivity => Caller == null || RequestCodeFromCaller < 0 ? null : new ComponentName(Caller, Caller.GetType());

        public string CallingPackage => CallingActivity?.PackageName;

        /// <summary>
        /// This stub gives every activity the fixed task id 1. Android returns the id of the task
        /// the activity actually belongs to.
        /// </summary>
        public int TaskId => 1;

        public string LocalClassName => GetType().FullName;

        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        public int ChangingConfigurations => 0;

        public Java.Lang.Object LastNonConfigurationInstance => null;

        public bool VolumeControlStream { get; set; }

        public virtual string Title
        {
            get => _title ?? ActivityLabel();
            set => _title = value;
        }

        public Java.Lang.ICharSequence TitleFormatted
        {
            get => Title == null ? null : new Java.Lang.String(Title);
            set => Title = value?.ToString();
        }

        public void SetTitle(int titleId) => Title = GetString(titleId);

        private string ActivityLabel()
        {
            var attr = (ActivityAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute));
            var label = attr?.Label;
            return label == null ? null : Res.Text(label);
        }

        public View FindViewById(int id) => Window.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)Window.FindViewById(id);

        public virtual void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);

        public virtual void SetContentView(View view) => Window.SetContentView(view);

        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) => Window.SetContentView(view, @params);

        public virtual void AddContentView(View view, ViewGroup.LayoutParams @params) => Window.AddContentView(view, @params);

        /// <summary>
        /// This stub accepts every feature and always reports true. Android reports whether the
        /// feature was enabled, and throws if the feature is requested after content has been
        /// added.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public void SetFinishOnTouchOutside(bool finish)
        {
        }

        public void SetRequestedOrientation(ScreenOrientation requestedOrientation) => RequestedOrientation = requestedOrientation;

        public void TakeKeyEvents(bool get)
        {
        }

        public void SetProgressBarIndeterminateVisibility(bool visible)
        {
        }

        // ----- lifecycle (the app overrides these; the activity manager calls them)

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            State = LifecycleState.Created;
            foreach (var cb in Device.Application?.LifecycleCallbacks ?? new List<Application.IActivityLifecycleCallbacks>())
            {
                cb.OnActivityCreated(this, savedInstanceState);
            }
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
            foreach (var cb in Device.Application?.LifecycleCallbacks ?? new List<Application.IActivityLifecycleCallbacks>())
            {
                cb.OnActivityStarted(this);
            }
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
            foreach (var cb in Device.Application?.LifecycleCallbacks ?? new List<Application.IActivityLifecycleCallbacks>())
            {
                cb.OnActivityResumed(this);
            }
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnResumeFragments()
        {
        }

        protected virtual void OnPause()
        {
            foreach (var cb in Device.Application?.LifecycleCallbacks ?? new List<Application.IActivityLifecycleCallbacks>())
            {
                cb.OnActivityPaused(this);
            }
        }

        protected virtual void OnStop()
        {
            foreach (var cb in Device.Application?.LifecycleCallbacks ?? new List<Application.IActivityLifecycleCallbacks>())
            {
                cb.OnActivityStopped(this);
            }
        }

        protected virtual void OnDestroy()
        {
            foreach (var cb in Device.Application?.LifecycleCallbacks ?? new List<Application.IActivityLifecycleCallbacks>())
            {
                cb.OnActivityDestroyed(this);
            }
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
            var views = new Android.Util.SparseArray();
            Window.DecorView.SaveHierarchyState(views);
            outState.PutSparseParcelableArray("android:viewHierarchyState", views);
            foreach (var cb in Device.Application?.LifecycleCallbacks ?? new List<Application.IActivityLifecycleCallbacks>())
            {
                cb.OnActivitySaveInstanceState(this, outState);
            }
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            var views = savedInstanceState?.GetSparseParcelableArray("android:viewHierarchyState");
            if (views != null)
            {
                Window.DecorView.RestoreHierarchyState(views);
            }
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        protected virtual void OnUserLeaveHint()
        {
        }

        public virtual void OnUserInteraction()
        {
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        public virtual void OnAttachedToWindow()
        {
        }

        public virtual void OnDetachedFromWindow()
        {
        }

        public virtual void OnContentChanged()
        {
        }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>
        /// Android calls this from OnKeyUp, after it has tracked the Back key on key down. Here
        /// OnKeyDown calls it directly, so Back acts as soon as the key goes down.
        /// </summary>
        public virtual void OnBackPressed()
        {
            if (!HandleBackInFragments())
            {
                Finish();
            }
        }

        internal virtual bool HandleBackInFragments() => false;

        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                OnBackPressed();
                return true;
            }
            return false;
        }

        public virtual bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;

        public virtual bool OnKeyLongPress([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;

        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            var focused = CurrentFocus;
            if (focused != null && focused.DispatchKeyEvent(e))
            {
                return true;
            }
            return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
        }

        public virtual bool DispatchTouchEvent(MotionEvent ev)
        {
            // This stub calls OnUserInteraction for every touch event. Android calls it only for
            // the down action that begins a gesture.
            OnUserInteraction();
            return Window.DecorView.DispatchTouchEvent(ev) || OnTouchEvent(ev);
        }

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        // ----- options menu

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnOptionsMenuClosed(IMenu menu)
        {
        }

        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            if (OnOptionsItemSelected(item))
            {
                return true;
            }
            return DispatchOptionsItemToFragments(item);
        }

        public virtual bool OnMenuOpened(int featureId, IMenu menu) => true;

        public virtual void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
        {
        }

        public virtual bool OnContextItemSelected(IMenuItem item) => false;

        public virtual void OnContextMenuClosed(IMenu menu)
        {
        }

        /// <summary>
        /// This stub's body is empty, so long-pressing the view never opens a context menu. Android
        /// sets the activity as the view's context-menu listener.
        /// </summary>
        public void RegisterForContextMenu(View view)
        {
        }

        public void UnregisterForContextMenu(View view)
        {
        }

        public void OpenOptionsMenu()
        {
        }

        public void CloseOptionsMenu()
        {
        }

        public virtual void InvalidateOptionsMenu() => _menuInvalid = true;

        internal virtual void CreateOptionsMenuInFragments(IMenu menu)
        {
        }

        internal virtual void PrepareOptionsMenuInFragments(IMenu menu)
        {
        }

        internal virtual bool DispatchOptionsItemToFragments(IMenuItem item) => false;

        /// <summary>The options menu as the action bar shows it (built on first use and after InvalidateOptionsMenu).</summary>
        public MenuImpl OptionsMenu
        {
            get
            {
                if (_optionsMenu == null || _menuInvalid)
                {
                    _menuInvalid = false;
                    var menu = new MenuImpl(this);
                    if (OnCreateOptionsMenu(menu))
                    {
                        CreateOptionsMenuInFragments(menu);
                        OnPrepareOptionsMenu(menu);
                        PrepareOptionsMenuInFragments(menu);
                        _optionsMenu = menu;
                    }
                    else
                    {
                        _optionsMenu = new MenuImpl(this);
                    }
                }
                return _optionsMenu;
            }
        }

        /// <summary>The user picks an options menu item (or the Home/up button: Android.Resource.Id.Home).</summary>
        public virtual bool PerformOptionsItemSelected(IMenuItem item)
        {
            if (item is MenuItemImpl impl && impl.InvokeClickListener())
            {
                return true;
            }
            return OnMenuItemSelected(0, item);
        }

        // ----- navigation

        public override void StartActivity(Intent intent) => ActivityManager.StartActivity(this, intent, -1, null);

        public override void StartActivity(Intent intent, Bundle options) => ActivityManager.StartActivity(this, intent, -1, options);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => ActivityManager.StartActivity(this, intent, requestCode, null);

        public virtual void StartActivityForResult(Intent intent, int requestCode, Bundle options) => ActivityManager.StartActivity(this, intent, requestCode, options);

        public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

        /// <summary>
        /// This stub always starts the activity and returns true. Android returns false, and starts
        /// nothing, when the activity already on top would handle the intent.
        /// </summary>
        public bool StartActivityIfNeeded(Intent intent, int requestCode)
        {
            ActivityManager.StartActivity(this, intent, requestCode, null);
            return true;
        }

        public void SetResult([GeneratedEnum] Result resultCode)
        {
            ResultCode = resultCode;
            ResultData = null;
        }

        public void SetResult([GeneratedEnum] Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            ActivityManager.Finish(this);
        }

        public void FinishActivity(int requestCode) => ActivityManager.FinishActivityStartedFor(this, requestCode);

        public void FinishAffinity() => ActivityManager.FinishAll();

        /// <summary>
        /// This stub only finishes the activity. Android also removes the activity's task from the
        /// recent-tasks list.
        /// </summary>
        public void FinishAndRemoveTask() => Finish();

        public void FinishAfterTransition() => Finish();

        public virtual void Recreate() => ActivityManager.Recreate(this);

        /// <summary>
        /// This stub only records the event and always returns true. Android returns false when
        /// nonRoot is false and this activity is not the root of its task.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot)
        {
            Device.Record("app moved to the background");
            return true;
        }

        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        /// <summary>
        /// This stub only finishes this activity and always returns true. Android finishes every
        /// activity above the one the intent targets and delivers the intent to that activity.
        /// </summary>
        public bool NavigateUpTo(Intent upIntent)
        {
            Finish();
            return true;
        }

        /// <summary>An intent for the parent activity the [Activity] attribute declares, or null (none declared).</summary>
        public Intent ParentActivityIntent
        {
            get
            {
                var attribute = (ActivityAttribute)System.Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute));
                var parent = attribute?.ParentActivityType
                    ?? (string.IsNullOrEmpty(attribute?.ParentActivity) ? null : ActivityManager.FindActivityType(attribute.ParentActivity));
                return parent == null ? null : new Intent(this, parent);
            }
        }

        public bool ShouldUpRecreateTask(Intent targetIntent) => false;

        public void RunOnUiThread(Action action) => Device.RunOnUiThread(action);

        public void RunOnUiThread(Java.Lang.IRunnable action) => Device.RunOnUiThread(action.Run);

        /// <summary>
        /// This stub grants every permission without showing any dialog, and posts the result to
        /// the device queue. Android asks the user, who may deny some of the requested permissions.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var granted = permissions.Select(p => Permission.Granted).ToArray();
            Device.Queue.Post(() => OnRequestPermissionsResult(requestCode, permissions, granted));
        }

        /// <summary>
        /// This stub always returns false. Android returns true after the user has denied the
        /// permission without choosing not to be asked again.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        /// <summary>
        /// This stub's body is empty, so no dialog is shown. Android creates or reuses the managed
        /// dialog for the id and shows it.
        /// </summary>
        public void ShowDialog(int id)
        {
        }

        public void StartPostponedEnterTransition()
        {
        }

        public void PostponeEnterTransition()
        {
        }

        // ----- called by the activity manager

        internal void PerformCreate(Bundle savedInstanceState)
        {
            ApplyManifestAttributes();
            OnCreate(savedInstanceState);
            State = LifecycleState.Created;
            AfterCreate(savedInstanceState);
        }

        internal virtual void AfterCreate(Bundle savedInstanceState)
        {
        }

        private void ApplyManifestAttributes()
        {
            var attr = (ActivityAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute));
            var app = (ApplicationAttribute)Attribute.GetCustomAttribute(Device.Application?.GetType() ?? typeof(object), typeof(ApplicationAttribute));
            foreach (var theme in new[] { app?.Theme, attr?.Theme })
            {
                if (theme != null && ResourceTable.TryParseReference(theme, out _, out var name, out var framework))
                {
                    var id = ResourceTable.GetId("style", name, framework);
                    if (id != 0)
                    {
                        SetTheme(id);
                    }
                }
            }
            if (attr != null)
            {
                Window.SetSoftInputMode(attr.WindowSoftInputMode);
                RequestedOrientation = attr.ScreenOrientation;
            }
        }

        internal void PerformStart(Bundle savedInstanceState, bool restart)
        {
            if (restart)
            {
                OnRestart();
            }
            OnStart();
            State = LifecycleState.Started;
            AfterStart();
            if (savedInstanceState != null)
            {
                OnRestoreInstanceState(savedInstanceState);
            }
        }

        internal virtual void AfterStart()
        {
        }

        internal void PerformPostCreate(Bundle savedInstanceState) => OnPostCreate(savedInstanceState);

        internal void DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        internal void PerformResume()
        {
            foreach (var r in PendingResults.ToList())
            {
                PendingResults.Remove(r);
                DeliverResult(r.RequestCode, r.ResultCode, r.Data);
            }
            OnResume();
            State = LifecycleState.Resumed;
            AfterResume();
            OnPostResume();
            Window.Attach();
            OnWindowFocusChanged(true);
        }

        internal virtual void AfterResume() => OnResumeFragments();

        internal void PerformPause()
        {
            BeforePause();
            OnPause();
            State = LifecycleState.Started;
            OnWindowFocusChanged(false);
        }

        internal virtual void BeforePause()
        {
        }

        internal Bundle PerformSaveInstanceState()
        {
            var state = new Bundle();
            OnSaveInstanceState(state);
            return state;
        }

        internal void PerformStop()
        {
            BeforeStop();
            OnStop();
            State = LifecycleState.Created;
        }

        internal virtual void BeforeStop()
        {
        }

        internal void PerformDestroy()
        {
            BeforeDestroy();
            OnDestroy();
            State = LifecycleState.Destroyed;
            Window.Detach();
        }

        internal virtual void BeforeDestroy()
        {
        }

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        internal void AttachContext(Context baseContext) => AttachBaseContextInternal(baseContext);

        public override string ToString() => GetType().Name;
    }

    public class ActionBar : Java.Lang.Object
    {
    }

}
