/*
 * Models one document line that binds a UProduct to a parent UHeader, keeping quantities both in a
 * chosen measure unit and in the basic unit, along with price, VAT, discount, value and VAT value.
 * The rebate and discount setters mirror their results into the product's main or retail fields,
 * chosen by UHeader.Main, so SetProduct and SetParent must run before those values change. Child
 * collections and promotion links load lazily, and from the database only when the line is not
 * New. Applied discounts are stored as links, combined by ComputeDiscount and turned into Value by
 * Compute. SaveComplete writes the row first and its children after it.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Model.Stocks;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    /// <summary>
    /// Document detail business entity.
    /// </summary>
    public class UDetail
        : TaltedexBusinessObject<UDetail>,
        IStockItem,
        IDatabaseObject,
        IChildBusinessObject<UHeader>,
        IChildBusinessObject
    {
        #region Fields
        /// <summary>
        /// Persisted columns: each field from here down to _comment is read by Initialize and
        /// written through GetParameterValue, in the same column order as the select and insert
        /// queries.
        /// </summary>
        private int _uHeaderID;
        private int _lineNo;
        private int _productID;
        private decimal _currencyPrice;
        private int _currencyID;
        /// <summary>
        /// The price is per basic unit: ValueWithoutDiscount, GetValueWithoutDiscount and Compute
        /// multiply it by basic quantities, never by the line-unit _quantity.
        /// </summary>
        private decimal _price;
        /// <summary>
        /// A rate, not an amount: Compute multiplies the rounded Value by it to get VATValue, e.g.
        /// 81.60 at 0.2 gives 16.32.
        /// </summary>
        private decimal _vat;
        private int? _customListID;
        private int _measureUnitID;
        private decimal _quantity;
        private decimal _damaged;
        /// <summary>
        /// Line-unit twin of _basicRebate; the BasicRebate setter and Refresh rewrite it from the
        /// basic figure through Product.ConvertFromBasicQuantity, so it is not meant to be set on
        /// its own.
        /// </summary>
        private decimal _rebate;
        private int _basicMeasureUnitID;
        private decimal _basicQuantity;
        private decimal _basicDamaged;
        private decimal _basicRebate;
        /// <summary>
        /// A fraction of the price, so 0.15 means 15%: DiscountedPrice multiplies Price by one
        /// minus this value.
        /// </summary>
        private decimal _discount;
        private ApplyDiscountsConfirmation _applyDiscounts;
        private decimal _value;
        private decimal _vatValue;
        private int? _paymentTerm;
        private int? _managementUnitID;
        private string _comment;

        // business object fields
        private UProduct _product;
        /// <summary>
        /// Parent set by SetParent and not persisted; the copy constructor shares this reference
        /// instead of cloning it, and several setters dereference it without a null check.
        /// </summary>
        private UHeader _uHeader;
        /// <summary>
        /// The original quantities are not columns of the row; they come from CreateNew or
        /// InitializeOriginalQuantities, and SaveComplete carries them across the reload that Save
        /// performs.
        /// </summary>
        private decimal _basicOriginalQuantity;
        private decimal _basicOriginalDamaged;
        private UDetailDiscountDetailLinkCollection _discountDetailLinks;
        /// <summary>
        /// Holds at most one entry per DiscountID together with its discount product, while
        /// _discountDetailLinks holds one link per discount detail; TryApplyLineDiscount fills both
        /// in step.
        /// </summary>
        private UDetailDiscountInfoCollection _discountsInfo;
        private UDetailPriceDiscount _priceDiscountInfo;
        private UDetailPromotionConditionLink _promotionConditionLink;
        /// <summary>
        /// Each loaded flag separates 'never loaded' from 'loaded and absent', because null is a
        /// valid loaded result that must not trigger another database query.
        /// </summary>
        private bool _isPromotionConditionLinkLoaded;
        private UDetailPromotionBonusLink _promotionBonusLink;
        private bool _isPromotionBonusLinkLoaded;
        private UDetailPromotionBonusInfo _promotionBonusInfo;
        private bool _isPromotionBonusInfoLoaded;
        /// <summary>
        /// Cache for BasicPromotionRebate, where null means recompute on the next read.
        /// AddPromotionBonusLink and UpdatePromotionBonusCounter overwrite it, and RemovePromotion
        /// clears it.
        /// </summary>
        private decimal? _basicPromotionRebate;
        private UDetailMeasureUnitLinkCollection _measureUnitLinks;
        private UDetailSNInfoCollection _serialNumbers;
        private UDetailBatchInfoCollection _batches;
        #endregion

        #region Property names
        /// <summary>
        /// These constants serve as PropertyChanged names and as keys in GetUpdateableProperties
        /// and GetParameterValue, where they also line up with the SQL parameter names.
        /// </summary>
        public const string UHeaderIDProperty = "UHeaderID";
        public const string LineNoProperty = "LineNo";
        public const string ProductIDProperty = "ProductID";
        public const string CurrencyPriceProperty = "CurrencyPrice";
        public const string CurrencyIDProperty = "CurrencyID";
        public const string PriceProperty = "Price";
        public const string VATProperty = "VAT";
        public const string CommentProperty = "Comment";
        public const string CustomListIDProperty = "CustomListID";
        public const string MeasureUnitIDProperty = "MeasureUnitID";
        public const string QuantityProperty = "Quantity";
        public const string DamagedProperty = "Damaged";
        public const string RebateProperty = "Rebate";
        public const string BasicMeasureUnitIDProperty = "BasicMeasureUnitID";
        public const string BasicQuantityProperty = "BasicQuantity";
        public const string BasicDamagedProperty = "BasicDamaged";
        public const string BasicRebateProperty = "BasicRebate";
        public const string DiscountProperty = "Discount";
        public const string ApplyDiscountsProperty = "ApplyDiscounts";
        public const string ValueProperty = "Value";
        public const string VATValueProperty = "VATValue";
        public const string PaymentTermProperty = "PaymentTerm";
        public const string ManagementUnitIDProperty = "ManagementUnitID";
        public const string DiscountDetailLinksProperty = "DiscountDetailLinks";
        public const string MeasureUnitLinksProperty = "MeasureUnitLinks";
        public const string SerialNumbersProperty = "SerialNumbers";
        public const string BatchesProperty = "Batches";
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Fenrovo.Taltedex.Business.Model.Documents.UDetail" /> class.
        /// Base constructor. Used by new instance factory method and GetNew override.
        /// </summary>
        protected UDetail()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Fenrovo.Taltedex.Business.Model.Documents.UDetail" /> class.
        /// Copy constructor.
        /// </summary>
        /// <param name="instance">The instance.</param>
        protected UDetail(UDetail instance)
            : base(instance)
        {
            // Scalar fields are copied one by one, including the original quantities that are not
            // database columns, so a clone keeps them too.
            _uHeaderID = instance._uHeaderID;
            _lineNo = instance._lineNo;
            _productID = instance._productID;
            _currencyPrice = instance._currencyPrice;
            _currencyID = instance._currencyID;
            _price = instance._price;
            _vat = instance._vat;
            _customListID = instance._customListID;
            _measureUnitID = instance._measureUnitID;
            _quantity = instance._quantity;
            _damaged = instance._damaged;
            _rebate = instance._rebate;
            _basicMeasureUnitID = instance._basicMeasureUnitID;
            _basicOriginalQuantity = instance._basicOriginalQuantity;
            _basicQuantity = instance._basicQuantity;
            _basicOriginalDamaged = instance._basicOriginalDamaged;
            _basicDamaged = instance._basicDamaged;
            _basicRebate = instance._basicRebate;
            _discount = instance._discount;
            _applyDiscounts = instance._applyDiscounts;
            _value = instance._value;
            _vatValue = instance._vatValue;
            _paymentTerm = instance._paymentTerm;
            _managementUnitID = instance._managementUnitID;
            _comment = instance._comment;

            // The product is replaced by its DeepClone result, while the parent header below stays
            // the same reference as the source's.
            if (instance._product != null)
                _product = instance._product.DeepClone();

            _uHeader = instance._uHeader;

            // Each cloned collection is re-parented to this instance and its ListChanged rehooked,
            // so edits on the clone raise the clone's PropertyChanged; discount info gets no
            // handler, matching its lazy getter.
            if (instance._discountDetailLinks != null)
            {
                _discountDetailLinks = instance._discountDetailLinks.DeepClone();
                _discountDetailLinks.SetParent(this);
                _discountDetailLinks.ListChanged += OnDiscountDetailLinksChanged;
            }

            if (instance._discountsInfo != null)
            {
                _discountsInfo = instance._discountsInfo.DeepClone();
                _discountsInfo.SetParent(this);
            }

            if (instance._priceDiscountInfo != null)
                _priceDiscountInfo = instance._priceDiscountInfo.DeepClone();

            // The loaded flags travel with the links, so a clone of a line already known to have
            // no link does not query the database for it again.
            _isPromotionConditionLinkLoaded = instance._isPromotionConditionLinkLoaded;

            if (instance._promotionConditionLink != null)
                _promotionConditionLink = instance._promotionConditionLink.DeepClone();

            _isPromotionBonusLinkLoaded = instance._isPromotionBonusLinkLoaded;

            if (instance._promotionBonusLink != null)
                _promotionBonusLink = instance._promotionBonusLink.DeepClone();

            _isPromotionBonusInfoLoaded = instance._isPromotionBonusInfoLoaded;

            if (instance._promotionBonusInfo != null)
                _promotionBonusInfo = instance._promotionBonusInfo.DeepClone();

            if (instance._measureUnitLinks != null)
            {
                _measureUnitLinks = instance._measureUnitLinks.DeepClone();
                _measureUnitLinks.SetParent(this);
                _measureUnitLinks.ListChanged += OnMeasureUnitLinksChanged;
            }

            if (instance._serialNumbers != null)
            {
                _serialNumbers = instance._serialNumbers.DeepClone();
                _serialNumbers.SetParent(this);
                _serialNumbers.ListChanged += OnSerialNumbersChanged;
            }

            if (instance._batches != null)
            {
                _batches = instance._batches.DeepClone();
                _batches.SetParent(this);
                _batches.ListChanged += OnBatchesChanged;
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the UHeader ID.
        /// </summary>
        /// <value>The UHeader ID.</value>
        public int UHeaderID
        {
            get { return _uHeaderID; }
            protected set
            {
                // Like every plain setter in this class, this one writes and raises
                // PropertyChanged only when the value differs, so assigning the same value again
                // is silent.
                if (_uHeaderID != value)
                {
                    _uHeaderID = value;
                    OnPropertyChanged(UHeaderIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the line number.
        /// </summary>
        /// <value>The line number.</value>
        public int LineNo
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

        /// <summary>
        /// Gets the product ID.
        /// </summary>
        /// <value>The product ID.</value>
        public int ProductID
        {
            get { return _productID; }
            protected set
            {
                if (_productID != value)
                {
                    _productID = value;
                    OnPropertyChanged(ProductIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the currency price.
        /// </summary>
        /// <value>The currency price.</value>
        public decimal CurrencyPrice
        {
            get { return _currencyPrice; }
            protected set
            {
                if (_currencyPrice != value)
                {
                    _currencyPrice = value;
                    OnPropertyChanged(CurrencyPriceProperty);
                }
            }
        }

        /// <summary>
        /// Gets the currency ID.
        /// </summary>
        /// <value>The currency ID.</value>
        public int CurrencyID
        {
            get { return _currencyID; }
            protected set
            {
                if (_currencyID != value)
                {
                    _currencyID = value;
                    OnPropertyChanged(CurrencyIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the currency information.
        /// </summary>
        /// <value>The currency.</value>
        public CurrencyInfo Currency
        {
            // Resolved on every read from CurrencyID through CurrencyInfo.GetByID; nothing is
            // cached on the line.
            get { return CurrencyInfo.GetByID(CurrencyID); }
        }

        /// <summary>
        /// Gets the price.
        /// </summary>
        /// <value>The price.</value>
        public decimal Price
        {
            get { return _price; }
            protected set
            {
                if (_price != value)
                {
                    _price = value;
                    OnPropertyChanged(PriceProperty);
                }
            }
        }

        /// <summary>
        /// Gets the VAT.
        /// </summary>
        /// <value>The VAT.</value>
        public decimal VAT
        {
            get { return _vat; }
            protected set
            {
                if (_vat != value)
                {
                    _vat = value;
                    OnPropertyChanged(VATProperty);
                }
            }
        }

        /// <summary>
        /// Gets the custom list ID.
        /// </summary>
        /// <value>The custom list ID.</value>
        public int? CustomListID
        {
            get { return _customListID; }
            protected set
            {
                if (_customListID != value)
                {
                    _customListID = value;
                    OnPropertyChanged(CustomListIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the measure unit ID.
        /// </summary>
        /// <value>The measure unit ID.</value>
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

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>The quantity.</value>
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

        /// <summary>
        /// Gets or sets the damaged quantity.
        /// </summary>
        /// <value>The damaged quantity.</value>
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

        /// <summary>
        /// Gets the rebate.
        /// </summary>
        /// <value>The rebate.</value>
        public decimal Rebate
        {
            get { return _rebate; }
            protected set
            {
                if (_rebate != value)
                {
                    _rebate = value;
                    OnPropertyChanged(RebateProperty);
                }
            }
        }

        /// <summary>
        /// Gets the basic measure unit ID.
        /// </summary>
        /// <value>The basic measure unit ID.</value>
        public int BasicMeasureUnitID
        {
            get { return _basicMeasureUnitID; }
            protected set
            {
                if (_basicMeasureUnitID != value)
                {
                    _basicMeasureUnitID = value;
                    OnPropertyChanged(BasicMeasureUnitIDProperty);
                }
            }
        }

        /// <summary>
        /// Read-only and without change notification; it is fixed when the line is created or
        /// loaded for editing.
        /// </summary>
        public decimal BasicOriginalQuantity
        {
            get { return _basicOriginalQuantity; }
        }

        /// <summary>
        /// Gets the basic quantity.
        /// </summary>
        /// <value>The basic quantity.</value>
        public decimal BasicQuantity
        {
            get { return _basicQuantity; }
            protected set
            {
                if (_basicQuantity != value)
                {
                    _basicQuantity = value;
                    OnPropertyChanged(BasicQuantityProperty);
                }
            }
        }

        /// <summary>
        /// Damaged counterpart of BasicOriginalQuantity, set at the same points and also kept
        /// across the reload in SaveComplete.
        /// </summary>
        public decimal BasicOriginalDamaged
        {
            get { return _basicOriginalDamaged; }
        }

        /// <summary>
        /// Gets the basic damaged quantity.
        /// </summary>
        /// <value>The basic damaged quantity.</value>
        public decimal BasicDamaged
        {
            get { return _basicDamaged; }
            protected set
            {
                if (_basicDamaged != value)
                {
                    _basicDamaged = value;
                    OnPropertyChanged(BasicDamagedProperty);
                }
            }
        }

        /// <summary>
        /// Changing the basic rebate also refreshes the line-unit rebate and pushes the total
        /// rebate into the product, so the product's view stays in step with the line.
        /// </summary>
        public decimal BasicRebate
        {
            get { return _basicRebate; }
            protected set
            {
                if (_basicRebate != value)
                {
                    _basicRebate = value;
                    OnPropertyChanged(BasicRebateProperty);

                    // Writes the field directly, so RebateProperty is not raised; the conversion
                    // reads the basic rebate that was just stored.
                    _rebate = Product.ConvertFromBasicQuantity(BasicRebate);

                    // Needs a parent header, since this dereference throws when _uHeader is null.
                    // Main headers feed Product.BasicRebate and others feed BasicRetailRebate, and
                    // BasicTotalRebate adds the promotion rebate: 2 line units plus 1 promotion
                    // unit gives 3.
                    if (_uHeader.Main)
                        Product.BasicRebate = BasicTotalRebate;
                    else
                        Product.BasicRetailRebate = BasicTotalRebate;
                }
            }
        }

        /// <summary>
        /// Gets the discount.
        /// </summary>
        /// <value>The discount.</value>
        public decimal Discount
        {
            get { return _discount; }
            protected set
            {
                if (_discount != value)
                {
                    _discount = value;
                    OnPropertyChanged(DiscountProperty);

                    // Mirrors the new discount into the product field for the header's side, so a
                    // parent header must be set before Compute changes Discount.
                    if (_uHeader.Main)
                        Product.Discount = _discount;
                    else
                        Product.RetailDiscount = _discount;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to apply discounts.
        /// </summary>
        /// <value><c>true</c> if discounts can be applied to current line; otherwise, <c>false</c>.</value>
        public ApplyDiscountsConfirmation ApplyDiscounts
        {
            get { return _applyDiscounts; }
            set
            {
                if (_applyDiscounts != value)
                {
                    _applyDiscounts = value;
                    OnPropertyChanged(ApplyDiscountsProperty);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether current instance can apply discounts.
        /// </summary>
        /// <value><c>true</c> if this instance can apply discounts; otherwise, <c>false</c>.</value>
        public bool CanApplyDiscounts
        {
            // True only when all three checks pass: discounts are not refused for this line, no
            // exclusive promotion is applied, and the product is not on an exclusive custom list.
            // Any one of them blocks discounts.
            get
            {
                var appliedPromo = GetAppliedPromotion();

                return (ApplyDiscounts != ApplyDiscountsConfirmation.No)
                    && (appliedPromo == null || !appliedPromo.IsExclusive)
                    && !Product.ExclusiveCustomList
                    ;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public decimal Value
        {
            get { return _value; }
            protected set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged(ValueProperty);
                }
            }
        }

        /// <summary>
        /// Gets the VAT value.
        /// </summary>
        /// <value>The VAT value.</value>
        public decimal VATValue
        {
            get { return _vatValue; }
            protected set
            {
                if (_vatValue != value)
                {
                    _vatValue = value;
                    OnPropertyChanged(VATValueProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value prior to applying discounts.
        /// </summary>
        /// <value>The value prior to discounts.</value>
        public decimal ValueWithoutDiscount
        {
            get 
            {
                // Works on basic quantities net of all rebates and rounds to the default currency
                // precision, e.g. 10 basic units with 2 rebated at price 1.25 gives 8 × 1.25 =
                // 10.00.
                return ((BasicQuantity - BasicTotalRebate) * Price).Round(ApplicationContext.Current.DefaultCurrency.Precision);
            }
        }

        /// <summary>
        /// Gets or sets the payment term.
        /// </summary>
        /// <value>The payment term.</value>
        public int? PaymentTerm
        {
            get { return _paymentTerm; }
            set
            {
                if (_paymentTerm != value)
                {
                    _paymentTerm = value;
                    OnPropertyChanged(PaymentTermProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the management unit ID.
        /// </summary>
        /// <value>The management unit ID.</value>
        public int? ManagementUnitID
        {
            get { return _managementUnitID; }
            set
            {
                if (_managementUnitID != value)
                {
                    _managementUnitID = value;
                    OnPropertyChanged(ManagementUnitIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the line comment.
        /// </summary>
        /// <value>The line comment.</value>
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment != value)
                {
                    _comment = value;
                    OnPropertyChanged(CommentProperty);
                }
            }
        }

        /// <summary>
        /// Gets the discounted price.
        /// </summary>
        /// <value>The discounted price.</value>
        public decimal DiscountedPrice
        {
            // Rounded to the default currency precision, e.g. Price 12.00 with Discount 0.15 gives
            // 10.20.
            get { return (Price * (decimal.One - Discount)).Round(ApplicationContext.Current.DefaultCurrency.Precision); }
        }

        /// <summary>
        /// Gets the weight.
        /// </summary>
        /// <value>The weight.</value>
        public decimal Weight
        {
            // Uses the basic quantity only, so neither rebates nor damaged units change it; the
            // product weight is taken per basic unit.
            get { return BasicQuantity * (decimal)Product.Weight; }
        }

        public UProduct Product
        {
            // Loads the product on first access through SetProduct, which then copies IDs, VAT and
            // units from it; if UProduct.GetByID returns null, SetProduct throws
            // ArgumentNullException.
            get
            {
                if (_product == null)
                    SetProduct(UProduct.GetByID(ProductID));

                return _product;
            }
        }

        public decimal PromotionRebate
        {
            get
            {
                return Product.ConvertFromBasicQuantity(BasicPromotionRebate);
            }
        }

        public decimal BasicPromotionRebate
        {
            get
            {
                // Computed once and cached. The field is set to zero before the lookup, so a line
                // without a quantity bonus caches zero rather than staying null.
                if (_basicPromotionRebate == null)
                {
                    _basicPromotionRebate = decimal.Zero;
                    var bonusLink = GetPromotionBonusLink();
                    var bonusInfo = bonusLink?.BonusInfo;

                    // Only a quantity-type promotion bonus adds free units; percent and value
                    // bonuses leave the promotion rebate at zero.
                    if (bonusInfo != null && bonusInfo.BonusType == PromotionBonusType.Quantity)
                    {
                        _basicPromotionRebate = bonusLink.Quantity;
                    }
                }

                return _basicPromotionRebate.GetValueOrDefault(decimal.Zero);
            }
        }

        /// <summary>
        /// Line-unit total of line rebate plus promotion rebate, with value-bonus promotions
        /// included.
        /// </summary>
        public decimal TotalRebate
        {
            get
            {
                return GetTotalRebate(basicRebate: false, includePromotionValueBonus: true);
            }
        }

        /// <summary>
        /// Basic-unit total rebate; Compute, ValueWithoutDiscount and the product's rebate all take
        /// this figure off the basic quantity.
        /// </summary>
        public decimal BasicTotalRebate
        {
            get
            {
                return GetTotalRebate(basicRebate: true, includePromotionValueBonus: true);
            }
        }

        /// <summary>
        /// Returns a value indicating whether there is a promotion applied to current instance.
        /// </summary>
        /// <value><c>true</c> if this instance has promotion; otherwise, <c>false</c>.</value>
        public bool HasPromotion
        {
            // Loads the promotion links if needed; either a live condition link or a live bonus
            // link is enough.
            get { return GetAppliedPromotion() != null; }
        }

        /// <summary>
        /// Gets a value indicating whether any linked discounts where applied.
        /// </summary>
        /// <value><c>true</c> if this instance has discounts; otherwise, <c>false</c>.</value>
        public bool HasDiscounts
        {
            // Forces the discount links to load from the database when the line is not New.
            get { return DiscountDetailLinks.Any(); }
        }

        /// <summary>
        /// Gets a value indicating whether any linked discounts where derogated.
        /// </summary>
        /// <value><c>true</c> if this instance has derogated discounts; otherwise, <c>false</c>.</value>
        public bool HasDerogatedDiscounts
        {
            // True when at least one link carries a derogation other than None, such as the
            // Default or LimitOverflow values set by TryApplyLineDiscount.
            get { return DiscountDetailLinks.Any(d => d.Derogation != DiscountDerogation.None); }
        }
        #endregion

        #region Protected and internal properties
        /// <summary>
        /// Gets the discount links collection.
        /// </summary>
        /// <value>The discount links.</value>
        protected internal UDetailDiscountDetailLinkCollection DiscountDetailLinks
        {
            get
            {
                // Created once: empty for a New line, otherwise filled from the stored links of
                // this ID. ListChanged is hooked so that edits surface as a DiscountDetailLinks
                // property change.
                if (_discountDetailLinks == null)
                {
                    if (State == ObjectState.New)
                    {
                        _discountDetailLinks = new UDetailDiscountDetailLinkCollection(this);
                        _discountDetailLinks.ListChanged += OnDiscountDetailLinksChanged;
                    }
                    else
                    {
                        _discountDetailLinks = new UDetailDiscountDetailLinkCollection(this, UDetailDiscountDetailLink.GetByUDetailID(ID));
                        _discountDetailLinks.ListChanged += OnDiscountDetailLinksChanged;
                    }
                }

                return _discountDetailLinks;
            }
        }

        /// <summary>
        /// Gets the discount info collection.
        /// </summary>
        /// <value>The discount info.</value>
        protected internal UDetailDiscountInfoCollection DiscountsInfo
        {
            get
            {
                // Same lazy pattern as the discount links, but no ListChanged handler is attached,
                // so edits here raise no property change on the line.
                if (_discountsInfo == null)
                    _discountsInfo = State == ObjectState.New
                        ? new UDetailDiscountInfoCollection(this)
                        : new UDetailDiscountInfoCollection(this, UDetailDiscountInfo.GetByUDetailID(ID));

                return _discountsInfo;
            }
        }
        
        protected UDetailPromotionConditionLink PromotionConditionLink
        {
            get
            {
                // Queried at most once. A New line has no stored link, so the flag is set without
                // a query and the null result is kept.
                if (!_isPromotionConditionLinkLoaded)
                {
                    if (State != ObjectState.New)
                        _promotionConditionLink = UDetailPromotionConditionLink.GetByUDetailID(ID);

                    _isPromotionConditionLinkLoaded = true;
                }

                return _promotionConditionLink;
            }
        }

        protected UDetailPromotionBonusLink PromotionBonusLink
        {
            get
            {
                // Same load-once rule as the condition link; callers use GetPromotionBonusLink,
                // which also hides a link marked deleted.
                if (!_isPromotionBonusLinkLoaded)
                {
                    if (State != ObjectState.New)
                        _promotionBonusLink = UDetailPromotionBonusLink.GetByUDetailID(ID);

                    _isPromotionBonusLinkLoaded = true;
                }

                return _promotionBonusLink;
            }
        }

        protected UDetailPromotionBonusInfo PromotionBonusInfo
        {
            get
            {
                // Load-once like the links; this record holds the bonus figures and discount
                // product, and AddPromotionBonusInfo and UpdatePromotionBonusCounter keep it in
                // step with the bonus link.
                if (!_isPromotionBonusInfoLoaded)
                {
                    if (State != ObjectState.New)
                        _promotionBonusInfo = UDetailPromotionBonusInfo.GetByUDetailID(ID);

                    _isPromotionBonusInfoLoaded = true;
                }

                return _promotionBonusInfo;
            }
        }

        protected internal UDetailMeasureUnitLinkCollection MeasureUnitLinks
        {
            get
            {
                // Lazy like the other collections; a New line starts empty, and SetParent or
                // SetProduct fill it from the product.
                if (_measureUnitLinks == null)
                {
                    if (State == ObjectState.New)
                    {
                        _measureUnitLinks = new UDetailMeasureUnitLinkCollection(this);
                        _measureUnitLinks.ListChanged += OnMeasureUnitLinksChanged;
                    }
                    else
                    {
                        _measureUnitLinks = new UDetailMeasureUnitLinkCollection(this, UDetailMeasureUnitLink.GetByUDetailID(ID));
                        _measureUnitLinks.ListChanged += OnMeasureUnitLinksChanged;
                    }
                }

                return _measureUnitLinks;
            }
        }

        protected internal UDetailSNInfoCollection SerialNumbers
        {
            get
            {
                // Lazy; a New line starts empty, and UpdateSerialNumbers syncs it with the
                // product's serial numbers.
                if (_serialNumbers == null)
                {
                    if (State == ObjectState.New)
                    {
                        _serialNumbers = new UDetailSNInfoCollection(this);
                        _serialNumbers.ListChanged += OnSerialNumbersChanged;
                    }
                    else
                    {
                        _serialNumbers = new UDetailSNInfoCollection(this, UDetailSNInfo.GetByUDetailID(ID));
                        _serialNumbers.ListChanged += OnSerialNumbersChanged;
                    }
                }

                return _serialNumbers;
            }
        }

        protected internal UDetailBatchInfoCollection Batches
        {
            get
            {
                // Lazy; a New line starts empty, and UpdateBatches syncs it with the employee
                // stock batches.
                if (_batches == null)
                {
                    if (State == ObjectState.New)
                    {
                        _batches = new UDetailBatchInfoCollection(this);
                        _batches.ListChanged += OnBatchesChanged;
                    }
                    else
                    {
                        // edit mode
                        _batches = new UDetailBatchInfoCollection(this, UDetailBatchInfo.GetByUDetailID(ID));
                        _batches.ListChanged += OnBatchesChanged;
                    }
                }

                return _batches;
            }
        }
        #endregion

        #region TaltedexBusinessObject overrides
        /// <summary>
        /// Called when an instance is cloned.
        /// </summary>
        /// <returns></returns>
        protected override UDetail CreateClone()
        {
            // Every clone goes through the copy constructor, so a new field has to be copied there
            // to survive cloning.
            return new UDetail(this);
        }

        protected override void OnDispose(bool disposing)
        {
            // Only the five child collections are released here: each loses its handler, is
            // disposed and is set to null, so a later access would reload it.
            if (disposing)
            {
                ResetDiscountDetailLinks();
                ResetDiscountsInfo();
                ResetMeasureUnitLinks();
                ResetSerialNumbers();
                ResetBatches();
            }

            base.OnDispose(disposing);
        }

        protected override void OnAcceptChanges()
        {
            base.OnAcceptChanges();

            // Reading each property first loads any collection not yet loaded, which for a stored
            // line queries the database before accepting.
            DiscountDetailLinks.AcceptChanges();
            DiscountsInfo.AcceptChanges();
            MeasureUnitLinks.AcceptChanges();
            SerialNumbers.AcceptChanges();
            Batches.AcceptChanges();
        }

        protected override void OnRejectChanges()
        {
            base.OnRejectChanges();

            // Rejects the five collections after the base state; the promotion links and the price
            // discount info are not rolled back here.
            DiscountDetailLinks.RejectChanges();
            DiscountsInfo.RejectChanges();
            MeasureUnitLinks.RejectChanges();
            SerialNumbers.RejectChanges();
            Batches.RejectChanges();
        }

        protected override void OnSetAdded()
        {
            base.OnSetAdded();

            // Marks every child as added so it is inserted along with the line. Deleted price
            // discount info and deleted promotion links are skipped, because the Get methods
            // return null for them.
            DiscountDetailLinks.SetAdded();
            DiscountsInfo.SetAdded();

            if (_priceDiscountInfo != null && _priceDiscountInfo.State != ObjectState.Deleted)
                _priceDiscountInfo.SetAdded();

            GetPromotionConditionLink()?.SetAdded();
            GetPromotionBonusLink()?.SetAdded();
            GetPromotionBonusInfo()?.SetAdded();

            MeasureUnitLinks.SetAdded();
            SerialNumbers.SetAdded();
            Batches.SetAdded();
        }

        public override string ToString()
        {
            // Reads Product.Name, so formatting a line loads its product if it is not loaded yet.
            return string.Format("ProductID={0}; ProductName={1}; Quantity={2}; MeasureUnitID={3}, ManagementUnitID={4}",
                ProductID, Product.Name, Quantity, MeasureUnitID, ManagementUnitID);
        }
        #endregion

        #region Instance business methods
        /// <summary>
        /// Refreshes all mutable properties from the product to the current instance.
        /// </summary>
        public void Refresh()
        {
            // Takes the unit and prices from the product, then takes quantities from the side
            // chosen by the header: main headers read quantity and damaged, others read the retail
            // quantity with zero damaged.
            MeasureUnitID = Product.MeasureUnitID;
            CurrencyPrice = Product.CurrencyPrice;
            Price = Product.Price;

            // Without a parent header, quantities and comment are left as they are; only the unit,
            // prices and rebate are refreshed.
            if (_uHeader != null)
            {
                Quantity = _uHeader.Main ? Product.Quantity : Product.RetailQuantity;
                BasicQuantity = _uHeader.Main ? Product.BasicQuantity : Product.BasicRetailQuantity;
                Damaged = _uHeader.Main ? Product.Damaged : decimal.Zero;
                BasicDamaged = _uHeader.Main ? Product.BasicDamaged : decimal.Zero;
                Comment = _uHeader.Main ? Product.Comment : Product.RetailComment;
            }

            // The line-unit rebate is recomputed last, after the unit has been refreshed from the
            // product.
            Rebate = Product.ConvertFromBasicQuantity(BasicRebate);
        }

        /// <summary>
        /// Computes the final unholded discount and sets the value and VAT value.
        /// </summary>
        /// <param name="forceRefresh">if set to <c>true</c> forces the instance to reload from product.</param>
        public void Compute(bool forceRefresh)
        {
            // Order matters: Discount is set first because DiscountedPrice reads it, and VATValue
            // uses the rounded Value. E.g. 10 basic units with 2 rebated, price 12.00 and discount
            // 0.15 give 8 × 10.20 = 81.60, and at VAT 0.2 the VAT value is 16.32.
            if (forceRefresh) Refresh();

            // ComputeDiscount leaves out rebate mark-out links, whose effect already sits in the
            // rebate quantity subtracted on the next line.
            Discount = ComputeDiscount();
            Value = ((BasicQuantity - BasicTotalRebate) * DiscountedPrice).Round(ApplicationContext.Current.DefaultCurrency.Precision);
            VATValue = (Value * VAT).Round(ApplicationContext.Current.DefaultCurrency.Precision);
        }

        public void SetProduct(UProduct product)
        {
            if (product == null) throw new ArgumentNullException("product");

            // Passing the same instance only re-syncs measure unit links, batches and serial
            // numbers from it. A different instance replaces the product and copies its
            // identifiers onto the line.
            if (ReferenceEquals(_product, product))
            {
                // we actually need to fetch linked measure units
                // to take into account a possible changed from related info tabs.
                UpdateMeasureUnitLinks();

                // there may be changes in the employee stock
                // loading from a different tab or a previous document
                UpdateBatches();
                UpdateSerialNumbers();
            }
            else
            {
                // A stored line accepts only another instance of its own product; any other ID is
                // rejected with BugCheckException.
                if (this.State != ObjectState.New && this.ProductID != product.ID)
                    throw new BugCheckException(string.Format("Invalid product (id={0})", product.ID));

                // When a fresh instance of the same product replaces the old one, the employee
                // stock held by the old instance is handed to the new one.
                if ((_product != null) && (_productID == product.ID))
                    product.AssignEmployeeStock(_product);

                _product = product;
                ProductID = _product.ID;
                CustomListID = _product.CustomListID;
                CurrencyID = _product.CurrencyID;
                VAT = _product.VAT;
                BasicMeasureUnitID = _product.BaseMeasureUnitID;
                ManagementUnitID = _product.ManagementUnitID;

                // Header-dependent setup runs only when a parent exists; stock adjustment and
                // serial numbers apply only to main headers that have a sale type set.
                if (_uHeader != null)
                {
                    _product.InitializePackagingQuantities(this, _uHeader.Main);
                    
                    if (_uHeader.Main && _uHeader.SaleTypeID > 0)
                    {
                        _product.AdjustEmployeeStock(this, _uHeader.SaleType.IsReturn);
                        _product.InitializeSerialNumbers(this);
                    }
                }
            }
        }

        public void SetManagementUnit(int managementUnitID, decimal vat)
        {
            // Uses the product field directly, so a product must already be set; the product and
            // the line end up with the same unit and VAT.
            _product.SetManagementUnit(managementUnitID, vat);

            ManagementUnitID = managementUnitID;
            VAT = vat;
        }

        /// <summary>
        /// Computes the final discount from the composing linked discounts.
        /// </summary>
        /// <returns>The final discount.</returns>
        public decimal ComputeDiscount()
        {
            // Excludes rebate mark-out links, because rebate discounts act through BasicRebate
            // rather than through the price discount.
            return ComputeDiscount(new[] { DiscountMarkOutMode.Rebate }, false);
        }

        public decimal ComputeRebateDiscount()
        {
            // Mirror image of ComputeDiscount: only rebate mark-out links count, giving the
            // percent that those free units represent.
            return ComputeDiscount(new[] { DiscountMarkOutMode.None, DiscountMarkOutMode.Grouped, DiscountMarkOutMode.Revealed }, false);
        }

        internal decimal ComputeDiscount(DiscountMarkOutMode[] excludedMarkOutModes, bool includeRebatePromotion)
        {
            var bonusLink = GetPromotionBonusLink();

            // The bonus link is dropped when its mark-out is excluded. The exception is a rebate
            // bonus when includeRebatePromotion is set and the applied promotion is a value bonus;
            // that one still counts as a price discount.
            if (bonusLink != null && Array.IndexOf(excludedMarkOutModes, bonusLink.MarkOut) >= 0)
            {
                if (bonusLink.MarkOut == DiscountMarkOutMode.Rebate && includeRebatePromotion)
                {
                    if (!GetAppliedPromotion().IsValueBonus) bonusLink = null;
                }
                else
                    bonusLink = null;
            }

            // A link is kept when its mark-out is not in the excluded list, e.g. excluding only
            // Rebate keeps the None, Grouped and Revealed links.
            return ComputeDiscountCore(DiscountDetailLinks.Where(link => Array.IndexOf(excludedMarkOutModes, link.MarkOut) < 0), bonusLink);
        }

        internal decimal ComputeMarkOutDiscount(int discountProductID, DiscountMarkOutMode markOutMode)
        {
            // Only the Revealed and Grouped mark-outs are split per discount product; any other
            // mode yields zero.
            if (markOutMode != DiscountMarkOutMode.Revealed && markOutMode != DiscountMarkOutMode.Grouped)
                return decimal.Zero;

            var linksInMarkedOut = new List<UDetailDiscountDetailLink>();

            // Collects the links of discounts tied to discountProductID whose mark-out equals the
            // requested mode; a discount info without a matching link is skipped.
            foreach (var discountInfo in DiscountsInfo)
            {
                if (discountInfo.ProductID == discountProductID)
                {
                    var link = DiscountDetailLinks.GetByDiscountDetailID(discountInfo.DiscountDetailID);

                    if (link != null && link.MarkOut == markOutMode)
                        linksInMarkedOut.Add(link);
                }
            }

            UDetailPromotionBonusLink bonusLinkInMarkedOut = null;

            // The bonus link counts only if the bonus info belongs to the same discount product
            // and the link has the same mark-out and PromotionBonusID as that info.
            if (PromotionBonusInfo != null && PromotionBonusInfo.ProductID == discountProductID)
                if ((bonusLinkInMarkedOut = GetPromotionBonusLink()) != null)
                    if (bonusLinkInMarkedOut.MarkOut != markOutMode || bonusLinkInMarkedOut.PromotionBonusID != PromotionBonusInfo.PromotionBonusID)
                        bonusLinkInMarkedOut = null;

            return ComputeDiscountCore(linksInMarkedOut, bonusLinkInMarkedOut);
        }

        private static decimal ComputeDiscountCore(IEnumerable<UDetailDiscountDetailLink> discountDetailLinks, UDetailPromotionBonusLink promotionBonusLink)
        {
            // Both settings default to false, which adds percentages; when a setting is on, the
            // percentages in that group compound instead.
            var globalCascading = ApplicationContext.Current.GetSetting("GlobalDiscountCascading", false);
            var lineCascading = ApplicationContext.Current.GetSetting("LineDiscountCascading", false);

            decimal globalDiscount = globalCascading ? 1M : 0M;
            decimal lineDiscount = lineCascading ? 1M : 0M;

            foreach (var link in discountDetailLinks)
            {
                // Positions up to 100 are global discounts and higher positions are line
                // discounts. Each group is combined on its own, and the two groups are compounded
                // at the end.
                if (link.Position <= 100)
                {
                    if (globalCascading)
                        globalDiscount *= 1 - link.Percent;
                    else
                        globalDiscount += link.Percent;
                }
                else
                {
                    if (lineCascading)
                        lineDiscount *= 1 - link.Percent;
                    else
                        lineDiscount += link.Percent;
                }
            }

            // A cascading group accumulated the share that is kept, so it is turned back into a
            // discount here.
            if (globalCascading) globalDiscount = 1 - globalDiscount;
            if (lineCascading) lineDiscount = 1 - lineDiscount;

            // A promotion bonus always compounds into the line group, whatever the line setting.
            if (promotionBonusLink != null)
                lineDiscount = 1 - (1 - lineDiscount) * (1 - promotionBonusLink.Percent);

            // E.g. additive globals 0.05 + 0.05 = 0.10, one cascading line discount of 0.10 and a
            // bonus of 0.20 give line = 1 − 0.9 × 0.8 = 0.28 and total = 1 − 0.9 × 0.72 = 0.352,
            // then rounded to the DiscountPrecision setting.
            return (1 - (1 - globalDiscount) * (1 - lineDiscount))
                .Round(ApplicationContext.Current.GetSetting<byte>("DiscountPrecision", false));
        }

        public IEnumerable<int> GetAppliedDiscountProducts()
        {
            // Gathers each distinct discount product from the applied discounts and from the
            // promotion bonus; a line with none of them returns an empty list.
            var discountProducts = new List<int>();

            discountProducts.AddRangeUnique(DiscountsInfo.Where(d => d.ProductID.HasValue).Select(d => d.ProductID.Value));

            var bonusInfo = GetPromotionBonusInfo();

            if (bonusInfo?.ProductID != null)
                discountProducts.AddUnique(bonusInfo.ProductID.Value);

            return discountProducts;
        }

        public AppliedDiscountResult TryApplyLineDiscount(DiscountInfo discount, decimal? proposedBonusValue, decimal maxDiscountPercent, ref byte position, out bool maxDiscountExceeded)
        {
            maxDiscountExceeded = false;

            var result = AppliedDiscountResult.None;
            AppliedDiscountResult appliedResult;

            // Any earlier application of the same discount is removed first, which also takes back
            // its rebate units, so the discount is never counted twice.
            if (IsDiscountApplied(discount, out appliedResult))
                RemoveDiscount(discount);

            var bonusPercent = GetPromotionBonusLink()?.Percent ?? decimal.Zero;

            // A line with no price, or whose promotion bonus already takes 100%, gets no line
            // discount and returns None.
            if (Price > decimal.Zero && bonusPercent < decimal.One)
            {
                // Rebate discounts value the full basic quantity; other discounts leave out units
                // already given as rebate when they compute the link's monetary value.
                var lineQuantity = BasicQuantity - (discount.IsRebate ? decimal.Zero : BasicRebate);

                // Only details eligible for this product are tried, in position order. The first
                // well-defined detail whose conditions hold decides the outcome, whether or not
                // its bonus fits.
                foreach (var discountDetail in discount.Details
                    .Where(d => d.IsEligibleFor(_product))
                    .OrderBy(d => d.Position))
                {
                    int counter;

                    if (discount.IsWellDefined(discountDetail) && discountDetail.ValidateConditions(BasicQuantity, GetValueWithoutDiscount(BasicQuantity), out counter))
                    {
                        // Iteration multiplies only quantity or value bonuses; percent bonuses and
                        // non-iterative discounts use a counter of 1.
                        counter = discount.IsIterative && discountDetail.BonusType != DiscountBonusType.Percent ? counter : 1;

                        // A bonus value proposed by the caller is kept only for the detail
                        // recorded in appliedResult; any other detail falls back to its own bonus.
                        if (appliedResult.DiscountDetailID != discountDetail.ID)
                            proposedBonusValue = null;

                        decimal resultedPercent;
                        decimal? resultedQuantity;

                        if (TryApplyLineDiscountDetail(discountDetail, ref proposedBonusValue, counter, BasicQuantity, GetValueWithoutDiscount(BasicQuantity), maxDiscountPercent, out resultedPercent, out resultedQuantity))
                        {
                            // Rebate discounts add free units through the BasicRebate setter,
                            // which also updates the product; only a quantity bonus fills
                            // resultedQuantity.
                            if (discount.IsRebate)
                                BasicRebate += resultedQuantity.Value;

                            // Discounts that need approval are marked Default. Otherwise a
                            // proposed bonus above MaxBonus, with LastBonus set, is marked
                            // LimitOverflow.
                            var derogation = discount.NeedsDerogation
                                ? DiscountDerogation.Default
                                : DiscountDerogation.None;

                            if (derogation == DiscountDerogation.None)
                            {
                                if (proposedBonusValue.HasValue && discountDetail.LastBonus.HasValue)
                                    if (proposedBonusValue.Value > discountDetail.MaxBonus.GetValueOrDefault() && discountDetail.MaxBonus.HasValue)
                                        derogation = DiscountDerogation.LimitOverflow;
                            }

                            // The link stores the percent and what that percent is worth on the
                            // line, e.g. a line quantity of 8 at price 12.50 is 100.00, so a
                            // percent of 0.10 is worth 10.00.
                            AddDiscountDetailLink(discountDetail.ID, position,
                                discount.IsRebate ? DiscountMarkOutMode.Rebate : DiscountMarkOutMode.None,
                                resultedPercent, GetValueWithoutDiscount(lineQuantity, resultedPercent),
                                resultedQuantity, counter, proposedBonusValue.HasValue, derogation);

                            // Must follow AddDiscountDetailLink, because the discount info copies
                            // its figures from the link just written.
                            AddDiscountInfo(discount.ID, discountDetail.ID, discount.DiscountProductID);

                            result = new AppliedDiscountResult(discountDetail.ID, resultedPercent, counter, proposedBonusValue);

                            break;
                        }

                        // Reached when the first qualifying detail gives a percent below zero or
                        // above maxDiscountPercent; no later detail is tried.
                        maxDiscountExceeded = true;

                        break;
                    }
                }
            }

            return result;
        }

        private bool TryApplyLineDiscountDetail(DiscountDetailInfo discountDetail, ref decimal? proposedBonusValue, int counter, decimal potentialQuantity, decimal potentialValue, decimal maxDiscountPercent, out decimal resultedPercent, out decimal? resultedQuantity)
        {
            resultedPercent = default(decimal);
            resultedQuantity = default(decimal?);

            // When both limits exist, a proposed value is discarded if it is below MinBonus or
            // above LastBonus (or else MaxBonus) times counter, e.g. limits 1 to 5 with counter 2
            // accept up to 10.
            if (proposedBonusValue.HasValue)
                if (discountDetail.MinBonus.HasValue && discountDetail.MaxBonus.HasValue)
                    if (proposedBonusValue.Value < discountDetail.MinBonus.Value || proposedBonusValue > (discountDetail.LastBonus ?? discountDetail.MaxBonus.Value) * counter)
                        proposedBonusValue = null;

            switch (discountDetail.BonusType)
            {
                case DiscountBonusType.Percent:
                    resultedPercent = proposedBonusValue ?? discountDetail.Bonus;
                    break;

                case DiscountBonusType.Quantity:
                    // Free units per counter become a share of the line, e.g. a bonus of 2 with
                    // counter 3 on 60 units gives 6 units and a percent of 0.10.
                    resultedQuantity = proposedBonusValue ?? discountDetail.Bonus * counter;
                    resultedPercent = resultedQuantity.Value / potentialQuantity;
                    break;

                case DiscountBonusType.Value:
                    // A money bonus becomes a share of the undiscounted value, e.g. 5.00 × 2 on
                    // 100.00 gives 0.10.
                    decimal resultedValue = proposedBonusValue ?? discountDetail.Bonus * counter;
                    resultedPercent = resultedValue / potentialValue;
                    break;
            }
            
            // The result counts only within zero to maxDiscountPercent inclusive; the out
            // parameters are still filled when it returns false.
            return resultedPercent >= decimal.Zero && resultedPercent <= maxDiscountPercent;
        }

        public bool IsDiscountApplied(DiscountInfo discount, out AppliedDiscountResult appliedResult)
        {
            appliedResult = AppliedDiscountResult.None;
            // Matches by detail ID: the first link that belongs to any detail of the discount is
            // reported with its percent, counter and modified bonus value.
            var discountDetailIDs = discount.Details.Select(d => d.ID).ToList();

            foreach (var link in DiscountDetailLinks)
            {
                if (discountDetailIDs.Contains(link.DiscountDetailID))
                {
                    appliedResult = new AppliedDiscountResult(
                        link.DiscountDetailID,
                        link.Percent,
                        link.Counter,
                        link.GetModifiedBonusValue(discount.Details.First(d => d.ID == link.DiscountDetailID).BonusType));

                    return true;
                }
            }

            return false;
        }

        public bool IsDiscountApplied(DiscountInfo discount)
        {
            // Same detail-ID match as the overload above, without building the result.
            var discountDetailIDs = discount.Details.Select(d => d.ID).ToList();

            return DiscountDetailLinks.Any(link => discountDetailIDs.Contains(link.DiscountDetailID));
        }

        public void RemoveDiscount(DiscountInfo discount)
        {
            // Removes the link of every detail; RemoveDiscountInfo runs once per detail but finds
            // the info entry only the first time.
            foreach (var detail in discount.Details)
                RemoveDiscount(discount.ID, detail.ID);
        }

        public void RemoveDiscount(int discountID, int discountDetailID)
        {
            // The link goes first so its rebate units are taken back before the info entry is
            // removed.
            RemoveDiscountDetailLink(discountDetailID);
            RemoveDiscountInfo(discountID);
        }

        public void RemoveAppliedDiscounts()
        {
            // ToDictionary snapshots the pairs before the loop removes entries; it relies on
            // AddDiscountInfo keeping one info per DiscountID, since a duplicate key would throw.
            foreach (var discount in DiscountsInfo.ToDictionary(d => d.DiscountID, d => d.DiscountDetailID))
                RemoveDiscount(discount.Key, discount.Value);
        }

        public void AddDiscountDetailLink(int discountDetailID, byte position, DiscountMarkOutMode markOut, decimal percent, decimal value, decimal? quantity, int counter, bool modified, DiscountDerogation derogation)
        {
            // Upsert keyed by discount detail ID: an existing link is overwritten in place, and a
            // new one is added at the end.
            var discountDetailLink = DiscountDetailLinks.GetByDiscountDetailID(discountDetailID);
            var addNew = false;

            if (discountDetailLink == null)
            {
                discountDetailLink = UDetailDiscountDetailLink.CreateNew();
                addNew = true;
            }

            // Field-level notifications are suppressed while the link is rewritten; only adding a
            // new link raises ListChanged on the collection.
            discountDetailLink.SuppressChangeNotifications = true;
            discountDetailLink.DiscountDetailID = discountDetailID;
            discountDetailLink.Position = position;
            discountDetailLink.Percent = percent;
            discountDetailLink.Quantity = quantity;
            discountDetailLink.Value = value;
            discountDetailLink.MarkOut = markOut;
            discountDetailLink.Counter = counter;
            discountDetailLink.Modified = modified;
            discountDetailLink.Derogation = derogation;
            discountDetailLink.SuppressChangeNotifications = false;

            if (addNew) DiscountDetailLinks.Add(discountDetailLink);
        }

        private void RemoveDiscountDetailLink(int discountDetailID)
        {
            var discountDetailLink = DiscountDetailLinks.GetByDiscountDetailID(discountDetailID);

            if (discountDetailLink != null)
            {
                // A rebate link gave free units, so its quantity is taken back out of BasicRebate,
                // which updates the product as well.
                if (discountDetailLink.MarkOut == DiscountMarkOutMode.Rebate)
                    BasicRebate -= discountDetailLink.Quantity.Value;

                DiscountDetailLinks.Remove(discountDetailLink);
            }
        }

        public void ImportDiscounts(UDetail detail)
        {
            // Adds the other line's link and info objects as they are, with no check for entries
            // already present here.
            foreach (var link in detail.DiscountDetailLinks)
                DiscountDetailLinks.Add(link);

            foreach (var info in detail.DiscountsInfo)
                DiscountsInfo.Add(info);
        }

        public void AddDiscountInfo(int discountID, int discountDetailID, int? discountProductID)
        {
            // Requires the link for discountDetailID to exist, since Position, Percent, Quantity,
            // Value, MarkOut and Counter are copied from it.
            var discountDetailLink = DiscountDetailLinks.GetByDiscountDetailID(discountDetailID);
            // Keyed by DiscountID, so each discount has at most one info entry even when it has
            // several details.
            var discountInfo = DiscountsInfo.FirstOrDefault(d => d.DiscountID == discountID);
            var addNew = false;

            if (discountInfo == null)
            {
                discountInfo = UDetailDiscountInfo.CreateNew();
                addNew = true;
            }

            discountInfo.SuppressChangeNotifications = true;
            discountInfo.DiscountID = discountID;
            discountInfo.Position = discountDetailLink.Position;
            discountInfo.Percent = discountDetailLink.Percent;
            discountInfo.Quantity = discountDetailLink.Quantity;
            discountInfo.Value = discountDetailLink.Value;
            discountInfo.MarkOut = discountDetailLink.MarkOut;
            discountInfo.Counter = discountDetailLink.Counter;
            discountInfo.ProductID = discountProductID;
            discountInfo.DiscountDetailID = discountDetailID;
            discountInfo.SuppressChangeNotifications = false;

            if (addNew)
                DiscountsInfo.Add(discountInfo);
        }

        private void RemoveDiscountInfo(int discountID)
        {
            var discountInfo = DiscountsInfo.FirstOrDefault(d => d.DiscountID == discountID);

            if (discountInfo != null)
                DiscountsInfo.Remove(discountInfo);
        }

        internal void AddPriceDiscountInfo(decimal discount)
        {
            // Created lazily: a New line gets a new record, and a stored line reuses its stored
            // record or a new one if none exists.
            if (_priceDiscountInfo == null)
            {
                if (State == ObjectState.New)
                    _priceDiscountInfo = UDetailPriceDiscount.CreateNew();
                else
                    _priceDiscountInfo = UDetailPriceDiscount.GetByUDetailID(ID) ?? UDetailPriceDiscount.CreateNew();
            }

            _priceDiscountInfo.SuppressChangeNotifications = true;
            // Snapshots the line's current currency, prices and the given discount; SaveComplete
            // writes the saved line's ID into UDetailID again before saving it.
            _priceDiscountInfo.UDetailID = this.ID;
            _priceDiscountInfo.CurrencyID = this.CurrencyID;
            _priceDiscountInfo.CurrencyPrice = this.CurrencyPrice;
            _priceDiscountInfo.Price = this.Price;
            _priceDiscountInfo.Discount = discount;
            _priceDiscountInfo.SuppressChangeNotifications = false;

            // Marks the line itself dirty, since the price discount record belongs to it.
            State = ObjectState.Dirty;
        }

        internal UDetailPriceDiscount GetPriceDiscountInfo()
        {
            // Returns only what is already in memory; unlike the lazy properties, it never loads
            // from the database.
            return _priceDiscountInfo;
        }

        public IEnumerable<UDetailDiscountInfo> GetDiscountsInfo()
        {
            return DiscountsInfo.AsEnumerable();
        }

        internal decimal GetValueWithoutDiscount(decimal quantity)
        {
            // Full value with no discount; a percentage of 1 only repeats the rounding.
            return GetValueWithoutDiscount(quantity, 1.0M);
        }

        internal decimal GetValueWithoutDiscount(decimal quantity, decimal percentage)
        {
            // Rounds twice, first the plain value and then its share, e.g. 3 × 3.333 = 9.999
            // becomes 10.00, and 10% of it is 1.00.
            return ((quantity * Price).Round(ApplicationContext.Current.DefaultCurrency.Precision) * percentage)
                .Round(ApplicationContext.Current.DefaultCurrency.Precision);
        }

        internal void FixDiscountLinkValues(bool hasDiscountProducts = false)
        {
            // The quantity is net of the line rebate and of the promotion rebate, except for a
            // quantity bonus of a value-bonus promotion, which the None pass values as money
            // instead.
            var lineQuantity = BasicQuantity - GetTotalRebate(basicRebate: true, includePromotionValueBonus: !IsPromotionRebateValueBonus());
            var remainingValue = GetValueWithoutDiscount(lineQuantity);

            // The passes run in the order None, Grouped, Revealed and share remainingValue, so
            // each later pass works on what the earlier ones left.
            FixDiscountLinkValues(DiscountMarkOutMode.None, hasDiscountProducts, lineQuantity, ref remainingValue);
            FixDiscountLinkValues(DiscountMarkOutMode.Grouped, hasDiscountProducts, lineQuantity, ref remainingValue);
            FixRevealedDiscountLinkValues(ref remainingValue);
        }

        private void FixDiscountLinkValues(DiscountMarkOutMode markOut, bool hasDiscountProducts, decimal lineQuantity, ref decimal remainingValue)
        {
            var globalCascading = ApplicationContext.Current.GetSetting("GlobalDiscountCascading", false);
            var lineCascading = ApplicationContext.Current.GetSetting("LineDiscountCascading", false);
            
            // Tracks the running discounted unit price, which only the price-based branch below
            // uses.
            var price = Price;
            var bonusInfo = GetPromotionBonusInfo();

            // The promotion bonus is valued first: in its own mark-out pass, or in the None pass
            // when it is a rebate bonus of a value-bonus promotion.
            if (bonusInfo != null && (bonusInfo.MarkOut == markOut || markOut == DiscountMarkOutMode.None && bonusInfo.MarkOut == DiscountMarkOutMode.Rebate && IsPromotionRebateValueBonus()))
            {
                decimal bonusValue;

                // With discount products, the value comes from a rounded discounted unit price, so
                // the remainder equals price × quantity exactly; e.g. price 10.00, bonus 0.125 and
                // 3 units give price 8.75 and bonus value 30.00 − 26.25 = 3.75.
                if (markOut == DiscountMarkOutMode.None && hasDiscountProducts)
                {
                    // fix the put out line price
                    price = (Price * (decimal.One - bonusInfo.Percent)).Round(ApplicationContext.Current.DefaultCurrency.Precision);
                    bonusValue = remainingValue - (price * lineQuantity).Round(ApplicationContext.Current.DefaultCurrency.Precision);
                }
                else
                    bonusValue = (remainingValue * bonusInfo.Percent).Round(ApplicationContext.Current.DefaultCurrency.Precision);

                // The same value goes to the bonus info and, when one exists, to the bonus link.
                bonusInfo.Value = bonusValue;

                var bonusLink = GetPromotionBonusLink();

                if (bonusLink != null)
                    bonusLink.Value = bonusValue;

                remainingValue -= bonusValue;
            }

            decimal globalValue = 0, globalPercent = 0, lineValue = 0;
            var lastLinePrice = price;

            // Global discounts of this mark-out, in position order.
            var globalDiscountInfos = DiscountsInfo.Where(d => d.MarkOut == markOut && d.Position <= 100).OrderBy(d => d.Position);

            foreach (var discountInfo in globalDiscountInfos)
            {
                decimal discountValue;

                // In the price-based branch the unit price compounds when global cascading is on;
                // otherwise each discount starts from the price before the global discounts.
                if (markOut == DiscountMarkOutMode.None && hasDiscountProducts)
                {
                    // fix the put out line price
                    price = ((globalCascading ? price : lastLinePrice) * (decimal.One - discountInfo.Percent)).Round(ApplicationContext.Current.DefaultCurrency.Precision);
                    discountValue = remainingValue - (price * lineQuantity).Round(ApplicationContext.Current.DefaultCurrency.Precision);
                }
                else
                    discountValue = (remainingValue * discountInfo.Percent).Round(ApplicationContext.Current.DefaultCurrency.Precision);

                discountInfo.Value = discountValue;

                var discountDetailLink = DiscountDetailLinks.GetByDiscountDetailID(discountInfo.DiscountDetailID);

                if (discountDetailLink != null)
                    discountDetailLink.Value = discountValue;

                globalValue += discountValue;

                // Cascading reduces the base after each discount, so 100.00 with two 10% discounts
                // gives 10.00 and then 9.00. Additive discounts both take 10.00 from the same base
                // and are subtracted after the loop.
                if (globalCascading)
                    remainingValue -= discountValue;
                else
                    globalPercent += discountInfo.Percent;
            }

            if (!globalCascading)
            {
                remainingValue -= globalValue;
                // In additive mode the unit price after the globals is the earlier price times one
                // minus their summed percent, unrounded, and it becomes the base for the line
                // discounts.
                price = lastLinePrice * (decimal.One - globalPercent);
            }

            lastLinePrice = price;

            // Line discounts (positions above 100) follow the same scheme, using the line
            // cascading setting and the price left by the global step.
            var lineDiscountInfos = DiscountsInfo.Where(d => d.MarkOut == markOut && d.Position > 100).OrderBy(d => d.Position);

            foreach (var discountInfo in lineDiscountInfos)
            {
                decimal discountValue;

                if (markOut == DiscountMarkOutMode.None && hasDiscountProducts)
                {
                    // fix the put out line price
                    price = ((lineCascading ? price : lastLinePrice) * (decimal.One - discountInfo.Percent)).Round(ApplicationContext.Current.DefaultCurrency.Precision);
                    discountValue = remainingValue - (price * lineQuantity).Round(ApplicationContext.Current.DefaultCurrency.Precision);
                }
                else
                    discountValue = (remainingValue * discountInfo.Percent).Round(ApplicationContext.Current.DefaultCurrency.Precision);

                discountInfo.Value = discountValue;

                var discountDetailLink = DiscountDetailLinks.GetByDiscountDetailID(discountInfo.DiscountDetailID);

                if (discountDetailLink != null)
                    discountDetailLink.Value = discountValue;

                lineValue += discountValue;

                if (lineCascading)
                    remainingValue -= discountValue;
            }

            // Additive line discounts are subtracted together once, leaving remainingValue for the
            // next mark-out pass.
            if (!lineCascading)
                remainingValue -= lineValue;
        }

        private void FixRevealedDiscountLinkValues(ref decimal remainingValue)
        {
            var globalCascading = ApplicationContext.Current.GetSetting("GlobalDiscountCascading", false);
            var lineCascading = ApplicationContext.Current.GetSetting("LineDiscountCascading", false);

            // Each discount product starts again from the value left after the None and Grouped
            // passes, so the revealed discounts of different products do not reduce each other.
            var initialRemainingValue = remainingValue;
            // Lists each distinct discount product that has revealed discounts, plus the bonus's
            // product.
            var discountProducts = DiscountsInfo.Where(d => d.MarkOut == DiscountMarkOutMode.Revealed && d.ProductID.HasValue).Select(d => d.ProductID.Value).Distinct().ToList();
            var bonusInfo = GetPromotionBonusInfo();

            if (bonusInfo?.ProductID != null)
                discountProducts.AddUnique(bonusInfo.ProductID.Value);

            foreach (var discountProductId in discountProducts)
            {
                remainingValue = initialRemainingValue;

                // A revealed bonus for this product is valued first, as a plain share of the
                // remaining value.
                if (bonusInfo != null && bonusInfo.MarkOut == DiscountMarkOutMode.Revealed && bonusInfo.ProductID == discountProductId)
                {
                    var bonusValue = (remainingValue * bonusInfo.Percent).Round(ApplicationContext.Current.DefaultCurrency.Precision);

                    bonusInfo.Value = bonusValue;
                    
                    var bonusLink = GetPromotionBonusLink();
                    
                    if (bonusLink != null)
                        bonusLink.Value = bonusValue;

                    remainingValue -= bonusValue;
                }

                decimal globalValue = 0, lineValue = 0;

                var globalDiscountInfos = DiscountsInfo
                    .Where(d => d.MarkOut == DiscountMarkOutMode.Revealed && d.Position <= 100 && d.ProductID == discountProductId)
                    .OrderBy(d => d.Position);

                foreach (var discountInfo in globalDiscountInfos)
                {
                    // Revealed values are always a share of the remaining value; there is no
                    // price-based branch here.
                    var revealedValue = (remainingValue * discountInfo.Percent).Round(ApplicationContext.Current.DefaultCurrency.Precision);

                    discountInfo.Value = revealedValue;

                    var discountDetailLink = DiscountDetailLinks.GetByDiscountDetailID(discountInfo.DiscountDetailID);

                    if (discountDetailLink != null)
                        discountDetailLink.Value = revealedValue;

                    globalValue += revealedValue;

                    if (globalCascading)
                        remainingValue -= revealedValue;
                }

                if (!globalCascading)
                    remainingValue -= globalValue;

                var lineDiscountInfos = DiscountsInfo
                    .Where(d => d.MarkOut == DiscountMarkOutMode.Revealed && d.Position > 100 && d.ProductID == discountProductId)
                    .OrderBy(d => d.Position);

                foreach (var discountInfo in lineDiscountInfos)
                {
                    var revealedValue = (remainingValue * discountInfo.Percent).Round(ApplicationContext.Current.DefaultCurrency.Precision);

                    discountInfo.Value = revealedValue;

                    var discountDetailLink = DiscountDetailLinks.GetByDiscountDetailID(discountInfo.DiscountDetailID);

                    if (discountDetailLink != null)
                        discountDetailLink.Value = revealedValue;

                    lineValue += revealedValue;

                    if (lineCascading)
                        remainingValue -= revealedValue;
                }

                if (!lineCascading)
                    remainingValue -= lineValue;
            }
        }

        public void ImportEmployeeStock(UDetail detail)
        {
            // Hands the other line's employee stock to this line's product, loading this product
            // first if needed.
            Product.AssignEmployeeStock(detail.Product);
        }

        /// <summary>
        /// Rebuilds the measure unit links from the product for the header's side; without a header
        /// nothing changes, and without a product the links are emptied.
        /// </summary>
        private void UpdateMeasureUnitLinks()
        {
            // the product may be null when the lookup editor bug was fired
            if (_product == null)
            {
                MeasureUnitLinks.Clear();
            }
            else if (_uHeader != null)
            {
                _product.SetMeasureUnitLinks(this, !_uHeader.Main);
            }
        }

        internal void AddMeasureUnitLink(int measureUnitID, decimal quantity)
        {
            // Upsert keyed by measure unit ID: an existing link gets the new quantity, and
            // otherwise a new link is added.
            var measureUnitLink = MeasureUnitLinks.GetByID(measureUnitID);
            var addNew = false;

            if (measureUnitLink == null)
            {
                measureUnitLink = UDetailMeasureUnitLink.CreateNew();
                addNew = true;
            }

            measureUnitLink.SuppressChangeNotifications = true;
            measureUnitLink.MeasureUnitID = measureUnitID;
            measureUnitLink.Quantity = quantity;
            measureUnitLink.SuppressChangeNotifications = false;

            if (addNew)
                MeasureUnitLinks.Add(measureUnitLink);
        }

        internal void RemoveMeasureUnitLinks(int[] skippedMeasureUnitIDs)
        {
            // With a list, removes every link whose unit is not listed, working on a ToList
            // snapshot. With null, clears the links only if they are loaded, so nothing is loaded
            // just to be emptied.
            if (skippedMeasureUnitIDs != null)
            {
                foreach (var link in MeasureUnitLinks.Where(l => Array.IndexOf(skippedMeasureUnitIDs, l.MeasureUnitID) == -1).ToList())
                    MeasureUnitLinks.Remove(link);
            }
            else if (_measureUnitLinks != null)
                _measureUnitLinks.Clear();
        }

        internal Dictionary<int, decimal> GetMeasureUnitLinks()
        {
            // One entry per measure unit; AddMeasureUnitLink keeps units unique, which
            // ToDictionary needs.
            return MeasureUnitLinks.ToDictionary(link => link.MeasureUnitID, link => link.Quantity);
        }

        private void AddPromotionConditionLink(PromotionConditionInfo conditionInfo, UDetailPromotionConditionLink.Content content)
        {
            // Reuses the loaded link: a deleted one is revived through RejectChanges and a missing
            // one is created, then all fields are overwritten and the line is marked dirty.
            _promotionConditionLink = PromotionConditionLink;

            if (_promotionConditionLink == null)
                _promotionConditionLink = UDetailPromotionConditionLink.CreateNew();
            else if (_promotionConditionLink.State == ObjectState.Deleted)
                _promotionConditionLink.RejectChanges();

            _promotionConditionLink.SuppressChangeNotifications = true;
            _promotionConditionLink.UDetailID = this.ID;
            _promotionConditionLink.PromotionID = conditionInfo.PromotionID;
            _promotionConditionLink.PromotionConditionID = conditionInfo.ID;
            _promotionConditionLink.SetContent(content);
            _promotionConditionLink.SuppressChangeNotifications = false;

            State = ObjectState.Dirty;
        }

        private void AddPromotionBonusLink(PromotionBonusInfo bonusInfo, UDetailPromotionBonusLink.Content content)
        {
            // Same reuse-and-revive rule as the condition link.
            _promotionBonusLink = PromotionBonusLink;

            if (_promotionBonusLink == null)
                _promotionBonusLink = UDetailPromotionBonusLink.CreateNew();
            else if (_promotionBonusLink.State == ObjectState.Deleted)
                _promotionBonusLink.RejectChanges();

            // Sets the promotion rebate cache directly: the content quantity for a quantity bonus,
            // and zero otherwise.
            _basicPromotionRebate = bonusInfo.BonusType == PromotionBonusType.Quantity ? content.Quantity : decimal.Zero;

            _promotionBonusLink.SuppressChangeNotifications = true;
            _promotionBonusLink.UDetailID = this.ID;
            _promotionBonusLink.PromotionID = bonusInfo.PromotionID;
            _promotionBonusLink.PromotionBonusID = bonusInfo.ID;
            _promotionBonusLink.SetContent(content);
            _promotionBonusLink.SuppressChangeNotifications = false;

            State = ObjectState.Dirty;
        }

        private void AddPromotionBonusInfo(PromotionBonusInfo bonusInfo, int? discountProductID)
        {
            // Must run after AddPromotionBonusLink, because percent, value, quantity, counter and
            // mark-out are copied from PromotionBonusLink.
            _promotionBonusInfo = PromotionBonusInfo;

            if (_promotionBonusInfo == null)
                _promotionBonusInfo = UDetailPromotionBonusInfo.CreateNew();
            else if (_promotionBonusInfo.State == ObjectState.Deleted)
                _promotionBonusInfo.RejectChanges();

            _promotionBonusInfo.SuppressChangeNotifications = true;
            _promotionBonusInfo.UDetailID = this.ID;
            _promotionBonusInfo.PromotionID = bonusInfo.PromotionID;
            _promotionBonusInfo.Percent = PromotionBonusLink.Percent;
            _promotionBonusInfo.Value = PromotionBonusLink.Value;
            _promotionBonusInfo.Quantity = PromotionBonusLink.Quantity;
            _promotionBonusInfo.Counter = PromotionBonusLink.Counter;
            _promotionBonusInfo.MarkOut = PromotionBonusLink.MarkOut;
            _promotionBonusInfo.ProductID = discountProductID;
            _promotionBonusInfo.PromotionBonusID = bonusInfo.ID;
            _promotionBonusInfo.SuppressChangeNotifications = false;

            State = ObjectState.Dirty;
        }

        public void ApplyPromotion(PromotionInfo promotionInfo, int? conditionID, UPromotionConditionProduct conditionPromotionProduct, UDetailPromotionConditionLink.Content conditionLinkContent,
            int? bonusID, UPromotionBonusProduct bonusPromotionProduct, int counter, decimal overallBonusEvaluationValue)
        {
            // The condition info is looked up only when a condition ID is given, and a condition
            // link is written only for non-empty content.
            var conditionInfo = conditionID.HasValue ? promotionInfo.GetConditionInfo(conditionID.Value) : null;

            if (conditionLinkContent != UDetailPromotionConditionLink.Content.Empty)
                AddPromotionConditionLink(conditionInfo, conditionLinkContent);

            var bonusInfo = bonusID.HasValue ? promotionInfo.GetBonusInfo(bonusID.Value) : null;

            int proposedMeasureUnitID;
            decimal proposedQuantity;

            // Finds a measure unit and quantity that hold both the condition and the bonus units,
            // then writes them to the product's main or retail quantity.
            EvaluateProposedPromotionProducts(conditionInfo, conditionPromotionProduct, bonusInfo, bonusPromotionProduct, out proposedMeasureUnitID, out proposedQuantity);

            this.Product.MeasureUnitID = proposedMeasureUnitID;

            if (_uHeader.Main)
                this.Product.Quantity = proposedQuantity;
            else
                this.Product.RetailQuantity = proposedQuantity;

            // An exclusive promotion removes every applied discount before the line is recomputed.
            if (promotionInfo.IsExclusive)
                RemoveAppliedDiscounts();

            // Compute(true) first pulls the new quantity from the product, so the bonus below is
            // evaluated on the updated BasicQuantity and Value; Compute(false) then folds the
            // bonus into Discount and Value.
            Compute(true);

            if (bonusInfo != null)
            {
                EvaluatePromotionBonus(bonusInfo, bonusPromotionProduct, counter, overallBonusEvaluationValue);

                AddPromotionBonusInfo(bonusInfo, promotionInfo.DiscountProductID);

                Compute(false);
            }
        }

        private void EvaluateProposedPromotionProducts(PromotionConditionInfo conditionInfo, UPromotionConditionProduct conditionProduct,
            PromotionBonusInfo bonusInfo, UPromotionBonusProduct bonusProduct, out int proposedMeasureUnitID, out decimal proposedQuantity)
        {
            proposedMeasureUnitID = 0;
            proposedQuantity = default(decimal);

            if (conditionInfo != null && bonusInfo != null)
            {
                // A unit given on the promotion wins over the product's current unit, and the
                // bonus falls back to the condition's unit.
                int conditionProductMeasureUnitID = conditionInfo.MeasureUnitID ?? conditionProduct.MeasureUnitID;
                int bonusProductMeasureUnitID = bonusInfo.MeasureUnitID ?? conditionProductMeasureUnitID;

                // When both sides agree on a unit it is kept; otherwise the condition product's
                // base unit is used as common ground.
                proposedMeasureUnitID = conditionProductMeasureUnitID == bonusProductMeasureUnitID
                    ? conditionProductMeasureUnitID : conditionProduct.BaseMeasureUnit.ID;

                decimal quantityFromConditionPromo;
                int measureUnitFromConditionPromo;

                EvaluateProposedPromotionProductQuantity(conditionProduct, ref proposedMeasureUnitID, out proposedQuantity,
                    out quantityFromConditionPromo, out measureUnitFromConditionPromo);

                decimal quantityFromBonusPromo;
                int measureUnitFromBonusPromo;

                // The second call may overwrite proposedQuantity and, through ref, switch
                // proposedMeasureUnitID to the base unit; the final quantity is worked out again
                // below.
                EvaluateProposedPromotionProductQuantity(bonusProduct, ref proposedMeasureUnitID, out proposedQuantity,
                    out quantityFromBonusPromo, out measureUnitFromBonusPromo);

                var originalQuantity = proposedMeasureUnitID == conditionProduct.BaseMeasureUnit.ID
                    ? conditionProduct.BasicOriginalQuantity : conditionProduct.ConvertOriginalQuantity(proposedMeasureUnitID);

                quantityFromConditionPromo = ProductMeasureUnitInfo.ConvertQuantity(quantityFromConditionPromo,
                    ((IPromotionProductBO)conditionProduct).ID, measureUnitFromConditionPromo, proposedMeasureUnitID);

                quantityFromBonusPromo = ProductMeasureUnitInfo.ConvertQuantity(quantityFromBonusPromo,
                    ((IPromotionProductBO)bonusProduct).ID, measureUnitFromBonusPromo, proposedMeasureUnitID);

                // Quantity bonuses add the free units to the condition quantity, and other bonuses
                // take the larger one, never below the original. E.g. condition 6, bonus 2 and
                // original 5 give 8 for a quantity bonus and 6 otherwise.
                proposedQuantity = bonusInfo.BonusType == PromotionBonusType.Quantity
                    ? Math.Max(originalQuantity, quantityFromConditionPromo + quantityFromBonusPromo)
                    : Math.Max(originalQuantity, Math.Max(quantityFromConditionPromo, quantityFromBonusPromo));
            }
            else if (conditionInfo != null)
            {
                // Only a condition is present, so unit and quantity come from the condition
                // product alone.
                proposedMeasureUnitID = conditionInfo.MeasureUnitID ?? conditionProduct.MeasureUnitID;

                decimal quantityFromConditionPromo;
                int measureUnitFromConditionPromo;

                EvaluateProposedPromotionProductQuantity(conditionProduct, ref proposedMeasureUnitID, out proposedQuantity,
                    out quantityFromConditionPromo, out measureUnitFromConditionPromo);
            }
            else if (bonusInfo != null)
            {
                // Only a bonus is present, so unit and quantity come from the bonus product alone.
                proposedMeasureUnitID = bonusInfo.MeasureUnitID ?? bonusProduct.MeasureUnitID;

                decimal quantityFromBonusPromo;
                int measureUnitFromBonusPromo;

                EvaluateProposedPromotionProductQuantity(bonusProduct, ref proposedMeasureUnitID, out proposedQuantity,
                    out quantityFromBonusPromo, out measureUnitFromBonusPromo);
            }
        }

        private void EvaluateProposedPromotionProductQuantity(IPromotionProductBO promotionProduct,
            ref int proposedMeasureUnitID, out decimal proposedQuantity,
            out decimal quantityFromPromo, out int measureUnitFromPromo)
        {
            decimal originalQuantity;
            int selectedMeasureUnitID;

            // Picks a unit in which both the current and the original quantity can be read: the
            // proposed unit if both convert, else the product's current unit, else its original
            // unit, else the base unit.
            if (proposedMeasureUnitID != promotionProduct.BaseMeasureUnitID)
            {
                if (!promotionProduct.IsOriginalQuantityConvertible(proposedMeasureUnitID) || !promotionProduct.IsQuantityConvertible(proposedMeasureUnitID))
                {
                    if (promotionProduct.IsOriginalQuantityConvertible(promotionProduct.MeasureUnitID))
                    {
                        originalQuantity = promotionProduct.ConvertOriginalQuantity(promotionProduct.MeasureUnitID);
                        quantityFromPromo = promotionProduct.Quantity;
                        selectedMeasureUnitID = promotionProduct.MeasureUnitID;
                    }
                    else if (promotionProduct.IsQuantityConvertible(promotionProduct.OriginalMeasureUnitID))
                    {
                        originalQuantity = promotionProduct.OriginalQuantity;
                        quantityFromPromo = promotionProduct.ConvertQuantity(promotionProduct.OriginalMeasureUnitID);
                        selectedMeasureUnitID = promotionProduct.OriginalMeasureUnitID;
                    }
                    else
                    {
                        originalQuantity = promotionProduct.BasicOriginalQuantity;
                        quantityFromPromo = promotionProduct.BasicQuantity;
                        selectedMeasureUnitID = promotionProduct.BaseMeasureUnitID;
                    }
                }
                else
                {
                    originalQuantity = promotionProduct.ConvertOriginalQuantity(proposedMeasureUnitID);
                    quantityFromPromo = promotionProduct.ConvertQuantity(proposedMeasureUnitID);
                    selectedMeasureUnitID = proposedMeasureUnitID;
                }
            }
            else
            {
                originalQuantity = promotionProduct.BasicOriginalQuantity;
                quantityFromPromo = promotionProduct.BasicQuantity;
                selectedMeasureUnitID = promotionProduct.BaseMeasureUnitID;
            }

            // Reports the unit that quantityFromPromo is expressed in, so the caller can convert
            // it later.
            measureUnitFromPromo = selectedMeasureUnitID;

            // The larger of the two quantities is converted into the proposed unit; if that fails,
            // the basic quantities are used and the proposed unit becomes the base unit.
            if (ProductMeasureUnitInfo.IsQuantityConvertible(Math.Max(originalQuantity, quantityFromPromo), promotionProduct.ID, selectedMeasureUnitID, proposedMeasureUnitID))
                proposedQuantity = ProductMeasureUnitInfo.ConvertQuantity(Math.Max(originalQuantity, quantityFromPromo), promotionProduct.ID, selectedMeasureUnitID, proposedMeasureUnitID);
            else
            {
                proposedQuantity = Math.Max(promotionProduct.BasicOriginalQuantity, promotionProduct.BasicQuantity);
                proposedMeasureUnitID = promotionProduct.BaseMeasureUnitID;
            }
        }

        private void EvaluatePromotionBonus(PromotionBonusInfo bonusInfo, UPromotionBonusProduct bonusPromotionProduct, int counter, decimal overallBonusEvaluationValue)
        {
            decimal quantity = default(decimal);
            decimal value = default(decimal);
            decimal percent = default(decimal);
            var markOut = DiscountMarkOutMode.None;

            // Each bonus type fills percent, quantity and value from the line as just computed;
            // only a quantity bonus marks out as rebate.
            switch (bonusInfo.BonusType)
            {
                case PromotionBonusType.Percent:
                    percent = bonusInfo.Bonus;
                    quantity = BasicQuantity * percent;
                    value = Value * percent;
                    break;

                case PromotionBonusType.Quantity:
                    // Free units are capped at the line quantity, e.g. a line of 12 with a bonus
                    // product of 3 gives 3 units, percent 0.25 and a quarter of Value.
                    quantity = Math.Min(BasicQuantity, bonusPromotionProduct.BasicQuantity);
                    percent = quantity / BasicQuantity;
                    value = Value * percent;
                    markOut = DiscountMarkOutMode.Rebate;
                    break;

                case PromotionBonusType.Value:
                    // A money bonus is divided by the overall evaluated value and capped at 100%,
                    // e.g. 10.00 × 2 over 80.00 gives 0.25; an overall value of zero gives zero.
                    percent = overallBonusEvaluationValue == decimal.Zero ? decimal.Zero : Math.Min(decimal.One, bonusInfo.Bonus * counter / overallBonusEvaluationValue);
                    value = Value * percent;
                    quantity = BasicQuantity * percent;
                    break;
            }

            AddPromotionBonusLink(bonusInfo, new UDetailPromotionBonusLink.Content(value, quantity, percent, markOut, counter));
        }

        public UDetailPromotionConditionLink GetPromotionConditionLink()
        {
            var link = PromotionConditionLink;

            // A link marked deleted is treated as absent, so callers see only live links.
            return link == null || link.State == ObjectState.Deleted
                ? null
                : link;
        }

        public UDetailPromotionBonusLink GetPromotionBonusLink()
        {
            var link = PromotionBonusLink;

            return link == null || link.State == ObjectState.Deleted
                ? null
                : link;
        }

        public UDetailPromotionBonusInfo GetPromotionBonusInfo()
        {
            var info = PromotionBonusInfo;

            return info == null || info.State == ObjectState.Deleted
                ? null
                : info;
        }

        public bool IsPromotionApplied(int promotionID)
        {
            // True when the promotion is applied in either role, as condition or as bonus.
            return IsPromotionAppliedInCondition(promotionID)
                || IsPromotionAppliedInBonus(promotionID);
        }

        public bool IsPromotionBonusApplied(int promotionBonusID)
        {
            var link = GetPromotionBonusLink();

            return link != null && link.PromotionBonusID == promotionBonusID;
        }

        public bool IsPromotionAppliedInCondition(int promotionID)
        {
            var link = GetPromotionConditionLink();

            return link != null && link.PromotionID == promotionID;
        }

        public bool IsPromotionAppliedInBonus(int promotionID)
        {
            var link = GetPromotionBonusLink();

            return link != null && link.PromotionID == promotionID;
        }

        // WARNING! Assumes that the promotion was already applied to product.
        // When updateQuantity == true it skips to update basic quantity and damaged from product.
        internal void RemovePromotion(bool onlyFromBonus, bool updateQuantity)
        {
            // With updateQuantity, collects the promotion units to subtract from the product: the
            // condition quantity unless onlyFromBonus, plus the free units of a quantity bonus or
            // else the larger of the two. Non-quantity bonuses count as zero in restore mode.
            var promoQuantity = default(decimal);

            if (updateQuantity)
            {
                if (!onlyFromBonus)
                    promoQuantity = GetAppliedPromotionConditionQuantity(false);

                var bonusLink = GetPromotionBonusLink();

                if (bonusLink != null)
                {
                    // see ApplyPromotion from UDetail
                    // when merging logic, a value bonus is handled for conditon like a quantity bonus
                    var bonusPromoQuantity = GetAppliedPromotionBonusQuantity(forValidation: false, forRestore: true);

                    if (bonusLink.BonusInfo.BonusType == PromotionBonusType.Quantity)
                        promoQuantity += bonusPromoQuantity;
                    else
                        promoQuantity = Math.Max(promoQuantity, bonusPromoQuantity);
                }
            }

            // Acts on the field, so only a bonus link that is already loaded is marked deleted;
            // the promotion rebate cache is cleared so it is rebuilt on the next read.
            if (_promotionBonusLink != null)
            {
                _promotionBonusLink.SetDeleted();
                _basicPromotionRebate = default(decimal?);
            }

            GetPromotionBonusInfo()?.SetDeleted();

            // The condition link is kept when only the bonus is removed.
            if (!onlyFromBonus)
                _promotionConditionLink?.SetDeleted();

            if (updateQuantity)
            {
                var quantity = _uHeader.Main ? Product.Quantity : Product.RetailQuantity;

                // The subtraction is capped at the product's current quantity, so 4 promotion
                // units against a quantity of 3 remove only 3.
                if (promoQuantity > quantity)
                    promoQuantity = quantity;

                if (_uHeader.Main)
                    Product.Quantity -= promoQuantity;
                else
                    Product.RetailQuantity -= promoQuantity;
            }
        }

        public PromotionInfo GetAppliedPromotion()
        {
            // The condition link takes precedence; the bonus link is used only when no live
            // condition link exists.
            var conditionLink = GetPromotionConditionLink();

            if (conditionLink != null)
                return PromotionInfo.GetByID(conditionLink.PromotionID);

            var bonusLink = GetPromotionBonusLink();

            if (bonusLink != null)
                return PromotionInfo.GetByID(bonusLink.PromotionID);

            return null;
        }

        private decimal GetAppliedPromotionConditionQuantity(bool forValidation)
        {
            decimal quantity = default(decimal);
            var link = GetPromotionConditionLink();

            if (link != null)
            {
                // When validating a value condition the quantity rounds up, so a partial unit
                // counts as a whole one.
                var rounding = MathRounding.ByPrecision;

                if (forValidation && PromotionInfo.GetByID(link.PromotionID).GetConditionInfo(link.PromotionConditionID).ConditionType == PromotionConditionType.Value)
                    rounding = MathRounding.Ceiling;

                quantity = Product.ConvertFromBasicQuantity(link.Quantity, rounding);
            }

            return quantity;
        }

        private decimal GetAppliedPromotionBonusQuantity(bool forValidation, bool forRestore)
        {
            decimal bonusQuantity = default(decimal);
            var bonusLink = GetPromotionBonusLink();

            if (bonusLink != null)
            {
                // see ApplyPromotion from UDetail
                // when merging logic, a value bonus is handled for conditon like a quantity bonus
                var bonusType = bonusLink.BonusInfo.BonusType;

                // Non-quantity bonuses count as one product unit for validation and as zero when
                // restoring; quantity bonuses convert their free units from basic.
                bonusQuantity = forValidation && bonusType != PromotionBonusType.Quantity
                            ? Product.GetUnitQuantity()
                            : forRestore && bonusType != PromotionBonusType.Quantity
                                ? decimal.Zero
                                : Product.ConvertFromBasicQuantity(bonusLink.Quantity);
            }

            return bonusQuantity;
        }

        public decimal GetAppliedPromotionQuantity()
        {
            // Validation view: the condition quantity plus the free units of a quantity bonus, or
            // the larger of the two for other bonus types.
            var promoQuantity = GetAppliedPromotionConditionQuantity(true);

            var bonusLink = GetPromotionBonusLink();

            if (bonusLink != null)
            {
                var promoBonusQuantity = GetAppliedPromotionBonusQuantity(true, false);

                // see ApplyPromotion from UDetail
                // when merging logic, a value bonus is handled for conditon like a quantity bonus
                if (bonusLink.BonusInfo.BonusType == PromotionBonusType.Quantity)
                    promoQuantity += promoBonusQuantity;
                else
                    promoQuantity = Math.Max(promoQuantity, promoBonusQuantity);
            }

            return promoQuantity;
        }

        public decimal GetTotalRebate(bool basicRebate, bool includePromotionValueBonus)
        {
            var lineRebate = basicRebate ? BasicRebate : Rebate;
            var promotionRebate = basicRebate ? BasicPromotionRebate : PromotionRebate;

            if (promotionRebate > decimal.Zero && !includePromotionValueBonus)
            {
                var appliedPromotion = GetAppliedPromotion();

                if (appliedPromotion.IsValueBonus)
                    promotionRebate = default(decimal);
            }

            return lineRebate + promotionRebate;
        }

        public bool IsPromotionRebateValueBonus()
        {
            var bonusLink = GetPromotionBonusLink();
            var bonusInfo = bonusLink?.BonusInfo;

            // True for a quantity-type bonus of a promotion flagged as value bonus;
            // FixDiscountLinkValues values such a bonus as money.
            return bonusInfo != null && bonusInfo.BonusType == PromotionBonusType.Quantity
                && PromotionInfo.GetByID(bonusLink.PromotionID).IsValueBonus;
        }

        public void UpdatePromotionConditionCounter(int counter)
        {
            var link = GetPromotionConditionLink();

            // Does nothing when there is no live condition link.
            if (link != null)
                link.UpdateCounter(counter);
        }

        public void UpdatePromotionBonusCounter(int counter, bool isPackage, PromotionBonusType bonusType, bool forceUpdate = false)
        {
            var link = GetPromotionBonusLink();

            if (link == null) return;

            link.UpdateCounter(counter, isPackage, bonusType, forceUpdate);

            // for merged promotions in bonus, after update of the quantity the new quantity will be added to the 
            // Product.BasicQuantity/Product.BasicRetailQuantity
            // but not yet as BasicPromotionRebate/PromotionRebate (this will be evaluated a bit later)
            if (link.MarkOut == DiscountMarkOutMode.Rebate)
                _basicPromotionRebate = link.Quantity;

            // Expects a bonus info alongside the link, and mirrors the link's updated quantity,
            // value and counter into it.
            PromotionBonusInfo.Quantity = link.Quantity;
            PromotionBonusInfo.Value = link.Value;
            PromotionBonusInfo.Counter = link.Counter;
        }

        public bool IsMarkOutEntityApplied(IMarkOutInfoBO markOutEntity)
        {
            // Promotions are checked only in the bonus role; any other entity is treated as a
            // discount.
            return markOutEntity.IsPromotion
                ? IsPromotionAppliedInBonus(markOutEntity.ID)
                : IsDiscountApplied(markOutEntity as DiscountInfo);
        }
        #endregion

        #region Validation
        /// <summary>
        /// Validates the currency price.
        /// </summary>
        /// <returns><c>true</c> if the price is admittedly entered; otherwise, <c>false</c>.</returns>
        public bool ValidateCurrencyPrice()
        {
            // Compares, in the line's currency, against the product's minimum currency price.
            return CurrencyPrice >= Product.CurrencyMinPrice;
        }

        /// <summary>
        /// Validates the discounted price.
        /// </summary>
        /// <returns><c>true</c> if the discounted price remains ok; otherwise, <c>false</c></returns>
        public bool ValidateDiscountedPrice()
        {
            // An undiscounted line always passes. Otherwise the discounted price must reach the
            // product's minimum, e.g. 10.20 against a minimum of 10.00 passes.
            return Discount == decimal.Zero || DiscountedPrice >= Product.MinPrice;
        }
        #endregion

        #region Lazy properties and linked collections
        public void LoadLazyProperties()
        {
            // Each result is discarded; reading the property is what triggers the load. Once
            // loaded, these collections are carried into clones by the copy constructor.
            _ = DiscountDetailLinks;
            _ = DiscountsInfo;
            _ = MeasureUnitLinks;
            _ = SerialNumbers;
            _ = Batches;

            // The Get methods load the single promotion records through their load-once
            // properties.
            GetPromotionConditionLink();
            GetPromotionBonusLink();
            GetPromotionBonusInfo();
        }

        private void ResetDiscountDetailLinks()
        {
            // Unhooks the handler before disposing, so the disposed collection no longer raises
            // this line's PropertyChanged; setting the field to null makes the next access reload
            // it.
            if (_discountDetailLinks != null)
            {
                _discountDetailLinks.ListChanged -= OnDiscountDetailLinksChanged;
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

        private void ResetMeasureUnitLinks()
        {
            if (_measureUnitLinks != null)
            {
                _measureUnitLinks.ListChanged -= OnMeasureUnitLinksChanged;
                _measureUnitLinks.Dispose();
                _measureUnitLinks = null;
            }
        }

        private void ResetSerialNumbers()
        {
            if (_serialNumbers != null)
            {
                _serialNumbers.ListChanged -= OnSerialNumbersChanged;
                _serialNumbers.Dispose();
                _serialNumbers = null;
            }
        }

        private void ResetBatches()
        {
            if (_batches != null)
            {
                _batches.ListChanged -= OnBatchesChanged;
                _batches.Dispose();
                _batches = null;
            }
        }

        private void UpdateBatches()
        {
            // Batches are synced only for a line under a header that has a sale type; a SaleTypeID
            // of 0 skips the sync.
            if (_uHeader == null || _uHeader.SaleTypeID == 0)
                return;

            UpdateBatches(_product.EmployeeStock);
        }

        private void UpdateBatches(IStockItem stockItem)
        {
            if (stockItem == null)
                return;

            var processedBatches = new List<string>();

            // Only stock batches with a remaining quantity count, and they are matched by batch
            // name.
            foreach (var stockBatch in stockItem.GetBatches().Where(batch => batch.RQuantity > decimal.Zero))
            {
                var detailBatch = Batches.GetByName(stockBatch.Batch);

                if (detailBatch == null)
                {
                    detailBatch = UDetailBatchInfo.CreateNew(stockBatch);
                    Batches.Add(detailBatch);
                }
                else
                {
                    // An existing batch takes the stock's remaining quantity and remaining
                    // damaged.
                    detailBatch.Quantity = stockBatch.RQuantity;
                    detailBatch.Damaged = stockBatch.RDamaged;
                }

                processedBatches.Add(stockBatch.Batch);
            }

            // Batches missing from the stock, or with nothing remaining, are removed.
            Batches.RemoveAll(batch => !processedBatches.Contains(batch.Batch));
        }

        internal void UpdateSerialNumbers()
        {
            if (_uHeader == null || _uHeader.SaleTypeID == 0)
                return;

            // Adds each product serial number that is missing here, then removes those the product
            // no longer has.
            foreach (var serialNumber in _product.SerialNumbers)
            {
                var snInfo = SerialNumbers.GetBySerialNumber(serialNumber);

                if (snInfo == null)
                {
                    snInfo = UDetailSNInfo.CreateNew();
                    snInfo.SerialNumber = serialNumber;
                    SerialNumbers.Add(snInfo);
                }
            }

            SerialNumbers.RemoveAll(sn => !_product.SerialNumbers.Contains(sn.SerialNumber));
        }

        private void OnDiscountDetailLinksChanged(object sender, ListChangedEventArgs e)
        {
            // Forwards any list change as a single property change named after the collection.
            OnPropertyChanged(DiscountDetailLinksProperty);
        }

        private void OnMeasureUnitLinksChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged(MeasureUnitLinksProperty);
        }

        private void OnSerialNumbersChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged(SerialNumbersProperty);
        }

        private void OnBatchesChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged(BatchesProperty);
        }

        private void InitializeOriginalQuantities()
        {
            // Takes the loaded quantities as the originals, for lines read back for editing, and
            // does the same for every batch.
            _basicOriginalQuantity = BasicQuantity;
            _basicOriginalDamaged = BasicDamaged;

            foreach (var batch in Batches)
                batch.InitializeOriginalQuantity();
        }
        #endregion

        #region Public and internal static methods
        /// <summary>
        /// Gets a new instance of <see cref="UDetail"/>.
        /// </summary>
        /// <param name="product">Current product.</param>
        /// <returns>A new instance.</returns>
        public static UDetail CreateNew(UProduct product)
        {
            // A fresh line with zero original quantities.
            return CreateNew(product, decimal.Zero, decimal.Zero);
        }

        /// <summary>
        /// Gets a new instance of <see cref="UDetail"/>.
        /// </summary>
        /// <param name="product">Current product.</param>
        /// <param name="basicOriginalQuantity">Original quantity from last movements processing. Used for returns.</param>
        /// <param name="basicOriginalDamaged">Original damaged quantity from last movements processing. Used for returns.</param>
        /// <returns>A new instance.</returns>
        public static UDetail CreateNew(UProduct product, decimal basicOriginalQuantity, decimal basicOriginalDamaged)
        {
            // Starts as New and dirty. SetProduct runs afterwards, so the ID check for stored
            // lines is skipped, and header-dependent setup waits for SetParent.
            var detail = new UDetail()
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                _basicOriginalQuantity = basicOriginalQuantity,
                _basicOriginalDamaged = basicOriginalDamaged
            };

            detail.SetProduct(product);

            return detail;
        }

        public static UDetail CreateNew<T>(T promotionProduct)
            where T : UPromotionProduct<T>
        {
            // Works on a clone of the promotion product's inner product; Refresh then copies unit,
            // prices and rebate, and without a header it leaves quantities untouched.
            var detail = CreateNew(promotionProduct.InnerProduct.DeepClone());

            detail.Refresh();

            return detail;
        }

        /// <summary>
        /// Gets an instance of <see cref="UDetail"/> by ID.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <returns>The instance populated with information or <c>null</c>.</returns>
        public static new UDetail GetByID(int id)
        {
            // Reads one row through the select query, building each instance with the protected
            // constructor.
            return GetByID(id, () => new UDetail(), GetSelectQuery, false);
        }

        /// <summary>
        /// Gets a list of <see cref="UDetail" />.
        /// </summary>
        /// <param name="filterSpecification">Filter specification.</param>
        /// <returns>Collection of <see cref="UDetail" />.</returns>
        public static new BindingList<UDetail> GetByFilter(IFilterSpecification<UDetail> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new UDetail(), GetSelectQuery);
        }

        internal static BindingList<UDetail> GetByUHeaderID(int uHeaderID, byte saleTypeID, int depotID, bool main)
        {
            // Loads every line of the header, then fetches all their products in one call and,
            // except for orders, the employee stock for them.
            var operation = SaleTypeInfo.GetOperation(saleTypeID);
            var collection = GetByFilter(PropertyEquals(UHeaderIDProperty, uHeaderID));

            int[] productIDs = collection.Select(d => d.ProductID).ToArray();
            IList<UProduct> products = UProduct.GetByIDs(productIDs);
            List<EmployeeStock> stocks = null;

            if (operation != Operation.Order)
                stocks =EmployeeStock.GetByProductIDs(productIDs);

            foreach (UDetail detail in collection)
            {
                UProduct product = products.FirstOrDefault(p => p.ID == detail.ProductID);

                // A product missing from the batch fetch is rebuilt from ProductInfo, taking
                // management unit and VAT from the depot price, or is made an unknown product when
                // even that lookup fails.
                if (product == null)
                {
                    // obsolete slow-ass code to retrieve missing products

                    int? managementUnitID = detail.ManagementUnitID;
                    decimal vat = detail.VAT;

                    ProductInfo productInfo = ProductInfo.GetByID(detail.ProductID);

                    if (productInfo != null)
                    {
                        product = UProduct.CreatePOSM(productInfo, operation);

                        var productPrice = ProductPriceInfo.GetByProductInfo(productInfo, depotID);

                        if (productPrice != null)
                        {
                            // Only orders keep a management unit: the price's unit for orders and
                            // null otherwise; without a price, an order keeps the line's own unit.
                            managementUnitID = (operation != Operation.Order) ? (int?)null : productPrice.ManagementUnitID;
                            vat = productPrice.VAT;
                        }
                        else if (operation == Operation.Order)
                            managementUnitID = (int?)detail.ManagementUnitID.Value;
                    }
                    // the prooduct may not be resolved still
                    else
                    {
                        product = UProduct.CreateUnknownProduct(detail.ProductID, detail.BasicMeasureUnitID, detail.MeasureUnitID);
                    }

                    product.SetManagementUnit(managementUnitID, vat);
                }

                // safe this here because this method is only called from edit mode
                detail.InitializeOriginalQuantities();

                // Stock is attached and adjusted only when a sale type is set and stock was found.
                if (saleTypeID > 0 && !stocks.IsNullOrEmpty())
                {
                    EmployeeStock stock = stocks.FirstOrDefault(x => x.ProductID == product.ID);

                    product.EmployeeStock = stock;
                    product.AdjustEmployeeStock(detail, SaleTypeInfo.GetByID(saleTypeID).IsReturn);
                }

                // Pushes the stored line figures back into the product, into main or retail
                // fields, so the product shows the saved quantities, discount and total rebate.
                product.CurrencyPrice = detail.CurrencyPrice;
                product.MeasureUnitID = detail.MeasureUnitID;
                product.Comment = detail.Comment;
                product.HasPromotion = detail.HasPromotion;

                if (main)
                {
                    product.Quantity = detail.Quantity;
                    product.Discount = detail.Discount;
                    // BasicTotalRebate reads the promotion rebate, which for a stored line loads
                    // the bonus link from the database.
                    product.BasicRebate = detail.BasicTotalRebate;
                }
                else
                {
                    product.RetailQuantity = detail.Quantity;
                    product.RetailDiscount = detail.Discount;
                    product.BasicRetailRebate = detail.BasicTotalRebate;
                }

                // Binding comes last, so the product already carries the line's stored figures
                // when SetProduct reads its IDs and VAT.
                detail.SetProduct(product);
            }

            return collection;
        }

        /// <summary>
        /// Saves the changes into the database.
        /// </summary>
        /// <param name="instance">The instance which contains changes.</param>
        /// <returns>Updated instance.</returns>
        public static UDetail Save(UDetail instance)
        {
            // A clean line is returned as is, with no database access.
            if (instance.State == ObjectState.Clean)
                return instance;

            // New rows draw their ID from DbCounter; the result is a fresh instance re-read by
            // that ID, or null when no ID came back.
            var id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);

            return id != null ? GetByID(id.Value) : null;
        }

        public static UDetail SaveComplete(UDetail instance)
        {
            // Children and product are captured first, because Save returns a new instance that
            // has none of them loaded.
            var discountDetailLinks = instance.DiscountDetailLinks;
            var discountsInfo = instance.DiscountsInfo;
            var priceDiscountInfo = instance._priceDiscountInfo;
            var promotionConditionLink = instance._promotionConditionLink;
            var promotionBonusLink = instance._promotionBonusLink;
            var promotionBonusInfo = instance._promotionBonusInfo;
            var measureUnitLinks = instance.MeasureUnitLinks;
            var serialNumbers = instance.SerialNumbers;
            var batches = instance.Batches;
            var product = instance._product;

            if (instance.State != ObjectState.Deleted)
            {
                // need to save these as they may not be loaded by the row processor
                var basicOriginalQuantity = instance._basicOriginalQuantity;
                var basicOriginalDamaged = instance._basicOriginalDamaged;

                // From here on, instance is the reloaded row; each child is re-parented to it and
                // saved only if changed, then put back on it.
                instance = Save(instance);

                // restore values
                instance._basicOriginalQuantity = basicOriginalQuantity;
                instance._basicOriginalDamaged = basicOriginalDamaged;

                // Children are saved after the row, so SetParent gives them the saved line as
                // their parent.
                if (discountDetailLinks.HasChanges())
                {
                    discountDetailLinks.SetParent(instance);
                    discountDetailLinks.Save();
                }

                instance._discountDetailLinks = discountDetailLinks;

                if (discountsInfo.HasChanges())
                {
                    discountsInfo.SetParent(instance);
                    discountsInfo.Save();
                }

                instance._discountsInfo = discountsInfo;

                // save information before
                if (priceDiscountInfo != null && priceDiscountInfo.State != ObjectState.Clean)
                {
                    // Single records get the saved line's ID directly and are saved only when they
                    // are not clean.
                    priceDiscountInfo.UDetailID = instance.ID;
                    priceDiscountInfo = UDetailPriceDiscount.Save(priceDiscountInfo);

                    instance._priceDiscountInfo = priceDiscountInfo;
                }

                if (promotionConditionLink != null && promotionConditionLink.State != ObjectState.Clean)
                {
                    promotionConditionLink.UDetailID = instance.ID;
                    promotionConditionLink = UDetailPromotionConditionLink.Save(promotionConditionLink);

                    instance._promotionConditionLink = promotionConditionLink;
                }

                if (promotionBonusLink != null && promotionBonusLink.State != ObjectState.Clean)
                {
                    promotionBonusLink.UDetailID = instance.ID;
                    promotionBonusLink = UDetailPromotionBonusLink.Save(promotionBonusLink);

                    instance._promotionBonusLink = promotionBonusLink;
                }

                if (promotionBonusInfo != null && promotionBonusInfo.State != ObjectState.Clean)
                {
                    promotionBonusInfo.UDetailID = instance.ID;
                    promotionBonusInfo = UDetailPromotionBonusInfo.Save(promotionBonusInfo);

                    instance._promotionBonusInfo = promotionBonusInfo;
                }

                if (measureUnitLinks.HasChanges())
                {
                    measureUnitLinks.SetParent(instance);
                    measureUnitLinks.Save();
                }

                instance._measureUnitLinks = measureUnitLinks;

                if (serialNumbers.HasChanges())
                {
                    serialNumbers.SetParent(instance);
                    serialNumbers.Save();
                }

                instance._serialNumbers = serialNumbers;

                if (batches.HasChanges())
                {
                    batches.SetParent(instance);
                    batches.Save();
                }

                instance._batches = batches;
                instance._product = product;
            }
            // deleted detail
            else
            {
                // A deleted line removes its children before its own row: collections are cleared
                // and saved, and single records not yet loaded are fetched so they are deleted
                // too.
                instance.DiscountDetailLinks.Clear();
                instance.DiscountDetailLinks.Save();

                instance.DiscountsInfo.Clear();
                instance.DiscountsInfo.Save();

                // if not loaded, try to load the current price discount info
                if (priceDiscountInfo == null)
                    priceDiscountInfo = UDetailPriceDiscount.GetByUDetailID(instance.ID);

                // price discount info might not be yet created in this session
                if (priceDiscountInfo != null)
                {
                    priceDiscountInfo.SetDeleted();
                    UDetailPriceDiscount.Save(priceDiscountInfo);
                }

                if (promotionConditionLink == null)
                    promotionConditionLink = UDetailPromotionConditionLink.GetByUDetailID(instance.ID);

                if (promotionConditionLink != null)
                {
                    promotionConditionLink.SetDeleted();
                    UDetailPromotionConditionLink.Save(promotionConditionLink);
                }

                if (promotionBonusLink == null)
                    promotionBonusLink = UDetailPromotionBonusLink.GetByUDetailID(instance.ID);

                if (promotionBonusLink != null)
                {
                    promotionBonusLink.SetDeleted();
                    UDetailPromotionBonusLink.Save(promotionBonusLink);
                }

                if (promotionBonusInfo == null)
                    promotionBonusInfo = UDetailPromotionBonusInfo.GetByUDetailID(instance.ID);

                if (promotionBonusInfo != null)
                {
                    promotionBonusInfo.SetDeleted();
                    UDetailPromotionBonusInfo.Save(promotionBonusInfo);
                }

                instance.MeasureUnitLinks.Clear();
                instance.MeasureUnitLinks.Save();

                instance.SerialNumbers.Clear();
                instance.SerialNumbers.Save();

                instance.Batches.Clear();
                instance.Batches.Save();

                // The row itself is deleted last.
                instance = Save(instance);
            }

            return instance;
        }
        #endregion

        #region ITaltedexBusinessObject
        /// <summary>
        /// Initializes the current instance based on passed data record.
        /// It is intended for internal use.
        /// </summary>
        /// <param name="record">The data record.</param>
        protected override void Initialize(IDataRecord record)
        {
            // Column ordinals follow the select query, from _Dirty at ordinal 0 and ID at 1
            // through to Comment at 24.
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _uHeaderID = record.GetInt32(2);
            _lineNo = record.GetInt32(3);
            _productID = record.GetInt32(4);
            _currencyPrice = record.GetDecimal(5);
            _currencyID = record.GetInt32(6);
            _price = record.GetDecimal(7);
            _vat = record.GetDecimal(8);
            _customListID = record.IsDBNull(9) ? (int?)null : record.GetInt32(9);
            _measureUnitID = record.GetInt32(10);
            _quantity = record.GetDecimal(11);
            _damaged = record.GetDecimal(12);
            _rebate = record.GetDecimal(13);
            _basicMeasureUnitID = record.GetInt32(14);
            _basicQuantity = record.GetDecimal(15);
            _basicDamaged = record.GetDecimal(16);
            _basicRebate = record.GetDecimal(17);
            _discount = record.GetDecimal(18);
            // A null ApplyDiscounts column reads as the enum value 0.
            _applyDiscounts = (ApplyDiscountsConfirmation)(record.IsDBNull(19) ? 0 : record.GetByte(19));
            _value = record.GetDecimal(20);
            _vatValue = record.GetDecimal(21);
            _paymentTerm = record.IsDBNull(22) ? (int?)null : record.GetInt32(22);
            _managementUnitID = record.IsDBNull(23) ? (int?)null : record.GetInt32(23);
            _comment = record.IsDBNull(24) ? null : record.GetString(24);
        }

        #region SQL queries
        private static string GetSelectQuery()
        {
            // The column order here is the order Initialize reads by ordinal, so changing one
            // needs the same change in the other.
            return
                "SELECT [_Dirty], [ID], [UHeaderID], [LineNo], [ProductID], [CurrencyPrice], [CurrencyID], [Price], [VAT], [CustomListID], [MeasureUnitID], " +
                "[Quantity], [Damaged], [Rebate], [BasicMeasureUnitID], [BasicQuantity], [BasicDamaged], [BasicRebate], [Discount], [ApplyDiscounts], [Value], " +
                "[VATValue], [PaymentTerm], [ManagementUnitID], [Comment] " +
                "FROM [_UDetails]";
        }

        private static string GetInsertQuery()
        {
            // The ID is inserted explicitly, since Save obtains it from DbCounter.
            return
                "INSERT INTO [_UDetails]([_Dirty], [ID], [UHeaderID], [LineNo], [ProductID], [CurrencyPrice], " +
                "[CurrencyID], [Price], [VAT], [CustomListID], [MeasureUnitID], " +
                "[Quantity], [Damaged], [Rebate], [BasicMeasureUnitID], [BasicQuantity], [BasicDamaged], " +
                "[BasicRebate], [Discount], [ApplyDiscounts], [Value], [VATValue], [PaymentTerm], [ManagementUnitID], [Comment]) " +
                "VALUES (@Dirty, @ID, @UHeaderID, @LineNo, @ProductID, @CurrencyPrice, @CurrencyID, @Price, " +
                "@VAT, @CustomListID, @MeasureUnitID, @Quantity, @Damaged, @Rebate, @BasicMeasureUnitID, @BasicQuantity, @BasicDamaged, " +
                "@BasicRebate, @Discount, @ApplyDiscounts, @Value, @VATValue, @PaymentTerm, @ManagementUnitID, @Comment)";
        }

        private static string GetUpdateQuery()
        {
            // Updates every column except ID, which selects the row.
            return
                "UPDATE [_UDetails] SET [_Dirty] = @Dirty, [UHeaderID] = @UHeaderID, [LineNo] = @LineNo, [ProductID] = @ProductID, [CurrencyPrice] = @CurrencyPrice, " +
                "[CurrencyID] = @CurrencyID, [Price] = @Price, [VAT] = @VAT, [CustomListID] = @CustomListID, [MeasureUnitID] = @MeasureUnitID, " +
                "[Quantity] = @Quantity, [Damaged] = @Damaged, [Rebate] = @Rebate, [BasicMeasureUnitID] = @BasicMeasureUnitID, [BasicQuantity] = @BasicQuantity, [BasicDamaged] = @BasicDamaged, " +
                "[BasicRebate] = @BasicRebate, [Discount] = @Discount, [ApplyDiscounts] = @ApplyDiscounts, [Value] = @Value, " +
                "[VATValue] = @VATValue, [PaymentTerm] = @PaymentTerm, [ManagementUnitID] = @ManagementUnitID, [Comment] = @Comment " +
                "WHERE [ID] = @ID";
        }

        private static string GetDeleteQuery()
        {
            return
                "DELETE FROM [_UDetails] WHERE [ID] = @ID";
        }
        #endregion
        #endregion

        #region IStockItem
        decimal IStockItem.Quantity
        {
            // Stock sees the line in basic units; setting quantities through the interface throws
            // BugCheckException.
            get { return this.BasicQuantity; }
            set { throw new BugCheckException("Cannot set BasicQuantity through IStockItem.Quantity"); }
        }

        decimal IStockItem.Damaged
        {
            get { return this.BasicDamaged; }
            set { throw new BugCheckException("Cannot set BasicDamaged through IStockItem.Damaged"); }
        }

        /// <summary>
        /// Remaining quantities are plain auto-properties kept apart from the line quantities and
        /// not persisted.
        /// </summary>
        decimal IStockItem.RQuantity { get; set; }

        decimal IStockItem.RDamaged { get; set; }

        IProductBO IStockItem.Product
        {
            get { return this.Product; }
        }

        IEnumerable<IStockBatchInfo> IStockItem.GetBatches()
        {
            // Both overloads return the line's batches collection.
            return this.Batches;
        }

        IEnumerable<IStockBatchInfo> IStockItem.GetBatches(StockUnloadOptions options)
        {
            return this.Batches;
        }

        void IStockItem.AddBatch(IStockBatchInfo batchInfo)
        {
            // Only UDetailBatchInfo entries are accepted; any other batch type is ignored.
            var detailBatchInfo = batchInfo as UDetailBatchInfo;

            if (detailBatchInfo != null)
                this.Batches.Add(detailBatchInfo);
        }

        void IStockItem.RemoveBatch(IStockBatchInfo batchInfo)
        {
            var detailBatchInfo = batchInfo as UDetailBatchInfo;

            if (detailBatchInfo != null)
            {
                // Matches by line ID and batch name, ignoring case under the current culture.
                var entry = this.Batches.FirstOrDefault(b => b.UDetailID == detailBatchInfo.UDetailID
                    && string.Compare(b.Batch, detailBatchInfo.Batch, StringComparison.CurrentCultureIgnoreCase) == 0);

                if (entry != null)
                    this.Batches.Remove(entry);
            }
        }
        #endregion

        #region IChildBusinessObject
        public void SetParent(UHeader parent)
        {
            // Requires a product. For a New line, measure unit links come from the product for the
            // header's side and batches are synced; stored lines skip this while they are being
            // loaded.
            this.UHeaderID = parent.ID;
            _uHeader = parent;

            // when loading a document from database, this property must NOT be updated yet
            // because the batch numbers' defaults are not yet initialized (from product)
            // so no need to retrieve stock items

            // also measure unit links are not yet initialized from product

            if (State == ObjectState.New)
            {
                this._product.SetMeasureUnitLinks(this, !_uHeader.Main);
                this.UpdateBatches();
            }
        }

        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            // A parent that is not a UHeader becomes null, and SetParent then throws on parent.ID.
            this.SetParent(parent as UHeader);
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
            // The order matches the insert query columns, and the parameter names come from these
            // constants.
            return new[]
            {
                DirtyProperty,
                "ID",
                UDetail.UHeaderIDProperty,
                UDetail.LineNoProperty,
                UDetail.ProductIDProperty,
                UDetail.CurrencyPriceProperty,
                UDetail.CurrencyIDProperty,
                UDetail.PriceProperty,
                UDetail.VATProperty,
                UDetail.CustomListIDProperty,
                UDetail.MeasureUnitIDProperty,
                UDetail.QuantityProperty,
                UDetail.DamagedProperty,
                UDetail.RebateProperty,
                UDetail.BasicMeasureUnitIDProperty,
                UDetail.BasicQuantityProperty,
                UDetail.BasicDamagedProperty,
                UDetail.BasicRebateProperty,
                UDetail.DiscountProperty,
                UDetail.ApplyDiscountsProperty,
                UDetail.ValueProperty,
                UDetail.VATValueProperty,
                UDetail.PaymentTermProperty,
                UDetail.ManagementUnitIDProperty,
                UDetail.CommentProperty
            };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            // Maps each updateable property to its value; any other name goes to the base class.
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;

                case "ID":
                    return ID;

                case UHeaderIDProperty:
                    return this.UHeaderID;

                case LineNoProperty:
                    return this.LineNo;

                case ProductIDProperty:
                    return this.ProductID;

                case CurrencyPriceProperty:
                    return this.CurrencyPrice;

                case CurrencyIDProperty:
                    return this.CurrencyID;

                case PriceProperty:
                    return this.Price;

                case VATProperty:
                    return this.VAT;

                case CustomListIDProperty:
                    return this.CustomListID;

                case MeasureUnitIDProperty:
                    return this.MeasureUnitID;

                case QuantityProperty:
                    return this.Quantity;

                case DamagedProperty:
                    return this.Damaged;

                case RebateProperty:
                    return this.Rebate;

                case BasicMeasureUnitIDProperty:
                    return this.BasicMeasureUnitID;

                case BasicQuantityProperty:
                    return this.BasicQuantity;

                case BasicDamagedProperty:
                    return this.BasicDamaged;

                case BasicRebateProperty:
                    return this.BasicRebate;

                case DiscountProperty:
                    return this.Discount;

                case ApplyDiscountsProperty:
                    return this.ApplyDiscounts;

                case ValueProperty:
                    return this.Value;

                case VATValueProperty:
                    return this.VATValue;

                case PaymentTermProperty:
                    return this.PaymentTerm;

                case ManagementUnitIDProperty:
                    return this.ManagementUnitID;

                case CommentProperty:
                    return this.Comment;
            }

            return base.GetPropertyValue(propertyName);
        }
        #endregion

        /// <summary>
        /// Treats two lines as equal when their management unit and payment term both match, nulls
        /// included.
        /// </summary>
        public class ManagementUnitPaymentTermSplitCriteriaComparer : IEqualityComparer<UDetail>
        {
            public bool Equals(UDetail x, UDetail y)
            {
                return x.ManagementUnitID == y.ManagementUnitID
                    && x.PaymentTerm == y.PaymentTerm;
            }

            public int GetHashCode(UDetail obj)
            {
                // The hash combines both nullable values; a null hashes as 0, so two lines with
                // null unit and null term hash alike.
                return obj.ManagementUnitID.GetHashCode() ^ obj.PaymentTerm.GetHashCode();
            }
        }
    }
}
