// Stand-in for the Android host: Android.Bluetooth. No radio, unless the person running the host
// names a file (device input "bluetooth"): then one paired printer stands there, and what the app
// sends it is appended to that file.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Hosting;
using Android.Runtime;

namespace Android.Bluetooth
{
    public enum State
    {
        Off = 10,
        TurningOn = 11,
        On = 12,
        TurningOff = 13,
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
    }

    public enum Bond
    {
        None = 10,
        Bonding = 11,
        Bonded = 12,
    }

    public enum BluetoothDeviceType
    {
        Unknown = 0,
        Classic = 1,
        Le = 2,
        Dual = 3,
    }

    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";
        public const string ActionDiscoveryStarted = "android.bluetooth.adapter.action.DISCOVERY_STARTED";
        public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";
        public const string ExtraState = "android.bluetooth.adapter.extra.STATE";
        public const string ExtraPreviousState = "android.bluetooth.adapter.extra.PREVIOUS_STATE";

        public const string FilePrinterAddress = "00:11:22:33:44:55";
        public const string FilePrinterName = "File printer";

        private BluetoothAdapter()
        {
        }

        /// <summary>The adapter; null (no Bluetooth) unless the "bluetooth" device input names a file.</summary>
        public static BluetoothAdapter DefaultAdapter => Device.Inputs.ContainsKey("bluetooth") ? new BluetoothAdapter() : null;

        /// <summary>
        /// Always true, even after Disable, unlike Android, where this follows the adapter's actual
        /// on or off state.
        /// </summary>
        public bool IsEnabled => true;

        public State State => State.On;

        public string Name => "Headless";

        public string Address => "02:00:00:00:00:00";

        public bool IsDiscovering => false;

        /// <summary>
        /// Always holds exactly one device, the file printer, unlike Android, which returns the
        /// devices actually paired with the phone.
        /// </summary>
        public ICollection<BluetoothDevice> BondedDevices => new List<BluetoothDevice> { new BluetoothDevice(FilePrinterAddress, FilePrinterName) };

        public BluetoothDevice GetRemoteDevice(string address)
        {
            if (!CheckBluetoothAddress(address))
            {
                throw new Java.Lang.IllegalArgumentException(address + " is not a valid Bluetooth address");
            }
            return new BluetoothDevice(address, string.Equals(address, FilePrinterAddress, StringComparison.OrdinalIgnoreCase) ? FilePrinterName : null);
        }

        public static bool CheckBluetoothAddress(string address)
            => address != null && address.Length == 17 && System.Text.RegularExpressions.Regex.IsMatch(address, "^([0-9A-F]{2}:){5}[0-9A-F]{2}$");

        /// <summary>
        /// Enable changes nothing, Disable always gives false and StartDiscovery always gives
        /// false, so no state or discovery broadcast ever follows, unlike Android, where these
        /// start asynchronous changes.
        /// </summary>
        public bool Enable() => true;

        public bool Disable() => false;

        public bool StartDiscovery() => false;

        public bool CancelDiscovery() => true;
    }

    public sealed class BluetoothDevice : Java.Lang.Object
    {
        public const string ActionFound = "android.bluetooth.device.action.FOUND";
        public const string ActionBondStateChanged = "android.bluetooth.device.action.BOND_STATE_CHANGED";
        public const string ActionAclConnected = "android.bluetooth.device.action.ACL_CONNECTED";
        public const string ActionAclDisconnected = "android.bluetooth.device.action.ACL_DISCONNECTED";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";
        public const string ExtraBondState = "android.bluetooth.device.extra.BOND_STATE";
        public const string ExtraPreviousBondState = "android.bluetooth.device.extra.PREVIOUS_BOND_STATE";

        internal BluetoothDevice(string address, string name)
        {
            Address = address;
            Name = name;
        }

        public string Address { get; }

        public string Name { get; }

        internal bool IsFilePrinter => string.Equals(Address, BluetoothAdapter.FilePrinterAddress, StringComparison.OrdinalIgnoreCase);

        public Bond BondState => IsFilePrinter ? Bond.Bonded : Bond.None;

        public BluetoothDeviceType Type => BluetoothDeviceType.Classic;

        public BluetoothClass BluetoothClass => new BluetoothClass();

        /// <summary>
        /// The UUID is ignored, and Connect decides only by the device's address, unlike Android,
        /// where the UUID selects the service to look up.
        /// </summary>
        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);

        public BluetoothSocket CreateInsecureRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);

        public bool CreateBond() => IsFilePrinter;

        public override string ToString() => Address;
    }

    public sealed class BluetoothClass : Java.Lang.Object
    {
        /// <summary>
        /// Fixed for every device, unlike Android, where the class comes from the remote device.
        /// </summary>
        public int DeviceClass => 0x0680;

        public int MajorDeviceClass => 0x0600;
    }

    /// <summary>A serial link; to the file printer it appends to the named file, to anything else it cannot connect.</summary>
    public sealed class BluetoothSocket : Java.Lang.Object
    {
        private readonly BluetoothDevice _device;
        private Stream _output;

        internal BluetoothSocket(BluetoothDevice device)
        {
            _device = device;
        }

        public BluetoothDevice RemoteDevice => _device;

        public bool IsConnected => _output != null;

        public void Connect()
        {
            if (!_device.IsFilePrinter || !Device.Inputs.TryGetValue("bluetooth", out var path))
            {
                throw new Java.IO.IOException("read failed, socket might closed or timeout, read ret: -1");
            }
            _output = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            Device.Record($"bluetooth: connected to {_device.Name} ({path})");
        }

        public Stream OutputStream => _output ?? throw new Java.IO.IOException("socket not connected");

        /// <summary>
        /// Each read gives a new, empty stream that ends at once, unlike a connected Android
        /// socket, which blocks until data arrives.
        /// </summary>
        public Stream InputStream => new MemoryStream(new byte[0]);

        public void Close()
        {
            _output?.Dispose();
            _output = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
    }

    public sealed class BluetoothManager : Java.Lang.Object
    {
        public BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;
    }
}

namespace Android.Media
{
    /// <summary>
    /// EXIF tags of an image file. Images here come from files and carry no tags this stand-in
    /// reads: every tag reads as absent, and tags set are kept for this instance only.
    /// </summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagDatetime = "DateTime";
        public const string TagDatetimeOriginal = "DateTimeOriginal";
        public const string TagDatetimeDigitized = "DateTimeDigitized";
        public const string TagExposureTime = "ExposureTime";
        public const string TagExposureMode = "ExposureMode";
        public const string TagExposureProgram = "ExposureProgram";
        public const string TagExposureIndex = "ExposureIndex";
        public const string TagExposureBiasValue = "ExposureBiasValue";
        public const string TagFlash = "Flash";
        public const string TagFocalLength = "FocalLength";
        public const string TagFNumber = "FNumber";
        public const string TagGpsAltitude = "GPSAltitude";
        public const string TagGpsAltitudeRef = "GPSAltitudeRef";
        public const string TagGpsDatestamp = "GPSDateStamp";
        public const string TagGpsLatitude = "GPSLatitude";
        public const string TagGpsLatitudeRef = "GPSLatitudeRef";
        public const string TagGpsLongitude = "GPSLongitude";
        public const string TagGpsLongitudeRef = "GPSLongitudeRef";
        public const string TagGpsProcessingMethod = "GPSProcessingMethod";
        public const string TagGpsTimestamp = "GPSTimeStamp";
        public const string TagGpsDifferential = "GPSDifferential";
        public const string TagGpsMeasureMode = "GPSMeasureMode";
        public const string TagGpsSatellites = "GPSSatellites";
        public const string TagGpsSpeed = "GPSSpeed";
        public const string TagGpsStatus = "GPSStatus";
        public const string TagGpsTrack = "GPSTrack";
        public const string TagImageLength = "ImageLength";
        public const string TagImageWidth = "ImageWidth";
        public const string TagImageDescription = "ImageDescription";
        public const string TagIsoSpeedRatings = "ISOSpeedRatings";
        public const string TagMake = "Make";
        public const string TagModel = "Model";
        public const string TagOrientation = "Orientation";
        public const string TagWhiteBalance = "WhiteBalance";
        public const string TagSharpness = "Sharpness";
        public const string TagShutterSpeedValue = "ShutterSpeedValue";
        public const string TagSubsecTime = "SubSecTime";
        public const string TagSoftware = "Software";
        public const string TagUserComment = "UserComment";
        public const string TagXResolution = "XResolution";
        public const string TagYResolution = "YResolution";

        public const int OrientationNormal = 1;
        public const int OrientationRotate90 = 6;
        public const int OrientationRotate180 = 3;
        public const int OrientationRotate270 = 8;
        public const int OrientationUndefined = 0;

        private readonly Dictionary<string, string> _tags = new Dictionary<string, string>();

        public ExifInterface(string filename)
        {
            if (!File.Exists(filename))
            {
                throw new Java.IO.FileNotFoundException(filename);
            }
            FileName = filename;
        }

        /// <summary>
        /// The stream is ignored and no tags are read, unlike Android, which parses EXIF from it.
        /// </summary>
        public ExifInterface(Stream inputStream)
        {
        }

        public string FileName { get; }

        public string GetAttribute(string tag) => _tags.TryGetValue(tag, out var v) ? v : null;

        public int GetAttributeInt(string tag, int defaultValue) => int.TryParse(GetAttribute(tag), out var n) ? n : defaultValue;

        public double GetAttributeDouble(string tag, double defaultValue) => double.TryParse(GetAttribute(tag), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : defaultValue;

        public void SetAttribute(string tag, string value) => _tags[tag] = value;

        /// <summary>
        /// Writes nothing to the file, unlike Android, so set tags are lost with this instance.
        /// </summary>
        public void SaveAttributes()
        {
        }

        public bool GetLatLong(float[] output) => false;
    }

    public static class MediaScannerConnection
    {
        /// <summary>
        /// Does nothing and never calls the callback, unlike Android, which scans the files and
        /// reports back.
        /// </summary>
        public static void ScanFile(Android.Content.Context context, string[] paths, string[] mimeTypes, Java.Lang.Object callback)
        {
        }
    }

    public sealed class ThumbnailUtils
    {
        public static Android.Graphics.Bitmap ExtractThumbnail(Android.Graphics.Bitmap source, int width, int height)
            => Android.Graphics.Bitmap.CreateScaledBitmap(source, width, height, true);
    }
}
