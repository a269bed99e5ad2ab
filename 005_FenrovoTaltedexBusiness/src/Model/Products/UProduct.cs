/*
 * Represents a product row of the _UProducts table as an editable business object used while
 * composing documents. It exposes stored prices and quantities and derives prices in the product
 * currency and the default currency, with VAT and with wholesale or retail discounts. Records are
 * loaded through GetSelectQuery and Initialize, edited through setters that raise change
 * notifications, and written back column by column by the Save overloads. Quantities are held in
 * the current measure unit and converted to the base unit whenever they are compared with Stock or
 * the minimum quantity. Employee stock, expression links, the minimum quantity and custom
 * attributes are loaded lazily, while the exchange-rate repository is static and shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Properties;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.CompactFramework.Media;
using System.IO;

namespace Fenrovo.Taltedex.Business.Model.Products {
    /// <summary>
    /// Data flows one way through the class: Initialize, the copy constructor or a factory fills
    /// the fields, setters route later edits through OnPropertyChanging and OnPropertyChanged, and
    /// every derived price is recomputed on each read rather than stored. The property-name
    /// constants also serve Save(product, propertyNames), where a name is written only if it is a
    /// registered property and is then used as the column name as well.
    /// </summary>
    public class UProduct : NamedBusinessObject<UProduct>, IProductBO, ILazyObject {
        // Tabela: _UProducts
        // Stale
        public const string CodeProperty = "Code";
        public const string SortCodeProperty = "SortCode";
        public const string BaseMeasureUnitIDProperty = "BaseMeasureUnitID";
        public const string WeightProperty = "Weight";
        public const string CurrencyIDProperty = "CurrencyID";
        public const string CurrencyPriceProperty = "CurrencyPrice";
        public const string CurrencyPriceWithVATProperty = "CurrencyPriceWithVAT";
        public const string CurrencyMinPriceProperty = "CurrencyMinPrice";
        public const string CurrencyMinPriceWithVATProperty = "CurrencyMinPriceWithVAT";
        public const string CurrencyPricePerMeasureUnitProperty = "CurrencyPricePerMeasureUnit";
        public const string PriceProperty = "Price";
        public const string PriceWithVATProperty = "PriceWithVAT";
        public const string MinPriceWithVATProperty = "MinPriceWithVAT";
        public const string PricePerMeasureUnitProperty = "PricePerMeasureUnit";
        public const string DiscountedCurrencyPriceProperty = "DiscountedCurrencyPrice";
        public const string DiscountedPriceProperty = "DiscountedPrice";
        public const string DiscountedPriceWithVATProperty = "DiscountedPriceWithVAT";
        public const string DiscountedPricePerMeasureUnitProperty = "DiscountedPricePerMeasureUnit";
        public const string RetailDiscountedCurrencyPriceProperty = "RetailDiscountedCurrencyPrice";
        public const string RetailDiscountedPriceProperty = "RetailDiscountedPrice";
        public const string RetailDiscountedPriceWithVATProperty = "RetailDiscountedPriceWithVAT";
        public const string RetailDiscountedPricePerMeasureUnitProperty = "RetailDiscountedPricePerMeasureUnit";
        public const string VATProperty = "VAT";
        public const string StockProperty = "Stock";
        public const string QuantityProperty = "Quantity";
        public const string RetailQuantityProperty = "RetailQuantity";
        public const string DamagedProperty = "Damaged";
        public const string MeasureUnitIDProperty = "MeasureUnitID";
        public const string ManagementUnitIDProperty = "ManagementUnitID";
        public const string IsFocusProperty = "IsFocus";
        public const string IsRecommendedProperty = "IsRecommended";
        public const string HasPromotionProperty = "HasPromotion";
        public const string CustomListIDProperty = "CustomListID";
        public const string ExclusiveCustomListProperty = "ExclusiveCustomList";
        public const string HasSeriesProperty = "HasSeries";
        public const string Filter1IDProperty = "Filter1ID";
        public const string Filter2IDProperty = "Filter2ID";
        public const string Filter3IDProperty = "Filter3ID";
        public const string DiscountProperty = "Discount";
        public const string RetailDiscountProperty = "RetailDiscount";
        public const string BasicRebateProperty = "BasicRebate";
        public const string BasicRetailRebateProperty = "BasicRetailRebate";
        public const string CustomerStockProperty = "CustomerStock";
        public const string ExchangeRateProperty = "ExchangeRate";
        public new const string CommentProperty = "Comment";
        public const string RetailCommentProperty = "RetailComment";
        public const string ImageLinkProperty = "ImageLink";
        public const string PackagingQuantitiesProperty = "PackagingQuantities";
        public const string PackagingRetailQuantitiesProperty = "PackagingRetailQuantities";

        // Maksymalne długości pól
        public const int CodeMaxLength = 50;
        /// <summary>
        /// One limit serves both Comment and RetailComment; exceeding it only records a property
        /// error, and the text itself is still stored.
        /// </summary>
        public const int CommentMaxLength = 500;
        public const int ImageLinkMaxLength = 255;

        /// <summary>
        /// Backing fields are assigned directly by Initialize, the factories and the copy
        /// constructor, bypassing the setters, so none of those paths raises change notifications
        /// or runs length validation.
        /// </summary>
        string _code;
        string _sortCode;
        int _baseMeasureUnitID;
        int _weight;
        int _currencyID;
        decimal _currencyPrice;
        decimal _currencyMinPrice;
        decimal _vat;
        decimal _stock;
        /// <summary>
        /// Null when the TotalStock column is NULL, unlike _stock, which Initialize reads without a
        /// NULL check.
        /// </summary>
        decimal? _totalStock;
        decimal _quantity;
        decimal _retailQuantity;
        decimal _damaged;
        int _measureUnitID;
        int? _managementUnitID;
        bool _isFocus;
        bool _isRecommended;
        int? _customListID;
        bool _exclusiveCustomList;
        int? _paymentTerm;
        bool _hasPromotion;
        bool _isPOSM;
        /// <summary>
        /// Flags read as a byte from PropertiesMask; only HasSeries and IgnoreBaseMeasureUnit are
        /// tested in this class.
        /// </summary>
        ProductProperties _propertiesMask;
        int _filter1ID;
        int _filter2ID;
        int _filter3ID;
        string _comment;
        string _retailComment;
        string _imageLink;
        /// <summary>
        /// Created on the first read of BaseMeasureUnit; the copy constructor hands the same
        /// instance to the clone.
        /// </summary>
        ProductMeasureUnitInfo _baseMeasureUnitInfo;
        /// <summary>
        /// Initial and computed discounts are kept separately for the main and retail quantities;
        /// CurrentDiscount and RetailCurrentDiscount choose between them depending on whether a
        /// quantity has been entered.
        /// </summary>
        decimal _initialDiscount;
        decimal _discount;
        decimal _retailInitialDiscount;
        decimal _retailDiscount;
        decimal _basicRebate;
        decimal _basicRetailRebate;
        /// <summary>
        /// Null means the minimum has not been computed yet; BasicMinQuantity fills it once and
        /// nothing in this class resets it.
        /// </summary>
        decimal? _basicMinQuantity;
        /// <summary>
        /// Once built it always starts with -1, whether it was loaded from the database or set from
        /// a comma-separated string.
        /// </summary>
        ReadOnlyCollection<int> _productExpressionIDs;
        decimal _customerStock;
        /// <summary>
        /// Static, so one repository serves every UProduct; while it is null, ExchangeRate falls
        /// back to 1.
        /// </summary>
        static ExchangeRatesRepository _exchangeRatesRepository;
        /// <summary>
        /// Keyed by packaging measure unit ID, with the quantity entered in that unit; stays null
        /// until UpdatePackagingQuantity or InitializePackagingQuantities supplies a dictionary.
        /// </summary>
        Dictionary<int, decimal> _packagingQuantities;
        Dictionary<int, decimal> _packagingRetailQuantities;
        EmployeeStock _employeeStock;
        /// <summary>
        /// Separates "not loaded yet" from "loaded, and no employee stock exists", because
        /// _employeeStock alone is null in both cases.
        /// </summary>
        bool _isEmployeeStockLoaded;
        /// <summary>
        /// Set by AdjustEmployeeStock so its correction is applied at most once per instance.
        /// </summary>
        bool _isEmployeeStockAdjusted;
        List<string> _serialNumbers;
        bool _isUnknown;
        /// <summary>
        /// Created on the first lazy property request in ILazyObject.InitializePropertyValue.
        /// </summary>
        CustomAttributesRepository _customAttributesRepository;

        protected UProduct() {
            // Both fields already default to zero, so the setters see no change and raise no
            // notification here.
            RetailDiscount = Discount = decimal.Zero;
        }

        /// <summary>
        /// Copies field by field instead of calling setters, so the clone carries the same state
        /// without firing change events or validation. Reference-typed members such as the serial
        /// number list and the expression ID collection are assigned, so both instances refer to
        /// the same objects. The cached minimum quantity and the packaging dictionaries are not
        /// copied, so the clone recomputes the minimum on demand and starts with no packaging
        /// breakdown.
        /// </summary>
        protected UProduct(UProduct instance)
            : base(instance) {
            _code = instance._code;
            _sortCode = instance._sortCode;
            _baseMeasureUnitID = instance._baseMeasureUnitID;
            _weight = instance._weight;

            _currencyID = instance._currencyID;
            _currencyPrice = instance._currencyPrice;
            _currencyMinPrice = instance._currencyMinPrice;
            _vat = instance._vat;
            _stock = instance._stock;
            _totalStock = instance._totalStock;

            _quantity = instance._quantity;
            _retailQuantity = instance._retailQuantity;
            _damaged = instance._damaged;
            _measureUnitID = instance._measureUnitID;

            _managementUnitID = instance._managementUnitID;

            _isFocus = instance._isFocus;
            _isRecommended = instance._isRecommended;
            _customListID = instance._customListID;
            _exclusiveCustomList = instance._exclusiveCustomList;
            _paymentTerm = instance._paymentTerm;
            _hasPromotion = instance._hasPromotion;
            _isPOSM = instance._isPOSM;
            _propertiesMask = instance._propertiesMask;
            _filter1ID = instance._filter1ID;
            _filter2ID = instance._filter2ID;
            _filter3ID = instance._filter3ID;

            _initialDiscount = instance._initialDiscount;
            _discount = instance._discount;
            _retailInitialDiscount = instance._retailInitialDiscount;
            _retailDiscount = instance._retailDiscount;
            _basicRebate = instance._basicRebate;
            _basicRetailRebate = instance._basicRetailRebate;
            _customerStock = instance._customerStock;

            _comment = instance._comment;
            _retailComment = instance._retailComment;
            _imageLink = instance._imageLink;

            _isUnknown = instance._isUnknown;
            _serialNumbers = instance._serialNumbers;

            _productExpressionIDs = instance._productExpressionIDs;

            _baseMeasureUnitInfo = instance._baseMeasureUnitInfo;

            _isEmployeeStockLoaded = instance._isEmployeeStockLoaded;
            // Deep-cloned so that AdjustEmployeeStock on the clone changes the clone's quantities
            // and batches without touching the original's EmployeeStock.
            if (instance._employeeStock != null) _employeeStock = instance._employeeStock.DeepClone();
            _isEmployeeStockAdjusted = instance._isEmployeeStockAdjusted;
            if (_customAttributesRepository != null)
                _customAttributesRepository = instance._customAttributesRepository.DeepClone();
        }

        /// <summary>
        /// Assigning ID always throws; this class sets the value only through _id in Initialize and
        /// the factory methods.
        /// </summary>
        public override int ID {
            get { return base.ID; }
            set { Guard.ThrowReadOnlyProperty("ID"); }
        }

        /// <summary>
        /// Name is read-only for callers in the same way; _name is filled by Initialize and the
        /// factories.
        /// </summary>
        public override string Name {
            get { return base.Name; }
            set { Guard.ThrowReadOnlyProperty(NameProperty); }
        }

        public string Code {
            get { return _code; }
        }

        public string SortCode {
            get { return _sortCode; }
        }

        public int BaseMeasureUnitID {
            get { return _baseMeasureUnitID; }
        }

        public ProductMeasureUnitInfo BaseMeasureUnit {
            // Built from BaseMeasureUnitID on first use and reused for every later base-unit
            // conversion and rounding.
            get { return _baseMeasureUnitInfo ?? (_baseMeasureUnitInfo = ProductMeasureUnitInfo.CreateBaseMeasureUnit(BaseMeasureUnitID)); }
        }

        public int Weight {
            get { return _weight; }
        }

        public int CurrencyID {
            get { return _currencyID; }
        }

        public CurrencyInfo Currency {
            // Resolved through CurrencyInfo.GetByID on every access; all rounding on the
            // product-currency side uses its Precision.
            get { return CurrencyInfo.GetByID(CurrencyID); }
        }

        public decimal CurrencyPrice {
            // Rounded on read as well as on write, because Initialize stores the database value as
            // it is, so a value with more decimals than the currency allows is never exposed.
            get { return _currencyPrice.Round(Currency.Precision); }
            set {
                // The candidate is rounded first so that a value differing only beyond the
                // currency precision counts as no change; OnPropertyChanging receives it by
                // reference, can replace it, and blocks the assignment by returning false.
                decimal v = value.Round(Currency.Precision);
                if (CurrencyPrice != v && OnPropertyChanging<decimal>(CurrencyPriceProperty, ref v)) {
                    _currencyPrice = v;
                    OnPropertyChanged(CurrencyPriceProperty);
                }
            }
        }

        public decimal CurrencyPriceWithVAT {
            get { return ComputeCurrencyPriceWithVAT(CurrencyPrice); }
        }

        public decimal CurrencyMinPrice {
            get { return _currencyMinPrice.Round(Currency.Precision); }
        }

        public decimal CurrencyMinPriceWithVAT {
            get { return ComputeCurrencyPriceWithVAT(CurrencyMinPrice); }
        }

        public decimal CurrencyPricePerMeasureUnit {
            get {
                // CurrencyPrice is the price of one base unit, so it is returned as is for the
                // base unit; for another unit it is multiplied by that unit's conversion factor,
                // e.g. 2.50 with a factor of 12 gives 30.00. If the unit is missing from the
                // cache, GetConversionFactor falls back to 1, and the precision it returns is not
                // used here.
                if (MeasureUnitID == BaseMeasureUnitID) {
                    return CurrencyPrice;
                }
                byte precision;
                decimal conversionFactor = GetConversionFactor(out precision);
                return (CurrencyPrice*conversionFactor).Round(Currency.Precision);
            }
        }

        public decimal CurrencyPricePerMeasureUnitWithVAT {
            get { return ComputeCurrencyPriceWithVAT(CurrencyPricePerMeasureUnit); }
        }

        public decimal VAT {
            get { return _vat; }
        }

        public decimal Stock {
            get { return _stock; }
            // Stock is compared with base-unit quantities throughout, so it is held in the base
            // unit; this setter, like the direct writes in AdjustEmployeeStock and CreatePOSM,
            // raises no notification.
            internal set { _stock = value; }
        }

        public decimal? TotalStock {
            get { return _totalStock; }
        }

        public decimal CustomerStock {
            get { return _customerStock; }
            // No OnPropertyChanging hook, so unlike Quantity this value cannot be adjusted or
            // refused by a handler.
            set {
                if (_customerStock != value) {
                    _customerStock = value;
                    OnPropertyChanged(CustomerStockProperty);
                }
            }
        }

        public EmployeeStock EmployeeStock {
            get {
                // Looked up by product ID on the first read and marked loaded even when the lookup
                // returns null, so a product without employee stock is queried only once.
                if (!_isEmployeeStockLoaded) {
                    _employeeStock = EmployeeStock.GetByProductID(ID);
                    _isEmployeeStockLoaded = true;
                }
                return _employeeStock;
            }
            set {
                // Null is accepted and marks the stock as loaded, which suppresses the lazy
                // lookup; a non-null stock must belong to this product ID.
                if (value != null && value.ProductID != ID) {
                    throw new BugCheckException(string.Format("Invalid employee stock for product id = {0}", ID));
                }
                _employeeStock = value;
                _isEmployeeStockLoaded = true;
            }
        }

        /// <summary>
        /// Takes over the other instance's employee stock object itself, not a copy, together with
        /// its adjusted flag, so a correction already applied there is not applied again here.
        /// Nothing happens when the source never loaded its stock, and this instance stays free to
        /// load its own lazily.
        /// </summary>
        internal void AssignEmployeeStock(UProduct product) {
            if (ID != product.ID) {
                throw new BugCheckException("Cannot assign employee stock of another product!");
            }
            if (!product._isEmployeeStockLoaded) {
                return;
            }
            _employeeStock = product.EmployeeStock;
            _isEmployeeStockLoaded = true;
            _isEmployeeStockAdjusted = product._isEmployeeStockAdjusted;
        }

        public decimal Quantity {
            get { return _quantity; }
            set {
                // OnPropertyChanging may rewrite the value through ref, so the change is checked
                // again afterwards: setting 7 on a current 5 where a handler caps it back to 5
                // stores 5 and raises no PropertyChanged.
                if (_quantity != value && OnPropertyChanging<decimal>(QuantityProperty, ref value)) {
                    bool changed = _quantity != value;
                    _quantity = value;
                    if (changed) OnPropertyChanged(QuantityProperty);
                }
            }
        }

        public decimal RetailQuantity {
            get { return _retailQuantity; }
            set {
                // Same ref adjustment and second check as Quantity, applied to the retail column.
                if (_retailQuantity != value && OnPropertyChanging<decimal>(RetailQuantityProperty, ref value)) {
                    bool changed = _retailQuantity != value;
                    _retailQuantity = value;
                    if (changed) OnPropertyChanged(RetailQuantityProperty);
                }
            }
        }

        public decimal BasicMinQuantity {
            get {
                if (_basicMinQuantity == null) {
                    // The setting names a custom attribute; a value of 0 or less means no minimum
                    // is configured, and the minimum stays zero.
                    int basicMinQuantityCustomAttributeID = ApplicationContext.Current.GetSetting<int>("MinimumQuantityAttributeID", false);
                    if (basicMinQuantityCustomAttributeID > 0) {
                        // The attribute is read through GetPropertyValue by the attribute's name.
                        // An empty value counts as zero, and the result is rounded to the base
                        // unit's precision with nearest rounding, because the minimum is compared
                        // with base-unit quantities.
                        DecimalAttributeValue value = GetPropertyValue<DecimalAttributeValue>(CustomAttributeInfo.GetName(basicMinQuantityCustomAttributeID));
                        _basicMinQuantity = (value.IsEmpty ? decimal.Zero : value.Value).Round(BaseMeasureUnit.Precision, MathRounding.Nearest);
                    }
                    else {
                        _basicMinQuantity = decimal.Zero;
                    }
                }
                return _basicMinQuantity.GetValueOrDefault();
            }
        }

        public decimal MinQuantity {
            // The base-unit minimum expressed in the current measure unit, rounded to nearest;
            // AdjustQuantitiesBasedOnMinQuantity assigns it directly to Quantity or
            // RetailQuantity.
            get { return ConvertFromBasicQuantity(BasicMinQuantity, MathRounding.Nearest); }
        }

        public decimal Damaged {
            get { return _damaged; }
            set {
                if (_damaged != value && OnPropertyChanging<decimal>(DamagedProperty, ref value)) {
                    _damaged = value;
                    OnPropertyChanged(DamagedProperty);
                }
            }
        }

        public int MeasureUnitID {
            get { return _measureUnitID; }
            set {
                // Changing the unit raises only this notification; Quantity and RetailQuantity
                // keep their numbers, so they are read in the new unit, and every basic quantity
                // and per-unit price derived from them changes with it.
                if (_measureUnitID != value) {
                    _measureUnitID = value;
                    OnPropertyChanged(MeasureUnitIDProperty);
                }
            }
        }

        public ProductMeasureUnitInfo MeasureUnit {
            // Looked up in the shared cache on every read and not stored; it can be null for a
            // unit the cache does not know, which GetConversionFactor tolerates.
            get { return ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(ID, MeasureUnitID); }
        }

        public int? ManagementUnitID {
            get { return _managementUnitID; }
        }

        public bool HasManagementUnit {
            // Null, zero and negative IDs are all treated as no management unit.
            get { return _managementUnitID != null && _managementUnitID.Value > 0; }
        }

        public bool IsFocus {
            get { return _isFocus; }
            protected set {
                if (_isFocus != value) {
                    _isFocus = value;
                    OnPropertyChanged(IsFocusProperty);
                }
            }
        }

        public bool IsRecommended {
            get { return _isRecommended; }
            protected set {
                if (_isRecommended != value) {
                    _isRecommended = value;
                    OnPropertyChanged(IsRecommendedProperty);
                }
            }
        }

        public bool HasPromotion {
            get { return _hasPromotion; }
            internal set {
                if (_hasPromotion != value) {
                    _hasPromotion = value;
                    OnPropertyChanged(HasPromotionProperty);
                }
            }
        }

        public bool HasSeries {
            get { return _propertiesMask.HasFlag(ProductProperties.HasSeries); }
        }

        public bool ShouldIgnoreBaseMeasureUnit {
            get { return _propertiesMask.HasFlag(ProductProperties.IgnoreBaseMeasureUnit); }
        }

        public int Filter1ID {
            get { return _filter1ID; }
            protected set {
                if (_filter1ID != value) {
                    _filter1ID = value;
                    OnPropertyChanged(Filter1IDProperty);
                }
            }
        }

        public int Filter2ID {
            get { return _filter2ID; }
            protected set {
                if (_filter2ID != value) {
                    _filter2ID = value;
                    OnPropertyChanged(Filter2IDProperty);
                }
            }
        }

        public int Filter3ID {
            get { return _filter3ID; }
            protected set {
                if (_filter3ID != value) {
                    _filter3ID = value;
                    OnPropertyChanged(Filter3IDProperty);
                }
            }
        }

        /// <summary>
        /// Hides the base Comment with a length-checked version; code typed as the base class
        /// reaches the base member instead.
        /// </summary>
        public new string Comment {
            get { return _comment; }
            set {
                if (_comment != value) {
                    _comment = value;
                    // Sprawdz czy komentarz nie przekracza dlugosci pola w bazie danych
                    if (!string.IsNullOrEmpty(_comment) && _comment.Length > CommentMaxLength) {
                        // The over-long text has already been stored; only a property error is
                        // recorded, and the empty-string branch clears a previous error on the
                        // next valid assignment.
                        SetPropertyError(CommentProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(CommentProperty), CommentMaxLength));
                    }
                    else {
                        SetPropertyError(CommentProperty, string.Empty);
                    }
                    OnPropertyChanged(CommentProperty);
                }
            }
        }

        public string RetailComment {
            get { return _retailComment; }
            set {
                if (_retailComment != value) {
                    _retailComment = value;
                    // Sprawdz czy komentarz nie przekracza dlugosci pola w bazie danych
                    if (!string.IsNullOrEmpty(_retailComment) && _retailComment.Length > CommentMaxLength) {
                        SetPropertyError(RetailCommentProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(RetailCommentProperty), CommentMaxLength));
                    }
                    else {
                        SetPropertyError(RetailCommentProperty, string.Empty);
                    }
                    OnPropertyChanged(RetailCommentProperty);
                }
            }
        }

        public string ImageLink {
            get { return _imageLink; }
            protected set {
                if (_imageLink != value) {
                    _imageLink = value;
                    // Sprawdz czy link do obrazu nie przekracza dlugosci pola w bazie danych
                    if (!string.IsNullOrEmpty(_imageLink) && _imageLink.Length > ImageLinkMaxLength) {
                        // Same length rule as Comment, checked against ImageLinkMaxLength; the
                        // setter is protected, so only the class and derived types can change the
                        // link.
                        SetPropertyError(ImageLinkProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ImageLinkProperty), ImageLinkMaxLength));
                    }
                    else {
                        SetPropertyError(ImageLinkProperty, string.Empty);
                    }
                    OnPropertyChanged(ImageLinkProperty);
                }
            }
        }

        public decimal BasicQuantity {
            // Converts from the current measure unit to the base unit through
            // ProductMeasureUnitInfo.ConvertQuantity; the stock and minimum checks below all work
            // on these basic values.
            get { return ConvertToBasicQuantity(Quantity); }
        }

        public decimal BasicRetailQuantity {
            get { return ConvertToBasicQuantity(RetailQuantity); }
        }

        public decimal BasicDamaged {
            get { return ConvertToBasicQuantity(Damaged); }
        }

        public int? CustomListID {
            get { return _customListID; }
        }

        public bool ExclusiveCustomList {
            get { return _exclusiveCustomList; }
        }

        public int? PaymentTerm {
            get { return _paymentTerm; }
        }

        public decimal Price {
            // Converts to the default currency: CurrencyPrice × ExchangeRate, rounded to the
            // default currency's precision, e.g. 10.00 at a rate of 4.30 gives 43.00. With no
            // exchange-rate repository the rate is 1, so only the rounding changes.
            get { return (CurrencyPrice*ExchangeRate).Round(ApplicationContext.Current.DefaultCurrency.Precision); }
        }

        public decimal MinPrice {
            get { return (CurrencyMinPrice*ExchangeRate).Round(ApplicationContext.Current.DefaultCurrency.Precision); }
        }

        public decimal PriceWithVAT {
            // VAT is added after conversion and rounding, e.g. Price 43.00 with VAT 0.23 gives
            // 52.89.
            get { return ComputePriceWithVAT(Price); }
        }

        public decimal MinPriceWithVAT {
            get { return ComputePriceWithVAT(MinPrice); }
        }

        public decimal PricePerMeasureUnit {
            // Multiplies the already rounded per-unit currency price by the rate, so the result
            // can differ slightly from Price multiplied by the conversion factor.
            get { return (CurrencyPricePerMeasureUnit*ExchangeRate).Round(ApplicationContext.Current.DefaultCurrency.Precision); }
        }

        public decimal PricePerMeasureUnitWithVAT {
            get { return ComputePriceWithVAT(PricePerMeasureUnit); }
        }

        public decimal DiscountedCurrencyPrice {
            // Uses CurrentDiscount, so the initial discount is shown before any Quantity is
            // entered and the computed Discount afterwards, e.g. 30.00 with a discount of 0.15
            // gives 25.50.
            get { return ComputeDiscountedPrice(CurrencyPrice, CurrentDiscount, Currency); }
        }

        public decimal DiscountedCurrencyPricePerMeasureUnit {
            get { return ComputeDiscountedPrice(CurrencyPricePerMeasureUnit, CurrentDiscount, Currency); }
        }

        public decimal DiscountedCurrencyPricePerMeasureUnitWithVAT {
            // Here the discount is applied to a price that already includes VAT, whereas
            // DiscountedPriceWithVAT adds VAT to the discounted price; the two orders agree apart
            // from rounding.
            get { return ComputeDiscountedPrice(CurrencyPricePerMeasureUnitWithVAT, CurrentDiscount, Currency); }
        }

        public decimal DiscountedPrice {
            get { return ComputeDiscountedPrice(Price, CurrentDiscount); }
        }

        public decimal DiscountedPriceWithVAT {
            get { return ComputePriceWithVAT(DiscountedPrice); }
        }

        public decimal DiscountedPricePerMeasureUnit {
            get { return ComputeDiscountedPrice(PricePerMeasureUnit, CurrentDiscount); }
        }

        public decimal DiscountedPricePerMeasureUnitWithVAT {
            // Rounded in the default currency, because the two-argument ComputeDiscountedPrice
            // overload is used.
            get { return ComputeDiscountedPrice(PricePerMeasureUnitWithVAT, CurrentDiscount); }
        }

        public decimal RetailDiscountedCurrencyPrice {
            // The retail variants mirror the wholesale ones but use RetailCurrentDiscount, which
            // depends on RetailQuantity instead of Quantity.
            get { return ComputeDiscountedPrice(CurrencyPrice, RetailCurrentDiscount, Currency); }
        }

        public decimal RetailDiscountedCurrencyPricePerMeasureUnit {
            get { return ComputeDiscountedPrice(CurrencyPricePerMeasureUnit, RetailCurrentDiscount, Currency); }
        }

        public decimal RetailDiscountedCurrencyPricePerMeasureUnitWithVAT {
            get { return ComputeDiscountedPrice(CurrencyPricePerMeasureUnitWithVAT, RetailCurrentDiscount, Currency); }
        }

        public decimal RetailDiscountedPrice {
            get { return ComputeDiscountedPrice(Price, RetailCurrentDiscount); }
        }

        public decimal RetailDiscountedPriceWithVAT {
            get { return ComputePriceWithVAT(RetailDiscountedPrice); }
        }

        public decimal RetailDiscountedPricePerMeasureUnit {
            get { return ComputeDiscountedPrice(PricePerMeasureUnit, RetailCurrentDiscount); }
        }

        public decimal RetailDiscountedPricePerMeasureUnitWithVAT {
            get { return ComputeDiscountedPrice(PricePerMeasureUnitWithVAT, RetailCurrentDiscount); }
        }

        public decimal ExchangeRate {
            // Reads the static repository on every call and asks for the rate of this product's
            // CurrencyID.
            get { return _exchangeRatesRepository != null ? _exchangeRatesRepository.GetExchangeRate(CurrencyID) : decimal.One; }
        }

        // Rabat początkowy
        public decimal InitialDiscount {
            get { return _initialDiscount; }
            set {
                if (_initialDiscount != value) {
                    _initialDiscount = value;
                    OnPropertyChanged("InitialDiscount");
                }
            }
        }

        // Rabat obliczony
        internal decimal Discount {
            get { return _discount; }
            // Written from the document detail by SetUDetailBoundProperties and zeroed by
            // ResetUDetailBoundProperties; it affects prices only while Quantity is nonzero.
            set {
                if (_discount != value) {
                    _discount = value;
                    OnPropertyChanged(DiscountProperty);
                }
            }
        }

        // Rabat początkowy (dla detalicznych)
        public decimal RetailInitialDiscount {
            get { return _retailInitialDiscount; }
            set {
                if (_retailInitialDiscount != value) {
                    _retailInitialDiscount = value;
                    OnPropertyChanged("RetailInitialDiscount");
                }
            }
        }

        // Rabat obliczony (dla detalicznych)
        internal decimal RetailDiscount {
            get { return _retailDiscount; }
            set {
                if (_retailDiscount != value) {
                    _retailDiscount = value;
                    OnPropertyChanged(RetailDiscountProperty);
                }
            }
        }

        decimal CurrentDiscount {
            // A zero Quantity selects the preset InitialDiscount; any nonzero quantity, including
            // a negative one, switches to the computed Discount.
            get { return Quantity != decimal.Zero ? Discount : InitialDiscount; }
        }

        decimal RetailCurrentDiscount {
            get { return RetailQuantity != decimal.Zero ? RetailDiscount : RetailInitialDiscount; }
        }

        // Rabat podstawowy
        public decimal BasicRebate {
            get { return _basicRebate; }
            internal set {
                if (_basicRebate != value) {
                    _basicRebate = value;
                    OnPropertyChanged(BasicRebateProperty);
                }
            }
        }

        // Rabat podstawowy (dla detalicznych)
        public decimal BasicRetailRebate {
            get { return _basicRetailRebate; }
            internal set {
                if (_basicRetailRebate != value) {
                    _basicRetailRebate = value;
                    OnPropertyChanged(BasicRetailRebateProperty);
                }
            }
        }

        public bool IsStockExceeded {
            // Compares in base units, and equality does not count as exceeded: Stock 10 with 6
            // ordered and 5 retail gives 10 < 11, so true.
            get { return Stock < BasicQuantity + BasicRetailQuantity; }
        }

        public bool IsMinQuantityUnavailable {
            // A zero quantity is allowed even below the minimum, and nothing is flagged when no
            // minimum is configured; only a nonzero main or retail quantity under BasicMinQuantity
            // triggers it, e.g. minimum 4, quantity 2, retail 0 gives true.
            get { return BasicMinQuantity > decimal.Zero && ((BasicQuantity > decimal.Zero && BasicQuantity < BasicMinQuantity) || (BasicRetailQuantity > decimal.Zero && BasicRetailQuantity < BasicMinQuantity)); }
        }

        public ReadOnlyCollection<int> ProductExpressionIDs {
            get {
                if (_productExpressionIDs == null) {
                    // Loaded once per instance; the -1 inserted at index 0 gives the same shape as
                    // the list built by SetProductExpressions.
                    var retVal = DataContext.Database.ExecuteList<int>("SELECT [ExpressionID] FROM [_ExpressionProductLinks] WHERE [ProductID] = @productID", DataContext.Database.CreateParameter("productID", DbType.Int32, ID));
                    retVal.Insert(0, -1);
                    _productExpressionIDs = new ReadOnlyCollection<int>(retVal);
                }
                return _productExpressionIDs;
            }
        }

        public bool IsPOSM {
            get { return _isPOSM; }
        }

        public bool IsUnknown {
            get { return _isUnknown; }
        }

        public List<string> SerialNumbers {
            // Created on first access, so callers and InitializeSerialNumbers can add to it
            // without a null check.
            get { return _serialNumbers ?? (_serialNumbers = new List<string>()); }
        }

        public static ExchangeRatesRepository ExchangeRatesRepository {
            get { return _exchangeRatesRepository; }
            set {
                // The previous repository is disposed as soon as another is assigned, so no caller
                // may keep using it afterwards; assigning null disposes the current one and makes
                // ExchangeRate return 1.
                if (_exchangeRatesRepository != null) {
                    _exchangeRatesRepository.Dispose();
                }
                _exchangeRatesRepository = value;
            }
        }

        protected override UProduct CreateClone() {
            // Clones through the copy constructor, so the clone gets the field-level copy made
            // there, including the deep-cloned employee stock.
            return new UProduct(this);
        }

        public void SetUDetailBoundProperties(UDetail detail, bool main) {
            // main true selects the wholesale pair (Discount, BasicRebate) and false the retail
            // pair, both taken from the detail's Discount and BasicTotalRebate; each setter
            // notifies only on a real change.
            if (main) {
                Discount = detail.Discount;
                BasicRebate = detail.BasicTotalRebate;
            }
            else {
                RetailDiscount = detail.Discount;
                BasicRetailRebate = detail.BasicTotalRebate;
            }
        }

        public void ResetUDetailBoundProperties() {
            // Clears both pairs; while a quantity is nonzero, the discounted prices of that column
            // then equal the undiscounted ones until the detail is bound again.
            BasicRetailRebate = BasicRebate = RetailDiscount = Discount = decimal.Zero;
        }

        decimal GetConversionFactor(out byte precision) {
            // Defaults to factor 1 and precision 0, so a measure unit missing from the cache
            // behaves like the base unit.
            decimal conversionFactor = 1.0m;
            precision = 0;

            ProductMeasureUnitInfo measureUnitInfo = MeasureUnit;
            if (measureUnitInfo != null) {
                conversionFactor = measureUnitInfo.ConversionFactor;
                precision = measureUnitInfo.Precision;
            }
            return conversionFactor;
        }

        /// <summary>
        /// Values a base-unit quantity at the default-currency Price, e.g. 3 × 12.50 = 37.50,
        /// rounded to the default currency's precision.
        /// </summary>
        public decimal ComputeBasicValue(decimal basicQuantity) { return (basicQuantity * Price).Round(ApplicationContext.Current.DefaultCurrency.Precision); }

        /// <summary>
        /// Converts from the current MeasureUnit to BaseMeasureUnit; the ConvertFromBasicQuantity
        /// overloads go the other way, and the one-argument form uses MathRounding.Default.
        /// </summary>
        public decimal ConvertToBasicQuantity(decimal quantity) { return ProductMeasureUnitInfo.ConvertQuantity(quantity, MeasureUnit, BaseMeasureUnit); }

        public decimal ConvertFromBasicQuantity(decimal basicQuantity) { return ConvertFromBasicQuantity(basicQuantity, MathRounding.Default); }

        public decimal ConvertFromBasicQuantity(decimal basicQuantity, MathRounding rounding) { return ProductMeasureUnitInfo.ConvertQuantity(basicQuantity, BaseMeasureUnit, MeasureUnit, rounding);
        }

        public decimal ConvertFromBasicQuantity(decimal basicQuantity, int measureUnitID, MathRounding rounding = MathRounding.Default) {
            // Converts to any unit of this product rather than the current one; a unit not found
            // in the cache yields zero instead of an exception.
            var productMeasureUnitInfo = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(ID, measureUnitID);
            if (productMeasureUnitInfo != null) {
                return ProductMeasureUnitInfo.ConvertQuantity(basicQuantity, BaseMeasureUnit, productMeasureUnitInfo, rounding);
            }
            return decimal.Zero;
        }

        /// <summary>
        /// Returns the quantity, in the current measure unit, that one column can take given the
        /// stock already used by the other column; with isRetail true the other column is Quantity,
        /// otherwise RetailQuantity. Example in base units: Stock 10, other 4, proposed 8 gives 12
        /// &gt; 10, so 6 is available; with no minimum, 6 is returned and isStockExceeded is set,
        /// while with a minimum of 8 the result is 0 and both flags are set.
        /// </summary>
        public decimal GetQuantityBasedOnStock(decimal proposedQuantity, bool isRetail, out bool isStockExceeded, out bool isMinQuantityUnavailable) {
            isStockExceeded = false;
            isMinQuantityUnavailable = false;
            decimal other = ConvertToBasicQuantity(isRetail ? Quantity : RetailQuantity);
            if (Stock < ConvertToBasicQuantity(proposedQuantity) + other) {
                // stan niewystarczający
                isStockExceeded = true;
                // Clamped at zero so an other column already above the stock cannot give a
                // negative quantity; truncation keeps the converted result from rounding up past
                // what is available.
                decimal available = Math.Max(decimal.Zero, Stock - other);
                if (available < BasicMinQuantity) {
                    proposedQuantity = decimal.Zero;
                    isMinQuantityUnavailable = true;
                }
                else {
                    proposedQuantity = ConvertFromBasicQuantity(available, MathRounding.Truncate);
                }
            }
            else {
                decimal available = Math.Max(decimal.Zero, Stock - other);
                // Even when the proposal fits, a configured minimum larger than the remaining
                // stock rules the column out, e.g. Stock 10, other 4 and minimum 7 return 0 for
                // any proposal.
                if (BasicMinQuantity > decimal.Zero && available < BasicMinQuantity) {
                    proposedQuantity = decimal.Zero;
                    isMinQuantityUnavailable = true;
                }
            }
            return proposedQuantity;
        }

        public void AdjustQuantitiesBasedOnStock() {
            decimal quantity = BasicQuantity + BasicRetailQuantity;
            // The main quantity takes priority: if it alone exceeds Stock, it is cut to Stock and
            // retail is cleared; otherwise only retail is cut to the remainder, e.g. Stock 10 with
            // basic 6 and retail 7 leaves retail 4, truncated on conversion.
            if (Stock < quantity) {
                if (BasicQuantity > Stock) {
                    Quantity = ConvertFromBasicQuantity(Stock, MathRounding.Truncate);
                    RetailQuantity = decimal.Zero;
                }
                else {
                    RetailQuantity = ConvertFromBasicQuantity(Stock - BasicQuantity, MathRounding.Truncate);
                }
            }

            // The minimum check then runs with stock checking on, which can clear or raise the
            // quantities again.
            if (BasicMinQuantity > decimal.Zero) {
                AdjustQuantitiesBasedOnMinQuantity(true);
            }
        }

        /// <summary>
        /// With checkStock, a Stock below the minimum zeroes both columns. A main quantity below
        /// the minimum is raised to MinQuantity. For retail, when the stock is exceeded after that
        /// raise, retail becomes MinQuantity if the stock left after the main quantity covers the
        /// minimum and zero otherwise; without an overrun, a retail quantity below the minimum is
        /// raised. E.g. Stock 10, minimum 4, quantity 3, retail 2 give quantity 4 and retail 4,
        /// because 8 ≤ 10.
        /// </summary>
        public void AdjustQuantitiesBasedOnMinQuantity(bool checkStock) {
            if (BasicMinQuantity == decimal.Zero) {
                return;
            }

            // czy produkt nie jest dostępny? wtedy ma ilość zero w obu tabelach (ilości ogólnej i detalicznej)
            if (checkStock && Stock < BasicMinQuantity) {
                Quantity = decimal.Zero;
                RetailQuantity = decimal.Zero;
                return;
            }

            if (BasicQuantity > decimal.Zero && BasicQuantity < BasicMinQuantity) {
                Quantity = MinQuantity;
            }
            if (BasicRetailQuantity > decimal.Zero) {
                if (checkStock && IsStockExceeded) {
                    // sprawdź ilość tej pozycji, która wystarczyłaby na ilość detaliczną
                    decimal available = Math.Max(decimal.Zero, Stock - BasicQuantity);
                    // A retail quantity above the minimum is also replaced by MinQuantity here:
                    // Stock 10, quantity 4, retail 8 and minimum 2 give available 6 and retail 2.
                    RetailQuantity = available < BasicMinQuantity ? decimal.Zero : MinQuantity;
                }
                else if (BasicRetailQuantity < BasicMinQuantity) {
                    // wystarczający stan magazynowy, a ilość detaliczna za mała
                    RetailQuantity = MinQuantity;
                }
            }
        }

        public decimal GetUnitQuantity() {
            // Smallest step of the current measure unit, computed in double and converted to
            // decimal: precision 2 gives 0.01, precision 0 gives 1.
            return Convert.ToDecimal(Math.Pow(10, -MeasureUnit.Precision));
        }

        public bool IsMatchingFilters(int filter1ID, int filter2ID, int filter3ID) {
            // Filter arguments of zero or less act as wildcards, and every positive one must equal
            // the product's value, e.g. (5, 0, 7) matches Filter1ID 5 and Filter3ID 7 with any
            // Filter2ID, and (0, 0, 0) matches every product.
            bool result = true;

            if (filter1ID > 0) {
                result = filter1ID == Filter1ID;
            }
            if (result && filter2ID > 0) {
                result = filter2ID == Filter2ID;
            }
            if (result && filter3ID > 0) {
                result = filter3ID == Filter3ID;
            }
            return result;
        }

        decimal ComputePriceWithVAT(decimal price) {
            // VAT is stored as a fraction, so 0.23 multiplies by 1.23; this variant rounds to the
            // default currency and the next one to the product currency.
            return (price*(decimal.One + VAT)).Round(ApplicationContext.Current.DefaultCurrency.Precision);
        }

        decimal ComputeCurrencyPriceWithVAT(decimal currencyPrice) {
            return (currencyPrice * (decimal.One + VAT)).Round(Currency.Precision);
        }

        static decimal ComputeDiscountedPrice(decimal price, decimal discount) {
            return ComputeDiscountedPrice(price, discount, ApplicationContext.Current.DefaultCurrency);
        }

        static decimal ComputeDiscountedPrice(decimal price, decimal discount, CurrencyInfo currency) {
            // The discount is a fraction too, e.g. 40.00 with 0.25 gives 30.00; the overload
            // without a currency rounds in the default currency.
            return (price*(decimal.One - discount)).Round(currency.Precision);
        }

        #region Jednostki opakowania

        public void UpdatePackagingQuantity(int measureUnitID, decimal quantity, bool isRetail) {
            // Records one packaging-unit row and recomputes the main or retail quantity as the sum
            // of all rows. A zero quantity deletes an existing row, a new row is added only when
            // positive, and an existing row takes any nonzero value. The sum converts each row
            // from its unit to MeasureUnitID and rounds to that unit's precision, e.g. 2 boxes of
            // 12 pieces plus 5 pieces give 29 pieces.
            var repository = isRetail ? _packagingRetailQuantities : _packagingQuantities;
            if (repository == null) {
                repository = new Dictionary<int, decimal>();
                if (isRetail) {
                    _packagingRetailQuantities = repository;
                }
                else {
                    _packagingQuantities = repository;
                }
            }

            if (repository.ContainsKey(measureUnitID)) {
                if (quantity == decimal.Zero) {
                    // usuń jednostkę opakowania - nie ma ilości
                    repository.Remove(measureUnitID);
                }
                else {
                    // aktualizuj wiersz jednostki opakowania
                    repository[measureUnitID] = quantity;
                }
            }
            else if (quantity > decimal.Zero) {
                // dodaj jednostkę opakowania
                repository.Add(measureUnitID, quantity);
            }

            // zweryfikuj ilość główną
            decimal packagingSum = repository.Sum(pair => ProductMeasureUnitInfo.ConvertQuantity(pair.Value, ID, pair.Key, MeasureUnitID)).Round(MeasureUnit.Precision);
            // When the sum equals the current quantity the setter would raise nothing, so the
            // notification is raised explicitly to let listeners refresh after the breakdown
            // changed.
            if (isRetail) {
                if (RetailQuantity == packagingSum) {
                    OnPropertyChanged(RetailQuantityProperty);
                }
                else {
                    RetailQuantity = packagingSum;
                }
            }
            else {
                if (Quantity == packagingSum) {
                    OnPropertyChanged(QuantityProperty);
                }
                else {
                    Quantity = packagingSum;
                }
            }

            // Sprawdź, czy ilość jednostki podstawowej nie jest większa niż suma wszystkich ilości opakowaniowych
            // Jeśli tak, to reszta jest rozkładana na jednostkę opakowania zmienionego wiersza
            decimal diffQuantity = packagingSum - (isRetail ? RetailQuantity : Quantity);
            // diffQuantity is positive only when OnPropertyChanging lowered the value below the
            // packaging sum; the surplus, converted into the edited row's unit, is taken off the
            // quantity passed in. Continuing the example with the box row edited to 2, a cap at 26
            // pieces removes 3 pieces, 0.25 box, leaving 1.75.
            if (diffQuantity > decimal.Zero) {
                decimal unitQuantity = ProductMeasureUnitInfo.ConvertQuantity(diffQuantity, ID, MeasureUnitID, measureUnitID);
                repository[measureUnitID] = quantity - unitQuantity;
            }
        }

        public decimal GetPackagingQuantity(int measureUnitID, bool isRetail) {
            var packagingQuantities = isRetail ? _packagingRetailQuantities : _packagingQuantities;
            // Zero for an unknown unit and before any packaging row has been entered in that
            // column.
            if (packagingQuantities == null || !packagingQuantities.ContainsKey(measureUnitID)) {
                return decimal.Zero;
            }

            return packagingQuantities[measureUnitID];
        }

        public void ResetPackagingQuantities(bool isRetail) {
            // Empties one column's dictionary and notifies the packaging property, but leaves
            // Quantity or RetailQuantity untouched; a null dictionary means nothing was entered
            // and nothing is raised.
            var packagingQuantities = (isRetail ? _packagingRetailQuantities : _packagingQuantities);
            if (packagingQuantities == null) {
                return;
            }

            packagingQuantities.Clear();
            OnPropertyChanged(isRetail ? PackagingRetailQuantitiesProperty : PackagingQuantitiesProperty);
        }

        internal void SetMeasureUnitLinks(UDetail detail, bool isRetail) {
            var packagingQuantities = isRetail ? _packagingRetailQuantities : _packagingQuantities;
            // IsNullOrEmpty covers a dictionary never created as well as one emptied by
            // ResetPackagingQuantities; both send null to RemoveMeasureUnitLinks.
            if (packagingQuantities.IsNullOrEmpty()) {
                detail.RemoveMeasureUnitLinks(null);
            }
            else {
                foreach (var pair in packagingQuantities) {
                    detail.AddMeasureUnitLink(pair.Key, pair.Value);
                }
                detail.RemoveMeasureUnitLinks(packagingQuantities.Keys.ToArray());
            }
        }

        internal void InitializePackagingQuantities(UDetail detail, bool main) {
            // Takes the detail's measure-unit links as the starting breakdown for the main or
            // retail column, replacing any previous dictionary without notification or
            // recomputation of the quantity.
            if (main) {
                _packagingQuantities = detail.GetMeasureUnitLinks();
            }
            else {
                _packagingRetailQuantities = detail.GetMeasureUnitLinks();
            }
        }

        #endregion

        #region Stan pracowniczy

        internal bool IsEmployeeStockAdjusted {
            get { return _isEmployeeStockAdjusted; }
        }

        // Metoda koryguje stan pracowniczy na podstawie ilości tej pozycji w dokumencie
        // Używana jako 'Korekta stanu'. Nie może być wywoływana w nieskończoność, ponieważ
        // zmodyfikowaliby zawartość obiektu EmployeeStock
        internal void AdjustEmployeeStock(UDetail detail, bool isReturn) {
            // A second call returns here; the flag is also set when no employee stock exists, so
            // the method still runs only once per instance.
            if (_isEmployeeStockAdjusted) {
                return;
            }

            // koryguj stan pracowniczy
            if (EmployeeStock != null) {
                if (isReturn) {
                    EmployeeStock.Quantity -= detail.BasicOriginalQuantity;
                    EmployeeStock.Damaged -= detail.BasicOriginalDamaged;
                }
                else {
                    EmployeeStock.Quantity += detail.BasicOriginalQuantity;
                    EmployeeStock.Damaged += detail.BasicOriginalDamaged;
                }

                // Batches are matched by name; employee batches missing from the detail keep their
                // previous R values, which still count in the sums below, while matched batches
                // take the detail's current amounts.
                foreach (var batch in EmployeeStock.Batches) {
                    var detailBatch = detail.Batches.GetByName(batch.Batch);
                    if (detailBatch != null) {
                        if (isReturn) {
                            batch.Quantity -= detailBatch.OriginalQuantity;
                            batch.Damaged -= detailBatch.OriginalDamaged;
                        }
                        else {
                            batch.Quantity += detailBatch.OriginalQuantity;
                            batch.Damaged += detailBatch.OriginalDamaged;
                        }
                        // ilość obecna w tym dokumencie
                        batch.RQuantity = detailBatch.Quantity;
                        batch.RDamaged = detailBatch.Damaged;
                    }
                }

                // suma ilości z poszczególnych partii
                EmployeeStock.RQuantity = EmployeeStock.Batches.Sum(batch => batch.RQuantity);
                EmployeeStock.RDamaged = EmployeeStock.Batches.Sum(batch => batch.RDamaged);

                // Stock now follows the adjusted employee stock's Available value directly,
                // without change notification.
                _stock = EmployeeStock.Available;
            }

            _isEmployeeStockAdjusted = true;
        }

        #endregion

        internal void InitializeSerialNumbers(UDetail detail) {
            // Appends the detail's serial number strings to the existing list, creating it through
            // SerialNumbers if needed.
            SerialNumbers.AddRange(detail.SerialNumbers.Select(sn => sn.SerialNumber));
        }

        public void SetManagementUnit(int? managementUnitID, decimal vat) {
            // Both fields are written directly without notification; the new VAT affects every
            // WithVAT price from its next read.
            _managementUnitID = managementUnitID;
            _vat = vat;
        }

        public void SetProductExpressions(string expressions) {
            // The list starts with -1 like the database-loaded version. Each comma-separated piece
            // is trimmed and parsed, e.g. "3, 7" gives [-1, 3, 7], while an empty piece as in
            // "3,,7" makes Convert.ToInt32 throw FormatException; a null or empty string leaves
            // only -1.
            var productExpressionIDs = new List<int> {-1};
            if (!string.IsNullOrEmpty(expressions)) {
                productExpressionIDs.AddRange(expressions.Split(',').Select(s => Convert.ToInt32(s.Trim())));
            }
            _productExpressionIDs = new ReadOnlyCollection<int>(productExpressionIDs);
        }

        public PictureInfo GetPictureInfo() {
            // The descriptor comes from Name and ImageLink; a local file named after the ID in the
            // Products subfolder of the pictures folder is attached when present, e.g.
            // product42.jpg for product 42.
            var info = PictureInfo.CreatePictureInfo(Name, ImageLink);
            string fileName = Path.Combine(PictureManager.GetPicturesFolder(false), "Products", string.Format("product{0}.jpg", ID));
            if (File.Exists(fileName)) {
                info.SetFileInfo(new FileInfo(fileName), null, null);
            }
            return info;
        }

        public MediaStorageOptions GetPictureStorage() {
            // Points at the same folder and file name that GetPictureInfo checks, so a picture
            // stored with these options is found there.
            return new MediaStorageOptions {
                Directory = Path.Combine(PictureManager.GetPicturesFolder(false), "Products"),
                Name = string.Format("product{0}.jpg", ID)
            };
        }

        public static UProduct CreatePOSM(ProductInfo productInfo, Operation operation) {
            // Rejects anything not of POSM type. The product is created as a new, dirty object in
            // the default currency, with the base unit also as the current unit and HasPromotion
            // set. Only for Operation.Sale is Stock taken from the employee stock's Available
            // amount, or zero without employee stock, which also loads EmployeeStock; for other
            // operations Stock stays zero.
            Guard.ArgumentNull(productInfo, "productInfo");

            if (productInfo.ProductType != ProductType.POSM) {
                throw new BugCheckException("Product is not a POSM");
            }
            var product = new UProduct {
                OriginalState = ObjectState.New,
                // Dane, które muszą być ustawione
                Dirty = true, _id = productInfo.ID, _code = productInfo.Code, _name = productInfo.Name,
                // Atrybuty, które zmieniają pola produktu
                _baseMeasureUnitID = productInfo.MeasureUnitID, _measureUnitID = productInfo.MeasureUnitID,
                _customListID = null, _paymentTerm = null,
                _hasPromotion = true,
                _isPOSM = true,
                _currencyID = ApplicationContext.Current.DefaultCurrency.ID
            };
            if (operation == Operation.Sale) {
                var employeeStock = product.EmployeeStock;
                product._stock = employeeStock != null ? employeeStock.Available : decimal.Zero;
            }
            return product;
        }

        public static UProduct CreateUnknownProduct(int productID, int baseMeasureUnitID, int measureUnitID) {
            // Builds a new, dirty object carrying only the ID, both units and the default
            // currency; code, prices, VAT and stock stay at their defaults, the name is formatted
            // from the BusinessObject_Unknown resource with the ID, and IsUnknown is set.
            return new UProduct {
                OriginalState = ObjectState.New,
                // Dane, które muszą być ustawione
                Dirty = true, _id = productID, _name = string.Format(Resources.BusinessObject_Unknown, productID),
                // Atrybuty, które zmieniają pola produktu
                _baseMeasureUnitID = baseMeasureUnitID, _measureUnitID = measureUnitID,
                _currencyID = ApplicationContext.Current.DefaultCurrency.ID,
                _isUnknown = true
            };
        }

        public static UProduct GetByID(int id) {
            // Returns null when no row has the ID.
            UProduct product = null;
            string commandText = GetSelectQuery() + " WHERE ProductID = @productID";
            using (var reader = DataContext.Database.ExecuteReader(commandText, DataContext.Database.CreateParameter("productID", DbType.Int32, id))) {
                if (reader.Read()) {
                    product = new UProduct();
                    product.Initialize(reader);
                }
            }
            return product;
        }

        public static IList<UProduct> GetByIDs(int[] ids) {
            var list = new List<UProduct>();
            // The IDs are joined into the SQL text by GetValuesList instead of being passed as
            // parameters; rows come back in reader order rather than in the order of ids, and IDs
            // without a row are simply absent.
            using (var reader = DataContext.Database.ExecuteReader(GetSelectQuery() + " WHERE ProductID IN (" + ids.GetValuesList(-1) + ")")) {
                while (reader.Read()) {
                    list.Add(CreateFromRecord(reader));
                }
            }
            return list;
        }

        public static void Save(UProduct product, string propertyName) {
            Save(product, new[] { propertyName });
        }

        public static void Save(UProduct product, string[] propertyNames) {
            // Each requested name that is a registered UProduct property becomes "[Name] = @Name",
            // so it serves as both column and parameter name and must match a _UProducts column;
            // unregistered names are skipped. The DbType comes from the property's CLR type, and
            // the value from GetPropertyValue.
            var replaceParameters = new List<DbParameter> { DataContext.Database.CreateParameter("productID", DbType.Int32, product.ID) };
            var replaceFields = new List<string>();
            foreach (var propertyName in propertyNames) {
                var property = BusinessObjectBase<UProduct>.Properties[propertyName];
                if (property != null) {
                    replaceFields.Add(string.Format("[{0}] = @{0}", propertyName));
                    replaceParameters.Add(DataContext.Database.CreateParameter(propertyName, DbTypeConverter.ToDbType(property.PropertyType), product.GetPropertyValue(propertyName)));
                }
            }

            DataContext.Database.ExecuteNonQuery("UPDATE [_UProducts] SET " + string.Join(", ", replaceFields.ToArray()) + " WHERE [ProductID] = @productID", replaceParameters.ToArray());
        }

        public static void Save(UProduct product, bool saveQuantities, bool saveCurrencyPrice) {
            // When both flags are false there is nothing to write and no statement is issued;
            // quantities are saved together with MeasureUnitID because they are held in that unit.
            if (!saveQuantities && !saveCurrencyPrice) {
                return;
            }

            var query = new StringBuilder("UPDATE [_UProducts] SET");
            IList<DbParameter> parameters = new List<DbParameter>();
            if (saveQuantities) {
                query.Append(" [Quantity] = @Quantity, [RetailQuantity] = @RetailQuantity, [MeasureUnitID] = @MeasureUnitID");
                parameters.Add(DataContext.Database.CreateParameter(QuantityProperty, DbType.Decimal, product.Quantity));
                parameters.Add(DataContext.Database.CreateParameter(RetailQuantityProperty, DbType.Decimal, product.RetailQuantity));
                parameters.Add(DataContext.Database.CreateParameter(MeasureUnitIDProperty, DbType.Int32, product.MeasureUnitID));
            }
            if (saveCurrencyPrice) {
                // The separating comma is added only when the quantity columns were appended
                // before.
                query.AppendFormat(" {0}[CurrencyPrice] = @CurrencyPrice", saveQuantities ? ", " : string.Empty);
                parameters.Add(DataContext.Database.CreateParameter(CurrencyPriceProperty, DbType.Decimal, product.CurrencyPrice));
            }

            query.Append(" WHERE [ProductID] = @ProductID");
            parameters.Add(DataContext.Database.CreateParameter("ProductID", DbType.Int32, product.ID));
            
            DataContext.Database.ExecuteNonQuery(true, query.ToString(), parameters.ToArray());
        }

        /// <summary>
        /// Initialize reads this column list by ordinal from 0 to 29, so adding or moving a column
        /// here requires the same change there.
        /// </summary>
        internal static string GetSelectQuery() {
            // ProductID, ProductCode, ProductName, SortCode, BaseMeasureUnitID, Weight,
            // CurrencyID, CurrencyPrice, CurrencyMinPrice, VAT,
            // Stock, TotalStock, Quantity, RetailQuantity, Damaged, MeasureUnitID,
            // ManagementUnitID, IsFocus, IsRecommended, HasPromotion, CustomListID, ExclusiveCustomList, PaymentTerm,
            // PropertiesMask, Filter1ID, Filter2ID, Filter3ID, Comment, RetailComment, ImageLink
            return @"
                SELECT [_UProducts].[ProductID], [_UProducts].[ProductCode], [_UProducts].[ProductName], [_UProducts].[SortCode], [_UProducts].[BaseMeasureUnitID], [_UProducts].[Weight],
                    [_UProducts].[CurrencyID], [_UProducts].[CurrencyPrice], [_UProducts].[CurrencyMinPrice], [_UProducts].[VAT], 
                    [_UProducts].[Stock], [_UProducts].[TotalStock], [_UProducts].[Quantity], [_UProducts].[RetailQuantity], [_UProducts].[Damaged], [_UProducts].[MeasureUnitID],
                    [_UProducts].[ManagementUnitID], [_UProducts].[IsFocus], [_UProducts].[IsRecommended], [_UProducts].[HasPromotion], [_UProducts].[CustomListID], [_UProducts].[ExclusiveCustomList], [_UProducts].[PaymentTerm],
                    [_UProducts].[PropertiesMask], [_UProducts].[Filter1ID], [_UProducts].[Filter2ID], [_UProducts].[Filter3ID], [_UProducts].[Comment], [_UProducts].[RetailComment], [_UProducts].[ImageLink]
                FROM [_UProducts]
            ";
        }

        internal static UProduct CreateFromRecord(IDataRecord record) {
            var retVal = new UProduct();
            retVal.Initialize(record);
            return retVal;
        }

        protected override void Initialize(IDataRecord record) {
            // Columns are read by position; only TotalStock, ManagementUnitID, CustomListID,
            // PaymentTerm, Comment, RetailComment and ImageLink are checked for NULL, and
            // PropertiesMask is read as a byte and cast to the flags enum.
            _id = record.GetInt32(0);
            _code = record.GetString(1);
            _name = record.GetString(2);
            _sortCode = record.GetString(3);
            _baseMeasureUnitID = record.GetInt32(4);
            _weight = record.GetInt32(5);
            _currencyID = record.GetInt32(6);
            _currencyPrice = record.GetDecimal(7);
            _currencyMinPrice = record.GetDecimal(8);
            _vat = record.GetDecimal(9);
            _stock = record.GetDecimal(10);
            _totalStock = record.IsDBNull(11) ? (decimal?)null : record.GetDecimal(11);
            _quantity = record.GetDecimal(12);
            _retailQuantity = record.GetDecimal(13);
            _damaged = record.GetDecimal(14);
            _measureUnitID = record.GetInt32(15);
            _managementUnitID = record.IsDBNull(16) ? (int?)null : record.GetInt32(16);
            _isFocus = record.GetBoolean(17);
            _isRecommended = record.GetBoolean(18);
            _hasPromotion = record.GetBoolean(19);
            _customListID = record.IsDBNull(20) ? (int?)null : record.GetInt32(20);
            _exclusiveCustomList = record.GetBoolean(21);
            _paymentTerm = record.IsDBNull(22) ? (int?)null : record.GetInt32(22);
            _propertiesMask = (ProductProperties) record.GetByte(23);
            _filter1ID = record.GetInt32(24);
            _filter2ID = record.GetInt32(25);
            _filter3ID = record.GetInt32(26);
            _comment = record.IsDBNull(27) ? null : record.GetString(27);
            _retailComment = record.IsDBNull(28) ? null : record.GetString(28);
            _imageLink = record.IsDBNull(29) ? null : record.GetString(29);
        }

        object ILazyObject.InitializePropertyValue(string propertyName, Type propertyType) {
            // The custom attribute repository is created for this product ID on the first lazy
            // request and answers every later property name.
            if (_customAttributesRepository == null) {
                _customAttributesRepository = new CustomAttributesRepository(ID, CustomAttributeEntity.Product);
            }
            return _customAttributesRepository.GetValue(propertyName);
        }

        object ILazyObject.PreparePropertyValue(string propertyName, Type propertyType, object actualValue, object proposedValue) {
            // Returns the proposed value unchanged.
            return proposedValue;
        }
    }
}
