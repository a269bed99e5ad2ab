/*
 * Gets device positions from Android's location manager, either once or as a continuous stream.
 * GetPositionAsync registers a temporary listener on every switched-on provider except the passive
 * one, keeps the most accurate fix seen, and ends on the first fix within DesiredAccuracy. If the
 * time runs out it returns that best fix, or else the newest last known location.
 * StartListeningAsync and StopListening share the single _listener field, guarded by _lockObject,
 * and forward every fix to PositionChanged. Both paths convert Android locations through
 * ToPosition, so missing readings come out as NaN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Fenrovo.CompactFramework.Runtime;

namespace Fenrovo.CompactFramework.Geolocation
{
    /// <summary>
    /// Positions from Android's location manager: the GPS and the network providers that are
    /// switched on. A single request takes the first fix that reaches the desired accuracy, or
    /// the best one received when the time is up.
    /// </summary>
    public class GeolocationService : IGeolocationService
    {
        /// <summary>
        /// Guards _listener, and inside GetPositionAsync the best fix, which the main-looper
        /// callbacks write while the awaiting code reads it.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Non-null exactly while continuous updates run; IsListening reports this.
        /// </summary>
        private LocationListener _listener;

        public GeolocationService()
        {
            // In metres, compared with each fix's Accuracy; a fix at 100 m or better ends a single
            // request.
            DesiredAccuracy = 100d;
        }

        private static LocationManager Manager
        {
            get { return Application.Context.GetSystemService(Context.LocationService) as LocationManager; }
        }

        public bool IsAvailable
        {
            get
            {
                var manager = Manager;
                // Counts providers whether switched on or not, so this can be true while IsEnabled
                // is false. The passive provider is left out because it only relays fixes that
                // other providers obtain.
                return manager != null && manager.GetProviders(false).Any(p => p != LocationManager.PassiveProvider);
            }
        }

        public bool IsEnabled
        {
            get
            {
                var manager = Manager;
                return manager != null && GetEnabledProviders(manager).Any();
            }
        }

        public bool IsListening
        {
            get { return _listener != null; }
        }

        public double DesiredAccuracy { get; set; }

        public event EventHandler<GpsPositionChangedEventArgs> PositionChanged;

        private static IList<string> GetEnabledProviders(LocationManager manager)
        {
            // Only switched-on providers, passive excluded; an empty list means no request can
            // succeed.
            return manager.GetProviders(true).Where(p => p != LocationManager.PassiveProvider).ToList();
        }

        /// <summary>
        /// Fails with GeolocationException when location is not allowed, no provider is on, or no
        /// fix came in time.
        /// </summary>
        public async Task<GpsPosition> GetPositionAsync(int timeoutMilliseconds = Timeout.Infinite, bool includeHeading = false)
        {
            if (!await PermissionsService.Current.TryAquirePermissionAsync(Permission.Location))
            {
                throw new GeolocationException(GeolocationError.Unauthorized, "Location is not allowed.");
            }

            var manager = Manager;
            // A missing location manager is treated like a device with every provider switched
            // off.
            var providers = manager == null ? new List<string>() : GetEnabledProviders(manager);
            if (providers.Count == 0)
            {
                throw new GeolocationException(GeolocationError.PositionUnavailable, "No location provider is switched on.");
            }

            // RunContinuationsAsynchronously keeps the awaiting code from running inside the
            // listener callback while that callback holds the lock.
            var completion = new TaskCompletionSource<GpsPosition>(TaskCreationOptions.RunContinuationsAsynchronously);
            GpsPosition best = null;
            var listener = new LocationListener(position =>
            {
                lock (_lockObject)
                {
                    // Replaces the best fix when there is none yet, when the kept one has unknown
                    // accuracy, or when the new one is at least as accurate. Example: with best at
                    // 50 m, a new 30 m fix replaces it; a new fix without accuracy never replaces
                    // one with a known accuracy.
                    if (best == null || double.IsNaN(best.Accuracy) || (!double.IsNaN(position.Accuracy) && position.Accuracy <= best.Accuracy))
                    {
                        best = position;
                    }

                    // TrySetResult because more fixes can arrive before the updates are removed,
                    // and only the first qualifying one counts. With DesiredAccuracy 100, a 120 m
                    // fix only updates best, while an 80 m fix completes the request.
                    if (!double.IsNaN(position.Accuracy) && position.Accuracy <= DesiredAccuracy)
                    {
                        completion.TrySetResult(position);
                    }
                }
            });

            var looper = Looper.MainLooper;
            foreach (var provider in providers)
            {
                // Zero time and zero distance ask for every update; the main looper delivers the
                // callbacks on the UI thread.
                manager.RequestLocationUpdates(provider, 0, 0, listener, looper);
            }

            try
            {
                // Timeout.Infinite is -1, for which Task.Delay never completes, so in that case
                // only a qualifying fix ends the wait.
                var finished = await Task.WhenAny(completion.Task, Task.Delay(timeoutMilliseconds));
                if (finished == completion.Task)
                {
                    // The task has already completed, so Result returns without blocking.
                    return completion.Task.Result;
                }
            }
            finally
            {
                // Runs on success, timeout or exception, so the listener never stays registered
                // past this call.
                manager.RemoveUpdates(listener);
            }

            lock (_lockObject)
            {
                // A live fix that missed DesiredAccuracy is still preferred to any cached
                // location.
                if (best != null)
                {
                    return best;
                }
            }

            // No fix in time: the last known position of a provider is the best there is.
            var lastKnown = providers
                .Select(manager.GetLastKnownLocation)
                .Where(location => location != null)
                .OrderByDescending(location => location.Time)
                .FirstOrDefault();
            if (lastKnown != null)
            {
                // Converted like a live fix, so its TimeStamp shows how old it is.
                return ToPosition(lastKnown);
            }

            // Reached only when no live fix arrived and no provider has a cached location.
            throw new GeolocationException(GeolocationError.PositionUnavailable, "No position was received in time.");
        }

        public async Task StartListeningAsync(int minTime, double minDistance, bool includeHeading = false)
        {
            // The permission check comes first, as in GetPositionAsync, so a denied request throws
            // before any listener exists.
            if (!await PermissionsService.Current.TryAquirePermissionAsync(Permission.Location))
            {
                throw new GeolocationException(GeolocationError.Unauthorized, "Location is not allowed.");
            }

            var manager = Manager;
            if (manager == null)
            {
                throw new GeolocationException(GeolocationError.PositionUnavailable, "The device has no location service.");
            }

            lock (_lockObject)
            {
                // A second call while already listening returns without change and keeps the first
                // call's minTime and minDistance.
                if (_listener != null)
                {
                    return;
                }

                // The handler reads PositionChanged at each fix, so subscribers added later still
                // receive positions.
                _listener = new LocationListener(position => PositionChanged?.Invoke(this, new GpsPositionChangedEventArgs(position)));
            }

            // Providers are taken once, here. With none switched on, the loop does nothing and no
            // error is raised.
            foreach (var provider in GetEnabledProviders(manager))
            {
                manager.RequestLocationUpdates(provider, minTime, (float)minDistance, _listener, Looper.MainLooper);
            }
        }

        public void StopListening()
        {
            LocationListener listener;
            lock (_lockObject)
            {
                // Taking the listener out under the lock lets a concurrent StartListeningAsync
                // begin afresh, and it turns a second StopListening into a no-op.
                listener = _listener;
                _listener = null;
            }

            if (listener != null)
            {
                // If Manager is null, only the field is cleared.
                Manager?.RemoveUpdates(listener);
            }
        }

        internal static GpsPosition ToPosition(Location location)
        {
            // Readings that Android marks as absent become NaN rather than zero. Time is Unix
            // milliseconds, and provider names other than the three LocationManager constants map
            // to Unknown.
            return new GpsPosition(location.Latitude, location.Longitude)
            {
                Accuracy = location.HasAccuracy ? location.Accuracy : double.NaN,
                Altitude = location.HasAltitude ? location.Altitude : double.NaN,
                Speed = location.HasSpeed ? location.Speed : double.NaN,
                Heading = location.HasBearing ? location.Bearing : double.NaN,
                TimeStamp = DateTimeOffset.FromUnixTimeMilliseconds(location.Time),
                Provider = location.Provider == LocationManager.GpsProvider
                    ? GeolocationProvider.Gps
                    : location.Provider == LocationManager.NetworkProvider
                        ? GeolocationProvider.Network
                        : location.Provider == LocationManager.PassiveProvider ? GeolocationProvider.Passive : GeolocationProvider.Unknown
            };
        }

        /// <summary>
        /// Derives from Java.Lang.Object so the Java side can hold and call it as an
        /// ILocationListener. It converts each non-null location and forwards it to the given
        /// callback.
        /// </summary>
        private sealed class LocationListener : Java.Lang.Object, ILocationListener
        {
            private readonly Action<GpsPosition> _onPosition;

            public LocationListener(Action<GpsPosition> onPosition)
            {
                _onPosition = onPosition;
            }

            public void OnLocationChanged(Location location)
            {
                if (location != null)
                {
                    _onPosition(ToPosition(location));
                }
            }

            /// <summary>
            /// Provider switch and status changes are ignored; only OnLocationChanged has an
            /// effect.
            /// </summary>
            public void OnProviderDisabled(string provider)
            {
            }

            public void OnProviderEnabled(string provider)
            {
            }

            public void OnStatusChanged(string provider, Availability status, Bundle extras)
            {
            }
        }
    }
}
