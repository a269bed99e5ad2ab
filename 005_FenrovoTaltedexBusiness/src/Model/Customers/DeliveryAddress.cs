/*
 * Models a customer's delivery address as an editable business object. Setters raise change
 * notifications and check lengths, and three cached values (City text, DeliveryInfo and the GPS
 * point) are reset whenever their inputs change. Raw fields round-trip through JSON under their
 * field names. SQL text plus a property-to-parameter map drive saving, and the static factories
 * load rows through GetSelectQuery and Initialize, which read columns by position.
 * DeliveryAddressCollection holds one customer's addresses, renumbers Position after adds and
 * deletes, and clears IsDefault on other addresses when one becomes default.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
  #region DeliveryAddress Object

  public class DeliveryAddress: NamedBusinessObject<DeliveryAddress>, IChildBusinessObject<Customer>, IEntityBO, IDatabaseObject
  {
    /// <summary>
    /// The owning customer's ID, set through SetParent or CreateNew.
    /// </summary>
    private int _customerID;
    /// <summary>
    /// The address's 1-based place in its DeliveryAddressCollection; OnListChanged rewrites it.
    /// </summary>
    private byte _position;
    private string _streetInfo;
    private int _cityID;
    private string _phone;

    private decimal? _latitude;
    private decimal? _longitude;
    /// <summary>
    /// Kept as a nullable enum; GPSProviderRaw exposes it as a byte for the database.
    /// </summary>
    private GeolocationProvider? _gpsProvider;
    private int? _gpsAccuracy;

    /// <summary>
    /// Cache for Coordinate2D; null means the next read rebuilds it from latitude and longitude.
    /// </summary>
    private GpsPoint _coordinate2D;

    private City _city;

    /// <summary>
    /// Null means recompute on next read; setters of the inputs set it back to null.
    /// </summary>
    private string _locationInfo;
    private string _deliveryInfo;

    #region	Properties

    public const string CustomerIDProperty = "CustomerID";
    public const string PositionProperty = "Position";
    public const string StreetInfoProperty = "StreetInfo";
    public const string CityIDProperty = "CityID";
    public const string PhoneProperty = "Phone";
    public const string LatitudeProperty = "Latitude";
    public const string LongitudeProperty = "Longitude";
    public const string Coordinate2DProperty = "Coordinate2D";
    public const string GPSProviderProperty = "GPSProvider";
    public const string GPSProviderRawProperty = "GPSProviderRaw";
    public const string GPSAccuracyProperty = "GPSAccuracy";

    public const string LocationInfoProperty = "LocationInfo";

    public const string DeliveryInfoProperty = "DeliveryInfo";

    #endregion

    #region Constructors

    protected DeliveryAddress()
    {
      // This constructor is only used indirectly by Initialize
    }

    /// <summary>
    /// Copy constructor used by CreateClone. City is deep-cloned so the copy does not share it. The
    /// cached LocationInfo and DeliveryInfo are left null and are recomputed on demand.
    /// </summary>
    protected DeliveryAddress(DeliveryAddress instance)
      : base(instance)
    {
      _customerID = instance._customerID;
      _position = instance._position;
      _streetInfo = instance._streetInfo;
      _cityID = instance._cityID;
      _phone = instance._phone;
      _latitude = instance._latitude;
      _longitude = instance._longitude;
      _coordinate2D = instance._coordinate2D;
      _gpsProvider = instance._gpsProvider;
      _gpsAccuracy = instance._gpsAccuracy;
      if (instance._city != null)
      {
        _city = instance._city.DeepClone();
      }
    }

    #endregion

    #region Public Properties

    [EditableProperty(CustomerIDProperty)]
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

    public byte Position
    {
      get { return _position; }
      set
      {
        // Assigned without a change notification.
        if (_position != value)
        {
          _position = value;
        }
      }
    }

    public const int StreetInfoMaxLength = 100;
    [Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "BusinessObject_CantBeEmpty")]
    [StringLength(StreetInfoMaxLength, ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "BusinessObject_InvalidPropertyLength")]
    [EditableProperty(StreetInfoProperty)]
    public string StreetInfo
    {
      get { return _streetInfo; }
      set
      {
        if (_streetInfo != value)
        {
          _streetInfo = value;
          // The attributes declare the rule, and the setter also checks it at once. A
          // 101-character value is still stored but records a length error, and any shorter value
          // clears the error with an empty string.
          if ((!string.IsNullOrEmpty(_streetInfo)) && (_streetInfo.Length > StreetInfoMaxLength))
          {
            SetPropertyError(StreetInfoProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(StreetInfoProperty), StreetInfoMaxLength));
          }
          else
          {
            SetPropertyError(StreetInfoProperty, string.Empty);
          }
          OnPropertyChanged(StreetInfoProperty);
          // DeliveryInfo embeds the street, so its cache is dropped and a change is raised for it
          // too.
          _deliveryInfo = null;
          OnPropertyChanged(DeliveryInfoProperty);
        }
      }
    }

    [Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "BusinessObject_CantBeEmpty")]
    [EditableProperty(CityIDProperty)]
    public int CityID
    {
      get { return _cityID; }
      set
      {
        if (_cityID != value)
        {
          _cityID = value;
          // City, LocationInfo and DeliveryInfo all derive from the city ID, so every cache is
          // dropped and listeners are told.
          _city = null;
          _locationInfo = null;
          OnPropertyChanged(CityIDProperty);
          OnPropertyChanged(LocationInfoProperty);

          _deliveryInfo = null;
          OnPropertyChanged(DeliveryInfoProperty);
        }
      }
    }

    public const int PhoneMaxLength = 50;
    [EditableProperty(PhoneProperty)]
    public string Phone
    {
      get { return _phone; }
      set
      {
        if (_phone != value)
        {
          _phone = value;
          // Same rule as StreetInfo with a 50-character limit; the phone is optional, so null or
          // empty is accepted.
          if ((!string.IsNullOrEmpty(_phone)) && (_phone.Length > PhoneMaxLength))
          {
            SetPropertyError(PhoneProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, TaltedexBusinessObject<Contact>.GetFriendlyName(PhoneProperty), PhoneMaxLength));
          }
          else
          {
            SetPropertyError(PhoneProperty, string.Empty);
          }
          OnPropertyChanged(PhoneProperty);
          _deliveryInfo = null;
          OnPropertyChanged(DeliveryInfoProperty);
        }
      }
    }

    public City City
    {
      // Loads the city by ID on first read and keeps it. If GetByID gives null, the lookup repeats
      // on every read.
      get { return _city ?? (_city = City.GetByID(CityID)); }
    }

    public string LocationInfo
    {
      get
      {
        if (_locationInfo == null)
        {
          // Gives "City, County", just "City" when there is no county, or an empty string when
          // there is no city. The empty string is cached too, so the lookup is not retried until
          // CityID or SetCity resets it.
          StringBuilder sb = new StringBuilder();
          if (City != null)
          {
            sb.Append(City.Name);
            County county = City.County;
            if (county != null)
            {
              sb.AppendFormat(", {0}", county.Name);
            }
          }
          _locationInfo = sb.ToString();
        }
        return _locationInfo;
      }
    }

    public string DeliveryInfo
    {
      get
      {
        if (_deliveryInfo == null)
        {
          _deliveryInfo = GetDeliveryInfo();
        }

        return _deliveryInfo;
      }
    }

    [EditableProperty(LatitudeProperty)]
    public decimal? Latitude
    {
      get { return _latitude; }
      set
      {
        if (_latitude != value)
        {
          _latitude = value;
          _coordinate2D = null;
          OnPropertyChanged(LatitudeProperty);
        }
      }
    }

    [EditableProperty(LongitudeProperty)]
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
      // Built lazily from Latitude and Longitude, with NaN for a missing part. Setting Latitude or
      // Longitude resets this cache.
      get { return _coordinate2D ?? (_coordinate2D = new GpsPoint(_latitude.HasValue ? (double)_latitude.Value : double.NaN, _longitude.HasValue ? (double)_longitude.Value : double.NaN)); }
      set
      {
        // Equals here is the static object.Equals, so null on either side compares without
        // throwing.
        if (!Equals(_coordinate2D, value))
        {
          _coordinate2D = value;
          // A point overwrites both stored coordinates, and null clears both. Convert.ToDecimal
          // throws OverflowException for NaN, so a point that the getter built from a missing part
          // cannot be assigned back.
          if (_coordinate2D != null)
          {
            _latitude = Convert.ToDecimal(_coordinate2D.Latitude);
            _longitude = Convert.ToDecimal(_coordinate2D.Longitude);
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
      // Null when no provider is set, otherwise the enum's byte value; this is what the
      // GPSProvider column is saved from.
      get { return _gpsProvider.HasValue ? (byte)_gpsProvider : (byte?)null; }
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

    #endregion

    #region Private Methods

    /// <summary>
    /// Joins the street, location and phone with ", ", skipping an empty location or phone. For
    /// street "S", location "C, K" and phone "P" the result is "S, C, K, P". A null street starts
    /// the builder empty.
    /// </summary>
    private string GetDeliveryInfo()
    {
      var sb = new StringBuilder(StreetInfo);

      if (!string.IsNullOrEmpty(LocationInfo))
      {
        sb.AppendFormat(", {0}", LocationInfo);
      }

      if (!string.IsNullOrEmpty(Phone))
      {
        sb.AppendFormat(", {0}", Phone);
      }

      // Cut to at most 255 characters; shorter text is returned whole.
      return sb.ToString(0 ,Math.Min(255 ,sb.Length));
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Sets the fields directly, with no change notifications and no validation. A null city throws
    /// when city.ID is read. Both text caches are cleared because they depend on the city.
    /// </summary>
    public void SetCity(City city)
    {
      _cityID = city.ID;
      _city = city;
      _locationInfo = null;
      _deliveryInfo = null;
    }

    public void UpdateFrom(GeolocationInfo geolocationInfo)
    {
      // The four assignments are grouped in one BeginEdit/EndEdit edit. The point cache is reset
      // even if the coordinates were unchanged, so the next read rebuilds it.
      BeginEdit();
      Latitude = geolocationInfo.Latitude;
      Longitude = geolocationInfo.Longitude;
      GPSAccuracy = geolocationInfo.Accuracy == null? (int?)null : Convert.ToInt32(geolocationInfo.Accuracy);
      GPSProvider = geolocationInfo.Provider;
      _coordinate2D = null;
      EndEdit();
    }

    /// <summary>
    /// Coordinate2D is assigned last, so its setter rewrites latitude and longitude from the point.
    /// When the source has no latitude or longitude, the cached point is cleared instead.
    /// </summary>
    public void UpdateLocationFrom(DeliveryAddress deliveryAddress)
    {
      Latitude = deliveryAddress.Latitude;
      Longitude = deliveryAddress.Longitude;
      GPSAccuracy = deliveryAddress.GPSAccuracy;
      GPSProvider = deliveryAddress.GPSProvider;
      if (deliveryAddress.Latitude.HasValue && deliveryAddress.Longitude.HasValue) Coordinate2D = deliveryAddress.Coordinate2D;
      else _coordinate2D = null;
    }

    protected override DeliveryAddress CreateClone()
    {
      return new DeliveryAddress(this);
    }
    #endregion

    #region IEntityBO Members

    public EntityType EntityType => EntityType.DeliveryAddress;
    /// <summary>
    /// An address counts as new until it is synchronized. HasChanges is true in any state other
    /// than Clean.
    /// </summary>
    public bool IsNew => !IsSynchronized;

    public bool HasChanges()
    {
      return State != ObjectState.Clean;
    }
    #endregion

    #region IChildBusinessObject Members

    /// <summary>
    /// A parent passed through the non-generic interface that is not a Customer becomes null here,
    /// and reading parent.ID then throws NullReferenceException.
    /// </summary>
    public void SetParent(Customer parent)
    {
      CustomerID = parent.ID;
    }

    void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
    {
      SetParent(parent as Customer);
    }

    #endregion

    /// <summary>
    /// Writes only the raw fields, under their field names through nameof, so renaming a field
    /// changes the JSON key. City and the cached texts are not written and are rebuilt after
    /// reading.
    /// </summary>
    protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
    {
      base.OnWriteJson(writer);
      writer.WritePropertyValue(nameof(_customerID), _customerID);
      writer.WritePropertyValue(nameof(_position), _position);
      writer.WritePropertyValue(nameof(_streetInfo), _streetInfo);
      writer.WritePropertyValue(nameof(_cityID), _cityID);
      writer.WritePropertyValue(nameof(_phone), _phone);
      writer.WritePropertyValue(nameof(_latitude), _latitude);
      writer.WritePropertyValue(nameof(_longitude), _longitude);
      writer.WritePropertyValue(nameof(_gpsProvider), _gpsProvider);
      writer.WritePropertyValue(nameof(_gpsAccuracy), _gpsAccuracy);
    }

    protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
    {
      // Keys must match the names written by OnWriteJson; any other key goes to the base class.
      switch (currentProperty)
      {
        case nameof(_customerID):
          reader.ReadPropertyValue(ref _customerID);
          break;
        case nameof(_position):
          reader.ReadPropertyValue(ref _position);
          break;
        case nameof(_streetInfo):
          reader.ReadPropertyValue(ref _streetInfo);
          break;
        case nameof(_cityID):
          reader.ReadPropertyValue(ref _cityID);
          break;
        case nameof(_phone):
          reader.ReadPropertyValue(ref _phone);
          break;
        case nameof(_latitude):
          reader.ReadPropertyValue(ref _latitude);
          break;
        case nameof(_longitude):
          reader.ReadPropertyValue(ref _longitude);
          break;
        case nameof(_gpsProvider):
          reader.ReadPropertyValue(ref _gpsProvider);
          break;
        case nameof(_gpsAccuracy):
          reader.ReadPropertyValue(ref _gpsAccuracy);
          break;
        default:
          base.OnReadJson(reader, currentProperty);
          break;
      }
    }

    #region Factory Methods

    public static DeliveryAddress CreateNew(int customerID)
    {
      // A new, dirty address with "?" as a placeholder street so the Required rule passes. CityID
      // stays 0 if there is no default city.
      DeliveryAddress item = new DeliveryAddress
      {
        OriginalState = ObjectState.New,
        Dirty = true,
        _customerID = customerID,
        _streetInfo = "?"
      };

      City defaultCity = City.GetDefault();

      if (defaultCity != null)
      {
        item._cityID = defaultCity.ID;
      }

      return item;
    }

    /// <summary>
    /// Leaves CustomerID and CityID at 0; the collection sets the customer through SetParent on
    /// add.
    /// </summary>
    public static DeliveryAddress CreateNew()
    {
      DeliveryAddress item = new DeliveryAddress
                             {
                               OriginalState = ObjectState.New,
                               Dirty = true,
                               _streetInfo = "?"
                             };
      return item;
    }

    public static DeliveryAddress GetByID(int id)
    {
      return GetByID(id, () => new DeliveryAddress(), GetSelectQuery, false);
    }

    public static BindingList<DeliveryAddress> GetByFilter(IFilterSpecification<DeliveryAddress> filterSpecification)
    {
      return GetByFilter(filterSpecification, () => new DeliveryAddress(), GetSelectQuery);
    }

    /// <summary>
    /// Returns only active addresses. GetCustomerDefault returns the first default address, or null
    /// when there is none.
    /// </summary>
    public static BindingList<DeliveryAddress> GetByCustomer(int customerID)
    {
      return GetByFilter(PropertyEquals(CustomerIDProperty, customerID).And(ActiveObjectFilter));
    }

    public static DeliveryAddress GetCustomerDefault(int customerID)
    {
      return GetByFilter(PropertyEquals(CustomerIDProperty, customerID).And(DefaultObjectFilter)).FirstOrDefault();
    }

    public static DeliveryAddress Save(DeliveryAddress instance)
    {

      // A Clean instance is returned as it is, without touching the database.
      if (instance.State == ObjectState.Clean)
      {
        return instance;
      }
      // New IDs come from DbCounter. A null result means the save failed and null is returned.
      // Otherwise a freshly loaded copy is returned, not the instance passed in, so callers must
      // use the return value.
      int? result = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);
      if (!result.HasValue) return null;

      return GetByID(result.Value);
    }

    #endregion

    #region Protected Members

    private static string GetSelectQuery()
    {
      // Column order must match the ordinals read in Initialize, from 0 for _Dirty to 11 for
      // StatusMask.
      return "SELECT [_Dirty], [ID], [CustomerID], [Position], [StreetInfo], [CityID], [Phone], [Latitude], [Longitude], [GPSProvider], [GPSAccuracy], [StatusMask] " +
             "FROM [_DeliveryAddresses]";
    }

    private static string GetInsertQuery()
    {
      return "INSERT INTO [_DeliveryAddresses]" +
             "([_Dirty], [ID], [CustomerID], [Position], [StreetInfo], [CityID], [Phone], [Latitude], [Longitude], [GPSProvider], [GPSAccuracy], [StatusMask]) " +
             "VALUES (@Dirty, @ID, @CustomerID, @Position, @StreetInfo, @CityID, @Phone, @Latitude, @Longitude, @GPSProviderRaw, @GPSAccuracy, @StatusMask)";
    }

    private static string GetUpdateQuery()
    {
      return "UPDATE [_DeliveryAddresses] SET [_Dirty] = @Dirty, [CustomerID] = @CustomerID, [Position] = @Position, [StreetInfo] = @StreetInfo, [CityID] = @CityID, " +
             "[Phone] = @Phone, [Latitude] = @Latitude, [Longitude] = @Longitude, [GPSProvider] = @GPSProviderRaw, [GPSAccuracy] = @GPSAccuracy, [StatusMask] = @StatusMask WHERE [ID] = @ID";
    }

    private static string GetDeleteQuery()
    {
      return "DELETE FROM [_DeliveryAddresses] WHERE [ID] = @ID";
    }

    /// <summary>
    /// Reads by ordinal in GetSelectQuery's order. Columns 6 to 10 may be NULL and are checked
    /// first; the other columns are read directly.
    /// </summary>
    protected override void Initialize(IDataRecord record)
    {
      _dirty = record.GetBoolean(0);
      _id = record.GetInt32(1);
      _customerID = record.GetInt32(2);
      _position = record.GetByte(3);
      _streetInfo = record.GetString(4);
      _cityID = record.GetInt32(5);
      _phone = record.IsDBNull(6) ? null : record.GetString(6);
      _latitude = record.IsDBNull(7) ? (decimal?)null : record.GetDecimal(7);
      _longitude = record.IsDBNull(8) ? (decimal?)null : record.GetDecimal(8);
      _gpsProvider = record.IsDBNull(9) ? (GeolocationProvider?)null : (GeolocationProvider?) record.GetByte(9);
      _gpsAccuracy = record.IsDBNull(10) ? (int?)null : record.GetInt32(10);
      
      // The status mask is stored as one byte and cast to the flags enum.
      _statusMask = (StatusMaskFlags)record.GetByte(11);
    }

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

    string[] IDatabaseObject.GetUpdateableProperties()
    {
      // Each name here is looked up in GetParameterValue to bind a parameter. GPSProviderRaw is
      // listed instead of GPSProvider so the byte is sent, and names without their own case, such
      // as StatusMaskProperty, fall to GetPropertyValue.
      return new[]
             {
               DirtyProperty,
               "ID",
               CustomerIDProperty,
               PositionProperty,
               StreetInfoProperty,
               CityIDProperty,
               PhoneProperty,
               LatitudeProperty,
               LongitudeProperty,
               GPSProviderRawProperty,
               GPSAccuracyProperty,
               StatusMaskProperty
             };
    }
    object IDatabaseObject.GetParameterValue(string propertyName)
    {
      switch (propertyName)
      {
        case DirtyProperty:
          return Dirty;
        case "ID":
          return ID;
        case CustomerIDProperty:
          return CustomerID;
        case PositionProperty:
          return Position;
        case StreetInfoProperty:
          return StreetInfo;
        case CityIDProperty:
          return CityID;
        case PhoneProperty:
          return Phone;
        case LatitudeProperty:
          return Latitude;
        case LongitudeProperty:
          return Longitude;
        case GPSProviderRawProperty:
          return GPSProviderRaw;
        case GPSAccuracyProperty:
          return GPSAccuracy;
        default:
          return GetPropertyValue(propertyName);
      }
    }

    #endregion
  }

  public class DeliveryAddressCollection : TaltedexBusinessObjectCollection<Customer, DeliveryAddress>, IDeepCloneable<DeliveryAddressCollection>
  {
    public DeliveryAddressCollection(Customer customer)
      : base(customer)
    {

    }

    public DeliveryAddressCollection(Customer customer, BindingList<DeliveryAddress> deliveryAddresses)
      : base(customer, deliveryAddresses)
    {

    }

    protected override void OnListChanged(ListChangedEventArgs e)
    {
      // Renumbers after an add or delete so positions run 1 to Count in list order. Removing the
      // second of three turns positions 1, 3 into 1, 2. Convert.ToByte throws OverflowException
      // past 255 items.
      if ((e.ListChangedType == ListChangedType.ItemAdded) || (e.ListChangedType == ListChangedType.ItemDeleted))
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].Position != i + 1)
          {
            this[i].Position = Convert.ToByte(i + 1);
          }
        }
      }

      if ((e.ListChangedType == ListChangedType.ItemAdded) || (e.ListChangedType == ListChangedType.ItemChanged))
      {
        if (e.NewIndex > -1)
        {
          // When the added or changed item is default, every other default address with a
          // different DeliveryInfo loses the flag. Addresses with the same text keep it.
          if (this[e.NewIndex]?.IsDefault == true)
          {
            foreach (
              DeliveryAddress da in
                this.Where(
                  a =>
                  a.IsDefault && (a.DeliveryInfo != this[e.NewIndex].DeliveryInfo)))
            {
              da.IsDefault = false;
            }
          }
        }
      }

      base.OnListChanged(e);
    }

    protected override DeliveryAddress SaveItem(DeliveryAddress item)
    {
      return DeliveryAddress.Save(item);
    }

    /// <summary>
    /// Returns the first default address's text, or null when none is default.
    /// </summary>
    public string GetDefaultDeliveryInfo()
    {
      return GetByFilter(DeliveryAddress.DefaultObjectFilter).FirstOrDefault()?.DeliveryInfo;
    }

    /// <summary>
    /// With an old address, it finds the item whose DeliveryInfo equals the old one's. A syncing
    /// replacement is saved and the old item is removed. Otherwise the found slot is overwritten,
    /// and if no item matches, the new address is added.
    /// </summary>
    public void AddOrReplaceItem(DeliveryAddress oldDeliveryAddress, DeliveryAddress newDeliveryAddress)
    {
      if (oldDeliveryAddress != null)
      {
        // Replace old delivery address with new one
        int i = InnerList.IndexOf(GetByFilter(DeliveryAddress.PropertyEquals(DeliveryAddress.DeliveryInfoProperty, oldDeliveryAddress.DeliveryInfo)).FirstOrDefault());

        if (newDeliveryAddress.State == ObjectState.Syncing)
        {
          // A syncing replacement is written straight to the database and is not put into the
          // list; only the old item leaves it.
          DeliveryAddress.Save(newDeliveryAddress);
          if (i >= 0) RemoveAt(i);
        }
        else
        {
          if (i >= 0) this[i] = newDeliveryAddress;
          else
          {
            // The parent is set before Add so the new address gets the customer's ID.
            newDeliveryAddress.SetParent(_parent);
            Add(newDeliveryAddress);
          }
        }
      }
      else
      {
        // Add new delivery address
        newDeliveryAddress.SetParent(_parent);
        Add(newDeliveryAddress);
      }
    }

    public DeliveryAddressCollection DeepClone()
    {
      // Clones the addresses but keeps the same parent customer.
      return new DeliveryAddressCollection(_parent, InnerList.DeepClone() as BindingList<DeliveryAddress>);
    }
  }
  #endregion
}
