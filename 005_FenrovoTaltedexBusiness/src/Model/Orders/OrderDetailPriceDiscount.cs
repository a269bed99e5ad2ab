/*
 * Represents one row of the _OrderDetailPriceDiscounts table, keyed by OrderDetailID, holding a
 * currency price, currency ID, price and discount for an order detail. GenerateFrom builds a new
 * row from a UDetailPriceDiscount and marks it as inserted and dirty, after which OrderDetailID is
 * set through its internal setter. GetByOrderDetailID loads an existing row and fills its fields
 * through Initialize. Save writes changes by handing the object to the data layer's
 * SaveBusinessObject, which takes the query strings and parameter values from the IDatabaseObject
 * members.
 */
using Newtonsoft.Json;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
	/// <summary>
	/// With opt-in serialization only members marked [JsonProperty] go to JSON; of the members
	/// declared here, those are the five data properties.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class OrderDetailPriceDiscount : TaltedexBusinessObject<OrderDetailPriceDiscount>, IDatabaseObject
	{

		#region Variables
		private int _orderDetailID;
		private decimal _currencyPrice;
		private int _currencyID;
		private decimal _price;
		private decimal _discount;
		#endregion

		#region Properties
		public const string OrderDetailIDProperty = "OrderDetailID";
		public const string CurrencyPriceProperty = "CurrencyPrice";
		public const string CurrencyIDProperty = "CurrencyID";
		public const string PriceProperty = "Price";
		public const string DiscountProperty = "Discount";
		#endregion

		#region Constructor
		protected OrderDetailPriceDiscount() { }
		#endregion

		#region Public properties
		[JsonProperty()]
		public int OrderDetailID
		{
			get { return _orderDetailID; }
			internal set { 
				// Nothing happens when the value is unchanged; otherwise value goes by ref to
				// OnPropertyChanging, so the stored value is whatever it holds after that call,
				// and a false result cancels the change without OnPropertyChanged. The other
				// setters follow the same pattern.
				if (_orderDetailID != value && OnPropertyChanging<int>(OrderDetailIDProperty, ref value))
				{
					_orderDetailID = value;
					OnPropertyChanged(OrderDetailIDProperty);
				}
			}
		}

		[JsonProperty()]
		public decimal CurrencyPrice
		{
			get { return _currencyPrice; }
			protected set { 
				if (_currencyPrice != value && OnPropertyChanging<decimal>(CurrencyPriceProperty, ref value))
				{
					_currencyPrice = value;
					OnPropertyChanged(CurrencyPriceProperty);
				}
			}
		}

		[JsonProperty()]
		public int CurrencyID
		{
			get { return _currencyID; }
			protected set { 
				if (_currencyID != value && OnPropertyChanging<int>(CurrencyIDProperty, ref value))
				{
					_currencyID = value;
					OnPropertyChanged(CurrencyIDProperty);
				}
			}
		}

		[JsonProperty()]
		public decimal Price
		{
			get { return _price; }
			protected set { 
				if (_price != value && OnPropertyChanging<decimal>(PriceProperty, ref value))
				{
					_price = value;
					OnPropertyChanged(PriceProperty);
				}
			}
		}

		[JsonProperty()]
		public decimal Discount
		{
			get { return _discount; }
			protected set { 
				if (_discount != value && OnPropertyChanging<decimal>(DiscountProperty, ref value))
				{
					_discount = value;
					OnPropertyChanged(DiscountProperty);
				}
			}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// OrderDetailID is not copied and stays 0 until it is set through its internal setter.
		/// Because each setter skips unchanged values, a source value of 0 leaves that field at its
		/// default and raises no change notification.
		/// </summary>
		public static OrderDetailPriceDiscount GenerateFrom(UDetailPriceDiscount uPriceDiscount)
		{
			return new OrderDetailPriceDiscount()
			{
				OriginalState = ObjectState.Inserted,
				Dirty = true,
				CurrencyPrice = uPriceDiscount.CurrencyPrice,
				CurrencyID = uPriceDiscount.CurrencyID,
				Price = uPriceDiscount.Price,
				Discount = uPriceDiscount.Discount
			};
		}

		public static OrderDetailPriceDiscount GetByOrderDetailID(int orderDetailID)
		{
			// Returns the first matching row, or null when the order detail has none.
			return GetByFilter(PropertyEquals(OrderDetailIDProperty, orderDetailID), () => new OrderDetailPriceDiscount(), GetSelectQuery).FirstOrDefault();
		}
		
		public static OrderDetailPriceDiscount Save(OrderDetailPriceDiscount instance)
		{
			// The state is read before saving. Clean returns the instance with no database call,
			// Deleted returns null after the save, and any other state returns the same instance.
			ObjectState _os = instance.State;

			if (_os == ObjectState.Clean)
				return instance;

			// OrderDetailIDProperty names the column that the update and delete queries filter on.
			DataContext.Database.SaveBusinessObject<OrderDetailPriceDiscount>(instance, null, OrderDetailIDProperty);

			return (_os == ObjectState.Deleted) ? null : instance;
		}
		#endregion

		#region Private Methods
		private static string GetSelectQuery()
		{
			return "SELECT [_Dirty], [OrderDetailID], [CurrencyPrice], [CurrencyID], [Price], [Discount] FROM [_OrderDetailPriceDiscounts]";
		}

		private static string GetUpdateQuery()
		{
			return "UPDATE [_OrderDetailPriceDiscounts] SET [_Dirty] = @Dirty, [CurrencyPrice] = @CurrencyPrice, [CurrencyID] = @CurrencyID, [Price] = @Price, [Discount] = @Discount WHERE [OrderDetailID] = @OrderDetailID";
		}

		private static string GetInsertQuery()
		{
			return "INSERT INTO [_OrderDetailPriceDiscounts] ([_Dirty], [OrderDetailID], [CurrencyPrice], [CurrencyID], [Price], [Discount]) VALUES (@Dirty, @OrderDetailID, @CurrencyPrice, @CurrencyID, @Price, @Discount)";
		}

		private static string GetDeleteQuery()
		{
			return "DELETE FROM [_OrderDetailPriceDiscounts] WHERE [OrderDetailID] = @OrderDetailID";
		}

		/// <summary>
		/// Columns are read by position, so this order must stay in step with GetSelectQuery: 0
		/// dirty flag, 1 OrderDetailID, 2 CurrencyPrice, 3 CurrencyID, 4 Price, 5 Discount. Fields
		/// are written directly, which bypasses the setters and their change notifications.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_orderDetailID = record.GetInt32(1);
			_currencyPrice = record.GetDecimal(2);
			_currencyID = record.GetInt32(3);
			_price = record.GetDecimal(4);
			_discount = record.GetDecimal(5);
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
			// Every name in this list has a case in GetParameterValue, and each name declared in
			// this class also matches an @-parameter of the insert query.
			return new [] { DirtyProperty, 	OrderDetailIDProperty,
			CurrencyPriceProperty,
			CurrencyIDProperty,
			PriceProperty,
			DiscountProperty };
		}

		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				case DirtyProperty: return Dirty;
				case OrderDetailIDProperty: return OrderDetailID;
				case CurrencyPriceProperty: return CurrencyPrice;
				case CurrencyIDProperty: return CurrencyID;
				case PriceProperty: return Price;
				case DiscountProperty: return Discount;
				// Names without a case here fall back to the base class's property lookup.
				default: return base.GetPropertyValue(propertyName);
			}
		}
		#endregion
	}
}
