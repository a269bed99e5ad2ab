/*
 * Links an order detail to a measure unit with a quantity, stored in
 * [_OrderDetailMeasureUnitLinks] under the key OrderDetailID plus MeasureUnitID. Links are loaded
 * through GetByFilter, read from the [_UDetailMeasureUnitLinks] rows by GetUnfinishedByUDetailID,
 * or built from a UDetailMeasureUnitLink by GenerateFrom, which marks them Unfinished and dirty. A
 * generated link gets its OrderDetailID only when SetParent copies the parent's ID. Save, which
 * the collection's SaveItem uses, passes the object to SaveBusinessObject, which reads SQL text
 * and parameter values through the explicit IDatabaseObject members.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
    public class OrderDetailMeasureUnitLink : TaltedexBusinessObject<OrderDetailMeasureUnitLink>, IDatabaseObject, IChildBusinessObject<OrderDetail>, IChildBusinessObject
    {
        private int _orderDetailID;
        private int _measureUnitID;
        private decimal _quantity;
        private bool _isUnfinished;

        public const string OrderDetailIDProperty = "OrderDetailID";
        public const string MeasureUnitIDProperty = "MeasureUnitID";
        public const string QuantityProperty = "Quantity";

        protected OrderDetailMeasureUnitLink()
        {
        }

        #region IBusinessObject<int> implementation

        /// <summary>
        /// The reported ID is the MeasureUnitID, so two links of the same detail differ by ID only
        /// when their units differ. Assigning ID has no effect.
        /// </summary>
        public override int ID
        {
            get { return MeasureUnitID; }
            set { }
        }
        #endregion

        #region Properties

        public int OrderDetailID
        {
            get { return _orderDetailID; }
            // Only code in the same assembly can set the detail key, and MeasureUnitID and
            // Quantity below can be set only from this type or derived types. Outside callers
            // therefore get these values through GenerateFrom, Initialize or SetParent.
            internal set
            {
                var dirty = _orderDetailID != value;
                if (dirty && OnPropertyChanging(OrderDetailIDProperty, ref value))
                {
                    _orderDetailID = value;
                    OnPropertyChanged(OrderDetailIDProperty);
                }
            }
        }

        public int MeasureUnitID
        {
            get { return _measureUnitID; }
            protected set
            {
                var dirty = _measureUnitID != value;
                if (dirty && OnPropertyChanging(MeasureUnitIDProperty, ref value))
                {
                    _measureUnitID = value;
                    OnPropertyChanged(MeasureUnitIDProperty);
                }
            }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            protected set
            {
                var dirty = _quantity != value;
                if (dirty && OnPropertyChanging(QuantityProperty, ref value))
                {
                    _quantity = value;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        /// <summary>
        /// True only for links made by GetUnfinishedByUDetailID; the flag is neither loaded nor
        /// saved.
        /// </summary>
        public bool IsUnfinished { get { return _isUnfinished; } }
        #endregion

        #region IChildBusinessObject<OrderDetail> implementation
        /// <summary>
        /// Copies the parent's ID into the key. A null parent, including one that the explicit
        /// overload's as cast turns into null, throws NullReferenceException at parent.ID.
        /// </summary>
        public void SetParent(OrderDetail parent)
        {
            OrderDetailID = parent.ID;
        }

        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            SetParent(parent as OrderDetail);
        }
        #endregion

        #region UDetailMeasureUnitLink to OrderDetailMeasureUnitLink convertor

        /// <summary>
        /// Takes only MeasureUnitID and Quantity from the U-detail link. OrderDetailID stays 0 and
        /// IsUnfinished stays false, since only GetUnfinishedByUDetailID sets that flag.
        /// </summary>
        public static OrderDetailMeasureUnitLink GenerateFrom(UDetailMeasureUnitLink uLink)
        {
            return new OrderDetailMeasureUnitLink
            {
                OriginalState = ObjectState.Unfinished,
                Dirty = true,
                MeasureUnitID = uLink.MeasureUnitID,
                Quantity = uLink.Quantity
            };
        }
        #endregion

        #region CRUD

        public static BindingList<OrderDetailMeasureUnitLink> GetByFilter(IFilterSpecification<OrderDetailMeasureUnitLink> filterSpecification)
        {
            return GetByFilter(
                filterSpecification,
                delegate
                {
                    return new OrderDetailMeasureUnitLink();
                },
                GetSelectQuery
            );
        }

        public static BindingList<OrderDetailMeasureUnitLink> GetByOrderDetailID(int orderDetailID)
        {
            return GetByFilter(PropertyEquals(OrderDetailIDProperty, orderDetailID));
        }

        /// <summary>
        /// The SELECT aliases UDetailID as OrderDetailID, so the column order fits Initialize and
        /// the returned links carry the UDetailID in OrderDetailID. The using block disposes the
        /// reader after the last row.
        /// </summary>
        public static BindingList<OrderDetailMeasureUnitLink> GetUnfinishedByUDetailID(int uDetailID)
        {
            var links = new BindingList<OrderDetailMeasureUnitLink>();
            var query = string.Concat(GetUnfinishedSelectQuery(), " WHERE [UDetailID] = @uDetailID");
            using (var reader = DataContext.Database.ExecuteReader(
                query,
                DataContext.Database.CreateParameter("uDetailID", DbType.Int32, uDetailID)
                ))
            {
                while (reader.Read())
                {
                    var link = new OrderDetailMeasureUnitLink {_isUnfinished = true};
                    link.Initialize(reader);
                    links.Add(link);
                }
            }

            return links;
        }

        /// <summary>
        /// A Clean link is returned with no database call. For any other state, the state captured
        /// before saving decides the result: null if it was Deleted, the same instance otherwise.
        /// The key pair passed matches the WHERE clauses of the update and delete texts.
        /// </summary>
        public static OrderDetailMeasureUnitLink Save(OrderDetailMeasureUnitLink instance)
        {
            var state = instance.State;
            if (state == ObjectState.Clean)
            {
                return instance;
            }

            DataContext.Database.SaveBusinessObject<OrderDetailMeasureUnitLink, int>(instance, primaryKeyProperties: new[] { OrderDetailIDProperty, MeasureUnitIDProperty });
            return state != ObjectState.Deleted ? instance : null;
        }
        #endregion

        #region SQL

        private static string GetSelectQuery()
        {
            // The column order sets the ordinals Initialize reads: 0 is _DIRTY, 1 OrderDetailID, 2
            // MeasureUnitID, 3 Quantity.
            return "SELECT [_DIRTY], [OrderDetailID], [MeasureUnitID], [Quantity] FROM [_OrderDetailMeasureUnitLinks]";
        }

        private static string GetUpdateQuery()
        {
            // Only _DIRTY and Quantity are written; both key columns serve only to find the row.
            return "UPDATE [_OrderDetailMeasureUnitLinks] SET [_DIRTY] = @Dirty, [Quantity] = @Quantity WHERE [OrderDetailID] = @OrderDetailID AND [MeasureUnitID] = @MeasureUnitID";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_OrderDetailMeasureUnitLinks] ([_DIRTY], [OrderDetailID], [MeasureUnitID], [Quantity]) VALUES (@Dirty, @OrderDetailID, @MeasureUnitID, @Quantity)";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_OrderDetailMeasureUnitLinks] WHERE [OrderDetailID] = @OrderDetailID AND [MeasureUnitID] = @MeasureUnitID";
        }
        #endregion

        #region SQLs - UDetailMeasureUnitLink

        private static string GetUnfinishedSelectQuery()
        {
            return "SELECT [_DIRTY], [UDetailID] AS [OrderDetailID], [MeasureUnitID], [Quantity] FROM [_UDetailMeasureUnitLinks]";
        }
        #endregion

        #region Entity Implementation

        protected override void Initialize(IDataRecord record)
        {
            // Fields are assigned directly, so loading raises no change notifications. Quantity is
            // read without an IsDBNull check, so a NULL in that column makes GetDecimal fail
            // instead of yielding a value.
            _dirty = record.GetBoolean(0);
            _orderDetailID = record.GetInt32(1);
            _measureUnitID = record.GetInt32(2);
            _quantity = record.GetDecimal(3);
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
            return new[]
            {
                DirtyProperty,
                OrderDetailIDProperty,
                MeasureUnitIDProperty,
                QuantityProperty
            };
        }

        /// <summary>
        /// Vyvolá příslušný getter nad aktuální instancí.
        /// </summary>
        /// <param name="propertyName">Jméno vlastnosti, která se má získat.</param>
        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            // Returns the value bound to each SQL parameter by property name, with DirtyProperty
            // feeding @Dirty. Any other name goes to base.GetPropertyValue.
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case OrderDetailIDProperty:
                    return OrderDetailID;
                case MeasureUnitIDProperty:
                    return MeasureUnitID;
                case QuantityProperty:
                    return Quantity;
                default:
                    return base.GetPropertyValue(propertyName);
            }
        }
        #endregion
    }


    /// <summary>
    /// Child collection of an OrderDetail whose per-item save calls
    /// OrderDetailMeasureUnitLink.Save. Clean links therefore cause no database call, and deleted
    /// ones return null.
    /// </summary>
    public class OrderDetailMeasureUnitLinkCollection : TaltedexBusinessObjectCollection<OrderDetail, OrderDetailMeasureUnitLink>
    {
        public OrderDetailMeasureUnitLinkCollection(OrderDetail orderDetail)
            : base(orderDetail)
        {
        }

        public OrderDetailMeasureUnitLinkCollection(OrderDetail orderDetail, BindingList<OrderDetailMeasureUnitLink> links)
            : base(orderDetail, links)
        {
        }

        protected override OrderDetailMeasureUnitLink SaveItem(OrderDetailMeasureUnitLink item)
        {
            return OrderDetailMeasureUnitLink.Save(item);
        }
    }
}
