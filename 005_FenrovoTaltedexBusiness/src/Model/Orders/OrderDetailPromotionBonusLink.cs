/*
 * Represents one row of the _OrderDetailBonusLinks table, keyed by OrderDetailID, linking an order
 * detail to a promotion and one of its bonuses with percent, value, quantity, mark-out mode and
 * counter. GenerateFrom copies a UDetailPromotionBonusLink into a new object marked for insertion,
 * and GetByOrderDetailID loads a stored row. GetUnfinishedByUDetailID reads the matching row of
 * _UDetailPromotionBonusLinks and flags it as unfinished. Both loaders fill fields through
 * Initialize by column position. Save hands the object to the data layer, which takes queries and
 * parameter values from the IDatabaseObject members.
 */
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
	public class OrderDetailPromotionBonusLink : TaltedexBusinessObject<OrderDetailPromotionBonusLink>, IDatabaseObject
	{
		#region Variables
		private int _orderDetailID;
		private int _promotionID;
		private int _promotionBonusID;
		private decimal _percent;
		private decimal _value;
		private decimal _quantity;
		private DiscountMarkOutMode _markOut;
		private int _counter;
		/// <summary>
		/// True only on objects returned by GetUnfinishedByUDetailID; it is not stored in any
		/// column.
		/// </summary>
		private bool _isUnfinished;
		#endregion

		#region Properties
		public const string OrderDetailIDProperty = "OrderDetailID";
		public const string PromotionIDProperty = "PromotionID";
		public const string PromotionBonusIDProperty = "PromotionBonusID";
		public const string PercentProperty = "Percent";
		public const string ValueProperty = "Value";
		public const string QuantityProperty = "Quantity";
		public const string MarkOutProperty = "MarkOut";
		public const string CounterProperty = "Counter";
		#endregion

		#region Constructor
		protected OrderDetailPromotionBonusLink() { }
		#endregion

		#region Public properties
		public int OrderDetailID
		{
			get { return _orderDetailID; }
			// Only OrderDetailID can be set from elsewhere in the assembly; every other property
			// has a protected setter, so outside this class only the owning detail's ID can change
			// after creation or loading.
			internal set
			{
				// Unchanged values are skipped, and value goes by ref to OnPropertyChanging, which
				// can alter it or cancel the change by returning false. The other setters repeat
				// this pattern.
				if (_orderDetailID != value && OnPropertyChanging<int>(OrderDetailIDProperty, ref value))
				{
					_orderDetailID = value;
					OnPropertyChanged(OrderDetailIDProperty);
				}
			}
		}

		public int PromotionID
		{
			get { return _promotionID; }
			protected set
			{
				if (_promotionID != value && OnPropertyChanging<int>(PromotionIDProperty, ref value))
				{
					_promotionID = value;
					OnPropertyChanged(PromotionIDProperty);
				}
			}
		}

		public int PromotionBonusID
		{
			get { return _promotionBonusID; }
			protected set
			{
				if (_promotionBonusID != value && OnPropertyChanging<int>(PromotionBonusIDProperty, ref value))
				{
					_promotionBonusID = value;
					OnPropertyChanged(PromotionBonusIDProperty);
				}
			}
		}

		public decimal Percent
		{
			get { return _percent; }
			protected set
			{
				if (_percent != value && OnPropertyChanging<decimal>(PercentProperty, ref value))
				{
					_percent = value;
					OnPropertyChanged(PercentProperty);
				}
			}
		}

		public decimal Value
		{
			get { return _value; }
			protected set
			{
				if (_value != value && OnPropertyChanging<decimal>(ValueProperty, ref value))
				{
					_value = value;
					OnPropertyChanged(ValueProperty);
				}
			}
		}

		public decimal Quantity
		{
			get { return _quantity; }
			protected set
			{
				if (_quantity != value && OnPropertyChanging<decimal>(QuantityProperty, ref value))
				{
					_quantity = value;
					OnPropertyChanged(QuantityProperty);
				}
			}
		}

		public DiscountMarkOutMode MarkOut
		{
			get { return _markOut; }
			protected set
			{
				if (_markOut != value && OnPropertyChanging<DiscountMarkOutMode>(MarkOutProperty, ref value))
				{
					_markOut = value;
					OnPropertyChanged(MarkOutProperty);
				}
			}
		}

		public int Counter
		{
			get { return _counter; }
			protected set
			{
				if (_counter != value && OnPropertyChanging<int>(CounterProperty, ref value))
				{
					_counter = value;
					OnPropertyChanged(CounterProperty);
				}
			}
		}

		public bool IsUnfinished
		{
			get { return _isUnfinished; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Builds a new row marked Inserted and dirty so that Save writes it. OrderDetailID is not
		/// copied and stays 0 until set through its internal setter. Setters skip values equal to
		/// the current default, so zeros in the source raise no change notifications.
		/// </summary>
		public static OrderDetailPromotionBonusLink GenerateFrom(UDetailPromotionBonusLink uPromotionBonusLink)
		{
			return new OrderDetailPromotionBonusLink()
			{
				OriginalState = ObjectState.Inserted,
				Dirty = true,
				PromotionID = uPromotionBonusLink.PromotionID,
				PromotionBonusID = uPromotionBonusLink.PromotionBonusID,
				Percent = uPromotionBonusLink.Percent,
				Value = uPromotionBonusLink.Value,
				Quantity = uPromotionBonusLink.Quantity,
				MarkOut = uPromotionBonusLink.MarkOut,
				Counter = uPromotionBonusLink.Counter
			};
		}

		public static OrderDetailPromotionBonusLink GetByOrderDetailID(int orderDetailID)
		{
			// Returns the first row for the order detail, or null when there is none.
			return GetByFilter(PropertyEquals(OrderDetailIDProperty, orderDetailID), () => new OrderDetailPromotionBonusLink(), GetSelectQuery).FirstOrDefault();
		}

		/// <summary>
		/// Returns null when no row has the given UDetailID and uses only the first row otherwise.
		/// The reader is disposed when the using block ends.
		/// </summary>
		public static OrderDetailPromotionBonusLink GetUnfinishedByUDetailID(int uDetailID)
		{
			OrderDetailPromotionBonusLink _instance = null;

			using (IDataReader _reader = DataContext.Database.ExecuteReader(GetUnfinishedSelectQuery() + " WHERE [UDetailID] = @uDetailID",
				DataContext.Database.CreateParameter("uDetailID", DbType.Int32, uDetailID)))
			{
				if (_reader.Read())
				{
					// The flag is set before Initialize, which leaves it alone, so the loaded
					// object reports IsUnfinished as true.
					_instance = new OrderDetailPromotionBonusLink() { _isUnfinished = true };
					_instance.Initialize(_reader);
				}
			}

			return _instance;
		}

		public static OrderDetailPromotionBonusLink Save(OrderDetailPromotionBonusLink instance)
		{
			ObjectState _os = instance.State;

			// The state is captured before saving. Clean returns the instance with no database
			// call, Deleted returns null after the save, and any other state returns the same
			// instance.
			if (_os == ObjectState.Clean)
				return instance;

			DataContext.Database.SaveBusinessObject<OrderDetailPromotionBonusLink>(instance, null, OrderDetailIDProperty);

			return (_os == ObjectState.Deleted) ? null : instance;
		}
		#endregion

		#region Private Methods
		private static string GetSelectQuery()
		{
			// This column order fixes the ordinals in Initialize; here MarkOut comes before
			// Counter, the reverse of the bonus info table.
			return "SELECT [_DIRTY], [OrderDetailID], [PromotionID], [PromotionBonusID], [Percent], [Value], [Quantity], [MarkOut], [Counter] FROM [_OrderDetailBonusLinks]";
		}

		private static string GetUpdateQuery()
		{
			return "UPDATE [_OrderDetailBonusLinks] SET [_DIRTY] = @Dirty, [PromotionID] = @PromotionID, [PromotionBonusID] = @PromotionBonusID, [Percent] = @Percent, [Value] = @Value, [Quantity] = @Quantity, [MarkOut] = @MarkOut, [Counter] = @Counter WHERE [OrderDetailID] = @OrderDetailID";
		}

		private static string GetInsertQuery()
		{
			return "INSERT INTO [_OrderDetailBonusLinks] ([_DIRTY], [OrderDetailID], [PromotionID], [PromotionBonusID], [Percent], [Value], [Quantity], [MarkOut], [Counter]) VALUES (@Dirty, @OrderDetailID, @PromotionID, @PromotionBonusID, @Percent, @Value, @Quantity, @MarkOut, @Counter)";
		}

		private static string GetDeleteQuery()
		{
			return "DELETE FROM [_OrderDetailBonusLinks] WHERE [OrderDetailID] = @OrderDetailID";
		}

		private static string GetUnfinishedSelectQuery()
		{
			// UDetailID is aliased to OrderDetailID to keep it at position 1, so an unfinished
			// instance carries the UDetailID value in OrderDetailID.
			return "SELECT [_DIRTY], [UDetailID] AS [OrderDetailID], [PromotionID], [PromotionBonusID], [Percent], [Value], [Quantity], [MarkOut], [Counter] FROM [_UDetailPromotionBonusLinks]";
		}

		/// <summary>
		/// Ordinals follow both select queries: 0 dirty, 1 OrderDetailID, 2 PromotionID, 3
		/// PromotionBonusID, 4 Percent, 5 Value, 6 Quantity, 7 MarkOut, 8 Counter. Fields are set
		/// directly, so no change notifications fire.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_orderDetailID = record.GetInt32(1);
			_promotionID = record.GetInt32(2);
			_promotionBonusID = record.GetInt32(3);
			_percent = record.GetDecimal(4);
			_value = record.GetDecimal(5);
			_quantity = record.GetDecimal(6);
			// The byte column is cast to DiscountMarkOutMode, so stored values must fit in a byte.
			_markOut = (DiscountMarkOutMode)record.GetByte(7);
			_counter = record.GetInt32(8);
		}
		#endregion

		#region IDatabaseObject implementations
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
			// Every name listed has a case in GetParameterValue, and each name declared in this
			// class matches an @-parameter of the insert query. IsUnfinished is left out and is
			// never written.
			return new [] { DirtyProperty, 	OrderDetailIDProperty,
			PromotionIDProperty,
			PromotionBonusIDProperty,
			PercentProperty,
			ValueProperty,
			QuantityProperty,
			MarkOutProperty,
			CounterProperty};
		}

		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				case DirtyProperty: return Dirty;
				case OrderDetailIDProperty: return OrderDetailID;
				case PromotionIDProperty: return PromotionID;
				case PromotionBonusIDProperty: return PromotionBonusID;
				case PercentProperty: return Percent;
				case ValueProperty: return Value;
				case QuantityProperty: return Quantity;
				case MarkOutProperty: return MarkOut;
				case CounterProperty: return Counter;
				// Names without a case here fall back to the base class's property lookup.
				default: return base.GetPropertyValue(propertyName);
			}
		}
		#endregion
	}
}
