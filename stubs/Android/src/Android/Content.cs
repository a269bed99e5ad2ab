// Stand-in for the Android host: Android.Content (contexts, intents, preferences, receivers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Hosting;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        WorldReadable = 1,
        WorldWriteable = 2,
        Append = 32768,
        MultiProcess = 4,
    }

    [Flags]
    public enum Bind
    {
        None = 0,
        AutoCreate = 1,
    }

    /// <summary>
    /// The app's view of the device. Every context here shares the device's one set of folders,
    /// resources and services; activities and the application are contexts too.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";
        public const string WindowService = "window";
        public const string ConnectivityService = "connectivity";
        public const string WifiService = "wifi";
        public const string LocationService = "location";
        public const string BluetoothService = "bluetooth";
        public const string TelephonyService = "phone";
        public const string VibratorService = "vibrator";
        public const string PowerService = "power";
        public const string NotificationService = "notification";
        public const string AlarmService = "alarm";
        public const string ActivityService = "activity";
        public const string ClipboardService = "clipboard";
        public const string AudioService = "audio";
        public const string DownloadService = "download";
        public const string StorageService = "storage";
        public const string KeyguardService = "keyguard";
        public const string SearchService = "search";
        public const string CameraService = "camera";
        public const string PrintService = "print";
        public const string UsbService = "usb";
        public const string AccessibilityService = "accessibility";

        protected Context()
        {
        }

        protected Context(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        /// <summary>
        /// Every context shares the one Resources.System, which here holds the app's own resources;
        /// in Android that property holds the framework's resources only.
        /// </summary>
        public virtual Resources Resources => Resources.System;

        public virtual Resources.Theme Theme => Resources.AppTheme;

        public virtual Context ApplicationContext => (Context)Device.Application ?? this;

        public virtual ApplicationInfo ApplicationInfo => new ApplicationInfo();

        public virtual string PackageName => Device.PackageName;

        public virtual string PackageResourcePath => Path.Combine(Device.AppFolder, "base.apk");

        public virtual PackageManager PackageManager => PackageManager.Instance;

        public virtual ContentResolver ContentResolver => ContentResolver.Instance;

        public virtual AssetManager Assets => AssetManager.Instance;

        public virtual Looper MainLooper => Looper.MainLooper;

        public virtual Java.IO.File FilesDir => new Java.IO.File(Device.Folder("files"));

        public virtual Java.IO.File CacheDir => new Java.IO.File(Device.Folder("cache"));

        public virtual Java.IO.File NoBackupFilesDir => new Java.IO.File(Device.Folder("no_backup"));

        public virtual Java.IO.File DataDir => new Java.IO.File(Device.Folder());

        public virtual Java.IO.File ExternalCacheDir => new Java.IO.File(Device.ExternalSubFolder("Android", "data", PackageName, "cache"));

        public virtual Java.IO.File ObbDir => new Java.IO.File(Device.ExternalSubFolder("Android", "obb", PackageName));

        public virtual Java.IO.File GetExternalFilesDir(string type)
            => new Java.IO.File(string.IsNullOrEmpty(type)
                ? Device.ExternalSubFolder("Android", "data", PackageName, "files")
                : Device.ExternalSubFolder("Android", "data", PackageName, "files", type));

        public virtual Java.IO.File[] GetExternalFilesDirs(string type) => new[] { GetExternalFilesDir(type) };

        public virtual Java.IO.File[] GetExternalCacheDirs() => new[] { ExternalCacheDir };

        public virtual Java.IO.File GetDir(string name, FileCreationMode mode) => new Java.IO.File(Device.Folder("app_" + name));

        public virtual Java.IO.File GetDatabasePath(string name)
            => new Java.IO.File(Path.IsPathRooted(name) ? name : Path.Combine(Device.Folder("databases"), name));

        public virtual Java.IO.File GetFileStreamPath(string name) => new Java.IO.File(Path.Combine(Device.Folder("files"), name));

        public virtual string[] DatabaseList() => Directory.GetFiles(Device.Folder("databases")).Select(Path.GetFileName).ToArray();

        public virtual bool DeleteDatabase(string name)
        {
            var file = GetDatabasePath(name);
            return file.Delete();
        }

        public virtual string[] FileList() => Directory.GetFiles(Device.Folder("files")).Select(Path.GetFileName).ToArray();

        public virtual bool DeleteFile(string name) => GetFileStreamPath(name).Delete();

        /// <summary>
        /// A missing file throws .NET's System.IO.FileNotFoundException here rather than
        /// Java.IO.FileNotFoundException.
        /// </summary>
        public virtual Stream OpenFileInput(string name) => File.OpenRead(GetFileStreamPath(name).Path);

        public virtual Stream OpenFileOutput(string name, FileCreationMode mode)
            => new FileStream(GetFileStreamPath(name).Path, mode.HasFlag(FileCreationMode.Append) ? FileMode.Append : FileMode.Create);

        /// <summary>
        /// The mode is ignored.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public virtual Java.Lang.Object GetSystemService(string name) => SystemServices.Get(this, name);

        public virtual Java.Lang.Object GetSystemService(Java.Lang.Class serviceClass) => SystemServices.Get(this, serviceClass.Type);

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public Java.Lang.ICharSequence GetText(int resId) => Resources.GetText(resId);

        public string GetTextFormatted(int resId) => Resources.GetString(resId);

        public Android.Graphics.Color GetColor(int resId) => Resources.GetColor(resId, Theme);

        public ColorStateList GetColorStateList(int resId) => Resources.GetColorStateList(resId, Theme);

        public Android.Graphics.Drawables.Drawable GetDrawable(int resId) => Resources.GetDrawable(resId, Theme);

        public TypedArray ObtainStyledAttributes(int[] attrs) => Theme.ObtainStyledAttributes(attrs);

        public TypedArray ObtainStyledAttributes(int resid, int[] attrs) => Theme.ObtainStyledAttributes(resid, attrs);

        public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs) => Theme.ObtainStyledAttributes(set, attrs, 0, 0);

        public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
            => Theme.ObtainStyledAttributes(set, attrs, defStyleAttr, defStyleRes);

        /// <summary>
        /// Applies the style to the one theme all contexts share, where Android changes only this
        /// context's theme.
        /// </summary>
        public virtual void SetTheme(int resid) => Resources.AppTheme.ApplyStyle(resid, true);

        public virtual void StartActivity(Intent intent) => ActivityManager.StartActivity(this, intent, -1, null);

        public virtual void StartActivity(Intent intent, Bundle options) => ActivityManager.StartActivity(this, intent, -1, options);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual void StartActivities(Intent[] intents)
        {
            foreach (var intent in intents)
            {
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Only records the intent and returns its component; no service is created or started.
        /// </summary>
        public virtual ComponentName StartService(Intent service)
        {
            Device.Record("service started: " + service);
            return service.Component;
        }

        public virtual ComponentName StartForegroundService(Intent service) => StartService(service);

        /// <summary>
        /// Always true, where Android returns whether a matching service was running.
        /// </summary>
        public virtual bool StopService(Intent service)
        {
            Device.Record("service stopped: " + service);
            return true;
        }

        /// <summary>
        /// Never binds: always false, and the connection is never called back.
        /// </summary>
        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) => false;

        /// <summary>
        /// Does nothing, where Android throws when the connection is not bound.
        /// </summary>
        public virtual void UnbindService(IServiceConnection conn)
        {
        }

        /// <summary>
        /// Reaches only receivers added through RegisterReceiver, not ones declared in the
        /// manifest; each match gets its own copy of the intent, posted to Device.Queue.
        /// </summary>
        public virtual void SendBroadcast(Intent intent) => BroadcastReceiver.Broadcast(this, intent);

        /// <summary>
        /// The permission is ignored.
        /// </summary>
        public virtual void SendBroadcast(Intent intent, string receiverPermission) => BroadcastReceiver.Broadcast(this, intent);

        /// <summary>
        /// Returns null even for a sticky broadcast, where Android returns the current sticky
        /// intent that matches the filter.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            BroadcastReceiver.Register(receiver, filter, this);
            return null;
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, ActivityFlags flags) => RegisterReceiver(receiver, filter);

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => BroadcastReceiver.Unregister(receiver);

        /// <summary>
        /// Every permission is reported as granted.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;

        public virtual Permission CheckCallingOrSelfPermission(string permission) => Permission.Granted;

        /// <summary>
        /// Changes the locale of the shared Resources, so every context sees the change, and
        /// returns a wrapper over this; Android leaves this context alone and returns a new one
        /// with its own resources.
        /// </summary>
        public virtual Context CreateConfigurationContext(Configuration overrideConfiguration)
        {
            if (overrideConfiguration?.Locale != null)
            {
                Resources.Configuration.Locale = overrideConfiguration.Locale;
            }
            return new ContextWrapper(this);
        }

        /// <summary>
        /// Returns this context for any package name.
        /// </summary>
        public virtual Context CreatePackageContext(string packageName, PackageContextFlags flags) => this;

        public virtual void GrantUriPermission(string toPackage, Android.Net.Uri uri, ActivityFlags modeFlags)
        {
        }

        public virtual void RevokeUriPermission(Android.Net.Uri uri, ActivityFlags modeFlags)
        {
        }
    }

    [Flags]
    public enum PackageContextFlags
    {
        None = 0,
        IncludeCode = 1,
        IgnoreSecurity = 2,
    }

    public interface IServiceConnection : IJavaObject
    {
        void OnServiceConnected(ComponentName name, IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    /// <summary>A context that hands everything to the one it wraps.</summary>
    public class ContextWrapper : Context
    {
        private Context _base;

        public ContextWrapper(Context @base)
        {
            _base = @base;
        }

        protected ContextWrapper()
        {
        }

        protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public Context BaseContext => _base;

        protected virtual void AttachBaseContext(Context @base)
        {
            _base = @base;
        }

        internal void AttachBaseContextInternal(Context @base) => AttachBaseContext(@base);

        /// <summary>
        /// Only Resources is taken from the base context; every other member keeps the device-wide
        /// value from Context, where Android forwards all calls to the base.
        /// </summary>
        public override Resources Resources => _base != null && !ReferenceEquals(_base, this) ? _base.Resources : base.Resources;
    }

    /// <summary>The context behind the application and every activity.</summary>
    public sealed class DeviceContext : Context
    {
        public static readonly DeviceContext Instance = new DeviceContext();

        private DeviceContext()
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        None = 0,
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
        FromBackground = 4,
        DebugLogResolution = 8,
        ExcludeStoppedPackages = 16,
        IncludeStoppedPackages = 32,
        GrantPersistableUriPermission = 64,
        GrantPrefixUriPermission = 128,
        ReceiverRegisteredOnly = 1073741824,
        ReceiverReplacePending = 536870912,
        ReceiverForeground = 268435456,
        NoHistory = 1073741824,
        SingleTop = 536870912,
        NewTask = 268435456,
        MultipleTask = 134217728,
        ClearTop = 67108864,
        ForwardResult = 33554432,
        PreviousIsTop = 16777216,
        ExcludeFromRecents = 8388608,
        BroughtToFront = 4194304,
        ResetTaskIfNeeded = 2097152,
        LaunchedFromHistory = 1048576,
        ClearWhenTaskReset = 524288,
        NewDocument = 524288,
        NoUserAction = 262144,
        ReorderToFront = 131072,
        NoAnimation = 65536,
        ClearTask = 32768,
        TaskOnHome = 16384,
        RetainInRecents = 8192,
        LaunchAdjacent = 4096,
    }

    /// <summary>An intent: which screen (component or action), with its data and extras.</summary>
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionEdit = "android.intent.action.EDIT";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionInstallPackage = "android.intent.action.INSTALL_PACKAGE";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
        public const string ActionDelete = "android.intent.action.DELETE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraCc = "android.intent.extra.CC";
        public const string ExtraBcc = "android.intent.extra.BCC";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
        public const string ExtraLocalOnly = "android.intent.extra.LOCAL_ONLY";
        public const string ExtraNotUnknownSource = "android.intent.extra.NOT_UNKNOWN_SOURCE";
        public const string ExtraReturnResult = "android.intent.extra.RETURN_RESULT";
        public const string ExtraPackageName = "android.intent.extra.PACKAGE_NAME";

        private Bundle _extras;
        private readonly List<string> _categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        public Intent(Context packageContext, Java.Lang.Class cls)
            : this(packageContext, cls.Type)
        {
        }

        public Intent(string action, Android.Net.Uri uri, Context packageContext, Type type)
            : this(packageContext, type)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Intent other)
        {
            if (other != null)
            {
                Action = other.Action;
                Data = other.Data;
                Type = other.Type;
                Component = other.Component;
                Flags = other.Flags;
                Package = other.Package;
                _categories.AddRange(other._categories);
                if (other._extras != null)
                {
                    _extras = new Bundle(other._extras);
                }
            }
        }

        public Intent(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string DataString => Data?.ToString();

        public string Type { get; set; }

        public string Scheme => Data?.Scheme;

        public ComponentName Component { get; set; }

        public ActivityFlags Flags { get; set; }

        public string Package { get; set; }

        public ClipData ClipData { get; set; }

        public ICollection<string> Categories => _categories;

        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        private Bundle ExtrasForWrite => _extras ?? (_extras = new Bundle());

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public void RemoveFlags(ActivityFlags flags) => Flags &= ~flags;

        public Intent Selector { get; private set; }

        public void SetSelector(Intent selector) => Selector = selector;

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetComponent(ComponentName component)
        {
            Component = component;
            return this;
        }

        public Intent SetClass(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
            return this;
        }

        public Intent SetClassName(Context packageContext, string className)
        {
            Component = new ComponentName(packageContext.PackageName, className);
            return this;
        }

        public Intent SetClassName(string packageName, string className)
        {
            Component = new ComponentName(packageName, className);
            return this;
        }

        public Intent AddCategory(string category)
        {
            _categories.Add(category);
            return this;
        }

        public bool HasCategory(string category) => _categories.Contains(category);

        public bool HasExtra(string name) => _extras != null && _extras.ContainsKey(name);

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, double value) => Put(name, value);
        public Intent PutExtra(string name, float value) => Put(name, value);
        public Intent PutExtra(string name, short value) => Put(name, value);
        public Intent PutExtra(string name, sbyte value) => Put(name, value);
        public Intent PutExtra(string name, char value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value?.ToArray());
        public Intent PutExtra(string name, int[] value) => Put(name, value?.ToArray());
        public Intent PutExtra(string name, long[] value) => Put(name, value?.ToArray());
        public Intent PutExtra(string name, bool[] value) => Put(name, value?.ToArray());
        public Intent PutExtra(string name, double[] value) => Put(name, value?.ToArray());
        public Intent PutExtra(string name, byte[] value) => Put(name, value?.ToArray());
        public Intent PutExtra(string name, Bundle value) => Put(name, value == null ? null : new Bundle(value));
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable[] value) => Put(name, value);
        public Intent PutExtra(string name, Java.IO.ISerializable value) => Put(name, value);
        public Intent PutExtra(string name, Java.Lang.ICharSequence value) => Put(name, value?.ToString());
        public Intent PutStringArrayListExtra(string name, IList<string> value) => Put(name, value?.ToList());
        public Intent PutIntegerArrayListExtra(string name, IList<Java.Lang.Integer> value) => Put(name, value?.ToList());
        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) => Put(name, value?.ToList());

        public Intent PutExtras(Bundle extras)
        {
            if (extras != null)
            {
                ExtrasForWrite.PutAll(extras);
            }
            return this;
        }

        public Intent PutExtras(Intent src)
        {
            if (src?._extras != null)
            {
                ExtrasForWrite.PutAll(src._extras);
            }
            return this;
        }

        public Intent ReplaceExtras(Bundle extras)
        {
            _extras = extras == null ? null : new Bundle(extras);
            return this;
        }

        public void RemoveExtra(string name) => _extras?.Remove(name);

        private Intent Put(string name, object value)
        {
            ExtrasForWrite.PutValue(name, value);
            return this;
        }

        public string GetStringExtra(string name) => _extras?.GetString(name);
        public Java.Lang.ICharSequence GetCharSequenceExtra(string name) => _extras?.GetCharSequence(name);
        public int GetIntExtra(string name, int defaultValue) => _extras == null ? defaultValue : _extras.GetInt(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => _extras == null ? defaultValue : _extras.GetLong(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => _extras == null ? defaultValue : _extras.GetBoolean(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => _extras == null ? defaultValue : _extras.GetDouble(name, defaultValue);
        public float GetFloatExtra(string name, float defaultValue) => _extras == null ? defaultValue : _extras.GetFloat(name, defaultValue);
        public short GetShortExtra(string name, short defaultValue) => _extras == null ? defaultValue : _extras.GetShort(name, defaultValue);
        public sbyte GetByteExtra(string name, sbyte defaultValue) => _extras?.GetValue(name) is sbyte b ? b : defaultValue;
        public char GetCharExtra(string name, char defaultValue) => _extras?.GetValue(name) is char c ? c : defaultValue;
        public string[] GetStringArrayExtra(string name) => _extras?.GetStringArray(name);
        public int[] GetIntArrayExtra(string name) => _extras?.GetIntArray(name);
        public long[] GetLongArrayExtra(string name) => _extras?.GetLongArray(name);
        public bool[] GetBooleanArrayExtra(string name) => _extras?.GetBooleanArray(name);
        public double[] GetDoubleArrayExtra(string name) => _extras?.GetDoubleArray(name);
        public byte[] GetByteArrayExtra(string name) => _extras?.GetByteArray(name);
        public IList<string> GetStringArrayListExtra(string name) => _extras?.GetStringArrayList(name);
        public IList<Java.Lang.Integer> GetIntegerArrayListExtra(string name) => _extras?.GetIntegerArrayList(name);
        public Bundle GetBundleExtra(string name) => _extras?.GetBundle(name);
        public Java.Lang.Object GetParcelableExtra(string name) => _extras?.GetParcelable(name);
        public IParcelable[] GetParcelableArrayExtra(string name) => _extras?.GetParcelableArray(name);
        public IList<IParcelable> GetParcelableArrayListExtra(string name) => _extras?.GetParcelableArrayList(name);
        public Java.IO.ISerializable GetSerializableExtra(string name) => _extras?.GetSerializable(name);

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        public static Intent CreateChooser(Intent target, Java.Lang.ICharSequence title) => CreateChooser(target, title?.ToString());

        /// <summary>
        /// Returns the intent's own component without asking the package manager, so it is null for
        /// an implicit intent, where Android resolves the best matching activity.
        /// </summary>
        public ComponentName ResolveActivity(PackageManager pm) => Component;

        public int DescribeContents() => 0;

        public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) => dest.WriteValue(this);

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null)
            {
                parts.Add("act=" + Action);
            }
            if (Data != null)
            {
                parts.Add("dat=" + Data);
            }
            if (Type != null)
            {
                parts.Add("typ=" + Type);
            }
            if (Component != null)
            {
                parts.Add("cmp=" + Component.ClassName);
            }
            if (_extras != null && !_extras.IsEmpty)
            {
                parts.Add("extras=" + _extras);
            }
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    public sealed class ClipData : Java.Lang.Object
    {
        public ClipData(string label, Android.Net.Uri uri)
        {
            Label = label;
            Uri = uri;
        }

        public string Label { get; }

        public Android.Net.Uri Uri { get; }

        public int ItemCount => 1;

        /// <summary>
        /// The text is stored as a parsed Uri, where Android keeps it as the item's text.
        /// </summary>
        public static ClipData NewPlainText(string label, string text) => new ClipData(label, Android.Net.Uri.Parse(text ?? string.Empty));

        public static ClipData NewRawUri(string label, Android.Net.Uri uri) => new ClipData(label, uri);
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
        }

        public ComponentName(Context context, Type type)
            : this(context?.PackageName ?? Device.PackageName, type.FullName)
        {
            ManagedType = type;
        }

        public ComponentName(Context context, Java.Lang.Class cls)
            : this(context, cls.Type)
        {
        }

        public string PackageName { get; }

        public string ClassName { get; }

        /// <summary>The .NET class of the component, when known.</summary>
        public Type ManagedType { get; }

        /// <summary>
        /// Gives the full class name; Android drops the package prefix when the class name starts
        /// with it.
        /// </summary>
        public string ShortClassName => ClassName;

        public string FlattenToString() => PackageName + "/" + ClassName;

        public override string ToString() => "ComponentInfo{" + FlattenToString() + "}";

        public override bool Equals(object obj) => obj is ComponentName c && c.PackageName == PackageName && c.ClassName == ClassName;

        public override int GetHashCode() => FlattenToString().GetHashCode();
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> _actions = new List<string>();
        private readonly List<string> _categories = new List<string>();

        public IntentFilter()
        {
        }

        public IntentFilter(string action)
        {
            _actions.Add(action);
        }

        /// <summary>
        /// The data type is dropped.
        /// </summary>
        public IntentFilter(string action, string dataType)
            : this(action)
        {
        }

        public int Priority { get; set; }

        public int CountActions() => _actions.Count;

        public string GetAction(int index) => _actions[index];

        public bool HasAction(string action) => _actions.Contains(action);

        public void AddAction(string action) => _actions.Add(action);

        public void AddCategory(string category) => _categories.Add(category);

        public void AddDataScheme(string scheme)
        {
        }

        public void AddDataType(string type)
        {
        }

        /// <summary>
        /// Looks only at the action; categories, schemes and types play no part, unlike Android's
        /// filter matching.
        /// </summary>
        public bool Matches(Intent intent) => intent?.Action != null && _actions.Contains(intent.Action);
    }

    /// <summary>Receives broadcasts sent inside the app (the only sender on this device).</summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        private static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> _registered
            = new List<(BroadcastReceiver, IntentFilter, Context)>();

        protected BroadcastReceiver()
        {
        }

        protected BroadcastReceiver(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public abstract void OnReceive(Context context, Intent intent);

        public int ResultCode { get; set; }

        public string ResultData { get; set; }

        /// <summary>
        /// Always false, and AbortBroadcast below does nothing.
        /// </summary>
        public bool IsOrderedBroadcast => false;

        public void AbortBroadcast()
        {
        }

        internal static void Register(BroadcastReceiver receiver, IntentFilter filter, Context context)
        {
            lock (_registered)
            {
                _registered.Add((receiver, filter, context));
            }
        }

        internal static void Unregister(BroadcastReceiver receiver)
        {
            lock (_registered)
            {
                if (_registered.RemoveAll(r => ReferenceEquals(r.Receiver, receiver)) == 0)
                {
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
                }
            }
        }

        internal static void Broadcast(Context sender, Intent intent)
        {
            List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> targets;
            lock (_registered)
            {
                targets = _registered.Where(r => r.Filter == null || r.Filter.Matches(intent)).ToList();
            }
            foreach (var target in targets)
            {
                var t = target;
                Device.Queue.Post(() => t.Receiver.OnReceive(t.Context ?? sender, new Intent(intent)));
            }
        }
    }

    public sealed class ContentValues : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void Put(string key, string value) => _values[key] = value;

        public void Put(string key, int value) => _values[key] = value;

        public void Put(string key, long value) => _values[key] = value;

        public void Put(string key, bool value) => _values[key] = value;

        public Java.Lang.Object Get(string key) => Java.Lang.Object.FromManaged(_values.TryGetValue(key, out var v) ? v : null);
    }

    /// <summary>Opens content: file:// and content:// uris that point into the device's folders.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        /// <summary>
        /// Only uris that map to a local path open; anything else throws FileNotFoundException,
        /// where Android asks the uri's content provider.
        /// </summary>
        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            var path = uri?.ToLocalPath();
            return path != null && File.Exists(path) ? File.OpenRead(path) : throw new Java.IO.FileNotFoundException(uri?.ToString());
        }

        public Stream OpenOutputStream(Android.Net.Uri uri)
        {
            var path = uri?.ToLocalPath() ?? throw new Java.IO.FileNotFoundException(uri?.ToString());
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return File.Create(path);
        }

        public string GetType(Android.Net.Uri uri) => Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(uri?.ToLocalPath() ?? string.Empty).TrimStart('.'));

        /// <summary>
        /// Queries give null, and Insert and Delete below give null and 0, without reaching any
        /// content provider.
        /// </summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;

        public void NotifyChange(Android.Net.Uri uri, Android.Database.ContentObserver observer)
        {
        }

        public void TakePersistableUriPermission(Android.Net.Uri uri, ActivityFlags modeFlags)
        {
        }

        public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values) => null;

        public int Delete(Android.Net.Uri url, string where, string[] selectionArgs) => 0;
    }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnCancelListener : IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnShowListener : IJavaObject
    {
        void OnShow(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnKeyListener : IJavaObject
    {
        bool OnKey(IDialogInterface dialog, Keycode keyCode, KeyEvent e);
    }

    public interface IDialogInterfaceOnMultiChoiceClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which, bool isChecked);
    }

    public static class DialogInterface
    {
        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;
        public const int ButtonNeutral = -3;
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public DialogClickEventArgs(DialogButtonType which)
            : this((int)which)
        {
        }

        public int Which { get; }
    }

    public class DialogMultiChoiceClickEventArgs : EventArgs
    {
        public DialogMultiChoiceClickEventArgs(int which, bool isChecked)
        {
            Which = which;
            IsChecked = isChecked;
        }

        public int Which { get; }

        public bool IsChecked { get; }
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3,
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException()
        {
        }

        public ActivityNotFoundException(string message)
            : base(message)
        {
        }
    }

    public interface ISharedPreferences : IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
        void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
        void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        ISharedPreferencesEditor Remove(string key);
    }

    public interface ISharedPreferencesOnSharedPreferenceChangeListener : IJavaObject
    {
        void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
    }
}
