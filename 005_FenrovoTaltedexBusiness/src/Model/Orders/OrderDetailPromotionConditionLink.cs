/*
 * Stores and loads one promotion-condition link per order detail row in the
 * _OrderDetailConditionLinks table, and can also read a pending link from
 * _UDetailPromotionConditionLinks. GenerateFrom copies the promotion fields of a
 * UDetailPromotionConditionLink into a new dirty object but leaves OrderDetailID unset. Save
 * passes the object to DataContext.Database.SaveBusinessObject, and the IDatabaseObject members
 * provide that call with SQL text, the updatable property names and their values. Both SELECT
 * statements produce the same column order, because Initialize reads every column by position.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
    public class OrderDetailPromotionConditionLink : TaltedexBusinessObject<OrderDetailPromotionConditionLink>, IDatabaseObject
    {
        #region Fields
        /// <summary>
        /// This is the key shared with the order detail, and every UPDATE and DELETE filters on it.
        /// GenerateFrom leaves it at its default of 0.
        /// </summary>
        private int _orderDetailID;
        private int _promotionID;
        private int _promotionConditionID;
        private decimal _value;
        private decimal _quantity;
        /// <summary>
        /// This is held as a byte column, as the GetByte call in Initialize shows.
        /// </summary>
        private DiscountMarkOutMode _markOut;
        private int _counter;
        /// <summary>
        /// Only GetUnfinishedByUDetailID sets this field. It has no setter and is absent from
        /// GetUpdateableProperties, so it is never written to the table.
        /// </summary>
        private bool _isUnfinished;
        #endregion

        #region Property Names
        /// <summary>
        /// These names are the keys that GetParameterValue switches on. They also match, letter for
        /// letter, the @ parameter names in the INSERT and UPDATE statements.
        /// </summary>
        public const string OrderDetailIDProperty = "OrderDetailID";
        public const string PromotionIDProperty = "PromotionID";
        public const string PromotionConditionIDProperty = "PromotionConditionID";
        public const string ValueProperty = "Value";
        public const string QuantityProperty = "Quantity";
        public const string MarkOutProperty = "MarkOut";
        public const string CounterProperty = "Counter";
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor is protected, so outside code gets instances through GenerateFrom,
        /// GetByOrderDetailID or GetUnfinishedByUDetailID.
        /// </summary>
        protected OrderDetailPromotionConditionLink()
        {
        }
        #endregion

        #region Properties
        public int OrderDetailID
        {
            get
            {
                return _orderDetailID;
            }

            // This setter is internal, while the others are protected, so code elsewhere in this
            // assembly can assign the key that GenerateFrom does not copy.
            internal set
            {
                // The field changes only when the value differs and OnPropertyChanging returns
                // true. Because value is passed by ref, the value stored and announced is whatever
                // OnPropertyChanging leaves in it.
                if (_orderDetailID != value && OnPropertyChanging(OrderDetailIDProperty, ref value))
                {
                    _orderDetailID = value;
                    OnPropertyChanged(OrderDetailIDProperty);
                }
            }
        }
        public int PromotionID
        {
            get
            {
                return _promotionID;
            }

            protected set
            {
                if (_promotionID != value && OnPropertyChanging(PromotionIDProperty, ref value))
                {
                    _promotionID = value;
                    OnPropertyChanged(PromotionIDProperty);
                }
            }
        }
        public int PromotionConditionID
        {
            get
            {
                return _promotionConditionID;
            }

            protected set
            {
                if (_promotionConditionID != value && OnPropertyChanging(PromotionConditionIDProperty, ref value))
                {
                    _promotionConditionID = value;
                    OnPropertyChanged(PromotionConditionIDProperty);
                }
            }
        }
        public decimal Value
        {
            get
            {
                return _value;
            }

            protected set
            {
                if (_value != value && OnPropertyChanging(ValueProperty, ref value))
                {
                    _value = value;
                    OnPropertyChanged(ValueProperty);
                }
            }
        }
        public decimal Quantity
        {
            get
            {
                return _quantity;
            }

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
            get
            {
                return _markOut;
            }

            protected set
            {
                if (_markOut != value && OnPropertyChanging(MarkOutProperty, ref value))
                {
                    _markOut = value;
                    OnPropertyChanged(MarkOutProperty);
                }
            }
        }
        public int Counter
        {
            get
            {
                return _counter;
            }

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
        /// This is read-only and is true only on objects returned by GetUnfinishedByUDetailID.
        /// </summary>
        public bool IsUnfinished
        {
            get
            {
                return _isUnfinished;
            }
        }
        #endregion


        #region methods

        /// <summary>
        /// Copies the six promotion fields of the source into a new object marked new and dirty.
        /// OrderDetailID is not copied and stays 0 until it is assigned. A null argument throws
        /// NullReferenceException when the first property is read.
        /// </summary>
        public static OrderDetailPromotionConditionLink GenerateFrom(UDetailPromotionConditionLink uPromotionConditionLink)
        {
            return new OrderDetailPromotionConditionLink
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                PromotionID = uPromotionConditionLink.PromotionID,
                PromotionConditionID = uPromotionConditionLink.PromotionConditionID,
                Value = uPromotionConditionLink.Value,
                Quantity = uPromotionConditionLink.Quantity,
                MarkOut = uPromotionConditionLink.MarkOut,
                Counter = uPromotionConditionLink.Counter
            };
        }

        /// <summary>
        /// Selects the rows whose OrderDetailID equals the argument and returns the first one, or
        /// null when none match. If several rows share the key, the rest are ignored.
        /// </summary>
        public static OrderDetailPromotionConditionLink GetByOrderDetailID(int orderDetailID)
        {
            return GetByFilter(
                    PropertyEquals(OrderDetailIDProperty, orderDetailID),
                    () => new OrderDetailPromotionConditionLink(),
                    GetSelectQuery)
                        .FirstOrDefault();
        }

        /// <summary>
        /// Reads from the pending-link table, where UDetailID is aliased to OrderDetailID so
        /// Initialize maps it at the same position. Only the first matching row is used, and null
        /// is returned when there is none.
        /// </summary>
        public static OrderDetailPromotionConditionLink GetUnfinishedByUDetailID(int uDetailID)
        {
            OrderDetailPromotionConditionLink rv = null;
            using (var reader = DataContext.Database.ExecuteReader(GetUnfinishedSelectQuery() + " WHERE [UDetailID] = @uDetailID",
                DataContext.Database.CreateParameter("uDetailID", DbType.Int32, uDetailID)))
                if (reader.Read())
                {
                    // The private field is set in the initializer because IsUnfinished has no
                    // setter.
                    rv = new OrderDetailPromotionConditionLink { _isUnfinished = true };
                    rv.Initialize(reader);
                }
            return rv;
        }

        /// <summary>
        /// Instance mentésre kerül, ha a sorban változás történt. 
        /// Amennyiben a sor isDeleted tulajdonsága true, törlődik, null értékkel tér vissza.
        /// Ellenkező esetben a visszatérési érték a mentett instance.
        /// </summary>
        /// <param name="instance">Persze a mentendő példány</param>
        public static OrderDetailPromotionConditionLink Save(OrderDetailPromotionConditionLink instance)
        {
            // State is captured before saving. The return value depends on this captured value,
            // not on whatever state the object has afterwards.
            var state = instance.State;

            if (state == ObjectState.Clean)
                return instance;

            // OrderDetailID is the property named here, and it is the column that every UPDATE and
            // DELETE statement filters on.
            DataContext.Database.SaveBusinessObject(instance, null, OrderDetailIDProperty);

            // A deleted object yields null, so callers should replace their reference with the
            // returned value.
            return state == ObjectState.Deleted
                ? null
                : instance;
        }
        #endregion

        #region helper methods

        /// <summary>
        /// The column order must stay in step with the indices in Initialize: 0 is _DIRTY, 1 is
        /// OrderDetailID, and so on through 7 for Counter.
        /// </summary>
        private static string GetSelectQuery()
        {
            return "SELECT [_DIRTY], [OrderDetailID], [PromotionID], [PromotionConditionID], [Value], [Quantity], [MarkOut], [Counter] " +
                   "FROM [_OrderDetailConditionLinks]";
        }

        /// <summary>
        /// OrderDetailID appears only in the WHERE clause, so an update never moves a row to
        /// another order detail.
        /// </summary>
        private static string GetUpdateQuery()
        {
            return "UPDATE [_OrderDetailConditionLinks] " +
                   "SET [_DIRTY] = @Dirty, [PromotionID] = @PromotionID, [PromotionConditionID] = @PromotionConditionID, " +
                   "[Value] = @Value, [Quantity] = @Quantity, [MarkOut] = @MarkOut, [Counter] = @Counter " +
                   "WHERE [OrderDetailID] = @OrderDetailID";
        }
        private static string GetInsertQuery()
        {
            return "INSERT INTO [_OrderDetailConditionLinks] (" +
                   "[_DIRTY], [OrderDetailID], [PromotionID], [PromotionConditionID], [Value], [Quantity], [MarkOut], [Counter]) " +
                   "VALUES (@Dirty, @OrderDetailID, @PromotionID, @PromotionConditionID, @Value, @Quantity, @MarkOut, @Counter)";
        }
        /// <summary>
        /// This removes every row that carries the given OrderDetailID, not just one.
        /// </summary>
        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_OrderDetailConditionLinks] " +
                   "WHERE [OrderDetailID] = @OrderDetailID";
        }

        /// <summary>
        /// The column list and order are the same as in GetSelectQuery, with UDetailID renamed, so
        /// both queries feed the same Initialize.
        /// </summary>
        private static string GetUnfinishedSelectQuery()
        {
            return "SELECT [_DIRTY], [UDetailID] AS [OrderDetailID], [PromotionID], [PromotionConditionID], [Value], [Quantity], [MarkOut], [Counter] " +
                   "FROM [_UDetailPromotionConditionLinks]";
        }

        /// <summary>
        /// Fills the fields straight from positional columns and bypasses the setters, so loading
        /// raises no change notifications. MarkOut is read as a byte and cast to
        /// DiscountMarkOutMode, and no column is checked for DBNull.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _orderDetailID = record.GetInt32(1);
            _promotionID = record.GetInt32(2);
            _promotionConditionID = record.GetInt32(3);
            _value = record.GetDecimal(4);
            _quantity = record.GetDecimal(5);
            _markOut = (DiscountMarkOutMode)record.GetByte(6);
            _counter = record.GetInt32(7);
        }
        #endregion

        #region IDatabaseObject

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
        /// Lists Dirty plus the seven stored properties, which are the same eight values the INSERT
        /// statement takes. IsUnfinished is left out.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new[]
            {
                DirtyProperty, OrderDetailIDProperty, PromotionIDProperty, PromotionConditionIDProperty,
                ValueProperty, QuantityProperty, MarkOutProperty, CounterProperty
            };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case OrderDetailIDProperty:
                    return OrderDetailID;
                case PromotionIDProperty:
                    return PromotionID;
                case PromotionConditionIDProperty:
                    return PromotionConditionID;
                case ValueProperty:
                    return Value;
                case QuantityProperty:
                    return Quantity;
                case MarkOutProperty:
                    // This is returned as the boxed enum value, not as its underlying byte.
                    return MarkOut;
                case CounterProperty:
                    return Counter;

                // Any name not listed above falls through to GetPropertyValue.
                default:
                    return GetPropertyValue(propertyName);

            }
        }
        #endregion

    }
}
