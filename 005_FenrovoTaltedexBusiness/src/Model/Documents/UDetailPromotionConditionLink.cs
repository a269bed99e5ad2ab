/*
 * Persists one promotion-condition link row for a detail record in the
 * _UDetailPromotionConditionLinks table, keyed by UDetailID and holding the promotion and
 * condition IDs plus a value, a quantity, a mark-out mode and a counter. Loading goes through
 * GetByUDetailID, which runs GetSelectQuery and fills fields in Initialize by column position.
 * Saving goes through Save, which hands the object to DataContext.Database.SaveBusinessObject, and
 * that call uses the explicit IDatabaseObject queries and parameter values. Value, Quantity and
 * Counter have private setters, so they change only through SetContent, which copies a Content
 * snapshot, or through UpdateCounter, which rescales them. The nested Content struct carries those
 * four figures with value equality.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    /// <summary>
    /// The queries have no ID column of their own: update and delete match on UDetailID, and
    /// GetByUDetailID returns a single row, so each detail is treated as having at most one link
    /// row here.
    /// </summary>
    public class UDetailPromotionConditionLink
        : TaltedexBusinessObject<UDetailPromotionConditionLink>, IDatabaseObject
    {
        private int _uDetailID;
        private int _promotionID;
        private int _promotionConditionID;
        private decimal _value;
        private decimal _quantity;
        /// <summary>
        /// Stored in the database as a byte and cast back to the enum in Initialize.
        /// </summary>
        private DiscountMarkOutMode _markOut;
        private int _counter;

        public const string UDetailIDProperty = "UDetailID";
        public const string PromotionIDProperty = "PromotionID";
        public const string PromotionConditionIDProperty = "PromotionConditionID";
        public const string ValueProperty = "Value";
        public const string QuantityProperty = "Quantity";
        public const string MarkOutProperty = "MarkOut";
        public const string CounterProperty = "Counter";

        public const string ConditionPrefix = "!";

        /// <summary>
        /// Leaves every field at its default; CreateNew and the row factory passed to GetByFilter
        /// use it before state or record values are applied.
        /// </summary>
        protected UDetailPromotionConditionLink()
        {
        }

        /// <summary>
        /// Used by CreateClone and copies all seven fields after the base class copies its own
        /// state.
        /// </summary>
        protected UDetailPromotionConditionLink(UDetailPromotionConditionLink instance)
            : base(instance)
        {
            _uDetailID = instance._uDetailID;
            _promotionID = instance._promotionID;
            _promotionConditionID = instance._promotionConditionID;
            _value = instance._value;
            _quantity = instance._quantity;
            _markOut = instance._markOut;
            _counter = instance._counter;
        }

        public int UDetailID
        {
            get { return _uDetailID; }
            set
            {
                // Every setter in this class follows the same pattern: it stores nothing when the
                // value is unchanged or when OnPropertyChanging returns false. Because the value
                // is passed by ref, the changing handler may replace it before it is stored and
                // OnPropertyChanged is raised.
                if (_uDetailID != value && OnPropertyChanging(UDetailIDProperty, ref value))
                {
                    _uDetailID = value;

                    OnPropertyChanged(UDetailIDProperty);
                }
            }
        }
        public int PromotionID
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
        public int PromotionConditionID
        {
            get { return _promotionConditionID; }
            set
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
            get { return _value; }
            // The setter is private, so callers change Value only through SetContent or
            // UpdateCounter.
            private set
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
            get { return _quantity; }
            private set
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
            set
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
            get { return _counter; }
            private set
            {
                if (_counter != value && OnPropertyChanging(CounterProperty, ref value))
                {
                    _counter = value;

                    OnPropertyChanged(CounterProperty);
                }
            }
        }

        /// <summary>
        /// Rescales Quantity and Value in proportion to a new counter. For example, with Counter 2,
        /// Quantity 4 and Value 10, calling UpdateCounter(3) gives Quantity 4 / 2 * 3 = 6 and Value
        /// 10 / 2 * 3 = 15. The current Counter must be nonzero, because decimal division by zero
        /// throws DivideByZeroException.
        /// </summary>
        public void UpdateCounter(int counter)
        {
            // The old counter is captured before any assignment, so both rescalings divide by the
            // same original value.
            var c = Counter;

            // Dividing before multiplying can leave rounding residue when the quotient is not
            // exact: with Counter 3 and Quantity 10, calling UpdateCounter(3) yields
            // 9.9999999999999999999999999999 rather than 10.
            Quantity = Quantity / c * counter;
            Value = Value / c * counter;

            // Counter is assigned last, after both figures have been rescaled from the captured
            // old counter.
            Counter = counter;
        }

        /// <summary>
        /// Copies all four figures through their setters, so change notifications fire only for the
        /// fields whose values actually differ.
        /// </summary>
        public void SetContent(UDetailPromotionConditionLink.Content content)
        {
            Quantity = content.Quantity;
            Value = content.Value;
            MarkOut = content.MarkOut;
            Counter = content.Counter;
        }

        protected override UDetailPromotionConditionLink CreateClone()
        {
            return new UDetailPromotionConditionLink(this);
        }

        /// <summary>
        /// Marks the object as ToBeCreated and dirty, so a later Save passes it to
        /// SaveBusinessObject instead of returning it untouched.
        /// </summary>
        public static UDetailPromotionConditionLink CreateNew()
        {
            return new UDetailPromotionConditionLink
            {
                OriginalState = ObjectState.ToBeCreated,
                Dirty = true
            };
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Not possible at this time.")]
        public static UDetailPromotionConditionLink GetByUDetailID(int uDetailID)
        {
            // Filters on UDetailID and returns the first matching row, or null when no row
            // matches.
            var result = GetByFilter(
                PropertyEquals(UDetailIDProperty, uDetailID),
                () => new UDetailPromotionConditionLink(),
                GetSelectQuery
                );

            return result.FirstOrDefault();
        }

        /// <summary>
        /// An unchanged object is returned as-is without touching the database. The state is read
        /// before saving, so the null-or-instance decision reflects the state the object had when
        /// Save was called: a deletion returns null, and anything else returns the same instance.
        /// Null is passed where UDetailSNInfo.Save passes a counter's next-value function, and
        /// UDetailID is named as the key property.
        /// </summary>
        public static UDetailPromotionConditionLink Save(UDetailPromotionConditionLink instance)
        {
            var state = instance.State;

            if (state == ObjectState.Unchanged)
            {
                return instance;
            }

            DataContext.Database.SaveBusinessObject(instance, null, UDetailIDProperty);

            return (state == ObjectState.ToBeDeleted) ? null : instance;
        }

        /// <summary>
        /// Column order must match the positional reads in Initialize, indices 0 to 7.
        /// </summary>
        private static string GetSelectQuery()
        {
            return "SELECT [_DIRTY], [" + UDetailIDProperty + "], [" +
                   PromotionIDProperty + "], [" + PromotionConditionIDProperty + "], [" +
                   ValueProperty + "], [" + QuantityProperty + "], [" + MarkOutProperty + "], [" +
                   CounterProperty + "] FROM [_UDetailPromotionConditionLinks]";
        }

        /// <summary>
        /// Every column except UDetailID is rewritten. UDetailID is the WHERE key, and each
        /// parameter is named @ plus the property name.
        /// </summary>
        private static string GetUpdateQuery()
        {
            return "UPDATE [_UDetailPromotionConditionLinks] SET [_DIRTY] = @Dirty, [" +
                   PromotionIDProperty + "] = @" + PromotionIDProperty + ", [" +
                   PromotionConditionIDProperty + "] = @" + PromotionConditionIDProperty + ", [" +
                   ValueProperty + "] = @" + ValueProperty + ", [" + QuantityProperty + "] = @" + QuantityProperty +
                   ", [" + MarkOutProperty + "] = @" + MarkOutProperty +
                   ", [" + CounterProperty + "] = @" + CounterProperty + " WHERE [" + UDetailIDProperty +
                   "] = @" + UDetailIDProperty;
        }

        /// <summary>
        /// UDetailID is inserted as supplied; no identifier is generated for this table.
        /// </summary>
        private static string GetInsertQuery()
        {
            return "INSERT INTO [_UDetailPromotionConditionLinks] ([_DIRTY], [" + UDetailIDProperty + "], [" +
                   PromotionIDProperty + "], [" + PromotionConditionIDProperty + "], [" +
                   ValueProperty + "], [" + QuantityProperty + "], [" + MarkOutProperty + "], [" +
                   CounterProperty + "]) VALUES (@Dirty, @" + UDetailIDProperty + ", @" +
                   PromotionIDProperty + ", @" + PromotionConditionIDProperty + ", @" +
                   ValueProperty + ", @" + QuantityProperty + ", @" + MarkOutProperty + ", @" +
                   CounterProperty + ")";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_UDetailPromotionConditionLinks] WHERE [" + UDetailIDProperty + "] = @" + UDetailIDProperty;
        }

        /// <summary>
        /// Writes the backing fields directly, bypassing OnPropertyChanging and OnPropertyChanged,
        /// so loading a row raises no change events.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _uDetailID = record.GetInt32(1);
            _promotionID = record.GetInt32(2);
            _promotionConditionID = record.GetInt32(3);
            _value = record.GetDecimal(4);
            _quantity = record.GetDecimal(5);
            _markOut = (DiscountMarkOutMode)record.GetByte(6);
            _counter = record.GetInt32(7);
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
            // Names the properties whose values are supplied to the query parameters through
            // GetParameterValue.
            return new[]
                       {
                           DirtyProperty, UDetailIDProperty, PromotionIDProperty, PromotionConditionIDProperty,
                           ValueProperty, QuantityProperty, MarkOutProperty, CounterProperty
                       };
        }
        /// <summary>
        /// Returns the current value for each name listed in GetUpdateableProperties; any other
        /// name falls through to the base class's GetPropertyValue.
        /// </summary>
        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case UDetailIDProperty:
                    return UDetailID;
                case PromotionIDProperty:
                    return PromotionID;
                case PromotionConditionIDProperty:
                    return PromotionConditionID;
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

        #region Nested type: Content

        /// <summary>
        /// Λειτουργεί σαν απομονωτής των proomotion counter πεδίων (value, qty, markout, counter)
        /// </summary>
        public struct Content : IEquatable<Content>
        {
            /// <summary>
            /// A snapshot with zero value, zero quantity, mark-out None and counter 0; ToString
            /// prints any equal snapshot as "Empty".
            /// </summary>
            public static readonly Content Empty = new Content(decimal.Zero, decimal.Zero, DiscountMarkOutMode.None, 0);

            /// <summary>
            /// Chaining to this() is required because a struct constructor must have all fields
            /// definitely assigned before it can set auto-properties.
            /// </summary>
            public Content(decimal value, decimal quantity, DiscountMarkOutMode markOut, int counter)
                : this()
            {
                Value = value;
                Quantity = quantity;
                MarkOut = markOut;
                Counter = counter;
            }

            #region Proeprties

            public decimal Value { get; set; }

            public decimal Quantity { get; set; }

            public DiscountMarkOutMode MarkOut { get; set; }

            public int Counter { get; set; }

            #endregion

            #region Public Static Operators

            public static bool operator ==(Content left, Content right)
            {
                // This resolves to the static object.Equals(object, object), which boxes both
                // operands and ends up in the Equals(object) override below.
                return Equals(left, right);
            }
            public static bool operator !=(Content left, Content right)
            {
                return !Equals(left, right);
            }

            #endregion

            #region IEquatable<Content>

            /// <summary>
            /// Compares all four figures; decimal equality is numeric, so 1.0m equals 1.00m.
            /// </summary>
            public bool Equals(Content other)
            {
                return (other.Value == Value) && (other.Quantity == Quantity) && (other.MarkOut == MarkOut) &&
                       (other.Counter == Counter);
            }

            #endregion

            #region Overrides

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                // Only a boxed Content can match, so another struct type with the same four fields
                // never does.
                if (obj.GetType() != typeof(Content))
                {
                    return false;
                }

                return Equals((Content)obj);
            }

            public override int GetHashCode()
            {
                // Hashes the same four fields that Equals compares, so equal snapshots produce
                // equal hash codes.
                return HashHelper.GetHashCode(Value, Quantity, MarkOut, Counter);
            }

            public override string ToString()
            {
                // Any all-default snapshot compares equal to Empty, not only the static instance
                // itself.
                if (this == Empty)
                {
                    return "Empty";
                }

                return string.Format("Value={0}; Quantity={1}; MarkOut={2}; Counter={3}", Value, Quantity, MarkOut, Counter);
            }

            #endregion
        }

        #endregion
    }
}
