/*
 * Contract for products: counts, three separate filter cascades, measure units, payment terms,
 * preparation of products for an operation, a survey, price and stock, or other info, then
 * connectors to read them back, plus saving, barcodes, history, packaging and fridge-related
 * lookups.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Surveys;

namespace Fenrovo.Taltedex.Business.Interfaces {

    public interface IProductManager {
        int GetProductsCount(ProductType type);
        /// <summary>
        /// First of three filter cascades, keyed by filter properties and an optional depot; each
        /// deeper level also takes the IDs of the earlier levels, so GetFilter3Items needs
        /// filter1ID and filter2ID.
        /// </summary>
        List<ProductFilterItem> GetFilter1Items(ProductFilterProperties properties, int? depotID);
        List<ProductFilterItem> GetFilter2Items(ProductFilterProperties properties, int? depotID, int filter1ID);
        List<ProductFilterItem> GetFilter3Items(ProductFilterProperties properties, int? depotID, int filter1ID, int filter2ID);
        /// <summary>
        /// Second cascade, keyed by product type and an optional expression ID.
        /// </summary>
        List<ProductFilterItem> GetFilter1Items(ProductType type, int? expresionID);
        List<ProductFilterItem> GetFilter2Items(ProductType type, int? expresionID, int filter1ID);
        List<ProductFilterItem> GetFilter3Items(ProductType type, int? expresionID, int filter1ID, int filter2ID);

        /// <summary>
        /// Third cascade, keyed by survey visit info.
        /// </summary>
        List<ProductFilterItem> GetFilter1Items(SurveyVisitInfo surveyVisitInfo);
        List<ProductFilterItem> GetFilter2Items(SurveyVisitInfo surveyVisitInfo, int filter1ID);
        List<ProductFilterItem> GetFilter3Items(SurveyVisitInfo surveyVisitInfo, int filter1ID, int filter2ID);

        /// <summary>
        /// Overloaded with and without a depot ID; both need all three filter IDs.
        /// </summary>
        List<NamedItem> GetMeasureUnits(int depotID, int filter1ID, int filter2ID, int filter3ID);
        List<NamedItem> GetMeasureUnits(int filter1ID, int filter2ID, int filter3ID);

        Dictionary<int, int> GetUProductPaymentTerms(int[] productIDs);

        void UpdateVANProducts();
        /// <summary>
        /// The two trailing flags default to false; both headers and all three filter IDs are
        /// required.
        /// </summary>
        void PrepareUProducts(Operation operation, int depotID, int filter1ID, int filter2ID, int filter3ID, UHeader mainHeader, UHeader retailHeader, bool prepareProductsPerCustomers = false, bool preparePromotions = false);
        /// <summary>
        /// Returns products through a connector built from a filter and a sort descriptor.
        /// </summary>
        BusinessObjectConnector<UProduct> GetUProducts(UProductsFilterInfo filterInfo, PropertySortDescriptor sortDescriptor);

        bool VerifyBarcodesAvailability();
        /// <summary>
        /// Returns an IReadOnlyList, so callers get no members to change the list through it.
        /// </summary>
        IReadOnlyList<int> GetProductsWithHistory(int customerID);

        /// <summary>
        /// The two flags say whether quantities and currency price are saved.
        /// </summary>
        void SaveProducts(IList<UProduct> products, bool saveQuantities, bool saveCurrencyPrice);
        void PrepareSurveyProducts(SurveyVisitInfo visitInfo, int filter1ID, int filter2ID, int filter3ID);
        /// <summary>
        /// Takes a Visit object, a packaging flag and customer survey info, unlike the overload
        /// above that takes survey visit info.
        /// </summary>
        void PrepareSurveyProducts(Visit visitID, int filter1ID, int filter2ID, int filter3ID, bool packaging, CustomerSurveyInfo surveyInfo);
        BusinessObjectConnector<SurveyProduct> GetSurveyProducts(SurveysFilterInfo filters, PropertySortDescriptor sortDescriptor);

        List<PackagingControlInfo> GetCustomerPackaging(int customerID);

        void PrepareProductsOtherInfo(int customerID);

        /// <summary>
        /// Needs a measure unit ID besides the filter IDs; customerID is nullable.
        /// </summary>
        void PrepareProductsPriceStock(int depotID, int filter1ID, int filter2ID, int filter3ID, int measureUnitID, int? customerID, bool prepareProductsPerCustomers);
        BusinessObjectConnector<ProductPriceInfo> GetProductsPriceStock(ProductsPriceStockFilterInfo filterInfo, PropertySortDescriptor sortDescriptor);

        /// <summary>
        /// Fridge product lookups are keyed by an attribute ID.
        /// </summary>
        List<ShallowProductInfo> GetFilteredFridgeProducts(int attributeID, int hierarchyItemID);
        List<int> GetBrandsWithProducts(int attributeID);
    }

}
