/*
 * Holds a custom attribute's value for one entity, with one concrete class per value kind built on
 * a shared generic base. The base keeps the entity and attribute ids, the value the object was
 * created with, and the current value. Setting a new value raises a property-change notice only
 * when the value differs. Equality, conversions and the display text all work from these fields,
 * and display text is formatted through the attribute metadata looked up by attribute id. Each
 * subclass supplies CreateClone for DeepClone, and most also widen IsEmpty with a sentinel value
 * that the repository uses for new defaults.
 */
using System;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Data;

using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.ComponentModel;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Business.Model.Common
{
	/// <summary>
	/// T is the concrete subclass itself, so the base can take T in its copy constructor, Equals
	/// and CreateClone. V is the stored value type.
	/// </summary>
	public abstract class CustomAttributeValue<T, V> : BusinessObject<T>, ICustomAttributeValue<V>, IEquatable<T>, IConvertible, IDeepCloneable<ICustomAttributeValue>
		where T : CustomAttributeValue<T, V>
		where V : IEquatable<V>, IComparable<V>, IComparable, IConvertible
	{
		#region Static constructor

		/// <summary>
		/// A static constructor runs once per closed generic type, so each subclass registers its
		/// own pair of subclass and value type with TypeHelper before its first use.
		/// </summary>
		static CustomAttributeValue()
		{
			TypeHelper.RegisterValueComponent(typeof(T), typeof(V));
		}

		#endregion

        #region Fields

        /// <summary>
        /// This field is not readonly because SetParent reassigns it when the owning entity's id
        /// changes.
        /// </summary>
        private int _entityID;
        private readonly int _attributeID;
        /// <summary>
        /// This is the value the object was constructed with. Save compares it with Value and
        /// writes nothing when the two are equal.
        /// </summary>
        private readonly V _originalValue;
		private V _value;

		#endregion

		#region Constructor

		protected CustomAttributeValue(int entityID, int attributeID, V value = default)
		{
			_entityID = entityID;
			_attributeID = attributeID;
			// Both fields start equal, so a newly built object reports no change of value.
			_originalValue = _value = value;
		}

        /// <summary>
        /// This copy constructor carries over both the original and the current value, so a clone
        /// keeps any pending edit and Save treats it the same way.
        /// </summary>
        protected CustomAttributeValue(T instance)
            : base(instance)
        {
            _entityID = instance._entityID;
            _attributeID = instance._attributeID;
            _originalValue = instance._originalValue;
			_value = instance.Value;
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// This accepts either another instance of exactly type T or a bare value of type V. For
        /// example, an IntegerAttributeValue holding 5 equals a boxed 5, because the runtime type
        /// of the box is int.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() == typeof(T)) return this.Equals((T)obj);
			if (obj.GetType() == typeof(V)) return object.Equals(this.Value, obj);

			return false;
        }

        public override int GetHashCode()
        {
            // The hash uses only the two ids, so it stays stable while Value is edited, and
            // instances equal by Equals(T) share it.
            return HashHelper.GetHashCode(_entityID, _attributeID);
        }

        public override string ToString()
        {
            return this.DisplayValue;
        }

		#endregion

		#region ICustomAttributeValue

		public int EntityID { get { return _entityID; } }
		public int AttributeID { get { return _attributeID; } }
		public V OriginalValue { get { return _originalValue; } }
		object ICustomAttributeValue.OriginalValue => this.OriginalValue;

		public V Value
		{
			get => _value;
			set
			{
				// object.Equals also copes with null strings. Assigning the same value again sends
				// no notification.
				if (!object.Equals(_value, value))
				{
					_value = value;
					OnPropertyChanged(nameof(Value));
				}
			}
		}

		#endregion

		#region IValueComponent

		object IValueComponent.Value
		{
			get => this.Value;
			// The incoming object passes through TypeHelper.ConvertValue before the cast. The cast
			// throws if the converted result is not a V.
			set => this.Value = (V)(TypeHelper.ConvertValue(value, typeof(V)));
		}

		public virtual bool IsEmpty
        {
            // Subclasses OR their own sentinel checks onto this test.
            get { return TypeHelper.IsEmptyValue(this.Value); }
        }
        public virtual string DisplayValue
        {
            get
            {
                // An empty value shows as an empty string, and anything else is formatted by the
                // attribute's metadata.
                if (this.IsEmpty)
                    return string.Empty;
                return CustomAttributeInfo.GetByID(this.AttributeID).FormatValue(this.Value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only the entity id follows the parent. The attribute id and both values stay unchanged.
        /// The repository's SetEntity calls this for every cached value.
        /// </summary>
        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
			_entityID = parent.ID;
		}

		public static implicit operator V(CustomAttributeValue<T, V> instance)
        {
			// A null instance converts to default(V), which is 0 for int and null for string.
			if (instance != null)
				return instance.Value;
			return default;
		}

		#endregion

		#region IEquatable<T> interface implementation

		public bool Equals(T other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

			// All three must match. OriginalValue and the object state are not compared.
			return this._entityID == other._entityID && 
				this._attributeID == other._attributeID &&
				Object.Equals(this.Value, other.Value);
		}

		#endregion

		#region IConvertible Members

		TypeCode IConvertible.GetTypeCode()
        {
            // The type code is that of V, so a decimal attribute reports TypeCode.Decimal.
            return Type.GetTypeCode(typeof(V));
        }

		bool IConvertible.ToBoolean(IFormatProvider provider)
		{
			return Convert.ToBoolean(this.Value, provider);
		}
		byte IConvertible.ToByte(IFormatProvider provider)
		{
			return Convert.ToByte(this.Value, provider);
		}
		char IConvertible.ToChar(IFormatProvider provider)
		{
			return Convert.ToChar(this.Value, provider);
		}
		DateTime IConvertible.ToDateTime(IFormatProvider provider)
		{
			return Convert.ToDateTime(this.Value, provider);
		}
		decimal IConvertible.ToDecimal(IFormatProvider provider)
		{
			return Convert.ToDecimal(this.Value, provider);
		}
		double IConvertible.ToDouble(IFormatProvider provider)
		{
			return Convert.ToDouble(this.Value, provider);
		}
		short IConvertible.ToInt16(IFormatProvider provider)
		{
			return Convert.ToInt16(this.Value, provider);
		}

		int IConvertible.ToInt32(IFormatProvider provider)
		{
			return Convert.ToInt32(this.Value, provider);
		}

		long IConvertible.ToInt64(IFormatProvider provider)
		{
			return Convert.ToInt64(this.Value, provider);
		}

		sbyte IConvertible.ToSByte(IFormatProvider provider)
		{
			return Convert.ToSByte(this.Value, provider);
		}
		float IConvertible.ToSingle(IFormatProvider provider)
		{
			return Convert.ToSingle(this.Value, provider);
		}
		string IConvertible.ToString(IFormatProvider provider)
		{
			return Convert.ToString(this.Value, provider);
		}

		object IConvertible.ToType(Type conversionType, IFormatProvider provider)
		{
			return Convert.ChangeType(this.Value, conversionType, provider);
		}

		ushort IConvertible.ToUInt16(IFormatProvider provider)
		{
			return Convert.ToUInt16(this.Value, provider);
		}

		uint IConvertible.ToUInt32(IFormatProvider provider)
		{
			return Convert.ToUInt32(this.Value, provider);
		}

		ulong IConvertible.ToUInt64(IFormatProvider provider)
		{
			return Convert.ToUInt64(this.Value, provider);
		}

		#endregion

		#region ICloneable Members

		ICustomAttributeValue IDeepCloneable<ICustomAttributeValue>.DeepClone()
		{
            // CreateClone in each subclass calls that subclass's copy constructor.
            return (ICustomAttributeValue)this.CreateClone();
		}

		object IDeepCloneable.DeepClone()
		{
			return this.DeepClone();
		}

		#endregion
    }

    /// <summary>
    /// Value is the id of a hierarchy item, and 0 means no item. Parent walks one level up that
    /// hierarchy.
    /// </summary>
    public class HierarchyAttributeValue : CustomAttributeValue<HierarchyAttributeValue, int>, IHierarchyCustomAttributeValue
    {
        /// <summary>
        /// Built on first access and then reused while Value stays the same; a change of Value
        /// rebuilds it.
        /// </summary>
        private IHierarchyCustomAttributeValue _parent;
        /// <summary>
        /// This holds the Value that _parent was built for. The Parent getter compares it with the
        /// current Value to detect a change.
        /// </summary>
        private int _parentValue;
        public HierarchyAttributeValue(int entityID, int attributeID)
			: base(entityID, attributeID, 0)
        {
        }

        public HierarchyAttributeValue(int entityID, int attributeID, int value)
			: base(entityID, attributeID, value)
        {
        }

        protected HierarchyAttributeValue(HierarchyAttributeValue instance)
            : base(instance)
        { }

		protected override HierarchyAttributeValue CreateClone()
		{
            return new HierarchyAttributeValue(this);
        }

        public override string DisplayValue
        {
            get
            {
                // The display text is the item name for the id. An id with no matching item shows
                // as an empty string.
                var item = CustomAttributeInfo.GetByID(this.AttributeID).GetItem(this.Value);
                if (item == null)
                    return string.Empty;
                return item.Name;
            }
        }
        public override bool IsEmpty
        {
            // Besides the base test, an item id of 0 counts as empty.
            get { return base.IsEmpty || this.Value == 0; }
        }

        public IHierarchyCustomAttributeValue Parent
        {
            get
            {
                // If the item has no parent, _parent stays null, so this lookup runs again on
                // every access.
                if (_parent == null || _parentValue != this.Value)
                {
                    _parent = null;
                    // The value is recorded before the lookup so that a later change of Value
                    // forces a rebuild.
                    _parentValue = this.Value;
                    var customAttribute = CustomAttributeInfo.GetByID(this.AttributeID);
                    var item = customAttribute.GetItem(this.Value);
                    if (item != null)
                    {
                        var parentItem = customAttribute.GetParentItem(item);
                        if (parentItem != null)
                            _parent = new HierarchyAttributeValue(this.EntityID, this.AttributeID, parentItem.ID);
                    }
                }
                return _parent;
            }
        }
    }
    /// <summary>
    /// This works like HierarchyAttributeValue with an item id as its value, but without a parent
    /// lookup.
    /// </summary>
    public class ListAttributeValue : CustomAttributeValue<ListAttributeValue, int>
    {
		#region Constructors

		public ListAttributeValue(int entityID, int attributeID)
			: base(entityID, attributeID, 0)
        {
        }

		public ListAttributeValue(int entityID, int attributeID, int value)
			: base(entityID, attributeID, value)
        {
        }

        protected ListAttributeValue(ListAttributeValue instance)
            : base(instance)
        { }

		#endregion

		protected override ListAttributeValue CreateClone()
		{
            return new ListAttributeValue(this);
        }
        public override string DisplayValue
        {
            get
            {
                var item = CustomAttributeInfo.GetByID(this.AttributeID).GetItem(this.Value);
                if (item == null)
                    return string.Empty;
                return item.Name;
            }
        }
        public override bool IsEmpty
        {
            // An item id of 0 means that no list item is chosen.
            get { return base.IsEmpty || this.Value == 0; }
        }
    }
    public class TextAttributeValue : CustomAttributeValue<TextAttributeValue, string>
    {
		#region Constructors

		/// <summary>
		/// The value starts as null, the default of string.
		/// </summary>
		public TextAttributeValue(int entityID, int attributeID)
			: base(entityID, attributeID)
        {
        }

		public TextAttributeValue(int entityID, int attributeID, string value)
			: base(entityID, attributeID, value)
        {
        }

        protected TextAttributeValue(TextAttributeValue instance)
            : base(instance)
        { }

		#endregion

		protected override TextAttributeValue CreateClone()
		{
            return new TextAttributeValue(this);
        }
    }
	public class DecimalAttributeValue : CustomAttributeValue<DecimalAttributeValue, decimal>
	{
		#region Constructors

		public DecimalAttributeValue(int entityID, int attributeID)
			: base(entityID, attributeID, decimal.Zero)
		{
		}

		public DecimalAttributeValue(int entityID, int attributeID, decimal value)
			: base(entityID, attributeID, value)
		{
		}

		protected DecimalAttributeValue(DecimalAttributeValue instance)
			: base(instance)
		{ }

		#endregion

		protected override DecimalAttributeValue CreateClone()
		{
			return new DecimalAttributeValue(this);
		}
		public override bool IsEmpty
		{
			// decimal.MinValue is the value CreateDefaultValue gives a new decimal attribute, and
			// it counts as empty.
			get { return base.IsEmpty || this.Value == decimal.MinValue; }
		}
	}

    public class IntegerAttributeValue : CustomAttributeValue<IntegerAttributeValue, int>
    {
		#region Constructors

		public IntegerAttributeValue(int entityID, int attributeID)
			: base(entityID, attributeID)
        {
        }

		public IntegerAttributeValue(int entityID, int attributeID, int value)
			: base(entityID, attributeID, value)
        {
        }

        protected IntegerAttributeValue(IntegerAttributeValue instance)
            : base(instance)
        { }
		#endregion

		protected override IntegerAttributeValue CreateClone()
		{
            return new IntegerAttributeValue(this);
        }
        public override bool IsEmpty
        {
            // int.MinValue is the default that CreateDefaultValue assigns, and it counts as empty.
            get { return base.IsEmpty || this.Value == int.MinValue; }
        }
    }
    public class BooleanAttributeValue : CustomAttributeValue<BooleanAttributeValue, bool>
    {
		#region Constructors

		/// <summary>
		/// Without an explicit value, the attribute starts as false. This class keeps the base
		/// IsEmpty.
		/// </summary>
		public BooleanAttributeValue(int entityID, int attributeID)
			: base(entityID, attributeID)
        {
        }

		public BooleanAttributeValue(int entityID, int attributeID, bool value)
			: base(entityID, attributeID, value)
        {
        }

        protected BooleanAttributeValue(BooleanAttributeValue instance)
            : base(instance)
        { }

		#endregion

		protected override BooleanAttributeValue CreateClone()
		{
            return new BooleanAttributeValue(this);
        }
    }
    public class DateAttributeValue : CustomAttributeValue<DateAttributeValue, DateTime>
    {
		#region Constructors

		public DateAttributeValue(int entityID, int attributeID)
			: base(entityID, attributeID)
        {
        }

		public DateAttributeValue(int entityID, int attributeID, DateTime value)
			: base(entityID, attributeID, value)
        {
        }

        protected DateAttributeValue(DateAttributeValue instance)
            : base(instance)
        { }

		#endregion

		protected override DateAttributeValue CreateClone()
		{
            return new DateAttributeValue(this);
        }
        public override bool IsEmpty
        {
            // default(DateTime) equals DateTime.MinValue, so an instance built without a value is
            // empty.
            get { return base.IsEmpty || this.Value == DateTime.MinValue; }
        }
    }
    public class PeriodAttributeValue : CustomAttributeValue<PeriodAttributeValue, TimePeriod>
    {
		#region Constructors

		public PeriodAttributeValue(int entityID, int attributeID)
			: base(entityID, attributeID)
        {
        }

		public PeriodAttributeValue(int entityID, int attributeID, TimePeriod value)
			: base(entityID, attributeID, value)
        {
        }

        protected PeriodAttributeValue(PeriodAttributeValue instance)
            : base(instance)
        { }

		#endregion

		protected override PeriodAttributeValue CreateClone()
		{
            return new PeriodAttributeValue(this);
        }
        public override bool IsEmpty
        {
            // A period that reports IsUndefined counts as empty.
            get { return base.IsEmpty || this.Value.IsUndefined; }
        }
    }
}
