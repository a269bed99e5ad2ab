/*
 * Holds one customer's postal, contact and GPS data, keyed by the customer ID, with change
 * notification, length validation and persistence to an `_Addresses` table and to JSON. String
 * setters store every value, raise a property error when the text is longer than its limit, and
 * clear it otherwise. City, Location and Coordinate2D are caches built lazily from CityID and
 * Latitude/Longitude, and the setters of those source values reset them. For database access,
 * `Initialize` reads columns by position in `GetSelectQuery` order, and writes bind each `@`
 * placeholder by name through `GetUpdateableProperties` and `GetParameterValue`.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Newtonsoft.Json;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Geolocation;

using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    public class Address : TaltedexBusinessObject<Address>, IDatabaseObject, IEntityBO
    {
        private int _customerID;
        private string _streetInfo;
        private int _cityID;
        private string _zipCode;
        private string _phone;
        private string _mobile;
        private string _fax;
        private string _email;
        private string _webPage;
        
        private decimal? _latitude;
        private decimal? _longitude;
        /// <summary>
        /// Cached GpsPoint built from `_latitude` and `_longitude`. It is reset to null when either
        /// changes, and is neither serialized nor read from the database.
        /// </summary>
        private GpsPoint _coordinate2D;
        private GeolocationProvider? _gpsProvider;
        private int? _gpsAccuracy;

        /// <summary>
        /// Lazily loaded city and display text. Both are cleared when CityID changes, so they
        /// always follow the current `_cityID`.
        /// </summary>
        private City _city;
        private string _location;

        #region Properties Fields

        public const string CustomerIDProperty = "CustomerID";
        public const string StreetInfoProperty = "StreetInfo";
        public const string CityIDProperty = "CityID";
        public const string LocationProperty = "Location";
        public const string ZipCodeProperty = "ZipCode";
        public const string PhoneProperty = "Phone";
        public const string MobileProperty = "Mobile";
        public const string FaxProperty = "Fax";
        public const string EmailProperty = "Email";
        public const string WebPageProperty = "WebPage";
        public const string LatitudeProperty = "Latitude";
        public const string LongitudeProperty = "Longitude";
        public const string Coordinate2DProperty = "Coordinate2D";
        public const string GPSProviderProperty = "GPSProvider";
        public const string GPSProviderRawProperty = "GPSProviderRaw";
        public const string GPSAccuracyProperty = "GPSAccuracy";

        /// <summary>
        /// Upper bounds checked by the matching string setters. A longer value is still stored but
        /// carries a property error.
        /// </summary>
        public const int StreetInfoMaxLength = 100;
        public const int ZipCodeMaxLength = 15;
        public const int PhoneMaxLength = 50;
        public const int MobileMaxLength = 15;
        public const int FaxMaxLength = 50;
        public const int EmailMaxLength = 255;
        public const int WebPageMaxLength = 255;

        #endregion

        #region Constructors

        protected Address()
            : base()
        {
        }

        /// <summary>
        /// Copy constructor used by CreateClone. The city is deep-cloned, so editing the clone's
        /// city leaves the source's untouched. `_location` is not copied and is rebuilt from the
        /// city on first read.
        /// </summary>
        protected Address(Address instance)
            : base(instance)
        {
            _customerID = instance._customerID;
            _streetInfo = instance._streetInfo;
            _cityID = instance._cityID;
            _zipCode = instance._zipCode;
            _phone = instance._phone;
            _mobile = instance._mobile;
            _fax = instance._fax;
            _email = instance._email;
            _webPage = instance._webPage;

            _latitude = instance._latitude;
            _longitude = instance._longitude;
            _coordinate2D = instance._coordinate2D;

            if (instance._city != null)
                _city = instance._city.DeepClone();
            _gpsProvider = instance._gpsProvider;
            _gpsAccuracy = instance._gpsAccuracy;

            IsSetOnCustomer = instance.IsSetOnCustomer;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The address has no key of its own. Its identity is the owning customer's ID, so setting
        /// ID also changes CustomerID and raises its notification.
        /// </summary>
        public override int ID
        {
            get { return CustomerID; }
            set { CustomerID = value; }
        }

        public int CustomerID
        {
            get { return _customerID; }
            set
            {
                if (_customerID != value)
                {
                    _customerID = value;
                    OnPropertyChanged(CustomerIDProperty);
                }
            }
        }

        public string StreetInfo
        {
            get { return _streetInfo; }
            set
            {
                // Every length-checked setter follows this pattern: compare, store, validate, then
                // notify. Assigning an equal value does nothing, so an existing error stays in
                // place.
                if (_streetInfo != value)
                {
                    _streetInfo = value;

                    // Null and empty are accepted. A 101-character value stores fine but sets a
                    // formatted error naming the field and the 100 limit, and a later valid value
                    // clears it with an empty message.
                    if (!string.IsNullOrEmpty(_streetInfo) && _streetInfo.Length > StreetInfoMaxLength)
                        SetPropertyError(StreetInfoProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(StreetInfoProperty),
                            StreetInfoMaxLength));
                    else
                        SetPropertyError(StreetInfoProperty, string.Empty);

                    OnPropertyChanged(StreetInfoProperty);
                }
            }
        }

        public int CityID
        {
            get { return _cityID; }
            set
            {
                if (_cityID != value)
                {
                    _cityID = value;
                    // Dropping both caches makes City reload for the new ID and Location rebuild.
                    // That is why Location is notified here even though it has no setter.
                    _city = null;
                    _location = null;
                    OnPropertyChanged(CityIDProperty);
                    OnPropertyChanged(LocationProperty);
                }
            }
        }

        public City City
        {
            // If GetByID returns null, the null is cached, so every read repeats the lookup until
            // a city is found.
            get { return _city ?? (_city = City.GetByID(CityID)); }
        }

        public string Location
        {
            get
            {
                // A null check, not an empty check, so an empty result (no city) is cached. For a
                // city "Springfield" in a county "Green", the text is "Springfield, Green".
                if (_location == null)
                {
                    var builder = new StringBuilder();
                    if (City != null)
                    {
                        builder.Append(City.Name);
                        var county = City.County;
                        if (county != null)
                            builder.AppendFormat(", {0}", county.Name);
                    }
                    _location = builder.ToString();
                }
                return _location;
            }
        }

        public string ZipCode
        {
            get { return _zipCode; }
            set
            {
                if (_zipCode != value)
                {
                    _zipCode = value;

                    if (!string.IsNullOrEmpty(_zipCode) && _zipCode.Length > ZipCodeMaxLength)
                        SetPropertyError(ZipCodeProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(ZipCodeProperty),
                            ZipCodeMaxLength));
                    else
                        SetPropertyError(ZipCodeProperty, string.Empty);

                    OnPropertyChanged(ZipCodeProperty);
                }
            }
        }

        public string Phone
        {
            get { return _phone; }
            set
            {
                if (_phone != value)
                {
                    _phone = value;

                    if (!string.IsNullOrEmpty(_phone) && _phone.Length > PhoneMaxLength)
                        SetPropertyError(PhoneProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(PhoneProperty),
                            PhoneMaxLength));
                    else
                        SetPropertyError(PhoneProperty, string.Empty);

                    OnPropertyChanged(PhoneProperty);
                }
            }
        }

        public string Mobile
        {
            get { return _mobile; }
            set
            {
                if (_mobile != value)
                {
                    _mobile = value;

                    // Mobile allows only 15 characters, unlike Phone and Fax at 50. For example,
                    // "1234567890123456" (16 characters) gets an error.
                    if (!string.IsNullOrEmpty(_mobile) && _mobile.Length > MobileMaxLength)
                        SetPropertyError(MobileProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(MobileProperty),
                            MobileMaxLength));
                    else
                        SetPropertyError(MobileProperty, string.Empty);

                    OnPropertyChanged(MobileProperty);
                }
            }
        }

        public string Fax
        {
            get { return _fax; }
            set
            {
                if (_fax != value)
                {
                    _fax = value;

                    if (!string.IsNullOrEmpty(_fax) && _fax.Length > FaxMaxLength)
                        SetPropertyError(FaxProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(FaxProperty),
                            FaxMaxLength));
                    else
                        SetPropertyError(FaxProperty, string.Empty);

                    OnPropertyChanged(FaxProperty);
                }
            }
        }

        public string Email
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;

                    if (!string.IsNullOrEmpty(_email) && _email.Length > EmailMaxLength)
                        SetPropertyError(EmailProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(EmailProperty),
                            EmailMaxLength));
                    else
                        SetPropertyError(EmailProperty, string.Empty);

                    OnPropertyChanged(EmailProperty);
                }
            }
        }

        public string WebPage
        {
            get { return _webPage; }
            set
            {
                if (_webPage != value)
                {
                    _webPage = value;

                    if (!string.IsNullOrEmpty(_webPage) && _webPage.Length > WebPageMaxLength)
                        SetPropertyError(WebPageProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(WebPageProperty),
                            WebPageMaxLength));
                    else
                        SetPropertyError(WebPageProperty, string.Empty);

                    OnPropertyChanged(WebPageProperty);
                }
            }
        }

        public decimal? Latitude
        {
            get { return _latitude; }
            set
            {
                if (_latitude != value)
                {
                    _latitude = value;
                    // Clearing the cached point makes the next Coordinate2D read rebuild it with
                    // the new latitude.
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

        public GpsPoint Coordinate2D
        {
            // A missing component becomes NaN, not null. Latitude 45.5 with Longitude null yields
            // GpsPoint(45.5, NaN).
            get { return _coordinate2D ?? (_coordinate2D = new GpsPoint(_latitude.HasValue ? (double)_latitude.Value : Double.NaN,
                                                                        _longitude.HasValue ? (double)_longitude.Value : Double.NaN)); }
            // Writes through to the decimal fields and reverses the getter's NaN mapping. A null
            // point clears both coordinates. Latitude, Longitude and Coordinate2D are all notified
            // because all three may have changed.
            set
            {
                if (!Equals(_coordinate2D, value))
                {
                    _coordinate2D = value;
                    if (_coordinate2D != null)
                    {
                        // Convert.ToDecimal on a double keeps at most 15 significant digits, so a
                        // round trip through the point can shorten a longer decimal.
                        _latitude = Double.IsNaN(_coordinate2D.Latitude) ? (decimal?)null : Convert.ToDecimal(_coordinate2D.Latitude);
                        _longitude = Double.IsNaN(_coordinate2D.Longitude) ? (decimal?)null : Convert.ToDecimal(_coordinate2D.Longitude);
                    }
                    else
                    {
                        _longitude = _latitude = null;
                    }

                    OnPropertyChanged(LatitudeProperty);
                    OnPropertyChanged(LongitudeProperty);
                    OnPropertyChanged(Coordinate2DProperty);
                }
            }
        }

        public byte? GPSProviderRaw
        {
            get
            {
                if (!_gpsProvider.HasValue)
                    return null;
                return (byte)_gpsProvider.Value;
            }
        }

        public GeolocationProvider? GPSProvider
        {
            get { return _gpsProvider; }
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
            get { return _gpsAccuracy; }
            set
            {
                if (_gpsAccuracy != value)
                {
                    _gpsAccuracy = value;
                    OnPropertyChanged(GPSAccuracyProperty);
                }
            }
        }

        /// <summary>
        /// A plain auto-property with no change notification. It is copied by the clone constructor
        /// and carried in JSON, but it is not a database column.
        /// </summary>
        public bool IsSetOnCustomer { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Joins street and location, then cuts the result to at most 50 characters. Street "Main
        /// St 1" and location "Springfield, Green" give "Main St 1, Springfield, Green" (29
        /// characters, unchanged). A null street gives ", Springfield, Green".
        /// </summary>
        public string GetAddressInfo()
        {
            var builder = new StringBuilder(StreetInfo);
            if (!string.IsNullOrEmpty(Location))
                builder.AppendFormat(", {0}", Location);
            return builder.ToString(0, Math.Min(50, builder.Length));
        }

        /// <summary>
        /// Copies a geolocation reading in one BeginEdit/EndEdit bracket, so the four setters run
        /// as a single edit.
        /// </summary>
        public void UpdateFrom(GeolocationInfo geolocationInfo)
        {
            BeginEdit();
            Latitude = geolocationInfo.Latitude;
            Longitude = geolocationInfo.Longitude;
            // A fractional accuracy is rounded by Convert rather than truncated. For example, 12.6
            // becomes 13.
            GPSAccuracy = geolocationInfo.Accuracy.HasValue
                          ? (int?)Convert.ToInt32(geolocationInfo.Accuracy)
                          : null;
            GPSProvider = geolocationInfo.Provider;
            _coordinate2D = null;
            EndEdit();
        }

        /// <summary>
        /// Copies only the GPS data, never the contact fields or city. The final Coordinate2D
        /// assignment re-derives latitude and longitude from the source's point and raises the
        /// coordinate notifications.
        /// </summary>
        public void UpdateLocationFrom(Address address)
        {
            Latitude = address.Latitude;
            Longitude = address.Longitude;
            GPSAccuracy = address.GPSAccuracy;
            GPSProvider = address.GPSProvider;
            Coordinate2D = address.Coordinate2D;
        }

        /// <summary>
        /// Sets the city without notifications or validation and clears only the location text. The
        /// city must not be null, because its ID is read at once. Binding listeners do not see this
        /// change.
        /// </summary>
        public void SetCity(City city)
        {
            _cityID = city.ID;
            _city = city;
            _location = null;
        }

        #endregion

        #region Overrides

        protected override Address CreateClone()
        {
            return new Address(this);
        }

        #endregion

        #region IDataEntity Members

        public EntityType EntityType
        {
            get { return EntityType.Address; }
        }

        /// <summary>
        /// An address counts as new until it has been synchronized, regardless of its local object
        /// state.
        /// </summary>
        public bool IsNew
        {
            get { return !IsSynchronized; }
        }

        public bool HasChanges()
        {
            return State != ObjectState.None;
        }

        #endregion

        #region IJsonSerializable Members

        /// <summary>
        /// Writes the raw fields under their field names. Each key must match a case in OnReadJson,
        /// or the value is lost on read. The city, location text and point are left out and rebuilt
        /// lazily after reading.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            writer.WritePropertyValue("_customerID", _customerID, 0);
            writer.WritePropertyValue("_streetInfo", _streetInfo, null);
            writer.WritePropertyValue("_cityID", _cityID, 0);
            writer.WritePropertyValue("_zipCode", _zipCode, null);
            writer.WritePropertyValue("_phone", _phone, null);
            writer.WritePropertyValue("_mobile", _mobile, null);
            writer.WritePropertyValue("_fax", _fax, null);
            writer.WritePropertyValue("_email", _email, null);
            writer.WritePropertyValue("_webPage", _webPage, null);
            writer.WritePropertyValue("_latitude", _latitude, null);
            writer.WritePropertyValue("_longitude", _longitude, null);
            writer.WritePropertyValue("_gpsProvider", _gpsProvider, null);
            writer.WritePropertyValue("_gpsAccuracy", _gpsAccuracy, null);
            writer.WritePropertyValue("IsSetOnCustomer", IsSetOnCustomer, false);
        }

        /// <summary>
        /// Most cases assign fields directly, which bypasses length checks, change notifications
        /// and cache resets. Keys this class does not know go to the base reader.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_customerID":
                    reader.ReadPropertyValue(ref _customerID);
                    break;
                case "_streetInfo":
                    reader.ReadPropertyValue(ref _streetInfo);
                    break;
                case "_cityID":
                    reader.ReadPropertyValue(ref _cityID);
                    break;
                case "_zipCode":
                    reader.ReadPropertyValue(ref _zipCode);
                    break;
                case "_phone":
                    reader.ReadPropertyValue(ref _phone);
                    break;
                case "_mobile":
                    reader.ReadPropertyValue(ref _mobile);
                    break;
                case "_fax":
                    reader.ReadPropertyValue(ref _fax);
                    break;
                case "_email":
                    reader.ReadPropertyValue(ref _email);
                    break;
                case "_webPage":
                    reader.ReadPropertyValue(ref _webPage);
                    break;
                case "_latitude":
                    reader.ReadPropertyValue(ref _latitude);
                    break;
                case "_longitude":
                    reader.ReadPropertyValue(ref _longitude);
                    break;
                case "_gpsProvider":
                    reader.ReadPropertyValue(ref _gpsProvider);
                    break;
                case "_gpsAccuracy":
                    reader.ReadPropertyValue(ref _gpsAccuracy);
                    break;
                case "IsSetOnCustomer":
                    bool isSetOnCustomer;
                    // Only this key goes through TryRead and the property, so a value that cannot
                    // be read leaves the current flag as it is.
                    if (reader.TryReadPropertyValue(out isSetOnCustomer))
                        IsSetOnCustomer = isSetOnCustomer;
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        #endregion

        #region Static Repository Methods

        /// <summary>
        /// Starts a record in the Added state and marked dirty. Fields are set directly in the
        /// initializer, so no notifications or validation run.
        /// </summary>
        public static Address CreateNew(int customerID)
        {
            var instance = new Address
            {
                OriginalState = ObjectState.Added,
                Dirty = true,
                _customerID = customerID,
                _streetInfo = "?",
                IsSetOnCustomer = false,
            };

            // When no default city exists, CityID stays 0, and City then looks up ID 0.
            var defaultCity = Model.Organization.City.GetDefault();
            if (defaultCity != null)
                instance._cityID = defaultCity.ID;

            return instance;
        }

        /// <summary>
        /// The argument is a customer ID, and the filter is on CustomerID. Returns null when that
        /// customer has no stored address.
        /// </summary>
        public static Address GetByID(int customerID)
        {
            var criteria = PropertyEquals(CustomerIDProperty, customerID);

            var results = GetByFilter(criteria, () => new Address(), GetSelectQuery);
            return results.FirstOrDefault();
        }

        public static Address Save(Address instance)
        {
            // The state is read before saving so the return value reflects the state when Save
            // began. An unchanged object skips the database entirely.
            var state = instance.State;
            if (state == ObjectState.None)
                return instance;

            // CustomerID is passed as the key property, matching the WHERE clauses of the update
            // and delete queries.
            DataContext.Database.SaveBusinessObject(instance, null, CustomerIDProperty);

            instance.AcceptChanges();
            // A deleted address returns null, so callers must drop their reference. Otherwise the
            // same, now accepted, instance is returned.
            return state == ObjectState.Deleted ? null : instance;
        }

        #endregion

        #region Static Query methods

        /// <summary>
        /// Column order here fixes the ordinals read in Initialize. Inserting or reordering a
        /// column means renumbering every GetXxx call there.
        /// </summary>
        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [CustomerID], [StreetInfo], [CityID], [ZipCode], [Phone], [Mobile], [Fax], [Email], [WebPage], [Latitude], [Longitude], [GPSProvider], [GPSAccuracy] " +
                   "FROM [_Addresses]";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_Addresses]([_Dirty], [CustomerID], [StreetInfo], [CityID], [ZipCode], [Phone], [Mobile], [Fax], [Email], [WebPage], [Latitude], [Longitude], [GPSProvider], [GPSAccuracy]) " +
                   "VALUES (@Dirty, @CustomerID, @StreetInfo, @CityID, @ZipCode, @Phone, @Mobile, @Fax, @Email, @WebPage, @Latitude, @Longitude, @GPSProviderRaw, @GPSAccuracy)";
        }

        private static string GetUpdateQuery()
        {
            // CustomerID appears only in the WHERE clause, so an update cannot move an address to
            // another customer.
            return "UPDATE [_Addresses] SET [_Dirty] = @Dirty, [StreetInfo] = @StreetInfo, [CityID] = @CityID, [ZipCode] = @ZipCode, [Phone] = @Phone, [Mobile] = @Mobile, [Fax] = @Fax, [Email] = @Email, [WebPage] = @WebPage, [Latitude] = @Latitude, [Longitude] = @Longitude, [GPSProvider] = @GPSProviderRaw, [GPSAccuracy] = @GPSAccuracy " +
                   "WHERE [CustomerID] = @CustomerID";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE [_Addresses] WHERE [CustomerID] = @CustomerID";
        }

        #endregion

        #region IDataRecordObject Members

        /// <summary>
        /// Ordinal 1 feeds both `_id` and `_customerID`, because the customer ID doubles as this
        /// row's key. StreetInfo and CityID are read without a DBNull check, so those columns must
        /// hold values. Every other column maps DBNull to null.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _customerID = record.GetInt32(1);
            _streetInfo = record.GetString(2);
            _cityID = record.GetInt32(3);
            _zipCode = record.IsDBNull(4) ? null : record.GetString(4);
            _phone = record.IsDBNull(5) ? null : record.GetString(5);
            _mobile = record.IsDBNull(6) ? null : record.GetString(6);
            _fax = record.IsDBNull(7) ? null : record.GetString(7);
            _email = record.IsDBNull(8) ? null : record.GetString(8);
            _webPage = record.IsDBNull(9) ? null : record.GetString(9);

            _latitude = record.IsDBNull(10) ? (decimal?)null : record.GetDecimal(10);
            _longitude = record.IsDBNull(11) ? (decimal?)null : record.GetDecimal(11);
            // The stored byte is cast straight to the enum. A byte with no named member still
            // becomes an enum value.
            _gpsProvider = record.IsDBNull(12) ? (GeolocationProvider?)null : (GeolocationProvider)record.GetByte(12);
            _gpsAccuracy = record.IsDBNull(13) ? (int?)null : record.GetInt32(13);
        }

        #endregion

        #region IDatabaseObject Members

        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        /// <summary>
        /// Each name here must be one that GetParameterValue answers and that matches an `@`
        /// placeholder in the insert and update queries. GPSProviderRaw stands in for GPSProvider
        /// so the byte form is bound.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new[]
            {
                DirtyProperty,
                CustomerIDProperty,
                StreetInfoProperty,
                CityIDProperty,
                ZipCodeProperty,
                PhoneProperty,
                MobileProperty,
                FaxProperty,
                EmailProperty,
                WebPageProperty,
                LatitudeProperty,
                LongitudeProperty,
                GPSProviderRawProperty,
                GPSAccuracyProperty,
            };
        }

        /// <summary>
        /// Maps each bound name to its current value. CustomerID is supplied through ID, which
        /// returns the same field. Names not listed fall through to the base lookup.
        /// </summary>
        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case CustomerIDProperty:
                    return ID;
                case StreetInfoProperty:
                    return StreetInfo;
                case CityIDProperty:
                    return CityID;
                case ZipCodeProperty:
                    return ZipCode;
                case PhoneProperty:
                    return Phone;
                case MobileProperty:
                    return Mobile;
                case FaxProperty:
                    return Fax;
                case EmailProperty:
                    return Email;
                case WebPageProperty:
                    return WebPage;
                case LatitudeProperty:
                    return Latitude;
                case LongitudeProperty:
                    return Longitude;
                case GPSProviderRawProperty:
                    return GPSProviderRaw;
                case GPSAccuracyProperty:
                    return GPSAccuracy;
                default:
                    return base.GetPropertyValue(propertyName);
            }
        }

        #endregion
    }
}
