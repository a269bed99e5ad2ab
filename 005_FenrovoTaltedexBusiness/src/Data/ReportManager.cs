/*
 * Computes report figures from the local database in two ways. GetTotals runs one aggregate query
 * per requested category and wraps the results as ReportCategoryInfo objects. Per-product details
 * take two calls: PrepareReportDetails rebuilds a scratch table for the category inside a
 * transaction, and GetReportDetails later joins that table with [_Products], so it only shows what
 * the last prepare for the same table wrote. Every date bound is cut to whole days on both sides
 * of the comparison. Sale, return and valid-status conditions come as SQL fragments from
 * DocumentManager through GetSalesFilter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Reports;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Totals and per-product details of the documents on the device over a period of days, and a
    /// customer's real sales as the server sends them ([_SalesInfo]). Orders count by order date,
    /// sales, returns and receipts by their document date; with excludeInvalidated, invalidated
    /// sales and receipts are left out. Returns are reported as positive amounts. Per-product
    /// details are prepared into [_ROrders], [_RSales] or [_RReturns] and then read with the
    /// product filters.
    /// </summary>
    internal class ReportManager : TaltedexManager, IReportManager
    {
        #region IReportManager Members

        public List<ReportCategoryInfo> GetTotals(List<ReportCategory> reportCategories, DateTime minDate, DateTime maxDate, bool excludeInvalidated)
        {
            // Entries are added in the order of the requested categories, so the list can be
            // shorter than the input.
            var result = new List<ReportCategoryInfo>();
            foreach (ReportCategory category in reportCategories)
            {
                List<ReportInfo> reportInfos;
                switch (category)
                {
                    case ReportCategory.Orders:
                        // COALESCE turns the NULL that SUM gives over no rows into 0, so the
                        // reader always gets three numbers. The VAT-inclusive value is summed row
                        // by row as Value + VATValue.
                        reportInfos = GetDocumentTotals(category,
                            "SELECT COALESCE(SUM([Value] + [VATValue]), 0), COALESCE(SUM([Value]), 0), COALESCE(SUM([Weight]), 0) FROM [_Orders] " +
                            "WHERE DATE([OrderDate]) BETWEEN DATE(@minDate) AND DATE(@maxDate)",
                            ReportType.OrdersValue, ReportType.OrdersValueWithoutVAT, ReportType.OrdersWeight, minDate, maxDate);
                        break;
                    case ReportCategory.DeliveredOrders:
                        // Delivered orders are filtered by order date like ordered ones, but read
                        // the stored delivered totals instead of adding VAT here.
                        reportInfos = GetDocumentTotals(category,
                            "SELECT COALESCE(SUM([DeliveredTotalValue]), 0), COALESCE(SUM([DeliveredValue]), 0), COALESCE(SUM([DeliveredWeight]), 0) FROM [_Orders] " +
                            "WHERE DATE([OrderDate]) BETWEEN DATE(@minDate) AND DATE(@maxDate)",
                            ReportType.OrdersDeliveredValue, ReportType.OrdersDeliveredValueWithoutVAT, ReportType.OrdersDeliveredWeight, minDate, maxDate);
                        break;
                    case ReportCategory.Sales:
                        // The fragment from GetSalesFilter follows "AND", so it must be a complete
                        // condition on [_Sales] columns.
                        reportInfos = GetDocumentTotals(category,
                            "SELECT COALESCE(SUM([Value] + [VATValue]), 0), COALESCE(SUM([Value]), 0), COALESCE(SUM([Weight]), 0) FROM [_Sales] " +
                            "WHERE DATE([SaleDate]) BETWEEN DATE(@minDate) AND DATE(@maxDate) AND " + GetSalesFilter(Operation.Sale, excludeInvalidated),
                            ReportType.SalesValue, ReportType.SalesValueWithoutVAT, ReportType.SalesWeight, minDate, maxDate);
                        break;
                    case ReportCategory.Returns:
                        // ABS is applied to the whole sum, not to each row. Rows of -30 and -12
                        // give 42, while rows of -30 and +12 would give 18.
                        reportInfos = GetDocumentTotals(category,
                            "SELECT ABS(COALESCE(SUM([Value] + [VATValue]), 0)), ABS(COALESCE(SUM([Value]), 0)), ABS(COALESCE(SUM([Weight]), 0)) FROM [_Sales] " +
                            "WHERE DATE([SaleDate]) BETWEEN DATE(@minDate) AND DATE(@maxDate) AND " + GetSalesFilter(Operation.Return, excludeInvalidated),
                            ReportType.ReturnsValue, ReportType.ReturnsValueWithoutVAT, ReportType.ReturnsWeight, minDate, maxDate);
                        break;
                    case ReportCategory.Receipts:
                        // Receipts give a variable number of lines (one per payment mode plus a
                        // total) rather than the fixed three.
                        reportInfos = GetReceiptTotals(minDate, maxDate, excludeInvalidated);
                        break;
                    // Categories with no totals query add no entry at all rather than an empty
                    // one.
                    default:
                        continue;
                }

                result.Add(new ReportCategoryInfo(category, reportInfos));
            }

            return result;
        }

        public void PrepareReportDetails(ReportCategory category, DateTime minDate, DateTime maxDate, bool excludeInvalidated)
        {
            // Categories without a scratch table, such as receipts, have no details, and nothing
            // is changed in the database.
            string table = GetDetailsTable(category);
            if (table == null)
            {
                return;
            }

            string query;
            switch (category)
            {
                case ReportCategory.Orders:
                case ReportCategory.DeliveredOrders:
                    // Orders and delivered orders share [_ROrders]; one insert fills both the
                    // ordered and the delivered columns. The delivered value with VAT is computed
                    // per line as DeliveredValue * (1 + VAT), so VAT is a fraction here: 100 at
                    // 0.2 gives 120. Lines without delivery count as 0.
                    query =
                        "INSERT INTO [_ROrders] ([ProductID], [Quantity], [ValueWithVAT], [ValueNoVAT], [DeliveredQuantity], [DeliveredValueWithVAT], [DeliveredValueNoVAT]) " +
                        "SELECT [_OrderDetails].[ProductID], SUM([_OrderDetails].[BasicQuantity]), SUM([_OrderDetails].[Value] + [_OrderDetails].[VATValue]), SUM([_OrderDetails].[Value]), " +
                        "SUM(COALESCE([_OrderDetails].[Delivered], 0)), SUM(COALESCE([_OrderDetails].[DeliveredValue], 0) * (1 + [_OrderDetails].[VAT])), SUM(COALESCE([_OrderDetails].[DeliveredValue], 0)) " +
                        "FROM [_OrderDetails] INNER JOIN [_Orders] ON [_Orders].[ID] = [_OrderDetails].[OrderID] " +
                        "WHERE DATE([_Orders].[OrderDate]) BETWEEN DATE(@minDate) AND DATE(@maxDate) " +
                        "GROUP BY [_OrderDetails].[ProductID]";
                    break;
                default:
                    // Only Sales or Returns reach this branch, because GetDetailsTable already
                    // ended the method for every other category.
                    Operation operation = category == ReportCategory.Returns ? Operation.Return : Operation.Sale;
                    // The table name comes only from GetDetailsTable's fixed names. ABS is applied
                    // after grouping, so each product's return quantity and values come out
                    // positive.
                    query =
                        "INSERT INTO [" + table + "] ([ProductID], [Quantity], [ValueWithVAT], [ValueNoVAT]) " +
                        "SELECT [_SaleDetails].[ProductID], ABS(SUM([_SaleDetails].[BasicQuantity])), ABS(SUM([_SaleDetails].[Value] + [_SaleDetails].[VATValue])), ABS(SUM([_SaleDetails].[Value])) " +
                        "FROM [_SaleDetails] INNER JOIN [_Sales] ON [_Sales].[ID] = [_SaleDetails].[SaleID] " +
                        "WHERE DATE([_Sales].[SaleDate]) BETWEEN DATE(@minDate) AND DATE(@maxDate) AND " + GetSalesFilter(operation, excludeInvalidated) + " " +
                        "GROUP BY [_SaleDetails].[ProductID]";
                    break;
            }

            // The delete and the insert share one transaction, so a failing insert leaves the
            // previous contents of the table in place.
            DataContext.Database.BeginTransaction();
            try
            {
                // The insert only appends, so without this delete a second prepare would add a
                // second row per product and double the figures.
                DataContext.Database.ExecuteNonQuery("DELETE FROM [" + table + "]");
                // Only the date parts are passed, matching the DATE() comparisons. Both bounds are
                // inclusive, so minDate equal to maxDate covers one day.
                DataContext.Database.ExecuteNonQuery(query,
                    DataContext.Database.CreateParameter("@minDate", DbType.DateTime, minDate.Date),
                    DataContext.Database.CreateParameter("@maxDate", DbType.DateTime, maxDate.Date));
                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                // The exception is rethrown after the rollback, so the caller still sees the
                // original failure.
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// The prepared products of the category, by name. A filter of 0 takes every product. With
        /// a measure unit, only the products that have it are listed, with their quantity in it;
        /// otherwise the quantity is in each product's basic unit. The weight is the basic
        /// quantity times the product's weight.
        /// </summary>
        public List<ReportDetailInfo> GetReportDetails(ReportCategory category, int filter1ID, int filter2ID, int filter3ID, int measureUnitID)
        {
            var result = new List<ReportDetailInfo>();
            // An unsupported category yields an empty list, never null.
            string table = GetDetailsTable(category);
            if (table == null)
            {
                return result;
            }

            // DeliveredOrders reads the same [_ROrders] rows as Orders, but from the Delivered*
            // columns.
            bool delivered = category == ReportCategory.DeliveredOrders;
            string quantity = "[" + table + "].[" + (delivered ? "DeliveredQuantity" : "Quantity") + "]";
            string valueWithVAT = "[" + table + "].[" + (delivered ? "DeliveredValueWithVAT" : "ValueWithVAT") + "]";
            string valueNoVAT = "[" + table + "].[" + (delivered ? "DeliveredValueNoVAT" : "ValueNoVAT") + "]";

            var query = new StringBuilder();
            // The column order must match ReportDetailInfo.CreateFromRecord: ID, code, name, unit,
            // quantity, value without VAT, value with VAT, weight, product type. The value without
            // VAT ({1}) comes before the value with VAT ({2}).
            if (measureUnitID > 0)
            {
                // The inner join to the unit links drops products that lack the requested unit.
                // The quantity is scaled by ToUpper / FromBase, and "* 1.0" keeps the division
                // from being integer: 24 base units with ToUpper 1 and FromBase 6 give 4.0. The
                // requested unit ID is selected as every row's unit.
                query.AppendFormat(
                    "SELECT [_Products].[ID], [_Products].[Code], [_Products].[Name], @measureUnitID, " +
                    "{0} * 1.0 * [_ProductMeasureUnitLinks].[ToUpper] / [_ProductMeasureUnitLinks].[FromBase], {1}, {2}, {0} * COALESCE([_Products].[Weight], 0), [_Products].[ProductType] " +
                    "FROM [{3}] INNER JOIN [_Products] ON [_Products].[ID] = [{3}].[ProductID] " +
                    "INNER JOIN [_ProductMeasureUnitLinks] ON [_ProductMeasureUnitLinks].[ProductID] = [_Products].[ID] AND [_ProductMeasureUnitLinks].[MeasureUnitID] = @measureUnitID",
                    quantity, valueNoVAT, valueWithVAT, table);
            }
            else
            {
                // Without a unit, each product's own MeasureUnitID is reported next to its basic
                // quantity.
                query.AppendFormat(
                    "SELECT [_Products].[ID], [_Products].[Code], [_Products].[Name], [_Products].[MeasureUnitID], " +
                    "{0}, {1}, {2}, {0} * COALESCE([_Products].[Weight], 0), [_Products].[ProductType] " +
                    "FROM [{3}] INNER JOIN [_Products] ON [_Products].[ID] = [{3}].[ProductID]",
                    quantity, valueNoVAT, valueWithVAT, table);
            }

            query.Append(" WHERE (@filter1ID = 0 OR [_Products].[Filter1ID] = @filter1ID) AND (@filter2ID = 0 OR [_Products].[Filter2ID] = @filter2ID) AND (@filter3ID = 0 OR [_Products].[Filter3ID] = @filter3ID)");
            // The delivered view hides products that were ordered but not delivered; the orders
            // view keeps every ordered product.
            if (delivered)
            {
                query.Append(" AND [_ROrders].[DeliveredQuantity] <> 0");
            }

            query.Append(" ORDER BY [_Products].[Name]");

            // Each row is turned into a ReportDetailInfo in the order of the ORDER BY, and the
            // reader is disposed when the loop ends.
            using (DbDataReader reader = DataContext.Database.ExecuteReader(query.ToString(),
                DataContext.Database.CreateParameter("@measureUnitID", DbType.Int32, measureUnitID),
                DataContext.Database.CreateParameter("@filter1ID", DbType.Int32, filter1ID),
                DataContext.Database.CreateParameter("@filter2ID", DbType.Int32, filter2ID),
                DataContext.Database.CreateParameter("@filter3ID", DbType.Int32, filter3ID)))
            {
                while (reader.Read())
                {
                    result.Add(ReportDetailInfo.CreateFromRecord(reader));
                }
            }

            return result;
        }

        /// <summary>
        /// The customer's real sales per product, filtered by product filters (0 for any) and by a
        /// text found in the product's name or code; by name unless the sort says otherwise.
        /// </summary>
        public BusinessObjectConnector<RealSaleProductInfo> GetRealSalesProducts(long customerID, int filter1ID, int filter2ID, int filter3ID, string searchValue, PropertySortDescriptor sortDescriptor)
        {
            // Only the given customer's [_SalesInfo] rows are read. Rows whose product is missing
            // from [_Products] are dropped by the inner join.
            var sql = new StringBuilder(
                "SELECT [_Products].[ID], [_Products].[Code], [_Products].[Name], [_SalesInfo].[MeasureUnitID], [_SalesInfo].[Quantity], [_SalesInfo].[Price], [_SalesInfo].[Discount] " +
                "FROM [_SalesInfo] INNER JOIN [_Products] ON [_Products].[ID] = [_SalesInfo].[ProductID] " +
                "WHERE [_SalesInfo].[CustomerID] = @customerID " +
                "AND (@filter1ID = 0 OR [_Products].[Filter1ID] = @filter1ID) AND (@filter2ID = 0 OR [_Products].[Filter2ID] = @filter2ID) AND (@filter3ID = 0 OR [_Products].[Filter3ID] = @filter3ID)");

            // The search clause and its @searchText parameter are added under the same condition,
            // so the parameter exists exactly when the SQL refers to it.
            if (!string.IsNullOrEmpty(searchValue))
            {
                // The name goes through PrepareComparison on both sides, while the code is matched
                // with a plain LIKE against the same prepared text.
                sql.AppendFormat(" AND ({0} LIKE {1} OR [_Products].[Code] LIKE @searchText)",
                    DataContext.Database.PrepareComparison("[_Products].[Name]"),
                    DataContext.Database.PrepareComparison("@searchText"));
            }

            // The column is always one of these fixed strings. Property names not listed,
            // including the name itself, sort by product name.
            string sortColumn = "[_Products].[Name]";
            if (sortDescriptor != null)
            {
                switch (sortDescriptor.PropertyName)
                {
                    case RealSaleProductInfo.CodeProperty:
                        sortColumn = "[_Products].[Code]";
                        break;
                    case RealSaleProductInfo.QuantityProperty:
                        sortColumn = "[_SalesInfo].[Quantity]";
                        break;
                    case RealSaleProductInfo.PriceProperty:
                        sortColumn = "[_SalesInfo].[Price]";
                        break;
                    case RealSaleProductInfo.DiscountProperty:
                        sortColumn = "[_SalesInfo].[Discount]";
                        break;
                }
            }

            // Without a descriptor the sort is ascending by name.
            sql.AppendFormat(" ORDER BY {0} {1}", sortColumn,
                sortDescriptor != null && sortDescriptor.Direction == SortDirection.Descending ? "DESC" : "ASC");

            DbCommand cmd = DataContext.Database.CreateSqlStringCommand(sql.ToString());
            DataContext.Database.AddParameter(cmd, "customerID", DbType.Int64, customerID);
            DataContext.Database.AddParameter(cmd, "filter1ID", DbType.Int32, filter1ID);
            DataContext.Database.AddParameter(cmd, "filter2ID", DbType.Int32, filter2ID);
            DataContext.Database.AddParameter(cmd, "filter3ID", DbType.Int32, filter3ID);
            if (!string.IsNullOrEmpty(searchValue))
            {
                // The search text reaches the SQL only as a parameter, shaped by
                // PrepareFilterText, never by string concatenation.
                DataContext.Database.AddParameter(cmd, "searchText", DbType.String, DataContext.Database.PrepareFilterText(searchValue, false, true));
            }

            return DataContext.Database.GetConnector<RealSaleProductInfo>(cmd);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Reads the single row of three numbers from the given query and returns exactly three
        /// ReportInfo entries: value with VAT, value without VAT (both in the default currency),
        /// then weight in kg. If no row is read, all three are 0.
        /// </summary>
        private static List<ReportInfo> GetDocumentTotals(ReportCategory category, string query, ReportType valueType, ReportType valueWithoutVATType, ReportType weightType, DateTime minDate, DateTime maxDate)
        {
            decimal value = 0, valueWithoutVAT = 0, weight = 0;
            using (DbDataReader reader = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("@minDate", DbType.DateTime, minDate.Date),
                DataContext.Database.CreateParameter("@maxDate", DbType.DateTime, maxDate.Date)))
            {
                if (reader.Read())
                {
                    // Convert.ToDecimal accepts whatever numeric type the provider returns for the
                    // aggregate.
                    value = Convert.ToDecimal(reader.GetValue(0));
                    valueWithoutVAT = Convert.ToDecimal(reader.GetValue(1));
                    weight = Convert.ToDecimal(reader.GetValue(2));
                }
            }

            return new List<ReportInfo>
            {
                new ReportInfo(category, valueType, value, ReportValueInfo.DefaultCurrency),
                new ReportInfo(category, valueWithoutVATType, valueWithoutVAT, ReportValueInfo.DefaultCurrency),
                new ReportInfo(category, weightType, weight, ReportValueInfo.KgWeight)
            };
        }

        /// <summary>
        /// One line per payment mode that took money, named after it, then the total.
        /// </summary>
        private static List<ReportInfo> GetReceiptTotals(DateTime minDate, DateTime maxDate, bool excludeInvalidated)
        {
            var result = new List<ReportInfo>();
            decimal total = 0;
            // Only payment modes that have receipts in the range appear, because of the inner join
            // and the grouping. Grouping by ID as well as by name keeps two modes with the same
            // name on separate lines. The valid-status fragment is added only when
            // excludeInvalidated is set.
            string query =
                "SELECT [_PaymentModes].[Name], SUM([_Receipts].[Value]) FROM [_Receipts] " +
                "INNER JOIN [_PaymentModes] ON [_PaymentModes].[ID] = [_Receipts].[PaymentModeID] " +
                "WHERE DATE([_Receipts].[ReceiptDate]) BETWEEN DATE(@minDate) AND DATE(@maxDate)" +
                (excludeInvalidated ? " AND " + DocumentManager.GetValidDocumentStatusFilter() : string.Empty) +
                " GROUP BY [_PaymentModes].[ID], [_PaymentModes].[Name] ORDER BY [_PaymentModes].[Name]";
            using (DbDataReader reader = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("@minDate", DbType.DateTime, minDate.Date),
                DataContext.Database.CreateParameter("@maxDate", DbType.DateTime, maxDate.Date)))
            {
                while (reader.Read())
                {
                    // A NULL sum counts as 0.
                    decimal value = reader.IsDBNull(1) ? 0 : Convert.ToDecimal(reader.GetValue(1));
                    // The total is summed here from the lines: 150 cash and 50 card give a total
                    // line of 200.
                    total += value;
                    result.Add(new ReportInfo(ReportCategory.Receipts, ReportType.ReceiptsPaymentModeValue, value, ReportValueInfo.DefaultCurrency, reader.GetString(0)));
                }
            }

            // The total line is always added, with 0 when there are no receipts, so the list is
            // never empty.
            result.Add(new ReportInfo(ReportCategory.Receipts, ReportType.ReceiptsTotalValue, total, ReportValueInfo.DefaultCurrency));
            return result;
        }

        /// <summary>
        /// Returns the sale-type fragment for the operation, followed by the valid-status fragment
        /// when invalidated documents are excluded; callers put it after "AND".
        /// </summary>
        private static string GetSalesFilter(Operation operation, bool excludeInvalidated)
        {
            string filter = DocumentManager.GetSaleTypeFilter(operation);
            return excludeInvalidated ? filter + " AND " + DocumentManager.GetValidDocumentStatusFilter() : filter;
        }

        /// <summary>
        /// PrepareReportDetails and GetReportDetails both use this mapping, so the reader looks in
        /// the table the writer filled. Null means the category has no details.
        /// </summary>
        private static string GetDetailsTable(ReportCategory category)
        {
            switch (category)
            {
                case ReportCategory.Orders:
                case ReportCategory.DeliveredOrders:
                    return "_ROrders";
                case ReportCategory.Sales:
                    return "_RSales";
                case ReportCategory.Returns:
                    return "_RReturns";
                default:
                    return null;
            }
        }

        #endregion
    }
}
