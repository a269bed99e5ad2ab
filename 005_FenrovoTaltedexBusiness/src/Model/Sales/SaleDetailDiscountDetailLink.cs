/*
 * Represents one discount applied to a sale detail line, identified by the pair of SaleDetailID
 * and DiscountDetailID, and maps it to and from the _SaleDetailDiscountDetailLinks table. New
 * links are built from UDetailDiscountDetailLink objects through GenerateFrom and GenerateFor,
 * which flip the sign of Value and Quantity for returns. Stored links are read through GetByFilter
 * or, from the _UDetailDiscountDetailLinks table, through GetUnfinishedByUDetailID. Both read
 * paths fill the object with Initialize, which relies on the column order of the select queries.
 * Saving goes through the static Save, which the collection class calls for each item, while the
 * IDatabaseObject members supply SQL text and parameter values to the data layer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
    /// <summary>
    /// A child of SaleDetail whose SaleDetailID is filled by SetParent. Together with
    /// DiscountDetailID it forms the key used by the update and delete queries.
    /// </summary>
    public class SaleDetailDiscountDetailLink : TaltedexBusinessObject<SaleDetailDiscountDetailLink>, IDatabaseObject, IChildBusinessObject<SaleDetail> 
    {
        #region Members

        private Int32 _saleDetailID;
        private Int32 _discountDetailID;
        private Byte _position;
        private DiscountMarkOutMode _markOut;
        private Decimal _percent;
        private Decimal _value;
        /// <summary>
        /// Null when the Quantity column holds DBNull. Nullable arithmetic keeps it null when the
        /// sign is flipped for returns.
        /// </summary>
        private Decimal? _quantity;
        private Int32 _counter;
        private Boolean _modified;
        /// <summary>
        /// Only set to true by GetUnfinishedByUDetailID. It is copied by the clone constructor but
        /// never written to the database.
        /// </summary>
        private Boolean _isUnfinished;

        #endregion
        #region Property Names

        public const String SaleDetailIDProperty = "SaleDetailID";
        public const String DiscountDetailIDProperty = "DiscountDetailID";
        public const String PositionProperty = "Position";
        public const String MarkOutProperty = "MarkOut";
        public const String PercentProperty = "Percent";
        public const String ValueProperty = "Value";
        public const String QuantityProperty = "Quantity";
        public const String CounterProperty = "Counter";
        public const String ModifiedProperty = "Modified";

        #endregion
        #region Constructors

        protected SaleDetailDiscountDetailLink() : base() { }
        /// <summary>
        /// Copy constructor used by CreateClone. It copies every field directly, so no change
        /// notifications are raised.
        /// </summary>
        protected SaleDetailDiscountDetailLink(SaleDetailDiscountDetailLink instance)
            : base(instance)
        {
            _saleDetailID = instance._saleDetailID;
            _discountDetailID = instance._discountDetailID;
            _position = instance._position;
            _markOut = instance._markOut;
            _percent = instance._percent;
            _value = instance._value;
            _quantity = instance._quantity;
            _counter = instance._counter;
            _modified = instance._modified;
            _isUnfinished = instance._isUnfinished;
        }

        #endregion
        #region Properties

        public Int32 SaleDetailID
        {
            get { return _saleDetailID; }
            protected set
            {
                // An equal value returns early, so no change events fire. Otherwise the value is
                // stored only when OnPropertyChanging returns true, and that call may replace the
                // value through its ref parameter before it is stored. Every setter below follows
                // this same pattern.
                if (_saleDetailID == value)
                    return;

                if (OnPropertyChanging(SaleDetailIDProperty, ref value))
                {
                    _saleDetailID = value;
                    OnPropertyChanged(SaleDetailIDProperty);
                }
            }
        }

        /// <summary>
        /// ID reports DiscountDetailID, and assignments to ID are ignored. The value is therefore
        /// only distinct among the links of one sale detail.
        /// </summary>
        public override Int32 ID { get { return DiscountDetailID; } set { } }

        public Int32 DiscountDetailID
        {
            get { return _discountDetailID; }
            protected set
            {
                if (_discountDetailID == value)
                    return;

                if (OnPropertyChanging(DiscountDetailIDProperty, ref value))
                {
                    _discountDetailID = value;
                    OnPropertyChanged(DiscountDetailIDProperty);
                }
            }
        }

        public Byte Position
        {
            get { return _position; }
            protected set
            {
                if (_position == value)
                    return;

                if (OnPropertyChanging(PositionProperty, ref value))
                {
                    _position = value;
                    OnPropertyChanged(PositionProperty);
                }
            }
        }

        public DiscountMarkOutMode MarkOut
        {
            get { return _markOut; }
            protected set
            {
                if (_markOut == value)
                    return;

                if (OnPropertyChanging(MarkOutProperty, ref value))
                {
                    _markOut = value;
                    OnPropertyChanged(MarkOutProperty);
                }
            }
        }

        public Decimal Percent
        {
            get { return _percent; }
            protected set
            {
                if (_percent == value)
                    return;

                if (OnPropertyChanging(PercentProperty, ref value))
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
                if (_value == value)
                    return;

                if (OnPropertyChanging(ValueProperty, ref value))
                {
                    _value = value;
                    OnPropertyChanged(ValueProperty);
                }
            }
        }

        public Decimal? Quantity
        {
            get { return _quantity; }
            protected set
            {
                if (_quantity == value)
                    return;

                if (OnPropertyChanging(QuantityProperty, ref value))
                {
                    _quantity = value;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        public Int32 Counter
        {
            get { return _counter; }
            protected set
            {
                if (_counter == value)
                    return;

                if (OnPropertyChanging(CounterProperty, ref value))
                {
                    _counter = value;
                    OnPropertyChanged(CounterProperty);
                }
            }
        }

        public Boolean Modified
        {
            get { return _modified; }
            protected set
            {
                if (_modified == value)
                    return;

                if (OnPropertyChanging(ModifiedProperty, ref value))
                {
                    _modified = value;
                    OnPropertyChanged(ModifiedProperty);
                }
            }
        }

        /// <summary>
        /// Read-only, with no setter. The object initializer in GetUnfinishedByUDetailID is the
        /// only place that sets it.
        /// </summary>
        public Boolean IsUnfinished { get { return _isUnfinished; } }

        #endregion
        #region Methods

        protected override SaleDetailDiscountDetailLink CreateClone() { return new SaleDetailDiscountDetailLink(this); }

        public void SetParent(SaleDetail parent)
        {
            // The parent must be non-null, because its ID is read directly. The value goes through
            // the SaleDetailID setter, so change notification applies.
            SaleDetailID = parent.ID;
        }
        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            // A parent that is not a SaleDetail arrives here as null through the as cast, and
            // reading its ID then throws.
            this.SetParent(parent as SaleDetail);
        }

        #endregion
        #region Generate
        public static SaleDetailDiscountDetailLink GenerateFrom(UDetailDiscountDetailLink uLink, Boolean isReturn)
        {
            // The link starts as a new, dirty object with SaleDetailID left at zero until
            // SetParent runs.
            SaleDetailDiscountDetailLink link = new SaleDetailDiscountDetailLink() 
            { 
                OriginalState = ObjectState.New, 
                Dirty = true,
                DiscountDetailID = uLink.DiscountDetailID,
                Position = uLink.Position,
                MarkOut = uLink.MarkOut,
                Percent = uLink.Percent
            };
            // Return links get negated amounts. For example, a Value of 12.50 on a return becomes
            // -12.50, and a Quantity of 2 becomes -2.
            link.Value = uLink.Value * (isReturn ? -1M : 1M);
            // A null Quantity stays null after multiplication.
            link.Quantity = uLink.Quantity * (isReturn ? -1M : 1M);
            link.Counter = uLink.Counter;
            link.Modified = uLink.Modified;

            return link;
        }
        /// <summary>
        /// This is an iterator, so nothing runs, not even GetDiscountDetailLinks, until the result
        /// is enumerated. Links are yielded in ascending Position order, and some source links are
        /// skipped.
        /// </summary>
        public static IEnumerable<SaleDetailDiscountDetailLink> GenerateFor(SDetail sDetail, Boolean isReturn)
        {
            IEnumerable<UDetailDiscountDetailLink> dLinks = sDetail.GetDiscountDetailLinks();
            if (!dLinks.IsNullOrEmpty())
            {
                foreach (UDetailDiscountDetailLink dLink in dLinks.OrderBy(l => l.Position))
                {
                    SaleDetailDiscountDetailLink sLink = null;
                    //Jeżeli pozycja Detail nie została wygenerowana z Rabatu
                    if (!sDetail.IsGeneratedFromRebate)
                    {
                        sLink = GenerateFrom(dLink, isReturn);
                        // On an ordinary line that already has a generated rebate, the Rebate link
                        // is kept but zeroed. For example, a source link with Value 5 and Percent
                        // 10 yields Value 0, Percent 0 and Quantity 0.
                        if (dLink.MarkOut == DiscountMarkOutMode.Rebate && sDetail.HasGeneratedRebate)
                        {
                            sLink.Value = sLink.Percent = 0M;
                            sLink.Quantity = 0M;
                        }
                    }
                    //Jeżeli pozycja Detail została wygenerowana z Rabatu
                    else if (dLink.MarkOut == DiscountMarkOutMode.Rebate)
                    {
                        // On a line generated from a rebate, only Rebate links are produced, each
                        // with Percent forced to 1. Links with other MarkOut modes leave sLink
                        // null and are skipped below.
                        sLink = GenerateFrom(dLink, isReturn);
                        sLink.Percent = 1M;
                    }
                    if (sLink != null)
                        yield return sLink;
                }
            }
        }
        #endregion

        #region Get

        /// <summary>
        /// Uwaga! Implementacja metody jest uproszczona i nakierowana na użytkowanie dla pozycji Faktury
        /// </summary>
        public static BindingList<SaleDetailDiscountDetailLink> GetByFilter(IFilterSpecification<SaleDetailDiscountDetailLink> filterSpecification)
        {
            // Delegates to the inherited generic GetByFilter, passing a factory for empty
            // instances and the plain select query.
            return GetByFilter(filterSpecification, () => new SaleDetailDiscountDetailLink(), () => GetSelectQuery());
        }
        public static BindingList<SaleDetailDiscountDetailLink> GetBySaleDetailID(Int32 saleDetailID)
        {
            // Returns every stored link of one sale detail by filtering on equality with
            // SaleDetailID.
            return GetByFilter(PropertyEquals(SaleDetailIDProperty, saleDetailID));
        }
        public static BindingList<SaleDetailDiscountDetailLink> GetUnfinishedByUDetailID(Int32 uDetailID, Boolean isReturn)
        {
            Decimal multiplier = isReturn ? -1M : 1M;
            BindingList<SaleDetailDiscountDetailLink> list = new BindingList<SaleDetailDiscountDetailLink>();
            // Appends a WHERE clause to the unfinished select. The id is passed as a database
            // parameter rather than inserted into the text.
            string query = String.Format("{0} WHERE [UDetailID] = @uDetailID", GetUnfinishedSelectQuery());
            using (IDataReader reader = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("uDetailID", DbType.Int32, uDetailID)))
            {
                while (reader.Read())
                {
                    // The flag is written straight to the field, and Initialize sets fields
                    // directly, so loading raises no property-change events.
                    SaleDetailDiscountDetailLink instance = new SaleDetailDiscountDetailLink() { _isUnfinished = true };
                    instance.Initialize(reader);
                    // Both amounts are negated only for returns, and a null quantity stays null.
                    if (isReturn)
                    {
                        instance._quantity *= multiplier;
                        instance._value *= -1M;
                    }
                    list.Add(instance);
                }
            }
            return list;
        }

        #endregion
        #region Save, Delete

        public static SaleDetailDiscountDetailLink Save(SaleDetailDiscountDetailLink instance)
        {
            // The state is read before saving so that a link that was Deleted yields null even
            // after the data layer has processed it. A link with state None is returned untouched,
            // and no database call is made.
            ObjectState state = instance.State;
            if (state == ObjectState.None)
                return instance;

            // The two property names passed here are the composite key, matching the WHERE clauses
            // of the update and delete queries.
            DataContext.Database.SaveBusinessObject<SaleDetailDiscountDetailLink, Int32>(instance, null, SaleDetailIDProperty, DiscountDetailIDProperty);

            return (state == ObjectState.Deleted) ? null : instance;
        }

        #endregion

        #region Get/Set Queries

        private static string GetSelectQuery()
        {
            // The column order here must match the indexes read in Initialize.
            return "SELECT [_DIRTY], [SaleDetailID], [DiscountDetailID], [Position], [MarkOut], [Percent], [Value], [Quantity], [Counter], [Modified] FROM [_SaleDetailDiscountDetailLinks]";
        }
        private static string GetUpdateQuery()
        {
            return "UPDATE [_SaleDetailDiscountDetailLinks] SET [_DIRTY] = @Dirty, [Position] = @Position, [MarkOut] = @MarkOut, [Percent] = @Percent, [Value] = @Value, [Quantity] = @Quantity, [Counter] = @Counter, [Modified] = @Modified WHERE [SaleDetailID] = @SaleDetailID AND [DiscountDetailID] = @DiscountDetailID";
        }
        private static string GetInsertQuery()
        {
            return "INSERT INTO [_SaleDetailDiscountDetailLinks] ([_DIRTY], [SaleDetailID], [DiscountDetailID], [Position], [MarkOut], [Percent], [Value], [Quantity], [Counter], [Modified]) VALUES (@Dirty, @SaleDetailID, @DiscountDetailID, @Position, @MarkOut, @Percent, @Value, @Quantity, @Counter, @Modified)";
        }
        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_SaleDetailDiscountDetailLinks] WHERE [SaleDetailID] = @SaleDetailID AND [DiscountDetailID] = @DiscountDetailID";
        }

        private static string GetUnfinishedSelectQuery()
        {
            // Aliasing UDetailID as SaleDetailID gives this query the same column layout as
            // GetSelectQuery, so Initialize can read both.
            return "SELECT [_DIRTY], [UDetailID] AS [SaleDetailID], [DiscountDetailID], [Position], [MarkOut], [Percent], [Value], [Quantity], [Counter], [Modified] FROM [_UDetailDiscountDetailLinks]";
        }

        #endregion
        #region Initialize

        /// <summary>
        /// Reads by position: 0 is the dirty flag, 1 and 2 are the key, and 3 to 9 follow the
        /// select list.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _saleDetailID = record.GetInt32(1);
            _discountDetailID = record.GetInt32(2);
            _position = record.GetByte(3);
            // MarkOut is stored as a byte and cast to the enum, so the enum values must fit in a
            // byte.
            _markOut = (DiscountMarkOutMode)record.GetByte(4);
            _percent = record.GetDecimal(5);
            _value = record.GetDecimal(6);
            // Only Quantity is checked for DBNull. Every other column is read as non-null.
            _quantity = (!record.IsDBNull(7)) ? record.GetDecimal(7) : (Decimal?)null;
            _counter = record.GetInt32(8);
            _modified = record.GetBoolean(9);
        }

        #endregion
        #region IDatabaseObject Members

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
            // These names match both the parameter names in the queries and the cases handled by
            // GetParameterValue.
            return new[]
            {
                DirtyProperty,
                SaleDetailIDProperty, DiscountDetailIDProperty, PositionProperty, MarkOutProperty, PercentProperty, ValueProperty, QuantityProperty, CounterProperty, ModifiedProperty
            };
        }
        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty: return Dirty;
                case SaleDetailIDProperty: return SaleDetailID;
                case DiscountDetailIDProperty: return DiscountDetailID;
                case PositionProperty: return Position;
                case MarkOutProperty: return MarkOut;
                case PercentProperty: return Percent;
                case ValueProperty: return Value;
                case QuantityProperty: return Quantity;
                case CounterProperty: return Counter;
                case ModifiedProperty: return Modified;
            }
            // Names not listed above fall back to the base property lookup.
            return base.GetPropertyValue(propertyName);
        }

        #endregion
    }
    /// <summary>
    /// Holds the discount links of one SaleDetail, which is passed to the base as the owning
    /// parent.
    /// </summary>
    public class SaleDetailDiscountDetailLinkCollection : TaltedexBusinessObjectCollection<SaleDetail, SaleDetailDiscountDetailLink>, IDeepCloneable<SaleDetailDiscountDetailLinkCollection>
    {
        #region Constructors

        public SaleDetailDiscountDetailLinkCollection(SaleDetail saleDetail)
            : base(saleDetail) { }

        public SaleDetailDiscountDetailLinkCollection(SaleDetail saleDetail, BindingList<SaleDetailDiscountDetailLink> links)
            : base(saleDetail, links) { }

        #endregion
        #region Methods

        protected override SaleDetailDiscountDetailLink SaveItem(SaleDetailDiscountDetailLink item)
        {
            // Each item goes through the static Save, so items in state None are skipped, and
            // deleted ones come back as null.
            return SaleDetailDiscountDetailLink.Save(item);
        }

        #endregion
        #region Deep Clone

        /// <summary>
        /// Hides the base DeepClone. The copy shares the same parent but gets a deep-cloned inner
        /// list, and the as cast gives null if that clone is not a BindingList of links.
        /// </summary>
        public new SaleDetailDiscountDetailLinkCollection DeepClone() { return new SaleDetailDiscountDetailLinkCollection(_parent, InnerList.DeepClone() as BindingList<SaleDetailDiscountDetailLink>); }

        #endregion
    }
}
