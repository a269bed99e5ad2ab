/*
 * Models the link between one UDetail line and one discount detail, stored in table
 * _UDetailDiscountDetailLinks and keyed by the pair UDetailID and DiscountDetailID. It holds the
 * discount's position, mark-out mode, percent, value, optional quantity, counter, modified flag
 * and derogation. The inherited ID is redirected to DiscountDetailID, and SetParent fills
 * UDetailID from the parent. Setters pass through OnPropertyChanging and OnPropertyChanged, and
 * Percent is rounded first. Loading runs GetSelectQuery and Initialize reads the columns by
 * ordinal; Save passes the two key names to the database layer with no ID generator.
 * GetModifiedBonusValue exposes a stored bonus only for modified links.
 */
using System;
using System.ComponentModel;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class UDetailDiscountDetailLink : TaltedexBusinessObject<UDetailDiscountDetailLink>, IDatabaseObject, IChildBusinessObject<UDetail>
    {
        #region Fields

        /// <summary>
        /// Together with _discountDetailID, this forms the key that the update and delete queries
        /// match on.
        /// </summary>
        private int _uDetailID;
        private int _discountDetailID;
        /// <summary>
        /// Stored as a byte, so positions run from 0 to 255 and the column is read with GetByte.
        /// </summary>
        private byte _position;
        /// <summary>
        /// MarkOut and Derogation are read back from byte columns and cast in Initialize, so only
        /// underlying values 0 to 255 come back from the database.
        /// </summary>
        private DiscountMarkOutMode _markOut;
        private decimal _percent;
        private decimal _value;
        /// <summary>
        /// Null when the link carries no quantity; a NULL column loads as null.
        /// </summary>
        private decimal? _quantity;
        private int _counter;
        private bool _modified;
        private DiscountDerogation _derogation;

        public const string UDetailIDProperty = "UDetailID";
        public const string DiscountDetailIDProperty = "DiscountDetailID";
        public const string PositionProperty = "Position";
        public const string MarkOutProperty = "MarkOut";
        public const string PercentProperty = "Percent";
        public const string ValueProperty = "Value";
        public const string QuantityProperty = "Quantity";
        public const string CounterProperty = "Counter";
        public const string ModifiedProperty = "Modified";
        public const string DerogationProperty = "Derogation";

        #endregion // Fields

        #region Constructors

        protected UDetailDiscountDetailLink()
            : base()
        {

        }

        /// <summary>
        /// Builds the copy that CreateClone returns, copying all ten fields of this class from
        /// instance.
        /// </summary>
        protected UDetailDiscountDetailLink(UDetailDiscountDetailLink instance)
            : base(instance)
        {
            _uDetailID = instance._uDetailID;
            _discountDetailID = instance._discountDetailID;
            _position = instance._position;
            _markOut = instance._markOut;
            _percent = instance._percent;
            _value = instance._value;
            _quantity = instance._quantity;
            _counter = instance._counter;
            _modified = instance._modified;
            _derogation = instance._derogation;
        }

        #endregion // Constructors

        #region Public Members

        public int UDetailID
        {
            get { return _uDetailID; }
            protected set
            {
                if (_uDetailID != value && OnPropertyChanging(UDetailIDProperty, ref value))
                {
                    _uDetailID = value;
                    OnPropertyChanged(UDetailIDProperty);
                }
            }
        }

        /// <summary>
        /// Setting ID sets DiscountDetailID and raises its change notification. UDetailID is not
        /// part of ID, so ID alone does not identify a row.
        /// </summary>
        public override int ID
        {
            get { return DiscountDetailID; }
            set { DiscountDetailID = value; }
        }

        public int DiscountDetailID
        {
            get { return _discountDetailID; }
            set
            {
                // As in the other setters, OnPropertyChanging may veto by returning false or
                // replace the ref value before it is stored. Assigning the current value does
                // nothing.
                if (_discountDetailID != value && OnPropertyChanging(DiscountDetailIDProperty, ref value))
                {
                    _discountDetailID = value;
                    OnPropertyChanged(DiscountDetailIDProperty);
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
                // Rounding comes before the comparison, so every value set here is stored in its
                // Round(6) form, and a value whose rounded form equals the current percent causes
                // no change. Initialize bypasses this and stores the database value as read.
                value = value.Round(6);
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

        public decimal? Quantity
        {
            get { return _quantity; }
            set
            {
                // The lifted != counts null and a number as different and two nulls as equal, so
                // setting null when the quantity is already null does nothing.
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
        /// While this is false, GetModifiedBonusValue returns null for every bonus type.
        /// </summary>
        public bool Modified
        {
            get { return _modified; }
            set
            {
                if (_modified != value && OnPropertyChanging(ModifiedProperty, ref value))
                {
                    _modified = value;
                    OnPropertyChanged(ModifiedProperty);
                }
            }
        }

        public DiscountDerogation Derogation
        {
            get { return _derogation; }
            set
            {
                if (_derogation != value && OnPropertyChanging(DerogationProperty, ref value))
                {
                    _derogation = value;
                    OnPropertyChanged(DerogationProperty);
                }
            }
        }

        protected override UDetailDiscountDetailLink CreateClone()
        {
            return new UDetailDiscountDetailLink(this);
        }

        public override String ToString()
        {
            return String.Format("DiscountDetailID={0}; Position={1}; Percent={2}; Value={3}; Quantity={4}; Counter={5}; Modified={6}; MarkOut={7}; Derogation={8}",
                DiscountDetailID, Position, Percent, Value, Quantity, Counter, Modified, MarkOut, Derogation);
        }

        /// <summary>
        /// Returns the stored bonus only when Modified is true. Percent gives Percent, Quantity
        /// gives Quantity (which may itself be null), Value gives Value, and any other type gives
        /// null. Example: with Modified true and Percent 12.5, bonusType Percent yields 12.5; the
        /// same link with Modified false yields null.
        /// </summary>
        internal decimal? GetModifiedBonusValue(DiscountBonusType bonusType)
        {
            if (!Modified)
                return null;

            switch (bonusType)
            {
                case DiscountBonusType.Percent: return Percent;
                case DiscountBonusType.Quantity: return Quantity;
                case DiscountBonusType.Value: return Value;

                default: return null;
            }
        }

        #endregion // Public Members

        #region Public Static Methods

        /// <summary>
        /// Starts in the New state with Dirty set; both key fields stay zero until SetParent runs
        /// and DiscountDetailID is assigned.
        /// </summary>
        public static UDetailDiscountDetailLink CreateNew()
        {
            return new UDetailDiscountDetailLink() { OriginalState = ObjectState.New, Dirty = true };
        }

        public static BindingList<UDetailDiscountDetailLink> GetByFilter(IFilterSpecification<UDetailDiscountDetailLink> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new UDetailDiscountDetailLink(), GetSelectQuery);
        }

        /// <summary>
        /// Loads every link of one detail line through the equality filter on UDetailID.
        /// </summary>
        public static BindingList<UDetailDiscountDetailLink> GetByUDetailID(Int32 uDetailID)
        {
            return GetByFilter(PropertyEquals(UDetailIDProperty, uDetailID));
        }

        public static UDetailDiscountDetailLink Save(UDetailDiscountDetailLink instance)
        {
            // The state is captured before the save call, and the return value below depends on
            // this captured state, not on what State reports afterwards.
            ObjectState state = instance.State;

            if (state == ObjectState.Clean)
                return instance;

            // The ID generator argument is null. The two key property names are passed instead,
            // matching the pair used in the WHERE clauses of the update and delete queries.
            DataContext.Database.SaveBusinessObject(instance, default(Func<int>), UDetailIDProperty, DiscountDetailIDProperty);
            // Unlike UDetailBatchInfo.Save, there is no re-read: a link that was Deleted yields
            // null, and any other saved link is returned as is.
            return state == ObjectState.Deleted ? null : instance;
        }

        #endregion // Public Static Methods

        #region Data Access

        private static String GetSelectQuery()
        {
            // Initialize reads these columns by ordinals 0 to 10, so the order here must stay in
            // step with it.
            return "SELECT [_DIRTY], [UDetailID], [DiscountDetailID], [Position], [MarkOut], [Percent], [Value], [Quantity], [Counter], [Modified], [Derogation] FROM [_UDetailDiscountDetailLinks]";
        }

        private static String GetUpdateQuery()
        {
            // The key columns appear only in WHERE and never in SET, so an update cannot move a
            // link to another detail line or discount.
            return "UPDATE [_UDetailDiscountDetailLinks] SET [_DIRTY] = @Dirty, [Position] = @Position, [MarkOut] = @MarkOut, [Percent] = @Percent, [Value] = @Value, [Quantity] = @Quantity, [Counter] = @Counter, [Modified] = @Modified, [Derogation] = @Derogation WHERE [UDetailID] = @UDetailID AND [DiscountDetailID] = @DiscountDetailID";
        }

        private static String GetInsertQuery()
        {
            // Both key columns are inserted from the instance, so SetParent and DiscountDetailID
            // must be set before the first save.
            return "INSERT INTO [_UDetailDiscountDetailLinks] ([_DIRTY], [UDetailID], [DiscountDetailID], [Position], [MarkOut], [Percent], [Value], [Quantity], [Counter], [Modified], [Derogation]) VALUES (@Dirty, @UDetailID, @DiscountDetailID, @Position, @MarkOut, @Percent, @Value, @Quantity, @Counter, @Modified, @Derogation)";
        }

        private static String GetDeleteQuery()
        {
            return "DELETE FROM [_UDetailDiscountDetailLinks] WHERE [UDetailID] = @UDetailID AND [DiscountDetailID] = @DiscountDetailID";
        }

        /// <summary>
        /// Fills fields directly and bypasses the setters: no change events fire, Percent is not
        /// rounded again, the byte columns are cast to MarkOut and Derogation, and a NULL Quantity
        /// becomes null.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _uDetailID = record.GetInt32(1);
            _discountDetailID = record.GetInt32(2);
            _position = record.GetByte(3);
            _markOut = (DiscountMarkOutMode)record.GetByte(4);
            _percent = record.GetDecimal(5);
            _value = record.GetDecimal(6);
            _quantity = record.IsDBNull(7) ? default(decimal?) : record.GetDecimal(7);
            _counter = record.GetInt32(8);
            _modified = record.GetBoolean(9);
            _derogation = (DiscountDerogation)record.GetByte(10);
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
        /// Lists the names fed to the queries; each one has a case in GetParameterValue.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new[] { DirtyProperty, UDetailIDProperty, DiscountDetailIDProperty, PositionProperty, MarkOutProperty, PercentProperty, ValueProperty, QuantityProperty, CounterProperty, ModifiedProperty, DerogationProperty };
        }

        /// <summary>
        /// Returns current values by name. An empty Quantity is boxed to null, and unknown names
        /// fall back to GetPropertyValue.
        /// </summary>
        Object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty: return Dirty;
                case UDetailIDProperty: return UDetailID;
                case DiscountDetailIDProperty: return DiscountDetailID;
                case PositionProperty: return Position;
                case MarkOutProperty: return MarkOut;
                case PercentProperty: return Percent;
                case ValueProperty: return Value;
                case QuantityProperty: return Quantity;
                case CounterProperty: return Counter;
                case ModifiedProperty: return Modified;
                case DerogationProperty: return Derogation;

                default: return GetPropertyValue(propertyName);
            }
        }

        #endregion
        #region IChildBusinessObject<UDetail> Members

        /// <summary>
        /// Sets the first half of the key from the parent's ID through the protected setter, so a
        /// change notification is raised.
        /// </summary>
        public void SetParent(UDetail parent)
        {
            UDetailID = parent.ID;
        }

        /// <summary>
        /// Non-generic form: it as-casts the parent and forwards it to the typed overload.
        /// </summary>
        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            SetParent(parent as UDetail);
        }

        #endregion
    }
}
