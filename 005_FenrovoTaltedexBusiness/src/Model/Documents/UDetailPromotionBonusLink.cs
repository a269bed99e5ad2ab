/*
 * Holds the promotion bonus currently linked to one UDetailID, stored as one row in
 * _UDetailPromotionBonusLinks, with the same change-checked setters, positional loading and
 * UDetailID-keyed Save as the info record. Quantity and Counter have private setters, so outside
 * code changes them only through SetContent or UpdateCounter; UpdateCounter rescales quantity and
 * value in proportion when the counter changes. Content is a value snapshot of the five amount
 * fields that callers can compare and pass to SetContent. BonusInfo resolves the promotion's bonus
 * definition from PromotionID and PromotionBonusID each time it is read.
 */
using System;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
	public class UDetailPromotionBonusLink : TaltedexBusinessObject<UDetailPromotionBonusLink>, IDatabaseObject
	{
		private int _uDetailID;
		private int _promotionID;
		private int _promotionBonusID;
		private decimal _percent;
		private decimal _value;
		private decimal _quantity;
		private DiscountMarkOutMode _markOut;
		private int _counter;

		public const string UDetailIDProperty = "UDetailID";
		public const string PromotionIDProperty = "PromotionID";
		public const string PromotionBonusIDProperty = "PromotionBonusID";
		public const string PercentProperty = "Percent";
		public const string ValueProperty = "Value";
		public const string QuantityProperty = "Quantity";
		public const string MarkOutProperty = "MarkOut";
		public const string CounterProperty = "Counter";
		public const string BonusPrefix = "*";

		#region ctor
		protected UDetailPromotionBonusLink() { }

		protected UDetailPromotionBonusLink(UDetailPromotionBonusLink instance)
			: base(instance)
		{
			_uDetailID = instance._uDetailID;
			_promotionID = instance._promotionID;
			_promotionBonusID = instance._promotionBonusID;
			_percent = instance._percent;
			_value = instance._value;
			_quantity = instance._quantity;
			_markOut = instance._markOut;
			_counter = instance._counter;
		}
		#endregion

		#region Propiedades
		public int UDetailID
		{
			get { return _uDetailID; }
			set
			{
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

		/// <summary>
		/// Nothing is cached: every read calls PromotionInfo.GetByID, and the result is null when
		/// no promotion exists for PromotionID.
		/// </summary>
		public Prices.PromotionBonusInfo BonusInfo
		{
			get
			{
				var promotion = Prices.PromotionInfo.GetByID(PromotionID);
				return promotion == null ? null : promotion.GetBonusInfo(PromotionBonusID);
			}
		}

		public decimal Percent
		{
			get { return _percent; }
			set
			{
				// Rounded before comparing, so an input that rounds to the stored value is treated
				// as unchanged.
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
			// Private so the quantity stays tied to Counter; it changes only through SetContent,
			// UpdateCounter or loading.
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
		/// Rescales when the line is a package, when the bonus type is anything other than Percent,
		/// or when forceUpdate is set; a non-package Percent bonus only records the new counter.
		/// For example, with Counter 2, Quantity 4 and Value 10, calling with counter 3 gives
		/// Quantity 4 / 2 * 3 = 6 and Value 10 / 2 * 3 = 15.
		/// </summary>
		public void UpdateCounter(int counter, bool isPackage, PromotionBonusType bonusType, bool forceUpdate)
		{
			if ((isPackage || bonusType != PromotionBonusType.Percent) || forceUpdate)
			{
				var oldCounter = Counter;
				// The per-unit amount is computed first, so an uneven division leaves a decimal
				// remainder: Value 10 with counter 3 becoming 3 gives
				// 9.9999999999999999999999999999. When the old Counter is 0, decimal division
				// throws DivideByZeroException.
				Quantity = (Quantity / oldCounter) * counter;
				Value = (Value / oldCounter) * counter;
			}

			// Counter is assigned last because the rescaling above must divide by the old counter.
			Counter = counter;
		}
		#endregion

		#region Instance members
		/// <summary>
		/// Assigns through the setters, so Percent is rounded and events fire; Counter is replaced
		/// directly with no rescaling, unlike UpdateCounter.
		/// </summary>
		public void SetContent(Content content)
		{
			Percent = content.Percent;
			Value = content.Value;
			Quantity = content.Quantity;
			MarkOut = content.MarkOut;
			Counter = content.Counter;
		}
		#endregion

		#region Base members
		protected override UDetailPromotionBonusLink CreateClone()
		{
			return new UDetailPromotionBonusLink(this);
		}
		#endregion

		#region Static members
		public static UDetailPromotionBonusLink CreateNew()
		{
			// Marked new and dirty; UDetailID and the promotion keys must still be set before
			// Save.
			return new UDetailPromotionBonusLink { OriginalState = ObjectState.New, Dirty = true };
		}

		public static UDetailPromotionBonusLink GetByUDetailID(int uDetailID)
		{
			var filter = PropertyEquals(UDetailIDProperty, uDetailID);
			// Yields null when the detail has no link row.
			return GetByFilter(filter, () => new UDetailPromotionBonusLink(), GetSelectQuery).FirstOrDefault();
		}

		public static UDetailPromotionBonusLink Save(UDetailPromotionBonusLink instance)
		{
			// The state is captured before saving so that a deleted object can be reported by
			// returning null afterward.
			var state = instance.State;
			if (state == ObjectState.None) return instance;

			// UDetailID is the key, matching the WHERE clause of the update and delete queries.
			DataContext.Database.SaveBusinessObject(instance, null, UDetailIDProperty);
			return state == ObjectState.Deleted ? null : instance;
		}
		#endregion

		#region SQL strings
		/// <summary>
		/// Column order differs from the info table's; it must match the ordinals in Initialize,
		/// with PromotionBonusID at 3 and Counter at 8.
		/// </summary>
		private static string GetSelectQuery()
		{
			return
				@"SELECT " +
					@"[_DIRTY], " +
					@"[UDetailID], " +
					@"[PromotionID], " +
					@"[PromotionBonusID], " +
					@"[Percent], " +
					@"[Value], " +
					@"[Quantity], " +
					@"[MarkOut], " +
					@"[Counter] " +
				@"FROM [_UDetailPromotionBonusLinks]";
		}

		private static string GetUpdateQuery()
		{
			// UDetailID stays out of SET and serves only as the row key.
			return
				@"UPDATE [_UDetailPromotionBonusLinks] " +
				@"SET " +
					@"[_DIRTY] = @Dirty, " +
					@"[PromotionID] = @PromotionID, " +
					@"[PromotionBonusID] = @PromotionBonusID, " +
					@"[Percent] = @Percent, " +
					@"[Value] = @Value, " +
					@"[Quantity] = @Quantity, " +
					@"[MarkOut] = @MarkOut, " +
					@"[Counter] = @Counter " +
				@"WHERE [UDetailID] = @UDetailID";
		}

		private static string GetInsertQuery()
		{
			return
				@"INSERT INTO [_UDetailPromotionBonusLinks] " +
				@"( " +
					@"[_DIRTY], " +
					@"[UDetailID], " +
					@"[PromotionID], " +
					@"[PromotionBonusID], " +
					@"[Percent], " +
					@"[Value], " +
					@"[Quantity], " +
					@"[MarkOut], " +
					@"[Counter] " +
				@") " +
				@"VALUES " +
				@"( " +
					@"@Dirty, " +
					@"@UDetailID, " +
					@"@PromotionID, " +
					@"@PromotionBonusID, " +
					@"@Percent, " +
					@"@Value, " +
					@"@Quantity, " +
					@"@MarkOut, " +
					@"@Counter " +
				@")";
		}

		private static string GetDeleteQuery()
		{
			return
				@"DELETE FROM [_UDetailPromotionBonusLinks] " +
				@"WHERE [UDetailID] = @UDetailID";
		}
		#endregion Sql strings

		/// <summary>
		/// Fields are written directly, so loading raises no change events and Percent is not
		/// rounded; MarkOut is cast from a stored byte.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_uDetailID = record.GetInt32(1);
			_promotionID = record.GetInt32(2);
			_promotionBonusID = record.GetInt32(3);
			_percent = record.GetDecimal(4);
			_value = record.GetDecimal(5);
			_quantity = record.GetDecimal(6);
			_markOut = (DiscountMarkOutMode)record.GetByte(7);
			_counter = record.GetInt32(8);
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
			// Each name must have a matching @ parameter in the insert or update query and a case
			// in GetParameterValue.
			return
				new[]
				{
					DirtyProperty,
					UDetailIDProperty,
					PromotionIDProperty,
					PromotionBonusIDProperty,
					PercentProperty,
					ValueProperty,
					QuantityProperty,
					MarkOutProperty,
					CounterProperty
				};
		}

		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			// Names not listed fall through to the base GetPropertyValue.
			switch (propertyName)
			{
				case DirtyProperty:
					return Dirty;
				case UDetailIDProperty:
					return UDetailID;
				case PromotionIDProperty:
					return PromotionID;
				case PromotionBonusIDProperty:
					return PromotionBonusID;
				case PercentProperty:
					return Percent;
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
		#endregion IDatabaseObject

		/// <summary>
		/// A struct, so copies are independent; Empty has every amount at zero, MarkOut None and
		/// Counter 0.
		/// </summary>
		public struct Content : IEquatable<Content>
		{
			public static readonly Content Empty = new Content(0m, 0m, 0m, DiscountMarkOutMode.None, 0);

			public Content(decimal value, decimal quantity, decimal percent, DiscountMarkOutMode markOut, int counter)
				: this()
			{
				Value = value;
				Quantity = quantity;
				Percent = percent;
				MarkOut = markOut;
				Counter = counter;
			}

			public decimal Value { get; set; }
			public decimal Quantity { get; set; }
			public decimal Percent { get; set; }
			public DiscountMarkOutMode MarkOut { get; set; }
			public int Counter { get; set; }

			#region Base members

			public static bool operator ==(Content left, Content right)
			{
				// With two arguments this resolves to the static object.Equals, which boxes both
				// values and ends in Equals(Content) below.
				return Equals(left, right);
			}

			public static bool operator !=(Content left, Content right)
			{
				return !Equals(left, right);
			}

			public bool Equals(Content other)
			{
				// Decimal comparison ignores scale, so 1.0m and 1.00m count as equal.
				return
					(other.Value == Value) &&
					(other.Quantity == Quantity) &&
					(other.Percent == Percent) &&
					(other.MarkOut == MarkOut) &&
					(other.Counter == Counter);
			}

			public override bool Equals(object obj)
			{
				if (ReferenceEquals(null, obj)) return false;
				// The exact type check rejects anything other than a boxed Content.
				if (obj.GetType() != typeof(Content)) return false;
				return Equals((Content)obj);
			}

			public override int GetHashCode()
			{
				// Hashes the same five fields that Equals compares, so equal values produce equal
				// hashes.
				return
					HashHelper.GetHashCode(
						Value,
						Quantity,
						Percent,
						MarkOut,
						Counter);
			}

			public override string ToString()
			{
				// Any value whose fields are all zero with MarkOut None prints as "Empty",
				// including one built field by field.
				if (this == Empty) return "Empty";
				return string.Format(
					"Value={0}; Quantity={1}; Percent={2}; MarkOut={3}; Counter={4}",
					Value,
					Quantity,
					Percent,
					MarkOut,
					Counter);
			}
			#endregion
		}
	}
}
