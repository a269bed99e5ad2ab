/*
 * Holds the promotion bonus link for a sale detail line, stored in [_SaleDetailBonusLinks] and
 * keyed by SaleDetailID; besides the promotion it also records PromotionBonusID. GenerateFrom
 * builds new links from a UDetailPromotionBonusLink. Existing links are read by GetBySaleDetailID,
 * or from [_UDetailPromotionBonusLinks] by GetUnfinishedByUDetailID, which also sets IsUnfinished.
 * For returns, both creation routes negate Value and Quantity. Outside the class hierarchy the
 * values are read-only: every setter is protected except SaleDetailID's, which is internal. Save
 * and the IDatabaseObject members give the database layer the SQL text and the parameter values it
 * binds.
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
    #region class SaleDetailPromotionBonusLink

    public class SaleDetailPromotionBonusLink : TaltedexBusinessObject<SaleDetailPromotionBonusLink>, IDatabaseObject
    {
        #region PropertyNameContants

        public const String SaleDetailIDProperty = "SaleDetailID";

        public const String PromotionIDProperty = "PromotionID";

        public const String PromotionBonusIDProperty = "PromotionBonusID";

        public const String PercentProperty = "Percent";

        public const String ValueProperty = "Value";

        public const String QuantityProperty = "Quantity";

        public const String MarkOutProperty = "MarkOut";

        public const String CounterProperty = "Counter";

        #endregion

        #region Fields

        private Int32 _saleDetailID;
        private Int32 _promotionID;
        private Int32 _promotionBonusID;
        private Decimal _percent;
        private Decimal _value;
        private Decimal _quantity;
        private DiscountMarkOutMode _markOut;
        private Int32 _counter;
        /// <summary>
        /// Set only by GetUnfinishedByUDetailID and copied by the clone constructor; Initialize
        /// leaves it alone and no setter exists.
        /// </summary>
        private bool _isUnfinished;

        #endregion

        #region Constructors

        protected SaleDetailPromotionBonusLink()
        {
            
        }

        /// <summary>
        /// Copy constructor used by CreateClone; it copies every field of this class, including the
        /// unfinished flag, after the base constructor has handled the same instance.
        /// </summary>
        protected SaleDetailPromotionBonusLink(SaleDetailPromotionBonusLink instance) : base(instance)
        {
            _saleDetailID = instance._saleDetailID;
            _promotionID = instance._promotionID;
            _promotionBonusID = instance._promotionBonusID;
            _percent = instance._percent;
            _value = instance._value;
            _quantity = instance._quantity;
            _markOut = instance._markOut;
            _counter = instance._counter;
            _isUnfinished = instance._isUnfinished;
        }
        
        #endregion

        #region Properties

        public Int32 SaleDetailID
        {
            get { return _saleDetailID; }
            // The internal setter lets other code in this assembly attach the link to a sale
            // detail; GenerateFrom leaves SaleDetailID at zero.
            internal set
            {
                // A value is stored only if it differs from the current one and OnPropertyChanging
                // accepts it; the ref argument lets the handler replace it first. Every setter
                // below uses the same pattern.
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
            // Protected, so from outside the class hierarchy this is set only through GenerateFrom
            // or by loading a row; the same holds for the remaining value properties.
            protected set
            {
                if (_promotionID != value && OnPropertyChanging(PromotionIDProperty, ref value))
                {
                    _promotionID = value;
                    OnPropertyChanged(PromotionIDProperty);
                }
            }
        }

        public Int32 PromotionBonusID
        {
            get { return _promotionBonusID; }
            protected set
            {
                if (_promotionBonusID != value && OnPropertyChanging(PromotionBonusIDProperty, ref value))
                {
                    _promotionBonusID = value;
                    OnPropertyChanged(PromotionBonusIDProperty);
                }
            }
        }

        public Decimal Percent
        {
            get { return _percent; }
            protected set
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
            protected set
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
            protected set
            {
                if (_quantity != value && OnPropertyChanging(QuantityProperty, ref value))
                {
                    _quantity = value;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        public DiscountMarkOutMode MarkOut
        {
            get { return _markOut; }
            protected set
            {
                if (_markOut != value && OnPropertyChanging(MarkOutProperty, ref value))
                {
                    _markOut = value;
                    OnPropertyChanged(MarkOutProperty);
                }
            }
        }

        public Int32 Counter
        {
            get { return _counter; }
            protected set
            {
                if (_counter != value && OnPropertyChanging(CounterProperty, ref value))
                {
                    _counter = value;
                    OnPropertyChanged(CounterProperty);
                }
            }
        }
        
        /// <summary>
        /// True only for links loaded by GetUnfinishedByUDetailID, or clones of them.
        /// </summary>
        public Boolean IsUnfinished
        {
            get { return _isUnfinished;  }
        }

        #endregion

        #region Methods

        protected override SaleDetailPromotionBonusLink CreateClone()
        {
            return new SaleDetailPromotionBonusLink(this);
        }

        /// <summary>
        /// Creates a new dirty link with original state New, copying each value through its setter
        /// so notifications fire. For a return, Value and Quantity are negated: Value 8.00 with
        /// Quantity 2 becomes -8.00 and -2, while Percent, PromotionBonusID, MarkOut and Counter
        /// are copied unchanged.
        /// </summary>
        public static SaleDetailPromotionBonusLink GenerateFrom(UDetailPromotionBonusLink uPromotionBonusLink, Boolean isReturn)
        {
            return new SaleDetailPromotionBonusLink
                       {
                           OriginalState = ObjectState.New,
                           Dirty = true,
                           PromotionID = uPromotionBonusLink.PromotionID,
                           PromotionBonusID = uPromotionBonusLink.PromotionBonusID,
                           Percent = uPromotionBonusLink.Percent,
                           Value = uPromotionBonusLink.Value * (isReturn ? -1 : 1),
                           Quantity = uPromotionBonusLink.Quantity * (isReturn ? -1 : 1),
                           MarkOut = uPromotionBonusLink.MarkOut,
                           Counter = uPromotionBonusLink.Counter
                       };
        }

        public static SaleDetailPromotionBonusLink GetBySaleDetailID(int saleDetailID)
        {
            // Returns the first [_SaleDetailBonusLinks] row with this SaleDetailID, or null if
            // none matches; any later matches are ignored.
            return GetByFilter(PropertyEquals(SaleDetailIDProperty, saleDetailID), () => new SaleDetailPromotionBonusLink(), GetSelectQuery).FirstOrDefault();
        }
        
        public static SaleDetailPromotionBonusLink GetUnfinishedByUDetailID(int uDetailID, bool isReturn)
        {
            // The WHERE clause names the real UDetailID column, since SQL cannot filter on a
            // select-list alias; the id is bound as an Int32 parameter.
            var query = GetUnfinishedSelectQuery() + " WHERE [UDetailID] = @uDetailID";
            var parameters = new[] { DataContext.Database.CreateParameter("uDetailID", DbType.Int32, uDetailID) };

            SaleDetailPromotionBonusLink result = null;

            using (var reader = DataContext.Database.ExecuteReader(query, parameters))
            {
                // Only the first row is used; if the reader has no row the method returns null.
                if (reader.Read())
                {
                    // The unfinished flag is set before Initialize, and Initialize does not reset
                    // it, so the loaded object keeps it.
                    result = new SaleDetailPromotionBonusLink {_isUnfinished = true};
                    result.Initialize(reader);

                    // The backing fields are negated directly, with no property change
                    // notification; a stored Value of 5 is returned as -5.
                    if (isReturn)
                    {
                        result._quantity *= -1;
                        result._value *= -1;
                    }
                }
            }

            return result;
        }

        public static SaleDetailPromotionBonusLink Save(SaleDetailPromotionBonusLink instance)
        {
            // The state is read first because the return value depends on the state at entry, not
            // after the save.
            var originalState = instance.State;

            // An unchanged link causes no database work and is returned as it is.
            if (originalState == ObjectState.Unchanged)
                return instance;

            // SaleDetailID is the property name given here, and the update and delete queries both
            // match rows by it.
            DataContext.Database.SaveBusinessObject(instance, null, SaleDetailIDProperty);

            // A deleted link yields null; new or modified links are returned.
            return originalState == ObjectState.Deleted ? null : instance;
        }

        static private String GetSelectQuery()
        {
            // This column order fixes Initialize's ordinals: MarkOut is at 7 and Counter at 8, the
            // reverse of the bonus info class.
            return
                "SELECT [_DIRTY], [SaleDetailID], [PromotionID], [PromotionBonusID], [Percent], [Value], [Quantity], [MarkOut], [Counter] " +
                "FROM [_SaleDetailBonusLinks]";
        }

        static private String GetUpdateQuery()
        {
            // All columns except SaleDetailID are overwritten; SaleDetailID only picks the row.
            return
                "UPDATE [_SaleDetailBonusLinks] SET [_DIRTY] = @Dirty, [PromotionID] = @PromotionID, [PromotionBonusID] = @PromotionBonusID, [Percent] = @Percent, [Value] = @Value, [Quantity] = @Quantity, [MarkOut] = @MarkOut, [Counter] = @Counter WHERE [SaleDetailID] = @SaleDetailID";
        }

        static private String GetInsertQuery()
        {
            // The insert writes SaleDetailID as well, so the property's value at save time is the
            // stored SaleDetailID.
            return
                "INSERT INTO [_SaleDetailBonusLinks] ([_DIRTY], [SaleDetailID], [PromotionID], [PromotionBonusID], [Percent], [Value], [Quantity], [MarkOut], [Counter]) VALUES (@Dirty, @SaleDetailID, @PromotionID, @PromotionBonusID, @Percent, @Value, @Quantity, @MarkOut, @Counter)";
        }

        static private String GetDeleteQuery()
        {
            return
                "DELETE FROM [_SaleDetailBonusLinks] WHERE [SaleDetailID] = @SaleDetailID";
        }

        private static string GetUnfinishedSelectQuery()
        {
            // Aliasing UDetailID as SaleDetailID and keeping GetSelectQuery's column order lets
            // Initialize read both tables through the same ordinals.
            return
                "SELECT [_DIRTY], [UDetailID] AS [SaleDetailID], [PromotionID], [PromotionBonusID], [Percent], [Value], [Quantity], [MarkOut], [Counter] " +
                "FROM [_UDetailPromotionBonusLinks]";
        }

        #region Interface Implementation 'IDatabaseObject'

        /// <summary>
        /// Reads fields by ordinal, so it depends on the column order of both select queries. The
        /// MarkOut byte is cast to DiscountMarkOutMode, so an undefined byte becomes an unnamed
        /// enum value.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);

            _saleDetailID = record.GetInt32(1);
            _promotionID = record.GetInt32(2);
            _promotionBonusID = record.GetInt32(3);
            _percent = record.GetDecimal(4);
            _value = record.GetDecimal(5);
            _quantity = record.GetDecimal(6);
            _markOut = (DiscountMarkOutMode)record.GetByte(7);
            _counter = record.GetInt32(8);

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
        /// The property names the database layer may bind, in the same order as the insert column
        /// list.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new[]
                       {
                           DirtyProperty,
                           SaleDetailIDProperty,
                           PromotionIDProperty,
                           PromotionBonusIDProperty,
                           PercentProperty,
                           ValueProperty,
                           QuantityProperty,
                           MarkOutProperty,
                           CounterProperty
                       };
        }

        /// <summary>
        /// Returns the value to bind for a property name; unknown names fall through to the base
        /// GetPropertyValue. MarkOut is returned as the enum rather than the byte Initialize reads.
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
                case PromotionBonusIDProperty:
                    return PromotionBonusID;
                case PercentProperty:
                    return Percent;
                case ValueProperty:
                    return Value;
                case QuantityProperty:
                    return Quantity;
                case MarkOutProperty:
                    return MarkOut;
                case CounterProperty:
                    return Counter;
                default:
                    return GetPropertyValue(propertyName);
            }
        }

        #endregion

        #endregion
    }

    #endregion
}
