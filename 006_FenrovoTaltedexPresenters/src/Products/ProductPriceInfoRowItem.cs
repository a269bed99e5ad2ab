/*
 * Wraps a ProductPriceInfo as a list row that exposes code, name, flags, stock and a price string
 * shaped by the "ShowPrice" and "ShowDiscountedPrice" settings. FormattedPrice starts from the
 * product's currency price, may add VAT, and may convert to the default currency through one
 * exchange-rate repository shared by every row. InitialDiscount is applied last. Custom attribute
 * values are resolved on request in InitializePropertyValue, using an attribute repository that
 * each row builds for itself. PrepareDisplayValues stores chosen property values as strings once,
 * and GetDisplayValue reads them back.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Presenters.Products
{
    public class ProductPriceInfoRowItem : RowItem<ProductPriceInfoRowItem, ProductPriceInfo>, ILazyObject
    {
        #region Fields

        private Dictionary<string, string>? _displayValues;
        /// <summary>
        /// Static, so a single repository serves the price conversion of every row.
        /// </summary>
        private static ExchangeRatesRepository? _exchangeRatesRepository;
        /// <summary>
        /// Built on the first InitializePropertyValue call and reused for later attributes of the
        /// same row.
        /// </summary>
        private CustomAttributesRepository? _customAttributesRepository;
        /// <summary>
        /// Used as a fraction of the price: with 0.1 the price is multiplied by 0.9.
        /// </summary>
        private decimal _initialDiscount;

        #endregion

        #region Constructors

        public ProductPriceInfoRowItem()
        {
        }

        public ProductPriceInfoRowItem(ProductPriceInfo productPriceInfo)
            : base(productPriceInfo)
        {
        }

        #endregion

        #region ILazyObject members

        /// <summary>
        /// Finds the custom attribute mapped to the property name and formats its stored value with
        /// the default currency and the product's base measure unit. Names that match no attribute
        /// give null.
        /// </summary>
        object? ILazyObject.InitializePropertyValue(string propertyName, Type propertyType)
        {
            if (_customAttributesRepository == null)
            {
                // Keyed to this row's ID at creation, so ID must already be set when the first
                // attribute is requested.
                _customAttributesRepository = new CustomAttributesRepository(ID, CustomAttributeEntity.Product);
            }
            CustomAttributeInfo attr = CustomAttributeInfo.GetByPropertyName(propertyName);
            if (attr != null)
            {
                ICustomAttributeValue attributeValue = _customAttributesRepository.GetValue(attr);
                return attr.GetFormattedValue(attributeValue, ApplicationContext.Current.DefaultCurrency, MeasureUnitInfo.GetByID(BusinessObject.BaseMeasureUnitID));
            }
            return null;
        }

        /// <summary>
        /// Keeps the proposed value unchanged, whatever the current value is.
        /// </summary>
        object? ILazyObject.PreparePropertyValue(string propertyName, Type propertyType, object actualValue, object proposedValue)
        {
            return proposedValue;
        }

        #endregion

        #region Public members

        public const String CodeProperty = "Code";
        public const String NameProperty = "Name";
        public const String FormattedStockProperty = "FormattedStock";
        public const String FormattedPriceProperty = "FormattedPrice";

        #endregion

        #region Properties

        public static int CurrentMeasureUnitID { get; set; }

        /// <summary>
        /// Assigning a new value disposes the previous repository for all rows, so nothing should
        /// keep using the old one after it is replaced.
        /// </summary>
        public static ExchangeRatesRepository? ExchangeRatesRepository
        {
            get
            {
                return _exchangeRatesRepository;
            }
            set
            {
                _exchangeRatesRepository?.Dispose();
                _exchangeRatesRepository = value;
            }
        }

        public string Code
        {
            get
            {
                return BusinessObject.Code;
            }
        }

        public string Name
        {
            get
            {
                return BusinessObject.Name;
            }
        }

        public bool IsRecommended
        {
            get
            {
                return BusinessObject.IsRecommended;
            }
        }

        public bool IsFocus
        {
            get
            {
                return BusinessObject.IsFocus;
            }
        }

        public string FormattedPrice
        {
            get
            {
                // The mode picks two independent steps: the VAT modes add VAT, and the Currency
                // modes convert to the default currency.
                ShowPriceMode showPriceMode = ApplicationContext.Current.GetSetting<ShowPriceMode>("ShowPrice", false);
                bool applyDiscount = false;
                // The discounted-price setting is read only when this row has a nonzero discount.
                if (InitialDiscount != 0)
                {
                    applyDiscount = ApplicationContext.Current.GetSetting<bool>("ShowDiscountedPrice", false);
                }

                CurrencyInfo displayCurrency = CurrencyInfo.GetByID(BusinessObject.CurrencyID);
                // Worked example: price 12.50 at precision 2 with VAT 0.2 in a VAT mode gives
                // 15.00, and a discount of 0.1 then gives 13.50.
                decimal displayPrice = MathHelper.Round(BusinessObject.CurrencyPrice, displayCurrency.Precision);
                if (showPriceMode == ShowPriceMode.DefaultCurrencyWithVAT || showPriceMode == ShowPriceMode.CurrencyWithVAT)
                {
                    displayPrice = MathHelper.Round(displayPrice * (1 + BusinessObject.VAT), displayCurrency.Precision);
                }
                if (showPriceMode == ShowPriceMode.Currency || showPriceMode == ShowPriceMode.CurrencyWithVAT)
                {
                    // With no repository set, the price stays in the product's own currency even
                    // in a conversion mode.
                    if (ExchangeRatesRepository != null)
                    {
                        displayPrice = ExchangeRatesRepository.ConvertPrice(displayPrice, BusinessObject.CurrencyID);
                        displayCurrency = ApplicationContext.Current.DefaultCurrency;
                    }
                }
                // The discount is applied after VAT and conversion, and is rounded to the currency
                // finally shown.
                if (applyDiscount)
                {
                    displayPrice = ComputeDiscountedPrice(displayPrice, InitialDiscount, displayCurrency);
                }

                return BusinessObject.GetFormattedPrice(displayPrice, displayCurrency);
            }
        }

        /// <summary>
        /// False only when a conversion mode is on, a repository is set and it reports no valid
        /// rate for the product's currency. In every other case it is true, including when no
        /// repository is set.
        /// </summary>
        public bool IsFormattedPriceValid
        {
            get
            {
                ShowPriceMode showPriceMode = ApplicationContext.Current.GetSetting<ShowPriceMode>("ShowPrice", false);
                if (showPriceMode == ShowPriceMode.Currency || showPriceMode == ShowPriceMode.CurrencyWithVAT)
                {
                    if (ExchangeRatesRepository != null)
                    {
                        return ExchangeRatesRepository.HasValidExchangeRate(BusinessObject.CurrencyID);
                    }
                }
                return true;
            }
        }

        public bool HasStock
        {
            get
            {
                // Zero or negative stock counts as no stock.
                return BusinessObject.Stock > 0;
            }
        }

        public string FormattedStock
        {
            get
            {
                return BusinessObject.GetFormattedStock();
            }
        }

        public string? ImagePath { get; internal set; }

        public decimal InitialDiscount
        {
            get
            {
                return _initialDiscount;
            }
            set
            {
                // Raises a change notification only when the value actually differs. The
                // notification names only InitialDiscount.
                if (_initialDiscount != value)
                {
                    _initialDiscount = value;
                    OnPropertyChanged(nameof(InitialDiscount));
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Fills the cache on the first call only, so later calls with other names change nothing.
        /// Null or empty names are skipped, and a repeated name makes Dictionary.Add throw.
        /// Convert.ToString turns a null property value into an empty string.
        /// </summary>
        public void PrepareDisplayValues(IEnumerable<string> propertyNames)
        {
            if (_displayValues == null)
            {
                _displayValues = new Dictionary<string, string>();
                foreach (string propertyName in propertyNames.Where(p => !string.IsNullOrEmpty(p)))
                {
                    _displayValues.Add(propertyName, Convert.ToString(GetPropertyValue(propertyName)));
                }
            }
        }

        /// <summary>
        /// Returns null both before PrepareDisplayValues has run and for names that were not
        /// cached.
        /// </summary>
        public string? GetDisplayValue(string propertyName)
        {
            string? value;
            if (_displayValues != null && _displayValues.TryGetValue(propertyName, out value))
            {
                return value;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Registers the Product column attributes as properties of the ProductPriceInfoRowItem
        /// type itself, so the change affects all rows.
        /// </summary>
        public static void AddCustomAttributeProperties()
        {
            CustomAttributesHelper.AddCustomAttributeProperties<ProductPriceInfoRowItem>(CustomAttributeInfo.GetColumnsAttributes(CustomAttributeEntity.Product), false);
        }

        public static void RemoveCustomAttributeProperties()
        {
            CustomAttributesHelper.RemoveCustomAttributeProperties<ProductPriceInfoRowItem>();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Example: price 20.00, discount 0.25 and precision 2 give 15.00.
        /// </summary>
        private static decimal ComputeDiscountedPrice(decimal price, decimal discount, CurrencyInfo currency)
        {
            return MathHelper.Round(price * (1 - discount), currency.Precision);
        }

        #endregion
    }
}
