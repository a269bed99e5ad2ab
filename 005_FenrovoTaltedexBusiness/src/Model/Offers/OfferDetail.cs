/*
 * Represents one line of an offer, loaded from the _OfferDetails table, where callers can change
 * only the feedback fields and the acceptance flag. Each feedback setter validates its text and
 * raises _saveLog when its value changes. SaveComplete reads that flag, saves the row through the
 * update query built from GetUpdateableProperties and GetParameterValue, and then appends a row to
 * _OfferDetailFeedbacks. Reads go through GetByID or GetList, which fill each instance with
 * Initialize in the column order of GetSelectQuery. OfferDetailCollection saves its items through
 * SaveComplete, so a feedback row is written for each changed line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Text;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Offers
{
    /// <summary>
    /// Every field other than the four feedback values and Accepted is read-only to callers: those
    /// properties have getters only, and their values come from Initialize or the copy constructor.
    /// </summary>
    public class OfferDetail : TaltedexBusinessObject<OfferDetail>, IDatabaseObject, IChildBusinessObject<Offer>
    {
        #region Fields

        private int _offerID;
        private int _lineNo;
        private int _productID;
        private decimal? _currencyEntryPrice;
        private decimal _currencyPrice;
        private int _currencyID;
        private decimal _entryPrice;
        private decimal _price;
        private decimal _vat;
        private int _measureUnitID;
        private decimal _quantity;
        private int _basicMeasureUnitID;
        private decimal _basicQuantity;
        private decimal _discount;
        private int? _deliveryDays;
        private decimal _value;
        private decimal _vatValue;
        private string _comment;
        private int? _priceFeedbackID;
        private string _priceFeedback;
        private int? _deliveryFeedbackID;
        private string _deliveryFeedback;
        private bool _accepted;

        /// <summary>
        /// Set by the four feedback setters whenever the new value differs from the old one, and
        /// read by SaveComplete to decide whether to insert a feedback row; setting Accepted does
        /// not raise it.
        /// </summary>
        private bool _saveLog;

        /// <summary>
        /// Cached product lookup, filled on the first read of Product; the copy constructor does
        /// not copy it, so a clone loads it again on demand.
        /// </summary>
        private ProductInfo _productInfo;

        #endregion

        #region Properties

        public const string OfferIDProperty = "OfferID";
        public const string LineNoProperty = "LineNo";
        public const string ProductIDProperty = "ProductID";
        public const string CurrencyEntryPriceProperty = "CurrencyEntryPrice";
        public const string CurrencyPriceProperty = "CurrencyPrice";
        public const string CurrencyIDProperty = "CurrencyID";
        public const string EntryPriceProperty = "EntryPrice";
        public const string PriceProperty = "Price";
        public const string VATProperty = "VAT";
        public const string MeasureUnitIDProperty = "MeasureUnitID";
        public const string QuantityProperty = "Quantity";
        public const string BasicMeasureUnitIDProperty = "BasicMeasureUnitID";
        public const string BasicQuantityProperty = "BasicQuantity";
        public const string DiscountProperty = "Discount";
        public const string DeliveryDaysProperty = "DeliveryDays";
        public const string ValueProperty = "Value";
        public const string VATValueProperty = "VATValue";
        public const string CommentProperty = "Comment";
        public const string PriceFeedbackIDProperty = "PriceFeedbackID";
        public const string PriceFeedbackProperty = "PriceFeedback";
        public const string DeliveryFeedbackIDProperty = "DeliveryFeedbackID";
        public const string DeliveryFeedbackProperty = "DeliveryFeedback";
        public const string AcceptedProperty = "Accepted";

        #endregion

        #region Constraints

        public const int CommentMaxLength = 100;
        /// <summary>
        /// Upper bound on PriceFeedback and DeliveryFeedback text: a 101-character value gets a
        /// length error, while 100 characters pass.
        /// </summary>
        public const int FeedbackMaxLength = 100;

        #endregion

        #region Construct & initialization

        protected OfferDetail()
        {
        }

        /// <summary>
        /// Copy constructor used by CreateClone; it copies every stored field, including the
        /// pending _saveLog flag, but leaves _productInfo empty.
        /// </summary>
        protected OfferDetail(OfferDetail instance) : base(instance)
        {
            _offerID = instance._offerID;
            _lineNo = instance._lineNo;
            _productID = instance._productID;
            _currencyEntryPrice = instance._currencyEntryPrice;
            _currencyPrice = instance._currencyPrice;
            _currencyID = instance._currencyID;
            _entryPrice = instance._entryPrice;
            _price = instance._price;
            _vat = instance._vat;
            _measureUnitID = instance._measureUnitID;
            _quantity = instance._quantity;
            _basicMeasureUnitID = instance._basicMeasureUnitID;
            _basicQuantity = instance._basicQuantity;
            _discount = instance._discount;
            _deliveryDays = instance._deliveryDays;
            _value = instance._value;
            _vatValue = instance._vatValue;
            _comment = instance._comment;
            _priceFeedbackID = instance._priceFeedbackID;
            _priceFeedback = instance._priceFeedback;
            _deliveryFeedbackID = instance._deliveryFeedbackID;
            _deliveryFeedback = instance._deliveryFeedback;
            _accepted = instance._accepted;
            _saveLog = instance._saveLog;
        }

        #endregion

        #region Public data access (Getters & Setters)

        public int OfferID
        {
            get { return _offerID; }
        }

        public int LineNo
        {
            get { return _lineNo; }
        }

        public int ProductID
        {
            get { return _productID; }
        }

        public decimal? CurrencyEntryPrice
        {
            get { return _currencyEntryPrice; }
        }
        
        public decimal CurrencyPrice
        {
            get { return _currencyPrice; }
        }

        public int CurrencyID
        {
            get { return _currencyID; }
        }

        public decimal EntryPrice
        {
            get { return _entryPrice; }
        }

        public decimal Price
        {
            get { return _price; }
        }

        public decimal VAT
        {
            get { return _vat; }
        }
  
        public int MeasureUnitID
        {
            get { return _measureUnitID; }
        }

        public decimal Quantity
        {
            get { return _quantity; }
        }

        public int BasicMeasureUnitID
        {
            get { return _basicMeasureUnitID; }
        }

        public decimal BasicQuantity
        {
            get { return _basicQuantity; }
        }

        public decimal Discount
        {
            get { return _discount; }
        }

        public int? DeliveryDays
        {
            get { return _deliveryDays; }
        }

        public decimal Value
        {
            get { return _value; }
        }

        public decimal VATValue
        {
            get { return _vatValue; }
        }

        public string Comment
        {
            get { return _comment; }
        }

        public int? PriceFeedbackID
        {
            get { return _priceFeedbackID; }
            set
            {
                // Compares nullable ints, so null to null counts as unchanged and null to 0 counts
                // as a change.
                if (_priceFeedbackID != value)
                    _saveLog = true;

                _priceFeedbackID = value;
                OnPropertyChanged(PriceFeedbackIDProperty);
            }
        }

        public string PriceFeedback
        {
            get { return _priceFeedback; }
            set
            {
                if (_priceFeedback != value)
                    _saveLog = true;

                _priceFeedback = value;
                OnPropertyChanged(PriceFeedbackProperty);

                // Validation runs against the feedback ID present at this moment, and the ID
                // setter does not repeat it, so set the ID before the text. For example, ID 3 with
                // empty text gives a mandatory-field error, while a null ID with empty text clears
                // the error.
                if (_priceFeedbackID != null && String.IsNullOrEmpty(_priceFeedback))
                    SetPropertyError(PriceFeedbackProperty, String.Format(Resources.BusinessObject_MandatoryProperty, GetFriendlyName(PriceFeedbackProperty)));
                else if (!String.IsNullOrEmpty(_priceFeedback) && _priceFeedback.Length > FeedbackMaxLength)
                    SetPropertyError(PriceFeedbackProperty, String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(PriceFeedbackProperty), FeedbackMaxLength));
                else
                    SetPropertyError(PriceFeedbackProperty, String.Empty);
            }
        }

        public int? DeliveryFeedbackID
        {
            get { return _deliveryFeedbackID; }
            set
            {
                if (_deliveryFeedbackID != value)
                    _saveLog = true;

                _deliveryFeedbackID = value;
                OnPropertyChanged(DeliveryFeedbackIDProperty);
            }
        }

        public string DeliveryFeedback
        {
            get { return _deliveryFeedback; }
            set
            {
                if (_deliveryFeedback != value)
                    _saveLog = true;

                _deliveryFeedback = value;
                OnPropertyChanged(DeliveryFeedbackProperty);

                // Same rule as for PriceFeedback: a non-null DeliveryFeedbackID makes the text
                // mandatory, and text longer than FeedbackMaxLength is rejected.
                if (_deliveryFeedbackID != null && String.IsNullOrEmpty(_deliveryFeedback))
                    SetPropertyError(DeliveryFeedbackProperty, String.Format(Resources.BusinessObject_MandatoryProperty, GetFriendlyName(DeliveryFeedbackProperty)));
                else if (!String.IsNullOrEmpty(_deliveryFeedback) && _deliveryFeedback.Length > FeedbackMaxLength)
                    SetPropertyError(DeliveryFeedbackProperty, String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(DeliveryFeedbackProperty), FeedbackMaxLength));
                else
                    SetPropertyError(DeliveryFeedbackProperty, String.Empty);
            }
        }

        public bool Accepted
        {
            get { return _accepted; }
            set
            {
                _accepted = value;
                OnPropertyChanged(AcceptedProperty);

                // Accepting a line requires known delivery days: with _deliveryDays null the error
                // is set, and clearing Accepted removes it. Unlike the feedback setters, this
                // change does not set _saveLog.
                if (_accepted && _deliveryDays == null)
                    SetPropertyError(AcceptedProperty, Resources.OfferDetail_NoDeliveryDaysError);
                else
                    SetPropertyError(AcceptedProperty, String.Empty);
            }
        }

        #endregion

        #region Public references data access

        public ProductInfo Product
        {
            // Loads the product once by ProductID and caches it; since ProductID has no setter,
            // the cached value stays matched to it.
            get { return _productInfo ?? (_productInfo = Fenrovo.Taltedex.Business.Model.Products.ProductInfo.GetByID(ProductID, true)); }
        }

        #endregion

        #region IChildBusinessObject<Offer> Members

        /// <summary>
        /// Only copies the parent's ID into _offerID; no other state changes.
        /// </summary>
        public void SetParent(Offer parent)
        {
            _offerID = parent.ID;
        }
        #endregion

        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            SetParent(parent as Offer);
        }

        #region Static methods

        public static OfferDetail GetByID(int id)
        {
            // Loads one line by its ID through the shared loader, creating the instance with the
            // protected constructor and filling it via Initialize.
            return GetByID(id, () => new OfferDetail(), GetSelectQuery, false);
        }

        public static List<OfferDetail> GetList(IFilterSpecification<OfferDetail> filterSpecification)
        {
            // Results are sorted by LineNo, so lines come back in their order within the offer.
            return GetList(filterSpecification, () => new OfferDetail(), GetSelectQuery, new[] { new PropertySortDescriptor(LineNoProperty) });
        }

        public static List<OfferDetail> GetByOfferID(int offerID)
        {
            // Returns all lines of one offer, ordered by LineNo through GetList.
            return GetList(PropertyEquals(OfferIDProperty, offerID));
        }

        public static OfferDetail Save(OfferDetail instance)
        {
            // An Empty instance is returned as is, without touching the database.
            if (instance.State == ObjectState.Empty)
                return instance;

            // Writes the object through the generic save path, passing DbCounter's next-value
            // function. The row is then reloaded, so the caller gets a new instance rather than
            // the one passed in, or null when no ID comes back.
            int? instanceID = Data.DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);
            return instanceID != null ? GetByID(instanceID.Value) : null;
        }

        public static OfferDetail SaveComplete(OfferDetail instance)
        {
            // Only Edited lines are saved; an instance in any other state is returned unchanged.
            if (instance.State == ObjectState.Edited)
            {
                // The flag is read before Save because Save returns an instance freshly built by
                // Initialize, which never sets _saveLog.
                bool saveLog = instance._saveLog;
                instance = Save(instance);
                if (saveLog)
                {
                    Database database = DataContext.Database;
                    string query = @"INSERT INTO [_OfferDetailFeedbacks]([_Dirty], [OfferDetailID], [FeedbackDate], [VisitID], [PriceFeedbackID], [PriceFeedback], [DeliveryFeedbackID], [DeliveryFeedback], [FeedbackBy]) " +
                                   "VALUES (@Dirty, @ID, @FeedbackDate, @VisitID, @PriceFeedbackID, @PriceFeedback, @DeliveryFeedbackID, @DeliveryFeedback, @FeedbackBy)";
                    // The feedback row is marked dirty and stamped with the current local time,
                    // the current visit and the current employee. Free text is written only when
                    // the matching ID is 0: an ID of 0 with text "late" stores "late", while ID 4
                    // or a null ID stores null for the text.
                    DbParameter[] parameters = new DbParameter[]
                    {
                        DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true),
                        DataContext.Database.CreateParameter("ID", DbType.Int32, instance.ID),
                        DataContext.Database.CreateParameter("FeedbackDate", DbType.DateTime, DateTime.Now),
                        DataContext.Database.CreateParameter("VisitID", DbType.Int32, ApplicationContext.Current.CurrentVisit.ID),
                        DataContext.Database.CreateParameter(PriceFeedbackIDProperty, DbType.Int32, instance.PriceFeedbackID),
                        DataContext.Database.CreateParameter(PriceFeedbackProperty, DbType.String, instance.PriceFeedbackID == 0 ? instance.PriceFeedback : null),
                        DataContext.Database.CreateParameter(DeliveryFeedbackIDProperty, DbType.Int32, instance.DeliveryFeedbackID),
                        DataContext.Database.CreateParameter(DeliveryFeedbackProperty, DbType.String, instance.DeliveryFeedbackID == 0 ? instance.DeliveryFeedback : null),
                        DataContext.Database.CreateParameter("FeedbackBy", DbType.Int32, ApplicationContext.Current.CurrentEmployeeInfo.ID),
                    };

                    database.ExecuteNonQuery(query, parameters);
                    // Clears the flag on the reloaded instance that goes back to the caller.
                    instance._saveLog = false;
                }
            }
            return instance;
        }

        #endregion

        /// <summary>
        /// Column indexes follow the SELECT list in GetSelectQuery exactly, from 0 for _Dirty and 1
        /// for ID up to 24 for Accepted, so reordering either side breaks the mapping. Columns 5,
        /// 16 and 19 to 23 may be NULL and map to null; the others are read directly. _saveLog and
        /// _productInfo keep their defaults.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _offerID = record.GetInt32(2);
            _lineNo = record.GetInt32(3);
            _productID = record.GetInt32(4);
            _currencyEntryPrice = !record.IsDBNull(5) ? record.GetDecimal(5) : (decimal?)null;
            _currencyPrice = record.GetDecimal(6);
            _currencyID = record.GetInt32(7);
            _entryPrice = record.GetDecimal(8);
            _price = record.GetDecimal(9);
            _vat = record.GetDecimal(10);
            _measureUnitID = record.GetInt32(11);
            _quantity = record.GetDecimal(12);
            _basicMeasureUnitID = record.GetInt32(13);
            _basicQuantity = record.GetDecimal(14);
            _discount = record.GetDecimal(15);
            _deliveryDays = !record.IsDBNull(16) ? record.GetInt32(16) : (int?)null;
            _value = record.GetDecimal(17);
            _vatValue = record.GetDecimal(18);
            _comment = !record.IsDBNull(19) ? record.GetString(19) : null;
            _priceFeedbackID = !record.IsDBNull(20) ? record.GetInt32(20) : (int?)null;
            _priceFeedback = !record.IsDBNull(21) ? record.GetString(21) : null;
            _deliveryFeedbackID = !record.IsDBNull(22) ? record.GetInt32(22) : (int?)null;
            _deliveryFeedback = !record.IsDBNull(23) ? record.GetString(23) : null;
            _accepted = record.GetBoolean(24);
        }

        private static string GetSelectQuery()
        {
            return @"SELECT [_Dirty], [ID], [OfferID], [LineNo], [ProductID], [CurrencyEntryPrice], [CurrencyPrice], [CurrencyID], [EntryPrice], [Price], [VAT], 
                   [MeasureUnitID], [Quantity], [BasicMeasureUnitID], [BasicQuantity], [Discount], [DeliveryDays], [Value], [VATValue], [Comment], 
                   [PriceFeedbackID], [PriceFeedback], [DeliveryFeedbackID], [DeliveryFeedback], [Accepted] FROM [_OfferDetails]";
        }

        private static string GetInsertQuery()
        {
            return string.Empty;
        }

        private static string GetUpdateQuery()
        {
            // Writes only the dirty flag, the four feedback columns and Accepted, matching the row
            // on ID; the parameter names match the names returned by GetUpdateableProperties.
            return "UPDATE [_OfferDetails] SET [_Dirty] = @Dirty, [PriceFeedbackID] = @PriceFeedbackID, [PriceFeedback] = @PriceFeedback, " +
                "[DeliveryFeedbackID] = @DeliveryFeedbackID, [DeliveryFeedback] = @DeliveryFeedback, [Accepted] = @Accepted WHERE [ID] = @ID";
        }

        private static string GetDeleteQuery()
        {
            return string.Empty;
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
            // Lists the seven properties whose values feed the update parameters; each is resolved
            // through GetParameterValue.
            return new string[] { "ID", DirtyProperty, PriceFeedbackIDProperty, PriceFeedbackProperty, DeliveryFeedbackIDProperty, DeliveryFeedbackProperty, AcceptedProperty };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case "ID":
                    return ID;
                case PriceFeedbackIDProperty:
                    return PriceFeedbackID;
                case PriceFeedbackProperty:
                    // Mirrors the rule in SaveComplete: the text is sent only when the ID is
                    // exactly 0, and a null ID compares unequal to 0, so it sends null.
                    return PriceFeedbackID == 0 ? PriceFeedback : null;
                case DeliveryFeedbackIDProperty:
                    return DeliveryFeedbackID;
                case DeliveryFeedbackProperty:
                    return DeliveryFeedbackID == 0 ? DeliveryFeedback : null;
                case AcceptedProperty:
                    return Accepted;

                default:
                    // Any other name falls back to the base class's property lookup.
                    return GetPropertyValue(propertyName);
            }
        }


        protected override OfferDetail CreateClone()
        {
            return new OfferDetail(this);
        }
    }

    /// <summary>
    /// Collection of an offer's lines, bound to the parent Offer passed to its constructors.
    /// </summary>
    public class OfferDetailCollection : TaltedexBusinessObjectCollection<Offer, OfferDetail>
    {
        public OfferDetailCollection(Offer offer)
            : base(offer)
        {
        }

        public OfferDetailCollection(Offer offer, BindingList<OfferDetail> details)
            : base(offer, details)
        {
        }

        protected override OfferDetail SaveItem(OfferDetail item)
        {
            // Routing through SaveComplete means that saving the collection also writes feedback
            // rows for lines whose feedback changed.
            return OfferDetail.SaveComplete(item);
        }

        public OfferDetailCollection DeepClone()
        {
            // Builds a new collection with the same parent around a deep copy of the inner list,
            // cast back to BindingList<OfferDetail>.
            return new OfferDetailCollection(_parent, InnerList.DeepClone() as BindingList<OfferDetail>);
        }
    }
}
