using System;
using System.Threading;
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Geolocation
{
    /// <summary>
    /// The device's position: asked once, or followed while listening.
    /// </summary>
    public interface IGeolocationService
    {
        /// <summary>
        /// The device has a position source at all.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// A position source is switched on.
        /// </summary>
        bool IsEnabled { get; }

        bool IsListening { get; }

        /// <summary>
        /// The accuracy in metres a fix should reach.
        /// </summary>
        double DesiredAccuracy { get; set; }

        event EventHandler<GpsPositionChangedEventArgs> PositionChanged;

        Task<GpsPosition> GetPositionAsync(int timeoutMilliseconds = Timeout.Infinite, bool includeHeading = false);

        Task StartListeningAsync(int minTime, double minDistance, bool includeHeading = false);

        void StopListening();
    }
}
