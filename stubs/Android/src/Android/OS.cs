// Stand-in for the Android host: Android.OS (bundles, the main looper and handlers, build info, storage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Hosting;
using Android.Runtime;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Base = 1,
        Kitkat = 19,
        KitkatWatch = 20,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        SV2 = 32,
        Tiramisu = 33,
        UpsideDownCake = 34,
        Cur = 10000,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always reports P (28) in this stub, whereas on Android it is the running device's
            /// API level; checks against later version codes are therefore always false here.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;

            public static string Release => "9";

            public static string Sdk => "28";

            public static string Codename => "REL";

            public static string Incremental => "1";
        }

        public static class VERSION_CODES
        {
            public const int M = 23;
            public const int N = 24;
            public const int O = 26;
            public const int P = 28;
        }

        public static string Brand => "Generic";

        public static string Manufacturer => "Generic";

        public static string Model => "Headless Tablet";

        public static string Device => "headless";

        public static string Product => "headless";

        public static string Hardware => "headless";

        public static string Board => "headless";

        public static string Display => "headless";

        public static string Fingerprint => "generic/headless/headless:9/1/1:user/release-keys";

        public static string Id => "HEADLESS";

        public static string Serial => "HEADLESS0001";

        public static string Host => "localhost";

        public static string User => "android";

        public static string Tags => "release-keys";

        public static string Type => "user";

        public static long Time => 0;

        public static string[] SupportedAbis => new[] { "x86_64" };

        /// <summary>
        /// Returns the fixed serial with no permission check, whereas Android requires
        /// READ_PHONE_STATE and refuses third-party apps from API 29 on.
        /// </summary>
        public static string GetSerial() => Serial;
    }

    /// <summary>A typed key/value map passed between screens and kept across recreation.</summary>
    public sealed class Bundle : Java.Lang.Object, IParcelable, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            if (other != null)
            {
                PutAll(other);
            }
        }

        public Bundle(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        /// <summary>
        /// Each read gives a new, writable bundle, whereas Android's Bundle.EMPTY is one shared
        /// instance that throws when written to.
        /// </summary>
        public static Bundle Empty => new Bundle();

        public int Size() => _values.Count;

        public bool IsEmpty => _values.Count == 0;

        public ICollection<string> KeySet() => _values.Keys.ToList();

        public bool ContainsKey(string key) => key != null && _values.ContainsKey(key);

        public void Remove(string key) => _values.Remove(key);

        public void Clear() => _values.Clear();

        public void PutAll(Bundle bundle)
        {
            foreach (var kv in bundle._values)
            {
                _values[kv.Key] = kv.Value;
            }
        }

        public Java.Lang.Object Get(string key) => Java.Lang.Object.FromManaged(GetValue(key));

        /// <summary>The stored .NET value itself.</summary>
        public object GetValue(string key) => key != null && _values.TryGetValue(key, out var v) ? v : null;

        /// <summary>
        /// A stored value of another type is converted here, so a long or the string "5" can be
        /// read as an int, whereas Android returns the default for a type mismatch.
        /// </summary>
        private T Read<T>(string key, T defaultValue)
        {
            var v = GetValue(key);
            if (v is T t)
            {
                return t;
            }
            if (v == null)
            {
                return defaultValue;
            }
            try
            {
                return (T)Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public void PutString(string key, string value) => _values[key] = value;
        public string GetString(string key) => GetValue(key) as string;
        public string GetString(string key, string defaultValue) => GetValue(key) as string ?? defaultValue;
        public void PutCharSequence(string key, Java.Lang.ICharSequence value) => _values[key] = value?.ToString();
        public Java.Lang.ICharSequence GetCharSequence(string key) => GetString(key) is string s ? new Java.Lang.String(s) : null;
        public void PutInt(string key, int value) => _values[key] = value;
        public int GetInt(string key) => Read(key, 0);
        public int GetInt(string key, int defaultValue) => Read(key, defaultValue);
        public void PutLong(string key, long value) => _values[key] = value;
        public long GetLong(string key) => Read(key, 0L);
        public long GetLong(string key, long defaultValue) => Read(key, defaultValue);
        public void PutShort(string key, short value) => _values[key] = value;
        public short GetShort(string key) => Read(key, (short)0);
        public short GetShort(string key, short defaultValue) => Read(key, defaultValue);
        public void PutByte(string key, sbyte value) => _values[key] = value;
        public sbyte GetByte(string key) => Read(key, (sbyte)0);
        public Java.Lang.Object GetByte(string key, sbyte defaultValue) => new Java.Lang.Integer(Read(key, defaultValue));
        public void PutChar(string key, char value) => _values[key] = value;
        public char GetChar(string key) => Read(key, '\0');
        public void PutBoolean(string key, bool value) => _values[key] = value;
        public bool GetBoolean(string key) => Read(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Read(key, defaultValue);
        public void PutDouble(string key, double value) => _values[key] = value;
        public double GetDouble(string key) => Read(key, 0d);
        public double GetDouble(string key, double defaultValue) => Read(key, defaultValue);
        public void PutFloat(string key, float value) => _values[key] = value;
        public float GetFloat(string key) => Read(key, 0f);
        public float GetFloat(string key, float defaultValue) => Read(key, defaultValue);
        public void PutIntArray(string key, int[] value) => _values[key] = value?.ToArray();
        public int[] GetIntArray(string key) => GetValue(key) as int[];
        public void PutLongArray(string key, long[] value) => _values[key] = value?.ToArray();
        public long[] GetLongArray(string key) => GetValue(key) as long[];
        public void PutBooleanArray(string key, bool[] value) => _values[key] = value?.ToArray();
        public bool[] GetBooleanArray(string key) => GetValue(key) as bool[];
        public void PutDoubleArray(string key, double[] value) => _values[key] = value?.ToArray();
        public double[] GetDoubleArray(string key) => GetValue(key) as double[];
        public void PutByteArray(string key, byte[] value) => _values[key] = value?.ToArray();
        public byte[] GetByteArray(string key) => GetValue(key) as byte[];
        public void PutStringArray(string key, string[] value) => _values[key] = value?.ToArray();
        public string[] GetStringArray(string key) => GetValue(key) as string[];
        public void PutStringArrayList(string key, IList<string> value) => _values[key] = value?.ToList();
        public IList<string> GetStringArrayList(string key) => GetValue(key) as IList<string>;
        public void PutIntegerArrayList(string key, IList<Java.Lang.Integer> value) => _values[key] = value?.ToList();
        public IList<Java.Lang.Integer> GetIntegerArrayList(string key) => GetValue(key) as IList<Java.Lang.Integer>;
        public void PutBundle(string key, Bundle value) => _values[key] = value;
        public Bundle GetBundle(string key) => GetValue(key) as Bundle;
        public void PutParcelable(string key, IParcelable value) => _values[key] = value;
        public Java.Lang.Object GetParcelable(string key) => GetValue(key) as Java.Lang.Object;
        public void PutParcelableArray(string key, IParcelable[] value) => _values[key] = value;
        public IParcelable[] GetParcelableArray(string key) => GetValue(key) as IParcelable[];
        public void PutParcelableArrayList(string key, IList<IParcelable> value) => _values[key] = value?.ToList();
        public IList<IParcelable> GetParcelableArrayList(string key) => GetValue(key) as IList<IParcelable>;
        public void PutSerializable(string key, Java.IO.ISerializable value) => _values[key] = value;
        public Java.IO.ISerializable GetSerializable(string key) => GetValue(key) as Java.IO.ISerializable;
        public void PutSparseParcelableArray(string key, Android.Util.SparseArray value) => _values[key] = value;
        public Android.Util.SparseArray GetSparseParcelableArray(string key) => GetValue(key) as Android.Util.SparseArray;

        /// <summary>Stores any .NET value; used by the stand-in itself (view state, extras copied from intents).</summary>
        public void PutValue(string key, object value) => _values[key] = value;

        public int DescribeContents() => 0;

        public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) => dest.WriteBundle(this);

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => "Bundle[{" + string.Join(", ", _values.Select(kv => kv.Key + "=" + FormatValue(kv.Value))) + "}]";

        private static string FormatValue(object v) => v is Array a ? "[" + string.Join(", ", a.Cast<object>()) + "]" : v?.ToString() ?? "null";
    }

    [Flags]
    public enum ParcelableWriteFlags
    {
        None = 0,
        ReturnValue = 1,
    }

    public interface IParcelable : IJavaObject
    {
        int DescribeContents();
        void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
    }

    public interface IParcelableCreator : IJavaObject
    {
        Java.Lang.Object CreateFromParcel(Parcel source);
        Java.Lang.Object[] NewArray(int size);
    }

    /// <summary>A FIFO of written values, read back in the same order.</summary>
    public sealed class Parcel : Java.Lang.Object
    {
        private readonly List<object> _values = new List<object>();
        private int _position;

        public static Parcel Obtain() => new Parcel();

        public void Recycle()
        {
            _values.Clear();
            _position = 0;
        }

        /// <summary>
        /// Positions and sizes here count stored values rather than bytes as on Android, so offsets
        /// taken from real parcels do not carry over.
        /// </summary>
        public int DataPosition() => _position;

        public void SetDataPosition(int position) => _position = position;

        public int DataSize() => _values.Count;

        /// <summary>
        /// Every read consumes one entry whatever its type, and a mismatch yields 0 or null,
        /// whereas Android reinterprets the raw bytes.
        /// </summary>
        private object Next() => _position < _values.Count ? _values[_position++] : null;

        public void WriteInt(int value) => _values.Add(value);
        public int ReadInt() => Next() is int i ? i : 0;
        public void WriteLong(long value) => _values.Add(value);
        public long ReadLong() => Next() is long l ? l : 0;
        public void WriteFloat(float value) => _values.Add(value);
        public float ReadFloat() => Next() is float f ? f : 0;
        public void WriteDouble(double value) => _values.Add(value);
        public double ReadDouble() => Next() is double d ? d : 0;
        public void WriteString(string value) => _values.Add(value);
        public string ReadString() => Next() as string;
        public void WriteByte(sbyte value) => _values.Add(value);
        public sbyte ReadByte() => Next() is sbyte b ? b : (sbyte)0;
        public void WriteBundle(Bundle value) => _values.Add(value == null ? null : new Bundle(value));
        public Bundle ReadBundle() => Next() as Bundle;
        public Bundle ReadBundle(Java.Lang.ClassLoader loader) => ReadBundle();
        public void WriteIntArray(int[] value) => _values.Add(value?.ToArray());
        public int[] ReadIntArray() => Next() as int[];
        public void ReadIntArray(int[] value)
        {
            var read = Next() as int[];
            read?.CopyTo(value, 0);
        }
        public int[] CreateIntArray() => Next() as int[];
        public void WriteStringArray(string[] value) => _values.Add(value?.ToArray());
        public string[] CreateStringArray() => Next() as string[];
        public void WriteBooleanArray(bool[] value) => _values.Add(value?.ToArray());
        public bool[] CreateBooleanArray() => Next() as bool[];
        /// <summary>
        /// Stores the object itself and ignores the flags, without calling its WriteToParcel as
        /// Android does.
        /// </summary>
        public void WriteParcelable(IParcelable value, ParcelableWriteFlags flags) => _values.Add(value);
        public Java.Lang.Object ReadParcelable(Java.Lang.ClassLoader loader) => Next() as Java.Lang.Object;
        public void WriteValue(Java.Lang.Object value) => _values.Add(value);
        public Java.Lang.Object ReadValue(Java.Lang.ClassLoader loader) => Next() as Java.Lang.Object;
    }

    public interface IBinder : IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    /// <summary>The UI thread's looper (its queue is <see cref="Device.Queue"/>); other threads have none.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        private static readonly Looper _main = new Looper();

        private Looper()
        {
        }

        public static Looper MainLooper => _main;

        public static Looper MyLooper() => Device.Queue.IsCurrentThread ? _main : null;

        /// <summary>
        /// Prepare, Loop and Quit do nothing here, so a background thread never gets a looper,
        /// whereas on Android Prepare gives the thread one and Loop blocks while it runs messages.
        /// </summary>
        public static void Prepare()
        {
        }

        public static void Loop()
        {
        }

        /// <summary>
        /// A new thread object on every call, whereas on Android this is the looper's own thread.
        /// </summary>
        public Java.Lang.Thread Thread => new Java.Lang.Thread();

        public bool IsCurrentThread => Device.Queue.IsCurrentThread;

        public void Quit()
        {
        }
    }

    /// <summary>Posts work to the main queue (all handlers here run on the UI thread).</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        /// <summary>
        /// The looper is ignored, so work always goes to the main queue even for a looper from
        /// another thread.
        /// </summary>
        public Handler(Looper looper)
        {
        }



        public Handler(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public Looper Looper => Looper.MainLooper;

        public bool Post(Action action)
        {
            Device.Queue.Post(action);
            return true;
        }

        public bool Post(Java.Lang.IRunnable runnable)
        {
            Device.Queue.Post(runnable.Run, 0, runnable);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Device.Queue.Post(action, delayMillis);
            return true;
        }

        public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis)
        {
            Device.Queue.Post(runnable.Run, delayMillis, runnable);
            return true;
        }

        public bool PostAtFrontOfQueue(Action action)
        {
            Device.Queue.PostAtFront(action);
            return true;
        }

        public void RemoveCallbacks(Action action) => Device.Queue.Remove(action);

        public void RemoveCallbacks(Java.Lang.IRunnable runnable) => Device.Queue.Remove(runnable);

        /// <summary>
        /// Android treats a null token as removing every callback and message of this handler; here
        /// the handler itself is passed to the queue as the token instead.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) => Device.Queue.Remove(token == null ? (object)this : token);









    }

    /// <summary>Where the app's external and public folders live: under the device's data folder.</summary>
    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public const string MediaMountedReadOnly = "mounted_ro";
        public const string MediaRemoved = "removed";

        public static string DirectoryDownloads => "Download";
        public static string DirectoryPictures => "Pictures";
        public static string DirectoryDcim => "DCIM";
        public static string DirectoryDocuments => "Documents";
        public static string DirectoryMusic => "Music";
        public static string DirectoryMovies => "Movies";

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Device.ExternalSubFolder());

        public static Java.IO.File DataDirectory => new Java.IO.File(Device.Folder());

        public static Java.IO.File RootDirectory => new Java.IO.File(Device.DataFolder);

        public static Java.IO.File DownloadCacheDirectory => new Java.IO.File(Device.Folder("download-cache"));

        public static string ExternalStorageState => MediaMounted;

        public static bool IsExternalStorageEmulated => true;

        public static bool IsExternalStorageRemovable => false;

        public static string GetExternalStorageState(Java.IO.File path) => MediaMounted;

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(Device.ExternalSubFolder(type ?? string.Empty));
    }

    public static class SystemClock
    {
        /// <summary>
        /// Both clocks read the same queue time, whereas on Android elapsed realtime also counts
        /// deep sleep and uptime does not.
        /// </summary>
        public static long ElapsedRealtime() => Device.Queue.Now;

        public static long UptimeMillis() => Device.Queue.Now;

        public static void Sleep(long ms) => System.Threading.Thread.Sleep((int)ms);
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;

        public static int MyUid() => 10001;

        /// <summary>
        /// Only records the call and never ends a process, whereas Android kills the process with
        /// that pid.
        /// </summary>
        public static void KillProcess(int pid) => Device.Record("process killed");
    }

    public sealed class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }

        public void Cancel() => IsCanceled = true;
    }

    public abstract class Vibrator : Java.Lang.Object
    {
        public abstract bool HasVibrator { get; }

        public abstract void Vibrate(long milliseconds);

        public abstract void Cancel();
    }

    public sealed class PowerManager : Java.Lang.Object
    {
        public bool IsInteractive => true;

        public bool IsScreenOn => true;

        public bool IsIgnoringBatteryOptimizations(string packageName) => true;
    }

    public sealed class StatFs : Java.Lang.Object
    {
        private readonly System.IO.DriveInfo _drive;

        public StatFs(string path)
        {
            _drive = new System.IO.DriveInfo(System.IO.Path.GetPathRoot(System.IO.Path.GetFullPath(path)));
        }

        public long AvailableBytes => _drive.AvailableFreeSpace;

        public long TotalBytes => _drive.TotalSize;

        public long FreeBytes => _drive.TotalFreeSpace;

        /// <summary>
        /// Block size is fixed at 4096 here, whereas Android reports the file system's own; the
        /// byte figures come from the whole drive holding the path.
        /// </summary>
        public long BlockSizeLong => 4096;

        public long AvailableBlocksLong => AvailableBytes / 4096;

        public long BlockCountLong => TotalBytes / 4096;
    }
}

namespace Java.Lang
{
    public class ClassLoader : Object
    {
    }
}
