/*
 * Stores, for one UDetailID, the promotion and bonus applied to that detail: its percent, value,
 * quantity, counter, mark-out mode and an optional product id, one row each in
 * _UDetailsPromotionBonusInfo. Every setter ignores an unchanged value and otherwise passes the
 * new one through OnPropertyChanging, which can alter it by ref or refuse it, before
 * OnPropertyChanged. GetByUDetailID loads through the select query, and Initialize fills the
 * fields by column position. Save hands the object to SaveBusinessObject, which gets its SQL and
 * parameter values through the explicit IDatabaseObject members. UpdateFrom copies the amounts
 * from a UDetailPromotionBonusLink that carries the same PromotionBonusID.
 */
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Prices;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
	public class UDetailPromotionBonusInfo : TaltedexBusinessObject<UDetailPromotionBonusInfo>, IDatabaseObject
	{
		private int _uDetailID;
		private int _promotionID;
		private decimal _percent;
		private decimal _value;
		private decimal _quantity;
		private int _counter;
		private DiscountMarkOutMode _markOut;
		/// <summary>
		/// Nullable because the ProductID column may hold NULL, which Initialize maps to null.
		/// </summary>
		private int? _productID;
		private int _promotionBonusID;

		public const string UDetailIDProperty = "UDetailID";
		public const string PromotionIDProperty = "PromotionID";
		public const string PercentProperty = "Percent";
		public const string ValueProperty = "Value";
		public const string QuantityProperty = "Quantity";
		public const string CounterProperty = "Counter";
		public const string MarkOutProperty = "MarkOut";
		public const string ProductIDProperty = "ProductID";
		public const string PromotionBonusIDProperty = "PromotionBonusID";

		#region ctor
		protected UDetailPromotionBonusInfo() { }

		/// <summary>
		/// Used only by CreateClone; the base constructor copies inherited state, then every field
		/// here is copied, so a new field must be added here as well or clones will lose it.
		/// </summary>
		protected UDetailPromotionBonusInfo(UDetailPromotionBonusInfo instance)
			: base(instance)
		{
			_uDetailID = instance._uDetailID;
			_promotionID = instance._promotionID;
			_percent = instance._percent;
			_value = instance._value;
			_quantity = instance._quantity;
			_counter = instance._counter;
			_markOut = instance._markOut;
			_productID = instance._productID;
			_promotionBonusID = instance._promotionBonusID;
		}
		#endregion

		#region Propiedades
		public int UDetailID
		{
			get { return _uDetailID; }
			set
			{
				// The equality check comes first, so assigning the current value raises no events;
				// OnPropertyChanging may rewrite value through ref, and when it returns false the
				// field keeps its old value.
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

		public decimal Percent
		{
			get { return _percent; }
			set
			{
				// Rounding happens before the comparison, so an input that rounds to the stored
				// percent counts as no change and raises no events.
				value = value.Round();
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

		public decimal Quantity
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

		public int PromotionBonusID
		{
			get { return _promotionBonusID; }
			set
			{
				if (_promotionBonusID != value && OnPropertyChanging(PromotionBonusIDProperty, ref value))
				{
					_promotionBonusID = value;
					OnPropertyChanged(PromotionBonusIDProperty);
				}
			}
		}
		#endregion

		#region Base members
		protected override UDetailPromotionBonusInfo CreateClone()
		{
			return new UDetailPromotionBonusInfo(this);
		}
		#endregion

		#region Instance members
		/// <summary>
		/// Pulls the five amount fields from a link object; UDetailID, PromotionID and ProductID
		/// are never touched here.
		/// </summary>
		public void UpdateFrom(UDetailPromotionBonusLink promotionBonusLink)
		{
			// When the bonus ids differ the call does nothing, with no error, so callers cannot
			// tell a skipped update from an applied one.
			if (PromotionBonusID == promotionBonusLink.PromotionBonusID)
			{
				// The five assignments go through the normal setters inside one BeginEdit/EndEdit
				// pair, so Percent is rounded and change events fire for each field that differs.
				BeginEdit();
				Percent = promotionBonusLink.Percent;
				Value = promotionBonusLink.Value;
				Quantity = promotionBonusLink.Quantity;
				MarkOut = promotionBonusLink.MarkOut;
				Counter = promotionBonusLink.Counter;
				EndEdit();
			}
		}
		#endregion

		#region Static members
		public static UDetailPromotionBonusInfo CreateNew()
		{
			// The parameterless constructor leaves everything at default, so the caller must set
			// UDetailID and the other keys before saving.
			return new UDetailPromotionBonusInfo { OriginalState = ObjectState.New, Dirty = true };
		}

		public static UDetailPromotionBonusInfo GetByUDetailID(int uDetailID)
		{
			var filter = PropertyEquals(UDetailIDProperty, uDetailID);
			// FirstOrDefault yields null when the detail has no row, and only the first row when
			// several match.
			return GetByFilter(filter, () => new UDetailPromotionBonusInfo(), GetSelectQuery).FirstOrDefault();
		}

		public static UDetailPromotionBonusInfo Save(UDetailPromotionBonusInfo instance)
		{
			// The state is read before the save call, so the return value depends on what the
			// object was going in, not on any state the save leaves behind.
			var state = instance.State;
			// Nothing pending, so no database call is made and the same instance comes back.
			if (state == ObjectState.None) return instance;

			// UDetailID is passed as the key property, matching the WHERE clause of the update and
			// delete queries.
			DataContext.Database.SaveBusinessObject(instance, null, UDetailIDProperty);
			// A deleted object returns null, so callers should replace their reference with the
			// result.
			return state == ObjectState.Deleted ? null : instance;
		}
		#endregion

		#region SQL strings
		/// <summary>
		/// The column order here fixes the ordinals that Initialize reads, 0 for _DIRTY through 9
		/// for PromotionBonusID; reordering one without the other misassigns fields.
		/// </summary>
		private static string GetSelectQuery()
		{
			return
				@"SELECT " +
					@"[_DIRTY], " +
					@"[UDetailID], " +
					@"[PromotionID], " +
					@"[Percent], " +
					@"[Value], " +
					@"[Quantity], " +
					@"[Counter], " +
					@"[MarkOut], " +
					@"[ProductID], " +
					@"[PromotionBonusID] " +
				@"FROM [_UDetailsPromotionBonusInfo]";
		}

		private static string GetUpdateQuery()
		{
			// UDetailID appears only in the WHERE clause, so a changed UDetailID is not written by
			// an update.
			return
				@"UPDATE [_UDetailsPromotionBonusInfo] " +
				@"SET " +
					@"[_DIRTY] = @Dirty, " +
					@"[PromotionID] = @PromotionID, " +
					@"[Percent] = @Percent, " +
					@"[Value] = @Value, " +
					@"[Quantity] = @Quantity, " +
					@"[Counter] = @Counter, " +
					@"[MarkOut] = @MarkOut, " +
					@"[ProductID] = @ProductID, " +
					@"[PromotionBonusID] = @PromotionBonusID " +
				@"WHERE [UDetailID] = @UDetailID";
		}

		private static string GetInsertQuery()
		{
			return
				@"INSERT INTO [_UDetailsPromotionBonusInfo] " +
				@"( " +
					@"[_DIRTY], " +
					@"[UDetailID], " +
					@"[PromotionID], " +
					@"[Percent], " +
					@"[Value], " +
					@"[Quantity], " +
					@"[Counter], " +
					@"[MarkOut], " +
					@"[ProductID], " +
					@"[PromotionBonusID] " +
				@") " +
				@"VALUES " +
				@"( " +
					@"@Dirty, " +
					@"@UDetailID, " +
					@"@PromotionID, " +
					@"@Percent, " +
					@"@Value, " +
					@"@Quantity, " +
					@"@Counter, " +
					@"@MarkOut, " +
					@"@ProductID, " +
					@"@PromotionBonusID " +
				@")";
		}

		private static string GetDeleteQuery()
		{
			return
				@"DELETE FROM [_UDetailsPromotionBonusInfo] " +
				@"WHERE [UDetailID] = @UDetailID";
		}
		#endregion Sql strings

		/// <summary>
		/// Fields are assigned directly rather than through the setters, so loading raises no
		/// change events and a stored Percent is kept as read, without rounding.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_uDetailID = record.GetInt32(1);
			_promotionID = record.GetInt32(2);
			_percent = record.GetDecimal(3);
			_value = record.GetDecimal(4);
			_quantity = record.GetDecimal(5);
			_counter = record.GetInt32(6);
			// MarkOut is stored as a byte and cast to the enum without range checking.
			_markOut = (DiscountMarkOutMode)record.GetByte(7);
			_productID = record.IsDBNull(8) ? (int?)null : record.GetInt32(8);
			_promotionBonusID = record.GetInt32(9);
		}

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

		string[] IDatabaseObject.GetUpdateableProperties()
		{
			// Each name must match an @ parameter in the insert or update query and be resolvable
			// by GetParameterValue.
			return
				new[]
				{
					DirtyProperty,
					UDetailIDProperty,
					PromotionIDProperty,
					PercentProperty,
					ValueProperty,
					QuantityProperty,
					CounterProperty,
					MarkOutProperty,
					ProductIDProperty,
					PromotionBonusIDProperty
				};
		}

		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			// Any name not listed falls through to the base GetPropertyValue; ProductID returns a
			// boxed null when it has no value.
			switch (propertyName)
			{
				case DirtyProperty:
					return Dirty;
				case UDetailIDProperty:
					return UDetailID;
				case PromotionIDProperty:
					return PromotionID;
				case PercentProperty:
					return Percent;
				case ValueProperty:
					return Value;
				case QuantityProperty:
					return Quantity;
				case CounterProperty:
					return Counter;
				case MarkOutProperty:
					return MarkOut;
				case ProductIDProperty:
					return ProductID;
				case PromotionBonusIDProperty:
					return PromotionBonusID;
				default:
					return GetPropertyValue(propertyName);
			}
		}
		#endregion IDatabaseObject
	}
}
