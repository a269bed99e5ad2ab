/*
 * Wraps one product business object as a bindable row and exposes its quantities, prices and stock
 * as rounded numbers or formatted strings. Quantity values are rounded to the current measure
 * unit's precision, and stock values to the base unit's precision. Setters write through to the
 * wrapped object and raise a change notification only when the stored value actually changes. On
 * top of the fixed properties, the row keeps history figures supplied from outside and caches
 * display strings once they are prepared. It also manages dynamic properties for packaging
 * quantities (a quantity prefix followed by a measure unit ID) and product links ("PLink" followed
 * by an ID), and produces custom attribute values lazily through ILazyObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    public class UProductRowItem : RowItem<UProductRowItem, UProduct>, IProductBO, ILazyObject
    {
        /// <summary>
        /// Cache of display strings filled once by PrepareDisplayValues. It stays null until then,
        /// so GetDisplayValue returns null for every name before preparation.
        /// </summary>
        private Dictionary<string, string> _displayValues;

        /// <summary>
        /// History figures are set only through SetHistoryQuantities. A null value shows as an
        /// empty string in the formatted history properties.
        /// </summary>
        private decimal? _previousStock;
        private decimal? _previousQuantity;
        private decimal? _lastStock;
        private decimal? _lastQuantity;
        private decimal? _lastProductDiscount;

        #region PropertyNames

        /// <summary>
        /// These names serve as change notification keys. QuantityProperty and
        /// RetailQuantityProperty also prefix the dynamic packaging property names, for example
        /// "Quantity12" or "RetailQuantity12".
        /// </summary>
        public const string CodeProperty = "Code";

        public const string NameProperty = "Name";

        public const string MeasureUnitIDProperty = "MeasureUnitID";

        public const string QuantityProperty = "Quantity";

        public const string RetailQuantityProperty = "RetailQuantity";

        public const string DamagedProperty = "Damaged";

        public const string CustomerStockProperty = "CustomerStock";

        public const string FormattedStockProperty = "FormattedStock";

        public const string CommentProperty = "Comment";

        public const string RetailCommentProperty = "RetailComment";

        public const string ImageLinkProperty = "ImageLink";

        public const string SeriesProperty = "Series";

        public const string CurrencyPriceProperty = "CurrencyPrice";

        public const string CurrencyPriceWithVATProperty = "CurrencyPriceWithVAT";

        public const string FormattedCurrencyPriceWithVATProperty = "FormattedCurrencyPriceWithVAT";
        public const string FormattedCurrencyPricePerMeasureUnitProperty = "FormattedCurrencyPricePerMeasureUnit";
        public const string FormattedCurrencyMinPriceProperty = "FormattedCurrencyMinPrice";

        public const string FormattedVATProperty = "FormattedVAT";

        public const string FormattedPriceProperty = "FormattedPrice";
        public const string FormattedPriceWithVATProperty = "FormattedPriceWithVAT";
        public const string FormattedCurrencyMinPriceWithVATProperty = "FormattedCurrencyMinPriceWithVAT";
        public const string FormattedPricePerMeasureUnitProperty = "FormattedPricePerMeasureUnit";

        public const string FormattedDiscountedCurrencyPriceProperty = "FormattedDiscountedCurrencyPrice";
        public const string FormattedDiscountedPriceProperty = "FormattedDiscountedPrice";
        public const string FormattedDiscountedPriceWithVATProperty = "FormattedDiscountedPriceWithVAT";
        public const string FormattedDiscountedPricePerMeasureUnitProperty = "FormattedDiscountedPricePerMeasureUnit";
        public const string FormattedBasicRebateProperty = "FormattedBasicRebate";

        public const string FormattedRetailDiscountedCurrencyPriceProperty = "FormattedRetailDiscountedCurrencyPrice";
        public const string FormattedRetailDiscountedPriceProperty = "FormattedRetailDiscountedPrice";
        public const string FormattedRetailDiscountedPriceWithVATProperty = "FormattedRetailDiscountedPriceWithVAT";
        public const string FormattedRetailDiscountedPricePerMeasureUnitProperty = "FormattedRetailDiscountedPricePerMeasureUnit";
        public const string FormattedBasicRetailRebateProperty = "FormattedBasicRetailRebate";

        public const string FormattedPreviousStockProperty = "FormattedPreviousStock";
        public const string FormattedPreviousQuantityProperty = "FormattedPreviousQuantity";
        public const string FormattedLastStockProperty = "FormattedLastStock";
        public const string FormattedLastQuantityProperty = "FormattedLastQuantity";
        public const string FormattedLastProductDiscountProperty = "FormattedLastProductDiscount";

        #endregion

        #region Constructors

        public UProductRowItem() : base()
        {
        }

        public UProductRowItem(UProduct product) : base(product)
        {
        }

        #endregion

        #region Properties

        public string Code
        {
            get { return BusinessObject.Code; }
        }

        public string Name
        {
            get { return BusinessObject.Name; }
        }

        /// <summary>
        /// The getter rounds the stored value with the current measure unit's precision. The setter
        /// rounds before comparing, so assigning a value that rounds to the stored one raises no
        /// notification.
        /// </summary>
        public decimal Quantity
        {
            get { return RoundQuantity(BusinessObject.Quantity); }
            set
            {
                decimal roundedValue = RoundQuantity(value);
                if (BusinessObject.Quantity != roundedValue)
                {
                    BusinessObject.Quantity = roundedValue;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        public decimal RetailQuantity
        {
            get { return RoundQuantity(BusinessObject.RetailQuantity); }
            set
            {
                decimal roundedValue = RoundQuantity(value);
                if (BusinessObject.RetailQuantity != roundedValue)
                {
                    BusinessObject.RetailQuantity = roundedValue;
                    OnPropertyChanged(RetailQuantityProperty);
                }
            }
        }

        public decimal Damaged
        {
            get { return RoundQuantity(BusinessObject.Damaged); }
            set
            {
                decimal roundedValue = RoundQuantity(value);
                if (BusinessObject.Damaged != roundedValue)
                {
                    BusinessObject.Damaged = roundedValue;
                    OnPropertyChanged(DamagedProperty);
                }
            }
        }

        /// <summary>
        /// A negative stored value means no customer stock, and the getter turns it into null. The
        /// setter stores null as -1, so null round-trips. Values are rounded with the base unit's
        /// precision, not the current unit's.
        /// </summary>
        public decimal? CustomerStock
        {
            get { return BusinessObject.CustomerStock < 0 ? (decimal?)null : RoundStock(BusinessObject.CustomerStock); }
            set
            {
                decimal roundedValue = RoundStock(value ?? -1);
                if (BusinessObject.CustomerStock != roundedValue)
                {
                    BusinessObject.CustomerStock = roundedValue;
                    OnPropertyChanged(CustomerStockProperty);
                }
            }
        }

        public string Comment
        {
            get { return BusinessObject.Comment; }
            set
            {
                if (BusinessObject.Comment != value)
                {
                    BusinessObject.Comment = value;
                    OnPropertyChanged(CommentProperty);
                }
            }
        }

        public string RetailComment
        {
            get { return BusinessObject.RetailComment; }
            set
            {
                if (BusinessObject.RetailComment != value)
                {
                    BusinessObject.RetailComment = value;
                    OnPropertyChanged(RetailCommentProperty);
                }
            }
        }
        
        public string ImageLink
        {
            get { return BusinessObject.ImageLink; }
        }

        public decimal CurrencyPrice
        {
            get { return BusinessObject.CurrencyPrice; }
            set
            {
                if (BusinessObject.CurrencyPrice != value)
                {
                    BusinessObject.CurrencyPrice = value;
                    OnPropertyChanged(CurrencyPriceProperty);
                }
            }
        }

        /// <summary>
        /// The setter compares against the stored gross price and derives the net price by dividing
        /// by 1 + VAT. For example, 121 with VAT 0.21 gives 100. Assigning through CurrencyPrice
        /// makes that property raise its own notification before this one.
        /// </summary>
        public decimal CurrencyPriceWithVAT
        {
            get { return BusinessObject.CurrencyPriceWithVAT; }
            set
            {
                if (BusinessObject.CurrencyPriceWithVAT != value)
                {
                    decimal newPrice = value / (1 + BusinessObject.VAT);
                    CurrencyPrice = newPrice;

                    OnPropertyChanged(CurrencyPriceWithVATProperty);
                }
            }
        }

        /// <summary>
        /// Passing false formats in the product's own currency, unless that currency is the default
        /// one.
        /// </summary>
        public string FormattedCurrencyPriceWithVAT
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.CurrencyPriceWithVAT, false);
            }
        }

        public string FormattedCurrencyMinPrice
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.CurrencyMinPrice, false);
            }
        }

        public string FormattedCurrencyMinPriceWithVAT
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.CurrencyMinPriceWithVAT, false);
            }
        }

        public string FormattedVAT
        {
            get { return Utilities.FormatPercentValue(BusinessObject.VAT); }
        }

        /// <summary>
        /// Passing true always formats with the application's default currency, whatever the
        /// product's currency is.
        /// </summary>
        public string FormattedPrice
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.Price, true);
            }
        }

        public string FormattedPriceWithVAT
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.PriceWithVAT, true);
            }
        }

        public string FormattedPricePerMeasureUnit
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.PricePerMeasureUnit, true);
            }
        }

        public string FormattedDiscountedCurrencyPrice
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.DiscountedCurrencyPrice, false);
            }
        }

        public string FormattedDiscountedPrice
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.DiscountedPrice, true);
            }
        }

        public string FormattedDiscountedPriceWithVAT
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.DiscountedPriceWithVAT, true);
            }
        }

        public string FormattedDiscountedPricePerMeasureUnit
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.DiscountedPricePerMeasureUnit, true);
            }
        }

        /// <summary>
        /// Rebate and minimum quantity figures are formatted with the base measure unit, not the
        /// currently selected one.
        /// </summary>
        public string FormattedBasicRebate
        {
            get
            {
                return FormatBasicQuantity(BusinessObject.BasicRebate);
            }
        }

        public string FormattedRetailDiscountedCurrencyPrice
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.RetailDiscountedCurrencyPrice, false);
            }
        }

        public string FormattedRetailDiscountedPrice
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.RetailDiscountedPrice, true);
            }
        }

        public string FormattedRetailDiscountedPriceWithVAT
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.RetailDiscountedPriceWithVAT, true);
            }
        }

        public string FormattedRetailDiscountedPricePerMeasureUnit
        {
            get
            {
                return FormatCurrencyValue(BusinessObject.RetailDiscountedPricePerMeasureUnit, true);
            }
        }

        public string FormattedBasicRetailRebate
        {
            get
            {
                return FormatBasicQuantity(BusinessObject.BasicRetailRebate);
            }
        }

        /// <summary>
        /// The precision check runs before the new ID is stored, because MeasureUnitID still
        /// returns the old unit at that point. Re-rounding happens only when a quantity is positive
        /// and the two units' precisions differ.
        /// </summary>
        public int MeasureUnitID
        {
            get { return BusinessObject.MeasureUnitID; }
            set
            {
                if (BusinessObject.MeasureUnitID != value)
                {
                    bool roundQuantity = (Quantity > 0 || RetailQuantity > 0) && MeasureUnitInfo.GetByID(MeasureUnitID).Precision != MeasureUnitInfo.GetByID(value).Precision;
                    BusinessObject.MeasureUnitID = value;

                    OnPropertyChanged(MeasureUnitIDProperty);
                    if (roundQuantity)
                    {
                        // The getter already rounds with the new unit's precision. Assigning the
                        // result back stores it, and the setter notifies when the raw stored value
                        // had extra digits.
                        Quantity = RoundQuantity(Quantity);
                        RetailQuantity = RoundQuantity(RetailQuantity);
                    }
                }
            }
        }

        public string MeasureUnit
        {
            get { return MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID).Name; }
        }

        public string FormattedBasicMinQuantity
        {
            get
            {
                return FormatBasicQuantity(BusinessObject.BasicMinQuantity);
            }
        }

        /// <summary>
        /// With a total stock present, the result is "stock/total", each part rounded to base
        /// precision, for example "5/12". Otherwise only Stock is shown, formatted with the base
        /// unit.
        /// </summary>
        public string FormattedStock
        {
            get
            {
                return BusinessObject.TotalStock != null
                    ? String.Format("{0}/{1}", RoundStock(BusinessObject.Stock), RoundStock(BusinessObject.TotalStock.Value))
                    : FormatBasicQuantity(BusinessObject.Stock);
            }
        }

        public string FormattedPreviousStock
        {
            get
            {
                return FormatBasicQuantity(_previousStock);
            }
        }

        public string FormattedPreviousQuantity
        {
            get
            {
                return FormatBasicQuantity(_previousQuantity);
            }
        }

        public string FormattedLastStock
        {
            get
            {
                return FormatBasicQuantity(_lastStock);
            }
        }

        public string FormattedLastQuantity
        {
            get
            {
                return FormatBasicQuantity(_lastQuantity);
            }
        }

        /// <summary>
        /// The last discount is shown as a percentage, or as an empty string when no value was
        /// supplied.
        /// </summary>
        public string FormattedLastProductDiscount
        {
            get
            {
                return _lastProductDiscount != null ? Utilities.FormatPercentValue(_lastProductDiscount.Value) : String.Empty;
            }
        }

        /// <summary>
        /// A price offer is indicated by a custom list ID being present.
        /// </summary>
        public bool HasPriceOffer { get { return BusinessObject.CustomListID != null; } }
        public bool HasStock { get { return BusinessObject.Stock > 0; } }
        public bool HasPromotion { get { return BusinessObject.HasPromotion; } }

        public bool HasSeries { get { return BusinessObject.HasSeries; } }

        /// <summary>
        /// Serial numbers are joined into one string through TypeHelper.GetValuesList. Products
        /// without series show an empty string.
        /// </summary>
        public string Series
        {
            get { return HasSeries ? TypeHelper.GetValuesList(BusinessObject.SerialNumbers.ToArray()) : String.Empty; }
        }

        /// <summary>
        /// This checks the raw stored quantities, not the rounded ones, so a tiny nonzero value
        /// counts as used.
        /// </summary>
        public bool IsUsed { get { return BusinessObject.Quantity != 0 || BusinessObject.RetailQuantity != 0; } }
        public bool IsRecommended { get { return BusinessObject.IsRecommended; } }
        public bool IsFocus { get { return BusinessObject.IsFocus; } }

        public string ImagePath { get; internal set; }
        #endregion

        #region Methods
        /// <summary>
        /// The cache is built only on the first call. Later calls with other names are ignored, and
        /// values are a snapshot that does not follow later changes. Null or empty names are
        /// skipped. A duplicate name makes Dictionary.Add throw, and a null property value is
        /// stored as an empty string by Convert.ToString.
        /// </summary>
        public void PrepareDisplayValues(IEnumerable<string> propertyNames)
        {
            if (_displayValues == null)
            {
                _displayValues = new Dictionary<string, string>();
                foreach (string propertyName in propertyNames.Where(p => !String.IsNullOrEmpty(p)))
                {
                    _displayValues.Add(propertyName, Convert.ToString(GetPropertyValue(propertyName)));
                }
            }
        }

        /// <summary>
        /// Returns null both when the cache was never prepared and when the name was not part of
        /// it.
        /// </summary>
        public string GetDisplayValue(string propertyName)
        {
            string displayValue;
            return _displayValues != null && _displayValues.TryGetValue(propertyName, out displayValue) ? displayValue : null;
        }


        /// <summary>
        /// Both settings are read on every call. ShowPrice picks the currency and whether VAT is
        /// included, ShowDiscountedPrice picks discounted or list prices, and main picks main over
        /// retail discounted prices. Currency modes use the product's currency, while
        /// DefaultCurrency modes use the default currency. Any other mode falls through to an empty
        /// string.
        /// </summary>
        public string GetFormattedDisplayPrice(bool main)
        {
            ShowPriceMode showPriceMode = ApplicationContext.Current.GetSetting<ShowPriceMode>("ShowPrice");
            bool useDiscount = ApplicationContext.Current.GetSetting<bool>("ShowDiscountedPrice");
            switch (showPriceMode)
            {
                case ShowPriceMode.Currency:
                    return FormatCurrencyValue(useDiscount ? (main ? BusinessObject.DiscountedCurrencyPricePerMeasureUnit : 
                                                                     BusinessObject.RetailDiscountedCurrencyPricePerMeasureUnit) : 
                                                             BusinessObject.CurrencyPricePerMeasureUnit, false);
                case ShowPriceMode.CurrencyWithVAT:
                    return FormatCurrencyValue(useDiscount ? (main ? BusinessObject.DiscountedCurrencyPricePerMeasureUnitWithVAT : 
                                                                     BusinessObject.RetailDiscountedCurrencyPricePerMeasureUnitWithVAT) : 
                                                             BusinessObject.CurrencyPricePerMeasureUnitWithVAT, false);
                case ShowPriceMode.DefaultCurrency:
                    return FormatCurrencyValue(useDiscount ? (main ? BusinessObject.DiscountedPricePerMeasureUnit : 
                                                                     BusinessObject.RetailDiscountedPricePerMeasureUnit) : 
                                                             BusinessObject.PricePerMeasureUnit);
                case ShowPriceMode.DefaultCurrencyWithVAT:
                    return FormatCurrencyValue(useDiscount ? (main ? BusinessObject.DiscountedPricePerMeasureUnitWithVAT : 
                                                                     BusinessObject.RetailDiscountedPricePerMeasureUnitWithVAT) : 
                                                             BusinessObject.PricePerMeasureUnitWithVAT);
            }
            return String.Empty;
        }

        /// <summary>
        /// Only stores the values and raises no change notification, so bound views must be
        /// refreshed by the caller.
        /// </summary>
        public void SetHistoryQuantities(decimal? previousStock, decimal? previousQuantity, decimal? lastStock, decimal? lastQuantity, decimal? lastProductDiscount)
        {
            _previousStock = previousStock;
            _previousQuantity = previousQuantity;
            _lastStock = lastStock;
            _lastQuantity = lastQuantity;
            _lastProductDiscount = lastProductDiscount;
        }

        /// <summary>
        /// Matches exactly the five history property names, which are the ones backed by
        /// SetHistoryQuantities rather than by the business object.
        /// </summary>
        public static bool IsHistoryInfoProperty(string propertyName)
        {
            return propertyName == FormattedPreviousStockProperty || propertyName == FormattedLastStockProperty 
                || propertyName == FormattedPreviousQuantityProperty || propertyName == FormattedLastQuantityProperty
                || propertyName == FormattedLastProductDiscountProperty;
        }

        public bool IsUsingDefaultCurrency()
        {
            return BusinessObject.CurrencyID == ApplicationContext.Current.DefaultCurrency.ID;
        }

        public bool IsUsingBaseMeasureUnit()
        {
            return BusinessObject.BaseMeasureUnitID == BusinessObject.MeasureUnitID;
        }

        /// <summary>
        /// Recognises packaging names as a prefix plus a numeric ID: "Quantity12" gives 12 and not
        /// retail, and "RetailQuantity7" gives 7 and retail. The bare prefixes are excluded.
        /// "RetailQuantity7" does not start with "Quantity", so it reaches the second branch. A
        /// non-numeric suffix makes Convert.ToInt32 throw.
        /// </summary>
        public bool IsPackagingQuantityProperty(string propertyName, out int measureUnitID, out bool isRetail)
        {
            measureUnitID = 0;
            isRetail = false;
            if (String.IsNullOrEmpty(propertyName)) return false;

            if (propertyName.StartsWith(QuantityProperty) && propertyName != QuantityProperty)
            {
                measureUnitID = Convert.ToInt32(propertyName.Replace(QuantityProperty, String.Empty));
                return true;
            }

            if (propertyName.StartsWith(RetailQuantityProperty) && propertyName != RetailQuantityProperty)
            {
                measureUnitID = Convert.ToInt32(propertyName.Replace(RetailQuantityProperty, String.Empty));
                isRetail = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// An absent property is added with a default of 0 and the business object's current
        /// packaging quantity. An existing one just gets that value set.
        /// </summary>
        public void AddPackagingQuantityProperty(int measureUnitID, bool isRetail)
        {
            string propertyName = GetPackagingQuantityPropertyName(measureUnitID, isRetail);
            string[] packagingProperties = GetPackagingQuantityProperties(isRetail);
            if (packagingProperties.IsNullOrEmpty() || Array.IndexOf(packagingProperties, propertyName) == -1)
            {
                AddDynamicProperty(propertyName, 0M, BusinessObject.GetPackagingQuantity(measureUnitID, isRetail));
            }
            else
            {
                SetPropertyValue(propertyName, BusinessObject.GetPackagingQuantity(measureUnitID, isRetail), true);
            }
        }

        /// <summary>
        /// Removal happens only when the property currently exists among the matching packaging
        /// properties.
        /// </summary>
        public void RemovePackagingQuantityProperty(int measureUnitID, bool isRetail)
        {
            string propertyName = GetPackagingQuantityPropertyName(measureUnitID, isRetail);
            string[] packagingProperties = GetPackagingQuantityProperties(isRetail);
            if (!packagingProperties.IsNullOrEmpty() && Array.IndexOf(packagingProperties, propertyName) > -1)
            {
                RemoveDynamicProperty(propertyName);
            }
        }

        /// <summary>
        /// For example, ID 12 with isRetail true gives "RetailQuantity12".
        /// </summary>
        public string GetPackagingQuantityPropertyName(int measureUnitID, bool isRetail)
        {
            return (isRetail ? RetailQuantityProperty : QuantityProperty) + measureUnitID;
        }

        /// <summary>
        /// Returns null when the row has no dynamic properties at all, and otherwise a possibly
        /// empty array. That is why callers check with IsNullOrEmpty.
        /// </summary>
        public string[] GetPackagingQuantityProperties(bool forRetail)
        {
            string[] dynamicProperties = base.GetDynamicProperties(); if (dynamicProperties == null) return null;
            return dynamicProperties.Where(p => p.StartsWith(forRetail ? RetailQuantityProperty : QuantityProperty)).ToArray();
        }

        public string[] GetPackagingQuantityProperties()
        {
            string[] dynamicProperties = base.GetDynamicProperties(); if (dynamicProperties == null) return null;
            // Returns both main and retail packaging properties, with the same null result when
            // there are no dynamic properties.
            return dynamicProperties.Where(p => p.StartsWith(QuantityProperty) || p.StartsWith(RetailQuantityProperty)).ToArray();
        }

        /// <summary>
        /// Each packaging value is zeroed with notifications suppressed. The previous suppression
        /// flag is then restored, so an outer suppression stays in force. The business object is
        /// reset only when at least one such property exists.
        /// </summary>
        public void ResetPackagingQuantities(bool forRetail)
        {
            string[] propertyNames = GetPackagingQuantityProperties(forRetail);
            if (!propertyNames.IsNullOrEmpty())
            {
                bool suppress = SuppressChangeNotifications;
                SuppressChangeNotifications = true;
                foreach (string p in propertyNames)
                {
                    SetPropertyValue(p, 0M);
                }
                SuppressChangeNotifications = suppress;

                BusinessObject.ResetPackagingQuantities(forRetail);
            }
        }

        /// <summary>
        /// For example, link ID 5 gives "PLink5", which TryGetLinkID turns back into 5.
        /// </summary>
        public static string GetLinkPropertyName(int linkID)
        {
            return "PLink" + linkID;
        }

        /// <summary>
        /// Every "PLink" occurrence is stripped and the rest must be numeric. A bare numeric name
        /// such as "42" also yields 42. On failure id stays Int32.MinValue, and a null name throws
        /// on Replace.
        /// </summary>
        public static bool TryGetLinkID(string propertyName, out int id)
        {
            id = Int32.MinValue;
            string link = propertyName.Replace("PLink", String.Empty);
            if (TypeHelper.IsNumeric(link))
            {
                id = Convert.ToInt32(TypeHelper.ConvertValue(link, typeof(int)));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each link becomes a dynamic property with a null default and the link's name as its
        /// value.
        /// </summary>
        public void AddLinkProperties(IEnumerable<ProductLinkInfo> links)
        {
            foreach (ProductLinkInfo link in links)
            {
                AddDynamicProperty(GetLinkPropertyName(link.ID), null, link.Name);
            }
        }

        /// <summary>
        /// Uses the current measure unit's precision through the MeasureUnitID getter, so the
        /// result follows whichever unit is selected when it is called.
        /// </summary>
        private decimal RoundQuantity(decimal quantity)
        {
            return MathHelper.Round(quantity, MeasureUnitInfo.GetByID(MeasureUnitID).Precision);
        }

        /// <summary>
        /// Stock is always rounded with the base measure unit's precision, independent of the
        /// selected unit.
        /// </summary>
        private decimal RoundStock(decimal stock)
        {
            return MathHelper.Round(stock, BusinessObject.BaseMeasureUnit.Precision);
        }

        /// <summary>
        /// Uses the default currency when asked or when the product already uses it. Otherwise it
        /// looks up the product's currency by its ID.
        /// </summary>
        private string FormatCurrencyValue(decimal value, bool useDefaultCurrency = true)
        {
            return Utilities.FormatCurrencyValue(value, 
                useDefaultCurrency || IsUsingDefaultCurrency() ? ApplicationContext.Current.DefaultCurrency : Fenrovo.Taltedex.Business.Model.Prices.CurrencyInfo.GetByID(BusinessObject.CurrencyID));
        }

        /// <summary>
        /// A missing value formats as an empty string, and a present one with the base measure
        /// unit.
        /// </summary>
        private string FormatBasicQuantity(decimal? quantity)
        {
            return quantity.HasValue 
                ? Utilities.FormatQuantityValue(quantity.Value, BusinessObject.BaseMeasureUnit)
                : String.Empty;
        }
        #endregion

        #region Added properties
        /// <summary>
        /// Registers the product-entity custom attributes with CustomAttributesHelper for the
        /// UProductRowItem type. It is static, so no instance is involved.
        /// </summary>
        public static void AddCustomAttributeProperties()
        {
            CustomAttributesHelper.AddCustomAttributeProperties<UProductRowItem>(
                CustomAttributeInfo.GetByEntity(CustomAttributeEntity.Product));
        }

        public static void RemoveCustomAttributeProperties()
        {
            CustomAttributesHelper.RemoveCustomAttributeProperties<UProductRowItem>();
        }
        #endregion

        #region ILazyObject

        /// <summary>
        /// Only names known as custom attributes get a value: the raw value is read from the
        /// business object and formatted with the default currency and base unit. Any other name
        /// yields null.
        /// </summary>
        object ILazyObject.InitializePropertyValue(string propertyName, Type propertyType)
        {
            var ca = CustomAttributeInfo.GetByPropertyName(propertyName);
            if (ca != null)
            {
                ICustomAttributeValue cav = BusinessObject.GetPropertyValue(propertyName) as ICustomAttributeValue;
                return ca.GetFormattedValue(cav, ApplicationContext.Current.DefaultCurrency, BusinessObject.BaseMeasureUnit);
            }
            return null;
        }

        /// <summary>
        /// Accepts the proposed value unchanged, ignoring the current one.
        /// </summary>
        object ILazyObject.PreparePropertyValue(string propertyName, Type propertyType, object actualValue, object proposedValue)
        {
            return proposedValue;
        }
        #endregion

        /// <summary>
        /// In the base unit the quantity is convertible as is. Otherwise it is converted to the
        /// basic quantity and back, and an unchanged result returns true. If the value changes, a
        /// second round trip checks whether the changed value is stable. For example, if 1.3 comes
        /// back as 1.25 and 1.25 comes back as itself, the result is false with 1.25 in the out
        /// value. If it is not stable, the out value is 0, and the result is false either way.
        /// </summary>
        internal bool IsQuantityConvertible(decimal quantity, out decimal quantityConvertibile)
        {
            quantityConvertibile = quantity;
            if (IsUsingBaseMeasureUnit())
            {
                return true;
            }

            decimal basicQuantity = BusinessObject.ConvertToBasicQuantity(quantity);
            quantityConvertibile = BusinessObject.ConvertFromBasicQuantity(basicQuantity);
            if (quantity == quantityConvertibile)
            {
                return true;
            }

            basicQuantity = BusinessObject.ConvertToBasicQuantity(quantityConvertibile);
            if (quantityConvertibile != BusinessObject.ConvertFromBasicQuantity(basicQuantity))
            {
                quantityConvertibile = 0;
            }

            return false;
        }
    }
}
