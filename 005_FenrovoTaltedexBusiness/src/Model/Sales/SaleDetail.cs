/*
 * Represents one line of a sale and persists it together with its related discount, promotion,
 * serial-number, batch and comment records. A line comes from the finished sale tables, from the
 * unfinished detail tables through GetUnfinishedByUHeaderID, or is built in memory from an SDetail
 * by GenerateFrom. Related records are loaded lazily on first access. The loader is chosen by
 * IsUnfinished, and a new object gets an empty or null value without a query. SaveComplete saves
 * the line first so its ID can be stamped onto each child before the children are saved. For a
 * deleted line, the children are cleared or marked deleted and saved before the line itself.
 */
#pragma warning disable 1591

namespace Fenrovo.Taltedex.Business.Model.Sales
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Common;
	using System.Linq;
	using System.Text;
	using Fenrovo.CompactFramework;
	using Fenrovo.CompactFramework.BusinessObjects;
	using Fenrovo.CompactFramework.Collections;
	using Fenrovo.CompactFramework.ComponentModel;
	using Fenrovo.CompactFramework.Serialization;
	using Fenrovo.CompactFramework.Utils;
	using Fenrovo.Taltedex.Business.Common;
	using Fenrovo.Taltedex.Business.Data;
	using Fenrovo.Taltedex.Business.Model.Documents;
	using Fenrovo.Taltedex.Business.Model.Expressions;
	using Fenrovo.Taltedex.Business.Model.Printing;
	using Fenrovo.Taltedex.Business.Model.Prices;
	using Fenrovo.Taltedex.Business.Model.Products;
	using Fenrovo.Taltedex.Business.Model.Stocks;

	/// <summary>
	/// Acts as a child of Sale, whose SetParent copies the sale ID and flags. It is also a database
	/// object whose SQL and parameters come from the IDatabaseObject members, and a stock item that
	/// exposes basic-unit quantities and batches.
	/// </summary>
	public class SaleDetail : TaltedexBusinessObject<SaleDetail>, IDatabaseObject, IStockItem, IChildBusinessObject<Sale>, IChildBusinessObject, IPrintDocumentDetail
	{
		/// <summary>
		/// For unfinished rows this holds the UHeaderID, because GetUnfinishedSelectQuery aliases
		/// that column as SaleID.
		/// </summary>
		private int _saleID;
		/// <summary>
		/// Unfinished rows select NULL here and Initialize maps it to 0. DiscountedPrice returns
		/// Price unchanged whenever this is above 0.
		/// </summary>
		private byte _groupNo;
		private int? _customListID;
		private byte _lineNo;
		private int _productID;
		private decimal _currencyPrice;
		private int _currencyID;
		private decimal _price;
		private decimal _vat;
		private int _measureUnitID;
		private decimal _quantity;
		private int _basicMeasureUnitID;
		/// <summary>
		/// BasicQuantity, not Quantity, feeds ValueWithoutDiscount, ViceTax and
		/// IStockItem.Quantity.
		/// </summary>
		private decimal _basicQuantity;
		private decimal _discount;
		private decimal _value;
		private decimal _vatValue;
		private decimal _damaged;
		private decimal _basicDamaged;
		/// <summary>
		/// Read from column 20 only for finished rows. Unfinished rows keep the default value, and
		/// GenerateFrom sets it explicitly.
		/// </summary>
		private OperationDetailType _detailType;
		/// <summary>
		/// Set only by GetUnfinishedByUHeaderID. It decides the column layout Initialize reads and
		/// which loader every lazy property uses.
		/// </summary>
		private bool _isUnfinished;
		/// <summary>
		/// Copied from the parent Sale in SetParent. The unfinished loaders and GenerateFrom's sign
		/// flip depend on it.
		/// </summary>
		private bool _isReturn;
		/// <summary>
		/// Copied from the parent Sale. HasUnknownDiscounts returns false at once unless this is
		/// set.
		/// </summary>
		private bool _isUnconfirmed;
		/// <summary>
		/// Both rebate fields are filled only when reading unfinished rows, and stay zero for
		/// finished lines.
		/// </summary>
		private decimal _basicRebate;
		private decimal _rebate;
		/// <summary>
		/// Null until the lazy getter first builds it. The Reset methods dispose it and set it back
		/// to null so the next access rebuilds it.
		/// </summary>
		private SaleDetailDiscountDetailLinkCollection _discountDetailLinks;
		private SaleDetailDiscountInfoCollection _discountsInfo;
		/// <summary>
		/// Has no lazy loader. It is set only by GenerateFrom and SaveComplete, and
		/// ValueWithoutDiscount prefers its Price over the line's Price when present.
		/// </summary>
		private SaleDetailPriceDiscount _priceDiscountInfo;
		private SaleDetailPromotionConditionLink _promotionConditionLink;
		/// <summary>
		/// A separate loaded flag is needed because null is a valid loaded result meaning no link
		/// exists, and that must not trigger another query.
		/// </summary>
		private bool _isPromotionConditionLinkLoaded;
		private SaleDetailPromotionBonusLink _promotionBonusLink;
		private bool _isPromotionBonusLinkLoaded;
		private SaleDetailPromotionBonusInfo _promotionBonusInfo;
		private bool _isPromotionBonusInfoLoaded;
		private SaleDetailSNInfoCollection _serialNumbers;
		private SaleDetailBatchInfoCollection _batches;
		private SaleDetailComment _comment;
		private bool _isCommentLoaded;
		/// <summary>
		/// Filled from the Comment column of unfinished rows. GetComment returns it instead of
		/// reading SaleDetailComment.
		/// </summary>
		private string _uComment;
		/// <summary>
		/// Cache filled by the Product getter on first access.
		/// </summary>
		private ProductInfo _productInfo;

		// Protected constructor used for loading and serialization
		protected SaleDetail()
		{
		}

		// Protected constructor used by CreateClone method
		protected SaleDetail(SaleDetail instance)
			: base(instance)
		{
			// Scalar fields are copied by value, and the clone's state is copied by the base
			// constructor.
			_saleID = instance._saleID;
			_groupNo = instance._groupNo;
			_customListID = instance._customListID;
			_lineNo = instance._lineNo;
			_productID = instance._productID;
			_currencyPrice = instance._currencyPrice;
			_currencyID = instance._currencyID;
			_price = instance._price;
			_vat = instance._vat;
			_measureUnitID = instance._measureUnitID;
			_quantity = instance._quantity;
			_basicMeasureUnitID = instance._basicMeasureUnitID;
			_basicQuantity = instance._basicQuantity;
			_discount = instance._discount;
			_value = instance._value;
			_vatValue = instance._vatValue;
			_damaged = instance._damaged;
			_basicDamaged = instance._basicDamaged;
			_isUnfinished = instance._isUnfinished;
			_isReturn = instance._isReturn;
			_isUnconfirmed = instance._isUnconfirmed;
			_rebate = instance._rebate;
			_detailType = instance._detailType;

			// Collections are deep-cloned and then re-pointed at this clone with SetParent, so the
			// clone's children belong to the clone, not to the source line.
			if (instance._discountDetailLinks != null)
			{
				_discountDetailLinks = instance._discountDetailLinks.DeepClone();
				_discountDetailLinks.SetParent(this);
			}

			if (instance._discountsInfo != null)
			{
				_discountsInfo = instance._discountsInfo.DeepClone();
				_discountsInfo.SetParent(this);
			}

			if (instance._priceDiscountInfo != null)
				_priceDiscountInfo = instance._priceDiscountInfo.DeepClone();

			// Each loaded flag is copied with its field, so the clone neither reloads data the
			// source already had nor queries for a link the source found absent.
			_isPromotionConditionLinkLoaded = instance._isPromotionConditionLinkLoaded;

			if (instance._promotionConditionLink != null)
				_promotionConditionLink = instance._promotionConditionLink.DeepClone();

			_isPromotionBonusLinkLoaded = instance._isPromotionBonusLinkLoaded;

			if (instance._promotionBonusLink != null)
				_promotionBonusLink = instance._promotionBonusLink.DeepClone();

			_isPromotionBonusInfoLoaded = instance._isPromotionBonusInfoLoaded;

			if (instance._promotionBonusInfo != null)
				_promotionBonusInfo = instance._promotionBonusInfo.DeepClone();

			if (instance._serialNumbers != null)
			{
				_serialNumbers = instance._serialNumbers.DeepClone();
				_serialNumbers.SetParent(this);
			}

			if (instance._batches != null)
			{
				_batches = instance._batches.DeepClone();
				_batches.SetParent(this);
			}

			_isCommentLoaded = instance._isCommentLoaded;

			if (instance._comment != null)
				_comment = instance._comment.DeepClone();

			_uComment = instance._uComment;
			_productInfo = instance._productInfo;
		}

		#region Public properties

		public const string SaleIDProperty = "SaleID";
		public int SaleID
		{
			get { return _saleID; }
			protected set
			{
				// Like every setter here, it raises OnPropertyChanged only when the value actually
				// differs, so assigning the same value sends no notification.
				if (_saleID != value)
				{
					_saleID = value;
					OnPropertyChanged(SaleIDProperty);
				}
			}
		}

		public const string GroupNoProperty = "GroupNo";
		public byte GroupNo
		{
			get { return _groupNo; }
			set
			{
				if (_groupNo != value)
				{
					_groupNo = value;
					OnPropertyChanged(GroupNoProperty);
				}
			}
		}

		public const string CustomListIDProperty = "CustomListID";
		public int? CustomListID
		{
			get { return _customListID; }
			set
			{
				if (_customListID != value)
				{
					_customListID = value;
					OnPropertyChanged(CustomListIDProperty);
				}
			}
		}

		public const string LineNoProperty = "LineNo";
		public byte LineNo
		{
			get { return _lineNo; }
			set
			{
				if (_lineNo != value)
				{
					_lineNo = value;
					OnPropertyChanged(LineNoProperty);
				}
			}
		}

		public const string ProductIDProperty = "ProductID";
		public int ProductID
		{
			get { return _productID; }
			set
			{
				if (_productID != value)
				{
					_productID = value;
					OnPropertyChanged(ProductIDProperty);
				}
			}
		}

		public const string CurrencyPriceProperty = "CurrencyPrice";
		public decimal CurrencyPrice
		{
			get { return _currencyPrice; }
			set
			{
				if (_currencyPrice != value)
				{
					_currencyPrice = value;
					OnPropertyChanged(CurrencyPriceProperty);
				}
			}
		}

		public const string CurrencyIDProperty = "CurrencyID";
		public int CurrencyID
		{
			get { return _currencyID; }
			set
			{
				if (_currencyID != value)
				{
					_currencyID = value;
					OnPropertyChanged(CurrencyIDProperty);
				}
			}
		}

		public const string PriceProperty = "Price";
		public decimal Price
		{
			get { return _price; }
			set
			{
				if (_price != value)
				{
					_price = value;
					OnPropertyChanged(PriceProperty);
				}
			}
		}

		public const string VATProperty = "VAT";
		public decimal VAT
		{
			get { return _vat; }
			set
			{
				if (_vat != value)
				{
					_vat = value;
					OnPropertyChanged(VATProperty);
				}
			}
		}

		public const string MeasureUnitIDProperty = "MeasureUnitID";
		public int MeasureUnitID
		{
			get { return _measureUnitID; }
			set
			{
				if (_measureUnitID != value)
				{
					_measureUnitID = value;
					OnPropertyChanged(MeasureUnitIDProperty);
				}
			}
		}

		public const string QuantityProperty = "Quantity";
		public decimal Quantity
		{
			get { return _quantity; }
			set
			{
				if (_quantity != value)
				{
					_quantity = value;
					OnPropertyChanged(QuantityProperty);
				}
			}
		}

		public const string BasicMeasureUnitIDProperty = "BasicMeasureUnitID";
		public int BasicMeasureUnitID
		{
			get { return _basicMeasureUnitID; }
			set
			{
				if (_basicMeasureUnitID != value)
				{
					_basicMeasureUnitID = value;
					OnPropertyChanged(BasicMeasureUnitIDProperty);
				}
			}
		}

		public const string BasicQuantityProperty = "BasicQuantity";
		public decimal BasicQuantity
		{
			get { return _basicQuantity; }
			set
			{
				if (_basicQuantity != value)
				{
					_basicQuantity = value;
					OnPropertyChanged(BasicQuantityProperty);
				}
			}
		}

		public const string DiscountProperty = "Discount";
		/// <summary>
		/// Discount percent
		/// </summary>
		public decimal Discount
		{
			get { return _discount; }
			set
			{
				if (_discount != value)
				{
					_discount = value;
					OnPropertyChanged(DiscountProperty);
				}
			}
		}

		public const string ValueProperty = "Value";
		public decimal Value
		{
			get { return _value; }
			set
			{
				if (_value != value)
				{
					_value = value;
					OnPropertyChanged(ValueProperty);
				}
			}
		}

		public const string VATValueProperty = "VATValue";
		public decimal VATValue
		{
			get { return _vatValue; }
			set
			{
				if (_vatValue != value)
				{
					_vatValue = value;
					OnPropertyChanged(VATValueProperty);
				}
			}
		}

		public const string DamagedProperty = "Damaged";
		public decimal Damaged
		{
			get { return _damaged; }
			set
			{
				if (_damaged != value)
				{
					_damaged = value;
					OnPropertyChanged(DamagedProperty);
				}
			}
		}

		public const string BasicDamagedProperty = "BasicDamaged";
		public decimal BasicDamaged
		{
			get { return _basicDamaged; }
			set
			{
				if (_basicDamaged != value)
				{
					_basicDamaged = value;
					OnPropertyChanged(BasicDamagedProperty);
				}
			}
		}

		/// <summary>
		/// Net plus tax, e.g. Value 100 and VATValue 21 give 121. For returns both parts are
		/// negative, so the total is negative too.
		/// </summary>
		public decimal TotalValue
		{
			get
			{
				return Value + VATValue;
			}
		}

		public const string DetailTypeProperty = "DetailType";
		public OperationDetailType DetailType
		{
			get { return _detailType; }
			protected set
			{
				if (_detailType != value)
				{
					_detailType = value;
					OnPropertyChanged(DetailTypeProperty);
				}
			}
		}

		/// <summary>
		/// A new line gets an empty collection without a query. Otherwise the links are read by ID
		/// from the unfinished source, which also takes IsReturn, or from the finished source.
		/// </summary>
		protected internal SaleDetailDiscountDetailLinkCollection DiscountDetailLinks
		{
			get
			{
				if (_discountDetailLinks == null)
				{
					if (State == ObjectState.New)
						_discountDetailLinks = new SaleDetailDiscountDetailLinkCollection(this);
					else
						_discountDetailLinks = new SaleDetailDiscountDetailLinkCollection(this,
							IsUnfinished ?
							SaleDetailDiscountDetailLink.GetUnfinishedByUDetailID(ID, IsReturn) :
							SaleDetailDiscountDetailLink.GetBySaleDetailID(ID));
				}
				return _discountDetailLinks;
			}
		}

		/// <summary>
		/// Same lazy pattern as DiscountDetailLinks. HasUnknownDiscounts and the save paths read it
		/// through this getter.
		/// </summary>
		protected SaleDetailDiscountInfoCollection DiscountsInfo
		{
			get
			{
				if (_discountsInfo == null)
				{
					if (State == ObjectState.New)
						_discountsInfo = new SaleDetailDiscountInfoCollection(this);
					else
						_discountsInfo = new SaleDetailDiscountInfoCollection(this,
							IsUnfinished ?
							SaleDetailDiscountInfo.GetUnfinishedByUDetailID(ID, IsReturn) :
							SaleDetailDiscountInfo.GetBySaleDetailID(ID));
				}
				return _discountsInfo;
			}
		}

		/// <summary>
		/// Unlike the other unfinished loaders, the serial-number loader is called with the ID
		/// only, without IsReturn.
		/// </summary>
		protected internal SaleDetailSNInfoCollection SerialNumbers
		{
			get
			{
				if (_serialNumbers == null)
				{
					if (State == ObjectState.New)
						_serialNumbers = new SaleDetailSNInfoCollection(this);
					else
						_serialNumbers = new SaleDetailSNInfoCollection(this,
							IsUnfinished ? SaleDetailSNInfo.GetUnfinishedByUDetailID(ID) : SaleDetailSNInfo.GetBySaleDetailID(ID));
				}
				return _serialNumbers;
			}
		}

		protected internal SaleDetailBatchInfoCollection Batches
		{
			get
			{
				if (_batches == null)
				{
					if (State == ObjectState.New)
						_batches = new SaleDetailBatchInfoCollection(this);
					else
						_batches = new SaleDetailBatchInfoCollection(this,
							IsUnfinished ? SaleDetailBatchInfo.GetUnfinishedByUDetailID(ID, IsReturn) : SaleDetailBatchInfo.GetBySaleDetailID(ID));
				}
				return _batches;
			}
		}

		/// <summary>
		/// For a new line no query runs, so the value GenerateFrom placed in the field is kept. The
		/// flag is set either way, so a null result is not re-queried.
		/// </summary>
		protected SaleDetailPromotionConditionLink PromotionConditionLink
		{
			get
			{
				if (!_isPromotionConditionLinkLoaded)
				{
					if (State != ObjectState.New)
						_promotionConditionLink = IsUnfinished ?
							SaleDetailPromotionConditionLink.GetUnfinishedByUDetailID(ID, IsReturn) : SaleDetailPromotionConditionLink.GetBySaleDetailID(ID);
					_isPromotionConditionLinkLoaded = true;
				}
				return _promotionConditionLink;
			}
		}

		protected SaleDetailPromotionBonusLink PromotionBonusLink
		{
			get
			{
				if (!_isPromotionBonusLinkLoaded)
				{
					if (State != ObjectState.New)
						_promotionBonusLink = IsUnfinished ?
							SaleDetailPromotionBonusLink.GetUnfinishedByUDetailID(ID, IsReturn) : SaleDetailPromotionBonusLink.GetBySaleDetailID(ID);

					_isPromotionBonusLinkLoaded = true;
				}
				return _promotionBonusLink;
			}
		}

		protected SaleDetailPromotionBonusInfo PromotionBonusInfo
		{
			get
			{
				if (!_isPromotionBonusInfoLoaded)
				{
					if (State != ObjectState.New)
						_promotionBonusInfo = IsUnfinished ?
							SaleDetailPromotionBonusInfo.GetUnfinishedByUDetailID(ID, IsReturn) : SaleDetailPromotionBonusInfo.GetBySaleDetailID(ID);
					_isPromotionBonusInfoLoaded = true;
				}
				return _promotionBonusInfo;
			}
		}

		/// <summary>
		/// Always reads the finished comment table. Unfinished lines get their text from _uComment
		/// through GetComment instead.
		/// </summary>
		public SaleDetailComment Comment
		{
			get
			{
				if (!_isCommentLoaded)
				{
					if (State != ObjectState.New)
						_comment = SaleDetailComment.GetBySaleDetailID(ID);
					_isCommentLoaded = true;
				}
				return _comment;
			}
		}

		public decimal BasicRebate
		{
			get { return _basicRebate; }
		}

		/// <summary>
		/// Only read from unfinished rows, where GetUnfinishedByUHeaderID negates it for returns.
		/// It is zero otherwise.
		/// </summary>
		public decimal Rebate
		{
			get { return _rebate; }
		}

		public bool IsUnfinished
		{
			get
			{
				return _isUnfinished;
			}
		}

		internal bool IsReturn
		{
			get
			{
				return _isReturn;
			}
		}

		public bool IsGeneratedFromDiscountProduct
		{
			get
			{
				return DetailType == OperationDetailType.Discount;
			}
		}

		/// <summary>
		/// Returns true when any applied discount is unknown, or when a discount link points to a
		/// detail that no applied discount contains. Example: the discounts hold details {1,2,3}
		/// and the links hold {2,5}. The intersection is {2}, which differs from {2,5} as a set, so
		/// the result is true.
		/// </summary>
		public bool HasUnknownDiscounts
		{
			get
			{
				if (!_isUnconfirmed || DiscountsInfo.IsNullOrEmpty())
					return false;

				IList<int> idsFromInfo = new List<int>();
				foreach (SaleDetailDiscountInfo info in DiscountsInfo)
				{
					// The detail IDs of all applied discounts are pooled without duplicates before
					// being compared with the links.
					var discount = DiscountInfo.GetByID(info.DiscountID, true);
					if (discount.IsUnknown)
						return true;

					idsFromInfo.AddRangeUnique(discount.Details.Select(d => d.ID));
				}

				IList<int> idsFromLinks = DiscountDetailLinks.Select(link => link.DiscountDetailID).ToList();
				var intersection = idsFromInfo.Intersect(idsFromLinks);
				return !idsFromLinks.EqualsSet(intersection);
			}
		}

		/// <summary>
		/// True when the applied promotion is itself unknown, or when the linked condition or bonus
		/// ID can no longer be found in that promotion.
		/// </summary>
		public bool HasUnknownPromotion
		{
			get
			{
				PromotionInfo promotion = GetAppliedPromotion();
				if (promotion == null)
					return false;

				if (promotion.IsUnknown)
					return true;

				if ((PromotionConditionLink != null && promotion.GetConditionInfo(PromotionConditionLink.PromotionConditionID) == null) ||
					(PromotionBonusLink != null && promotion.GetBonusInfo(PromotionBonusLink.PromotionBonusID) == null))
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Builds the display code: "!" marks a condition link, "*" a bonus link, and then the
		/// promotion code follows. A line with both gives "!*" plus the code. With no applied
		/// promotion the result is empty and the prefixes are discarded.
		/// </summary>
		public string Promotion
		{
			get
			{
				PromotionInfo promotion = GetAppliedPromotion();
				string condUnk = PromotionConditionLink != null ? "!" : string.Empty;
				string bonUnk = PromotionBonusLink != null ? "*" : string.Empty;

				if (promotion == null)
					return string.Empty;

				return condUnk + bonUnk + promotion.Code;
			}
		}

		/// <summary>
		/// Both unit properties look the unit up on every call. Nothing is cached.
		/// </summary>
		public MeasureUnitInfo BasicMeasureUnit
		{
			get { return MeasureUnitInfo.GetByID(BasicMeasureUnitID); }
		}

		public MeasureUnitInfo MeasureUnit
		{
			get { return MeasureUnitInfo.GetByID(MeasureUnitID); }
		}

		/// <summary>
		/// Gross value before discounts, rounded to the default currency precision.
		/// Discount-product lines give zero. Example: BasicQuantity 3 and a pre-discount price of
		/// 12.50 give 37.50.
		/// </summary>
		public decimal ValueWithoutDiscount
		{
			get
			{
				if (IsGeneratedFromDiscountProduct)
					return decimal.Zero;

				decimal price = (_priceDiscountInfo != null) ? _priceDiscountInfo.Price : Price;
				return MathHelper.Round(BasicQuantity * price, ApplicationContext.Current.DefaultCurrency.Precision);
			}
		}

		/// <summary>
		/// Continuing the example, with Value 33.75 the discount value is 37.50 - 33.75 = 3.75. For
		/// a discount-product line it is the negated Value.
		/// </summary>
		public decimal DiscountValue
		{
			get
			{
				return MathHelper.Round(ValueWithoutDiscount - Value, ApplicationContext.Current.DefaultCurrency.Precision);
			}
		}

		/// <summary>
		/// Applies Discount as a fraction. Price 20 with Discount 0.25 gives 20 × 0.75 = 15.00.
		/// Discount-product lines and grouped lines (GroupNo above 0) return Price as is.
		/// </summary>
		public decimal DiscountedPrice
		{
			get
			{
				if (IsGeneratedFromDiscountProduct || GroupNo > 0)
					return Price;

				return MathHelper.Round(Price * (decimal.One - Discount), ApplicationContext.Current.DefaultCurrency.Precision);
			}
		}

		public ProductInfo Product
		{
			get { return _productInfo ?? (_productInfo = ProductInfo.GetByID(ProductID, true)); }
		}

		/// <summary>
		/// All three settings and the expression are read on every call. If the product belongs to
		/// the configured expression, the rate is rounded first and then multiplied by
		/// BasicQuantity. Example: a value of 0.5 and an exchange rate of 2 give a rate of 1.00,
		/// and BasicQuantity 4 then gives 4.00. Other products give zero.
		/// </summary>
		public decimal ViceTax
		{
			get
			{
				ExpressionInfo expression =
					ExpressionInfo.GetByID(ApplicationContext.Current.GetSetting<int>("ViceTaxProductExpressionID"), ExpressionType.Products);
				if (expression.ContainsElement(ProductID))
				{
					decimal taxRate = MathHelper.Round(
						ApplicationContext.Current.GetSetting<decimal>("ViceTaxValue") *
						ApplicationContext.Current.GetSetting<decimal>("ViceTaxExchangeRate"), ApplicationContext.Current.DefaultCurrency.Precision);
					return MathHelper.Round(BasicQuantity * taxRate, ApplicationContext.Current.DefaultCurrency.Precision);
				}
				return decimal.Zero;
			}
		}

		/// <summary>
		/// Reading Batches runs the lazy load, so _batches is populated before the join. Names are
		/// joined with ", " in collection order.
		/// </summary>
		public string BatchNames
		{
			get
			{
				if (Batches == null)
					return string.Empty;
				return string.Join(", ", _batches.Select(p => p.Batch));
			}
		}

		/// <summary>
		/// Batches without an expiry date contribute an empty entry, which keeps positions aligned
		/// with BatchNames.
		/// </summary>
		public string BatchExpirationDates
		{
			get
			{
				if (Batches == null)
					return string.Empty;
				return string.Join(", ", _batches.Select(p => p.ExpirationDate.HasValue
						? Utilities.FormatShortDate(p.ExpirationDate.Value, false, false)
						: string.Empty).ToArray());
			}
		}

		/// <summary>
		/// Each quantity is formatted in the line's basic measure unit.
		/// </summary>
		public string BatchQuantities
		{
			get
			{
				if (Batches == null)
					return string.Empty;
				return string.Join(", ", _batches.Select(p => Utilities.FormatQuantityValue(p.Quantity, BasicMeasureUnit, false)));
			}
		}

		/// <summary>
		/// One "batch-date-quantity" entry per batch. A batch with no expiry date yields two
		/// adjacent hyphens.
		/// </summary>
		public string BatchFormatsInfo
		{
			get
			{
				if (Batches == null)
					return string.Empty;
				return string.Join(", ", _batches.Select(p => string.Format("{0}-{1}-{2}",
					p.Batch,
					p.ExpirationDate.HasValue ? Utilities.FormatShortDate(p.ExpirationDate.Value, false, false) : string.Empty,
					Utilities.FormatQuantityValue(p.Quantity, BasicMeasureUnit, false))));
			}
		}

		#endregion

		#region Protected methods

		protected override SaleDetail CreateClone()
		{
			return new SaleDetail(this);
		}

		/// <summary>
		/// Accepting cascades to the four collections. Reading them through the getters loads any
		/// collection not yet in memory for an existing line before its changes are accepted.
		/// </summary>
		protected override void OnAcceptChanges()
		{
			base.OnAcceptChanges();
			DiscountDetailLinks.AcceptChanges();
			DiscountsInfo.AcceptChanges();
			SerialNumbers.AcceptChanges();
			Batches.AcceptChanges();
		}

		protected override void OnRejectChanges()
		{
			base.OnRejectChanges();
			DiscountDetailLinks.RejectChanges();
			DiscountsInfo.RejectChanges();
			SerialNumbers.RejectChanges();
			Batches.RejectChanges();
		}

		/// <summary>
		/// Marks the children as added so they will be inserted along with the line. Children
		/// already marked deleted are left alone. The promotion links and bonus info are read
		/// through their getters and so are loaded first, while the price-discount info and comment
		/// are handled only if already in memory.
		/// </summary>
		protected override void OnSetAdded()
		{
			base.OnSetAdded();
			DiscountDetailLinks.SetAdded();
			DiscountsInfo.SetAdded();
			if (_priceDiscountInfo != null && _priceDiscountInfo.State != ObjectState.Deleted)
				_priceDiscountInfo.SetAdded();

			SaleDetailPromotionConditionLink conditionLink = PromotionConditionLink;
			if (conditionLink != null && conditionLink.State != ObjectState.Deleted)
				conditionLink.SetAdded();

			SaleDetailPromotionBonusLink bonusLink = PromotionBonusLink;
			if (bonusLink != null && bonusLink.State != ObjectState.Deleted)
				bonusLink.SetAdded();

			SaleDetailPromotionBonusInfo bonusInfo = GetPromotionBonusInfo();
			if (bonusInfo != null)
				bonusInfo.SetAdded();

			SerialNumbers.SetAdded();
			Batches.SetAdded();

			if (_comment != null && _comment.State != ObjectState.Deleted)
				_comment.SetAdded();
		}

		#endregion

		/// <summary>
		/// Each Reset method disposes the cached collection and nulls the field, so the next getter
		/// access rebuilds it from the database.
		/// </summary>
		private void ResetDiscountDetailLinks()
		{
			if (_discountDetailLinks != null)
			{
				_discountDetailLinks.Dispose();
				_discountDetailLinks = null;
			}
		}

		private void ResetDiscountsInfo()
		{
			if (_discountsInfo != null)
			{
				_discountsInfo.Dispose();
				_discountsInfo = null;
			}
		}

		private void ResetSerialNumbers()
		{
			if (_serialNumbers != null)
			{
				_serialNumbers.Dispose();
				_serialNumbers = null;
			}
		}

		private void ResetBatches()
		{
			if (_batches != null)
			{
				_batches.Dispose();
				_batches = null;
			}
		}

		/// <summary>
		/// A condition link takes precedence. The bonus link's promotion is used only when there is
		/// no condition link.
		/// </summary>
		private PromotionInfo GetAppliedPromotion()
		{
			if (PromotionConditionLink != null)
				return PromotionInfo.GetByID(PromotionConditionLink.PromotionID, true);
			if (PromotionBonusLink != null)
				return PromotionInfo.GetByID(PromotionBonusLink.PromotionID, true);
			return null;
		}

		public IEnumerable<SaleDetailDiscountInfo> GetDiscountsInfo()
		{
			return DiscountsInfo.AsEnumerable();
		}

		public SaleDetailPromotionBonusInfo GetPromotionBonusInfo()
		{
			return PromotionBonusInfo;
		}

		/// <summary>
		/// Unfinished lines return the text read with the row. Finished lines read the
		/// SaleDetailComment record and return null when it does not exist.
		/// </summary>
		public string GetComment()
		{
			if (_isUnfinished)
			{
				//UDetailComments getted from [_UDetails]
				return _uComment;
			}
			SaleDetailComment comment = Comment;
			return comment != null ? comment.Comment : null;
		}

		public IEnumerable<SaleDetailBatchInfo> GetBatchesInfo()
		{
			return Batches.AsEnumerable();
		}

		public IEnumerable<SaleDetailSNInfo> GetSerialNumbersInfo()
		{
			return SerialNumbers.AsEnumerable();
		}

		/// <summary>
		/// Touches every lazy getter so that all related records are read now. The discards exist
		/// only to trigger the getters.
		/// </summary>
		internal void LoadLazyProperties()
		{
			_ = DiscountDetailLinks;
			_ = DiscountsInfo;
			_ = SerialNumbers;
			_ = Batches;
			_ = PromotionConditionLink;
			_ = PromotionBonusLink;
			_ = PromotionBonusInfo;
			_ = Comment;
		}
		#region IStockItem

		public int IndexNo { get; set; }

		/// <summary>
		/// Stock code sees the basic-unit quantity. Writing through this interface throws a
		/// BugCheckException instead of changing the line.
		/// </summary>
		decimal IStockItem.Quantity
		{
			get { return BasicQuantity; }
			set { throw new BugCheckException("Cannot set BasicQuantity through IStockItem.Quantity"); }
		}

		decimal IStockItem.Damaged
		{
			get { return BasicDamaged; }
			set { throw new BugCheckException("Cannot set BasicDamaged through IStockItem.Damaged"); }
		}

		/// <summary>
		/// Both R values are held only on this object. They are not among the updateable
		/// properties, so they are never saved.
		/// </summary>
		decimal IStockItem.RQuantity { get; set; }

		decimal IStockItem.RDamaged { get; set; }

		IProductBO IStockItem.Product
		{
			get { return Product; }
		}

		IEnumerable<IStockBatchInfo> IStockItem.GetBatches()
		{
			return Batches.Cast<IStockBatchInfo>();
		}

		/// <summary>
		/// Returns the same sequence as the overload without options, and the options are not used.
		/// </summary>
		IEnumerable<IStockBatchInfo> IStockItem.GetBatches(StockUnloadOptions options)
		{
			return Batches.Cast<IStockBatchInfo>();
		}

		/// <summary>
		/// Batch infos of any other type are ignored.
		/// </summary>
		void IStockItem.AddBatch(IStockBatchInfo batchInfo)
		{
			SaleDetailBatchInfo relationInfo = batchInfo as SaleDetailBatchInfo;
			if (relationInfo != null)
				Batches.Add(relationInfo);
		}

		void IStockItem.RemoveBatch(IStockBatchInfo batchInfo)
		{
			SaleDetailBatchInfo relationInfo = batchInfo as SaleDetailBatchInfo;
			if (relationInfo != null)
			{
				// Matches on SaleDetailID and on a batch name compared case-insensitively under
				// the current culture. Only the first match is removed, and a miss does nothing.
				SaleDetailBatchInfo relationInfoToRemove = Batches.FirstOrDefault(
					b => b.SaleDetailID == relationInfo.SaleDetailID && string.Compare(b.Batch, relationInfo.Batch, StringComparison.CurrentCultureIgnoreCase) == 0);
				if (relationInfoToRemove != null)
					Batches.Remove(relationInfoToRemove);
			}
		}

		#endregion

		#region IChildBusinessObject<Sale> Members

		/// <summary>
		/// The lazy unfinished loaders read IsReturn at first access, so a return flag set after a
		/// collection is loaded does not reload it.
		/// </summary>
		public void SetParent(Sale parent)
		{
			SaleID = parent.ID;
			_isReturn = parent.IsReturn;
			_isUnconfirmed = parent.IsUnconfirmed;
		}

		void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
		{
			// A parent that is not a Sale arrives as null, and reading parent.ID then throws
			// NullReferenceException.
			SetParent(parent as Sale);
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Builds a new dirty line from an SDetail. For returns, quantities, damaged amounts, Value
		/// and VATValue are multiplied by -1 while prices, VAT rate and Discount are kept. Example:
		/// quantity 2 and value 50 become -2 and -50.
		/// </summary>
		public static SaleDetail GenerateFrom(SDetail sDetail, bool isReturn)
		{
			SaleDetail instance = new SaleDetail()
			{
				OriginalState = ObjectState.New,
				Dirty = true
			};

			int multiplicationFactor = isReturn ? -1 : 1;

			instance.ProductID = sDetail.ProductID;
			instance.CurrencyPrice = sDetail.CurrencyPrice;
			instance.CurrencyID = sDetail.CurrencyID;
			instance.Price = sDetail.Price;
			instance.VAT = sDetail.VAT;
			instance.CustomListID = sDetail.CustomListID;
			instance.MeasureUnitID = sDetail.MeasureUnitID;
			instance.Quantity = sDetail.Quantity * multiplicationFactor;
			instance.BasicMeasureUnitID = sDetail.BasicMeasureUnitID;
			instance.BasicQuantity = sDetail.BasicQuantity * multiplicationFactor;
			instance.Discount = sDetail.Discount;
			instance.Value = sDetail.Value * multiplicationFactor;
			instance.VATValue = sDetail.VATValue * multiplicationFactor;
			instance.Damaged = sDetail.Damaged * multiplicationFactor;
			instance.BasicDamaged = sDetail.BasicDamaged * multiplicationFactor;

			// Three cases. A plain product line copies every related record. A rebate line copies
			// only the discount and bonus records. A discount-product line copies none. If both
			// flags are set, the rebate branch wins.
			if (!sDetail.IsGeneratedFromRebate && !sDetail.IsGeneratedFromDiscountProduct)
			{
				instance.DetailType = OperationDetailType.Product;
				IEnumerable<SaleDetailDiscountDetailLink> discountDetailLinks = SaleDetailDiscountDetailLink.GenerateFor(sDetail, isReturn);
				if (!discountDetailLinks.IsNullOrEmpty())
				{
					foreach (SaleDetailDiscountDetailLink link in discountDetailLinks)
						instance.DiscountDetailLinks.Add(link);
				}

				IEnumerable<SaleDetailDiscountInfo> discountsInfo = SaleDetailDiscountInfo.GenerateFor(sDetail, isReturn);
				if (!discountsInfo.IsNullOrEmpty())
				{
					foreach (SaleDetailDiscountInfo info in discountsInfo)
						instance.DiscountsInfo.Add(info);
				}

				UDetailPriceDiscount priceDiscountInfo = sDetail.GetPriceDiscountInfo();
				instance._priceDiscountInfo = (priceDiscountInfo != null) ? SaleDetailPriceDiscount.GenerateFrom(priceDiscountInfo) : null;

				UDetailPromotionConditionLink promotionConditionLink = sDetail.GetPromotionConditionLink();
				instance._promotionConditionLink = (promotionConditionLink != null) ? SaleDetailPromotionConditionLink.GenerateFrom(promotionConditionLink, isReturn) : null;

				UDetailPromotionBonusLink promotionBonusLink = sDetail.GetPromotionBonusLink();
				instance._promotionBonusLink = (promotionBonusLink != null) ? SaleDetailPromotionBonusLink.GenerateFrom(promotionBonusLink, isReturn) : null;

				UDetailPromotionBonusInfo promotionBonusInfo = sDetail.GetPromotionBonusInfo();
				instance._promotionBonusInfo = (promotionBonusInfo != null) ? SaleDetailPromotionBonusInfo.GenerateFrom(promotionBonusInfo, isReturn) : null;

				// A product line whose bonus info is marked out as a rebate is stored with the
				// Rebate detail type instead.
				if ((instance._promotionBonusInfo != null) && (instance._promotionBonusInfo.MarkOut == DiscountMarkOutMode.Rebate))
					instance.DetailType = OperationDetailType.Rebate;

				IEnumerable<UDetailSNInfo> serialNumbers = sDetail.GetSerialNumbers();
				if (!serialNumbers.IsNullOrEmpty())
				{
					foreach (UDetailSNInfo info in serialNumbers)
						instance.SerialNumbers.Add(SaleDetailSNInfo.GenerateFrom(info));
				}

				IEnumerable<UDetailBatchInfo> batches = sDetail.GetBatches();
				if (!batches.IsNullOrEmpty())
				{
					foreach (UDetailBatchInfo info in batches)
						instance.Batches.Add(SaleDetailBatchInfo.GenerateFrom(info, isReturn));
				}

				if (!string.IsNullOrEmpty(sDetail.Comment))
					instance._comment = SaleDetailComment.GenerateFrom(sDetail.Comment);
			}
			else if (sDetail.IsGeneratedFromRebate)
			{
				instance.DetailType = OperationDetailType.Rebate;
				IEnumerable<SaleDetailDiscountDetailLink> discountDetailLinks = SaleDetailDiscountDetailLink.GenerateFor(sDetail, isReturn);
				if (!discountDetailLinks.IsNullOrEmpty())
				{
					foreach (SaleDetailDiscountDetailLink link in discountDetailLinks)
						instance.DiscountDetailLinks.Add(link);
				}

				IEnumerable<SaleDetailDiscountInfo> discountsInfo = SaleDetailDiscountInfo.GenerateFor(sDetail, isReturn);
				if (!discountsInfo.IsNullOrEmpty())
				{
					foreach (SaleDetailDiscountInfo info in discountsInfo)
						instance.DiscountsInfo.Add(info);
				}

				UDetailPromotionBonusLink promotionBonusLink = sDetail.GetPromotionBonusLink();
				instance._promotionBonusLink = (promotionBonusLink != null) ? SaleDetailPromotionBonusLink.GenerateFrom(promotionBonusLink, isReturn) : null;

				UDetailPromotionBonusInfo promotionBonusInfo = sDetail.GetPromotionBonusInfo();
				instance._promotionBonusInfo = (promotionBonusInfo != null) ? SaleDetailPromotionBonusInfo.GenerateFrom(promotionBonusInfo, isReturn) : null;
			}
			else if (sDetail.IsGeneratedFromDiscountProduct)
			{
				instance.DetailType = OperationDetailType.Discount;
			}

			return instance;
		}

		public static SaleDetail GetByID(int id)
		{
			return GetByID(id, () => new SaleDetail(), GetSelectQuery);
		}

		public static BindingList<SaleDetail> GetByFilter(IFilterSpecification<SaleDetail> filterSpecification)
		{
			// Results are sorted by LineNo.
			return GetByFilter(filterSpecification, () => new SaleDetail(), GetSelectQuery, new[] { new PropertySortDescriptor(LineNoProperty) });
		}

		public static BindingList<SaleDetail> GetBySaleID(int saleID)
		{
			return GetByFilter(PropertyEquals(SaleIDProperty, saleID));
		}

		/// <summary>
		/// Reads lines of an unfinished document from _UDetails by header ID, passed as a parameter
		/// rather than formatted into the SQL.
		/// </summary>
		public static BindingList<SaleDetail> GetUnfinishedByUHeaderID(int uHeaderID, bool isReturn)
		{
			BindingList<SaleDetail> list = new BindingList<SaleDetail>();

			string query = string.Format("{0} WHERE [UHeaderID] = @ID", GetUnfinishedSelectQuery());
			using (IDataReader reader = DataContext.Database.ExecuteReader(query,
				DataContext.Database.CreateParameter("ID", DbType.Int32, uHeaderID)))
			{
				while (reader.Read())
				{
					// _isUnfinished must be set before Initialize, because Initialize uses it to
					// choose between the rebate/comment columns and the DetailType column.
					SaleDetail item = new SaleDetail() { _isUnfinished = true };
					item.Initialize(reader);
					// For returns, amounts are negated by writing the fields directly, so no
					// property-change notifications are raised. Stored quantity 3 becomes -3.
					if (isReturn)
					{
						item._quantity = item._quantity * -1;
						item._basicQuantity = item._basicQuantity * -1;
						item._damaged = item._damaged * -1;
						item._basicDamaged = item._basicDamaged * -1;
						item._rebate = item._rebate * -1;
						item._basicRebate = item._basicRebate * -1;
						item._value = item._value * -1;
						item._vatValue = item._vatValue * -1;
					}
					list.Add(item);
				}
			}

			return list;
		}

		/// <summary>
		/// An unchanged line is returned as is without touching the database. Otherwise the line is
		/// saved with DbCounter supplying new IDs, and a freshly read copy is returned, so callers
		/// must use the result. Null means no ID came back.
		/// </summary>
		public static SaleDetail Save(SaleDetail instance)
		{
			if (instance.State == ObjectState.Unchanged)
				return instance;

			int? id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);

			if (!id.HasValue)
				return null;

			return GetByID(id.Value);
		}

		public static SaleDetail SaveComplete(SaleDetail instance)
		{
			// The children are captured before saving because Save returns a freshly read object
			// that lacks the in-memory children. Getters used here may load them from the database
			// first.
			SaleDetailDiscountDetailLinkCollection discountDetailLinks = instance.DiscountDetailLinks;
			SaleDetailDiscountInfoCollection discountsInfo = instance.DiscountsInfo;
			SaleDetailPriceDiscount priceDiscountInfo = instance._priceDiscountInfo;
			SaleDetailPromotionConditionLink promotionConditionLink = instance._promotionConditionLink;
			SaleDetailPromotionBonusLink promotionBonusLink = instance._promotionBonusLink;
			SaleDetailPromotionBonusInfo promotionBonusInfo = instance._promotionBonusInfo;
			SaleDetailSNInfoCollection serialNumbers = instance.SerialNumbers;
			SaleDetailBatchInfoCollection batches = instance.Batches;
			SaleDetailComment comment = instance._comment;

			if (instance.State != ObjectState.Deleted)
			{
				//guardar primero el detalle principal
				instance = Save(instance);

				//guardar las colecciones de los detalles de descuentos:

				//guardar la colección de los detalles de descuentos
				if (discountDetailLinks.HasChanges())
				{
					// SetParent stamps the saved line's ID onto the children. For a new line this
					// ID exists only after the Save above.
					discountDetailLinks.SetParent(instance);
					discountDetailLinks.Save();
				}
				instance.ResetDiscountDetailLinks();

				//guardar la colección de la información relacionada con descuentos utilizados
				if (discountsInfo.HasChanges())
				{
					discountsInfo.SetParent(instance);
					discountsInfo.Save();
				}
				instance.ResetDiscountsInfo();

				//guardar la descripción de la información del precio antes de descuentos
				if (priceDiscountInfo != null && priceDiscountInfo.State != ObjectState.Unchanged)
				{
					priceDiscountInfo.SaleDetailID = instance.ID;
					priceDiscountInfo = SaleDetailPriceDiscount.Save(priceDiscountInfo);
					instance._priceDiscountInfo = priceDiscountInfo;
				}

				//guardar la descripción de la información de la promoción aplicada por cantidad/valor
				if (promotionConditionLink != null && promotionConditionLink.State != ObjectState.Unchanged)
				{
					promotionConditionLink.SaleDetailID = instance.ID;
					promotionConditionLink = SaleDetailPromotionConditionLink.Save(promotionConditionLink);
					instance._promotionConditionLink = promotionConditionLink;
				}

				//guardar la descripción de la información de la promoción aplicada por bonificación/regalo
				if (promotionBonusLink != null && promotionBonusLink.State != ObjectState.Unchanged)
				{
					promotionBonusLink.SaleDetailID = instance.ID;
					promotionBonusLink = SaleDetailPromotionBonusLink.Save(promotionBonusLink);
					instance._promotionBonusLink = promotionBonusLink;
				}

				//guardar la descripción de la información de la promoción aplicada
				if (promotionBonusInfo != null && promotionBonusInfo.State != ObjectState.Unchanged)
				{
					promotionBonusInfo.SaleDetailID = instance.ID;
					promotionBonusInfo = SaleDetailPromotionBonusInfo.Save(promotionBonusInfo);
					instance._promotionBonusInfo = promotionBonusInfo;
				}

				//guardar la colección de series asociadas al detalle
				if (serialNumbers.HasChanges())
				{
					serialNumbers.SetParent(instance);
					serialNumbers.Save();
				}
				instance.ResetSerialNumbers();

				//guardar la colección de información de lotes asociadas al detalle
				if (batches.HasChanges())
				{
					batches.SetParent(instance);
					batches.Save();
				}
				instance.ResetBatches();

				//guardar la nota de detalle
				if (comment != null && comment.State != ObjectState.Unchanged)
				{
					comment.SaleDetailID = instance.ID;
					comment = SaleDetailComment.Save(comment);
					instance._comment = comment;
				}
			}
			else
			{
				//Eliminar los detalles de descuentos
				instance.DiscountDetailLinks.Clear();
				instance.DiscountDetailLinks.Save();

				instance.DiscountsInfo.Clear();
				instance.DiscountsInfo.Save();

				priceDiscountInfo = priceDiscountInfo ?? SaleDetailPriceDiscount.GetBySaleDetailID(instance.ID);
				if (priceDiscountInfo != null)
				{
					priceDiscountInfo.SetDeleted();
					SaleDetailPriceDiscount.Save(priceDiscountInfo);
				}

				promotionConditionLink = promotionConditionLink ?? SaleDetailPromotionConditionLink.GetBySaleDetailID(instance.ID);
				if (promotionConditionLink != null)
				{
					promotionConditionLink.SetDeleted();
					SaleDetailPromotionConditionLink.Save(promotionConditionLink);
				}

				promotionBonusLink = promotionBonusLink ?? SaleDetailPromotionBonusLink.GetBySaleDetailID(instance.ID);
				if (promotionBonusLink != null)
				{
					promotionBonusLink.SetDeleted();
					SaleDetailPromotionBonusLink.Save(promotionBonusLink);
				}

				promotionBonusInfo = promotionBonusInfo ?? SaleDetailPromotionBonusInfo.GetBySaleDetailID(instance.ID);
				if (promotionBonusInfo != null)
				{
					promotionBonusInfo.SetDeleted();
					SaleDetailPromotionBonusInfo.Save(promotionBonusInfo);
				}

				//Eliminar colección de series
				instance.SerialNumbers.Clear();
				instance.SerialNumbers.Save();

				//Eliminar colección de información de lotes
				instance.Batches.Clear();
				instance.Batches.Save();

				//Eliminar la nota de detalle
				comment = comment ?? SaleDetailComment.GetBySaleDetailID(instance.ID);
				if (comment != null)
				{
					comment.SetDeleted();
					SaleDetailComment.Save(comment);
				}

				//Eliminar el detalle de la venta
				instance = Save(instance);
			}

			return instance;
		}

		protected override void Initialize(IDataRecord record)
		{
			// Ordinals follow GetSelectQuery and GetUnfinishedSelectQuery, which agree on columns
			// 0 to 19. From column 20 on, the two layouts differ.
			_dirty = (record.GetBoolean(0));
			_id = (record.GetInt32(1));
			_saleID = (record.GetInt32(2));
			// A NULL GroupNo, which is always the case for unfinished rows, becomes 0.
			_groupNo = (record.IsDBNull(3) ? (byte)0 : record.GetByte(3));
			_customListID = (record.IsDBNull(4) ? new Nullable<int>() : record.GetInt32(4));
			_lineNo = (record.GetByte(5));
			_productID = (record.GetInt32(6));
			_currencyPrice = (record.GetDecimal(7));
			_currencyID = (record.GetInt32(8));
			_price = (record.GetDecimal(9));
			_vat = (record.GetDecimal(10));
			_measureUnitID = (record.GetInt32(11));
			_quantity = (record.GetDecimal(12));
			_basicMeasureUnitID = (record.GetInt32(13));
			_basicQuantity = (record.GetDecimal(14));
			_discount = (record.GetDecimal(15));
			_value = (record.GetDecimal(16));
			_vatValue = (record.GetDecimal(17));
			_damaged = (record.GetDecimal(18));
			_basicDamaged = (record.GetDecimal(19));
			if (_isUnfinished)
			{
				_rebate = (record.GetDecimal(20));
				_basicRebate = (record.GetDecimal(21));
				_uComment = (record.IsDBNull(22) ? null : record.GetString(22));
			}
			else
			{
				_detailType = (OperationDetailType)record.GetByte(20);
			}
		}

		private static string GetSelectQuery()
		{
			// Column order must match the ordinals in Initialize, and the last column must be
			// DetailType for finished rows.
			return "SELECT [_Dirty], [ID], [SaleID], [GroupNo], [CustomListID], [LineNo], [ProductID], [CurrencyPrice], [CurrencyID], [Price], [VAT], [MeasureUnitID], [Quantity], [BasicMeasureUnitID], [BasicQuantity], [Discount], [Value], [VATValue], [Damaged], [BasicDamaged], [DetailType] FROM [_SaleDetails]";
		}

		private static string GetInsertQuery()
		{
			// Parameters are bound by name, so the column order here can differ from the select
			// order. Every parameter name matches an entry in GetUpdateableProperties.
			return "INSERT INTO [_SaleDetails]([_Dirty], [ID], [SaleID], [GroupNo], [LineNo], [ProductID], [CurrencyPrice], [CurrencyID], [Price], [VAT], [CustomListID], [MeasureUnitID], [Quantity], [BasicMeasureUnitID], [BasicQuantity], [Discount], [Value], [VATValue], [Damaged], [BasicDamaged], [DetailType]) VALUES (@Dirty, @ID, @SaleID, @GroupNo, @LineNo, @ProductID, @CurrencyPrice, @CurrencyID, @Price, @VAT, @CustomListID, @MeasureUnitID, @Quantity, @BasicMeasureUnitID, @BasicQuantity, @Discount, @Value, @VATValue, @Damaged, @BasicDamaged, @DetailType)";
		}

		private static string GetUpdateQuery()
		{
			return "UPDATE [_SaleDetails] SET [_Dirty] = @Dirty, [SaleID] = @SaleID, [GroupNo] = @GroupNo, [LineNo] = @LineNo, [ProductID] = @ProductID, [CurrencyPrice] = @CurrencyPrice, [CurrencyID] = @CurrencyID, [Price] = @Price, [VAT] = @VAT, [CustomListID] = @CustomListID, [MeasureUnitID] = @MeasureUnitID, [Quantity] = @Quantity, [BasicMeasureUnitID] = @BasicMeasureUnitID, [BasicQuantity] = @BasicQuantity, [Discount] = @Discount, [Value] = @Value, [VATValue] = @VATValue, [Damaged] = @Damaged, [BasicDamaged] = @BasicDamaged, [DetailType] = @DetailType WHERE [ID] = @ID";
		}

		private static string GetDeleteQuery()
		{
			return "DELETE FROM [_SaleDetails] WHERE [ID] = @ID";
		}

		private static string GetUnfinishedSelectQuery()
		{
			// Aliases UHeaderID as SaleID and selects NULL as GroupNo, so the first 20 columns
			// line up with the finished query. Rebate, BasicRebate and Comment follow.
			return "SELECT [_Dirty], [ID], [UHeaderID] AS [SaleID], NULL AS [GroupNo], [CustomListID], [LineNo], [ProductID], [CurrencyPrice], [CurrencyID], [Price], [VAT], [MeasureUnitID], [Quantity], [BasicMeasureUnitID], [BasicQuantity], [Discount], [Value], [VATValue], [Damaged], [BasicDamaged], [Rebate], [BasicRebate], [Comment] FROM [_UDetails]";
		}

		#endregion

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
			// Names the values bound as parameters in the insert and update queries. Rebates,
			// comments and the stock-only fields are not persisted through this list.
			return new string[] {
				DirtyProperty,
				"ID",
				"SaleID",
				"GroupNo",
				"LineNo",
				"ProductID",
				"CurrencyPrice",
				"CurrencyID",
				"Price",
				"VAT",
				"CustomListID",
				"MeasureUnitID",
				"Quantity",
				"BasicMeasureUnitID",
				"BasicQuantity",
				"Discount",
				"Value",
				"VATValue",
				"Damaged",
				"BasicDamaged",
				"DetailType"
			};
		}

		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				// Known names return the current property values. Any other name falls back to
				// GetPropertyValue.
				case DirtyProperty: return Dirty;
				case "ID": return ID;
				case "SaleID": return SaleID;
				case "GroupNo": return GroupNo;
				case "LineNo": return LineNo;
				case "ProductID": return ProductID;
				case "CurrencyPrice": return CurrencyPrice;
				case "CurrencyID": return CurrencyID;
				case "Price": return Price;
				case "VAT": return VAT;
				case "CustomListID": return CustomListID;
				case "MeasureUnitID": return MeasureUnitID;
				case "Quantity": return Quantity;
				case "BasicMeasureUnitID": return BasicMeasureUnitID;
				case "BasicQuantity": return BasicQuantity;
				case "Discount": return Discount;
				case "Value": return Value;
				case "VATValue": return VATValue;
				case "Damaged": return Damaged;
				case "BasicDamaged": return BasicDamaged;
				case "DetailType": return DetailType;
				default: return GetPropertyValue(propertyName);
			}
		}

		#endregion
	}
}
#pragma warning restore 1591
