/*
 * Maps one discount entry of a UDetail to a row of the _UDetailsDiscountInfo table and back. Each
 * setter raises change notifications only when the value differs and OnPropertyChanging agrees.
 * Initialize fills the fields straight from a data record whose column order is fixed by
 * GetSelectQuery. Loading goes through GetByFilter with a factory and that select query. Writing
 * goes through Save, which hands the object to DataContext.Database.SaveBusinessObject with the
 * two key properties that the update and delete queries filter on, and the owning UDetail supplies
 * UDetailID through SetParent.
 */
using System.ComponentModel;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    /// <summary>
    /// A row is identified by the pair UDetailID and DiscountID, the same pair passed as keys to
    /// SaveBusinessObject and used in the WHERE clauses of the update and delete queries.
    /// </summary>
    public class UDetailDiscountInfo : TaltedexBusinessObject<UDetailDiscountInfo>,
                                       IDatabaseObject,
                                       IChildBusinessObject<UDetail>
    {
        #region Constants

        /// <summary>
        /// These strings serve as property names for notifications, as bracketed column names in
        /// the SQL text and as switch labels in GetParameterValue, so changing one changes all
        /// three uses at once.
        /// </summary>
        public const string UDetailIDProperty = "UDetailID";
        public const string DiscountIDProperty = "DiscountID";
        public const string PositionProperty = "Position";
        public const string MarkOutProperty = "MarkOut";
        public const string PercentProperty = "Percent";
        public const string ValueProperty = "Value";
        public const string QuantityProperty = "Quantity";
        public const string CounterProperty = "Counter";
        public const string ProductIDProperty = "ProductID";
        public const string DiscountDetailIDProperty = "DiscountDetailID";

        #endregion
        #region Fields

        private int _uDetailID;
        private int _discountID;
        private byte _position;
        private DiscountMarkOutMode _markOut;
        private decimal _percent;
        private decimal _value;
        private decimal? _quantity;
        private int _counter;
        private int? _productID;
        private int _discountDetailID;

        #endregion
        #region Constructor(s)

        /// <summary>
        /// Protected, so outside code gets instances from CreateNew or from GetByFilter, whose
        /// factory lambda calls this constructor.
        /// </summary>
        protected UDetailDiscountInfo()
        {
        }

        /// <summary>
        /// Copy constructor used by CreateClone; after the base copies its own state, all ten
        /// fields are copied, including the two nullable ones.
        /// </summary>
        protected UDetailDiscountInfo(UDetailDiscountInfo instance)
            : base(instance)
        {
            _uDetailID = instance._uDetailID;
            _discountID = instance._discountID;
            _position = instance._position;
            _markOut = instance._markOut;
            _percent = instance._percent;
            _value = instance._value;
            _quantity = instance._quantity;
            _counter = instance._counter;
            _productID = instance._productID;
            _discountDetailID = instance._discountDetailID;
        }

        #endregion
        #region Properties

        public int UDetailID
        {
            get { return _uDetailID; }
            set
            {
                // The change is applied only when the value differs and OnPropertyChanging returns
                // true; because value is passed by ref, the stored value is whatever value holds
                // after that call. Every setter below follows the same pattern.
                if (_uDetailID != value && OnPropertyChanging(UDetailIDProperty, ref value))
                {
                    _uDetailID = value;
                    OnPropertyChanged(UDetailIDProperty);
                }
            }
        }

        public int DiscountID
        {
            get { return _discountID; }
            set
            {
                if (_discountID != value && OnPropertyChanging(DiscountIDProperty, ref value))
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
                if (_position != value && OnPropertyChanging(PositionProperty, ref value))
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
                if (_markOut != value && OnPropertyChanging(MarkOutProperty, ref value))
                {
                    _markOut = value;
                    OnPropertyChanged(MarkOutProperty);
                }
            }
        }

        public decimal Percent
        {
            get { return _percent; }
            set
            {
                // The incoming value is replaced by MathHelper.Round(value, 6) first, so the
                // equality check and the stored field both use the rounded figure, and a value
                // that rounds to the current one raises no notification.
                value = MathHelper.Round(value, 6);
                if (_percent != value && OnPropertyChanging(PercentProperty, ref value))
                {
                    _percent = value;
                    OnPropertyChanged(PercentProperty);
                }
            }
        }

        public decimal Value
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

        /// <summary>
        /// Nullable; Initialize maps a database NULL to null here, and the lifted inequality treats
        /// null against a number as a change.
        /// </summary>
        public decimal? Quantity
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

        public int Counter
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

        /// <summary>
        /// Derived and neither stored nor saved: true for Position 0 through 100 and false above
        /// that, so 100 gives true and 101 gives false; the byte type caps Position at 255.
        /// </summary>
        public bool IsGlobal
        {
            get { return Position <= 100; }
        }

        /// <summary>
        /// Nullable like Quantity; a NULL column loads as null.
        /// </summary>
        public int? ProductID
        {
            get { return _productID; }
            set
            {
                if (_productID != value && OnPropertyChanging(ProductIDProperty, ref value))
                {
                    _productID = value;
                    OnPropertyChanged(ProductIDProperty);
                }
            }
        }

        public int DiscountDetailID
        {
            get { return _discountDetailID; }
            set
            {
                if (_discountDetailID != value && OnPropertyChanging(DiscountDetailIDProperty, ref value))
                {
                    _discountDetailID = value;
                    OnPropertyChanged(DiscountDetailIDProperty);
                }
            }
        }

        #endregion

        /// <summary>
        /// Overrides the base hook and returns a field-by-field copy through the copy constructor.
        /// </summary>
        protected override UDetailDiscountInfo CreateClone()
        {
            return new UDetailDiscountInfo(this);
        }

        /// <summary>
        /// UDetailID, MarkOut and ProductID are left out of the text, and a null Quantity prints as
        /// an empty string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("DiscountID={0}; DiscountDetailID={1}; Position={2}; Percent={3}; Value={4}; Quantity={5}; Counter={6};", 
                DiscountID, DiscountDetailID, Position, Percent, Value, Quantity, Counter);
        }

        /// <summary>
        /// Sets OriginalState to New and Dirty to true; all other fields keep their defaults, so
        /// UDetailID stays 0 until SetParent runs.
        /// </summary>
        public static UDetailDiscountInfo CreateNew()
        {
            return new UDetailDiscountInfo { OriginalState = ObjectState.New, Dirty = true };
        }

        /// <summary>
        /// Hands the base loader the filter, a factory for empty instances and GetSelectQuery as
        /// the query source.
        /// </summary>
        public static BindingList<UDetailDiscountInfo> GetByFilter(IFilterSpecification<UDetailDiscountInfo> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new UDetailDiscountInfo(), GetSelectQuery);
        }

        public static BindingList<UDetailDiscountInfo> GetByUDetailID(int uDetailID)
        {
            // Filters on equality of the UDetailID column, selecting the discount rows of one
            // detail.
            return GetByFilter(PropertyEquals(UDetailIDProperty, uDetailID));
        }

        public static UDetailDiscountInfo Save(UDetailDiscountInfo instance)
        {
            // State is read once before saving, so the Deleted check below sees the state on
            // entry, whatever the save call does to it.
            var state = instance.State;

            if (state == ObjectState.Unchanged)
            {
                // An unchanged object skips the database and is returned as is.
                return instance;
            }

            // UDetailID and DiscountID are given as the key properties, matching the WHERE clauses
            // of GetUpdateQuery and GetDeleteQuery.
            DataContext.Database.SaveBusinessObject<UDetailDiscountInfo, int>(instance, null, new[] { UDetailIDProperty, DiscountIDProperty });

            if (state == ObjectState.Deleted)
            {
                // A deleted object yields null instead of the instance, so a caller that replaces
                // its reference with the result drops the object.
                return null;
            }

            return instance;
        }
        
        #region IDatabaseObject implementation

        private static string GetSelectQuery()
        {
            // The column order here fixes the ordinals that Initialize reads: _DIRTY is at 0, then
            // the ten properties in declaration order, ending with DiscountDetailID at 10.
            return "SELECT [_DIRTY], " +
                "[" + UDetailIDProperty + "], " +
                "[" + DiscountIDProperty + "], " +
                "[" + PositionProperty + "], " +
                "[" + MarkOutProperty + "], " +
                "[" + PercentProperty + "], " +
                "[" + ValueProperty + "], " +
                "[" + QuantityProperty + "], " +
                "[" + CounterProperty + "], " +
                "[" + ProductIDProperty + "], " +
                "[" + DiscountDetailIDProperty + "] " +
                "FROM [_UDetailsDiscountInfo]";
        }

        private static string GetUpdateQuery()
        {
            // The two key columns appear only in the WHERE clause, so an update finds the row by
            // them and rewrites the other eight property columns plus _DIRTY.
            return "UPDATE [_UDetailsDiscountInfo] SET " +
                "[_DIRTY] = @Dirty, " +
                "[" + PositionProperty + "] = @Position, " +
                "[" + MarkOutProperty + "] = @MarkOut, " +
                "[" + PercentProperty + "] = @Percent, " +
                "[" + ValueProperty + "] = @Value, " +
                "[" + QuantityProperty + "] = @Quantity, " +
                "[" + CounterProperty + "] = @Counter, " +
                "[" + ProductIDProperty + "] = @ProductID, " +
                "[" + DiscountDetailIDProperty + "] = @DiscountDetailID " +
                "WHERE [" + UDetailIDProperty + "] = @UDetailID AND " +
                "[" + DiscountIDProperty + "] = @DiscountID";
        }

        private static string GetInsertQuery()
        {
            // Writes all eleven columns, in the same order as the select list.
            return "INSERT INTO [_UDetailsDiscountInfo] ([_DIRTY], " +
                "[" + UDetailIDProperty + "], " +
                "[" + DiscountIDProperty + "], " +
                "[" + PositionProperty + "], " +
                "[" + MarkOutProperty + "], " +
                "[" + PercentProperty + "], " +
                "[" + ValueProperty + "], " +
                "[" + QuantityProperty + "], " +
                "[" + CounterProperty + "], " +
                "[" + ProductIDProperty + "], " +
                "[" + DiscountDetailIDProperty + "]) " +
                "VALUES (@Dirty, @UDetailID, @DiscountID, " +
                "@Position, @MarkOut, @Percent, @Value, @Quantity, @Counter, @ProductID, @DiscountDetailID)";
        }

        private static string GetDeleteQuery()
        {
            // Deletes by the same two-column key that the update uses.
            return "DELETE FROM [_UDetailsDiscountInfo] WHERE " +
                "[" + UDetailIDProperty + "] = @UDetailID AND " +
                "[" + DiscountIDProperty + "] = @DiscountID";
        }

        protected override void Initialize(IDataRecord record)
        {
            // These ordinals follow the column order of GetSelectQuery; adding or reordering a
            // column there means changing these indexes too.
            _dirty = record.GetBoolean(0);
            _uDetailID = record.GetInt32(1);
            _discountID = record.GetInt32(2);
            _position = record.GetByte(3);
            // MarkOut is stored as a byte column and cast directly to DiscountMarkOutMode.
            _markOut = (DiscountMarkOutMode)record.GetByte(4);
            _percent = record.GetDecimal(5);
            _value = record.GetDecimal(6);
            // Quantity and ProductID are the only columns checked for NULL; the rest are read
            // directly.
            _quantity = record.IsDBNull(7) ? (decimal?)null : record.GetDecimal(7);
            _counter = record.GetInt32(8);
            _productID = record.IsDBNull(9) ? (int?)null : record.GetInt32(9);
            _discountDetailID = record.GetInt32(10);
        }
        
        /// <summary>
        /// The explicit interface members only forward to the private static query builders, which
        /// GetByFilter also uses directly.
        /// </summary>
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
            // Lists eleven property names, one for each of the eleven columns in the insert query.
            return new[]
            {
                DirtyProperty, 
                UDetailIDProperty, 
                DiscountIDProperty, 
                PositionProperty, 
                MarkOutProperty, 
                PercentProperty, 
                ValueProperty, 
                QuantityProperty,
                CounterProperty, 
                ProductIDProperty,
                DiscountDetailIDProperty
            };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            // Returns the current value for each listed property, with a null Quantity or
            // ProductID coming back as null; any other name falls through to
            // base.GetPropertyValue.
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case UDetailIDProperty:
                    return UDetailID;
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
                case ProductIDProperty:
                    return ProductID;
                case DiscountDetailIDProperty:
                    return DiscountDetailID;
                default:
                    return base.GetPropertyValue(propertyName);
            }
        }

        #endregion
        #region IChildBusinessObject implementation

        /// <summary>
        /// Copies the parent's ID into UDetailID through the normal setter, so the usual change
        /// check and notification apply.
        /// </summary>
        public void SetParent(UDetail parent)
        {
            UDetailID = parent.ID;
        }

        /// <summary>
        /// Non-generic entry point: casts the parent with as and passes it to the typed overload.
        /// </summary>
        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            SetParent(parent as UDetail);
        }

        #endregion
    }
}
