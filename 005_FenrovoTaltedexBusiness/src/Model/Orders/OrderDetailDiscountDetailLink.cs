/*
 * Represents one discount applied to an order detail line, stored in
 * _OrderDetailDiscountDetailLinks under the composite key of OrderDetailID and DiscountDetailID.
 * GenerateFrom copies a single UDetailDiscountDetailLink, and GenerateFor turns all links of an
 * SDetail into new order links. Existing links are loaded by filter or by detail. "Unfinished"
 * links are read from _UDetailDiscountDetailLinks under the same column shape. A link gets its
 * OrderDetailID from SetParent once the parent detail has an ID. Save then persists it through
 * DataContext.Database.SaveBusinessObject, which draws SQL and parameter values from the explicit
 * IDatabaseObject members.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Documents;
using Newtonsoft.Json;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
    [JsonObject(MemberSerialization.OptIn)]
    public class OrderDetailDiscountDetailLink : TaltedexBusinessObject<OrderDetailDiscountDetailLink>, IDatabaseObject, IChildBusinessObject<OrderDetail>
    {
        #region Fields

        private int _orderDetailID;
        private int _discountDetailID;
        private byte _position;
        private DiscountMarkOutMode _markOut;
        private decimal _percent;
        private decimal _value;
        private decimal? _quantity;
        private int _counter;
        private bool _modified;
        private DiscountDerogation _derogation;
        /// <summary>
        /// Set only by GetUnfinishedByUDetailID. It has no JsonProperty and is not in the
        /// updateable list, so it is neither serialized nor saved.
        /// </summary>
        private bool _isUnfinished;

        #endregion

        #region Constructors

        /// <summary>
        /// Protected, so instances come from GenerateFrom, GenerateFor or the loaders.
        /// </summary>
        protected OrderDetailDiscountDetailLink()
        {
        }

        #endregion

        #region Properties

        public const string OrderDetailIDProperty = "OrderDetailID";
        [JsonProperty]
        public int OrderDetailID
        {
            get { return _orderDetailID; }
            // The setters are protected: outside code sets OrderDetailID only through SetParent,
            // and the other values only through the generators or loaded rows.
            protected set
            {
                if (_orderDetailID != value && OnPropertyChanging(OrderDetailIDProperty, ref value))
                {
                    _orderDetailID = value;
                    OnPropertyChanged(OrderDetailIDProperty);
                }
            }
        }

        public const string DiscountDetailIDProperty = "DiscountDetailID";
        [JsonProperty]
        public int DiscountDetailID
        {
            get { return _discountDetailID; }
            protected set
            {
                if (_discountDetailID != value && OnPropertyChanging(DiscountDetailIDProperty, ref value))
                {
                    _discountDetailID = value;
                    OnPropertyChanged(DiscountDetailIDProperty);
                }
            }
        }

        /// <summary>
        /// ID returns DiscountDetailID alone, even though the row key also includes OrderDetailID.
        /// The setter discards assignments, so the key cannot be changed through ID.
        /// </summary>
        public override int ID
        {
            get { return DiscountDetailID; }
            set { }
        }

        public const string PositionProperty = "Position";
        [JsonProperty]
        public byte Position
        {
            get { return _position; }
            protected set
            {
                if (_position != value && OnPropertyChanging(PositionProperty, ref value))
                {
                    _position = value;
                    OnPropertyChanged(PositionProperty);
                }
            }
        }

        public const string MarkOutProperty = "MarkOut";
        [JsonProperty]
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

        public const string PercentProperty = "Percent";
        [JsonProperty]
        public decimal Percent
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

        public const string ValueProperty = "Value";
        [JsonProperty]
        public decimal Value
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

        public const string QuantityProperty = "Quantity";
        [JsonProperty]
        public decimal? Quantity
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

        public const string CounterProperty = "Counter";
        [JsonProperty]
        public int Counter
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

        public const string ModifiedProperty = "Modified";
        [JsonProperty]
        public bool Modified
        {
            get { return _modified; }
            protected set
            {
                if (_modified != value && OnPropertyChanging(ModifiedProperty, ref value))
                {
                    _modified = value;
                    OnPropertyChanged(ModifiedProperty);
                }
            }
        }

        public const string DerogationProperty = "Derogation";
        [JsonProperty]
        public DiscountDerogation Derogation
        {
            get { return _derogation; }
            protected set
            {
                if (_derogation != value && OnPropertyChanging(DerogationProperty, ref value))
                {
                    _derogation = value;
                    OnPropertyChanged(DerogationProperty);
                }
            }
        }

        /// <summary>
        /// Read-only and not serialized, so a link rebuilt from JSON reports false.
        /// </summary>
        public bool IsUnfinished
        {
            get { return _isUnfinished; }
        }

        #endregion
    
        #region Methods
    
        public void SetParent(OrderDetail parent)
        {
            // parent.ID is copied at this moment, so this has to run after the parent detail has
            // its final ID. A null parent throws NullReferenceException.
            OrderDetailID = parent.ID;
        }
    
        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            // The as cast yields null for a parent that is not an OrderDetail, and that null then
            // reaches SetParent above.
            SetParent(parent as OrderDetail);
        }
    
        public static OrderDetailDiscountDetailLink GenerateFrom(UDetailDiscountDetailLink uLink)
        {
            // OrderDetailID stays 0 here and is filled in by SetParent. New plus Dirty marks the
            // link for insertion on the next Save.
            return new OrderDetailDiscountDetailLink
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                DiscountDetailID = uLink.DiscountDetailID,
                Position = uLink.Position,
                MarkOut = uLink.MarkOut,
                Percent = uLink.Percent,
                Value = uLink.Value,
                Quantity = uLink.Quantity,
                Counter = uLink.Counter,
                Modified = uLink.Modified,
                Derogation = uLink.Derogation
            };
        }

        /// <summary>
        /// Runs lazily as an iterator: nothing is read until the result is enumerated, and each
        /// enumeration calls GetDiscountDetailLinks again and builds fresh objects. For a normal
        /// detail with HasGeneratedRebate, a Rebate link with Percent 0.1 and Value 5 is kept but
        /// zeroed to Percent 0, Value 0 and Quantity 0, while other links are copied unchanged. For
        /// a detail generated from a rebate, only Rebate links are yielded, each with Percent 1.
        /// </summary>
        public static IEnumerable<OrderDetailDiscountDetailLink> GenerateFor(SDetail sDetail)
        {
            var uLinks = sDetail.GetDiscountDetailLinks();

            if (!uLinks.IsNullOrEmpty())
            {
                // OrderBy is a stable sort, so links with equal Position keep their source order.
                var orderedLinks = uLinks.OrderBy(l => l.Position);

                foreach (var uLink in orderedLinks)
                {
                    OrderDetailDiscountDetailLink link = null;

                    if (!sDetail.IsGeneratedFromRebate)
                    {
                        link = GenerateFrom(uLink);

                        if (uLink.MarkOut == DiscountMarkOutMode.Rebate && sDetail.HasGeneratedRebate)
                        {
                            // A chained assignment: Percent is set to 0 first, then Value gets
                            // that same 0. Each setter raises its own change notifications.
                            link.Value = link.Percent = 0;
                            link.Quantity = 0;
                        }
                    }
                    else if (uLink.MarkOut == DiscountMarkOutMode.Rebate)
                    {
                        link = GenerateFrom(uLink);
                        link.Percent = 1;
                    }

                    // Link stays null for a non-Rebate link on a detail generated from a rebate,
                    // and that link is skipped.
                    if (link != null)
                        yield return link;
                }
            }
        }

        public static BindingList<OrderDetailDiscountDetailLink> GetByFilter(IFilterSpecification<OrderDetailDiscountDetailLink> filterSpecification)
        {
            // Supplies the factory and the select query to the inherited three-argument
            // GetByFilter, which fills each item from the columns of GetSelectQuery.
            return GetByFilter(
                filterSpecification,
                () => new OrderDetailDiscountDetailLink(),
                GetSelectQuery
                );
        }

        /// <summary>
        /// Returns every link stored for one order detail.
        /// </summary>
        public static BindingList<OrderDetailDiscountDetailLink> GetByOrderDetailID(int orderDetailID)
        {
            return GetByFilter(
                PropertyEquals(OrderDetailIDProperty, orderDetailID)
                );
        }

        /// <summary>
        /// Reads links of a U detail that are not yet in the order table. Aliasing UDetailID as
        /// OrderDetailID lets Initialize use the same ordinals, so each item carries the U detail
        /// ID in OrderDetailID and is flagged unfinished.
        /// </summary>
        public static BindingList<OrderDetailDiscountDetailLink> GetUnfinishedByUDetailID(int uDetailID)
        {
            var result = new BindingList<OrderDetailDiscountDetailLink>();
            // The ID travels as the @uDetailID parameter rather than being concatenated into the
            // SQL.
            string sql = GetUnfinishedSelectQuery() + " WHERE [UDetailID] = @uDetailID";

            // The using block disposes the reader even if Initialize throws partway through.
            using (var reader = DataContext.Database.ExecuteReader(sql,
                DataContext.Database.CreateParameter("uDetailID", DbType.Int32, uDetailID)))
            {
                while (reader.Read())
                {
                    // _isUnfinished is set in the initializer because the property has no setter.
                    var item = new OrderDetailDiscountDetailLink
                        {
                            _isUnfinished = true
                        };
                    item.Initialize(reader);

                    result.Add(item);
                }
            }

            return result;
        }
    
        public static OrderDetailDiscountDetailLink Save(OrderDetailDiscountDetailLink instance)
        {
            ObjectState originalState = instance.State;

            if (originalState == ObjectState.Unmodified) return instance;
        
            // Both key names are passed, matching the two-column WHERE of the update and delete
            // queries.
            DataContext.Database.SaveBusinessObject(instance, null, OrderDetailIDProperty, DiscountDetailIDProperty);

            // Null signals a deleted link; Unmodified links returned earlier without touching the
            // database.
            return originalState == ObjectState.Deleted ? null : instance;
        }

        #endregion

        #region Helper Methods

        private static string GetSelectQuery()
        {
            // Column order must match Initialize: 0 _DIRTY, 1 OrderDetailID, 2 DiscountDetailID, 3
            // Position, and so on up to 10 Derogation.
            return "SELECT [_DIRTY], [OrderDetailID], [DiscountDetailID], [Position], [MarkOut], [Percent], [Value], [Quantity], [Counter], [Modified], [Derogation] " +
                   "FROM [_OrderDetailDiscountDetailLinks]";
        }

        private static string GetUpdateQuery()
        {
            // The key columns appear only in WHERE, so an update never moves a link to another
            // detail or discount.
            return "UPDATE [_OrderDetailDiscountDetailLinks] " +
                   "SET [_DIRTY] = @Dirty, " +
                   "[Position] = @Position, " +
                   "[MarkOut] = @MarkOut, " +
                   "[Percent] = @Percent, " +
                   "[Value] = @Value, " +
                   "[Quantity] = @Quantity, " +
                   "[Counter] = @Counter, " +
                   "[Modified] = @Modified, " +
                   "[Derogation] = @Derogation " +
                   "WHERE [OrderDetailID] = @OrderDetailID " +
                   "AND [DiscountDetailID] = @DiscountDetailID";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_OrderDetailDiscountDetailLinks] ([_DIRTY], [OrderDetailID], [DiscountDetailID], [Position], [MarkOut], [Percent], [Value], [Quantity], [Counter], [Modified], [Derogation]) " +
                   "VALUES (@Dirty, @OrderDetailID, @DiscountDetailID, @Position, @MarkOut, @Percent, @Value, @Quantity, @Counter, @Modified, @Derogation)";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_OrderDetailDiscountDetailLinks] " +
                   "WHERE [OrderDetailID] = @OrderDetailID " +
                   "AND [DiscountDetailID] = @DiscountDetailID";
        }

        private static string GetUnfinishedSelectQuery()
        {
            // Same column list and order as GetSelectQuery, so Initialize reads both tables alike.
            return "SELECT [_DIRTY], [UDetailID] AS [OrderDetailID], [DiscountDetailID], [Position], [MarkOut], [Percent], [Value], [Quantity], [Counter], [Modified], [Derogation] " +
                   "FROM [_UDetailDiscountDetailLinks]";
        }
        #endregion

        #region TaltedexBusinessObject<OrderDetailDiscountDetailLink> Members

        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _orderDetailID = record.GetInt32(1);
            _discountDetailID = record.GetInt32(2);
            _position = record.GetByte(3);
            // MarkOut is stored as a byte and cast without a range check, so any byte value
            // becomes an enum value.
            _markOut = (DiscountMarkOutMode)record.GetByte(4);
            _percent = record.GetDecimal(5);
            _value = record.GetDecimal(6);
            // A NULL Quantity column becomes null instead of throwing in GetDecimal.
            _quantity = record.IsDBNull(7) ? null : (decimal?)record.GetDecimal(7);
            _counter = record.GetInt32(8);
            _modified = record.GetBoolean(9);
            // A NULL Derogation column falls back to DiscountDerogation.None.
            _derogation = record.IsDBNull(10) ? DiscountDerogation.None : (DiscountDerogation)record.GetByte(10);
        }
        #endregion
    
        #region IDatabaseObject Explicit Members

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
            return new string[] { 
                DirtyProperty, 
                OrderDetailIDProperty, 
                DiscountDetailIDProperty, 
                PositionProperty, 
                MarkOutProperty, 
                PercentProperty, 
                ValueProperty, 
                QuantityProperty, 
                CounterProperty, 
                ModifiedProperty, 
                DerogationProperty 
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
                case DiscountDetailIDProperty:
                    return DiscountDetailID;
                case PositionProperty:
                    return Position;
                case MarkOutProperty:
                    // MarkOut and Derogation are handed out as enum values, while Initialize reads
                    // them back as bytes.
                    return MarkOut;
                case PercentProperty:
                    return Percent;
                case ValueProperty:
                    return Value;
                case QuantityProperty:
                    return Quantity;
                case CounterProperty:
                    return Counter;
                case ModifiedProperty:
                    return Modified;
                case DerogationProperty:
                    return Derogation;
                default:
                    // Names not listed above fall through to the base GetPropertyValue.
                    return base.GetPropertyValue(propertyName);
            }
        }

        #endregion
    }
}
