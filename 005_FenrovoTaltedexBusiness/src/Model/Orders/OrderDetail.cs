/*
 * Holds one order line that can be read from the finished order-details table or, when flagged
 * unfinished, from the unfinished-details table, and that is written back only to the finished
 * table. Related discount, promotion, measure-unit and comment records load lazily on first
 * access. New objects skip those loads, and the unfinished flag picks which lookup runs.
 * GenerateFrom turns an SDetail into a new line with in-memory child records. SaveComplete then
 * either persists the line and those children, or deletes the children first when the line is
 * marked for deletion. Initialize, the SQL texts and the IDatabaseObject members must stay aligned
 * on column order and property names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

using Newtonsoft.Json;

using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Orders {

	#region OrderDetail

	/// <summary>
	/// Opt-in serialization means only members marked JsonProperty reach JSON, so DeliveredValue,
	/// the computed totals and every lazily loaded child are left out.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class OrderDetail :TaltedexBusinessObject<OrderDetail> ,IDatabaseObject ,IChildBusinessObject<Order> {

		#region Protected Constructors

		/// <summary>
		/// Instances come only from the static loaders and GenerateFrom, which set the state and
		/// fields.
		/// </summary>
		protected OrderDetail() { }

		#endregion


		#region Property - ID

		/// <summary>
		/// Overrides the inherited ID without changing its behavior, which lets it carry
		/// JsonProperty under opt-in serialization.
		/// </summary>
		[JsonProperty]
		public override int ID {
			get { return base.ID; }
			set { base.ID = value; }
		}

		#endregion

		#region Property - OrderID

		private int _orderID;

		public const string OrderIDProperty = "OrderID";

		[JsonProperty]
		public int OrderID {
			get { return _orderID; }
			// Set through SetParent from the parent order's ID, or from column 2 in Initialize;
			// for unfinished rows that column is the aliased UHeaderID.
			protected set {
				// Every setter in this class follows this pattern: PropertyChanged is raised only
				// when the value really changes, so assigning the same value is silent.
				if (_orderID != value) {
					_orderID = value;
					OnPropertyChanged(OrderIDProperty);
				}
			}
		}

		#endregion

		#region Property - GroupNo

		/// <summary>
		/// Unfinished loads always give 0 here, because their query selects NULL for this column.
		/// </summary>
		private byte _groupNo;

		public const string GroupNoProperty = "GroupNo";

		[JsonProperty]
		public byte GroupNo {
			get { return _groupNo; }
			set {
				if (_groupNo != value) {
					_groupNo = value;
					OnPropertyChanged(GroupNoProperty);
				}
			}
		}

		#endregion

		#region Property - LineNo

		private int _lineNo;

		public const string LineNoProperty = "LineNo";

		[JsonProperty]
		public int LineNo {
			get { return _lineNo; }
			set {
				if (_lineNo != value) {
					_lineNo = value;
					OnPropertyChanged(LineNoProperty);
				}
			}
		}

		#endregion

		#region Property - CustomListID

		/// <summary>
		/// Null when the column is DB NULL; it is passed back as null through GetParameterValue.
		/// </summary>
		private int? _customListID;

		public const string CustomListIDProperty = "CustomListID";

		[JsonProperty]
		public int? CustomListID {
			get { return _customListID; }
			set {
				if (_customListID != value) {
					_customListID = value;
					OnPropertyChanged(CustomListIDProperty);
				}
			}
		}

		#endregion

		#region Property - ProductID

		private int _productID;

		public const string ProductIDProperty = "ProductID";

		[JsonProperty]
		public int ProductID {
			get { return _productID; }
			set {
				if (_productID != value) {
					_productID = value;
					OnPropertyChanged(ProductIDProperty);
				}
			}
		}

		#endregion

		#region Property - CurrencyPrice

		private decimal _currencyPrice;

		public const string CurrencyPriceProperty = "CurrencyPrice";

		[JsonProperty]
		public decimal CurrencyPrice {
			get { return _currencyPrice; }
			set {
				if (_currencyPrice != value) {
					_currencyPrice = value;
					OnPropertyChanged(CurrencyPriceProperty);
				}
			}
		}

		#endregion

		#region Property - CurrencyID

		private int _currencyID;

		public const string CurrencyIDProperty = "CurrencyID";

		[JsonProperty]
		public int CurrencyID {
			get { return _currencyID; }
			set {
				if (_currencyID != value) {
					_currencyID = value;
					OnPropertyChanged(CurrencyIDProperty);
				}
			}
		}

		#endregion

		#region Property - Price

		private decimal _price;

		public const string PriceProperty = "Price";

		[JsonProperty]
		public decimal Price {
			get { return _price; }
			set {
				if (_price != value) {
					_price = value;
					OnPropertyChanged(PriceProperty);
				}
			}
		}

		#endregion

		#region Property - MeasureUnitID

		private int _measureUnitID;

		public const string MeasureUnitIDProperty = "MeasureUnitID";

		[JsonProperty]
		public int MeasureUnitID {
			get { return _measureUnitID; }
			set {
				if (_measureUnitID != value) {
					_measureUnitID = value;
					OnPropertyChanged(MeasureUnitIDProperty);
				}
			}
		}

		#endregion

		#region Property - Quantity

		private decimal _quantity;

		public const string QuantityProperty = "Quantity";

		[JsonProperty]
		public decimal Quantity {
			get { return _quantity; }
			set {
				if (_quantity != value) {
					_quantity = value;
					OnPropertyChanged(QuantityProperty);
				}
			}
		}

		#endregion

		#region Property - BasicMeasureUnit

		private int _basicMeasureUnitID;

		public const string BasicMeasureUnitIDProperty = "BasicMeasureUnitID";

		[JsonProperty]
		public int BasicMeasureUnitID {
			get { return _basicMeasureUnitID; }
			set {
				if (_basicMeasureUnitID != value) {
					_basicMeasureUnitID = value;
					OnPropertyChanged(BasicMeasureUnitIDProperty);
				}
			}
		}

		#endregion

		#region Property - BasicQuantity

		private decimal _basicQuantity;

		public const string BasicQuantityProperty = "BasicQuantity";

		[JsonProperty]
		public decimal BasicQuantity {
			get { return _basicQuantity; }
			set {
				if (_basicQuantity != value) {
					_basicQuantity = value;
					OnPropertyChanged(BasicQuantityProperty);
				}
			}
		}

		#endregion

		#region Property - Discount

		private decimal _discount;

		public const string DiscountProperty = "Discount";

		[JsonProperty]
		public decimal Discount {
			get { return _discount; }
			set {
				if (_discount != value) {
					_discount = value;
					OnPropertyChanged(DiscountProperty);
				}
			}
		}

		#endregion

		#region Property - Value

		private decimal _value;

		public const string ValueProperty = "Value";

		[JsonProperty]
		public decimal Value {
			get { return _value; }
			set {
				if (_value != value) {
					_value = value;
					OnPropertyChanged(ValueProperty);
				}
			}
		}

		#endregion

		#region Property - VAT

		/// <summary>
		/// Treated as a rate by DeliveredTotalValue, which multiplies by one plus this value.
		/// </summary>
		private decimal _vat;

		public const string VATProperty = "VAT";

		[JsonProperty]
		public decimal VAT {
			get { return _vat; }
			set {
				if (_vat != value) {
					_vat = value;
					OnPropertyChanged(VATProperty);
				}
			}
		}

		#endregion

		#region Property - VATValue

		private decimal _vatValue;

		public const string VATValueProperty = "VATValue";

		[JsonProperty]
		public decimal VATValue {
			get { return _vatValue; }
			set {
				if (_vatValue != value) {
					_vatValue = value;
					OnPropertyChanged(VATValueProperty);
				}
			}
		}

		#endregion

		#region Property - Delivered

		private decimal _delivered;

		public const string DeliveredProperty = "Delivered";

		[JsonProperty]
		public decimal Delivered {
			get { return _delivered; }
			set {
				if (_delivered != value) {
					_delivered = value;
					OnPropertyChanged(DeliveredProperty);
				}
			}
		}

		#endregion

		#region Property - DeliveredValue

		private decimal _deliveredValue;

		public const string DeliveredValueProperty = "DeliveredValue";

		/// <summary>
		/// Persisted through the update list but not marked JsonProperty, so it is not serialized.
		/// </summary>
		public decimal DeliveredValue {
			get { return _deliveredValue; }
			set {
				if (_deliveredValue != value) {
					_deliveredValue = value;
					OnPropertyChanged(DeliveredValueProperty);
				}
			}
		}

		#endregion

		#region Property - DeliveredTotalValue

		/// <summary>
		/// Recomputed from the VAT rate rather than a stored VAT amount; for example,
		/// DeliveredValue 50 with VAT 0.2 gives 50 * 1.2 = 60.
		/// </summary>
		public decimal DeliveredTotalValue => DeliveredValue * (1 + VAT);

		#endregion

		#region Property - TotalValue

		/// <summary>
		/// Sums the stored amounts with no rate applied; for example, Value 100 and VATValue 20
		/// give 120.
		/// </summary>
		public decimal TotalValue => Value + VATValue;

		#endregion

		#region Property - DetailType

		private OperationDetailType _detailType;

		public const string DetailTypeProperty = "DetailType";

		[JsonProperty]
		public OperationDetailType DetailType {
			get { return _detailType; }
			// Assigned only by GenerateFrom or read from column 20 as a byte; unfinished rows keep
			// the enum default.
			protected set {
				if (_detailType != value) {
					_detailType = value;
					OnPropertyChanged(DetailTypeProperty);
				}
			}
		}

		#endregion

		#region Property - DiscountDetailLinks

		/// <summary>
		/// Null means the collection has not been built yet; ResetDiscountDetailLinks returns it to
		/// that state.
		/// </summary>
		private OrderDetailDiscountDetailLinkCollection _discountDetailLinks;

		protected internal OrderDetailDiscountDetailLinkCollection DiscountDetailLinks {
			get {
				if (_discountDetailLinks == null) {
					// New objects have no stored rows, so they get an empty collection and no
					// query runs with an unassigned ID.
					if (State != ObjectState.New) {
						// The same ID is looked up in the unfinished or the finished link data,
						// depending on which table the line came from.
						IEnumerable<OrderDetailDiscountDetailLink> links = IsUnfinished
							? OrderDetailDiscountDetailLink.GetUnfinishedByUDetailID(ID)
							: OrderDetailDiscountDetailLink.GetByOrderDetailID(ID);

						// ToList runs the query once here, and the BindingList wraps that
						// materialized list.
						_discountDetailLinks =	new OrderDetailDiscountDetailLinkCollection(this, new BindingList<OrderDetailDiscountDetailLink>(links.ToList()));
					}
					else {
						_discountDetailLinks = new OrderDetailDiscountDetailLinkCollection(this);
					}
				}

				return _discountDetailLinks;
			}
		}

		/// <summary>
		/// Disposes and clears the cache so the next access rebuilds from the database;
		/// SaveComplete calls this after saving the collection.
		/// </summary>
		private void ResetDiscountDetailLinks() {
			if (_discountDetailLinks != null) {
				_discountDetailLinks.Dispose();
				_discountDetailLinks = null;
			}
		}

		#endregion

		#region Property - DiscountsInfo

		private OrderDetailDiscountInfoCollection _discountsInfo;

		/// <summary>
		/// Follows the same lazy pattern as DiscountDetailLinks; HasUnknownDiscounts and
		/// GetDiscountsInfo read it.
		/// </summary>
		protected OrderDetailDiscountInfoCollection DiscountsInfo {
			get {
				if (_discountsInfo == null) {
					if (State != ObjectState.New) {
						IEnumerable<OrderDetailDiscountInfo> links = IsUnfinished
							? OrderDetailDiscountInfo.GetUnfinishedByUDetailID(ID)
							: OrderDetailDiscountInfo.GetByOrderDetailID(ID);

						_discountsInfo = new OrderDetailDiscountInfoCollection(this, new BindingList<OrderDetailDiscountInfo>(links.ToList()));
					}
					else {
						_discountsInfo = new OrderDetailDiscountInfoCollection(this);
					}
				}

				return _discountsInfo;
			}
		}

		private void ResetDiscountsInfo() {
			if (_discountsInfo != null) {
				_discountsInfo.Dispose();
				_discountsInfo = null;
			}
		}

		#endregion

		#region Property - PriceDiscountInfo

		private OrderDetailPriceDiscount _priceDiscountInfo;
		/// <summary>
		/// A separate flag is needed because null is a valid result (no row exists), and a null
		/// check alone would query again on every access.
		/// </summary>
		private bool _isPriceDiscountLoaded;

		protected internal OrderDetailPriceDiscount PriceDiscountInfo {
			get {
				if (!_isPriceDiscountLoaded) {
					if (State != ObjectState.New) {
						// Unlike the other single-object loaders, this one does not branch on
						// IsUnfinished.
						_priceDiscountInfo = OrderDetailPriceDiscount.GetByOrderDetailID(ID);
					}

					_isPriceDiscountLoaded = true;
				}

				return _priceDiscountInfo;
			}
		}

		#endregion

		#region Property - PromotionConditionLink

		private OrderDetailPromotionConditionLink _promotionConditionLink;
		private bool _isPromotionConditionLinkLoaded;

		/// <summary>
		/// Loaded at most once per instance; null after loading means the line has no condition
		/// link, and GetAppliedPromotion then falls back to the bonus link.
		/// </summary>
		protected OrderDetailPromotionConditionLink PromotionConditionLink {
			get {
				if (!_isPromotionConditionLinkLoaded) {
					if (State != ObjectState.New) {
						_promotionConditionLink = IsUnfinished
							? OrderDetailPromotionConditionLink.GetUnfinishedByUDetailID(ID)
							: OrderDetailPromotionConditionLink.GetByOrderDetailID(ID);
					}

					_isPromotionConditionLinkLoaded = true;
				}

				return _promotionConditionLink;
			}
		}

		#endregion

		#region Property - PromotionBonusLink

		private OrderDetailPromotionBonusLink _promotionBonusLink;
		private bool _isPromotionBonusLinkLoaded;

		protected OrderDetailPromotionBonusLink PromotionBonusLink {
			get {
				if (!_isPromotionBonusLinkLoaded) {
					if (State != ObjectState.New) {
						_promotionBonusLink = IsUnfinished
							? OrderDetailPromotionBonusLink.GetUnfinishedByUDetailID(ID)
							: OrderDetailPromotionBonusLink.GetByOrderDetailID(ID);
					}

					_isPromotionBonusLinkLoaded = true;
				}

				return _promotionBonusLink;
			}
		}

		#endregion

		#region Property - PromotionBonusInfo

		private OrderDetailPromotionBonusInfo _promotionBonusInfo;
		private bool _isPromotionBonusInfoLoaded;

		/// <summary>
		/// Same once-only loading as the links above; exposed publicly through
		/// GetPromotionBonusInfo.
		/// </summary>
		protected OrderDetailPromotionBonusInfo PromotionBonusInfo {
			get {
				if (!_isPromotionBonusInfoLoaded) {
					if (State != ObjectState.New) {
						_promotionBonusInfo = IsUnfinished
							? OrderDetailPromotionBonusInfo.GetUnfinishedByUDetailID(ID)
							: OrderDetailPromotionBonusInfo.GetByOrderDetailID(ID);
					}

					_isPromotionBonusInfoLoaded = true;
				}

				return _promotionBonusInfo;
			}
		}

		#endregion

		#region Property - MeasureUnitLinks

		private OrderDetailMeasureUnitLinkCollection _measureUnitLinks;

		/// <summary>
		/// Same lazy pattern as DiscountDetailLinks, with ResetMeasureUnitLinks clearing the cache
		/// after SaveComplete.
		/// </summary>
		protected OrderDetailMeasureUnitLinkCollection MeasureUnitLinks {
			get {
				if (_measureUnitLinks == null) {
					if (State != ObjectState.New) {
						IEnumerable<OrderDetailMeasureUnitLink> links = IsUnfinished
							? OrderDetailMeasureUnitLink.GetUnfinishedByUDetailID(ID)
							: OrderDetailMeasureUnitLink.GetByOrderDetailID(ID);

						_measureUnitLinks = new OrderDetailMeasureUnitLinkCollection(this, new BindingList<OrderDetailMeasureUnitLink>(links.ToList()));
					}
					else {
						_measureUnitLinks = new OrderDetailMeasureUnitLinkCollection(this);
					}
				}

				return _measureUnitLinks;
			}
		}

		private void ResetMeasureUnitLinks() {
			if (_measureUnitLinks != null) {
				_measureUnitLinks.Dispose();
				_measureUnitLinks = null;
			}
		}

		#endregion

		#region Property - Comment

		private OrderDetailComment _comment;
		private bool _isCommentLoaded;
		/// <summary>
		/// Holds the Comment column read for unfinished lines; finished lines use the separate
		/// comment object instead.
		/// </summary>
		private string _uComment;

		protected internal OrderDetailComment Comment {
			get {
				if (!_isCommentLoaded) {
					if (State != ObjectState.New) {
						// This loader has no unfinished branch; GetComment bypasses it for
						// unfinished lines by returning the stored text.
						_comment = OrderDetailComment.GetByOrderDetailID(ID);
					}

					_isCommentLoaded = true;
				}

				return _comment;
			}
		}

		#endregion

		#region Property - BasicRebate

		/// <summary>
		/// Filled only from column 19 of unfinished rows, so it is zero for finished lines; it is
		/// not in the update list, so it is never written.
		/// </summary>
		private decimal _basicRebate;

		public decimal BasicRebate => _basicRebate;

		#endregion

		#region Property - Rebate

		/// <summary>
		/// Filled only from column 18 of unfinished rows and zero otherwise; it is read-only and
		/// never persisted.
		/// </summary>
		private decimal _rebate;

		public decimal Rebate => _rebate;

		#endregion

		#region Property - IsUnfinished

		/// <summary>
		/// Set only by GetUnfinishedByUHeaderID, before Initialize runs, because it decides what
		/// columns 18 to 20 mean and which lookups the lazy properties use.
		/// </summary>
		private bool _isUnfinished;

		public bool IsUnfinished => _isUnfinished;

		#endregion

		#region Property - HasUnknownDiscounts

		public bool HasUnknownDiscounts {
			get {
				// Finished lines, and unfinished lines with no discount info, answer false without
				// loading links or discounts.
				if (!IsUnfinished || DiscountsInfo.IsNullOrEmpty()) {
					return false;
				}

				IList<int> detailIdList = new List<int>();

				foreach (OrderDetailDiscountInfo di in DiscountsInfo) {
					// Any referenced discount flagged unknown ends the check at once with true.
					DiscountInfo discount = DiscountInfo.GetByID(di.DiscountID, true);

					if (discount.IsUnknown) {
						return true;
					}

					// Builds the union of detail IDs across all referenced discounts, adding each
					// ID only once.
					detailIdList.AddRangeUnique(discount.Details.Select(d => d.ID));
				}

				// Example: discounts cover details {10, 11} and the links point to {10, 12}. The
				// intersection is {10}, which differs from {10, 12}, so the result is true because
				// detail 12 belongs to no referenced discount.
				IList<int> linkedDetailIdList =
					DiscountDetailLinks.Select(link => link.DiscountDetailID).ToList();

				IEnumerable<int> commonDetailIdSet = detailIdList.Intersect(linkedDetailIdList);

				return !linkedDetailIdList.EqualsSet(commonDetailIdSet);
			}
		}

		#endregion

		#region Property - IsGeneratedFromDiscountProduct

		/// <summary>
		/// True only for lines typed Discount, which GenerateFrom's last branch assigns or the
		/// stored DetailType column supplies.
		/// </summary>
		public bool IsGeneratedFromDiscountProduct => DetailType == OperationDetailType.Discount;

		#endregion

		#region Property - HasUnknownPromotion

		public bool HasUnknownPromotion {
			get {
				// The condition link takes precedence over the bonus link when choosing the
				// promotion; see GetAppliedPromotion.
				PromotionInfo promotion = GetAppliedPromotion();

				if (promotion == null) {
					return false;
				}

				if (promotion.IsUnknown) {
					return true;
				}

				// Also reports unknown when a link points to a condition or bonus ID that the
				// promotion no longer returns.
				if ((PromotionConditionLink != null
					&& promotion.GetConditionInfo(PromotionConditionLink.PromotionConditionID) == null)
					|| (PromotionBonusLink != null
						&& promotion.GetBonusInfo(PromotionBonusLink.PromotionBonusID) == null)) {
					return true;
				}

				return false;
			}
		}

		#endregion

		#region Property - Promotion

		public string Promotion {
			get {
				PromotionInfo appliedPromotion = GetAppliedPromotion();
				// Markers come from the links themselves. A line with both links on promotion code
				// P shows "!*P", a bonus-only line shows "*P", and a line with no promotion shows
				// an empty string.
				string conditionQuality = PromotionConditionLink != null ? "!" : String.Empty;
				string bonusQuality = PromotionBonusLink != null ? "*" : String.Empty;

				if (appliedPromotion == null) {
					return String.Empty;
				}

				return conditionQuality + bonusQuality + appliedPromotion.Code;
			}
		}

		#endregion

		#region Property - Product

		private ProductInfo _productInfo;

		/// <summary>
		/// Fetched on first read and cached in _productInfo for later reads.
		/// </summary>
		public ProductInfo Product => _productInfo ?? (_productInfo = ProductInfo.GetByID(ProductID, true));

		#endregion


		#region Public Methods

		/// <summary>
		/// Public entry points to the protected lazy properties; calling them triggers the first
		/// load.
		/// </summary>
		public IEnumerable<OrderDetailDiscountInfo> GetDiscountsInfo() {
			return DiscountsInfo.AsEnumerable();
		}

		public OrderDetailPromotionBonusInfo GetPromotionBonusInfo() {
			return PromotionBonusInfo;
		}

		public IEnumerable<OrderDetailMeasureUnitLink> GetMeasureUnitLinks() {
			return MeasureUnitLinks.AsEnumerable();
		}

		/// <summary>
		/// Unfinished lines return the text read with the row; finished lines return the loaded
		/// comment object's text, or null when none exists.
		/// </summary>
		public string GetComment() {
			if (_isUnfinished) {
				return _uComment;
			}

			return Comment?.Comment;
		}

		/// <summary>
		/// When both links exist, the condition link's promotion wins.
		/// </summary>
		private PromotionInfo GetAppliedPromotion() {
			if (PromotionConditionLink != null) {
				return PromotionInfo.GetByID(PromotionConditionLink.PromotionID, true);
			}

			if (PromotionBonusLink != null) {
				return PromotionInfo.GetByID(PromotionBonusLink.PromotionID, true);
			}

			return null;
		}


		/// <summary>
		/// Copies whatever ID the parent holds at call time; SaveComplete's children are re-pointed
		/// the same way after the parent is saved.
		/// </summary>
		public void SetParent(Order parent) {
			OrderID = parent.ID;
		}

		void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent) {
			// The as cast turns a parent that is not an Order into null, and reading its ID then
			// throws.
			SetParent(parent as Order);
		}

		#endregion


		#region Public Static Methods

		/// <summary>
		/// Builds an unsaved line from an SDetail. The rebate flag is checked before the
		/// discount-product flag, so a source with both flags takes the rebate branch. GroupNo,
		/// LineNo and OrderID are left for the caller to set.
		/// </summary>
		public static OrderDetail GenerateFrom(SDetail sDetail) {
			// Marked new and dirty, so the lazy getters below start with empty collections and
			// Save does not take its Clean shortcut.
			OrderDetail orderDetail = new OrderDetail { OriginalState = ObjectState.New, Dirty = true };

			orderDetail.ProductID = sDetail.ProductID;
			orderDetail.CurrencyPrice = sDetail.CurrencyPrice;
			orderDetail.CurrencyID = sDetail.CurrencyID;
			orderDetail.Price = sDetail.Price;
			orderDetail.VAT = sDetail.VAT;
			orderDetail.CustomListID = sDetail.CustomListID;
			orderDetail.MeasureUnitID = sDetail.MeasureUnitID;
			orderDetail.Quantity = sDetail.Quantity;
			orderDetail.BasicMeasureUnitID = sDetail.BasicMeasureUnitID;
			orderDetail.BasicQuantity = sDetail.BasicQuantity;
			orderDetail.Discount = sDetail.Discount;
			orderDetail.Value = sDetail.Value;
			orderDetail.VATValue = sDetail.VATValue;
			// Delivered amounts always start at zero, whatever the source holds.
			orderDetail.Delivered = 0;
			orderDetail.DeliveredValue = 0;

			if (!sDetail.IsGeneratedFromRebate && !sDetail.IsGeneratedFromDiscountProduct) {
				orderDetail.DetailType = OperationDetailType.Product;

				IEnumerable<OrderDetailDiscountDetailLink> ddLinks =
					OrderDetailDiscountDetailLink.GenerateFor(sDetail);

				if (!ddLinks.IsNullOrEmpty()) {
					foreach (OrderDetailDiscountDetailLink link in ddLinks) {
						// Adding through the property creates the lazy collection first, which is
						// empty for a new object.
						orderDetail.DiscountDetailLinks.Add(link);
					}
				}

				IEnumerable<OrderDetailDiscountInfo> discountsInfo = OrderDetailDiscountInfo.GenerateFor(sDetail);

				if (!discountsInfo.IsNullOrEmpty()) {
					foreach (OrderDetailDiscountInfo info in discountsInfo) {
						orderDetail.DiscountsInfo.Add(info);
					}
				}

				UDetailPriceDiscount priceDiscount = sDetail.GetPriceDiscountInfo();

				// Single children are assigned to fields directly, which bypasses the lazy getters
				// and their database lookups.
				orderDetail._priceDiscountInfo =
					priceDiscount != null ? OrderDetailPriceDiscount.GenerateFrom(priceDiscount) : null;

				UDetailPromotionConditionLink promotionConditionLink = sDetail.GetPromotionConditionLink();

				orderDetail._promotionConditionLink =
					promotionConditionLink != null ? OrderDetailPromotionConditionLink.GenerateFrom(promotionConditionLink) : null;

				UDetailPromotionBonusLink promotionBonusLink = sDetail.GetPromotionBonusLink();

				orderDetail._promotionBonusLink =
					promotionBonusLink != null ? OrderDetailPromotionBonusLink.GenerateFrom(promotionBonusLink) : null;

				UDetailPromotionBonusInfo promotionBonusInfo = sDetail.GetPromotionBonusInfo();

				orderDetail._promotionBonusInfo =
					promotionBonusInfo != null ? OrderDetailPromotionBonusInfo.GenerateFrom(promotionBonusInfo) : null;

				// A product line is re-typed Rebate when its bonus info is marked as a rebate and
				// the promotion is not a value bonus.
				if (orderDetail._promotionBonusInfo != null
					&& orderDetail._promotionBonusInfo.MarkOut == DiscountMarkOutMode.Rebate
					&& !PromotionInfo.GetByID(orderDetail._promotionBonusInfo.PromotionID).IsValueBonus) {
					orderDetail.DetailType = OperationDetailType.Rebate;
				}

				IEnumerable<UDetailMeasureUnitLink> measureUnitLinks = sDetail.GetMeasureUnitLinks();

				if (!measureUnitLinks.IsNullOrEmpty()) {
					foreach (UDetailMeasureUnitLink mulLink in measureUnitLinks) {
						orderDetail.MeasureUnitLinks.Add(OrderDetailMeasureUnitLink.GenerateFrom(mulLink));
					}
				}

				if (!String.IsNullOrEmpty(sDetail.Comment)) {
					orderDetail._comment = OrderDetailComment.GenerateFrom(sDetail.Comment);
				}
			}
			else if (sDetail.IsGeneratedFromRebate) {
				// Rebate lines carry only discount links, discount info and promotion bonus data;
				// price discount, condition link, measure units and comment are not copied.
				orderDetail.DetailType = OperationDetailType.Rebate;

				IEnumerable<OrderDetailDiscountDetailLink> ddLinks =
					OrderDetailDiscountDetailLink.GenerateFor(sDetail);

				if (!ddLinks.IsNullOrEmpty()) {
					foreach (OrderDetailDiscountDetailLink link in ddLinks) {
						orderDetail.DiscountDetailLinks.Add(link);
					}
				}

				IEnumerable<OrderDetailDiscountInfo> discountsInfo = OrderDetailDiscountInfo.GenerateFor(sDetail);

				if (!discountsInfo.IsNullOrEmpty()) {
					foreach (OrderDetailDiscountInfo info in discountsInfo) {
						orderDetail.DiscountsInfo.Add(info);
					}
				}

				UDetailPromotionBonusLink promotionBonusLink = sDetail.GetPromotionBonusLink();

				orderDetail._promotionBonusLink =
					promotionBonusLink != null ? OrderDetailPromotionBonusLink.GenerateFrom(promotionBonusLink) : null;

				UDetailPromotionBonusInfo promotionBonusInfo = sDetail.GetPromotionBonusInfo();

				orderDetail._promotionBonusInfo =
					promotionBonusInfo != null ? OrderDetailPromotionBonusInfo.GenerateFrom(promotionBonusInfo) : null;

				// Mirrors the product branch. For bonus info marked as a rebate, both branches end
				// with the same type: Product for a value-bonus promotion and Rebate otherwise.
				if (orderDetail._promotionBonusInfo != null
					&& orderDetail._promotionBonusInfo.MarkOut == DiscountMarkOutMode.Rebate
					&& PromotionInfo.GetByID(orderDetail._promotionBonusInfo.PromotionID).IsValueBonus) {
					orderDetail.DetailType = OperationDetailType.Product;
				}
			}
			else if (sDetail.IsGeneratedFromDiscountProduct) {
				// Discount-product lines keep only the scalar fields copied above and get no child
				// records.
				orderDetail.DetailType = OperationDetailType.Discount;
			}

			return orderDetail;
		}

		public static OrderDetail GetByID(int id) {
			return GetByID(id, () => new OrderDetail(), GetSelectQuery, false);
		}

		public static BindingList<OrderDetail> GetByFilter(IFilterSpecification<OrderDetail> filterSpecification) {
			// Results are always sorted by LineNo.
			return GetByFilter(filterSpecification, () => new OrderDetail(), GetSelectQuery,
				new[] { new PropertySortDescriptor(LineNoProperty) });
		}

		public static BindingList<OrderDetail> GetByOrderID(int orderID) {
			return GetByFilter(PropertyEquals(OrderIDProperty, orderID));
		}

		/// <summary>
		/// Reads the unfinished table with a direct reader rather than the generic loader, because
		/// each object must be flagged before Initialize runs.
		/// </summary>
		public static BindingList<OrderDetail> GetUnfinishedByUHeaderID(int uHeaderID) {
			BindingList<OrderDetail> orderDetails = new BindingList<OrderDetail>();
			// The header ID is passed as an Int32 parameter, not concatenated into the SQL.
			string query = GetUnfinishedSelectQuery() + " WHERE [UHeaderID] = @ID";

			using (IDataReader reader =
				DataContext.Database.ExecuteReader(query, DataContext.Database.CreateParameter("ID", DbType.Int32, uHeaderID))) {
				while (reader.Read()) {
					// The flag is set in the initializer so that Initialize reads columns 18 to 20
					// as Rebate, BasicRebate and Comment.
					OrderDetail orderDetail = new OrderDetail {
						_isUnfinished = true
					};

					orderDetail.Initialize(reader);
					orderDetails.Add(orderDetail);
				}
			}

			return orderDetails;
		}

		public static OrderDetail Save(OrderDetail instance) {
			// Clean instances are returned as they are, with no write and no reload.
			if (instance.State == ObjectState.Clean) {
				return instance;
			}

			// DbCounter.Current.GetNextValue is passed to the save call; a null result means no ID
			// came back and the method returns null.
			int? id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);

			if (id == null) {
				return null;
			}

			// Returns a freshly loaded object, not the one passed in, so any in-memory children on
			// the argument are not carried over.
			return GetByID(id.Value);
		}

		public static OrderDetail SaveComplete(OrderDetail instance) {
			// Children are captured before Save replaces the instance. Collections are read
			// through their properties, which may load them; single objects are read from fields,
			// so they may be null if never loaded.
			OrderDetailDiscountDetailLinkCollection ddls = instance.DiscountDetailLinks;
			OrderDetailDiscountInfoCollection dis = instance.DiscountsInfo;
			OrderDetailPriceDiscount pd = instance._priceDiscountInfo;
			OrderDetailPromotionConditionLink pcl = instance._promotionConditionLink;
			OrderDetailPromotionBonusLink pbl = instance._promotionBonusLink;
			OrderDetailPromotionBonusInfo pbi = instance._promotionBonusInfo;
			OrderDetailMeasureUnitLinkCollection mule = instance.MeasureUnitLinks;
			OrderDetailComment com = instance._comment;

			if (instance.State != ObjectState.MarkedForDeletion) {
				instance = Save(instance);

				// The collection is re-pointed to the saved instance's ID before saving, and it is
				// saved only when it has changes.
				if (ddls.HasChanges()) {
					ddls.SetParent(instance);
					ddls.Save();
				}

				// Drops any cached collection on the returned instance so later reads come from
				// the database.
				instance.ResetDiscountDetailLinks();

				if (dis.HasChanges()) {
					dis.SetParent(instance);
					dis.Save();
				}

				instance.ResetDiscountsInfo();

				// Single children are saved only when not Clean; they get the saved line's ID
				// first and the returned copy is stored back.
				if (pd != null && pd.State != ObjectState.Clean) {
					pd.OrderDetailID = instance.ID;
					pd = OrderDetailPriceDiscount.Save(pd);
					instance._priceDiscountInfo = pd;
				}

				if (pcl != null && pcl.State != ObjectState.Clean) {
					pcl.OrderDetailID = instance.ID;
					pcl = OrderDetailPromotionConditionLink.Save(pcl);
					instance._promotionConditionLink = pcl;
				}

				if (pbl != null && pbl.State != ObjectState.Clean) {
					pbl.OrderDetailID = instance.ID;
					pbl = OrderDetailPromotionBonusLink.Save(pbl);
					instance._promotionBonusLink = pbl;
				}

				if (pbi != null && pbi.State != ObjectState.Clean) {
					pbi.OrderDetailID = instance.ID;
					pbi = OrderDetailPromotionBonusInfo.Save(pbi);
					instance._promotionBonusInfo = pbi;
				}

				if (mule.HasChanges()) {
					mule.SetParent(instance);
					mule.Save();
				}

				instance.ResetMeasureUnitLinks();

				if (com != null && com.State != ObjectState.Clean) {
					com.OrderDetailID = instance.ID;
					com = OrderDetailComment.Save(com);
					instance._comment = com;
				}
			}
			else {
				// Deletion clears each collection and saves it, which removes its rows; the
				// property access loads the existing rows first so they can be removed.
				instance.DiscountDetailLinks.Clear();
				instance.DiscountDetailLinks.Save();

				instance.DiscountsInfo.Clear();
				instance.DiscountsInfo.Save();

				// A null field may only mean the child was never loaded, so the child is fetched
				// by ID before deleting it.
				if (pd == null) {
					pd = OrderDetailPriceDiscount.GetByOrderDetailID(instance.ID);
				}

				if (pd != null) {
					pd.SetDeleted();
					OrderDetailPriceDiscount.Save(pd);
				}

				if (pcl == null) {
					pcl = OrderDetailPromotionConditionLink.GetByOrderDetailID(instance.ID);
				}

				if (pcl != null) {
					pcl.SetDeleted();
					OrderDetailPromotionConditionLink.Save(pcl);
				}

				if (pbl == null) {
					pbl = OrderDetailPromotionBonusLink.GetByOrderDetailID(instance.ID);
				}

				if (pbl != null) {
					pbl.SetDeleted();
					OrderDetailPromotionBonusLink.Save(pbl);
				}

				if (pbi == null) {
					pbi = OrderDetailPromotionBonusInfo.GetByOrderDetailID(instance.ID);
				}

				if (pbi != null) {
					pbi.SetDeleted();
					OrderDetailPromotionBonusInfo.Save(pbi);
				}

				instance.MeasureUnitLinks.Clear();
				instance.MeasureUnitLinks.Save();

				if (com == null) {
					com = OrderDetailComment.GetByOrderDetailID(instance.ID);
				}

				if (com != null) {
					com.SetDeleted();
					OrderDetailComment.Save(com);
				}

				// The line itself is saved last, after all of its dependent rows have been
				// removed.
				instance = Save(instance);
			}

			return instance;
		}

		#endregion


		#region Protected Methods

		/// <summary>
		/// Reads by ordinal, so the order here must match both select queries. For example, index 4
		/// is CustomListID and index 5 is LineNo in both.
		/// </summary>
		protected override void Initialize(IDataRecord record) {
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			_orderID = record.GetInt32(2);
			_groupNo = record.IsDBNull(3) ? (byte)0 : record.GetByte(3);		// NULL for unfinished
			_customListID = record.IsDBNull(4) ? null as int? : record.GetInt32(4);
			_lineNo = record.GetInt32(5);
			_productID = record.GetInt32(6);
			_currencyPrice = record.GetDecimal(7);
			_currencyID = record.GetInt32(8);
			_price = record.GetDecimal(9);
			_vat = record.GetDecimal(10);
			_measureUnitID = record.GetInt32(11);
			_quantity = record.GetDecimal(12);
			_basicMeasureUnitID = record.GetInt32(13);
			_basicQuantity = record.GetDecimal(14);
			_discount = record.GetDecimal(15);
			_value = record.GetDecimal(16);
			_vatValue = record.GetDecimal(17);

			// Columns 18 to 20 differ by source: Rebate, BasicRebate and Comment for unfinished
			// rows; Delivered, DeliveredValue and DetailType for finished rows.
			if (_isUnfinished) {
				_rebate = record.GetDecimal(18);
				_basicRebate = record.GetDecimal(19);
				_uComment = record.IsDBNull(20) ? null : record.GetString(20);
			}
			else {
				_delivered = record.GetDecimal(18);
				_deliveredValue = record.GetDecimal(19);
				_detailType = (OperationDetailType)record.GetByte(20);
			}
		}


		/// <summary>
		/// Column positions must match Initialize; here CustomListID comes before LineNo.
		/// </summary>
		private static string GetSelectQuery() {
			return @"SELECT [_Dirty], [ID], [OrderID], [GroupNo], [CustomListID], [LineNo], [ProductID], [CurrencyPrice], [CurrencyID], [Price], [VAT], [MeasureUnitID], [Quantity], [BasicMeasureUnitID], [BasicQuantity], [Discount], [Value], [VATValue], [Delivered], [DeliveredValue], [DetailType] FROM [_OrderDetails]";
		}

		private static string GetInsertQuery() {
			// Column order differs from the select query, which is harmless because values bind
			// through named parameters.
			return @"INSERT INTO [_OrderDetails]([_Dirty], [ID], [OrderID], [GroupNo], [LineNo], [ProductID], [CurrencyPrice], [CurrencyID], [Price], [VAT], [CustomListID], [MeasureUnitID], [Quantity], [BasicMeasureUnitID], [BasicQuantity], [Discount], [Value], [VATValue], [Delivered], [DeliveredValue], [DetailType]) VALUES (@Dirty, @ID, @OrderID, @GroupNo, @LineNo, @ProductID, @CurrencyPrice, @CurrencyID, @Price, @VAT, @CustomListID, @MeasureUnitID, @Quantity, @BasicMeasureUnitID, @BasicQuantity, @Discount, @Value, @VATValue, @Delivered, @DeliveredValue, @DetailType)";
		}

		private static string GetUpdateQuery() {
			return @"UPDATE [_OrderDetails] SET [_Dirty] = @Dirty, [OrderID] = @OrderID, [GroupNo] = @GroupNo, [LineNo] = @LineNo, [ProductID] = @ProductID, [CurrencyPrice] = @CurrencyPrice, [CurrencyID] = @CurrencyID, [Price] = @Price, [VAT] = @VAT, [CustomListID] = @CustomListID, [MeasureUnitID] = @MeasureUnitID, [Quantity] = @Quantity, [BasicMeasureUnitID] = @BasicMeasureUnitID, [BasicQuantity] = @BasicQuantity, [Discount] = @Discount, [Value] = @Value, [VATValue] = @VATValue, [Delivered] = @Delivered, [DeliveredValue] = @DeliveredValue, [DetailType] = @DetailType WHERE [ID] = @ID";
		}

		private static string GetDeleteQuery() {
			return @"DELETE FROM [_OrderDetails] WHERE [ID] = @ID";
		}

		private static string GetUnfinishedSelectQuery() {
			// Aliases UHeaderID to OrderID and selects NULL for GroupNo so that indices 0 to 17
			// line up with GetSelectQuery.
			return @"SELECT [_Dirty], [ID], [UHeaderID] AS [OrderID], NULL AS [GroupNo], [CustomListID], [LineNo], [ProductID], [CurrencyPrice], [CurrencyID], [Price], [VAT], [MeasureUnitID], [Quantity], [BasicMeasureUnitID], [BasicQuantity], [Discount], [Value], [VATValue], [Rebate], [BasicRebate], [Comment] FROM [_UDetails]";
		}


		string IDatabaseObject.GetDeleteQuery() {
			return GetDeleteQuery();
		}

		string IDatabaseObject.GetInsertQuery() {
			return GetInsertQuery();
		}

		string IDatabaseObject.GetSelectQuery() {
			return GetSelectQuery();
		}

		string IDatabaseObject.GetUpdateQuery() {
			return GetUpdateQuery();
		}

		/// <summary>
		/// These names drive which values GetParameterValue supplies for insert and update. Rebate,
		/// BasicRebate and the comment text are absent, so they are never written.
		/// </summary>
		string[] IDatabaseObject.GetUpdateableProperties() {
			return new[] {
				DirtyProperty,

				"ID",
				OrderIDProperty,
				GroupNoProperty,
				LineNoProperty,
				ProductIDProperty,
				CurrencyPriceProperty,
				CurrencyIDProperty,
				PriceProperty,
				VATProperty,
				CustomListIDProperty,
				MeasureUnitIDProperty,
				QuantityProperty,
				BasicMeasureUnitIDProperty,
				BasicQuantityProperty,
				DiscountProperty,
				ValueProperty,
				VATValueProperty,
				DeliveredProperty,
				DeliveredValueProperty,
				DetailTypeProperty
			};
		}

		/// <summary>
		/// Maps each updateable name to its current value; any other name falls through to the base
		/// GetPropertyValue.
		/// </summary>
		object IDatabaseObject.GetParameterValue(string propertyName) {
			switch (propertyName) {
				case DirtyProperty: return Dirty;
				case "ID": return ID;
				case OrderIDProperty: return OrderID;
				case GroupNoProperty: return GroupNo;
				case LineNoProperty: return LineNo;
				case ProductIDProperty: return ProductID;
				case CurrencyPriceProperty: return CurrencyPrice;
				case CurrencyIDProperty: return CurrencyID;
				case PriceProperty: return Price;
				case VATProperty: return VAT;
				case CustomListIDProperty: return CustomListID;
				case MeasureUnitIDProperty: return MeasureUnitID;
				case QuantityProperty: return Quantity;
				case BasicMeasureUnitIDProperty: return BasicMeasureUnitID;
				case BasicQuantityProperty: return BasicQuantity;
				case DiscountProperty: return Discount;
				case ValueProperty: return Value;
				case VATValueProperty: return VATValue;
				case DeliveredProperty: return Delivered;
				case DeliveredValueProperty: return DeliveredValue;
				case DetailTypeProperty: return DetailType;

				default: return GetPropertyValue(propertyName);
			}
		}

		#endregion
	}

	#endregion
}
