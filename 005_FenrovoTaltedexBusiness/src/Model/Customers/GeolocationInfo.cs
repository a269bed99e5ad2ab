/*
 * Holds one geolocation reading (position, accuracy, altitude, speed, time and provider) as
 * nullable values, where null means unknown. Coordinate2D is a GpsPoint built lazily from latitude
 * and longitude and then cached; setting Latitude or Longitude drops the cache, and setting
 * Coordinate2D writes both back. UpdateFrom copies a GpsPosition between BeginEdit and EndEdit,
 * turning NaN doubles and a minimum timestamp into null. The Address and DeliveryAddress factories
 * fill the fields directly, without change notifications.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Geolocation;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
	public class GeolocationInfo : BusinessObject<GeolocationInfo>
	{
		private decimal? _latitude;
        private decimal? _longitude;
        private decimal? _accuracy;
        private decimal? _altitude;
        private decimal? _altitudeAccuracy;
        private decimal? _speed;
        private DateTimeOffset? _time;
        private GeolocationProvider? _provider;
        /// <summary>
        /// Cache for Coordinate2D; null means it is rebuilt from _latitude and _longitude on the
        /// next get.
        /// </summary>
        private GpsPoint _coordinate2D;

        public const string LatitudeProperty = "Latitude";
		public const string LongitudeProperty = "Longitude";
        public const string AccuracyProperty = "Accuracy";
        public const string AltitudeProperty = "Altitude";
        public const string AltitudeAccuracyProperty = "AltitudeAccuracy";
        public const string SpeedProperty = "Speed";
        public const string TimeProperty = "Time";
        public const string ProviderProperty = "Provider";
        public const string Coordinate2DProperty = "Coordinate2D";

        #region ctro

        private GeolocationInfo() { }

        #endregion

        #region properties

        public decimal? Latitude
        {
            get { return _latitude; }
            set
            {
                if (_latitude != value)
                {
                    _latitude = value;
                    // Drops the cached point so the next Coordinate2D read reflects the new
                    // latitude.
                    _coordinate2D = null;
                    OnPropertyChanged(LatitudeProperty);
                }
            }
        }

        public decimal? Longitude
        {
            get { return _longitude; }
            set
            {
                if (_longitude != value)
                {
                    _longitude = value;
                    _coordinate2D = null;
                    OnPropertyChanged(LongitudeProperty);
                }
            }
        }

        public decimal? Accuracy
        {
            get { return _accuracy; }
            set
            {
                if (_accuracy != value)
                {
                    _accuracy = value;
                    OnPropertyChanged(AccuracyProperty);
                }
            }
        }

        public decimal? Altitude
        {
            get { return _altitude; }
            set
            {
                if (_altitude != value)
                {
                    _altitude = value;
                    OnPropertyChanged(AltitudeProperty);
                }
            }
        }

        public decimal? AltitudeAccuracy
        {
            get { return _altitudeAccuracy; }
            set
            {
                if (_altitudeAccuracy != value)
                {
                    _altitudeAccuracy = value;
                    OnPropertyChanged(AltitudeAccuracyProperty);
                }
            }
        }

        public decimal? Speed
        {
            get { return _speed; }
            set
            {
                if (_speed != value)
                {
                    _speed = value;
                    OnPropertyChanged(SpeedProperty);
                }
            }
        }

        public DateTimeOffset? Time
        {
            get { return _time; }
            set
            {
                if (_time != value)
                {
                    _time = value;
                    OnPropertyChanged(TimeProperty);
                }
            }
        }

        public GeolocationProvider? Provider
        {
            get { return _provider; }
            set
            {
                if (_provider != value)
                {
                    _provider = value;
                    OnPropertyChanged(ProviderProperty);
                }
            }
        }

        public GpsPoint Coordinate2D
        {
            // A missing latitude or longitude becomes NaN in the point; for example, latitude 48.2
            // with no longitude yields (48.2, NaN).
            get { return _coordinate2D ?? (_coordinate2D = new GpsPoint(_latitude.HasValue ? (double)_latitude.Value : double.NaN, _longitude.HasValue ? (double)_longitude.Value : double.NaN)); }
            set
            {
                // object.Equals handles null on either side, so assigning null while the cache is
                // already null does nothing.
                if (!object.Equals(_coordinate2D, value))
                {
                    _coordinate2D = value;
                    if (_coordinate2D != null)
                    {
                        // NaN coordinates map back to null, since Convert.ToDecimal throws
                        // OverflowException for NaN.
                        _latitude = double.IsNaN(_coordinate2D.Latitude) ? (decimal?)null : Convert.ToDecimal(_coordinate2D.Latitude);
                        _longitude = double.IsNaN(_coordinate2D.Longitude) ? (decimal?)null : Convert.ToDecimal(_coordinate2D.Longitude);
                    }
                    else
                        _longitude = _latitude = null;
                    // The fields were written directly, bypassing the Latitude and Longitude
                    // setters, so all three notifications are raised here by hand.
                    OnPropertyChanged(LatitudeProperty);
                    OnPropertyChanged(LongitudeProperty);
                    OnPropertyChanged(Coordinate2DProperty);
                }
            }
        }

        #endregion

        #region methods

        public void UpdateFrom(GpsPosition position)
        {
            // The property sets below happen between BeginEdit and EndEdit, and the two calls must
            // stay paired if a branch is added.
            BeginEdit();

            if (position.IsValid)
            {
                Latitude = Convert.ToDecimal(position.Latitude);
                Longitude = Convert.ToDecimal(position.Longitude);
                // Each optional reading is checked for NaN first because Convert.ToDecimal rejects
                // NaN; a NaN accuracy is stored as null, meaning unknown.
                Accuracy = double.IsNaN(position.Accuracy) ? (decimal?)null : Convert.ToDecimal(position.Accuracy);
                Altitude = double.IsNaN(position.Altitude) ? (decimal?)null : Convert.ToDecimal(position.Altitude);
                AltitudeAccuracy = double.IsNaN(position.AltitudeAccuracy) ? (decimal?)null : Convert.ToDecimal(position.AltitudeAccuracy);
                Speed = double.IsNaN(position.Speed) ? (decimal?)null : Convert.ToDecimal(position.Speed);
                // DateTimeOffset.MinValue is treated as no timestamp.
                Time = position.TimeStamp != DateTimeOffset.MinValue ? position.TimeStamp : (DateTimeOffset?)null;
                Provider = position.Provider;
            }
            else
            {
                // An invalid position clears every value rather than keeping the last reading.
                Altitude = Longitude = Latitude = AltitudeAccuracy = Accuracy = Speed = (decimal?)null;
                Time = null;
                Provider = null;
            }
            // Forces the point to be rebuilt from the fields just written on the next Coordinate2D
            // read.
            _coordinate2D = null;
            EndEdit();
        }

        public bool ValidateAccuracy(decimal desiredAccuracy)
        {
            // An unknown accuracy passes; otherwise it must be strictly below the target. With
            // desiredAccuracy 10, an accuracy of 9.5 passes and 10 fails.
            return !Accuracy.HasValue || Accuracy < desiredAccuracy;
        }

        #endregion

        #region factory

        /// <summary>
        /// Starts from an empty instance and fills it through UpdateFrom, so the same NaN and
        /// invalid-position rules apply.
        /// </summary>
        public static GeolocationInfo CreateFrom(GpsPosition position)
        {
            GeolocationInfo result = new GeolocationInfo();
            result.UpdateFrom(position);
            return result;
        }

        public static GeolocationInfo CreateFrom(Address address)
        {
            // A null address yields all fields null. The object initializer sets private fields
            // directly, so no change events fire and the cache stays empty.
            return new GeolocationInfo() { _latitude = address?.Latitude, _longitude = address?.Longitude, _accuracy = address?.GPSAccuracy };
        }

        public static GeolocationInfo CreateFrom(DeliveryAddress address)
        {
            // Same mapping as the Address overload, for a delivery address.
            return new GeolocationInfo() { _latitude = address?.Latitude, _longitude = address?.Longitude, _accuracy = address?.GPSAccuracy };
        }

        #endregion
    }
}
