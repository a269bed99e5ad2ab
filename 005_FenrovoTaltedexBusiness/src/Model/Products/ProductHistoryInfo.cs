/*
 * Loads read-only visit history rows for one customer and product from the _VisitHistory query and
 * exposes them as business objects. The static query methods build filter specifications and pass
 * them to TaltedexBusinessObject, together with a factory lambda for empty instances and
 * GetSelectQuery for the SQL text. Initialize fills each instance by column position, so its
 * indexes must follow the column order of the SELECT. It also turns the -1000 marker in decimal
 * columns into null. GetByConfig uses the flags of a ProductHistoryConfig to choose which rank
 * conditions to OR together, then limits the result to a single customer.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Products {
	public class ProductHistoryInfo: NamedBusinessObject<ProductHistoryInfo> {
		private int _customerID;
		private int _productID;
		private DateTime _date;

		/// <summary>
		/// The rank and amount fields below have getters only and are written only in Initialize,
		/// so apart from the three protected key setters an instance does not change after loading.
		/// </summary>
		private int _stockRank;
		private decimal? _stock;
		private int _orderRank;
		private int _orderProductRank;
		private decimal? _ordered;
		private decimal? _delivered;
		private decimal? _orderPrice;
		private decimal? _orderDiscount;
		private int _saleRank;
		private int _saleProductRank;
		private decimal? _sold;
		private decimal? _salePrice;
		private decimal? _saleDiscount;
		
		private int _visitRank;
		
		#region PropertyNames
		
		public const string CustomerIDProperty = "CustomerID";
		public const string ProductIDProperty = "ProductID";
		public const string DateProperty = "Date";
		public const string StockRankProperty = "StockRank";
		public const string StockProperty = "Stock";
		public const string OrderRankProperty = "OrderRank";
		public const string OrderProductRankProperty = "OrderProductRank";
		public const string OrderedProperty = "Ordered";
		public const string DeliveredProperty = "Delivered";
		public const string OrderPriceProperty = "OrderPrice";
		public const string OrderDiscountProperty = "OrderDiscount";
		public const string SaleRankProperty = "SaleRank";
		public const string SaleProductRankProperty = "SaleProductRank";
		public const string SoldProperty = "Sold";
		public const string SalePriceProperty = "SalePrice";
		public const string SaleDiscountProperty = "SaleDiscount";
		public const string VisitRankProperty = "VisitRank";

		#endregion
		
		/// <summary>
		/// Protected, so outside code gets instances through the query methods, whose factory
		/// lambdas call this constructor.
		/// </summary>
		protected ProductHistoryInfo() { }

		/// <summary>
		/// ID is mapped onto ProductID, so rows for the same product but a different customer or
		/// date report the same ID.
		/// </summary>
		public override int ID {
			get { return this.ProductID; }
			set { this.ProductID = value; }
		}
		
		public int CustomerID {
			get { return _customerID; }
			protected set {
				// Equal values return early without raising events; OnPropertyChanging can reject
				// the change or alter value through ref, and OnPropertyChanged is raised only
				// after the field has been stored.
				if(_customerID!=value) {
					if(this.OnPropertyChanging(CustomerIDProperty,ref value)) {
						_customerID=value;
						this.OnPropertyChanged(CustomerIDProperty);
					}
				}
			}
		}
		
		public int ProductID {
			get { return _productID; }
			protected set {
				if(_productID!=value) {
					if(this.OnPropertyChanging(ProductIDProperty,ref value)) {
						_productID=value;
						this.OnPropertyChanged(ProductIDProperty);
					}
				}
			}
		}
		
		public DateTime Date {
			get { return _date; }
			protected set {
				if(_date!=value) {
					if(this.OnPropertyChanging(DateProperty,ref value)) {
						_date=value;
						this.OnPropertyChanged(DateProperty);
					}
				}
			}
		}

		public int StockRank { get { return _stockRank; } }
		public decimal? Stock { get { return _stock; } }
		public int OrderRank { get { return _orderRank; } }
		public int OrderProductRank { get { return _orderProductRank; } }
		public decimal? Ordered { get { return _ordered; } }
		public decimal? Delivered { get { return _delivered; } }
		public decimal? OrderPrice { get { return _orderPrice; } }
		public decimal? OrderDiscount { get { return _orderDiscount; } }
		public int SaleRank { get { return _saleRank; } }
		public int SaleProductRank { get { return _saleProductRank; } }
		public decimal? Sold { get { return _sold; } }
		public decimal? SalePrice { get { return _salePrice; } }
		public decimal? SaleDiscount { get { return _saleDiscount; } }
		public int VisitRank { get { return _visitRank; } }

		#region Query methods

		public static BindingList<ProductHistoryInfo> GetByFilter(IFilterSpecification<ProductHistoryInfo> filterSpecification) {
			return TaltedexBusinessObject<ProductHistoryInfo>.GetByFilter(filterSpecification,()=> { return new ProductHistoryInfo(); }, GetSelectQuery);
		}
		
		public static List<ProductHistoryInfo> GetList(IFilterSpecification<ProductHistoryInfo> filterSpecification, IEnumerable<PropertySortDescriptor> sortDescriptors = null) {
			return TaltedexBusinessObject<ProductHistoryInfo>.GetList(filterSpecification,()=> { return new ProductHistoryInfo(); }, GetSelectQuery, sortDescriptors);
		}

		/// <summary>
		/// The two equality conditions are joined with AND; no sort order is given here, unlike the
		/// list variant below.
		/// </summary>
		public static BindingList<ProductHistoryInfo> GetByCustomerAndProduct(int customerID, int productID) {
			return ProductHistoryInfo.GetByFilter(
				PropertyEquals(ProductHistoryInfo.CustomerIDProperty,customerID).And(
					PropertyEquals(ProductHistoryInfo.ProductIDProperty,productID)
				)
			);
		}

		/// <summary>
		/// Sorts by Date descending, so the newest row comes first.
		/// </summary>
		public static List<ProductHistoryInfo> GetListByCustomerAndProduct(int customerID, int productID) {
			return GetList( PropertyEquals(ProductHistoryInfo.CustomerIDProperty, customerID).And(PropertyEquals(ProductHistoryInfo.ProductIDProperty, productID) ),
				new PropertySortDescriptor[] { new PropertySortDescriptor(ProductHistoryInfo.DateProperty,SortDirection.Descending) } );
		}
		public static List<ProductHistoryInfo> GetByConfig(int customerID, ProductHistoryConfig config) {
			IFilterSpecification<ProductHistoryInfo> filter = null;
			
			// VisitRank 1 is selected on its own, whatever the ShouldPrepare flags say.
			if(config.PrepareLastInfo) {
				filter=ProductHistoryInfo.PropertyEquals(ProductHistoryInfo.VisitRankProperty,1);
			}

			if(config.PreparePreviousInfo) {
				if(config.ShouldPrepareStock) {
					// Stock is tested with greater-or-equal, so a stock of 0 matches, while orders
					// and sales below need a value above 0; a raw -1000 marker fails both tests.
					IFilterSpecification<ProductHistoryInfo> newFilter=ProductHistoryInfo.PropertyEquals(ProductHistoryInfo.StockRankProperty,1).And(ProductHistoryInfo.PropertyGreaterOrEqualThan(ProductHistoryInfo.StockProperty,0));
					// The first condition becomes the filter and each later one is ORed onto it,
					// e.g. PrepareLastInfo plus stock gives VisitRank=1 OR (StockRank=1 AND
					// Stock>=0).
					filter=(filter==null)?newFilter:filter.Or(newFilter);
				}

				if(config.ShouldPrepareOrders) {
					IFilterSpecification<ProductHistoryInfo> newFilter=ProductHistoryInfo.PropertyEquals(ProductHistoryInfo.OrderRankProperty,1).And(ProductHistoryInfo.PropertyGreaterThan(ProductHistoryInfo.OrderedProperty,0));
					filter=(filter==null)?newFilter:filter.Or(newFilter);
				}

				if(config.ShouldPrepareSales) {
					IFilterSpecification<ProductHistoryInfo> newFilter=ProductHistoryInfo.PropertyEquals(ProductHistoryInfo.SaleRankProperty,1).And(ProductHistoryInfo.PropertyGreaterThan(ProductHistoryInfo.SoldProperty,0));
					filter=(filter==null)?newFilter:filter.Or(newFilter);
				}
			}

			// This branch uses the product-level ranks and has only order and sale conditions;
			// stock has no product-level variant.
			if(config.PrepareLastProductInfo) {
				if(config.ShouldPrepareOrders) {
					IFilterSpecification<ProductHistoryInfo> newFilter=ProductHistoryInfo.PropertyEquals(ProductHistoryInfo.OrderProductRankProperty,1).And(ProductHistoryInfo.PropertyGreaterThan(ProductHistoryInfo.OrderedProperty,0));
					filter=(filter==null)?newFilter:filter.Or(newFilter);
				}

				if(config.ShouldPrepareSales) {
					IFilterSpecification<ProductHistoryInfo> newFilter=ProductHistoryInfo.PropertyEquals(ProductHistoryInfo.SaleProductRankProperty,1).And(ProductHistoryInfo.PropertyGreaterThan(ProductHistoryInfo.SoldProperty,0));
					filter=(filter==null)?newFilter:filter.Or(newFilter);
				}
			}

			// With no condition selected, an empty list comes back without a query, rather than
			// every row for the customer.
			if(filter==null) {
				return new List<ProductHistoryInfo>();
			}

			// The customer condition is ANDed with the whole accumulated filter as one operand, so
			// each OR branch is limited to this customer.
			return GetList(ProductHistoryInfo.PropertyEquals(ProductHistoryInfo.CustomerIDProperty,customerID).And(filter),null);
		}

		/// <summary>
		/// The column order here defines the ordinals Initialize reads, starting with LUID at 0;
		/// any column added or moved must be matched there.
		/// </summary>
		private static string GetSelectQuery() {
		
			return
				"SELECT [LUID], [CustomerID], [ProductID], [Date], [StockRank], [Stock], [OrderRank], [OrderProductRank], [Ordered], [Delivered], [OrderPrice], [OrderDiscount], [SaleRank], [SaleProductRank], [Sold], [SalePrice], [SaleDiscount], [VisitRank] FROM [_VisitHistory]"
			;
		}
		#endregion

		#region Intialization
		
		/// <summary>
		/// Reads by ordinal rather than by name, relying on the layout from GetSelectQuery.
		/// </summary>
		protected override void Initialize(IDataRecord record) {
			// Marker value stored in the decimal columns; matching values are exposed as null
			// instead of -1000.
			const int Error=-1000;
			
			_luid=record.GetInt32(0);
			_customerID=record.GetInt32(1);
			_productID=record.GetInt32(2);
			_date=record.GetDateTime(3);

			_stockRank=record.GetInt32(4);
			_stock=record.GetDecimal(5);
			_orderRank=record.GetInt32(6);
			_orderProductRank=record.GetInt32(7);
			_ordered=record.GetDecimal(8);
			_delivered=record.GetDecimal(9);
			_orderPrice=record.GetDecimal(10);
			_orderDiscount=record.GetDecimal(11);
			_saleRank=record.GetInt32(12);
			_saleProductRank=record.GetInt32(13);
			_sold=record.GetDecimal(14);
			_salePrice=record.GetDecimal(15);
			_saleDiscount=record.GetDecimal(16);
			_visitRank=record.GetInt32(17);

			// The int constant converts to decimal for the comparison, so a stored -1000 becomes
			// null and every other value, including 0 or other negatives, is kept as it is.
			if(_stock==Error) { _stock=null; }
			if(_ordered==Error) { _ordered=null; }
			if(_delivered==Error) { _delivered=null; }
			if(_orderPrice==Error) { _orderPrice=null; }
			if(_orderDiscount==Error) { _orderDiscount=null; }
			if(_sold==Error) { _sold=null; }
			if(_salePrice==Error) { _salePrice=null; }
			if(_saleDiscount==Error) { _saleDiscount=null; }
		}
		#endregion

	}

	/// <summary>
	/// Every flag defaults to false, so a default instance makes GetByConfig return an empty list.
	/// </summary>
	public struct ProductHistoryConfig {
		public bool PrepareLastInfo { get; set; }
		public bool PreparePreviousInfo { get; set; }
		public bool PrepareLastProductInfo { get; set; }
		
		/// <summary>
		/// These flags have an effect only together with PreparePreviousInfo or
		/// PrepareLastProductInfo, and ShouldPrepareStock only with PreparePreviousInfo.
		/// </summary>
		public bool ShouldPrepareStock { get; set; }
		public bool ShouldPrepareOrders { get; set; }
		public bool ShouldPrepareSales { get; set; }
	}
}
