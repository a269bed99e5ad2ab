/*
 * Builds and reads the working product tables that the sales, price and survey screens use, with
 * SQL text assembled at run time against DataContext.Database. Each Prepare method empties a
 * scratch table (_UProducts, _ProductsPriceStock or _SurveyProducts) and refills it with one
 * INSERT ... SELECT. It then runs follow-up passes for list positions, price offers, payment
 * terms, images, and focus, recommended and promotion flags, usually inside a transaction. Those
 * passes read the per-customer _V tables that PrepareVisitProducts fills, so a visit must be
 * prepared before them. The Get methods then read the scratch tables with WHERE clauses built from
 * filter objects and ORDER BY clauses chosen from sort descriptors or the ProductsSortOrder
 * setting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Stocks;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Implements IProductManager on top of TaltedexManager. The public methods are thin entry
    /// points, and most of the work is in static helpers. The helpers share no fields, only the
    /// database tables they read and write.
    /// </summary>
    class ProductManager : TaltedexManager, IProductManager
    {
        #region Public Methods

        public int GetProductsCount(ProductType type)
        {
            // The enum goes in as a Byte parameter, as it does in every other ProductType
            // condition here. All products of that type are counted, whatever their prices or
            // depot.
            var parameterType = DataContext.Database.CreateParameter("type", DbType.Byte, type);
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_Products] WHERE [ProductType] = @type", parameterType);
        }

        /// <summary>
        /// The three filter levels form a cascade: level 2 is narrowed by the chosen level-1 ID,
        /// and level 3 by both. Each overload forwards to the matching private GetFilterItems with
        /// the level number and passes the earlier selections as its params array.
        /// </summary>
        public List<ProductFilterItem> GetFilter1Items(ProductFilterProperties properties, int? depotID)
        {
            return GetFilterItems(1, properties, depotID);
        }

        public List<ProductFilterItem> GetFilter2Items(ProductFilterProperties properties, int? depotID, int filter1ID)
        {
            return GetFilterItems(2, properties, depotID, filter1ID);
        }

        public List<ProductFilterItem> GetFilter3Items(ProductFilterProperties properties, int? depotID, int filter1ID, int filter2ID)
        {
            return GetFilterItems(3, properties, depotID, filter1ID, filter2ID);
        }

        /// <summary>
        /// These survey overloads list only filter values that occur among the products already
        /// recorded in the visit's stock, price or packaging survey.
        /// </summary>
        public List<ProductFilterItem> GetFilter1Items(SurveyVisitInfo surveyVisitInfo)
        {
            return GetFilterItems(1, surveyVisitInfo);
        }

        public List<ProductFilterItem> GetFilter2Items(SurveyVisitInfo surveyVisitInfo, int filter1ID)
        {
            return GetFilterItems(2, surveyVisitInfo, filter1ID);
        }

        public List<ProductFilterItem> GetFilter3Items(SurveyVisitInfo surveyVisitInfo, int filter1ID, int filter2ID)
        {
            return GetFilterItems(3, surveyVisitInfo, filter1ID, filter2ID);
        }

        /// <summary>
        /// These overloads are keyed on product type and an optional expression. A null expression
        /// reads the precomputed _ProductFilters table, a positive ID reads the expression's
        /// product links, and any other value reads the expression reunion links.
        /// </summary>
        public List<ProductFilterItem> GetFilter1Items(ProductType type, int? expresionID)
        {
            return GetFilterItems(1, type, expresionID);
        }

        public List<ProductFilterItem> GetFilter2Items(ProductType type, int? expresionID, int filter1ID)
        {
            return GetFilterItems(2, type, expresionID, filter1ID);
        }

        public List<ProductFilterItem> GetFilter3Items(ProductType type, int? expresionID, int filter1ID, int filter2ID)
        {
            return GetFilterItems(3, type, expresionID, filter1ID, filter2ID);
        }

        /// <summary>
        /// Returns the payment term for each requested product, for the current visit. A row with
        /// ProductID -1 in _VProductsPaymentTerm acts as a default. Each product takes the smaller
        /// of its own term and the default, and a product with no row of its own gets the default.
        /// Example: default 30; product 7 has 45, product 8 has 10, product 9 has none. The result
        /// is 7→30, 8→10 and 9→30. Without a default row, only products that have their own row
        /// appear.
        /// </summary>
        public Dictionary<int, int> GetUProductPaymentTerms(int[] productIDs)
        {
            Dictionary<int, int> result = new Dictionary<int, int>();

            // When this has no value, the default step below is skipped entirely.
            int? paymentTermDefault = DataContext.Database.ExecuteScalar<int?>("SELECT [PaymentTerm] FROM [_VProductsPaymentTerm] WHERE [ProductID] = -1");

            // The requested IDs are written into the SQL text as an IN list rather than as
            // parameters.
            string select = string.Format("SELECT [ProductID], [PaymentTerm] FROM [_VProductsPaymentTerm] WHERE [ProductID] IN ({0})", TypeHelper.GetValuesList<int>(productIDs));
            using (IDataReader reader = DataContext.Database.ExecuteReader(select))
            {
                while (reader.Read())
                {
                    // Add throws on a repeated ProductID, so this relies on one row per product in
                    // the view. PrepareVisitProducts fills the view with a GROUP BY on ProductID.
                    result.Add(reader.GetInt32(0), reader.GetInt32(1));
                }
            }

            if (paymentTermDefault.HasValue)
            {
                // The loop runs over the requested IDs, not over the dictionary, so requested
                // products missing from the view still receive the default.
                foreach (int item in productIDs)
                {
                    if (result.ContainsKey(item))
                    {
                        result[item] = Math.Min(result[item], paymentTermDefault.Value);
                    }
                    else
                    {
                        result.Add(item, paymentTermDefault.Value);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the full VAN refresh in its own transaction and counts only positive employee
        /// stock.
        /// </summary>
        public void UpdateVANProducts()
        {
            UpdateVANProducts(true, true);
        }

        /// <summary>
        /// This public entry always opens its own transaction. The static overload with
        /// inTransaction false lets a caller that is already inside a transaction reuse it.
        /// </summary>
        public void PrepareUProducts(Operation operation, int depotID, int filter1ID, int filter2ID, int filter3ID, UHeader mainHeader, UHeader retailHeader, bool prepareProductsPerCustomers = false, bool preparePromotions = false)
        {
            PrepareUProducts(operation, depotID, filter1ID, filter2ID, filter3ID, mainHeader, retailHeader, prepareProductsPerCustomers, preparePromotions, true);
        }

        /// <summary>
        /// Reads the _UProducts rows built by PrepareUProducts. The same filterInfo supplies the
        /// WHERE text and, later, its parameters, so both calls must use the same object. The ORDER
        /// BY comes from GetProductsOrderByClause.
        /// </summary>
        public BusinessObjectConnector<UProduct> GetUProducts(UProductsFilterInfo filterInfo, PropertySortDescriptor sortDescriptor)
        {
            // Create query
            StringBuilder sb = new StringBuilder(UProduct.GetSelectQuery());
            sb.Append(filterInfo.BuildWhereClause());
            sb.Append(GetProductsOrderByClause(sortDescriptor));
            DbCommand stringCommand = DataContext.Database.CreateSqlStringCommand(sb.ToString());

            // Create parameters
            filterInfo.AddWhereParameters(stringCommand);
            return DataContext.Database.GetConnector<UProduct>(stringCommand);
        }

        public bool VerifyBarcodesAvailability()
        {
            // True when at least one barcode row exists.
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_Barcodes]") > 0;
        }

        public IReadOnlyList<int> GetProductsWithHistory(int customerID)
        {
            // Returns the distinct product IDs in the customer's visit history, wrapped as a
            // read-only view.
            return ((List<int>)DataContext.Database.ExecuteList<int>("SELECT DISTINCT [ProductID] FROM [_VisitHistory] WHERE [CustomerID] = @customerID",
                DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID))).AsReadOnly();
        }

        /// <summary>
        /// Writes quantities, currency prices or both for the given products in one transaction.
        /// Any exception during a save rolls back every product already written in this call, and
        /// the exception is rethrown to the caller.
        /// </summary>
        public void SaveProducts(IList<UProduct> products, bool saveQuantities, bool saveCurrencyPrice)
        {
            // With both flags false there is nothing to write, so no transaction is opened.
            if (!saveQuantities && !saveCurrencyPrice)
            {
                return;
            }
            try
            {
                var watcher = new ExecutionWatcher(Log);
                DataContext.Database.BeginTransaction();
                foreach (UProduct product in products)
                {
                    UProduct.Save(product, saveQuantities, saveCurrencyPrice);
                }
                DataContext.Database.CommitTransaction();
            }
            catch
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// For packaging visits, the packaging type comes from the PackagingSurveys setting, and
        /// None falls back to Stock. A packaging visit therefore always builds a packaging query.
        /// No expression is passed, so every product of the type is a candidate.
        /// </summary>
        public void PrepareSurveyProducts(SurveyVisitInfo visitInfo, int filter1ID, int filter2ID, int filter3ID)
        {
            PackagingSurveyTypes packSurveyType = PackagingSurveyTypes.None;
            if (visitInfo.SurveyOperations == SurveyOperations.Packaging)
            {
                packSurveyType = (PackagingSurveyTypes)ApplicationContext.Current.GetSetting<int>("PackagingSurveys", false);
                if (packSurveyType == PackagingSurveyTypes.None)
                {
                    packSurveyType = PackagingSurveyTypes.Stock;
                }
            }

            PrepareSurveyProducts(visitInfo.VisitID, visitInfo.CustomerID, filter1ID, filter2ID, filter3ID, null, visitInfo.SurveyOperations, packSurveyType);
        }

        /// <summary>
        /// Derives the expression and the survey operations from the customer's survey info and the
        /// settings, then rebuilds _SurveyProducts. Packaging reunion surveys use the packaging
        /// expression. Otherwise an expression of -1 means no restriction and becomes null.
        /// </summary>
        public void PrepareSurveyProducts(Visit visit, int filter1ID, int filter2ID, int filter3ID, bool packaging, CustomerSurveyInfo surveyInfo)
        {
            int? expressionID = surveyInfo.ProductExpressionID;
            if (packaging && surveyInfo.IsReunion)
            {
                expressionID = surveyInfo.PackProductExpressionID;
            }
            else if (expressionID == -1)
            {
                expressionID = null;
            }

            SurveyOperations surveyOperations = SurveyOperations.None;
            PackagingSurveyTypes packSurveyType = PackagingSurveyTypes.None;
            // Packaging sets only the Packaging flag, and only when the setting is not None and
            // the survey is a packaging one. The packSurveyType read from the setting is passed on
            // in either case.
            if (packaging)
            {
                packSurveyType = (PackagingSurveyTypes)ApplicationContext.Current.GetSetting<int>("PackagingSurveys", false);
                if (packSurveyType != PackagingSurveyTypes.None && surveyInfo.IsPackagingSurvey)
                {
                    surveyOperations |= SurveyOperations.Packaging;
                }
            }
            else
            {
                // Outside packaging, the Stock and Price flags are each gated by their own setting
                // and the survey's own flag, so both can be set together.
                if (ApplicationContext.Current.GetSetting<bool>("StockSurveys", false) && surveyInfo.IsStockSurvey)
                {
                    surveyOperations |= SurveyOperations.Stock;
                }
                if (ApplicationContext.Current.GetSetting<bool>("PriceSurveys", false) && surveyInfo.IsPriceSurvey)
                {
                    surveyOperations |= SurveyOperations.Price;
                }
            }

            PrepareSurveyProducts(visit.ID, visit.CustomerID, filter1ID, filter2ID, filter3ID, expressionID, surveyOperations, packSurveyType);
        }

        /// <summary>
        /// Lists _SurveyProducts rows. A sort descriptor maps known property names to columns, and
        /// an unknown name adds no ORDER BY at all. Without a descriptor, the ProductsSortOrder
        /// setting decides, and the SortCode order breaks ties by name.
        /// </summary>
        public BusinessObjectConnector<SurveyProduct> GetSurveyProducts(SurveysFilterInfo filterInfo, PropertySortDescriptor sortDescriptor)
        {
            // Create query
            StringBuilder sb = new StringBuilder(SurveyProduct.GetSelectQuery());
            filterInfo.AddWhereClause(sb);
            if (sortDescriptor != null)
            {
                string sort = string.Empty;
                switch (sortDescriptor.PropertyName)
                {
                    case "Code":
                        sort = "[_SurveyProducts].[ProductCode]";
                        break;
                                                case "Name":
                                                    sort = "[_SurveyProducts].[ProductName]";
                                                    break;
                                                case "Stock":
                                                    sort = "[_SurveyProducts].[Stock]";
                                                    break;
                                                case "Price":
                                                    sort = "[_SurveyProducts].[Price]";
                                                    break;
                                                case "Packagings":
                                                    sort = "[_SurveyProducts].[Packagings]";
                                                    break;
                }

                if (!string.IsNullOrEmpty(sort))
                {
                    // Any direction other than Descending, None included, sorts ascending here.
                    sb.AppendFormat(" ORDER BY {0} {1} ", sort, sortDescriptor.Direction == SortDirection.Descending ? "DESC" : "ASC");
                }
            }
            else
            {
                ProductsSortOrder sortOrder = ApplicationContext.Current.GetSetting<ProductsSortOrder>("ProductsSortOrder");

                string sort = string.Empty;
                switch (sortOrder)
                {
                    case ProductsSortOrder.ByName:
                        sort = "[_SurveyProducts].[ProductName]";
                        break;
                    case ProductsSortOrder.BySortCode:
                        sort = "[_SurveyProducts].[SortCode], [_SurveyProducts].[ProductName]";
                        break;
                }

                if (!string.IsNullOrEmpty(sort))
                {
                    sb.AppendFormat(" ORDER BY {0} ", sort);
                }
            }
            DbCommand stringCommand = DataContext.Database.CreateSqlStringCommand(sb.ToString());

            // Create parameters
            if (!string.IsNullOrEmpty(filterInfo.SearchText))
            {
                DataContext.Database.AddParameter(stringCommand, "searchText", DbType.String, DataContext.Database.PrepareFilterText(filterInfo.SearchText, false, true));
            }
            return DataContext.Database.GetConnector<SurveyProduct>(stringCommand);
        }

        /// <summary>
        /// Loads the customer's packaging-control rows and the products they refer to with two
        /// queries, then attaches each product to its rows in memory.
        /// </summary>
        public List<PackagingControlInfo> GetCustomerPackaging(int customerID)
        {
            List<PackagingControlInfo> list = new List<PackagingControlInfo>();
            List<ProductInfo> products = new List<ProductInfo>();

            string productQuery = ProductInfo.GetSelectQuery() + " WHERE ID IN (SELECT ProductID FROM _PackagingControl WHERE CustomerID = @customerID) ORDER BY ID ";
            string pkQuery = PackagingControlInfo.GetSelectQuery() + " WHERE CustomerID = @customerID ORDER BY ProductID ";
            using (IDataReader reader = DataContext.Database.ExecuteReader(pkQuery.ToString(), DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID)))
            {
                while (reader.Read())
                {
                    list.Add(PackagingControlInfo.CreateFromRecord(reader));
                }
            }
            using (IDataReader reader = DataContext.Database.ExecuteReader(productQuery.ToString(), DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID)))
            {
                while (reader.Read())
                {
                    products.Add(ProductInfo.CreateFromRecord(reader));
                }
            }

            // Join is lazy, and ToList forces it so that the selector runs and sets ProductInfo on
            // each matching PackagingControlInfo. The joined list itself is discarded, and the
            // original list is returned with those objects filled in. Rows whose product was not
            // found keep ProductInfo untouched.
            list.Join(products, pack => pack.ProductID, prod => prod.ID,
                (pack, prod) => { pack.ProductInfo = prod; return pack; }).ToList();

            return list;
        }

        /// <summary>
        /// Returns the measure units available at a depot. Without a filter, it reads the
        /// depot-level links. When one or more filter IDs are above zero, it reads the depot-filter
        /// links and adds one equality for each filter given.
        /// </summary>
        public List<NamedItem> GetMeasureUnits(int depotID, int filter1ID, int filter2ID, int filter3ID)
        {
            // The base-unit entry with ID 0, taken from the resources, always comes first, before
            // any database rows.
            var list = new List<NamedItem> { new NamedItem(0, Properties.Resources.ProductManager_BaseMeasureUnit) };

            var parameterList = new List<DbParameter>();
            parameterList.Add(DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID));
            if (filter1ID > 0)
            {
                parameterList.Add(DataContext.Database.CreateParameter("filter1ID", DbType.Int32, filter1ID));
            }
            if (filter2ID > 0)
            {
                parameterList.Add(DataContext.Database.CreateParameter("filter2ID", DbType.Int32, filter2ID));
            }
            if (filter3ID > 0)
            {
                parameterList.Add(DataContext.Database.CreateParameter("filter3ID", DbType.Int32, filter3ID));
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("SELECT [ID], [Name] FROM [_MeasureUnits] WHERE ID IN  ");
            // A list holding only the depot parameter means no filter was given. Example: depot 4,
            // filter1 12 and the others 0 give two parameters and the subquery WHERE [DepotID] =
            // @depotID AND [Filter1ID] = @filter1ID.
            if (parameterList.Count == 1)
            {
                sb.AppendLine("( SELECT DISTINCT MeasureUnitID FROM [_DepotMULinks] WHERE [DepotID] = @depotID ) ");
            }
            else
            {
                sb.Append("( SELECT DISTINCT MeasureUnitID FROM [_DepotFilterMULinks] WHERE [DepotID] = @depotID ");
                if (filter1ID > 0)
                {
                    sb.Append("AND [Filter1ID] = @filter1ID ");
                }
                if (filter2ID > 0)
                {
                    sb.Append("AND [Filter2ID] = @filter2ID ");
                }
                if (filter3ID > 0)
                {
                    sb.Append("AND [Filter3ID] = @filter3ID ");
                }
                sb.Append(")");
            }
            sb.AppendLine("ORDER BY [Name] ");

            using (IDataReader reader = DataContext.Database.ExecuteReader(sb.ToString(), parameterList.ToArray()))
            {
                while (reader.Read())
                {
                    list.Add(new NamedItem(reader.GetInt32(0), reader.GetString(1)));
                }
            }
            return list;
        }

        /// <summary>
        /// Works like the depot overload but across all depots. With no filters, it lists every
        /// measure unit linked to any depot.
        /// </summary>
        public List<NamedItem> GetMeasureUnits(int filter1ID, int filter2ID, int filter3ID)
        {
            var list = new List<NamedItem> { new NamedItem(0, Properties.Resources.ProductManager_BaseMeasureUnit) };

            StringBuilder sb = new StringBuilder();
            sb.Append(@"
                    SELECT [ID], [Name]
                    FROM [_MeasureUnits]
                    WHERE ");

            List<DbParameter> cmdParameters = new List<DbParameter>();
            if (filter1ID > 0)
            {
                cmdParameters.Add(DataContext.Database.CreateParameter("filter1ID", DbType.Int32, filter1ID));
            }
            if (filter2ID > 0)
            {
                cmdParameters.Add(DataContext.Database.CreateParameter("filter2ID", DbType.Int32, filter2ID));
            }
            if (filter3ID > 0)
            {
                cmdParameters.Add(DataContext.Database.CreateParameter("filter3ID", DbType.Int32, filter3ID));
            }

            // No parameters means no filter above zero, so the unfiltered depot links are used.
            if (cmdParameters.Count == 0)
            {
                sb.Append(" ID IN (SELECT MeasureUnitID FROM _DepotMULinks)");
            }
            else
            {
                sb.Append(" ID IN (SELECT MeasureUnitID FROM _DepotFilterMULinks WHERE ");

                if (filter1ID > 0)
                {
                    sb.Append(" Filter1ID = @Filter1ID AND ");
                }
                if (filter2ID > 0)
                {
                    sb.Append(" Filter2ID = @Filter2ID AND ");
                }
                if (filter3ID > 0)
                {
                    sb.Append(" Filter3ID = @Filter3ID AND ");
                }
                // Each condition ends in AND and a space, so removing the last four characters
                // drops the final AND. Example: with only filter2 set, ' Filter2ID = @Filter2ID '
                // is left inside the parentheses.
                sb.Remove(sb.Length - 4, 4);
                sb.Append(")");
            }

            sb.Append("ORDER BY [Name]");
            using (IDataReader reader = DataContext.Database.ExecuteReader(sb.ToString(), cmdParameters.ToArray()))
            {
                while (reader.Read())
                {
                    list.Add(new NamedItem(reader.GetInt32(0), reader.GetString(1)));
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the products linked to one hierarchy item under one attribute, read as
        /// ShallowProductInfo.
        /// </summary>
        public List<ShallowProductInfo> GetFilteredFridgeProducts(int attributeID, int hierarchyItemID)
        {
            var list = new List<ShallowProductInfo>();

            var query = ShallowProductInfo.GetSelectQuery() + " WHERE [ID] IN (SELECT [ProductID] FROM [_ProductHierarchyItemLinks] WHERE [AttributeID] = @AttributeID  AND [HierarchyItemID] = @HierarchyItemID)";

            using (IDataReader reader = DataContext.Database.ExecuteReader(query.ToString(), DataContext.Database.CreateParameter("AttributeID", DbType.Int32, attributeID), DataContext.Database.CreateParameter("HierarchyItemID", DbType.Int32, hierarchyItemID)))
            {
                while (reader.Read())
                {
                    list.Add(ShallowProductInfo.CreateFromRecord(reader));
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the distinct hierarchy item IDs that have at least one product link under the
        /// attribute.
        /// </summary>
        public List<int> GetBrandsWithProducts(int attributeID)
        {
            var list = new List<int>();
            var query = "SELECT DISTINCT [HierarchyItemID] FROM [_ProductHierarchyItemLinks] WHERE [AttributeID] = @AttributeID";

            using (IDataReader reader = DataContext.Database.ExecuteReader(query.ToString(), DataContext.Database.CreateParameter("AttributeID", DbType.Int32, attributeID)))
            {
                while (reader.Read())
                {
                    list.Add(reader.GetInt32(0));
                }
            }

            return list;
        }

        /// <summary>
        /// The order matters: the customer expressions are generated first, because
        /// PrepareVisitProducts joins every assortment, payment term and list on
        /// _VCustomerExpressions.
        /// </summary>
        public void PrepareProductsOtherInfo(int customerID)
        {
            ExpressionManager.GenerateVisitCustomerExpressions(customerID);
            PrepareVisitProducts();
            PriceManager.PrepareVisitPriceOffers(customerID);
        }

        /// <summary>
        /// Rebuilds _ProductsPriceStock with one depot's Vandable products, optionally narrowed by
        /// filters and shown in a chosen measure unit. Positions and price offers are applied only
        /// when customerID is given. Focus and recommended flags are applied only when
        /// prepareProductsPerCustomers is also true.
        /// </summary>
        public void PrepareProductsPriceStock(int depotID, int filter1ID, int filter2ID, int filter3ID, int measureUnitID, int? customerID, bool prepareProductsPerCustomers)
        {
            bool useShortName = ApplicationContext.Current.GetSetting<bool>("UseProductShortName", false);

            StringBuilder sb = new StringBuilder();
            // The chosen name column feeds both ProductName and the ProductNameSearch column,
            // which holds it lowered with diacritics ignored.
            sb.AppendFormat(@"
                INSERT INTO [_ProductsPriceStock] ([ProductID], [ProductCode], [ProductName], [ProductNameSearch], [SortCode], [CurrencyPrice], [CurrencyID], [VAT], [Stock],
                    [ManagementUnitID], [BaseMeasureUnitID], [MeasureUnitID], [FromBaseQty], [ToUpperQty], [IsRecommended], [IsFocus], [CustomListID], [ExclusiveCustomList])
                SELECT [_Products].[ID] AS [ProductID], [_Products].[Code] AS [ProductCode], {0} AS [ProductName], ToLowerIgnoreDiacritics({0}) AS [ProductNameSearch], [_Products].[SortCode],
                    [_Prices].[Price], [_Prices].[CurrencyID], [_Prices].[VAT], [_Prices].[Stock], [_Prices].[ManagementUnitID], [_Products].[MeasureUnitID], ", useShortName ? "[_Products].[ShortName]" : "[_Products].[Name]");
            // A measureUnitID of 0 means the product's base unit, with conversion factors 1 and 1.
            // Any other value is written as a literal, and FromBase and ToUpper come from the
            // product's link to that unit.
            sb.Append((measureUnitID == 0) ? "[_Products].[MeasureUnitID], 1 AS [FromBaseQty], 1 AS [ToUpperQty], " : string.Format("{0} AS [MeasureUnitID], [_ProductMeasureUnitLinks].[FromBase] AS [FromBaseQty], [_ProductMeasureUnitLinks].[ToUpper] AS [ToUpperQty], ", measureUnitID));
            sb.Append(@"0 AS [IsRecommended], 0 AS [IsFocus], NULL AS [CustomListID], 0 AS [ExclusiveCustomList]
                FROM [_Products]
                INNER JOIN[_Prices]
                    ON[_Prices].[ProductID] = [_Products].[ID]");
            // This inner join drops products that have no link to the chosen unit, so choosing a
            // non-base unit lists only the products sold in that unit.
            if (measureUnitID > 0)
            {
                sb.Append(@"
                    INNER JOIN [_ProductMeasureUnitLinks] 
                        ON [_ProductMeasureUnitLinks].[ProductID] = [_Prices].[ProductID] AND [_ProductMeasureUnitLinks].[MeasureUnitID] = @measureUnitID
                ");
            }
            // Filter conditions are appended after this WHERE. A filter ID of 0 or less leaves
            // that level unrestricted, and the parameters below follow the same test.
            sb.Append("WHERE [_Prices].[DepotID] = @depotID AND [_Products].[ProductType] = @productType");
            if (filter1ID > 0)
            {
                sb.Append(" AND [_Products].[Filter1ID] = @filter1ID");
            }
            if (filter2ID > 0)
            {
                sb.Append(" AND [_Products].[Filter2ID] = @filter2ID");
            }
            if (filter3ID > 0)
            {
                sb.Append(" AND [_Products].[Filter3ID] = @filter3ID");
            }

            using (var selectCmd = DataContext.Database.CreateSqlStringCommand(sb.ToString()))
            {
                DataContext.Database.AddParameter(selectCmd, "depotID", DbType.Int32, depotID);
                DataContext.Database.AddParameter(selectCmd, "productType", DbType.Byte, Convert.ToByte(ProductType.Vandable));
                if (measureUnitID > 0)
                {
                    DataContext.Database.AddParameter(selectCmd, "measureUnitID", DbType.Int32, measureUnitID);
                }
                if (filter1ID > 0)
                {
                    DataContext.Database.AddParameter(selectCmd, "filter1ID", DbType.Int32, filter1ID);
                }
                if (filter2ID > 0)
                {
                    DataContext.Database.AddParameter(selectCmd, "filter2ID", DbType.Int32, filter2ID);
                }
                if (filter3ID > 0)
                {
                    DataContext.Database.AddParameter(selectCmd, "filter3ID", DbType.Int32, filter3ID);
                }

                // Update the new table in transaction
                try
                {
                    // The delete, the insert and the follow-up passes share one transaction. A
                    // failure therefore rolls back to the previous contents and is rethrown.
                    DataContext.Database.BeginTransaction();
                    DataContext.Database.ExecuteNonQuery("DELETE FROM [_ProductsPriceStock]");
                    DataContext.Database.ExecuteNonQuery(selectCmd);
                    if (customerID != null)
                    {
                        // Positions come from _VProductListDetails and price offers from
                        // _VPriceOffers, so the customer's visit must already be prepared for
                        // these to have effect.
                        UpdateProductsPosition("_ProductsPriceStock");
                        UpdatePriceOfferProducts("_ProductsPriceStock", "ProductID");
                        if (prepareProductsPerCustomers)
                        {
                            UpdateFocusProducts("_ProductsPriceStock");
                            UpdateRecommendedProducts("_ProductsPriceStock");
                        }
                    }
                    DataContext.Database.CommitTransaction();
                }
                catch (Exception)
                {
                    DataContext.Database.RollbackTransaction();
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads _ProductsPriceStock. The default order, with list Position first, matches
        /// GetProductsOrderByClause. An explicit sort on an unknown property can still work when
        /// the name matches a custom attribute, because the attribute's Name is then used as the
        /// column.
        /// </summary>
        public BusinessObjectConnector<ProductPriceInfo> GetProductsPriceStock(ProductsPriceStockFilterInfo filterInfo, PropertySortDescriptor sortDescriptor)
        {
            // Create query
            StringBuilder sb = new StringBuilder(@"SELECT [ProductID], [ProductCode], [ProductName], [CurrencyPrice], [CurrencyID], [VAT], [Stock], [ManagementUnitID], 
                      [BaseMeasureUnitID], [MeasureUnitID], [FromBaseQty], [ToUpperQty], [IsRecommended], [IsFocus], [CustomListID], [ExclusiveCustomList] 
                  FROM [_ProductsPriceStock]");
            sb.Append(filterInfo.BuildWhereClause());

            // Sort
            string sortField = string.Empty;
            string sortDirection = string.Empty;
            if (sortDescriptor == null || sortDescriptor.Direction == SortDirection.None)
            {
                ProductsSortOrder sortOrder = ApplicationContext.Current.GetSetting<ProductsSortOrder>("ProductsSortOrder");
                switch (sortOrder)
                {
                    case ProductsSortOrder.ByName:
                        sortField = "[_ProductsPriceStock].[Position], [_ProductsPriceStock].[ProductName]";
                        break;
                    case ProductsSortOrder.BySortCode:
                        sortField = "[_ProductsPriceStock].[Position], [_ProductsPriceStock].[SortCode], [_ProductsPriceStock].[ProductName]";
                        break;
                }
            }
            else
            {
                switch (sortDescriptor.PropertyName)
                {
                    case "Code":
                        sortField = "[_ProductsPriceStock].[ProductCode]";
                        break;
                    case "Name":
                        sortField = "[_ProductsPriceStock].[ProductName]";
                        break;
                    case "CurrencyPrice":
                        sortField = "[_ProductsPriceStock].[CurrencyPrice]";
                        break;
                    case "Stock":
                        sortField = "[_ProductsPriceStock].[Stock]";
                        break;
                    default:
                        var attribute = CustomAttributeInfo.GetByPropertyName(sortDescriptor.PropertyName);
                        if (attribute != null)
                        {
                            sortField = "[_ProductsPriceStock].[" + attribute.Name + "]";
                        }
                        break;
                }

                // The direction is set even when no column matched, but it is used only when
                // sortField is non-empty.
                sortDirection = sortDescriptor.Direction == SortDirection.Descending ? "DESC" : "ASC";
            }
            if (!string.IsNullOrEmpty(sortField))
            {
                sb.Append(" ORDER BY " + sortField + " " + sortDirection + " ");
            }

            // Create parameters
            DbCommand stringCommand = DataContext.Database.CreateSqlStringCommand(sb.ToString());
            filterInfo.AddWhereParameters(stringCommand);
            return DataContext.Database.GetConnector<ProductPriceInfo>(stringCommand, true);
        }


        #endregion

        #region Internal Methods

        /// <summary>
        /// Rebuilds _ProductFilters as the distinct combinations of product type and filters in
        /// _Products. The expression-free GetFilterItems reads this table. The method opens no
        /// transaction of its own.
        /// </summary>
        internal static void UpdateProductFilters()
        {
            DataContext.Database.ExecuteNonQuery("DELETE FROM _ProductFilters");
            DataContext.Database.ExecuteNonQuery("INSERT INTO _ProductFilters (ProductType, Filter1ID, Filter2ID, Filter3ID) SELECT DISTINCT ProductType, Filter1ID, Filter2ID, Filter3ID FROM _Products");
        }

        /// <summary>
        /// Empties the three per-visit product tables together, rolling all of them back if any
        /// delete fails.
        /// </summary>
        internal static void ClearVisitProducts()
        {
            try
            {
                DataContext.Database.BeginTransaction();

                DataContext.Database.ExecuteNonQuery("DELETE FROM [_VFocusProducts]");
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_VRecommendedProducts]");
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_VProductsPaymentTerm]");

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the per-customer product tables from the rows whose customer expression is
        /// present in _VCustomerExpressions. A single ProductID -1 row in _VFocusProducts or
        /// _VRecommendedProducts means the assortment covers every product. UpdateFocusProducts and
        /// UpdateRecommendedProducts test for exactly that marker.
        /// </summary>
        internal static void PrepareVisitProducts()
        {
            // Verify if focus with all products
            bool allProducts = DataContext.Database.ExecuteScalar<int>($@"SELECT COUNT(*) FROM [_ProductAssortments]
                  INNER JOIN [_VCustomerExpressions] ON [_VCustomerExpressions].[ExpressionID] = [_ProductAssortments].[CustomerExpressionID]
                  WHERE [_ProductAssortments].[Type] = {Convert.ToByte(AssortmentType.Focus)} AND [_ProductAssortments].[ProductID] = -1 AND date([_ProductAssortments].[EndDate]) >= date('now')") > 0;


            // Select focus
            StringBuilder sb = new StringBuilder();
            // When the all-products marker applies, only the single -1 row is written instead of
            // individual products.
            if (allProducts)
            {
                sb.Append("INSERT INTO [_VFocusProducts] ([ProductID]) VALUES (-1)");
            }
            else
            {
                sb.AppendFormat(@"INSERT INTO [_VFocusProducts] ([ProductID])
                      SELECT DISTINCT [_ProductAssortments].[ProductID] FROM [_ProductAssortments]
                      INNER JOIN [_VCustomerExpressions] ON [_VCustomerExpressions].[ExpressionID] = [_ProductAssortments].[CustomerExpressionID]
                      WHERE [_ProductAssortments].[Type] = {0} AND date([_ProductAssortments].[EndDate]) >= date('now')", Convert.ToByte(AssortmentType.Focus));
            }
            // Both insert commands are built before the transaction starts and are disposed in
            // finally, whatever the outcome.
            DbCommand selectFocus = DataContext.Database.CreateSqlStringCommand(sb.ToString());

            // Verify if all recommended
            allProducts = DataContext.Database.ExecuteScalar<int>($@"SELECT COUNT(*) FROM [_ProductAssortments] 
                      INNER JOIN [_VCustomerExpressions] ON [_VCustomerExpressions].[ExpressionID] = [_ProductAssortments].[CustomerExpressionID]
                      WHERE [_ProductAssortments].[Type] = {Convert.ToByte(AssortmentType.Recommended)} AND [_ProductAssortments].[ProductID] = -1") > 0;

            // Select recommended
            sb.Remove(0, sb.Length);
            if (allProducts)
            {
                sb.Append("INSERT INTO [_VRecommendedProducts] ([ProductID]) VALUES (-1)");
            }
            else
            {
                sb.AppendFormat(@"
                    INSERT INTO [_VRecommendedProducts] ([ProductID])
                    SELECT DISTINCT [_ProductAssortments].[ProductID] FROM [_ProductAssortments]
                    INNER JOIN [_VCustomerExpressions] ON [_VCustomerExpressions].[ExpressionID] = [_ProductAssortments].[CustomerExpressionID]
                    WHERE [_ProductAssortments].[Type] = {0}", Convert.ToByte(AssortmentType.Recommended));
            }
            DbCommand selectRecommended = DataContext.Database.CreateSqlStringCommand(sb.ToString());

            // Update the new tables in transaction
            try
            {
                // Each table is emptied right before it is refilled, all in one transaction. A
                // failure part-way therefore rolls back to the previous contents and is rethrown.
                DataContext.Database.BeginTransaction();

                DataContext.Database.ExecuteNonQuery("DELETE FROM [_VFocusProducts]");
                DataContext.Database.ExecuteNonQuery(selectFocus);
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_VRecommendedProducts]");
                DataContext.Database.ExecuteNonQuery(selectRecommended);
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_VProductsPaymentTerm]");
                // A product covered by several customer expressions gets its lowest term. Example:
                // terms 30 and 15 for product 5 give 15. The GROUP BY also leaves at most one -1
                // row, which the payment-term readers treat as the default.
                DataContext.Database.ExecuteNonQuery(@"
                    INSERT INTO [_VProductsPaymentTerm] ([ProductID], [PaymentTerm])
                    SELECT [_PaymentTerms].[ProductID], MIN([_PaymentTerms].[PaymentTerm])
                    FROM [_PaymentTerms]
                    INNER JOIN [_VCustomerExpressions] ON [_VCustomerExpressions].[ExpressionID] = [_PaymentTerms].[CustomerExpressionID]
                    GROUP BY [_PaymentTerms].[ProductID]
                ");
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_VProductListDetails]");
                // When several of the customer's product lists contain a product, its position
                // comes from the list with the highest ID. Example: if lists 3 and 8 both contain
                // product 5, the position stored is the one in list 8.
                DataContext.Database.ExecuteNonQuery(@"
                    INSERT INTO [_VProductListDetails] ([ProductID], [Position])
                    SELECT [_ProductListDetails].[ProductID], [_ProductListDetails].[Position]
                    FROM [_ProductListDetails]
                    INNER JOIN (
                        SELECT [_ProductListDetails].[ProductID], MAX([_ProductLists].[ID]) AS ProductListID
                        FROM [_ProductListDetails]
                        INNER JOIN [_ProductLists] ON [_ProductLists].[ID] = [_ProductListDetails].[ProductListID]
                        INNER JOIN [_VCustomerExpressions] ON [_VCustomerExpressions].[ExpressionID] = [_ProductLists].[CustomerExpressionID]
                        GROUP BY [_ProductListDetails].[ProductID]
                    ) pld
                        ON [_ProductListDetails].[ProductID] = pld.[ProductID] AND [_ProductListDetails].[ProductListID] = pld.[ProductListID]
                ");

                PriceManager.ClearPreparedPromotions();

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                selectFocus.Dispose();
                selectRecommended.Dispose();
            }
        }

        /// <summary>
        /// Rebuilds _UProducts, the working list for an operation at one depot. For
        /// Operation.Order, stock and management unit come from _Prices. For other operations,
        /// stock is employee quantity minus damaged, never below 0. Sale uses an INNER join so that
        /// only van products appear, and other operations use a LEFT join. The headers' detail
        /// lines are then written back over the fresh rows.
        /// </summary>
        internal static void PrepareUProducts(Operation operation, int depotID, int filter1ID, int filter2ID, int filter3ID, UHeader mainHeader, UHeader retailHeader, bool prepareProductsPerCustomers, bool preparePromotions, bool inTransaction)
        {
            bool useShortName = ApplicationContext.Current.GetSetting<bool>("UseProductShortName", false);
            bool isSale = operation == Operation.Order;
            StringBuilder sb = new StringBuilder();
            // The placeholders are: {0} the name column, {1} and {2} the stock expressions, {3}
            // the management unit and {4} the optional employee-stock join. Only products with a
            // DefaultMeasureUnitID are inserted, and MeasureUnitID starts as that default.
            sb.AppendFormat(@"
                INSERT INTO [_UProducts] ([ProductID], [ProductCode], [ProductName], [ProductNameSearch], [SortCode], [BaseMeasureUnitID], [Weight],
                    [CurrencyID], [CurrencyPrice], [CurrencyMinPrice], [VAT], [Stock], [TotalStock], [Quantity], [RetailQuantity], [Damaged], [MeasureUnitID],
                    [ManagementUnitID], [IsFocus], [IsRecommended], [HasPromotion], [CustomListID], [ExclusiveCustomList], [PaymentTerm], [PropertiesMask], [Filter1ID], [Filter2ID], [Filter3ID])
                SELECT [_Products].[ID] AS [ProductID], [_Products].[Code] AS [ProductCode], {0} AS [ProductName], ToLowerIgnoreDiacritics({0}) AS [ProductNameSearch], [_Products].[SortCode],
                    [_Products].[MeasureUnitID], [_Products].[Weight], 
                    [_Prices].[CurrencyID], [_Prices].[Price], [_Prices].[EntryPrice], [_Prices].[VAT], {1} AS [Stock], {2} AS [TotalStock],
                    0 AS [Quantity], 0 AS [RetailQuantity], 0 AS [Damaged], [_Products].[DefaultMeasureUnitID], {3} AS [ManagementUnitID], 
                    0 AS [IsFocus], 0 AS [IsRecommended], 0 AS [HasPromotion], NULL AS [CustomListID], 0 AS [ExclusiveCustomList], NULL AS [PaymentTerm], [_Products].[PropertiesMask], 
                    [_Products].[Filter1ID], [_Products].[Filter2ID], [_Products].[Filter3ID]
                FROM [_Products]
                INNER JOIN [_Prices]
                    ON [_Prices].[ProductID] = [_Products].[ID]
                {4}
                WHERE [_Prices].[DepotID] = @depotID AND [_Products].[ProductType] = @productType AND [_Products].[DefaultMeasureUnitID] IS NOT NULL
            ", useShortName ? "[_Products].[ShortName]" : "[_Products].[Name]",
            isSale ? "[_Prices].[Stock]" : "COALESCE(MAX([_EmployeeStocks].[Quantity] - [_EmployeeStocks].[Damaged], 0), 0)",
            isSale ? "[_Prices].[TotalStock]" : "COALESCE(MAX([_EmployeeStocks].[Quantity] - [_EmployeeStocks].[Damaged], 0), 0)",
            isSale ? "[_Prices].[ManagementUnitID]" : "NULL",
            isSale ? string.Empty : string.Format("{0} JOIN [_EmployeeStocks] ON [_EmployeeStocks].[ProductID] = [_Products].[ID]", (operation == Operation.Sale ? "INNER" : "LEFT")));
            // These conditions continue the WHERE at the end of the format string, and each has
            // its own parameter added below.
            if (filter1ID > 0)
            {
                sb.Append(" AND [_Products].[Filter1ID] = @filter1ID");
            }
            if (filter2ID > 0)
            {
                sb.Append(" AND [_Products].[Filter2ID] = @filter2ID");
            }
            if (filter3ID > 0)
            {
                sb.Append(" AND [_Products].[Filter3ID] = @filter3ID");
            }

            using (var selectCmd = DataContext.Database.CreateSqlStringCommand(sb.ToString()))
            {
                DataContext.Database.AddParameter(selectCmd, "depotID", DbType.Int32, depotID);
                DataContext.Database.AddParameter(selectCmd, "productType", DbType.Byte, Convert.ToByte(ProductType.Vandable));
                if (filter1ID > 0)
                {
                    DataContext.Database.AddParameter(selectCmd, "filter1ID", DbType.Int32, filter1ID);
                }
                if (filter2ID > 0)
                {
                    DataContext.Database.AddParameter(selectCmd, "filter2ID", DbType.Int32, filter2ID);
                }
                if (filter3ID > 0)
                {
                    DataContext.Database.AddParameter(selectCmd, "filter3ID", DbType.Int32, filter3ID);
                }

                // Update the new table in transaction
                try
                {
                    // With inTransaction false, the caller owns the transaction, and begin, commit
                    // and rollback are all skipped here.
                    if (inTransaction)
                    {
                        DataContext.Database.BeginTransaction();
                    }
                    DataContext.Database.ExecuteNonQuery("DELETE FROM [_UProducts]");
                    // For Sale, each product already on a non-deleted main header gets an
                    // EmployeeStock row if it lacks one. The INNER join below then still finds it,
                    // even with no van stock.
                    if (operation == Operation.Sale)
                    {
                        if (mainHeader.State != ObjectState.Deleted)
                        {
                            var ids = DataContext.Database.ExecuteList<int>("SELECT [ProductID] FROM [_UDetails] WHERE [UHeaderID] = @UHeaderID", DataContext.Database.CreateParameter("UHeaderID", DbType.Int32, mainHeader.ID));
                            var idsVAN = DataContext.Database.ExecuteList<int>("SELECT [ProductID] FROM [_EmployeeStocks] WHERE [ProductID] IN (" + TypeHelper.GetValuesList<int>(ids.ToArray()) + ")");
                            foreach (var id in ids)
                            {
                                if (!idsVAN.Contains(id))
                                {
                                    var empStock = EmployeeStock.CreateNew();
                                    empStock.ProductID = id;
                                    EmployeeStock.Save(empStock);
                                }
                            }
                        }
                        // A deleted main header refreshes the VAN flags from positive stock only.
                        // Otherwise any EmployeeStock row counts, including the rows just created.
                        // The refresh runs inside the current transaction.
                        UpdateVANProducts(mainHeader.State == ObjectState.Deleted, false);
                    }
                    // The insert follows the EmployeeStock and VAN updates, so its join sees their
                    // rows.
                    DataContext.Database.ExecuteNonQuery(selectCmd);
                    // Each of these passes updates rows that already exist, so they must follow
                    // the insert. Promotions are flagged before the header overlay because
                    // UpdateUProducts reads HasPromotion back from this table.
                    UpdateProductsPosition("_UProducts");
                    UpdatePriceOfferProducts("_UProducts", "ProductID");
                    UpdateProductImageLinks(filter1ID, filter2ID, filter3ID);
                    UpdateProductsPaymentTerm();
                    if (prepareProductsPerCustomers)
                    {
                        UpdateFocusProducts("_UProducts");
                        UpdateRecommendedProducts("_UProducts");
                    }
                    if (preparePromotions)
                    {
                        UpdatePromotionProducts();
                    }

                    // The main header and the retail header write to separate quantity and comment
                    // columns, so both can be overlaid on the same rows.
                    if (mainHeader != null)
                    {
                        UpdateUProducts(mainHeader, filter1ID, filter2ID, filter3ID);
                    }
                    if (retailHeader != null)
                    {
                        UpdateUProducts(retailHeader, filter1ID, filter2ID, filter3ID);
                    }

                    // This runs after the header overlay, which sets Stock from each detail's
                    // product. Rows are removed by their stock value after that overwrite.
                    if (operation == Operation.Sale)
                    {
                        DataContext.Database.ExecuteNonQuery("DELETE FROM [_UProducts] WHERE [Stock] = 0");
                    }

                    if (inTransaction)
                    {
                        DataContext.Database.CommitTransaction();
                    }
                }
                catch (Exception)
                {
                    if (inTransaction)
                    {
                        DataContext.Database.RollbackTransaction();
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds the ORDER BY for _UProducts. With no descriptor or direction None, the
        /// ProductsSortOrder setting is used with list Position first. Otherwise a known property
        /// name maps to its column, and any other name yields an empty string, leaving the query
        /// unsorted.
        /// </summary>
        private static string GetProductsOrderByClause(PropertySortDescriptor sortDescriptor)
        {
            string sortField = string.Empty;
            string sortDirection = string.Empty;

            if (sortDescriptor == null || sortDescriptor.Direction == SortDirection.None)
            {
                ProductsSortOrder sortOrder = ApplicationContext.Current.GetSetting<ProductsSortOrder>("ProductsSortOrder");
                switch (sortOrder)
                {
                    case ProductsSortOrder.ByName:
                        sortField = "[_UProducts].[Position], [_UProducts].[ProductName]";
                        break;
                    case ProductsSortOrder.BySortCode:
                        sortField = "[_UProducts].[Position], [_UProducts].[SortCode], [_UProducts].[ProductName]";
                        break;
                }
            }
            else
            {
                switch (sortDescriptor.PropertyName)
                {
                    case "Code":
                        sortField = "[_UProducts].[ProductCode]";
                        break;
                    case "Name":
                        sortField = "[_UProducts].[ProductName]";
                        break;
                    case "Quantity":
                        sortField = "[_UProducts].[Quantity]";
                        break;
                    case "RetailQuantity":
                        sortField = "[_UProducts].[RetailQuantity]";
                        break;
                    case "Damaged":
                        sortField = "[_UProducts].[Damaged]";
                        break;
                    case "Stock":
                        sortField = "[_UProducts].[Stock]";
                        break;
                    case "CurrencyPrice":
                        sortField = "[_UProducts].[CurrencyPrice]";
                        break;
                }

                sortDirection = sortDescriptor.Direction == SortDirection.Descending ? "DESC" : "ASC";
            }
            if (!string.IsNullOrEmpty(sortField))
            {
                return " ORDER BY " + sortField + " " + sortDirection + " ";
            }

            return string.Empty;
        }

        /// <summary>
        /// Recomputes the InVAN bit of every product and the VAN bit of the three filter tables
        /// from _EmployeeStocks; with onlyInStock, only positive quantities count. The bit is first
        /// cleared everywhere and then set on matching rows, so products no longer in the van lose
        /// it.
        /// </summary>
        internal static void UpdateVANProducts(bool onlyInStock, bool inTransaction = false)
        {
            try
            {
                if (inTransaction)
                {
                    DataContext.Database.BeginTransaction();
                }

                DataContext.Database.ExecuteNonQuery("UPDATE [_Products] SET [PropertiesMask] = [PropertiesMask] & (~@mask) WHERE ([PropertiesMask] & @mask) > 0", DataContext.Database.CreateParameter("@mask", DbType.Byte, ProductProperties.InVAN));
                var products = DataContext.Database.ExecuteList<int>("SELECT [ProductID] FROM [_EmployeeStocks]" + (onlyInStock ? " WHERE [Quantity] > 0" : string.Empty));
                // The product IDs are written into the statement as an IN list.
                DataContext.Database.ExecuteNonQuery("UPDATE [_Products] SET [PropertiesMask] = [PropertiesMask] | @mask WHERE [ID] IN (" + TypeHelper.GetValuesList<int>(products.ToArray(), -1) + ")", DataContext.Database.CreateParameter("@mask", DbType.Byte, ProductProperties.InVAN));

                // The filter tables are refreshed after the products, with the same onlyInStock
                // rule applied to each level.
                UpdateProductFilters(1, onlyInStock);
                UpdateProductFilters(2, onlyInStock);
                UpdateProductFilters(3, onlyInStock);

                if (inTransaction)
                {
                    DataContext.Database.CommitTransaction();
                }
            }
            catch (Exception)
            {
                if (inTransaction)
                {
                    DataContext.Database.RollbackTransaction();
                }
                throw;
            }
        }

        /// <summary>
        /// Sets IsFocus on the given table. Exactly one -1 marker row in _VFocusProducts marks
        /// every row. Otherwise only the products listed there are marked. Flags are only set to 1,
        /// never cleared, so this relies on the 0 that each insert writes.
        /// </summary>
        internal static void UpdateFocusProducts(string tableName)
        {
            // Verify if focus with all products
            bool allProducts = (int)TypeHelper.ConvertValue(DataContext.Database.ExecuteScalar("SELECT COUNT(*) FROM [_VFocusProducts] WHERE [ProductID] = -1"), typeof(int)) == 1;

            // Update focus
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("UPDATE [{0}] SET [IsFocus] = 1", tableName);
            if (!allProducts)
            {
                sb.Append(" WHERE [ProductID] IN (SELECT [ProductID] FROM [_VFocusProducts])");
            }
            DataContext.Database.ExecuteNonQuery(sb.ToString());
        }

        /// <summary>
        /// Applies the same rule as UpdateFocusProducts to IsRecommended, using
        /// _VRecommendedProducts.
        /// </summary>
        internal static void UpdateRecommendedProducts(string tableName)
        {
            // Verify if all recommended
            bool allProducts = (int)TypeHelper.ConvertValue(DataContext.Database.ExecuteScalar("SELECT COUNT(*) FROM [_VRecommendedProducts] WHERE [ProductID] = -1"), typeof(int)) == 1;

            // Update recommended
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("UPDATE [{0}] SET [IsRecommended] = 1", tableName);
            if (!allProducts)
            {
                sb.Append(" WHERE [ProductID] IN (SELECT [ProductID] FROM [_VRecommendedProducts])");
            }
            DataContext.Database.ExecuteNonQuery(sb.ToString());
        }
        
        /// <summary>
        /// Writes a header's detail lines over the matching _UProducts rows, limited to details
        /// whose product matches the current filters. header.Main picks the column pair: Quantity
        /// and Comment for the main header, RetailQuantity and RetailComment otherwise. Damaged,
        /// prices, stock and list fields are shared by both. The command and its parameters are
        /// created once, and only their values change for each detail.
        /// </summary>
        private static void UpdateUProducts(UHeader header, int filter1ID, int filter2ID, int filter3ID)
        {
            var detailList = header.Details.Where(detail => detail.Product.IsMatchingFilters(filter1ID, filter2ID, filter3ID)).ToArray();
            if (detailList.Length > 0)
            {
                using (var updateCmd = DataContext.Database.CreateSqlStringCommand(string.Format(@"
                    UPDATE [_UProducts] SET [{0}Quantity] = @quantity, [Damaged] = @damaged, [MeasureUnitID] = @measureUnitID, 
                       [CurrencyPrice] = @currencyPrice, [CurrencyID] = @currencyID, [VAT] = @vat, 
                       [CustomListID] = @customListID, [ExclusiveCustomList] = @exclusiveCustomList, [HasPromotion] = @hasPromotion, [Stock] = @stock, [{0}Comment] = @comment
                    WHERE [ProductID] = @productID"
                    , header.Main ? string.Empty : "Retail")))
                {
                    DataContext.Database.AddParameter(updateCmd, "quantity", DbType.Double);
                    DataContext.Database.AddParameter(updateCmd, "damaged", DbType.Double);
                    DataContext.Database.AddParameter(updateCmd, "measureUnitID", DbType.Int32);
                    DataContext.Database.AddParameter(updateCmd, "productID", DbType.Int32);
                    DataContext.Database.AddParameter(updateCmd, "currencyPrice", DbType.Double);
                    DataContext.Database.AddParameter(updateCmd, "currencyID", DbType.Int32);
                    DataContext.Database.AddParameter(updateCmd, "vat", DbType.Double);
                    DataContext.Database.AddParameter(updateCmd, "customListID", DbType.Int32);
                    DataContext.Database.AddParameter(updateCmd, "exclusiveCustomList", DbType.Boolean);
                    DataContext.Database.AddParameter(updateCmd, "hasPromotion", DbType.Boolean);
                    DataContext.Database.AddParameter(updateCmd, "stock", DbType.Double);
                    DataContext.Database.AddParameter(updateCmd, "comment", DbType.String);

                    foreach (UDetail detail in detailList)
                    {
                        updateCmd.Parameters["@quantity"].Value = detail.Quantity;
                        updateCmd.Parameters["@damaged"].Value = detail.Damaged;
                        updateCmd.Parameters["@measureUnitID"].Value = detail.MeasureUnitID;
                        updateCmd.Parameters["@productID"].Value = detail.ProductID;
                        updateCmd.Parameters["@currencyPrice"].Value = detail.CurrencyPrice;
                        updateCmd.Parameters["@currencyID"].Value = detail.CurrencyID;
                        updateCmd.Parameters["@vat"].Value = detail.VAT;
                        updateCmd.Parameters["@customListID"].Value = detail.Product.CustomListID;
                        updateCmd.Parameters["@exclusiveCustomList"].Value = detail.Product.ExclusiveCustomList;
                        // A detail without its own promotion flag keeps whatever flag the row
                        // already holds, as set earlier by UpdatePromotionProducts.
                        bool hasPromotion = detail.HasPromotion;
                        if (!hasPromotion)
                        {
                            hasPromotion = HasPromotion(detail.ProductID);
                        }
                        updateCmd.Parameters["@hasPromotion"].Value = hasPromotion;
                        // Stock is overwritten with the detail product's stock. This is the value
                        // the later zero-stock delete for Sale tests.
                        updateCmd.Parameters["@stock"].Value = detail.Product.Stock;
                        updateCmd.Parameters["@comment"].Value = detail.Comment;
                        DataContext.Database.ExecuteNonQuery(updateCmd);
                    }
                }
            }
        }

        /// <summary>
        /// Copies each product's list position from _VProductListDetails with one UPDATE per
        /// product. With no positions, the table is left untouched.
        /// </summary>
        private static void UpdateProductsPosition(string tableName)
        {
            IDictionary<int, int> positions = DataContext.Database.ExecuteDictionary<int, int>("SELECT [ProductID], [Position] FROM [_VProductListDetails]");
            if (!positions.IsNullOrEmpty())
            {
                using (var updateCmd = DataContext.Database.CreateSqlStringCommand(string.Format("UPDATE [{0}] SET [Position] = @position WHERE [ProductID] = @productID", tableName)))
                {
                    DataContext.Database.AddParameter(updateCmd, "@position", DbType.Int32);
                    DataContext.Database.AddParameter(updateCmd, "@productID", DbType.Int32);

                    foreach (var pair in positions)
                    {
                        updateCmd.Parameters["@position"].Value = pair.Value;
                        updateCmd.Parameters["@productID"].Value = pair.Key;
                        DataContext.Database.ExecuteNonQuery(updateCmd);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the visit's payment terms into _UProducts. A -1 key holds the default, which is
        /// first written to every row. Each listed product then gets the lower of its own term and
        /// the default. Example: default 30, product 4 at 45 and product 6 at 20 leave product 6 at
        /// 20 and every other row at 30. Without a default, Int32.MaxValue keeps each product's own
        /// term.
        /// </summary>
        private static void UpdateProductsPaymentTerm()
        {
            var paymentTerms = DataContext.Database.ExecuteDictionary<int, int>("SELECT [ProductID], [PaymentTerm] FROM [_VProductsPaymentTerm]");
            if (!paymentTerms.IsNullOrEmpty())
            {
                int? paymentTermDefault = null;
                if (paymentTerms.ContainsKey(-1))
                {
                    paymentTermDefault = paymentTerms[-1];
                    DataContext.Database.ExecuteNonQuery("UPDATE [_UProducts] SET [PaymentTerm] = @paymentTerm", DataContext.Database.CreateParameter("paymentTerm", DbType.Int32, paymentTermDefault));
                }

                using (var updateCmd = DataContext.Database.CreateSqlStringCommand("UPDATE [_UProducts] SET [PaymentTerm] = @paymentTerm WHERE [ProductID] = @productID"))
                {
                    DataContext.Database.AddParameter(updateCmd, "@paymentTerm", DbType.Int32);
                    DataContext.Database.AddParameter(updateCmd, "@productID", DbType.Int32);

                    // The -1 entry is processed here too, with the minimum of its own value.
                    foreach (var pair in paymentTerms)
                    {
                        updateCmd.Parameters["@paymentTerm"].Value = Math.Min(pair.Value, paymentTermDefault ?? Int32.MaxValue);
                        updateCmd.Parameters["@productID"].Value = pair.Key;
                        DataContext.Database.ExecuteNonQuery(updateCmd);
                    }
                }
            }
        }

        /// <summary>
        /// Sets HasPromotion from _VPromotionProducts. Exactly one -1 row there marks every
        /// product.
        /// </summary>
        private static void UpdatePromotionProducts()
        {
            bool allProducts = (int)TypeHelper.ConvertValue(DataContext.Database.ExecuteScalar("SELECT COUNT(*) FROM [_VPromotionProducts] WHERE [ProductID] = -1"), typeof(int)) == 1;
            DataContext.Database.ExecuteNonQuery(allProducts ? "UPDATE [_UProducts] SET [HasPromotion] = 1" : "UPDATE [_UProducts] SET [HasPromotion] = 1 WHERE [ProductID] IN (SELECT [ProductID] FROM [_VPromotionProducts])");
        }

        /// <summary>
        /// Reads the flag already stored on the product's _UProducts row.
        /// </summary>
        private static bool HasPromotion(int productID)
        {
            return DataContext.Database.ExecuteScalar<bool>("SELECT [HasPromotion] FROM [_UProducts] WHERE [ProductID] = @productID", DataContext.Database.CreateParameter("productID", DbType.Int32, productID));
        }

        /// <summary>
        /// Overrides custom list, exclusivity, price, currency and VAT on rows that have an offer
        /// in _VPriceOffers. The INNER JOIN on keyName limits the offers read to products present
        /// in tableName. All offers are read and the reader is closed before any update runs.
        /// </summary>
        private static void UpdatePriceOfferProducts(string tableName, string keyName)
        {
            var priceOffers = new List<PriceOfferInfo>();
            StringBuilder sb = new StringBuilder(PriceOfferInfo.GetSelectQuery());
            sb.AppendFormat(" INNER JOIN [{0}] ON [{0}].[{1}] = [_VPriceOffers].[ProductID]", tableName, keyName);

            using (IDataReader reader = DataContext.Database.ExecuteReader(sb.ToString()))
            {
                while (reader.Read())
                {
                    priceOffers.Add(PriceOfferInfo.CreateFromRecord(reader));
                }
            }

            if (priceOffers.Count > 0)
            {
                // One UPDATE command is reused for every offer, with only its parameter values
                // changed.
                using (var updateCmd = DataContext.Database.CreateSqlStringCommand(string.Format(@"UPDATE [{0}] SET [CustomListID] = @customListID, [ExclusiveCustomList] = @exclusiveCustomList, [CurrencyPrice] = @currencyPrice, [CurrencyID] = @currencyID, [VAT] = @vat WHERE [ProductID] = @productID", tableName)))
                {
                    DataContext.Database.AddParameter(updateCmd, "@customListID", DbType.Int32);
                    DataContext.Database.AddParameter(updateCmd, "@exclusiveCustomList", DbType.Boolean);
                    DataContext.Database.AddParameter(updateCmd, "@currencyPrice", DbType.Double);
                    DataContext.Database.AddParameter(updateCmd, "@currencyID", DbType.Int32);
                    DataContext.Database.AddParameter(updateCmd, "@vat", DbType.Double);
                    DataContext.Database.AddParameter(updateCmd, "@productID", DbType.Int32);
                    foreach (var priceOfferInfo in priceOffers)
                    {
                        updateCmd.Parameters["@customListID"].Value = priceOfferInfo.CustomListID;
                        updateCmd.Parameters["@exclusiveCustomList"].Value = priceOfferInfo.IsExclusive;
                        updateCmd.Parameters["@currencyPrice"].Value = priceOfferInfo.Price;
                        updateCmd.Parameters["@currencyID"].Value = priceOfferInfo.CurrencyID;
                        updateCmd.Parameters["@vat"].Value = priceOfferInfo.VAT;
                        updateCmd.Parameters["@productID"].Value = priceOfferInfo.ProductID;
                        DataContext.Database.ExecuteNonQuery(updateCmd);
                    }
                }
            }
        }

        /// <summary>
        /// Copies image links into _UProducts for the products matching the filters. With no
        /// filter, every link is read. Otherwise _Products is joined and the trailing AND is
        /// removed, as in GetMeasureUnits. With no links, nothing is updated.
        /// </summary>
        private static void UpdateProductImageLinks(int filter1ID, int filter2ID, int filter3ID)
        {
            StringBuilder sb = new StringBuilder();
            IList<DbParameter> cmdParameters = new List<DbParameter>();
            sb.Append("SELECT [_ProductImageLinks].[ProductID], [_ProductImageLinks].[ImageLink] FROM [_ProductImageLinks]");
            if (filter1ID > 0 || filter2ID > 0 || filter3ID > 0)
            {
                sb.Append(" INNER JOIN [_Products] ON [_Products].[ID] = [_ProductImageLinks].[ProductID] WHERE");
                if (filter1ID > 0)
                {
                    sb.Append(" [_Products].[Filter1ID] = @filter1ID AND ");
                    cmdParameters.Add(DataContext.Database.CreateParameter("filter1ID", DbType.Int32, filter1ID));
                }
                if (filter2ID > 0)
                {
                    sb.Append(" [_Products].[Filter2ID] = @filter2ID AND ");
                    cmdParameters.Add(DataContext.Database.CreateParameter("filter2ID", DbType.Int32, filter2ID));
                }
                if (filter3ID > 0)
                {
                    sb.Append(" [_Products].[Filter3ID] = @filter3ID AND ");
                    cmdParameters.Add(DataContext.Database.CreateParameter("filter3ID", DbType.Int32, filter3ID));
                }
                sb.Remove(sb.Length - 4, 4);
            }

            var images = DataContext.Database.ExecuteDictionary<int, string>(sb.ToString(), cmdParameters.ToArray());
            if (images.Count > 0)
            {
                using (var updateCmd = DataContext.Database.CreateSqlStringCommand("UPDATE [_UProducts] SET [ImageLink] = @imageLink WHERE [ProductID] = @productID"))
                {
                    DataContext.Database.AddParameter(updateCmd, "imageLink", DbType.String);
                    DataContext.Database.AddParameter(updateCmd, "productID", DbType.Int32);
                    foreach (var pair in images)
                    {
                        updateCmd.Parameters["@productID"].Value = pair.Key;
                        updateCmd.Parameters["@imageLink"].Value = pair.Value;
                        DataContext.Database.ExecuteNonQuery(updateCmd);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the VAN bit on _ProductFilter1, 2 or 3, chosen by number. It clears the bit
        /// everywhere, then sets it on the filter IDs used by products with an EmployeeStock row,
        /// counting positive quantities only when onlyInStock is set. Example: number 2 touches
        /// _ProductFilter2 and reads Filter2ID.
        /// </summary>
        private static void UpdateProductFilters(int number, bool onlyInStock)
        {
            DataContext.Database.ExecuteNonQuery($"UPDATE [_ProductFilter{number}] SET [PropertiesMask] = [PropertiesMask] & (~@mask) WHERE ([PropertiesMask] & @mask) > 0", DataContext.Database.CreateParameter("@mask", DbType.Byte, ProductFilterProperties.VAN));

            var filtersInVan = DataContext.Database.ExecuteList<int>($@"
                SELECT DISTINCT [Filter{number}ID] FROM [_Products] 
                INNER JOIN [_EmployeeStocks] ON [_EmployeeStocks].[ProductID] = [_Products].[ID]
                WHERE [Filter{number}ID] NOT NULL {(onlyInStock ? "AND [_EmployeeStocks].[Quantity] > 0" : string.Empty)}");

            DataContext.Database.ExecuteNonQuery($"UPDATE [_ProductFilter{number}] SET [PropertiesMask] = [PropertiesMask] | @mask WHERE [ID] IN ({TypeHelper.GetValuesList<int>(filtersInVan.ToArray(), -1)})", DataContext.Database.CreateParameter("@mask", DbType.Byte, ProductFilterProperties.VAN));
        }

        /// <summary>
        /// Rebuilds _SurveyProducts for a visit. A packaging type other than None builds a
        /// packaging survey over Package products. Otherwise the Stock and Price flags choose the
        /// columns over Vandable products. MaskFields stores which of Stock, Price and Packagings
        /// carry survey data, as the same value on every inserted row.
        /// </summary>
        internal static void PrepareSurveyProducts(int visitID, int customerID, int filter1ID, int filter2ID, int filter3ID, int? expressionID, SurveyOperations surveyOperation, PackagingSurveyTypes packSurveyType)
        {
            bool useShortName = ApplicationContext.Current.GetSetting<bool>("UseProductShortName", false);
            bool isPackaging = packSurveyType != PackagingSurveyTypes.None;
            // ERPStock is tested as a bit within packSurveyType.
            bool withERPStock = (packSurveyType & PackagingSurveyTypes.ERPStock) == PackagingSurveyTypes.ERPStock;
            bool withStock = (surveyOperation & SurveyOperations.Stock) == SurveyOperations.Stock;
            bool withPrice = (surveyOperation & SurveyOperations.Price) == SurveyOperations.Price;

            // Select fields
            var maskFields = SurveyProduct.SurveyProductFieldsMask.None;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("INSERT INTO [_SurveyProducts] ([ProductID], [ProductCode], [ProductName], [ProductType], [SortCode], [Stock], [Price], [Packagings], [MaskFields], [MeasureUnitID], [IsRecommended], [IsFocus] )");
            sb.Append("SELECT P.[ID] AS [ProductID], P.Code AS Code, ");
            sb.Append(useShortName ? "P.[ShortName] AS ProductName, " : "P.[Name] AS ProductName, ");
            sb.Append("P.[ProductType], P.[SortCode], ");
            // Packaging reads the visit's packaging quantity into Stock and, with ERPStock, the
            // customer's packaging-control quantity into Packagings. Price stays null.
            if (isPackaging)
            {
                sb.Append("PackS.[Quantity] AS Stock, ");
                maskFields |= SurveyProduct.SurveyProductFieldsMask.HasPack;
                sb.Append("null AS Price, ");
                if (withERPStock)
                {
                    sb.Append("PackC.[Quantity] AS Packagings, ");
                    maskFields |= SurveyProduct.SurveyProductFieldsMask.HasERPPack;
                }
                else
                {
                    sb.Append("null AS Packagings, ");
                }
            }
            else
            {
                if (withStock)
                {
                    sb.Append("StockS.[Quantity] AS Stock, ");
                    maskFields |= SurveyProduct.SurveyProductFieldsMask.HasStock;
                }
                else
                {
                    sb.Append("null AS Stock, ");
                }
                if (withPrice)
                {
                    sb.Append("PriceS.[Price] AS Price, ");
                    maskFields |= SurveyProduct.SurveyProductFieldsMask.HasPrice;
                }
                else
                {
                    sb.Append("null AS Price, ");
                }
                sb.Append("null AS Packagings, ");
            }
            sb.Append("@maskFields as MaskFields, P.MeasureUnitID, 0 AS IsRecommended,  0 AS IsFocus");
            sb.AppendLine(" FROM [_Products] P ");

            // Joins
            if (expressionID.HasValue)
            {
                // A positive expression ID joins its product links. Zero or a negative value joins
                // the expression reunion table instead, with the same parameter.
                if (expressionID > 0)
                {
                    sb.AppendLine(" INNER JOIN _ExpressionProductLinks ExprP ON ExprP.ExpressionID = @expressionID AND ExprP.ProductID = P.ID");
                }
                else
                {
                    sb.AppendLine(" INNER JOIN _TExpressionProductReunions ExprP ON ExprP.ExpressionReunionID = @expressionID AND ExprP.ProductID = P.ID ");
                }
            }
            ProductType productType = ProductType.Vandable;
            if (isPackaging)
            {
                productType = ProductType.Package;
                // The LEFT JOINs keep every product of the type, and survey rows holding -1 are
                // excluded from the join. Such products therefore show null, just like unsurveyed
                // ones. Example: a StockSurvey row with Quantity -1 yields a null Stock.
                sb.AppendLine(" LEFT JOIN _PackagingSurvey PackS ON PackS.VisitID = @visitID AND PackS.ProductID = P.ID AND PackS.[Quantity] <> -1 ");
                if (withERPStock)
                {
                    sb.AppendLine(" LEFT JOIN _PackagingControl PackC ON PackC.CustomerID = @customerID AND PackC.ProductID = P.ID ");
                }
            }
            else
            {
                if (withStock)
                {
                    sb.AppendLine(" LEFT JOIN _StockSurvey StockS ON StockS.VisitID = @visitID AND StockS.ProductID = P.ID AND StockS.[Quantity] <> -1 ");
                }
                if (withPrice)
                {
                    sb.AppendLine(" LEFT JOIN _PriceSurvey PriceS ON PriceS.VisitID = @visitID AND PriceS.ProductID = P.ID AND PriceS.[Price] <> -1 ");
                }
            }

            // Conditions
            sb.AppendLine(" WHERE P.ProductType = @productType ");
            if (filter1ID > 0)
            {
                sb.AppendLine(" AND P.[Filter1ID] = @filter1ID");
            }
            if (filter2ID > 0)
            {
                sb.AppendLine(" AND P.[Filter2ID] = @filter2ID");
            }
            if (filter3ID > 0)
            {
                sb.AppendLine(" AND P.[Filter3ID] = @filter3ID");
            }

            using (var insertCmd = DataContext.Database.CreateSqlStringCommand(sb.ToString()))
            {
                // The enum values are bound directly as parameter values. customerID is added only
                // with ERPStock, the one case whose join uses it.
                DataContext.Database.AddParameter(insertCmd, "@maskFields", DbType.Int32, maskFields);
                DataContext.Database.AddParameter(insertCmd, "@productType", DbType.Byte, productType);
                if (expressionID.HasValue)
                {
                    DataContext.Database.AddParameter(insertCmd, "@expressionID", DbType.Int32, expressionID.Value);
                }
                if (filter1ID > 0)
                {
                    DataContext.Database.AddParameter(insertCmd, "filter1ID", DbType.Int32, filter1ID);
                }
                if (filter2ID > 0)
                {
                    DataContext.Database.AddParameter(insertCmd, "filter2ID", DbType.Int32, filter2ID);
                }
                if (filter3ID > 0)
                {
                    DataContext.Database.AddParameter(insertCmd, "filter3ID", DbType.Int32, filter3ID);
                }
                DataContext.Database.AddParameter(insertCmd, "visitID", DbType.Int32, visitID);
                if (withERPStock)
                {
                    DataContext.Database.AddParameter(insertCmd, "customerID", DbType.Int32, customerID);
                }

                // Update the new table in transaction
                try
                {
                    // Emptying, inserting and flagging share one transaction. The flag passes read
                    // _VRecommendedProducts and _VFocusProducts, which must be prepared for the
                    // visit.
                    DataContext.Database.BeginTransaction();
                    DataContext.Database.ExecuteNonQuery("DELETE FROM [_SurveyProducts]");
                    DataContext.Database.ExecuteNonQuery(insertCmd);
                    UpdateRecommendedProducts("_SurveyProducts");
                    UpdateFocusProducts("_SurveyProducts");
                    DataContext.Database.CommitTransaction();
                }
                catch (Exception)
                {
                    DataContext.Database.RollbackTransaction();
                    throw;
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Lists one filter level, restricted to products already present in the visit's stock,
        /// price or packaging survey, and ignores survey rows holding -1. The survey kinds are
        /// checked in that order and the first match wins. The first list entry is the All item.
        /// </summary>
        private static List<ProductFilterItem> GetFilterItems(byte filterNo, SurveyVisitInfo surveyVisitInfo, params int[] previousFilterIDs)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ProductFilterItem.GetSelectQuery(filterNo, false));
            sb.Append(" WHERE [ID] IN (");
            if (surveyVisitInfo.IsStockSurvey)
            {
                sb.AppendFormat("SELECT DISTINCT [Filter{0}ID] FROM [_Products] " +
                    " INNER JOIN [_StockSurvey] ON [_StockSurvey].[ProductID] = [_Products].[ID] AND [_StockSurvey].[Quantity] <> -1 AND [_StockSurvey].[VisitID] = @visitID ", filterNo);
            }
            else if (surveyVisitInfo.IsPriceSurvey)
            {
                sb.AppendFormat("SELECT DISTINCT [Filter{0}ID] FROM [_Products] " +
                    " INNER JOIN [_PriceSurvey] ON [_PriceSurvey].[ProductID] = [_Products].[ID] AND [_PriceSurvey].[Price] <> -1 AND [_PriceSurvey].[VisitID] = @visitID ", filterNo);
            }
            else if (surveyVisitInfo.IsPackagingSurvey)
            {
                sb.AppendFormat("SELECT DISTINCT [Filter{0}ID] FROM [_Products] " +
                    " INNER JOIN [_PackagingSurvey] ON [_PackagingSurvey].[ProductID] = [_Products].[ID] AND" +
                    "[_PackagingSurvey].[Quantity] <> -1 AND" +
                    "[_PackagingSurvey].[VisitID] = @visitID ", filterNo);
            }
            DbParameter parameterVisitID = DataContext.Database.CreateParameter("visitID", DbType.Int32, surveyVisitInfo.VisitID);
            DbParameter parameterFilter1ID = null; DbParameter parameterFilter2ID = null;

            // Conditions on earlier levels follow this WHERE. Removing the last five characters
            // drops either the bare WHERE, when no earlier level is set, or the trailing AND.
            // Example: level 3 with previous IDs 4 and 0 ends in WHERE _Products.[Filter1ID] =
            // @filter1ID.
            sb.Append(" WHERE");
            if (filterNo >= 2 && previousFilterIDs[0] > 0)
            {
                sb.Append(" _Products.[Filter1ID] = @filter1ID " + " AND ");
                parameterFilter1ID = DataContext.Database.CreateParameter("filter1ID", DbType.Int32, previousFilterIDs[0]);
            }
            if (filterNo >= 3 && previousFilterIDs[1] > 0)
            {
                sb.Append(" _Products.[Filter2ID] = @filter2ID " + " AND  ");
                parameterFilter2ID = DataContext.Database.CreateParameter("filter2ID", DbType.Int32, previousFilterIDs[1]);
            }

            int indexToRemove = sb.Length - 5;
            sb.Remove(indexToRemove, 5);
            sb.Append(") ORDER BY [Name]");

            var list = new List<ProductFilterItem> { ProductFilterItem.CreateAllItem(surveyVisitInfo.IsPackagingSurvey ? ProductFilterProperties.Packagings : ProductFilterProperties.VAN) };
            // Filter parameters that were not created are passed as null.
            using (IDataReader reader = DataContext.Database.ExecuteReader(sb.ToString(), parameterVisitID, parameterFilter1ID, parameterFilter2ID))
            {
                while (reader.Read())
                {
                    list.Add(ProductFilterItem.CreateFromRecord(reader));
                }
            }
            return list;
        }

        /// <summary>
        /// Lists one filter level for a product type, taken from _ProductFilters or from an
        /// expression's products, narrowed by the earlier levels. The All item for packagings or
        /// VAN comes first.
        /// </summary>
        private static List<ProductFilterItem> GetFilterItems(byte filterNo, ProductType productType, int? expressionID, params int[] previousFilterIDs)
        {
            var cmdParameters = new List<DbParameter>();
            cmdParameters.Add(DataContext.Database.CreateParameter("productType", DbType.Byte, Convert.ToByte(productType)));
            StringBuilder sb = new StringBuilder();
            sb.Append(ProductFilterItem.GetSelectQuery(filterNo, false));

            sb.Append(" WHERE [ID] IN (");
            if (!expressionID.HasValue)
            {
                sb.AppendFormat("SELECT DISTINCT Filter{0}ID FROM _ProductFilters WHERE ProductType = @productType ", filterNo);
            }
            else if (expressionID > 0)
            {
                sb.AppendFormat(@"SELECT DISTINCT [Filter{0}ID] FROM [_Products]
                    INNER JOIN [_ExpressionProductLinks] ExprP ON [ExprP].[ProductID] = [_Products].[ID]
                        AND ExprP.ExpressionID = @expressionID
                    WHERE ProductType = @productType", filterNo);
            }
            else
            {
                sb.AppendFormat(@"SELECT DISTINCT [Filter{0}ID] FROM [_Products]
                    INNER JOIN [_TExpressionProductReunions] ExprP ON [ExprP].[ProductID] = [_Products].[ID]
                        AND ExprP.ExpressionReunionID = @expressionID
                    WHERE ProductType = @productType", filterNo);
            }
            if (expressionID.HasValue)
            {
                cmdParameters.Add(DataContext.Database.CreateParameter("expressionID", DbType.Int32, expressionID.Value));
            }
            // Adds a condition for each earlier level whose ID is above 0. Example: level 3 with
            // previous IDs 0 and 9 adds only AND [Filter2ID] = @filter2ID.
            for (int i = 1; i < filterNo; i++)
            {
                int filterID = previousFilterIDs[i - 1];
                if (filterID > 0)
                {
                    sb.AppendFormat(" AND [Filter{0}ID] = @filter{0}ID ", i);
                    cmdParameters.Add(DataContext.Database.CreateParameter(string.Format("filter{0}ID", i), DbType.Int32, filterID));
                }
            }
            sb.Append(") ORDER BY [Name]");

            var list = new List<ProductFilterItem> { ProductFilterItem.CreateAllItem(productType == ProductType.Package ? ProductFilterProperties.Packagings : ProductFilterProperties.VAN) };
            using (IDataReader reader = DataContext.Database.ExecuteReader(sb.ToString(), cmdParameters.ToArray()))
            {
                while (reader.Read())
                {
                    list.Add(ProductFilterItem.CreateFromRecord(reader));
                }
            }
            return list;
        }

        /// <summary>
        /// Lists the filter values present in the depot filter links when a depot is given, or in
        /// the _ProductFilters combinations otherwise. The list is narrowed by earlier levels and
        /// by properties bits on the filter row, and the All item built from properties is placed
        /// first.
        /// </summary>
        private static List<ProductFilterItem> GetFilterItems(byte filterNo, ProductFilterProperties properties, int? depotID, params int[] previousFilterIDs)
        {
            var cmdParameters = new List<DbParameter>();
            var selectConditions = new List<string>();
            StringBuilder sb = new StringBuilder(ProductFilterItem.GetSelectQuery(filterNo, true));
            if (depotID.HasValue)
            {
                sb.AppendFormat(" INNER JOIN [_DepotFilterMULinks] ON [_DepotFilterMULinks].[Filter{0}ID] = [_ProductFilter{0}].[ID]", filterNo);
                selectConditions.Add("[_DepotFilterMULinks].[DepotID] = @depotID");
                for (int i = 0; i < filterNo - 1; i++)
                {
                    int filterID = previousFilterIDs[i];
                    // Any non-zero earlier ID restricts the list here, whereas the other overloads
                    // require an ID above 0.
                    if (filterID != 0)
                    {
                        selectConditions.Add(string.Format("[_DepotFilterMULinks].[Filter{0}ID] = @filter{0}ID", i + 1));
                        cmdParameters.Add(DataContext.Database.CreateParameter(string.Format("filter{0}ID", i + 1), DbType.Int32, filterID));
                    }
                }
                cmdParameters.Add(DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID.Value));
            }
            else
            {
                sb.AppendFormat(" INNER JOIN [_ProductFilters] ON [_ProductFilters].[Filter{0}ID] = [_ProductFilter{0}].[ID]", filterNo);
                for (int i = 0; i < filterNo - 1; i++)
                {
                    int filterID = previousFilterIDs[i];
                    if (filterID != 0)
                    {
                        selectConditions.Add(string.Format("[_ProductFilters].[Filter{0}ID] = @filter{0}ID", i + 1));
                        cmdParameters.Add(DataContext.Database.CreateParameter(string.Format("filter{0}ID", i + 1), DbType.Int32, filterID));
                    }
                }
            }
            // Any shared bit qualifies a filter row. Example: passing VAN keeps rows whose
            // PropertiesMask carries the VAN bit set by UpdateProductFilters.
            if (properties != ProductFilterProperties.None)
            {
                selectConditions.Add(string.Format("([_ProductFilter{0}].[PropertiesMask] & @properties) <> 0", filterNo));
                cmdParameters.Add(DataContext.Database.CreateParameter("properties", DbType.Byte, Convert.ToByte(properties)));
            }

            // With no depot, no earlier selections and properties None, no WHERE is added and
            // every joined row is listed.
            if (selectConditions.Count > 0)
            {
                sb.AppendFormat(" WHERE {0}", string.Join(" AND ", selectConditions));
            }
            sb.AppendFormat(" ORDER BY [_ProductFilter{0}].[Name]", filterNo);
            var list = new List<ProductFilterItem> { ProductFilterItem.CreateAllItem(properties) };

            using (IDataReader reader = DataContext.Database.ExecuteReader(sb.ToString(), cmdParameters.ToArray()))
            {
                while (reader.Read())
                {
                    list.Add(ProductFilterItem.CreateFromRecord(reader));
                }
            }
            return list;
        }

        #endregion
    }
}
