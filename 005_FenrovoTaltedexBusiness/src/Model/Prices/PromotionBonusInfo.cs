/*
 * Represents one promotion bonus row from _PromotionBonuses: the bonus kind, its amount, an
 * optional measure unit and the products it applies to. Instances come only from the static
 * factories, which hand GetSelectQuery and a factory lambda to GetList. Initialize then fills the
 * fields from each record by column position. The product list is loaded lazily on the first read
 * of Products, or set in bulk by SetProducts from preloaded data. ContainsProduct,
 * NeedsCustomConfiguration and IsCorrectlyDefined read that list and may trigger its load.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
	/// <summary>
	/// Defines a promotion bonus.
	/// </summary>
	/// <remarks>Instances of this type cannot be directly created, you need to obtain it through a static factory method.</remarks>
	public class PromotionBonusInfo : TaltedexBusinessObject<PromotionBonusInfo>
	{
		#region Fields

		private int _promotionID;
		private byte _bonusGroup;
		private byte _bonusNo;
		private PromotionBonusType _bonusType;
		private decimal _bonus;
		private int? _measureUnitID;
		private int? _productID;
		private int? _productExpressionID;

		/// <summary>
		/// Null until Products is first read or SetProducts runs; after that the list is cached for
		/// the life of the instance.
		/// </summary>
		private List<Products.ProductInfo> _products;

		#endregion Fields


		#region MetaProperties

		public const string PromotionIDProperty = "PromotionID";
		public const string BonusGroupProperty = "BonusGroup";
		public const string BonusNoProperty = "BonusNo";
		public const string BonusTypeProperty = "BonusType";
		public const string BonusProperty = "Bonus";
		public const string MeasureUnitIDProperty = "MeasureUnitID";
		public const string ProductIDProperty = "ProductID";
		public const string ProductExpressionIDProperty = "ProductExpressionID";

		#endregion MetaProperties


		#region Constructors

		/// <summary>
		/// Initializes the instance with default values.
		/// </summary>
		protected PromotionBonusInfo() { }

		#endregion Constructors


		#region BusinessObjectInfo overrides

		/// <summary>
		/// Ordinals 0 to 10 follow the column order in GetSelectQuery, and reordering either side
		/// shifts every field. Columns 8 to 10 may be NULL and become a null int?, while the rest
		/// are read as non-null.
		/// </summary>
		protected override void Initialize(System.Data.IDataRecord record)
		{
			_luid = record.GetInt32(0);
			_dirty = record.GetBoolean(1);
			_id = record.GetInt32(2);
			_promotionID = record.GetInt32(3);
			_bonusGroup = record.GetByte(4);
			_bonusNo = record.GetByte(5);
			// The byte is cast directly, so a value with no named member still loads, and
			// BonusText returns null for it.
			_bonusType = (PromotionBonusType)record.GetByte(6);
			_bonus = record.GetDecimal(7);
			_measureUnitID = !record.IsDBNull(8) ? new int?(record.GetInt32(8)) : default(int?);
			_productID = !record.IsDBNull(9) ? new int?(record.GetInt32(9)) : default(int?);
			_productExpressionID = !record.IsDBNull(10) ? new int?(record.GetInt32(10)) : default(int?);
		}

		#endregion BusinessObjectInfo overrides


		#region Accessors

		public int PromotionID
		{
			get { return _promotionID; }
			protected set
			{
				// Change notifications fire only when the value differs and OnPropertyChanging
				// returns true. The value is passed by ref, so the stored value is whatever that
				// call leaves in it. The other setters follow the same pattern.
				if (_promotionID != value && OnPropertyChanging(PromotionIDProperty, ref value))
				{
					_promotionID = value;
					OnPropertyChanged(PromotionIDProperty);
				}
			}
		}

		public byte BonusGroup
		{
			get { return _bonusGroup; }
			protected set
			{
				if (_bonusGroup != value && OnPropertyChanging(BonusGroupProperty, ref value))
				{
					_bonusGroup = value;
					OnPropertyChanged(BonusGroupProperty);
				}
			}
		}

		public byte BonusNo
		{
			get { return _bonusNo; }
			protected set
			{
				if (_bonusNo != value && OnPropertyChanging(BonusNoProperty, ref value))
				{
					_bonusNo = value;
					OnPropertyChanged(BonusNoProperty);
				}
			}
		}

		public PromotionBonusType BonusType
		{
			get { return _bonusType; }
			protected set
			{
				if (_bonusType != value && OnPropertyChanging(BonusTypeProperty, ref value))
				{
					_bonusType = value;
					OnPropertyChanged(BonusTypeProperty);
				}
			}
		}

		public decimal Bonus
		{
			get { return _bonus; }
			protected set
			{
				if (_bonus != value && OnPropertyChanging(BonusProperty, ref value))
				{
					_bonus = value;
					OnPropertyChanged(BonusProperty);
				}
			}
		}

		public string BonusText
		{
			get
			{
				// Quantity formatting also resolves MeasureUnit from MeasureUnitID. Any type other
				// than Value, Quantity and Percent gives null.
				switch (BonusType)
				{
					case PromotionBonusType.Value:
						return Business.Common.Utilities.FormatCurrencyValue(Bonus);
					case PromotionBonusType.Quantity:
						return Business.Common.Utilities.FormatQuantityValue(Bonus, MeasureUnit, true);
					case PromotionBonusType.Percent:
						return Business.Common.Utilities.FormatPercentValue(Bonus);
					default:
						return null;
				}
			}
		}

		public int? MeasureUnitID
		{
			get { return _measureUnitID; }
			protected set
			{
				if (_measureUnitID != value && OnPropertyChanging(MeasureUnitIDProperty, ref value))
				{
					_measureUnitID = value;
					OnPropertyChanged(MeasureUnitIDProperty);
				}
			}
		}

		public Products.MeasureUnitInfo MeasureUnit
		{
			get
			{
				return MeasureUnitID.HasValue ?
					Model.Products.MeasureUnitInfo.GetByID(MeasureUnitID.Value) :
					null;
			}
		}

		public int? ProductID
		{
			get { return _productID; }
			protected set
			{
				if (_productID != value && OnPropertyChanging(ProductIDProperty, ref value))
				{
					_productID = value;
					OnPropertyChanged(ProductIDProperty);
				}
			}
		}

		public int? ProductExpressionID
		{
			get { return _productExpressionID; }
			protected set
			{
				if (_productExpressionID != value && OnPropertyChanging(ProductExpressionIDProperty, ref value))
				{
					_productExpressionID = value;
					OnPropertyChanged(ProductExpressionIDProperty);
				}
			}
		}

		public Expressions.ExpressionInfo ProductExpression
		{
			get
			{
				return ProductExpressionID.HasValue ?
					Expressions.ExpressionInfo.GetByID(ProductExpressionID.Value, ExpressionType.Products) :
					null;
			}
		}

		public List<Products.ProductInfo> Products
		{
			get
			{
				if (_products == null)
				{
					// Populate the products list

					_products = new List<Products.ProductInfo>();
					// The product from the ProductID column comes first, followed by the products
					// linked through _PromotionBonusProducts for this bonus ID. A bonus with
					// neither gets an empty list, which is still cached, so the query does not run
					// again.
					if (ProductID.HasValue)
						_products.Add(Model.Products.ProductInfo.GetByID(ProductID.Value));

					IList<int> productBonusProductIDs = DataContext.Database.ExecuteList<int>(
						"SELECT [ProductID] FROM [_PromotionBonusProducts] WHERE [PromotionBonusID] = @promotionBonusID",
						DataContext.Database.CreateParameter("promotionBonusID", System.Data.DbType.Int32, ID));
					if (!productBonusProductIDs.IsNullOrEmpty())
					{
						// All linked products are fetched with a single ID IN filter rather than
						// one lookup per ID.
						foreach (Products.ProductInfo productBonusProductInfo in Model.Products.ProductInfo.GetByFilter(BusinessObjectBase<Model.Products.ProductInfo>.PropertyIn("ID", (System.Collections.IList)productBonusProductIDs)))
						{
							_products.Add(productBonusProductInfo);
						}
					}
				}

				return _products;
			}
		}

		public bool NeedsCustomConfiguration
		{
			// True when products come from an expression or more than one product is listed.
			// Reading Products here may trigger its load.
			get { return ProductExpressionID.HasValue || Products.Count > 1; }
		}

		#endregion Accessors


		#region Object overrides and operator implementations

		public override string ToString()
		{
			return string.Format("ID={0}; BonusType={1}; BonusText={2}", ID, BonusType, BonusText);
		}

		#endregion Object overrides and operator implementations


		#region Methods

		public bool IsCorrectlyDefined()
		{
			// Only Quantity bonuses with exactly one product are checked, and every other case
			// counts as correctly defined. For example, a Quantity bonus of 3 in a unit that
			// differs from the product's own unit is valid only if IsQuantityConvertible accepts
			// that conversion.
			if (BonusType != PromotionBonusType.Quantity || Products.Count != 1)
				return true;

			Products.ProductInfo product = Products[0];
			// MeasureUnitID.Value throws if a single-product Quantity bonus has no measure unit.
			return Model.Products.ProductMeasureUnitInfo.IsQuantityConvertible(
				Bonus,
				product.ID,
				MeasureUnitID.Value,
				product.MeasureUnitID);
		}

		public bool ContainsProduct(int productID)
		{
			// When ProductExpression is non-null, its answer decides, even if that answer is
			// false. Only a null expression falls back to the Products list.
			return ProductExpression?.ContainsElement(productID) ?? Products.Any(p => p.ID == productID);
		}

		/// <summary>
		/// Fills the product list from preloaded data instead of querying. productsCache maps a
		/// product ID to its product, and bonusProducts holds (bonus ID, product ID) pairs. Every
		/// referenced ID must be in the cache, or the indexer throws KeyNotFoundException. Any
		/// previously loaded list is replaced.
		/// </summary>
		internal void SetProducts(ref Dictionary<int, Products.ProductInfo> productsCache, ref List<Tuple<int, int>> bonusProducts)
		{
			_products = new List<Products.ProductInfo>();
			if (ProductID.HasValue)
				_products.Add(productsCache[ProductID.Value]);

			foreach (int productID in bonusProducts.Where(x => x.Item1 == ID).Select(x => x.Item2))
			{
				_products.Add(productsCache[productID]);
			}
		}

		#endregion Methods


		#region Static factory methods

		public static List<PromotionBonusInfo> GetByFilter(IFilterSpecification<PromotionBonusInfo> filterSpecification)
		{
			// Results are sorted by BonusNo ascending, and PromotionBonusGroup keeps that order.
			return GetList(
				filterSpecification,
				() => new PromotionBonusInfo(),
				GetSelectQuery,
				new[] { new PropertySortDescriptor(BonusNoProperty, SortDirection.Ascending) });
		}

		/// <summary>
		/// No sort order is passed, so callers that group the result get bonuses in database order.
		/// </summary>
		internal static List<PromotionBonusInfo> GetByPromotionIDs(int[] promotionIDs)
		{
			return GetList(
				PropertyIn(PromotionIDProperty, promotionIDs),
				() => new PromotionBonusInfo(),
				GetSelectQuery);
		}

		public static IFilterSpecification<PromotionBonusInfo> BelongsTo(int promotionID, byte groupNo)
		{
			return PropertyEquals(PromotionIDProperty, promotionID)
				.And(PropertyEquals(BonusGroupProperty, groupNo));
		}

		internal static IList<byte> GetBonusGroups(int promotionID)
		{
			// There is no ORDER BY, so each group number appears once, in whatever order the
			// database returns.
			return DataContext.Database.ExecuteList<byte>(
				"SELECT DISTINCT [BonusGroup] FROM [_PromotionBonuses] WHERE [PromotionID] = @promotionID",
				DataContext.Database.CreateParameter("promotionID", System.Data.DbType.Int32, promotionID));
		}

		#endregion Static factory methods


		#region Private methods

		private static string GetSelectQuery()
		{
			return string.Concat(
				"SELECT [LUID], [_DIRTY], [ID], [PromotionID], [BonusGroup], [BonusNo], [BonusType], [Bonus], [MeasureUnitID], [ProductID], [ProductExpressionID] ",
				"FROM [_PromotionBonuses]");
		}

		#endregion Private methods
	}
}
