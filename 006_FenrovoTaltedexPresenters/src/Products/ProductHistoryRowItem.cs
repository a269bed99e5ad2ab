/*
 * Turns one product history entry into texts for stock, ordered, delivered and sold quantities,
 * and for order and sale prices, discounts and discounted prices. Every source value is nullable.
 * The private formatters turn null into an empty string, so gaps in the history show as blank
 * cells.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Presenters.Products
{
    /// <summary>
    /// One date of a customer's history for one product. A value the history lacks shows as an
    /// empty text; discounts are fractions (0.1 is 10 %) and the discounted price is the price
    /// less its discount.
    /// </summary>
    public class ProductHistoryRowItem : RowItem<ProductHistoryRowItem, ProductHistoryInfo>
    {
        public ProductHistoryRowItem()
        {
        }

        public ProductHistoryRowItem(ProductHistoryInfo productHistory)
            : base(productHistory)
        {
        }

        public string FormattedDate => Utilities.FormatShortDate(BusinessObject.Date);

        public string FormattedStock => FormatQuantity(BusinessObject.Stock);

        public string FormattedOrdered => FormatQuantity(BusinessObject.Ordered);

        public string FormattedOrderPrice => FormatPrice(BusinessObject.OrderPrice);

        public string FormattedOrderDiscount => FormatDiscount(BusinessObject.OrderDiscount);

        public string FormattedOrderDiscountedPrice => FormatPrice(GetDiscountedPrice(BusinessObject.OrderPrice, BusinessObject.OrderDiscount));

        public string FormattedDelivered => FormatQuantity(BusinessObject.Delivered);

        public string FormattedSold => FormatQuantity(BusinessObject.Sold);

        public string FormattedSalePrice => FormatPrice(BusinessObject.SalePrice);

        public string FormattedSaleDiscount => FormatDiscount(BusinessObject.SaleDiscount);

        public string FormattedSaleDiscountedPrice => FormatPrice(GetDiscountedPrice(BusinessObject.SalePrice, BusinessObject.SaleDiscount));

        /// <summary>
        /// Price 20 with discount 0.15 gives 20 × 0.85 = 17. A missing discount counts as none, so
        /// 20 stays 20. A missing price gives null, which shows as empty even when a discount is
        /// present.
        /// </summary>
        private static decimal? GetDiscountedPrice(decimal? price, decimal? discount)
        {
            if (price == null)
                return null;
            return price.Value * (1 - (discount ?? 0));
        }

        private static string FormatQuantity(decimal? quantity)
        {
            // Stock, ordered, delivered and sold quantities all use this one formatting call with
            // the same fixed arguments.
            return quantity.HasValue ? Utilities.FormatQuantityValue(quantity.Value, null, false) : string.Empty;
        }

        private static string FormatPrice(decimal? price)
        {
            return price.HasValue ? Utilities.FormatCurrencyValue(price.Value) : string.Empty;
        }

        private static string FormatDiscount(decimal? discount)
        {
            return discount.HasValue ? Utilities.FormatPercentValue(discount.Value) : string.Empty;
        }
    }
}
