// Stand-in for the Android host: Android.Locations. No GPS on this device, unless the person running
// the host names a position (device input "gps" = "latitude,longitude"): then a "gps" provider reports it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Hosting;
using Android.OS;
using Android.Runtime;

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public bool HasAccuracy => Accuracy > 0;

        public float Accuracy { get; set; }

        public bool HasAltitude { get; set; }

        public double Altitude { get; set; }

        public bool HasSpeed { get; set; }

        public float Speed { get; set; }

        public bool HasBearing { get; set; }

        public float Bearing { get; set; }

        /// <summary>Milliseconds since 1970 (UTC).</summary>
        public long Time { get; set; }

        public long ElapsedRealtimeNanos { get; set; }

        public float DistanceTo(Location dest)
        {
            var results = new float[1];
            DistanceBetween(Latitude, Longitude, dest.Latitude, dest.Longitude, results);
            return results[0];
        }

        /// <summary>Great-circle distance in metres.</summary>
        public static void DistanceBetween(double startLatitude, double startLongitude, double endLatitude, double endLongitude, float[] results)
        {
            // This stub treats the earth as a sphere of radius R (haversine) and fills only
            // results[0]. Android works on the WGS84 ellipsoid and also writes the bearings when
            // results is longer. Here one degree of latitude comes to about 111,195 m.
            const double R = 6371008.8;
            double ToRad(double d) => d * Math.PI / 180;
            var dLat = ToRad(endLatitude - startLatitude);
            var dLon = ToRad(endLongitude - startLongitude);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(ToRad(startLatitude)) * Math.Cos(ToRad(endLatitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            results[0] = (float)(R * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
        }
    }

    public class Criteria : Java.Lang.Object
    {
        public int Accuracy { get; set; }

        public bool AltitudeRequired { get; set; }

        public bool BearingRequired { get; set; }

        public bool SpeedRequired { get; set; }

        public bool CostAllowed { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        public const string PassiveProvider = "passive";
        public const string ProvidersChangedAction = "android.location.PROVIDERS_CHANGED";

        private static readonly List<(string Provider, ILocationListener Listener)> _listeners = new List<(string, ILocationListener)>();

        /// <summary>The position the person running the host named, if any.</summary>
        internal static Location Fix()
        {
            if (!Device.Inputs.TryGetValue("gps", out var value))
            {
                return null;
            }
            var parts = value.Split(',');
            if (parts.Length < 2
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
            {
                return null;
            }
            return new Location(GpsProvider)
            {
                Latitude = lat,
                Longitude = lon,
                Accuracy = 5,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            };
        }

        public IList<string> AllProviders => GetProviders(false);

        /// <summary>The passive provider always; "gps" when a position was named.</summary>
        public IList<string> GetProviders(bool enabledOnly)
        {
            // enabledOnly is ignored, so both kinds of list are the same.
            var list = new List<string> { PassiveProvider };
            if (Fix() != null)
            {
                list.Insert(0, GpsProvider);
            }
            return list;
        }

        public IList<string> GetProviders(Criteria criteria, bool enabledOnly) => GetProviders(enabledOnly);

        public string GetBestProvider(Criteria criteria, bool enabledOnly) => GetProviders(enabledOnly).FirstOrDefault();

        public bool IsProviderEnabled(string provider) => provider == PassiveProvider || (provider == GpsProvider && Fix() != null);

        public Location GetLastKnownLocation(string provider) => provider == GpsProvider ? Fix() : null;

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener) => RequestLocationUpdates(provider, minTime, minDistance, listener, Looper.MainLooper);

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener, Looper looper)
        {
            lock (_listeners)
            {
                _listeners.Add((provider, listener));
            }
            if (provider == GpsProvider)
            {
                // Android keeps delivering updates until RemoveUpdates, but this stub posts a
                // single callback. It runs after minTime clamped to 100–1000 ms, and only for
                // "gps" with a named position. Other providers never call the listener back.
                Device.Queue.Post(() =>
                {
                    var fix = Fix();
                    bool stillListening;
                    lock (_listeners)
                    {
                        stillListening = _listeners.Any(l => l.Listener == listener);
                    }
                    if (fix != null && stillListening)
                    {
                        listener.OnLocationChanged(fix);
                    }
                }, Math.Max(100, Math.Min(minTime, 1000)));
            }
        }

        public void RequestSingleUpdate(string provider, ILocationListener listener, Looper looper) => RequestLocationUpdates(provider, 0, 0, listener, looper);

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (_listeners)
            {
                _listeners.RemoveAll(l => l.Listener == listener);
            }
        }
    }
}

namespace Android.Views
{
    public static class KeyCharacterMap
    {
        /// <summary>The tablet has no hardware keys (back and menu are on the screen).</summary>
        public static bool DeviceHasKey(Keycode keyCode) => false;

        public static bool DeviceHasKeys(Keycode[] keyCodes) => false;
    }
}
