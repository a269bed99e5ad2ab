using System;

namespace Fenrovo.CompactFramework.Geolocation
{
    /// <summary>
    /// Which source gave a position. The number is what the database keeps.
    /// </summary>
    public enum GeolocationProvider : byte
    {
        Unknown = 0,
        Gps = 1,
        Network = 2,
        Passive = 3
    }

    /// <summary>
    /// A fix: the point with what else the source measured. NaN marks a value the source did not
    /// give.
    /// </summary>
    public class GpsPosition : GpsPoint
    {
        public GpsPosition()
        {
            Accuracy = double.NaN;
            Altitude = double.NaN;
            AltitudeAccuracy = double.NaN;
            Speed = double.NaN;
            Heading = double.NaN;
            TimeStamp = DateTimeOffset.MinValue;
        }

        public GpsPosition(double latitude, double longitude)
            : this()
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// Radius in metres within which the real position lies.
        /// </summary>
        public double Accuracy { get; set; }

        public double Altitude { get; set; }

        public double AltitudeAccuracy { get; set; }

        /// <summary>
        /// Metres per second.
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        /// Degrees clockwise from north.
        /// </summary>
        public double Heading { get; set; }

        public DateTimeOffset TimeStamp { get; set; }

        public GeolocationProvider Provider { get; set; }

        /// <summary>
        /// A fix without a known accuracy passes; otherwise its accuracy must be below the desired
        /// one (50 accepts 49.9, not 50).
        /// </summary>
        public bool ValidateAccuracy(double desiredAccuracy)
        {
            return double.IsNaN(Accuracy) || Accuracy < desiredAccuracy;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1} ±{2}m ({3}, {4:u})", Latitude, Longitude, Accuracy, Provider, TimeStamp);
        }
    }

    public class GpsPositionChangedEventArgs : EventArgs
    {
        public GpsPositionChangedEventArgs(GpsPosition position)
        {
            Guard.ArgumentNull(position, nameof(position));
            Position = position;
        }

        public GpsPosition Position { get; private set; }
    }

    /// <summary>
    /// Why no position could be had.
    /// </summary>
    public enum GeolocationError
    {
        /// <summary>
        /// No position source is switched on, or none gave a fix in time.
        /// </summary>
        PositionUnavailable,
        /// <summary>
        /// The user did not allow the application to read the position.
        /// </summary>
        Unauthorized
    }

    /// <summary>
    /// Raised when no position can be had: no source, no permission, or no fix in time.
    /// </summary>
    public class GeolocationException : Exception
    {
        public GeolocationException(GeolocationError error, string message)
            : base(message)
        {
            Error = error;
        }

        public GeolocationError Error { get; private set; }
    }
}
