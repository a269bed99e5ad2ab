/*
 * Wraps one sale line (SaleDetail) as a read-only display row, turning its quantities, prices and
 * values into formatted strings. Quantity, rebate, damaged amount and unit name use the line's
 * product-specific measure unit when the cache returns one. Otherwise they fall back to the basic
 * quantities and the basic measure unit. Price getters all go through FormatPrice, which chooses
 * the currency from the ShowPrice setting and leaves the arithmetic to ComputePrice.
 * GetCustomSortValue maps several formatted columns back to raw values, so those columns sort by
 * number instead of by text.
 */
using System.ComponentModel;
using System.Text;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    /// <summary>
    /// Row item bound to a single SaleDetail, which every getter reads through BusinessObject.
    /// </summary>
    public class SaleDetailRowItem : RowItem<SaleDetailRowItem, SaleDetail>
    {
        #region Fields

        /// <summary>
        /// Product-specific measure unit, kept after the first non-null lookup. A null result is
        /// not stored, so a missing unit is looked up again on every access.
        /// </summary>
        private ProductMeasureUnitInfo _productMeasureUnit;

        /// <summary>
        /// Each string equals the name of a property declared below, so callers can refer to those
        /// properties by name.
        /// </summary>
        public const string DiscountProperty = "Discount";
        public const string PromotionProperty = "Promotion";
        public const string FormattedPriceProperty = "FormattedPrice";
        public const string FormattedPriceWithVATProperty = "FormattedPriceWithVAT";
        public const string FormattedValueProperty = "FormattedValue";
        public const string FormattedVATValueProperty = "FormattedVATValue";
        public const string FormattedDamagedProperty = "FormattedDamaged";
        public const string CommentProperty = "Comment";

        #endregion

        #region Constructors

        public SaleDetailRowItem()
        {
        }

        public SaleDetailRowItem(SaleDetail saleDetail) : base(saleDetail)
        {
        }

        #endregion

        #region Properties

        public int LineNo
        {
            get { return BusinessObject.LineNo; }
        }

        public byte GroupNo
        {
            get { return BusinessObject.GroupNo; }
        }

        public string Promotion
        {
            get { return BusinessObject.Promotion; }
        }

        public string Product
        {
            get { return BusinessObject.Product.DisplayName; }
        }

        public string Code
        {
            get { return BusinessObject.Product.Code; }
        }

        /// <summary>
        /// Uses the same null check as MeasureUnit, so the number shown here and the unit name
        /// always come from the same branch: the sale unit, or the basic unit.
        /// </summary>
        public string FormattedQuantity
        {
            get
            {
                if (ProductMeasureUnit != null)
                {
                    return Utilities.FormatQuantityValue(BusinessObject.Quantity, ProductMeasureUnit, true);
                }

                return FormattedBasicQuantity;
            }
        }

        public string FormattedBasicQuantity
        {
            get
            {
                // Basic values are stored on the detail with their own unit ID, so no conversion
                // factor is applied here.
                var unit = MeasureUnitInfo.GetByID(BusinessObject.BasicMeasureUnitID);
                return Utilities.FormatQuantityValue(BusinessObject.BasicQuantity, unit, true);
            }
        }

        /// <summary>
        /// Rebate and damaged amounts follow the same pattern as quantity: the sale unit when
        /// available, the basic unit otherwise.
        /// </summary>
        public string FormattedRebate
        {
            get
            {
                if (ProductMeasureUnit != null)
                {
                    return Utilities.FormatQuantityValue(BusinessObject.Rebate, ProductMeasureUnit, true);
                }

                return FormattedBasicRebate;
            }
        }

        public string FormattedBasicRebate
        {
            get
            {
                var unit = MeasureUnitInfo.GetByID(BusinessObject.BasicMeasureUnitID);
                return Utilities.FormatQuantityValue(BusinessObject.BasicRebate, unit, true);
            }
        }

        public string FormattedDamaged
        {
            get
            {
                if (ProductMeasureUnit != null)
                {
                    return Utilities.FormatQuantityValue(BusinessObject.Damaged, ProductMeasureUnit, true);
                }

                return FormattedBasicDamaged;
            }
        }

        public string FormattedBasicDamaged
        {
            get
            {
                var unit = MeasureUnitInfo.GetByID(BusinessObject.BasicMeasureUnitID);
                return Utilities.FormatQuantityValue(BusinessObject.BasicDamaged, unit, true);
            }
        }

        public string MeasureUnit
        {
            get
            {
                if (ProductMeasureUnit != null)
                {
                    return ProductMeasureUnit.Name;
                }

                return BasicMeasureUnit;
            }
        }

        public string BasicMeasureUnit
        {
            get
            {
                var unit = MeasureUnitInfo.GetByID(BusinessObject.BasicMeasureUnitID);
                return unit.Name;
            }
        }

        /// <summary>
        /// The four price variants cover sale unit or basic unit, each with or without VAT. The
        /// flags are passed straight to FormatPrice.
        /// </summary>
        public string FormattedPrice
        {
            get { return FormatPrice(false, false); }
        }

        public string FormattedPriceWithVAT
        {
            get { return FormatPrice(false, true); }
        }

        public string FormattedBasicPrice
        {
            get { return FormatPrice(true, false); }
        }

        public string FormattedBasicPriceWithVAT
        {
            get { return FormatPrice(true, true); }
        }

        /// <summary>
        /// Applies the line discount on top of the unit price without VAT; see FormatPrice.
        /// </summary>
        public string FormattedDiscountedPrice
        {
            get { return FormatPrice(false, false, true); }
        }

        /// <summary>
        /// The same Discount value is treated as a fraction in FormatPrice, where the price is
        /// multiplied by (1 − Discount).
        /// </summary>
        public string Discount
        {
            get { return Utilities.FormatPercentValue(BusinessObject.Discount); }
        }

        public string FormattedValue
        {
            get { return Utilities.FormatCurrencyValue(BusinessObject.Value); }
        }

        public string FormattedVATValue
        {
            get { return Utilities.FormatCurrencyValue(BusinessObject.VATValue); }
        }

        public string FormattedTotalValue
        {
            get { return Utilities.FormatCurrencyValue(BusinessObject.TotalValue); }
        }

        public string Comment
        {
            get { return BusinessObject.GetComment(); }
        }

        public bool IsGeneratedFromDiscountProduct
        {
            get { return BusinessObject.IsGeneratedFromDiscountProduct; }
        }

        public bool IsGeneratedFromPOSM
        {
            get { return BusinessObject.Product.ProductType == ProductType.POSM; }
        }

        /// <summary>
        /// True when any of three pieces of information is unknown. GetUnknownContextDescription
        /// lists these same three conditions as text.
        /// </summary>
        public bool IsUnknown
        {
            get { return BusinessObject.Product.IsUnknown || BusinessObject.HasUnknownPromotion || BusinessObject.HasUnknownDiscounts; }
        }

        /// <summary>
        /// Fetched from the shared cache by product ID and measure unit ID, then stored in
        /// _productMeasureUnit.
        /// </summary>
        protected ProductMeasureUnitInfo ProductMeasureUnit
        {
            get
            {
                return _productMeasureUnit ??
                       (_productMeasureUnit = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(BusinessObject.ProductID, BusinessObject.MeasureUnitID));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True when the line has a non-empty discounts list or a promotion bonus.
        /// </summary>
        public bool HasDiscountsInfo()
        {
            return !BusinessObject.GetDiscountsInfo().IsNullOrEmpty() || BusinessObject.GetPromotionBonusInfo() != null;
        }

        /// <summary>
        /// True when the line carries serial numbers or batches.
        /// </summary>
        public bool HasQuantityInfo()
        {
            return !BusinessObject.GetSerialNumbersInfo().IsNullOrEmpty() || !BusinessObject.GetBatchesInfo().IsNullOrEmpty();
        }

        public bool HasDamagedInfo()
        {
            return BusinessObject.Damaged != 0;
        }

        public bool HasRebateInfo()
        {
            return BusinessObject.Rebate != 0;
        }

        /// <summary>
        /// Returns the unit price in the displayed currency, optionally with VAT, converted to the
        /// sale unit unless basicPrice is set. Example: Price 1.25, VAT 0.2, conversion factor 6,
        /// precision 2 gives 1.25 × 1.2 = 1.5, then 1.5 × 6 = 9.00. Rounding happens only after the
        /// conversion, so a rounding error on the single-unit price is not multiplied by the
        /// factor.
        /// </summary>
        private decimal ComputePrice(bool basicPrice, bool withVAT)
        {
            decimal conversionFactor = 1;
            if (!basicPrice)
            {
                // If no product unit is found, the factor stays 1 and the price remains per basic
                // unit.
                conversionFactor = ProductMeasureUnit?.ConversionFactor ?? 1;
            }

            var showPrice = ApplicationContext.Current.GetSetting<ShowPriceMode>("ShowPrice");
            // The two currency modes use the operation's own currency and CurrencyPrice. All other
            // modes use the default currency and Price.
            var showOperationCurrency = (showPrice == ShowPriceMode.CurrencyWithVAT || showPrice == ShowPriceMode.Currency);
            var currency = showOperationCurrency ? CurrencyInfo.GetByID(BusinessObject.CurrencyID) : ApplicationContext.Current.DefaultCurrency;
            var price = showOperationCurrency ? BusinessObject.CurrencyPrice : BusinessObject.Price;

            if (withVAT)
            {
                // VAT is a fraction, so 0.2 multiplies the price by 1.2.
                price *= 1 + BusinessObject.VAT;
            }

            return MathHelper.Round(price * conversionFactor, currency.Precision);
        }

        private string FormatPrice(bool basicPrice, bool withVAT, bool discounted = false)
        {
            // Repeats the currency choice made in ComputePrice, so the currency used for
            // formatting matches the one whose precision was used for rounding.
            var showPrice = ApplicationContext.Current.GetSetting<ShowPriceMode>("ShowPrice");
            var currency = ((showPrice == ShowPriceMode.CurrencyWithVAT) || (showPrice == ShowPriceMode.Currency))
                               ? CurrencyInfo.GetByID(BusinessObject.CurrencyID)
                               : ApplicationContext.Current.DefaultCurrency;

            if (discounted)
            {
                // The discount is applied to the already rounded price and is not rounded again
                // here. For example, 9.00 with Discount 0.1 gives 8.10.
                return Utilities.FormatCurrencyValue(ComputePrice(basicPrice, withVAT) * (1 - BusinessObject.Discount), currency);
            }

            return Utilities.FormatCurrencyValue(ComputePrice(basicPrice, withVAT), currency);
        }

        /// <summary>
        /// Adds one line per missing piece of information. Returns an empty string when the
        /// product, promotion and discounts are all known.
        /// </summary>
        public static string GetUnknownContextDescription(SaleDetail detail)
        {
            var builder = new StringBuilder();

            if (detail.Product.IsUnknown)
                builder.AppendLine(Resources.UnknownContext_MissingProductInfo);

            if (detail.HasUnknownPromotion)
                builder.AppendLine(Resources.UnknownContext_MissingPromotionInfo);

            if (detail.HasUnknownDiscounts)
                builder.AppendLine(Resources.UnknownContext_MissingDiscountsInfo);

            return builder.ToString();
        }

        /// <summary>
        /// Returns raw values for these columns. FormattedPrice sorts by the stored Price, whatever
        /// ShowPrice mode or unit conversion the displayed text uses.
        /// </summary>
        public override object GetCustomSortValue(PropertyDescriptor descriptor)
        {
            switch (descriptor.Name)
            {
                case nameof(Product):
                    return Product;

                case nameof(FormattedQuantity):
                    return BusinessObject.Quantity;

                case nameof(FormattedPrice):
                    return BusinessObject.Price;

                case nameof(FormattedTotalValue):
                    return BusinessObject.TotalValue;

                case nameof(LineNo):
                    return LineNo;
            }

            // Any other column falls back to the base row item's sort value.
            return base.GetCustomSortValue(descriptor);
        }

        #endregion
    }
}
