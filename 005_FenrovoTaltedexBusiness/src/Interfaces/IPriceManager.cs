/*
 * Contract for prices: exchange rate dates, banks, currencies and values; current discounts;
 * promotion names, preparation and counts; and promotion products. Some members take a
 * PropertySortDescriptor, a date or a header ID that defaults to null.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Interfaces {

    public interface IPriceManager {
        IList<DateTime> GetExchangeRatesDates();
        List<BankInfo> GetExchangeRatesBanks(PropertySortDescriptor sortDescriptor = null);
        List<CurrencyInfo> GetExchangeRatesCurrencies(PropertySortDescriptor sortDescriptor = null);
        /// <summary>
        /// Nullable, so callers must handle the case where no rate is returned.
        /// </summary>
        decimal? GetLastExchangeRateValue(int currencyID, int bankID);
        bool HasExchangeRates(DateTime date);
        IList<DiscountInfo> GetCurrentDiscounts();

        /// <summary>
        /// Returns names keyed by int in a SortedList, which keeps them in key order;
        /// GetPromotionsNames has the same shape.
        /// </summary>
        SortedList<int, string> GetDiscountsNames();
        SortedList<int, string> GetPromotionsNames();
        void PreparePromotions(Operation operation, int depotID, int bankID, bool hideProductsWithoutStock);
        IList<int> GetActivePromotionsIDs(bool forCurrentVisit);
        IList<int> GetCurrentVisitPromotionIDs(Operation operation, int depotID, int bankID);
        IDictionary<int, int> GetAppliedPromotionsCount(Operation operation, DateTime date);
        /// <summary>
        /// date and excludedUHeaderID default to null.
        /// </summary>
        IDictionary<int, int> GetPendingPromotionsCount(Operation operation, DateTime? date = default, int? excludedUHeaderID = default);
        /// <summary>
        /// T must derive from UPromotionProduct&lt;T&gt;; the products come from a product
        /// expression here and from a given product list in the overload below.
        /// </summary>
        IList<T> GetUPromotionProducts<T>(int productExpressionID, bool isRetail, bool hideProductsWithoutStock) where T : UPromotionProduct<T>;
        IList<T> GetUPromotionProducts<T>(Operation operation, IList<ProductInfo> products, bool isRetail, bool hideProductsWithoutStock) where T : UPromotionProduct<T>;
    }

}
