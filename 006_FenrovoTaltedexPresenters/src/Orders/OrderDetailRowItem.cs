/*
 * Presents one OrderDetail as a display row, turning its quantities, prices and values into
 * formatted strings. The measure unit of the order line is looked up once, on first use, and is
 * then shared by the quantity, delivered and price members. When that unit is found, amounts are
 * converted with its conversion factor. When it is not, they fall back to the basic unit. Prices
 * also read the ShowPrice setting on every call to choose between the order's own currency and the
 * default currency. For sorting, the class returns raw numbers or names rather than the formatted
 * text.
 */
namespace Fenrovo.Taltedex.Presenters.Orders
{
    using System.ComponentModel;
    using System.Text;
    using Fenrovo.CompactFramework.Collections;
    using Fenrovo.CompactFramework.Presentation;
    using Fenrovo.CompactFramework.Utils;
    using Fenrovo.Taltedex.Business.Common;
    using Fenrovo.Taltedex.Business.Model;
    using Fenrovo.Taltedex.Business.Model.Orders;
    using Fenrovo.Taltedex.Business.Model.Prices;
    using Fenrovo.Taltedex.Business.Model.Products;
    using Fenrovo.Taltedex.Presenters.Properties;

    public class OrderDetailRowItem : RowItem<OrderDetailRowItem, OrderDetail>
    {
        /// <summary>
        /// Each constant matches the name of a property of this class, and FormattedPriceProperty
        /// is also a case label in GetCustomSortValue.
        /// </summary>
        public const string DiscountProperty = "Discount";
        public const string PromotionProperty = "Promotion";
        public const string FormattedPriceProperty = "FormattedPrice";
        public const string FormattedPriceWithVATProperty = "FormattedPriceWithVAT";
        public const string FormattedValueProperty = "FormattedValue";
        public const string FormattedVATValueProperty = "FormattedVATValue";
        public const string FormattedDeliveredProperty = "FormattedDelivered";
        public const string CommentProperty = "Comment";

        /// <summary>
        /// Filled in by ProductMeasureUnit. If the cache returns null, the field stays null and the
        /// cache is asked again on every later access.
        /// </summary>
        private ProductMeasureUnitInfo _productMeasureUnit;

        public OrderDetailRowItem()
        {
        }

        public OrderDetailRowItem( OrderDetail orderDetail ) : base( orderDetail )
        {
        }

        public int LineNo => BusinessObject.LineNo;
        public byte GroupNo => BusinessObject.GroupNo;
        public string Promotion => BusinessObject.Promotion;
        public string Product => BusinessObject.Product.DisplayName;
        public string Code => BusinessObject.Product.Code;

        /// <summary>
        /// Uses Quantity with the line's own unit when the cache knows that unit for the product.
        /// Otherwise it shows BasicQuantity in the basic unit.
        /// </summary>
        public string FormattedQuantity
        {
            get
            {
                return ProductMeasureUnit != null ?
                    Utilities.FormatQuantityValue( BusinessObject.Quantity, ProductMeasureUnit, true ) :
                    FormattedBasicQuantity;
            }
        }

        public string FormattedBasicQuantity
        {
            get
            {
                var basicMu = MeasureUnitInfo.GetByID( BusinessObject.BasicMeasureUnitID );

                return Utilities.FormatQuantityValue( BusinessObject.BasicQuantity, basicMu, true );
            }
        }

        /// <summary>
        /// Like FormattedQuantity, but Delivered is converted by ComputeDelivered rather than read
        /// from a separate field.
        /// </summary>
        public string FormattedDelivered
        {
            get
            {
                return ProductMeasureUnit != null ?
                    Utilities.FormatQuantityValue( ComputeDelivered( false ), ProductMeasureUnit, true ) :
                    FormattedBasicDelivered;
            }
        }

        public string FormattedBasicDelivered
        {
            get
            {
                var basicMu = MeasureUnitInfo.GetByID( BusinessObject.BasicMeasureUnitID );

                return Utilities.FormatQuantityValue( ComputeDelivered( true ), basicMu, true );
            }
        }

        /// <summary>
        /// Follows the same fallback as the quantity members, so the unit label agrees with the
        /// number shown beside it.
        /// </summary>
        public string MeasureUnit => ProductMeasureUnit != null ? ProductMeasureUnit.Name : BasicMeasureUnit;
        public string BasicMeasureUnit => MeasureUnitInfo.GetByID( BusinessObject.BasicMeasureUnitID ).Name;

        public string FormattedPrice => FormatPrice( false, false );
        public string FormattedPriceWithVAT => FormatPrice( false, true );
        /// <summary>
        /// The discount is applied after ComputePrice has rounded, so the unit price is rounded
        /// before the discount and not after it.
        /// </summary>
        public string FormattedDiscountedPrice => FormatPrice( false, false, true );
        public string FormattedBasicPrice => FormatPrice( true, false );
        public string FormattedBasicPriceWithVAT => FormatPrice( true, true );

        public string Discount => Utilities.FormatPercentValue( BusinessObject.Discount );
        public string FormattedValue => Utilities.FormatCurrencyValue( BusinessObject.Value );
        public string FormattedVATValue => Utilities.FormatCurrencyValue( BusinessObject.VATValue );
        public string FormattedTotalValue => Utilities.FormatCurrencyValue( BusinessObject.TotalValue );
        public string FormattedDeliveredValue => Utilities.FormatCurrencyValue( BusinessObject.DeliveredValue );
        public string FormattedDeliveredTotalValue => Utilities.FormatCurrencyValue( BusinessObject.DeliveredTotalValue );

        public string Comment => BusinessObject.GetComment();

        public bool IsGeneratedFromDiscountProduct => BusinessObject.IsGeneratedFromDiscountProduct;

        public bool IsGeneratedFromPOSM => BusinessObject.Product.ProductType == ProductType.POSM;

        /// <summary>
        /// These are the same three checks, in the same order, that GetUnknownContextDescription
        /// turns into message lines.
        /// </summary>
        public bool IsUnknown => BusinessObject.Product.IsUnknown || BusinessObject.HasUnknownPromotion || BusinessObject.HasUnknownDiscounts;

        /// <summary>
        /// Null-coalescing assignment caches a found unit. A missing unit is not cached, so that
        /// lookup repeats.
        /// </summary>
        protected ProductMeasureUnitInfo ProductMeasureUnit => _productMeasureUnit ?? ( _productMeasureUnit = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit( BusinessObject.ProductID, BusinessObject.MeasureUnitID ) );

        /// <summary>
        /// Picks the same unit as FormattedQuantity but passes false as the last formatting
        /// argument.
        /// </summary>
        public string Quantity
        {
            get
            {
                if ( ProductMeasureUnit != null )
                {
                    return Utilities.FormatQuantityValue( BusinessObject.Quantity, ProductMeasureUnit, false );
                }

                var basicMu = MeasureUnitInfo.GetByID( BusinessObject.BasicMeasureUnitID );

                return Utilities.FormatQuantityValue( BusinessObject.BasicQuantity, basicMu, false );
            }
        }

        /// <summary>
        /// True if any discount entries exist or promotion bonus info is present. Either source is
        /// enough on its own.
        /// </summary>
        public bool HasDiscountsInfo()
        {
            return !BusinessObject.GetDiscountsInfo().IsNullOrEmpty() ||
                   BusinessObject.GetPromotionBonusInfo() != null;
        }

        public bool HasPackagingQuantities()
        {
            return !BusinessObject.GetMeasureUnitLinks().IsNullOrEmpty();
        }

        /// <summary>
        /// Zero or a negative Delivered counts as nothing delivered.
        /// </summary>
        public bool HasDeliveredQuantities()
        {
            return BusinessObject.Delivered > 0;
        }

        /// <summary>
        /// Delivered is divided by the unit's factor, which implies it is held in basic units. For
        /// example, 24 delivered with a factor of 12 gives 2. With basic set, or with no unit
        /// found, the factor stays 1 and Delivered is returned unchanged.
        /// </summary>
        private decimal ComputeDelivered( bool basic )
        {
            var f = 1m;

            if ( !basic )
            {
                f = ProductMeasureUnit?.ConversionFactor ?? 1;
            }

            return BusinessObject.Delivered / f;
        }

        /// <summary>
        /// Scales the per-basic-unit price up to the line's unit. For example, Price 1.50 with VAT
        /// 0.2 gives 1.80, then times a factor of 12 gives 21.60, rounded to the currency
        /// precision. The VAT is applied only when withVAT is set, whatever the ShowPrice mode is.
        /// </summary>
        private decimal ComputePrice( bool basicPrice, bool withVAT )
        {
            var f = 1m;

            if ( !basicPrice )
            {
                f = ProductMeasureUnit?.ConversionFactor ?? 1;
            }

            var showPrice = ApplicationContext.Current.GetSetting<ShowPriceMode>( "ShowPrice", false );
            var useCurrency = showPrice == ShowPriceMode.Currency || showPrice == ShowPriceMode.CurrencyWithVAT;

            // The currency and the price field are chosen together, so precision always matches
            // the price's own currency.
            var cu = useCurrency ? CurrencyInfo.GetByID( BusinessObject.CurrencyID ) : ApplicationContext.Current.DefaultCurrency;
            var p = useCurrency ? BusinessObject.CurrencyPrice : BusinessObject.Price;

            if ( withVAT )
            {
                p *= 1 + BusinessObject.VAT;
            }
            
            // Rounding happens once, after the factor is applied, so per-basic-unit rounding
            // errors are not multiplied.
            return MathHelper.Round( p * f, cu.Precision );
        }

        private string FormatPrice( bool basicPrice, bool withVAT, bool discounted = false )
        {
            // Repeats the setting check from ComputePrice so the currency symbol matches the
            // currency the value was computed in.
            var showPrice = ApplicationContext.Current.GetSetting<ShowPriceMode>( "ShowPrice", false );
            var useCurrency = showPrice == ShowPriceMode.Currency || showPrice == ShowPriceMode.CurrencyWithVAT; 
            var curr = useCurrency ? CurrencyInfo.GetByID( BusinessObject.CurrencyID ) : ApplicationContext.Current.DefaultCurrency;

            if ( discounted )
            {
                // Discount is treated as a fraction. For example, 21.60 with a discount of 0.1
                // gives 19.44.
                return Utilities.FormatCurrencyValue( ComputePrice( basicPrice, withVAT ) * (1-BusinessObject.Discount), curr );
            }

            return Utilities.FormatCurrencyValue( ComputePrice( basicPrice, withVAT ), curr );
        }

        /// <summary>
        /// Adds one line per missing piece of information. It returns an empty string when the
        /// detail has none.
        /// </summary>
        public static string GetUnknownContextDescription( OrderDetail detail )
        {
            var builder = new StringBuilder();

            if ( detail.Product.IsUnknown )
            {
                builder.AppendLine( Resources.UnknownContext_MissingProductInfo );
            }

            if ( detail.HasUnknownPromotion )
            {
                builder.AppendLine( Resources.UnknownContext_MissingPromotionInfo );
            }

            if ( detail.HasUnknownDiscounts )
            {
                builder.AppendLine( Resources.UnknownContext_MissingDiscountsInfo );
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns raw values so that numeric columns sort by number and not as text.
        /// FormattedPrice sorts by BusinessObject.Price, whatever the currency mode or unit. Any
        /// other column falls back to the base class.
        /// </summary>
        public override object GetCustomSortValue( PropertyDescriptor descriptor )
        {
            switch ( descriptor.Name )
            {
                case "Product":
                    return Product;

                case "FormattedQuantity":
                    return BusinessObject.Quantity;

                case FormattedPriceProperty:
                    return BusinessObject.Price;

                case "FormattedTotalValue":
                    return BusinessObject.TotalValue;

                case "LineNo":
                    return LineNo;

                default:
                    return base.GetCustomSortValue( descriptor );
            }
        }
    }
}
