// Stand-in for the Android host: Android.Content.PM (the package manager of a device with only this app).
using System;
using System.Collections.Generic;
using System.IO;
using Android.Hosting;
using Android.Runtime;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        User = 2,
        Behind = 3,
        Sensor = 4,
        Nosensor = 5,
        SensorLandscape = 6,
        SensorPortrait = 7,
        ReverseLandscape = 8,
        ReversePortrait = 9,
        FullSensor = 10,
        UserLandscape = 11,
        UserPortrait = 12,
        FullUser = 13,
        Locked = 14,
    }

    [Flags]
    public enum ConfigChanges
    {
        Mcc = 1,
        Mnc = 2,
        Locale = 4,
        Touchscreen = 8,
        Keyboard = 16,
        KeyboardHidden = 32,
        Navigation = 64,
        Orientation = 128,
        ScreenLayout = 256,
        UiMode = 512,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
        Density = 4096,
        LayoutDirection = 8192,
        FontScale = 1073741824,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        None = 0,
        Activities = 1,
        Receivers = 2,
        Services = 4,
        Providers = 8,
        Instrumentation = 16,
        Intentfilters = 32,
        Signatures = 64,
        MetaData = 128,
        GIDs = 256,
        Permissions = 4096,
    }

    public enum PackageInstallMode
    {
        FullInstall = 1,
        InheritExisting = 2,
    }

    public enum PackageInstallStatus
    {
        PendingUserAction = -1,
        Success = 0,
        Failure = 1,
        FailureBlocked = 2,
        FailureAborted = 3,
        FailureInvalid = 4,
        FailureConflict = 5,
        FailureStorage = 6,
        FailureIncompatible = 7,
    }

    public class PackageItemInfo : Java.Lang.Object
    {
        public string Name { get; set; }

        public string PackageName { get; set; } = Device.PackageName;

        public int LabelRes { get; set; }

        public int Icon { get; set; }

        public Android.OS.Bundle MetaData { get; set; } = new Android.OS.Bundle();
    }

    public class ApplicationInfo : PackageItemInfo
    {
        /// <summary>The app's label: the [Application] Label, else the app_name string.</summary>
        public string LoadLabel(PackageManager pm)
        {
            var attr = Device.Application == null ? null : (Android.App.ApplicationAttribute)System.Attribute.GetCustomAttribute(Device.Application.GetType(), typeof(Android.App.ApplicationAttribute));
            if (attr?.Label != null)
            {
                return Android.Views.Res.Text(attr.Label);
            }
            var id = ResourceTable.GetId("string", "app_name");
            return id != 0 ? Android.Content.Res.Resources.System.GetString(id) : Device.PackageName;
        }

        public Java.Lang.ICharSequence LoadLabelFormatted(PackageManager pm) => new Java.Lang.String(LoadLabel(pm));

        public string DataDir => Device.AppFolder;

        public string SourceDir => Path.Combine(Device.AppFolder, "base.apk");

        public string NativeLibraryDir => Path.Combine(Device.AppFolder, "lib");

        /// <summary>
        /// Fixed here for every app, unlike Android, where these values come from the installed
        /// package.
        /// </summary>
        public int TargetSdkVersion => 28;

        public int MinSdkVersion => 21;

        public ApplicationInfoFlags Flags => ApplicationInfoFlags.None;
    }

    [Flags]
    public enum ApplicationInfoFlags
    {
        None = 0,
        System = 1,
        Debuggable = 2,
    }

    public class ActivityInfo : PackageItemInfo
    {
        public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;

        public LaunchMode LaunchMode { get; set; }

        public int Theme { get; set; }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }

        /// <summary>
        /// Built from VersionCode alone, so no major version is ever in the high 32 bits as it can
        /// be on Android.
        /// </summary>
        public long LongVersionCode => VersionCode;

        public long FirstInstallTime { get; set; }

        public long LastUpdateTime { get; set; }

        public ApplicationInfo ApplicationInfo { get; set; } = new ApplicationInfo();
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }
    }

    /// <summary>A package manager that knows one installed package: the app.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException()
            {
            }

            public NameNotFoundException(string name)
                : base(name)
            {
            }
        }

        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureCameraAny = "android.hardware.camera.any";
        public const string FeatureLocation = "android.hardware.location";
        public const string FeatureLocationGps = "android.hardware.location.gps";
        public const string FeatureBluetooth = "android.hardware.bluetooth";
        public const string FeatureTelephony = "android.hardware.telephony";

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Device.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            // Flags are ignored, and FirstInstallTime and LastUpdateTime stay 0, unlike Android,
            // which fills them.
            return new PackageInfo
            {
                PackageName = Device.PackageName,
                VersionName = Device.VersionName,
                VersionCode = Device.VersionCode,
            };
        }

        public PackageInfo GetPackageInfo(string packageName, int flags) => GetPackageInfo(packageName, (PackageInfoFlags)flags);

        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Device.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            return new ApplicationInfo { PackageName = packageName };
        }

        /// <summary>
        /// Always null, even for the app's own package, unlike Android, which returns its launcher
        /// intent if it has one.
        /// </summary>
        public Intent GetLaunchIntentForPackage(string packageName) => null;

        /// <summary>A camera is there when the person running the host named the picture it takes (--camera); no other feature is.</summary>
        public bool HasSystemFeature(string name) => (name == FeatureCamera || name == FeatureCameraAny) && Android.Hosting.Device.Inputs.ContainsKey("camera");

        public bool CanRequestPackageInstalls() => false;

        public PackageInstaller PackageInstaller => PackageInstaller.Instance;

        /// <summary>
        /// Never finds anything, not even the app's own activities, which Android would match.
        /// </summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) => new List<ResolveInfo>();

        public ResolveInfo ResolveActivity(Intent intent, PackageInfoFlags flags) => null;

        public string GetInstallerPackageName(string packageName) => null;

        /// <summary>
        /// Every permission reads as granted, unlike Android, which checks what was actually
        /// granted.
        /// </summary>
        public Permission CheckPermission(string permName, string pkgName) => Permission.Granted;
    }

    /// <summary>Installing packages: this device installs none (the session fails when committed).</summary>
    public class PackageInstaller : Java.Lang.Object
    {
        internal static readonly PackageInstaller Instance = new PackageInstaller();

        public const string ExtraStatus = "android.content.pm.extra.STATUS";
        public const string ExtraStatusMessage = "android.content.pm.extra.STATUS_MESSAGE";
        public const string ExtraPackageName = "android.content.pm.extra.PACKAGE_NAME";
        public const string ExtraSessionId = "android.content.pm.extra.SESSION_ID";

        private int _nextSession;

        /// <summary>
        /// The parameters are ignored, and ids simply count up from 1.
        /// </summary>
        public int CreateSession(SessionParams @params) => ++_nextSession;

        public Session OpenSession(int sessionId) => new Session(sessionId);

        public class SessionParams : Java.Lang.Object
        {
            public SessionParams(PackageInstallMode mode)
            {
                Mode = mode;
            }

            public PackageInstallMode Mode { get; }

            public void SetAppPackageName(string appPackageName)
            {
            }

            public void SetSize(long sizeBytes)
            {
            }
        }

        public class Session : Java.Lang.Object
        {
            private readonly int _id;

            internal Session(int id)
            {
                _id = id;
            }

            public Stream OpenWrite(string name, long offsetBytes, long lengthBytes)
            {
                var path = Path.Combine(Device.Folder("install-sessions", _id.ToString()), name);
                // Offset and length are ignored, and each call creates a new file, replacing any
                // file of that name.
                return File.Create(path);
            }

            public void Fsync(Stream @out) => @out.Flush();

            public void Commit(Android.Content.IntentSender statusReceiver)
            {
                Device.Record($"package install session {_id} committed: this device installs no packages");
                // Always reports Failure, unlike Android, which installs the package or asks the
                // user first.
                statusReceiver?.Send(PackageInstallStatus.Failure, "installing packages is not supported on this device");
            }

            public void Abandon()
            {
            }

            public void Close()
            {
            }
        }
    }
}

namespace Android.Content
{
    public class IntentSender : Java.Lang.Object
    {
        private readonly Intent _intent;

        internal IntentSender(Intent intent)
        {
            _intent = intent;
        }

        internal void Send(Android.Content.PM.PackageInstallStatus status, string message)
        {
            // Without an intent nothing is sent, so the caller hears no status at all.
            if (_intent == null)
            {
                return;
            }
            var result = new Intent(_intent);
            result.PutExtra(Android.Content.PM.PackageInstaller.ExtraStatus, (int)status);
            result.PutExtra(Android.Content.PM.PackageInstaller.ExtraStatusMessage, message);
            result.PutExtra(Android.Content.PM.PackageInstaller.ExtraPackageName, Device.PackageName);
            Device.Application?.SendBroadcast(result);
        }
    }
}

namespace Android.App
{
    public sealed class PendingIntent : Java.Lang.Object
    {
        private readonly Android.Content.Intent _intent;

        private PendingIntent(Android.Content.Intent intent)
        {
            _intent = intent;
        }

        public Android.Content.IntentSender IntentSender => new Android.Content.IntentSender(_intent);

        /// <summary>
        /// requestCode and flags are ignored, and every call gives a new object, unlike Android,
        /// which can return or update a matching existing one.
        /// </summary>
        public static PendingIntent GetBroadcast(Android.Content.Context context, int requestCode, Android.Content.Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);

        public static PendingIntent GetActivity(Android.Content.Context context, int requestCode, Android.Content.Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);

        public static PendingIntent GetService(Android.Content.Context context, int requestCode, Android.Content.Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);

        /// <summary>
        /// Does nothing, unlike Android, where a cancelled pending intent can no longer be sent.
        /// </summary>
        public void Cancel()
        {
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824,
        NoCreate = 536870912,
        CancelCurrent = 268435456,
        UpdateCurrent = 134217728,
        Immutable = 67108864,
        Mutable = 33554432,
    }
}
