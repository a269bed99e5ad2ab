using System;
using System.Drawing;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Provider;
using Fenrovo.CompactFramework.Printing;

namespace Fenrovo.CompactFramework.Runtime {

    /// <summary>
    /// The device the application runs on.
    /// </summary>
    public static class Device {

        private static readonly Lazy<IDevice> _current = new Lazy<IDevice>(() => new AndroidDevice());

        public static IDevice Current {
            get { return _current.Value; }
        }

        public static bool IsInLandscape(this IDevice device) {
            return (device.Orientation & Orientation.Landscape) == Orientation.Landscape;
        }

        public static bool IsInPortrait(this IDevice device) {
            return (device.Orientation & Orientation.Portrait) == Orientation.Portrait;
        }
    }

    /// <summary>
    /// IDevice on Android: what the system reports about the device, its screen and storage.
    /// </summary>
    public class AndroidDevice : IDevice {

        /// <summary>
        /// The smallest width, in dp, from which a screen counts as large (a 7" tablet).
        /// </summary>
        private const int LargeScreenMinWidthDp = 600;

        private static Context Context {
            get { return Application.Context; }
        }

        public TargetPlatform Platform {
            get { return TargetPlatform.Android; }
        }

        public TargetIdiom Idiom {
            get { return HasLargeScreen ? TargetIdiom.Tablet : TargetIdiom.Phone; }
        }

        public Version SystemVersion {
            get {
                Version version;
                return Version.TryParse(Build.VERSION.Release, out version) ? version : new Version((int)Build.VERSION.SdkInt, 0);
            }
        }

        /// <summary>
        /// The Android id of the device, stable for the device and the signing key.
        /// </summary>
        public string Id {
            get { return Settings.Secure.GetString(Context.ContentResolver, Settings.Secure.AndroidId); }
        }

        public string Model {
            get { return Build.Model; }
        }

        public string SerialNumber {
            get { return Build.Serial; }
        }

        public Orientation Orientation {
            get {
                var orientation = Context.Resources.Configuration.Orientation;
                if (orientation == Android.Content.Res.Orientation.Landscape)
                    return Orientation.Landscape;
                if (orientation == Android.Content.Res.Orientation.Portrait)
                    return Orientation.Portrait;
                return Orientation.None;
            }
        }

        /// <summary>
        /// In pixels.
        /// </summary>
        public Size ScreenSize {
            get {
                var metrics = Context.Resources.DisplayMetrics;
                return new Size(metrics.WidthPixels, metrics.HeightPixels);
            }
        }

        public bool HasLargeScreen {
            get { return Context.Resources.Configuration.SmallestScreenWidthDp >= LargeScreenMinWidthDp; }
        }

        public bool HasExternalStorage {
            get { return Android.OS.Environment.ExternalStorageState == Android.OS.Environment.MediaMounted; }
        }

        public string ExternalStoragePath {
            get { return HasExternalStorage ? Android.OS.Environment.ExternalStorageDirectory.AbsolutePath : null; }
        }

        /// <summary>
        /// Only dedicated scanning terminals have one; a phone or tablet has not.
        /// </summary>
        public bool HasRFIDBarcodeScanner {
            get { return false; }
        }

        public IPrinter GetPrinter(PrinterType type) {
            switch (type) {
                case PrinterType.Bluetooth:
                    return new BluetoothPrinter();
                case PrinterType.File:
                    return new FilePrinter();
                default:
                    throw new NotSupportedException("Printer type " + type + " is not supported.");
            }
        }

        /// <summary>
        /// Runs a garbage collection; force waits for the finalizers too.
        /// </summary>
        public void ReclaimMemory(bool force = true) {
            GC.Collect();
            if (force) {
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        /// <summary>
        /// True when the device shows the back/home/recent buttons on screen instead of having
        /// keys for them.
        /// </summary>
        public static bool HasMainSoftButtons() {
            return !Android.Views.ViewConfiguration.Get(Context).HasPermanentMenuKey
                && !Android.Views.KeyCharacterMap.DeviceHasKey(Android.Views.Keycode.Back);
        }
    }
}
