/*
 * Represents one discount applied to an order detail row, stored in [_OrderDetailsDiscountInfo]
 * under the composite key OrderDetailID plus DiscountID. Instances come from three sources:
 * GetByFilter, the [_UDetailsDiscountInfo] rows read by GetUnfinishedByUDetailID, or GenerateFrom
 * and GenerateFor, which build them from UDetailDiscountInfo and mark them Unfinished and dirty.
 * Generated items have OrderDetailID 0 until SetParent copies the parent's ID. Save and the
 * collection's SaveItem pass the object to SaveBusinessObject, which gets SQL text and parameter
 * values through the explicit IDatabaseObject members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
    public class OrderDetailDiscountInfo : TaltedexBusinessObject<OrderDetailDiscountInfo>, IDatabaseObject, IChildBusinessObject<OrderDetail>, IChildBusinessObject
    {
        private int _orderDetailID;
        private int _discountID;
        private byte _position;
        private DiscountMarkOutMode _markOut;
        private decimal _percent;
        private decimal _value;
        private decimal? _quantity;
        private int _counter;
        /// <summary>
        /// Only GetUnfinishedByUDetailID sets this, for rows read from the U-detail table.
        /// Initialize does not load it and it is not among the updateable properties, so it is
        /// never written back.
        /// </summary>
        private bool _isUnfinished;

        /// <summary>
        /// These names are used as change-notification names and as the switch cases in
        /// GetParameterValue. They also match the @-parameters in the SQL texts below, so renaming
        /// one means editing the query strings as well.
        /// </summary>
        public const string OrderDetailIDProperty = "OrderDetailID";
        public const string DiscountIDProperty = "DiscountID";
        public const string PositionProperty = "Position";
        public const string MarkOutProperty = "MarkOut";
        public const string PercentProperty = "Percent";
        public const string ValueProperty = "Value";
        public const string QuantityProperty = "Quantity";
        public const string CounterProperty = "Counter";

        protected OrderDetailDiscountInfo()
        {
        }

        #region Properties

        public int OrderDetailID
        {
            get { return _orderDetailID; }
            set
            {
                // When the value is unchanged the setter does nothing. Otherwise
                // OnPropertyChanging receives the value by ref and may replace it, and the field
                // is stored and OnPropertyChanged raised only if it returns true. The other
                // setters follow the same pattern.
                var dirty = _orderDetailID != value;
                if (dirty && OnPropertyChanging(OrderDetailIDProperty, ref value))
                {
                    _orderDetailID = value;
                    OnPropertyChanged(OrderDetailIDProperty);
                }
            }
        }

        public int DiscountID
        {
            get { return _discountID; }
            set
            {
                var dirty = _discountID != value;
                if (dirty && OnPropertyChanging(DiscountIDProperty, ref value))
                {
                    _discountID = value;
                    OnPropertyChanged(DiscountIDProperty);
                }
            }
        }

        public byte Position
        {
            get { return _position; }
            set
            {
                var dirty = _position != value;
                if (dirty && OnPropertyChanging(PositionProperty, ref value))
                {
                    _position = value;
                    OnPropertyChanged(PositionProperty);
                }
            }
        }

        public DiscountMarkOutMode MarkOut
        {
            get { return _markOut; }
            set
            {
                var dirty = _markOut != value;
                if (dirty && OnPropertyChanging(MarkOutProperty, ref value))
                {
                    _markOut = value;
                    OnPropertyChanged(MarkOutProperty);
                }
            }
        }

        /// <summary>
        /// Uplatni jen v případě slevy v procentech.
        /// </summary>
        public decimal Percent
        {
            get { return _percent; }
            set
            {
                var dirty = _percent != value;
                if (dirty && OnPropertyChanging(PercentProperty, ref value))
                {
                    _percent = value;
                    OnPropertyChanged(PercentProperty);
                }
            }
        }

        /// <summary>
        /// Uplatň jen v případě slevy v penězích nebo rabatu.
        /// </summary>
        public decimal Value
        {
            get { return _value; }
            set
            {
                var dirty = _value != value;
                if (dirty && OnPropertyChanging(ValueProperty, ref value))
                {
                    _value = value;
                    OnPropertyChanged(ValueProperty);
                }
            }
        }

        /// <summary>
        /// Uplatň jen v případě slevy v penězích nebo rabatu.
        /// </summary>
        public decimal? Quantity
        {
            get { return _quantity; }
            set
            {
                // Both the value and its presence are compared, so null to 0 counts as a change.
                // GetValueOrDefault gives 0 on both sides, but HasValue differs (false vs true),
                // so dirty is true.
                var dirty = _quantity.GetValueOrDefault() != value.GetValueOrDefault()
                    || _quantity.HasValue != value.HasValue;
                if (dirty && OnPropertyChanging(QuantityProperty, ref value))
                {
                    _quantity = value;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        public int Counter
        {
            get { return _counter; }
            set
            {
                var dirty = _counter != value;
                if (dirty && OnPropertyChanging(CounterProperty, ref value))
                {
                    _counter = value;
                    OnPropertyChanged(CounterProperty);
                }
            }
        }

        /// <summary>
        /// Position is a byte, so 0 through 100 count as global and 101 through 255 do not. For
        /// example, Position 100 gives true and 101 gives false.
        /// </summary>
        public bool IsGlobal => Position <= 100;

        public bool IsUnfinished => _isUnfinished;

        #endregion

        #region IChildBusinessObject<OrderDetail> implementation

        /// <summary>
        /// Copies the parent's ID into the key. A null parent throws NullReferenceException at
        /// parent.ID.
        /// </summary>
        public void SetParent(OrderDetail parent)
        {
            OrderDetailID = parent.ID;
        }

        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            // The as cast turns a parent that is not an OrderDetail into null, which then fails in
            // SetParent the same way a null parent does.
            SetParent(parent as OrderDetail);
        }
        #endregion

        #region UDetailDiscountInfo to OrderDetailDiscountInfo convertor

        /// <summary>
        /// Copies every value column from the U-detail item but not its detail key, so
        /// OrderDetailID stays 0 until SetParent runs. Each assignment in the initializer goes
        /// through the setter's change check.
        /// </summary>
        public static OrderDetailDiscountInfo GenerateFrom(UDetailDiscountInfo uDiscountInfo)
        {
            return new OrderDetailDiscountInfo
            {
                OriginalState = ObjectState.Unfinished,
                Dirty = true,
                DiscountID = uDiscountInfo.DiscountID,
                Position = uDiscountInfo.Position,
                MarkOut = uDiscountInfo.MarkOut,
                Percent = uDiscountInfo.Percent,
                Value = uDiscountInfo.Value,
                Quantity = uDiscountInfo.Quantity,
                Counter = uDiscountInfo.Counter
            };
        }

        /// <summary>
        /// This is an iterator, so GetDiscountsInfo runs only when the result is enumerated, and
        /// items come out in ascending Position. A normal detail yields every discount, with
        /// rebates zeroed when HasGeneratedRebate is set. A detail generated from a rebate yields
        /// only its Rebate discounts, each with Percent 1.
        /// </summary>
        public static IEnumerable<OrderDetailDiscountInfo> GenerateFor(SDetail sDetail)
        {
            var discounts = sDetail.GetDiscountsInfo();
            if (!discounts.IsNullOrEmpty())
            {
                foreach (var discountInfo in discounts.OrderBy(l => l.Position))
                {
                    OrderDetailDiscountInfo discount = null;
                    if (!sDetail.IsGeneratedFromRebate)
                    {
                        discount = GenerateFrom(discountInfo);
                        // Pokud se slevy nekumulují, tak při rabatu musíme vynulovat {Percent, Value, Quantity}
                        if (discountInfo.MarkOut == DiscountMarkOutMode.Rebate && sDetail.HasGeneratedRebate)
                        {
                            // The chained assignment sets Percent to 0 and then Value to 0.
                            // Quantity is set to 0 rather than null, so it still HasValue.
                            // Example: a Rebate with Percent 5, Value 20 and Quantity 2 becomes 0,
                            // 0, 0, while Position, MarkOut and Counter are kept.
                            discount.Value = discount.Percent = 0;
                            discount.Quantity = 0;
                        }
                    }
                    else
                    {
                        if (discountInfo.MarkOut == DiscountMarkOutMode.Rebate)
                        {
                            discount = GenerateFrom(discountInfo);
                            // A Rebate discount on a rebate-generated detail keeps its Value and
                            // Quantity but gets Percent 1. A discount with any other MarkOut
                            // leaves discount null and is not yielded.
                            discount.Percent = 1M;
                        }
                    }

                    if (discount != null)
                    {
                        yield return discount;
                    }
                }
            }
        }
        #endregion

        #region CRUD

        /// <summary>
        /// Hands the base GetByFilter a factory for blank instances and the select query as a
        /// method group.
        /// </summary>
        public static BindingList<OrderDetailDiscountInfo> GetByFilter(IFilterSpecification<OrderDetailDiscountInfo> filterSpecification)
        {
            return GetByFilter(
                filterSpecification,
                delegate
                {
                    return new OrderDetailDiscountInfo();
                },
                GetSelectQuery
            );
        }

        public static BindingList<OrderDetailDiscountInfo> GetByOrderDetailID(int orderDetailID)
        {
            return GetByFilter(PropertyEquals(OrderDetailIDProperty, orderDetailID));
        }

        /// <summary>
        /// Reads the U-detail table, whose SELECT aliases UDetailID as OrderDetailID so the column
        /// order matches Initialize. As a result, OrderDetailID on the returned items holds the
        /// UDetailID. The flag is set in the initializer before Initialize runs, and the using
        /// block disposes the reader once every row is read.
        /// </summary>
        public static BindingList<OrderDetailDiscountInfo> GetUnfinishedByUDetailID(int uDetailID)
        {
            var links = new BindingList<OrderDetailDiscountInfo>();
            var query = string.Concat(GetUnfinishedSelectQuery(), " WHERE [UDetailID] = @uDetailID");
            using (var reader = DataContext.Database.ExecuteReader(
                query,
                DataContext.Database.CreateParameter("uDetailID", DbType.Int32, uDetailID)
                ))
            {
                while (reader.Read())
                {
                    var link = new OrderDetailDiscountInfo { _isUnfinished = true };
                    link.Initialize(reader);
                    links.Add(link);
                }
            }

            return links;
        }

        /// <summary>
        /// A Clean instance is returned as it is, with no database call. For any other state, the
        /// state captured before the save decides the result: null if it was Deleted, the same
        /// instance otherwise. The key pair passed matches the WHERE clauses of the update and
        /// delete texts.
        /// </summary>
        public static OrderDetailDiscountInfo Save(OrderDetailDiscountInfo instance)
        {
            var state = instance.State;
            if (state == ObjectState.Clean)
            {
                return instance;
            }

            DataContext.Database.SaveBusinessObject<OrderDetailDiscountInfo, int>(instance, primaryKeyProperties: new[] { OrderDetailIDProperty, DiscountIDProperty });
            return state != ObjectState.Deleted ? instance : null;
        }
        #endregion

        #region SQL

        private static string GetSelectQuery()
        {
            // The column order here fixes the ordinals Initialize reads: 0 is _DIRTY, 1 is
            // OrderDetailID, and so on through 8 for Counter.
            return "SELECT [_DIRTY], [OrderDetailID], [DiscountID], [Position], [MarkOut], [Percent], [Value], [Quantity], [Counter] FROM [_OrderDetailsDiscountInfo]";
        }

        private static string GetUpdateQuery()
        {
            // The key columns appear only in the WHERE clause, so an update finds the row by them
            // and never rewrites them.
            return "UPDATE [_OrderDetailsDiscountInfo] SET [_DIRTY] = @Dirty, [Position] = @Position, [MarkOut] = @MarkOut, [Percent] = @Percent, [Value] = @Value, [Quantity] = @Quantity, [Counter] = @Counter WHERE [OrderDetailID] = @OrderDetailID AND [DiscountID] = @DiscountID";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_OrderDetailsDiscountInfo] ([_DIRTY], [OrderDetailID], [DiscountID], [Position], [MarkOut], [Percent], [Value], [Quantity], [Counter]) VALUES (@Dirty, @OrderDetailID, @DiscountID, @Position, @MarkOut, @Percent, @Value, @Quantity, @Counter)";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_OrderDetailsDiscountInfo] WHERE [OrderDetailID] = @OrderDetailID AND [DiscountID] = @DiscountID";
        }
        #endregion

        #region SQLs - UDetailDiscountInfo

        private static string GetUnfinishedSelectQuery()
        {
            return "SELECT [_DIRTY], [UDetailID] AS [OrderDetailID], [DiscountID], [Position], [MarkOut], [Percent], [Value], [Quantity], [Counter] FROM [_UDetailsDiscountInfo]";
        }
        #endregion

        #region Entity Implementation

        protected override void Initialize(IDataRecord record)
        {
            // Fields are set directly, bypassing the setters, so loading raises no change
            // notifications. MarkOut is read as a byte and cast to the enum, Quantity becomes null
            // on DBNull, and the other columns are read without a DBNull check.
            _dirty = record.GetBoolean(0);
            _orderDetailID = record.GetInt32(1);
            _discountID = record.GetInt32(2);
            _position = record.GetByte(3);
            _markOut = (DiscountMarkOutMode)record.GetByte(4);
            _percent = record.GetDecimal(5);
            _value = record.GetDecimal(6);
            _quantity = !record.IsDBNull(7) ? (decimal?)record.GetDecimal(7) : null;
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

        string[] IDatabaseObject.GetUpdateableProperties()
        {
            // Includes the key properties as well as Dirty, so the insert has a value for every
            // parameter it names.
            return new[]
            {
                DirtyProperty,
                OrderDetailIDProperty,
                DiscountIDProperty,
                PositionProperty,
                MarkOutProperty,
                PercentProperty,
                ValueProperty,
                QuantityProperty,
                CounterProperty
            };
        }

        /// <summary>
        /// Vyvolá příslušný getter nad aktuální instancí.
        /// </summary>
        /// <param name="propertyName">Jméno vlastnosti, která se má získat.</param>
        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            // Supplies the value for each SQL parameter by property name, with DirtyProperty
            // feeding @Dirty. Any name not listed falls back to base.GetPropertyValue.
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case OrderDetailIDProperty:
                    return OrderDetailID;
                case DiscountIDProperty:
                    return DiscountID;
                case PositionProperty:
                    return Position;
                case MarkOutProperty:
                    return MarkOut;
                case PercentProperty:
                    return Percent;
                case ValueProperty:
                    return Value;
                case QuantityProperty:
                    return Quantity;
                case CounterProperty:
                    return Counter;
                default:
                    return base.GetPropertyValue(propertyName);
            }
        }
        #endregion
    }

    /// <summary>
    /// Child collection of an OrderDetail whose per-item save goes through
    /// OrderDetailDiscountInfo.Save. Clean items therefore cause no database call, and deleted ones
    /// come back as null.
    /// </summary>
    public class OrderDetailDiscountInfoCollection : TaltedexBusinessObjectCollection<OrderDetail, OrderDetailDiscountInfo>
    {
        public OrderDetailDiscountInfoCollection(OrderDetail orderDetail)
            : base(orderDetail)
        {
        }

        public OrderDetailDiscountInfoCollection(OrderDetail orderDetail, BindingList<OrderDetailDiscountInfo> links)
            : base(orderDetail, links)
        {
        }

        protected override OrderDetailDiscountInfo SaveItem(OrderDetailDiscountInfo item)
        {
            return OrderDetailDiscountInfo.Save(item);
        }
    }
}
