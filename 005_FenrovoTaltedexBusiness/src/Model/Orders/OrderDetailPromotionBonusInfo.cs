/*
 * Represents one row of the _OrderDetailsBonusInfo table, keyed by OrderDetailID, recording an
 * order detail's promotion ID, percent, value, quantity, counter and mark-out mode. GenerateFrom
 * copies a UDetailPromotionBonusInfo into a new row and SetOrderDetail attaches it to an order
 * detail. GetByOrderDetailID loads a stored row, while GetUnfinishedByUDetailID reads
 * _UDetailsPromotionBonusInfo and flags the result as unfinished. Both loaders fill fields through
 * Initialize, so their select queries must return the same columns in the same order. Save hands
 * the object to the data layer, which takes queries and parameter values from the IDatabaseObject
 * members.
 */
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
	public class OrderDetailPromotionBonusInfo : TaltedexBusinessObject<OrderDetailPromotionBonusInfo>, IDatabaseObject
	{	
		#region Variables
		private int _orderDetailID;
		private int _promotionID;
		private decimal _percent;
		private decimal _value;
		private decimal _quantity;
		private int _counter;
		private DiscountMarkOutMode _markOut;
		/// <summary>
		/// Set only by GetUnfinishedByUDetailID; it is not a column and is absent from the
		/// updateable properties.
		/// </summary>
		private bool _isUnfinished;
		#endregion

		#region Properties
		public const string OrderDetailIDProperty = "OrderDetailID";
		public const string PromotionIDProperty = "PromotionID";
		public const string PercentProperty = "Percent";
		public const string ValueProperty = "Value";
		public const string QuantityProperty = "Quantity";
		public const string CounterProperty = "Counter";
		public const string MarkOutProperty = "MarkOut";
		#endregion

		#region Constructor
		protected OrderDetailPromotionBonusInfo() { }

		/// <summary>
		/// Copies the persisted fields from another instance, and base(instance) passes that
		/// instance on to the base class as well.
		/// </summary>
		protected OrderDetailPromotionBonusInfo(OrderDetailPromotionBonusInfo instance)
			: base(instance)
		{
			_orderDetailID = instance._orderDetailID;
			_promotionID = instance._promotionID;
			_percent = instance._percent;
			_value = instance._value;
			_quantity = instance._quantity;
			_counter = instance._counter;
			_markOut = instance._markOut;
		}
		#endregion

		#region Public Properties
		public int OrderDetailID
		{
			get { return _orderDetailID; }
			set
			{
				// Unchanged values are skipped, and value goes by ref to OnPropertyChanging, which
				// can alter it or cancel the change by returning false. Every setter in this class
				// follows the same pattern.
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
			set
			{
				if (_promotionID != value && OnPropertyChanging<int>(PromotionIDProperty, ref value))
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
			set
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
			set
			{
				if (_quantity != value && OnPropertyChanging<decimal>(QuantityProperty, ref value))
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
				if (_counter != value && OnPropertyChanging<int>(CounterProperty, ref value))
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
				if (_markOut != value && OnPropertyChanging<DiscountMarkOutMode>(MarkOutProperty, ref value))
				{
					_markOut = value;
					OnPropertyChanged(MarkOutProperty);
				}
			}
		}

		public bool IsUnfinished
		{
			get { return _isUnfinished; }
		}

		#endregion

		#region Internal Methods
		/// <summary>
		/// Copies the detail's ID into OrderDetailID through the setter, so change notifications
		/// fire and the insert, update and delete queries target that detail's row.
		/// </summary>
		internal void SetOrderDetail(OrderDetail orderDetail)
		{
			OrderDetailID = orderDetail.ID;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Builds a new unsaved row marked Inserted and dirty. OrderDetailID stays 0 here and
		/// SetOrderDetail supplies it later. Setters skip values equal to the current default, so
		/// zeros in the source raise no notifications.
		/// </summary>
		public static OrderDetailPromotionBonusInfo GenerateFrom(UDetailPromotionBonusInfo uBonusInfo)
		{
			return new OrderDetailPromotionBonusInfo()
			{
				OriginalState = ObjectState.Inserted,
				Dirty = true,
				PromotionID = uBonusInfo.PromotionID,
				Percent = uBonusInfo.Percent,
				Value = uBonusInfo.Value,
				Quantity = uBonusInfo.Quantity,
				Counter = uBonusInfo.Counter,
				MarkOut = uBonusInfo.MarkOut
			};
		}

		public static OrderDetailPromotionBonusInfo GetByOrderDetailID(int orderDetailID)
		{
			// Returns the first row for the order detail, or null when there is none.
			return GetByFilter(PropertyEquals(OrderDetailIDProperty, orderDetailID), () => new OrderDetailPromotionBonusInfo(), GetSelectQuery).FirstOrDefault();
		}

		public static OrderDetailPromotionBonusInfo GetUnfinishedByUDetailID(int uDetailID)
		{
			OrderDetailPromotionBonusInfo _instance = null;

			using (IDataReader _reader = DataContext.Database.ExecuteReader(GetUnfinishedSelectQuery() + " WHERE [UDetailID] = @uDetailID",
				DataContext.Database.CreateParameter("uDetailID", DbType.Int32, uDetailID)))
			{
				if (_reader.Read())
				{
					// The flag is set before Initialize, which does not touch it, so it survives
					// loading.
					_instance = new OrderDetailPromotionBonusInfo() { _isUnfinished = true };
					_instance.Initialize(_reader);
				}
			}

			return _instance;
		}

		public static OrderDetailPromotionBonusInfo Save(OrderDetailPromotionBonusInfo instance)
		{
			ObjectState _os = instance.State;

			// Clean objects return without a database call. The state is captured first, so a
			// Deleted object yields null after the save while any other state returns the same
			// instance.
			if (_os == ObjectState.Clean)
				return instance;

			DataContext.Database.SaveBusinessObject<OrderDetailPromotionBonusInfo>(instance, null, OrderDetailIDProperty);

			return (_os == ObjectState.Deleted) ? null : instance;
		}
		#endregion

		#region Private Methods
		private static string GetSelectQuery()
		{
			return "SELECT [_DIRTY], [OrderDetailID], [PromotionID], [Percent], [Value], [Quantity], [Counter], [MarkOut] FROM [_OrderDetailsBonusInfo]";
		}

		private static string GetUpdateQuery()
		{
			return "UPDATE [_OrderDetailsBonusInfo] SET [_DIRTY] = @Dirty, [PromotionID] = @PromotionID, [Percent] = @Percent, [Value] = @Value, [Quantity] = @Quantity, [Counter] = @Counter, [MarkOut] = @MarkOut WHERE [OrderDetailID] = @OrderDetailID";
		}

		private static string GetInsertQuery()
		{
			return "INSERT INTO [_OrderDetailsBonusInfo] ([_DIRTY], [OrderDetailID], [PromotionID], [Percent], [Value], [Quantity], [Counter], [MarkOut]) VALUES (@Dirty, @OrderDetailID, @PromotionID, @Percent, @Value, @Quantity, @Counter, @MarkOut)";
		}

		private static string GetDeleteQuery()
		{
			return "DELETE FROM [_OrderDetailsBonusInfo] WHERE [OrderDetailID] = @OrderDetailID";
		}

		private static string GetUnfinishedSelectQuery()
		{
			// UDetailID is aliased to OrderDetailID so that it sits at position 1, as in
			// GetSelectQuery. An unfinished instance therefore carries the UDetailID value in
			// OrderDetailID.
			return "SELECT [_DIRTY], [UDetailID] AS [OrderDetailID], [PromotionID], [Percent], [Value], [Quantity], [Counter], [MarkOut] FROM [_UDetailsPromotionBonusInfo]";
		}

		/// <summary>
		/// Reads by position in the order shared by both select queries: 0 dirty, 1 OrderDetailID,
		/// 2 PromotionID, 3 Percent, 4 Value, 5 Quantity, 6 Counter, 7 MarkOut. Fields are set
		/// directly, so no change notifications fire.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_orderDetailID = record.GetInt32(1);
			_promotionID = record.GetInt32(2);
			_percent = record.GetDecimal(3);
			_value = record.GetDecimal(4);
			_quantity = record.GetDecimal(5);
			_counter = record.GetInt32(6);
			// MarkOut is read as a byte and cast to DiscountMarkOutMode, so the column must hold a
			// byte-sized value.
			_markOut = (DiscountMarkOutMode)record.GetByte(7);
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
			// Each name here has a matching case in GetParameterValue. IsUnfinished is not listed,
			// so it is never written.
			return new [] { DirtyProperty, 
				OrderDetailIDProperty,
			PromotionIDProperty,
			PercentProperty,
			ValueProperty,
			QuantityProperty,
			CounterProperty,
			MarkOutProperty };
		}

		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				case DirtyProperty: return Dirty;
				case OrderDetailIDProperty: return OrderDetailID;
				case PromotionIDProperty: return PromotionID;
				case PercentProperty: return Percent;
				case ValueProperty: return Value;
				case QuantityProperty: return Quantity;
				case CounterProperty: return Counter;
				case MarkOutProperty: return MarkOut;
				// Names without a case here fall back to the base class's property lookup.
				default: return base.GetPropertyValue(propertyName);
			}
		}
		#endregion
	}
}
