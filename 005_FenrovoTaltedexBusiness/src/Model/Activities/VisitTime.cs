/*
 * Holds one recorded time span of a visit together with an optional GPS fix, and moves it between
 * the [_VisitTimes] table, JSON and data-bound code. Instances come from CreateNew or from
 * GetByFilter and GetByVisitID, which run GetSelectQuery and fill each object through Initialize.
 * Property setters raise change notifications named by the public constants. Save picks the insert
 * or update query from the object's state and binds parameters under those same names. OnWriteJson
 * and OnReadJson round-trip the private fields by field name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Activities
{
    /// <summary>
    /// Child of a Visit: SetParent copies the visit's ID into VisitID, and VisitID together with
    /// StartTime locates this object's row when it is updated.
    /// </summary>
    public class VisitTime : TaltedexBusinessObject<VisitTime>, IChildBusinessObject<Visit>
    {
        private int _visitID;
        private DateTime _startTime;
        private DateTime _endTime;
        private decimal? _latitude;
        private decimal? _longitude;
        private DateTime? _gpsTime;
        private GeolocationProvider? _gpsProvider;
        private int? _gpsAccuracy;
        /// <summary>
        /// These names are used both for change notifications and as database parameter names, so
        /// each must match its @ placeholder in the insert and update queries.
        /// </summary>
        public const string VisitIDProperty = "VisitID";
        public const string StartTimeProperty = "StartTime";
        public const string EndTimeProperty = "EndTime";
        public const string LatitudeProperty = "Latitude";
        public const string LongitudeProperty = "Longitude";
        public const string GPSTimeProperty = "GPSTime";
        public const string GPSProviderProperty = "GPSProvider";
        public const string GPSAccuracyProperty = "GPSAccuracy";
        /// <summary>
        /// Protected, so instances are made through CreateNew or by the factory that GetByFilter
        /// hands to the base loader.
        /// </summary>
        protected VisitTime()
            : base()
        {
        }
        public override int ID
        {
            // Identity is taken from the owning visit's ID, so all VisitTime objects of one visit
            // report the same ID.
            get { return VisitID; }
            set { base.ID = VisitID; }
        }
        public int VisitID
        {
            get
            {
                return _visitID;
            }
            set
            {
                // Each setter raises its change notification only when the new value differs from
                // the stored one, so assigning the same value again raises nothing.
                if (_visitID != value)
                {
                    _visitID = value;
                    OnPropertyChanged(VisitIDProperty);
                }
            }
        }
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                if (_startTime != value)
                {
                    _startTime = value;
                    OnPropertyChanged(StartTimeProperty);
                }
            }
        }
        public DateTime EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                if (_endTime != value)
                {
                    _endTime = value;
                    OnPropertyChanged(EndTimeProperty);
                }
            }
        }
        public decimal? Latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                if (_latitude != value)
                {
                    _latitude = value;
                    OnPropertyChanged(LatitudeProperty);
                }
            }
        }
        public decimal? Longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                if (_longitude != value)
                {
                    _longitude = value;
                    OnPropertyChanged(LongitudeProperty);
                }
            }
        }
        public DateTime? GPSTime
        {
            get
            {
                return _gpsTime;
            }
            set
            {
                if (_gpsTime != value)
                {
                    _gpsTime = value;
                    OnPropertyChanged(GPSTimeProperty);
                }
            }
        }
        public GeolocationProvider? GPSProvider
        {
            get
            {
                return _gpsProvider;
            }
            set
            {
                if (_gpsProvider != value)
                {
                    _gpsProvider = value;
                    OnPropertyChanged(GPSProviderProperty);
                }
            }
        }
        public int? GPSAccuracy
        {
            get
            {
                return _gpsAccuracy;
            }
            set
            {
                if (_gpsAccuracy != value)
                {
                    _gpsAccuracy = value;
                    OnPropertyChanged(GPSAccuracyProperty);
                }
            }
        }
        public bool IsInProgress
        {
            // A time whose end equals its start counts as still running; e.g. start and end both
            // at 09:00 stays in progress until EndTime is set to a later value.
            get { return StartTime == EndTime; }
        }
        public void SetParent(Visit parent)
        {
            VisitID = parent.ID;
        }
        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            // A parent that is not a Visit becomes null here, and SetParent then throws a
            // NullReferenceException when it reads the parent's ID.
            SetParent(parent as Visit);
        }
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // Each field is written under its own field name, and OnReadJson switches on exactly
            // these names, so both lists must change together to keep a round trip intact.
            base.OnWriteJson(writer);
            writer.WritePropertyValue("_visitID", _visitID, default(int));
            writer.WritePropertyValue("_startTime", _startTime, default(DateTime));
            writer.WritePropertyValue("_endTime", _endTime, default(DateTime));
            writer.WritePropertyValue("_latitude", _latitude, default(decimal?));
            writer.WritePropertyValue("_longitude", _longitude, default(decimal?));
            writer.WritePropertyValue("_gpsTime", _gpsTime, default(DateTime?));
            writer.WritePropertyValue("_gpsProvider", _gpsProvider, default(GeolocationProvider?));
            writer.WritePropertyValue("_gpsAccuracy", _gpsAccuracy, default(int?));
        }
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch(currentProperty)
            {
                case "_visitID":
                    reader.ReadPropertyValue(ref _visitID);
                    break;
                case "_startTime":
                    reader.ReadPropertyValue(ref _startTime);
                    break;
                case "_endTime":
                    reader.ReadPropertyValue(ref _endTime);
                    break;
                case "_latitude":
                    reader.ReadPropertyValue(ref _latitude);
                    break;
                case "_longitude":
                    reader.ReadPropertyValue(ref _longitude);
                    break;
                case "_gpsTime":
                    reader.ReadPropertyValue(ref _gpsTime);
                    break;
                case "_gpsProvider":
                    reader.ReadPropertyValue(ref _gpsProvider);
                    break;
                case "_gpsAccuracy":
                    reader.ReadPropertyValue(ref _gpsAccuracy);
                    break;
                default:
                    // Property names this class does not own are passed on to the base class.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
        public static VisitTime CreateNew()
        {
            // Starts with OriginalState set to Added and Dirty set, which marks it as a new,
            // unsaved object.
            return new VisitTime()
            {
                OriginalState = ObjectState.Added,
                Dirty = true
            };
        }
        public static BindingList<VisitTime> GetByFilter(IFilterSpecification<VisitTime> filterSpecification)
        {
            // The factory builds each loaded instance through the protected constructor, and the
            // rows come from GetSelectQuery, whose column order Initialize relies on.
            return GetByFilter(filterSpecification, () => new VisitTime(), GetSelectQuery);
        }
        public static BindingList<VisitTime> GetByVisitID(int visitID)
        {
            // Returns every stored time of one visit by filtering for equality on the VisitID
            // property.
            return GetByFilter(PropertyEquals(VisitIDProperty, visitID));
        }
        public static VisitTime Save(VisitTime instance)
        {
            if(instance == null)
                throw new ArgumentNullException("instance");
            // Unchanged objects skip the database entirely and are returned as they are.
            if(instance.State == ObjectState.Unchanged)
                return instance;
            // An open edit is ended first, so its values are committed before the state is checked
            // and the parameters are bound.
            if(instance.IsEdit)
                instance.EndEdit();

            string query = null;
            // Added objects are inserted and Modified ones updated. The update finds its row by
            // VisitID and StartTime, so it never rewrites those two columns.
            if(instance.State == ObjectState.Added)
                query = GetInsertQuery();
            else if(instance.State == ObjectState.Modified)
                query = GetUpdateQuery();

            // One parameter list serves both queries. Dirty is always bound as true, so every
            // saved row is flagged in [_Dirty], and GPSProvider is bound as a single byte.
            IList<DbParameter> prms = new List<DbParameter>()
            {
                DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true),
                DataContext.Database.CreateParameter(VisitIDProperty, DbType.Int32, instance.VisitID),
                DataContext.Database.CreateParameter(StartTimeProperty, DbType.DateTime, instance.StartTime),
                DataContext.Database.CreateParameter(EndTimeProperty, DbType.DateTime, instance.EndTime),
                DataContext.Database.CreateParameter(LatitudeProperty, DbType.Decimal, instance.Latitude),
                DataContext.Database.CreateParameter(LongitudeProperty, DbType.Decimal, instance.Longitude),
                DataContext.Database.CreateParameter(GPSTimeProperty, DbType.DateTime, instance.GPSTime),
                DataContext.Database.CreateParameter(GPSProviderProperty, DbType.Byte, instance.GPSProvider),
                DataContext.Database.CreateParameter(GPSAccuracyProperty, DbType.Int32, instance.GPSAccuracy),
            };
            DataContext.Database.ExecuteNonQuery(query, prms.ToArray());
            // Runs only after the statement succeeds, so a failing query throws before the
            // object's changes are accepted.
            instance.AcceptChanges();
            return instance;
        }
        protected override void Initialize(System.Data.IDataRecord record)
        {
            // Reads by position, so indexes 0 to 8 must follow the column order of GetSelectQuery.
            // The four GPS columns may hold DBNull, which maps to null.
            _dirty = record.GetBoolean(0);
            _visitID = record.GetInt32(1);
            _startTime = record.GetDateTime(2);
            _endTime = record.GetDateTime(3);
            _latitude = record.IsDBNull(4) ? default(decimal?) : record.GetDecimal(4);
            _longitude = record.IsDBNull(5) ? default(decimal?) : record.GetDecimal(5);
            _gpsTime = record.IsDBNull(6) ? default(DateTime?) : record.GetDateTime(6);
            // The provider is stored as a byte and cast back to the enum; e.g. a stored 2 becomes
            // the GeolocationProvider member whose value is 2.
            _gpsProvider = record.IsDBNull(7) ? default(GeolocationProvider?) : (GeolocationProvider)record.GetByte(7);
            _gpsAccuracy = record.IsDBNull(8) ? default(int?) : record.GetInt32(8);
        }
        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [VisitID], [StartTime], [EndTime], [Latitude], [Longitude], [GPSTime], [GPSProvider], [GPSAccuracy] FROM [_VisitTimes]";
        }
        private static string GetInsertQuery()
        {
            return "INSERT INTO [_VisitTimes]([_Dirty], [VisitID], [StartTime], [EndTime], [Latitude], [Longitude], [GPSTime], [GPSProvider], [GPSAccuracy]) VALUES (@Dirty, @VisitID, @StartTime, @EndTime, @Latitude, @Longitude, @GPSTime, @GPSProvider, @GPSAccuracy)";
        }
        private static string GetUpdateQuery()
        {
            return "UPDATE [_VisitTimes] SET [_Dirty] = @Dirty, [EndTime] = @EndTime, [Latitude] = @Latitude, [Longitude] = @Longitude, [GPSTime] = @GPSTime, [GPSProvider] = @GPSProvider, [GPSAccuracy] = @GPSAccuracy WHERE [VisitID] = @VisitID AND [StartTime] = @StartTime";
        }
    }
}
