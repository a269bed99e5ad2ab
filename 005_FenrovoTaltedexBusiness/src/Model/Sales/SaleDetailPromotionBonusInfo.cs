/*
 * Holds one promotion bonus record for a sale detail line, stored in the [_SaleDetailsBonusInfo]
 * table and keyed by SaleDetailID. A record is created in one of two ways: GenerateFrom copies a
 * UDetailPromotionBonusInfo into a new dirty object, while GetBySaleDetailID and
 * GetUnfinishedByUDetailID read a row and fill the fields through Initialize. The unfinished path
 * reads the [_UDetailsPromotionBonusInfo] table instead and sets IsUnfinished. For returns, both
 * GenerateFrom and the unfinished read flip the sign of Value and Quantity. Save passes the object
 * to the database layer, which uses the IDatabaseObject members below to get the SQL and a value
 * for each named parameter.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
    #region class SaleDetailPromotionBonusInfo

    public class SaleDetailPromotionBonusInfo : TaltedexBusinessObject<SaleDetailPromotionBonusInfo>, IDatabaseObject
    {
        #region PropertyNameContants

        public const String SaleDetailIDProperty = "SaleDetailID";

        public const String PromotionIDProperty = "PromotionID";

        public const String PercentProperty = "Percent";

        public const String ValueProperty = "Value";

        public const String QuantityProperty = "Quantity";

        public const String CounterProperty = "Counter";

        public const String MarkOutProperty = "MarkOut";

        #endregion

        #region Fields

        private Int32 _saleDetailID;
        private Int32 _promotionID;
        private Decimal _percent;
        private Decimal _value;
        private Decimal _quantity;
        private Int32 _counter;
        private DiscountMarkOutMode _markOut;
        /// <summary>
        /// Set only by GetUnfinishedByUDetailID and copied by the clone constructor; there is no
        /// setter, and Initialize never touches it.
        /// </summary>
        private Boolean _isUnfinished;

        #endregion

        #region Constructors

        protected SaleDetailPromotionBonusInfo()
        {
            
        }

        /// <summary>
        /// Copy constructor used by CreateClone; after the base constructor runs on the same
        /// instance it copies every field of this class, including the read-only unfinished flag.
        /// </summary>
        protected SaleDetailPromotionBonusInfo(SaleDetailPromotionBonusInfo instance) : base(instance)
        {
            _saleDetailID = instance._saleDetailID;
            _promotionID = instance._promotionID;
            _percent = instance._percent;
            _value = instance._value;
            _quantity = instance._quantity;
            _counter = instance._counter;
            _markOut = instance._markOut;
            _isUnfinished = instance._isUnfinished;
        }
        
        #endregion

        #region Properties

        public Int32 SaleDetailID
        {
            get { return _saleDetailID; }
            set
            {
                // A value is stored only if it differs from the current one and OnPropertyChanging
                // accepts it; value goes by ref, so the handler may replace it before it is
                // stored. The other setters follow the same pattern.
                if (_saleDetailID != value && OnPropertyChanging(SaleDetailIDProperty, ref value))
                {
                    _saleDetailID = value;
                    OnPropertyChanged(SaleDetailIDProperty);
                }
            }
        }

        public Int32 PromotionID
        {
            get { return _promotionID; }
            set
            {
                if (_promotionID != value && OnPropertyChanging(PromotionIDProperty, ref value))
                {
                    _promotionID = value;
                    OnPropertyChanged(PromotionIDProperty);
                }
            }
        }

        public Decimal Percent
        {
            get { return _percent; }
            set
            {
                if (_percent != value && OnPropertyChanging(PercentProperty, ref value))
                {
                    _percent = value;
                    OnPropertyChanged(PercentProperty);
                }
            }
        }

        public Decimal Value
        {
            get { return _value; }
            set
            {
                if (_value != value && OnPropertyChanging(ValueProperty, ref value))
                {
                    _value = value;
                    OnPropertyChanged(ValueProperty);
                }
            }
        }

        public Decimal Quantity
        {
            get { return _quantity; }
            set
            {
                if (_quantity != value && OnPropertyChanging(QuantityProperty, ref value))
                {
                    _quantity = value;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        public Int32 Counter
        {
            get { return _counter; }
            set
            {
                if (_counter != value && OnPropertyChanging(CounterProperty, ref value))
                {
                    _counter = value;
                    OnPropertyChanged(CounterProperty);
                }
            }
        }

        public DiscountMarkOutMode MarkOut
        {
            get { return _markOut; }
            set
            {
                if (_markOut != value && OnPropertyChanging(MarkOutProperty, ref value))
                {
                    _markOut = value;
                    OnPropertyChanged(MarkOutProperty);
                }
            }
        }

        public Boolean IsUnfinished
        {
            get { return _isUnfinished; }
        }
        
        #endregion

        #region Methods

        protected override SaleDetailPromotionBonusInfo CreateClone()
        {
            return new SaleDetailPromotionBonusInfo(this);
        }

        /// <summary>
        /// Builds a new dirty object whose original state is New, going through the property
        /// setters so change notifications fire. For a return, Value and Quantity are negated:
        /// 12.50 and 3 become -12.50 and -3, while Percent and Counter are copied as they are.
        /// SaleDetailID is not set here and stays zero until a caller assigns it.
        /// </summary>
        public static SaleDetailPromotionBonusInfo GenerateFrom(UDetailPromotionBonusInfo uBonusInfo, Boolean isReturn)
        {
            return new SaleDetailPromotionBonusInfo
                       {
                           OriginalState = ObjectState.New,
                           Dirty = true,
                           PromotionID = uBonusInfo.PromotionID,
                           Percent = uBonusInfo.Percent,
                           Value = uBonusInfo.Value * (isReturn ? -1 : 1),
                           Quantity = uBonusInfo.Quantity * (isReturn ? -1 : 1),
                           Counter = uBonusInfo.Counter,
                           MarkOut = uBonusInfo.MarkOut,
                       };
        }

        public static SaleDetailPromotionBonusInfo GetBySaleDetailID(int saleDetailID)
        {
            // Returns the first [_SaleDetailsBonusInfo] row with this SaleDetailID, or null when
            // there is none; any further matches are ignored.
            return GetByFilter(PropertyEquals(SaleDetailIDProperty, saleDetailID), () => new SaleDetailPromotionBonusInfo(), GetSelectQuery).FirstOrDefault();
        }

        public static SaleDetailPromotionBonusInfo GetUnfinishedByUDetailID(int uDetailID, bool isReturn)
        {
            // The filter names the real UDetailID column because an SQL WHERE clause cannot use a
            // select-list alias; the id is bound as a typed Int32 parameter.
            var query = GetUnfinishedSelectQuery() + " WHERE [UDetailID] = @uDetailID";
            var parameters = new[] {DataContext.Database.CreateParameter("uDetailID", DbType.Int32, uDetailID)};

            SaleDetailPromotionBonusInfo result = null;

            using (var reader = DataContext.Database.ExecuteReader(query, parameters))
            {
                // Only the first row is read; with no row the method returns null.
                if (reader.Read())
                {
                    // The flag is set before Initialize, which does not touch it, so it is still
                    // true after the load.
                    result = new SaleDetailPromotionBonusInfo {_isUnfinished = true};
                    result.Initialize(reader);

                    // Negation writes the backing fields directly, so no change notification is
                    // raised; a stored quantity of 2 comes back as -2.
                    if (isReturn)
                    {
                        result._quantity *= -1;
                        result._value *= -1;
                    }
                }
            }

            return result;
        }
        
        public static SaleDetailPromotionBonusInfo Save(SaleDetailPromotionBonusInfo instance)
        {
            // State is read before saving because the return value depends on the state the object
            // had on entry.
            var originalState = instance.State;

            if (originalState == ObjectState.Unchanged)
                return instance;

            // The update and delete queries both find the row by SaleDetailID, the property name
            // passed here.
            DataContext.Database.SaveBusinessObject(instance, null, SaleDetailIDProperty);

            // A deleted object gives null; new or modified objects are returned as they are.
            return originalState == ObjectState.Deleted ? null : instance;
        }

        /// <summary>
        /// This column order fixes the ordinals Initialize reads, from _DIRTY at 0 to MarkOut at 7.
        /// </summary>
        static private String GetSelectQuery()
        {
            return
                "SELECT [_DIRTY], [SaleDetailID], [PromotionID], [Percent], [Value], [Quantity], [Counter], [MarkOut] " +
                "FROM [_SaleDetailsBonusInfo]";
        }

        /// <summary>
        /// Every column except SaleDetailID is rewritten; SaleDetailID only picks the row.
        /// </summary>
        static private String GetUpdateQuery()
        {
            return
                "UPDATE [_SaleDetailsBonusInfo] SET [_DIRTY] = @Dirty, [PromotionID] = @PromotionID, [Percent] = @Percent, [Value] = @Value, [Quantity] = @Quantity, [Counter] = @Counter, [MarkOut] = @MarkOut WHERE [SaleDetailID] = @SaleDetailID";
        }

        /// <summary>
        /// Unlike the update, the insert writes SaleDetailID itself, so whatever the property holds
        /// at save time is what gets stored.
        /// </summary>
        static private String GetInsertQuery()
        {
            return
                "INSERT INTO [_SaleDetailsBonusInfo] ([_DIRTY], [SaleDetailID], [PromotionID], [Percent], [Value], [Quantity], [Counter], [MarkOut]) VALUES (@Dirty, @SaleDetailID, @PromotionID, @Percent, @Value, @Quantity, @Counter, @MarkOut)";
        }

        static private String GetDeleteQuery()
        {
            return
                "DELETE FROM [_SaleDetailsBonusInfo] WHERE [SaleDetailID] = @SaleDetailID";
        }

        /// <summary>
        /// UDetailID is aliased as SaleDetailID, and the other columns follow GetSelectQuery's
        /// order, so Initialize reads both result shapes by the same ordinals.
        /// </summary>
        private static string GetUnfinishedSelectQuery()
        {
            return
                "SELECT [_DIRTY], [UDetailID] AS [SaleDetailID], [PromotionID], [Percent], [Value], [Quantity], [Counter], [MarkOut] " +
                "FROM [_UDetailsPromotionBonusInfo]";
        }

        #region Interface Implementation 'IDatabaseObject'

        /// <summary>
        /// Reads by ordinal, so it depends on the column order of both select queries. MarkOut is
        /// read as a byte and cast to DiscountMarkOutMode, so an undefined byte becomes an unnamed
        /// enum value.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);

            _saleDetailID = record.GetInt32(1);
            _promotionID = record.GetInt32(2);
            _percent = record.GetDecimal(3);
            _value = record.GetDecimal(4);
            _quantity = record.GetDecimal(5);
            _counter = record.GetInt32(6);
            _markOut = (DiscountMarkOutMode)record.GetByte(7);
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

        /// <summary>
        /// Names the properties the database layer may bind; their order matches the insert column
        /// list.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new[]
                       {
                           DirtyProperty,
                           SaleDetailIDProperty,
                           PromotionIDProperty,
                           PercentProperty,
                           ValueProperty,
                           QuantityProperty,
                           CounterProperty,
                           MarkOutProperty
                       };
        }

        /// <summary>
        /// Returns a property's current value for parameter binding; any name not listed falls
        /// through to the base GetPropertyValue. MarkOut is returned as the enum, not as the byte
        /// Initialize reads.
        /// </summary>
        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case SaleDetailIDProperty:
                    return SaleDetailID;
                case PromotionIDProperty:
                    return PromotionID;
                case PercentProperty:
                    return Percent;
                case ValueProperty:
                    return Value;
                case QuantityProperty:
                    return Quantity;
                case CounterProperty:
                    return Counter;
                case MarkOutProperty:
                    return MarkOut;
                default:
                    return GetPropertyValue(propertyName);
            }
        }

        #endregion

        #endregion
    }

    #endregion
}
