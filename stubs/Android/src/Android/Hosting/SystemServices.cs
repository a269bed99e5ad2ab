// Stand-in for the Android host: Context.GetSystemService — the services this headless device has.
using System;
using Android.Content;

namespace Android.Hosting
{
    internal static class SystemServices
    {
        public static Java.Lang.Object Get(Context context, string name)
        {
            switch (name)
            {
                case Context.LayoutInflaterService:
                    return Android.Views.LayoutInflater.From(context);
                case Context.InputMethodService:
                    return new Android.Views.InputMethods.InputMethodManager();
                case Context.WindowService:
                    return Android.Views.WindowManagerImpl.Instance;
                case Context.ConnectivityService:
                    return new Android.Net.ConnectivityManager();
                case Context.WifiService:
                    return new Android.Net.Wifi.WifiManager();
                case Context.BluetoothService:
                    return new Android.Bluetooth.BluetoothManager();
                case Context.PowerService:
                    return new Android.OS.PowerManager();
                case Context.ClipboardService:
                    return ClipboardManager.Instance;
                case Context.LocationService:
                    return new Android.Locations.LocationManager();
                case Context.NotificationService:
                    return new Android.App.NotificationManager();
                default:
                    // no such hardware or service on this device (phone, vibrator, location, camera …)
                    return null;
            }
        }

        /// <summary>
        /// Only these three classes resolve here, and any other type gives null, including
        /// PowerManager or NotificationManager, which the name overload does return; Android's
        /// getSystemService(Class) resolves every system-service class.
        /// </summary>
        public static Java.Lang.Object Get(Context context, Type type)
        {
            if (type == typeof(Android.Views.InputMethods.InputMethodManager))
            {
                return Get(context, Context.InputMethodService);
            }
            if (type == typeof(Android.Net.ConnectivityManager))
            {
                return Get(context, Context.ConnectivityService);
            }
            if (type == typeof(Android.Views.LayoutInflater))
            {
                return Get(context, Context.LayoutInflaterService);
            }
            return null;
        }
    }
}

namespace Android.Content
{
    /// <summary>The clipboard: one text clip, kept in memory.</summary>
    public class ClipboardManager : Java.Lang.Object
    {
        internal static readonly ClipboardManager Instance = new ClipboardManager();

        public ClipData PrimaryClip { get; set; }

        public bool HasPrimaryClip => PrimaryClip != null;

        public string Text { get; set; }

        public bool HasText => Text != null;
    }
}

namespace Android.App
{
    /// <summary>Notifications: recorded on the device (the host prints them with the toasts' events).</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public void Notify(int id, Notification notification) => Android.Hosting.Device.Record("notification: " + notification?.Text);

        /// <summary>
        /// Cancel and CancelAll do nothing in this stub, while Android removes the posted
        /// notifications; Notify likewise ignores the id.
        /// </summary>
        public void Cancel(int id)
        {
        }

        public void CancelAll()
        {
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }

        public string Name { get; }
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
    }
}
