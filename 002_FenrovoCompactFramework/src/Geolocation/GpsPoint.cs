/*
 * Represents a geographic point in degrees, with its validity rule, the great-circle distance
 * between two points and a hand-written JSON form. WriteJson and ReadJson handle the object braces
 * and the token walk, and pass each property to the virtual OnWriteJson and OnReadJson.
 * MapLocation overrides both to add its title and description, and it hands the coordinates to the
 * base. Unknown coordinates are NaN: they are left out when written and stay NaN when absent on
 * reading.
 */
using System;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.Geolocation
{
    /// <summary>
    /// A place on earth in degrees. NaN stands for an unknown coordinate; such a point is not
    /// valid.
    /// </summary>
    public class GpsPoint : IJsonSerializable
    {
        /// <summary>
        /// Mean earth radius; every computed distance scales linearly with it.
        /// </summary>
        private const double EarthRadiusMeters = 6371000d;

        /// <summary>
        /// The parameterless form starts invalid, so reading JSON that lacks a coordinate leaves
        /// IsValid false.
        /// </summary>
        public GpsPoint()
            : this(double.NaN, double.NaN)
        {
        }

        public GpsPoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>
        /// Both coordinates are known and in range.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Bounds are inclusive: latitude 90 and longitude -180 are valid, while latitude
                // 90.0001 is not.
                return !double.IsNaN(Latitude) && !double.IsNaN(Longitude)
                    && Latitude >= -90d && Latitude <= 90d
                    && Longitude >= -180d && Longitude <= 180d;
            }
        }

        /// <summary>
        /// The distance in metres along the earth's surface (haversine formula).
        /// </summary>
        public static decimal ComputeDistance(GpsPoint from, GpsPoint to)
        {
            Guard.ArgumentNull(from, nameof(from));
            Guard.ArgumentNull(to, nameof(to));
            // Checking validity first keeps NaN out of the arithmetic, where it would spread into
            // the result.
            if (!from.IsValid || !to.IsValid)
            {
                throw new ArgumentException("Both points must be valid to compute a distance.");
            }

            double lat1 = ToRadians(from.Latitude);
            double lat2 = ToRadians(to.Latitude);
            double dLat = lat2 - lat1;
            double dLon = ToRadians(to.Longitude - from.Longitude);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            // Example: two points one degree of latitude apart on the same longitude give a ≈
            // 0.0000762 and c ≈ 0.0174533 rad, so the distance is about 111195 m.
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            // The value is computed in double, so the decimal carries only double precision.
            return Convert.ToDecimal(EarthRadiusMeters * c);
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180d;
        }

        public override string ToString()
        {
            // Invariant culture keeps the dot as the decimal separator on every device, for
            // example "48.1, 11.5".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1}", Latitude, Longitude);
        }

        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();
            OnWriteJson(writer);
            writer.WriteEndObject();
        }

        public void ReadJson(JsonTextReader reader)
        {
            string currentProperty = null;
            // The first StartObject token is skipped because no property name is set yet; the loop
            // stops at the first EndObject.
            while (reader.Read())
            {
                if (reader.TokenType == JsonToken.PropertyName)
                {
                    // The name stays current until the next name appears, so the value token that
                    // follows goes to OnReadJson together with it.
                    currentProperty = reader.Value.ToString();
                }
                else if (reader.TokenType == JsonToken.EndObject)
                {
                    break;
                }
                else if (currentProperty != null)
                {
                    OnReadJson(reader, currentProperty);
                }
            }
        }

        /// <summary>
        /// NaN cannot be written as a JSON number, so an unknown coordinate is left out.
        /// </summary>
        protected virtual void OnWriteJson(JsonTextWriter writer)
        {
            if (!double.IsNaN(Latitude))
            {
                writer.WritePropertyName("Latitude");
                writer.WriteValue(Latitude);
            }

            if (!double.IsNaN(Longitude))
            {
                writer.WritePropertyName("Longitude");
                writer.WriteValue(Longitude);
            }
        }

        protected virtual void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "Latitude": Latitude = Convert.ToDouble(reader.Value); break;
                case "Longitude": Longitude = Convert.ToDouble(reader.Value); break;
            }
        }
    }

    /// <summary>
    /// A point shown on a map, with a title and a description.
    /// </summary>
    public class MapLocation : GpsPoint
    {
        public MapLocation()
        {
        }

        /// <summary>
        /// A null point gives a MapLocation with NaN coordinates rather than throwing.
        /// </summary>
        public MapLocation(GpsPoint point)
            : base(point?.Latitude ?? double.NaN, point?.Longitude ?? double.NaN)
        {
        }

        public string Title { get; set; }

        public string Description { get; set; }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // The base writes the coordinates first, so they come before Title and Description in
            // the object.
            base.OnWriteJson(writer);
            writer.WritePropertyValue("Title", Title);
            writer.WritePropertyValue("Description", Description);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                // "as string" leaves Title null when the token is not a string.
                case "Title": Title = reader.Value as string; break;
                case "Description": Description = reader.Value as string; break;
                // Any other name, including the coordinates, falls through to the base so that it
                // is still read.
                default: base.OnReadJson(reader, currentProperty); break;
            }
        }
    }
}
