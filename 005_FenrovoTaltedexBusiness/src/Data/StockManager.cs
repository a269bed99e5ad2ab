/*
 * Keeps the employee stock table [_EmployeeStocks] in step with stock documents, and fills a
 * working table, [_EmployeeProductsStock], that screens read back and edit. Document operations
 * save the document and then pass its lines through UpdateEmployeeStock, which adds to or
 * subtracts from product totals and per-batch amounts; these steps run inside one database
 * transaction that is rolled back and rethrown on failure. The Prepare methods empty and refill
 * the working table. The UpdateEmployeeProductsStock overloads write requested amounts into its
 * RQuantity and RDamaged columns, and the readers return its rows, so a Prepare call has to come
 * first. Returns are counted from return sales and from unfinished return headers not linked to a
 * sale, dated after the latest type 1 unloading note that is not invalidated. Several queries use
 * a two-argument MIN that yields the smaller of its two values.
 */
namespace Fenrovo.Taltedex.Business.Data
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using System.Collections.Generic;

    using Fenrovo.CompactFramework;
    using Fenrovo.CompactFramework.ComponentModel;
    using Fenrovo.CompactFramework.BusinessObjects;
    using Fenrovo.CompactFramework.Collections;
    using Fenrovo.CompactFramework.Utils;

    using Fenrovo.Taltedex.Business.Common;
    using Fenrovo.Taltedex.Business.Interfaces;
    using Fenrovo.Taltedex.Business.Model;
    using Fenrovo.Taltedex.Business.Model.Activities;
    using Fenrovo.Taltedex.Business.Model.Printing;
    using Fenrovo.Taltedex.Business.Model.Sales;
    using Fenrovo.Taltedex.Business.Model.Stocks;
    using Fenrovo.Taltedex.Business.Properties;

    /// <summary>
    /// Every query runs through DataContext.Database; the instance methods share no fields, only
    /// the database state left by earlier calls.
    /// </summary>
    internal class StockManager : TaltedexManager, IStockManager
    {
        /// <summary>
        /// Returns the number of products with a positive quantity in the employee stock.
        /// </summary>
        public int GetEmployeeStockCount()
        {
            // A product row whose quantity is zero or negative is left out of the count.
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_EmployeeStocks] WHERE [Quantity] > 0");
        }

        /// <summary>
        /// Returns true when no Vandable or POSM product has returned units that are still in
        /// stock. Return sale lines are negated, so their stored amounts count as positive returns,
        /// and unfinished return headers listed in [_UHeaderSales] are skipped. Both sources are
        /// limited to documents after the last valid type 1 unloading note; when none exists,
        /// COALESCE gives 1900-01-01 and every return counts. For a product to count, the smaller
        /// of its summed return and its stock quantity must be positive: returned 5 with stock 3
        /// counts, returned 5 with stock 0 does not.
        /// </summary>
        public bool IsReturnsStockEmpty()
        {           
            StringBuilder query = new StringBuilder();
            // Placeholders {0} and {1} take the byte values of the two product types, and {2}
            // takes the list of invalidated document statuses, which every status filter reuses.
            query.AppendFormat(@"SELECT COUNT( ret.[ProductID] ) FROM 
            (
                SELECT returns.[ProductID], SUM( returns.[Quantity] ) as [Quantity], SUM(returns.[Damaged]) as [Damaged]
                FROM
                (   SELECT  [_SaleDetails].[ProductID], -[_SaleDetails].[Quantity] AS [Quantity], -[_SaleDetails].[Damaged] AS [Damaged]
                    FROM [_Sales] 
                        INNER JOIN [_SaleTypes] ON [_Sales].[SaleTypeID] = [_SaleTypes].[ID] 
                        INNER JOIN [_SaleDetails] ON [_Sales].[ID] = [_SaleDetails].[SaleID]
                    WHERE [_SaleTypes].[Return] = 1 AND [_Sales].[DocumentStatusID] NOT IN ({2}) AND [_Sales].[SaleDate] > (SELECT COALESCE(MAX([Date]), '1900-01-01') FROM [_UnloadingNotes] WHERE [Type] = 1 AND [_UnloadingNotes].[DocumentStatusID] NOT IN ({2}))
                    UNION ALL
                    SELECT [_UDetails].[ProductID], [_UDetails].[Quantity], [_UDetails].[Damaged]
                    FROM [_UHeaders] 
                        INNER JOIN [_SaleTypes] ON [_UHeaders].[SaleTypeID] = [_SaleTypes].[ID] 
                        INNER JOIN [_UDetails] ON [_UHeaders].[ID] = [_UDetails].[UHeaderID]
                    WHERE [_SaleTypes].[Return] = 1 AND [_UHeaders].[ID] NOT IN (SELECT [_UHeaderSales].[UHeaderID] FROM [_UHeaderSales])
                          AND [_UHeaders].[SavedDate] > (SELECT COALESCE(MAX([Date]), '1900-01-01') FROM [_UnloadingNotes] WHERE [Type] = 1 AND [_UnloadingNotes].[DocumentStatusID] NOT IN ({2}))
                ) returns
                INNER JOIN [_Products] ON [_Products].[ID] = returns.[ProductID]
                WHERE [_Products].[ProductType] IN ({0}, {1})
                GROUP BY returns.[ProductID]
            ) ret
            INNER JOIN [_EmployeeStocks] ON [_EmployeeStocks].[ProductID] = ret.[ProductID]
            WHERE MIN( ret.[Quantity], [_EmployeeStocks].[Quantity] ) > 0
            ", Convert.ToByte( ProductType.Vandable ), Convert.ToByte( ProductType.POSM ),
                TypeHelper.GetValuesList<DocumentStatus>( DocumentStatus.Invalidated, DocumentStatus.InvalidatedSeries ) );

            // The count comes back as a database scalar, so it is converted to int before it is
            // compared with zero.
            var result = TypeHelper.ConvertValue( DataContext.Database.ExecuteScalar( query.ToString() ), typeof( int ) );
            return ( (int) result ) == 0;
        }

        public DateTime? HistoryFirstSaleDate()
        {
            // The filter is a ready SQL condition appended straight after WHERE, so it has to
            // stand on its own as a condition.
            var filter = DocumentManager.GetSaleTypeFilter( Operation.Sale );
            var result = DataContext.Database.ExecuteScalar("SELECT MIN(SaleDate) FROM _Sales WHERE " + filter);
            // MIN over no matching rows yields NULL, which converts to a null DateTime? rather
            // than failing.
            return (DateTime?) TypeHelper.ConvertValue(result, typeof(DateTime?));
        }

        /// <summary>
        /// The id is treated as an unfinished return header, so its [_UDetails] lines are checked
        /// against stock.
        /// </summary>
        public bool CanRestoreEmployeeProductsStock( int uHeaderID )
        {
            return CanRestoreEmployeeProductsStock( uHeaderID, true );
        }

        /// <summary>
        /// A sale that is not a return always yields false. A return that came from an unfinished
        /// header is checked through that header's lines. Otherwise the sale's own lines are
        /// checked, and the private overload flips their sign.
        /// </summary>
        public bool CanRestoreEmployeeProductsStock(Sale sale)
        {
            Guard.ArgumentNull( sale, "sale" );

            if( sale.IsReturn == false )
                return false;

            if( sale.UHeaderID.HasValue )
                return CanRestoreEmployeeProductsStock( sale.UHeaderID.Value, true );
            else
                return CanRestoreEmployeeProductsStock( sale.ID, false );
        }
   
        /// <summary>
        /// Empties the working table and refills it in one transaction, with one row per Vandable
        /// or POSM product that has a management unit, joined to employee stock. measureUnitID 0
        /// means the base unit, with both conversion factors set to 1. Filter ids of 0 or less are
        /// ignored. onlyInStock makes the stock join inner and keeps only rows whose computed
        /// quantity is positive. initializeQuantities copies the computed quantity and damaged
        /// amounts into RQuantity and RDamaged; without it, those columns start at 0.
        /// </summary>
        public void PrepareEmployeeProductsStock( int filter1ID, int filter2ID, int filter3ID, int measureUnitID, bool onlyInStock, bool initializeQuantities, StockUnloadOptions options )
        {
            bool useShortName = ApplicationContext.Current.GetSetting<bool>( "UseProductShortName", false );            
            // All and None both mean plain stock figures: Quantity and Damaged come straight from
            // [_EmployeeStocks], or 0 for a product without a stock row. Any other value joins the
            // returns summary ret and uses the smaller of stock and returns, or, with
            // WithoutReturns, stock minus that smaller value. Example: stock 10 and returned 4
            // give 4 without WithoutReturns and 6 with it; stock 3 and returned 4 give 3 and 0.
            bool buildOptions = (options == StockUnloadOptions.All) || ( options == StockUnloadOptions.None );

            StringBuilder query = new StringBuilder();
            // {6} and {7} always hold the computed Quantity and Damaged expressions. {1} and {2}
            // repeat them or hold 0, {3} and {4} are the conversion factors, and {5} is the stock
            // join type. The same quantity expression is rebuilt in the onlyInStock condition
            // below, and the two must stay identical.
            query.AppendFormat(@"
                INSERT INTO [_EmployeeProductsStock] ([ProductID], [ProductCode], [ProductType], [ProductName], [SortCode], [MeasureUnitID], 
                            [ManagementUnitID], [Quantity], [Damaged], [RQuantity], [RDamaged], [FromBaseQty], [ToUpperQty])
                SELECT [_Products].[ID] AS [ProductID], [_Products].[Code] AS [ProductCode],  [_Products].[ProductType], {0} AS [ProductName], [_Products].[SortCode], [_Products].[MeasureUnitID], 
                       [_Products].[ManagementUnitID], 
                        {6} AS [Quantity], {7} AS [Damaged], 
                        {1} AS [RQuantity], {2} AS [RDamaged],
                        {3} AS [FromBaseQty], {4} AS [ToUpperQty]
                FROM [_Products]
                {5} JOIN [_EmployeeStocks] ON [_EmployeeStocks].[ProductID] = [_Products].[ID]",
                useShortName ? "[_Products].[ShortName]" : "[_Products].[Name]",
                initializeQuantities ? (buildOptions ? "COALESCE([_EmployeeStocks].[Quantity], 0)" : string.Format("{0} MIN(COALESCE([_EmployeeStocks].[Quantity], 0), COALESCE(ret.[Quantity], 0))", ((options & StockUnloadOptions.WithoutReturns) == StockUnloadOptions.WithoutReturns) ? "COALESCE([_EmployeeStocks].[Quantity], 0) - " : "")) : "0",
                initializeQuantities ? (buildOptions ? "COALESCE([_EmployeeStocks].[Damaged], 0)" : string.Format("{0} MIN(COALESCE([_EmployeeStocks].[Damaged], 0), COALESCE(ret.[Damaged], 0))", ((options & StockUnloadOptions.WithoutReturns) == StockUnloadOptions.WithoutReturns) ? "COALESCE([_EmployeeStocks].[Damaged], 0) - " : "")) : "0",
                measureUnitID == 0 ? "1" : "[_ProductMeasureUnitLinks].[FromBase]", measureUnitID == 0 ? "1" : "[_ProductMeasureUnitLinks].[ToUpper]",
                onlyInStock ? "INNER" : "LEFT",
                buildOptions ? "COALESCE([_EmployeeStocks].[Quantity], 0)" : string.Format("{0} MIN(COALESCE([_EmployeeStocks].[Quantity], 0), COALESCE(ret.[Quantity], 0))", ((options & StockUnloadOptions.WithoutReturns) == StockUnloadOptions.WithoutReturns) ? "COALESCE([_EmployeeStocks].[Quantity], 0) - " : ""),
                buildOptions ? "COALESCE([_EmployeeStocks].[Damaged], 0)" : string.Format("{0} MIN(COALESCE([_EmployeeStocks].[Damaged], 0), COALESCE(ret.[Damaged], 0))", ((options & StockUnloadOptions.WithoutReturns) == StockUnloadOptions.WithoutReturns) ? "COALESCE([_EmployeeStocks].[Damaged], 0) - " : "")
                );
                
            // Products with no link row for the chosen unit drop out, and the link supplies the
            // FromBase and ToUpper factors named in the select list.
            if( measureUnitID > 0 )
            {
                query.Append( @" INNER JOIN [_ProductMeasureUnitLinks] 
                    ON [_ProductMeasureUnitLinks].[ProductID] = [_Products].[ID] AND [_ProductMeasureUnitLinks].[MeasureUnitID] = @measureUnitID " );
            }

            // The ret alias used by the select expressions exists only in this branch, and those
            // expressions use ret only when buildOptions is false.
            if (!buildOptions)
            {
                // With OnlyReturns, the inner join keeps just the products that have returns.
                // Otherwise the left join keeps every product, and its ret columns are NULL, which
                // COALESCE turns into 0.
                query.AppendFormat("{0} ", ((options & StockUnloadOptions.OnlyReturns) == StockUnloadOptions.OnlyReturns) ? "INNER JOIN" : "LEFT JOIN");
                // For each return document and product, batch data is used when the lines have
                // batches found in the employee batch stock. Each batch counts the smaller of its
                // returned and stocked amount, summed per document; lines without such batch data
                // fall back to the line amount. Sale lines are negated as in IsReturnsStockEmpty.
                // Example: a returned line of 5 split into batches of 3 and 2, with 1 and 2 in
                // stock, counts 3. UNION merges rows equal in document id, product and both
                // amounts before the per-product sum.
                query.AppendFormat( @" ( SELECT returns.[ProductID], SUM( returns.[Quantity] ) as [Quantity], SUM(returns.[Damaged]) as [Damaged]
                    FROM
                        (   SELECT  [_Sales].[ID], [_SaleDetails].[ProductID], 
                                    COALESCE(b.[Quantity], -[_SaleDetails].[Quantity]) AS [Quantity], 
                                    COALESCE(b.[Damaged], -[_SaleDetails].[Damaged]) AS [Damaged]
                            FROM [_Sales] 
                                INNER JOIN [_SaleTypes] ON [_Sales].[SaleTypeID] = [_SaleTypes].[ID] 
                                INNER JOIN [_SaleDetails] ON [_Sales].[ID] = [_SaleDetails].[SaleID]
                                LEFT JOIN (
                                    SELECT bb.[ProductID], bb.[SaleID], SUM(bb.[Quantity]) AS [Quantity], SUM(bb.[Damaged]) AS [Damaged]
                                    FROM (
                                        SELECT distinct [_Sales].[ID] as [SaleID], [_SaleDetails].[ProductID], [_SaleDetailBatchInfo].[Batch], 
                                            MIN(-[_SaleDetailBatchInfo].[Quantity], [_EmployeeStockBatchInfo].[Quantity]) AS [Quantity], 
                                            MIN(-[_SaleDetailBatchInfo].[Damaged], [_EmployeeStockBatchInfo].[Damaged]) AS [Damaged]
                                        FROM [_SaleDetailBatchInfo]
                                        INNER JOIN [_SaleDetails] ON [_SaleDetails].[ID] = [_SaleDetailBatchInfo].[SaleDetailID]
                                        INNER JOIN [_Sales] ON [_SaleDetails].[SaleID] = [_Sales].[ID] 
                                        INNER JOIN [_SaleTypes] ON [_Sales].[SaleTypeID] = [_SaleTypes].[ID]
                                        INNER JOIN [_EmployeeStockBatchInfo] ON [_SaleDetailBatchInfo].[Batch] = [_EmployeeStockBatchInfo].[Batch] AND [_SaleDetails].[ProductID] = [_EmployeeStockBatchInfo].[ProductID]
                                        WHERE [_SaleTypes].[Return] = 1 AND [_Sales].[SaleDate] > (SELECT COALESCE(MAX([Date]), '1900-01-01') FROM [_UnloadingNotes] WHERE [Type] = 1 AND [_UnloadingNotes].[DocumentStatusID] NOT IN ({0}))
                                    )bb 
                                    GROUP BY bb.[SaleID], bb.[ProductID]
                                    ) b ON b.[ProductID] = [_SaleDetails].[ProductID] AND b.[SaleID] = [_SaleDetails].[SaleID]
                            WHERE [_SaleTypes].[Return] = 1 AND [_Sales].[DocumentStatusID] NOT IN ({0}) AND [_Sales].[SaleDate] > (SELECT COALESCE(MAX([Date]), '1900-01-01') FROM [_UnloadingNotes] WHERE [Type] = 1 AND [_UnloadingNotes].[DocumentStatusID] NOT IN ({0}))
                            UNION
                            SELECT [_UHeaders].[ID], [_UDetails].[ProductID], 
                                    COALESCE(b.[Quantity], [_UDetails].[Quantity]) AS [Quantity], 
                                    COALESCE(b.[Damaged], [_UDetails].[Damaged]) AS [Damaged]
                            FROM [_UHeaders] 
                                INNER JOIN [_SaleTypes] ON [_UHeaders].[SaleTypeID] = [_SaleTypes].[ID] 
                                INNER JOIN [_UDetails] ON [_UHeaders].[ID] = [_UDetails].[UHeaderID]
                                LEFT JOIN (
                                    SELECT bb.[ProductID], bb.[UHeaderID], SUM(bb.[Quantity]) AS [Quantity], SUM(bb.[Damaged]) AS [Damaged]
                                    FROM (
                                        SELECT distinct [_UHeaders].[ID] AS [UHeaderID], [_UDetails].[ProductID], [_UDetailBatchInfo].[Batch], 
                                            MIN([_UDetailBatchInfo].[Quantity], [_EmployeeStockBatchInfo].[Quantity]) AS [Quantity], 
                                            MIN([_UDetailBatchInfo].[Damaged], [_EmployeeStockBatchInfo].[Damaged]) AS [Damaged]
                                        FROM [_UDetailBatchInfo]
                                        INNER JOIN [_UDetails] ON [_UDetails].[ID] = [_UDetailBatchInfo].[UDetailID]
                                        INNER JOIN [_UHeaders] ON [_UDetails].[UHeaderID] = [_UHeaders].[ID] 
                                        INNER JOIN [_SaleTypes] ON [_UHeaders].[SaleTypeID] = [_SaleTypes].[ID]
                                        INNER JOIN [_EmployeeStockBatchInfo] ON [_UDetailBatchInfo].[Batch] = [_EmployeeStockBatchInfo].[Batch] AND [_UDetails].[ProductID] = [_EmployeeStockBatchInfo].[ProductID]
                                        WHERE [_SaleTypes].[Return] = 1 AND [_UHeaders].[ID] NOT IN (SELECT [_UHeaderSales].[UHeaderID] FROM [_UHeaderSales])
                                            AND [_UHeaders].[SavedDate] > (SELECT COALESCE(MAX([Date]), '1900-01-01') FROM [_UnloadingNotes] WHERE [Type] = 1 AND [_UnloadingNotes].[DocumentStatusID] NOT IN ({0}))
                                    )bb 
                                    GROUP BY bb.[UHeaderID], bb.[ProductID]
                                    ) b ON b.[ProductID] = [_UDetails].[ProductID] AND b.[UHeaderID] = [_UDetails].[UHeaderID]
                            WHERE [_SaleTypes].[Return] = 1 AND [_UHeaders].[ID] NOT IN (SELECT [_UHeaderSales].[UHeaderID] FROM [_UHeaderSales]) 
                                  AND [_UHeaders].[SavedDate] > (SELECT COALESCE(MAX([Date]), '1900-01-01') FROM [_UnloadingNotes] WHERE [Type] = 1 AND [_UnloadingNotes].[DocumentStatusID] NOT IN ({0}))
                        ) returns
                    GROUP BY returns.[ProductID]
                   )ret ON ret.[ProductID] = [_Products].[ID]",
                TypeHelper.GetValuesList<DocumentStatus>( DocumentStatus.Invalidated, DocumentStatus.InvalidatedSeries ) );
            }                   

            // The management unit and product type conditions always apply; the optional filters
            // below extend this WHERE with AND.
            query.AppendFormat(" WHERE [_Products].[ManagementUnitID] IS NOT NULL AND [_Products].[ProductType] IN ({0}, {1})",
                                     Convert.ToByte( ProductType.Vandable ), Convert.ToByte( ProductType.POSM ) );

            // Each filter clause is added only for a positive id, and its parameter is bound below
            // under the same test; the two tests must stay in step so every named parameter in the
            // text gets a value.
            if( filter1ID > 0 )
                query.Append(" AND [_Products].[Filter1ID] = @filter1ID");
            if( filter2ID > 0 )
                query.Append(" AND [_Products].[Filter2ID] = @filter2ID");
            if( filter3ID > 0 )
                query.Append(" AND [_Products].[Filter3ID] = @filter3ID");

            if(onlyInStock)
            {
                // With plain stock figures the raw stock quantity is tested. Otherwise the test
                // uses the same computed expression as the Quantity column, so rows whose selected
                // amount is 0 or less are dropped.
                query.AppendFormat(" AND {0} > 0", buildOptions ? "[_EmployeeStocks].[Quantity]" : string.Format("{0} MIN(COALESCE([_EmployeeStocks].[Quantity], 0), COALESCE(ret.[Quantity], 0))", ((options & StockUnloadOptions.WithoutReturns) == StockUnloadOptions.WithoutReturns) ? "COALESCE([_EmployeeStocks].[Quantity], 0) - " : ""));
            }

            // The measure unit parameter follows the same positive-id test as the join that names
            // it.
            DbCommand cmd = DataContext.Database.CreateSqlStringCommand(query.ToString());
            if ( measureUnitID > 0 )
                DataContext.Database.AddParameter(cmd, "measureUnitID", DbType.Int32, measureUnitID);
            if( filter1ID > 0 )
                DataContext.Database.AddParameter( cmd, "filter1ID", DbType.Int32, filter1ID);
            if( filter2ID > 0 )
                DataContext.Database.AddParameter( cmd, "filter2ID", DbType.Int32, filter2ID );
            if( filter3ID > 0 )
                DataContext.Database.AddParameter( cmd, "filter3ID", DbType.Int32, filter3ID);

            try
            {
                // The delete and the insert share one transaction, so a failing insert leaves the
                // previous contents of the working table in place.
                DataContext.Database.BeginTransaction();

                DataContext.Database.ExecuteNonQuery("DELETE FROM [_EmployeeProductsStock]");
                DataContext.Database.ExecuteNonQuery(cmd);

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                // The command is disposed whether the transaction commits or not.
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Fills the working table from the stock requests saved under one transaction id. It adds
        /// one row per requested line whose unit is the product's base unit and whose product has a
        /// management unit. Quantity is available stock (quantity minus damaged, or 0 without a
        /// stock row), and RQuantity is the requested quantity; the damaged columns are 0 and the
        /// factors 1. The delete and the insert run as separate statements with no transaction of
        /// their own.
        /// </summary>
        public void PrepareEmployeeProductsStock(int transactionID)
        {
            bool useShortName = ApplicationContext.Current.GetSetting<bool>("UseProductShortName", false);            

            // Emptying first keeps rows from an earlier preparation out of the result.
            DataContext.Database.ExecuteNonQuery("DELETE FROM _EmployeeProductsStock");
            string query = @"
    INSERT INTO [_EmployeeProductsStock] ([ProductID], [ProductCode], [ProductType], [ProductName], [SortCode], [MeasureUnitID], [ManagementUnitID], [Quantity], [Damaged], [RQuantity], [RDamaged], [FromBaseQty], [ToUpperQty])
    SELECT P.ID, P.Code, P.ProductType, " + (useShortName ? "P.[ShortName]" : "P.[Name]") + @", P.SortCode, P.MeasureUnitID, P.ManagementUnitID, COALESCE(ES.Quantity-ES.Damaged, 0) AS StockAvailable, 0, SR.Quantity, 0, 1, 1  
    FROM (SELECT ProductID, MeasureUnitID, Quantity FROM _StockRequestDetails WHERE StockRequestID IN (SELECT ID FROM _StockRequests WHERE TransactionID = @TransactionID)) SR
    INNER JOIN _Products P ON SR.ProductID = P.ID AND SR.MeasureUnitID = P.MeasureUnitID AND P.[ManagementUnitID] IS NOT NULL
    LEFT JOIN _EmployeeStocks ES ON ES.ProductID = P.ID";            
            DataContext.Database.ExecuteNonQuery(query, DataContext.Database.CreateParameter( "@TransactionID", DbType.Int32, transactionID ));
        }

        /// <summary>
        /// Sets each product's requested amounts to the note's line amounts. Products with no row
        /// in the working table are untouched, because the update matches nothing.
        /// </summary>
        public void UpdateEmployeeProductsStock(UnloadingNote unloadingNote)
        {
            Guard.ArgumentNull( unloadingNote, "unloadingNote" );

            UpdateEmployeeProductsStock( unloadingNote, @"UPDATE [_EmployeeProductsStock] SET [RQuantity] = @RQuantity, [RDamaged] = @RDamaged WHERE [ProductID] = @ProductID" );
        }

        /// <summary>
        /// Treats the adjustment amounts as changes to the current figures: a row with Quantity 10
        /// and an adjustment line of -2 ends with RQuantity 8.
        /// </summary>
        public void UpdateEmployeeProductsStock(StockAdjustment stockAdjustment)
        {
            Guard.ArgumentNull( stockAdjustment, "stockAdjustment" );

            UpdateEmployeeProductsStock( stockAdjustment, @"UPDATE [_EmployeeProductsStock] SET [RQuantity] = [Quantity] + @RQuantity, [RDamaged] = [Damaged] + @RDamaged WHERE [ProductID] = @ProductID" );
        }

        /// <summary>
        /// As in the unloading note overload, the request's line amounts replace RQuantity and
        /// RDamaged outright.
        /// </summary>
        public void UpdateEmployeeProductsStock( StockRequest stockRequest )
        {          
            Guard.ArgumentNull( stockRequest, "stockRequest" );

            UpdateEmployeeProductsStock( stockRequest, "UPDATE [_EmployeeProductsStock] SET [RQuantity] = @RQuantity, [RDamaged] = @RDamaged WHERE [ProductID] = @ProductID" );
        }

        /// <summary>
        /// Builds a reorder proposal from the sales between the period bounds. Sales are first
        /// summed per product, basic unit and calendar day, and the chosen aggregate then runs over
        /// those daily totals; days without sales have no row, so they do not pull an average down.
        /// The estimate is held in RDamaged and Quantity holds available stock, and a follow-up
        /// update sets RQuantity to the shortfall. Example: daily totals 4, 6 and 8 with an
        /// averaging aggregate give 6; with 2 in stock, RQuantity becomes 4.
        /// </summary>
        public void PrepareStockRequestProposal(TimePeriod period, AggregateFunction aggregate )
        {
            bool useShortName = ApplicationContext.Current.GetSetting<bool>("UseProductShortName", false);            

            DataContext.Database.ExecuteNonQuery("DELETE FROM _EmployeeProductsStock");

            string aggregateExpr;
            // None puts a constant 0 estimate in place. Any other value is written into the SQL by
            // its enum name, so each name must be an aggregate function the database knows.
            if (aggregate == AggregateFunction.None)
                aggregateExpr = "0 AS QuantityEstimate";
            else
                aggregateExpr = aggregate.ToString() + "(QuantityDaily) AS QuantityEstimate";
            // Both filters are ready SQL conditions inserted as {2} and {3}; they limit the
            // history to sale-type documents with valid statuses.
            string saleTypeFilter = DocumentManager.GetSaleTypeFilter(Operation.Sale);
            string documentStatusFilter = DocumentManager.GetValidDocumentStatusFilter();
                                         
            string query = string.Format(@"
            INSERT INTO [_EmployeeProductsStock] ([ProductID], [ProductCode], [ProductType], [ProductName], [SortCode], [MeasureUnitID], [ManagementUnitID], [Quantity], [Damaged], [RQuantity], [RDamaged], [FromBaseQty], [ToUpperQty])
            SELECT P.ID, P.Code, P.ProductType, {0}, P.SortCode, P.MeasureUnitID, P.ManagementUnitID, COALESCE(ES.Quantity,0)-COALESCE(ES.Damaged, 0) AS StockAvailable, 0, 0, SA.QuantityEstimate, 1, 1  
            FROM
                (SELECT ProductID,  BasicMeasureUnitID, {1} 
                FROM  
                    (SELECT ProductID,  BasicMeasureUnitID, SUM(BasicQuantity) AS QuantityDaily FROM _Sales S 
                    INNER JOIN _SaleDetails SD ON SD.SaleID = S.ID
                    WHERE SaleDate >= @startSaleDate AND SaleDate <= @endSaleDate AND {2} AND {3}
                    GROUP BY SD.ProductID, SD.BasicMeasureUnitID, Date(S.SaleDate)) SADaily
                GROUP BY ProductID, BasicMeasureUnitID) SA
            INNER JOIN _Products P ON SA.ProductID = P.ID AND SA.BasicMeasureUnitID = P.MeasureUnitID 
            LEFT JOIN _EmployeeStocks ES ON ES.ProductID = P.ID
            WHERE P.[ProductType] IN ({4}, {5}) AND P.ManagementUnitID IS NOT NULL", 
                    useShortName ? "P.[ShortName]" : "P.[Name]", aggregateExpr,
                    saleTypeFilter, documentStatusFilter, 
                    Convert.ToByte(ProductType.Vandable), Convert.ToByte(ProductType.POSM));

            // The end bound is moved to the last second of its day, so sales made at any time on
            // the end date are included: midnight becomes 23:59:59 of the same day.
            var endSaleDate = period.End.Date;
            endSaleDate = endSaleDate.AddDays(1);
            endSaleDate = endSaleDate.AddSeconds(-1);

            DataContext.Database.ExecuteNonQuery(query,
                                                DataContext.Database.CreateParameter("@startSaleDate", DbType.Date, period.Start),
                                                DataContext.Database.CreateParameter("@endSaleDate", DbType.Date, endSaleDate));
            // Only rows whose estimate exceeds available stock get a requested amount; the others
            // keep RQuantity 0. With None every estimate is 0, so the update is skipped.
            if (aggregate != AggregateFunction.None)
            {
                var aggregateQuery = "UPDATE _EmployeeProductsStock SET RQuantity = RDamaged - Quantity WHERE RDamaged > Quantity";
                DataContext.Database.ExecuteNonQuery(aggregateQuery);
            }
        }

        /// <summary>
        /// Obtiene una lista de productos y las cantidades que hay en la VF del comercial
        /// </summary>
        /// <param name="searchValue">Valor de texto a buscar por nombre de producto. Si es vacío, no se filtra por nombre.</param>
        /// <param name="sortDescriptor">Información para ordenación alfabética de la lista devuelta</param>
        /// <param name="onlyWithRQuantity">Indica si ha de devolver solamente los regitros que incluyen devoluciones. </param>
        public BusinessObjectConnector<EmployeeProductStock> GetEmployeeProductsStock( string searchValue, PropertySortDescriptor sortDescriptor, bool onlyWithRQuantity = false)
        {
            // The working table's select text is the starting point; the WHERE clauses are
            // appended to it first, then the ORDER BY.
            StringBuilder query = new StringBuilder( EmployeeProductStock.GetSelectQuery() );

            // When a search text is given, its condition below joins this one with AND; otherwise
            // it opens its own WHERE.
            if ( onlyWithRQuantity )
                query.Append( " WHERE ([RQuantity] > 0) " );

            if( string.IsNullOrEmpty( searchValue ) == false )
            {
                query.Append( onlyWithRQuantity ? " AND " : " WHERE " );
                // Name and code are matched against the same parameter, so one search text finds a
                // product by either value.
                query.AppendFormat( " ({0} LIKE {2} OR {1} LIKE {2}) ", DataContext.Database.PrepareComparison( "[ProductName]" ), DataContext.Database.PrepareComparison( "[ProductCode]" ), DataContext.Database.PrepareComparison( "@productName" ) );
            }

            // Without an explicit sort, the order comes from the ProductsSortOrder setting, and
            // sort code ties are broken by name. A setting other than by name or by sort code
            // leaves the rows unordered.
            if( sortDescriptor == null || sortDescriptor.Direction == SortDirection.None )
            {
                ProductsSortOrder order = ApplicationContext.Current.GetSetting<ProductsSortOrder>( "ProductsSortOrder" );

                string orderByExpression = string.Empty;
                if( order == ProductsSortOrder.ByName )
                    orderByExpression = "[_EmployeeProductsStock].[ProductName]";
                else if( order == ProductsSortOrder.BySortCode )
                    orderByExpression = "[_EmployeeProductsStock].[SortCode], [_EmployeeProductsStock].[ProductName]";

                if( string.IsNullOrEmpty( orderByExpression ) == false )
                    query.AppendFormat( " ORDER BY {0} ", orderByExpression );
            }
            else
            {
                string orderByExpression = string.Empty;
                // Only these property names map to columns; any other name adds no ORDER BY. Any
                // direction other than Descending sorts ascending.
                switch( sortDescriptor.PropertyName )
                {
                    case "Code":
                        orderByExpression = "[_EmployeeProductsStock].[ProductCode]";
                        break;

                    case "ProductName":
                        orderByExpression = "[_EmployeeProductsStock].[ProductName]";
                        break;

                    case "Quantity":
                        orderByExpression = "[_EmployeeProductsStock].[Quantity]";
                        break;

                    case "Damaged":
                        orderByExpression = "[_EmployeeProductsStock].[Damaged]";
                        break;

                    case "RQuantity":
                        orderByExpression = "[_EmployeeProductsStock].[RQuantity]";
                        break;

                    case "RDamaged":
                        orderByExpression = "[_EmployeeProductsStock].[RDamaged]";
                        break;
                }

                if( string.IsNullOrEmpty( orderByExpression ) == false )
                    query.AppendFormat( " ORDER BY {0} {1} ", orderByExpression, sortDescriptor.Direction == SortDirection.Descending ? "DESC" : "ASC" );
            }

            DbCommand cmd = DataContext.Database.CreateSqlStringCommand( query.ToString() );
            // The parameter is bound under the same test that put @productName into the text.
            if( string.IsNullOrEmpty( searchValue ) == false )
                DataContext.Database.AddParameter(cmd, "productName", DbType.String, DataContext.Database.PrepareFilterText( searchValue, false, true ) );

            return DataContext.Database.GetConnector<EmployeeProductStock>(cmd, true);
        }

        /// <summary>
        /// Reads every row of the working table as its select query returns them, with no filter or
        /// sort added.
        /// </summary>
        public BindingList<EmployeeProductStock> GetEmployeeProductsStock()
        {
            BindingList<EmployeeProductStock> result = new BindingList<EmployeeProductStock>();

            using ( IDataReader reader = DataContext.Database.ExecuteReader( EmployeeProductStock.GetSelectQuery()))
            {
                while (reader.Read())
                    result.Add(EmployeeProductStock.CreateFromRecord(reader));
            }

            return result;
        }      
       
        /// <summary>
        /// Returns the ids of working-table products whose batch list for the given options is not
        /// empty; a null list and an empty list both exclude a product.
        /// </summary>
        public List<int> PrepareProductsWithBatches(StockUnloadOptions options)
        {
            var result = new List<int>();
            using (IDataReader reader = DataContext.Database.ExecuteReader(EmployeeProductStock.GetSelectQuery()))
            {
                while (reader.Read())
                {
                    var record = EmployeeProductStock.CreateFromRecord(reader);
                    if (!record.GetBatches(options).IsNullOrEmpty())
                        result.Add(record.ProductID);
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the request's details from the current working table. The existing details are
        /// cleared first, and each row is then handed to the request's Update, so the working table
        /// must be prepared and edited before this call.
        /// </summary>
        public void UpdateStockRequest( StockRequest stockRequest )
        {
            stockRequest.Details.Clear();

            using (System.Data.IDataReader reader = DataContext.Database.ExecuteReader(EmployeeProductStock.GetSelectQuery()))
            {
                while (reader.Read())
                {
                    EmployeeProductStock stock = EmployeeProductStock.CreateFromRecord(reader);
                    stockRequest.Update( stock );
                }
            }
        }

        /// <summary>
        /// Starts the list with id 0 for the base unit, which PrepareEmployeeProductsStock reads as
        /// no conversion. It then adds the units linked to products that have an employee stock
        /// row, ordered by name.
        /// </summary>
        public List<NamedItem> GetMeasureUnits(int filter1ID, int filter2ID, int filter3ID)
        {
            var result = new List<NamedItem>() { new NamedItem(0, Resources.CommonTexts_BaseMeasureUnit) };

            var parameters = new List<DbParameter>();
            var query = new StringBuilder(@"
                SELECT [ID], [Name] FROM [_MeasureUnits] 
                WHERE ID IN (
                        SELECT DISTINCT [_ProductMeasureUnitLinks].MeasureUnitID FROM _ProductMeasureUnitLinks
                        INNER JOIN [_EmployeeStocks] ON [_EmployeeStocks].[ProductID] = [_ProductMeasureUnitLinks].[ProductID]
                        INNER JOIN [_Products] ON [_Products].[ID] = [_EmployeeStocks].[ProductID]
                ");

            // The first filter applied opens the WHERE inside the subquery, and later ones
            // continue with AND: with only filter2 and filter3 set, the text reads WHERE Filter2ID
            // = @filter2ID AND Filter3ID = @filter3ID. The third filter comes last, so the
            // connector is not changed after it.
            string filter = " WHERE";

            if( filter1ID > 0 )
            {
                parameters.Add(DataContext.Database.CreateParameter("filter1ID", DbType.Int32, filter1ID));
                query.Append(filter);
                query.AppendLine(" Filter1ID = @filter1ID ");
                filter = " AND";
            }
            if( filter2ID > 0 )
            {
                parameters.Add(DataContext.Database.CreateParameter("filter2ID", DbType.Int32, filter2ID));
                query.Append(filter);
                query.AppendLine(" Filter2ID = @filter2ID ");
                filter = " AND";
            }
            if( filter3ID > 0 )
            {
                parameters.Add(DataContext.Database.CreateParameter("filter3ID", DbType.Int32, filter3ID));
                query.Append(filter);
                query.AppendLine(" Filter3ID = @filter3ID ");
            }

            // The closing parenthesis ends the IN subquery opened in the initial text, whichever
            // filters were added.
            query.Append(") ORDER BY [Name]");

            using (IDataReader reader = DataContext.Database.ExecuteReader(query.ToString(), parameters.ToArray()))
            {
                while (reader.Read())
                    result.Add(new NamedItem(reader.GetInt32(0), reader.GetString(1)));
            }            

            return result;            
        }

        #region Stock Notes
        /// <summary>
        /// A note that has no employee day yet has not been loaded.
        /// </summary>
        public int GetAvailableStockNotesCount()
        {
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_StockNotes] WHERE [EmployeeDayID] IS NULL");
        }

        /// <summary>
        /// Loads each note not yet loaded: it is stamped with the current employee day, the current
        /// time and the Loaded status, saved, and its lines are added to employee stock. Notes
        /// already loaded are skipped. Promotions and VAN products are rebuilt inside the same
        /// transaction, and on any failure everything rolls back and the exception is rethrown.
        /// </summary>
        public void LoadStock( IEnumerable<StockNote> stockNotes )
        {
            Guard.ArgumentNull( stockNotes, "stockNote" );

            try
            {
                DataContext.Database.BeginTransaction();

                foreach (StockNote sm in stockNotes)
                {
                    if (!sm.IsLoaded)
                    {
                        sm.EmployeeDayID    = ApplicationContext.Current.CurrentEmployeeDay.ID;
                        // The loading date is read from the clock as each note is processed, so
                        // notes in one call can differ slightly.
                        sm.LoadingDate      = DateTime.Now;
                        sm.Status           = DocumentStatus.Loaded;

                        var saved = StockNote.SaveComplete(sm, false);
                        UpdateEmployeeStock(saved, StockUpdateMode.Up);
                    }
                }            

                //Al importar una nota de carga, se rehacen las promociones, ya que alguna de las promociones puede depender de los productos obseuqio de las notas de carga			
                PriceManager.ClearPreparedPromotions(Operation.Sale);
                ProductManager.UpdateVANProducts(true);

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                // Cached commands are cleared whether the load succeeds or not.
                DataContext.Database.ClearCachedCommands();
            }
        }

        #endregion

        #region Unloading Notes

        /// <summary>
        /// Invalidates the note and adds its line amounts back to employee stock, reversing the
        /// decrease applied when the note was created.
        /// </summary>
        public void CancelUnloadingNote(UnloadingNote unloadingNote)
        {
            Guard.ArgumentNull(unloadingNote, "unloadingNote");
            
            try
            {
                DataContext.Database.BeginTransaction();

                unloadingNote.Status = DocumentStatus.Invalidated;
                unloadingNote = UnloadingNote.SaveComplete(unloadingNote, false);
                this.UpdateEmployeeStock(unloadingNote, StockUpdateMode.Up);

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                DataContext.Database.ClearCachedCommands();
            }
        }

        /// <summary>
        /// An invalidated note already had its stock restored on cancel. Only a note that is still
        /// valid has its amounts added back before it is marked deleted and saved.
        /// </summary>
        public void DeleteUnloadingNote(UnloadingNote unloadingNote)
        {
            Guard.ArgumentNull(unloadingNote, "unloadingNote");

            try
            {
                DataContext.Database.BeginTransaction();

                if (unloadingNote.Status != DocumentStatus.Invalidated)
                    this.UpdateEmployeeStock(unloadingNote, StockUpdateMode.Up);

                unloadingNote.SetDeleted();
                UnloadingNote.SaveComplete(unloadingNote, false);

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                DataContext.Database.ClearCachedCommands();
            }
        }

        #endregion
    
        /// <summary>
        /// Details are deleted first because they are found through a subquery on the request
        /// headers; deleting the headers first would leave those details unmatched.
        /// </summary>
        public void DeleteStockRequest(int transactionID)
        {
            try
            {
                DataContext.Database.BeginTransaction();

                DataContext.Database.ExecuteNonQuery( "DELETE FROM _StockRequestDetails WHERE StockRequestID IN (SELECT ID FROM _StockRequests WHERE [TransactionID] = @transactionID)", DataContext.Database.CreateParameter( "TransactionID", DbType.Int32, transactionID ) );
                DataContext.Database.ExecuteNonQuery( "DELETE FROM _StockRequests WHERE [TransactionID] = @transactionID", DataContext.Database.CreateParameter( "TransactionID", DbType.Int32, transactionID ) );

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                DataContext.Database.ClearCachedCommands();
            }
        }

        /// <summary>
        /// Crea una o varias notas de descarga a partir de otra que contiene los datos para generarlas. Si la nota incluye lineas de
        /// productos cuyo ManagementUnitID es diferente, la nota se divide en varias, una para cada grupo de productos con el mismo valor de ManagementUnitID.
        /// </summary>
        /// <param name="unloadingNote">>Nota de descarga que contiene todos los datos necesarios para generar las notas de descarga finales. Si contiene productos con ManagementUnitID diferente
        /// se parte en varias.</param>
        public void CreateUnloadingNote(UnloadingNote unloadingNote)
        {
            Guard.ArgumentNull( unloadingNote, "unloadingNote" );

            // Dividimos la nota en varias según el valor de ManagementUnitID en los productos
            var unloadingNotes = new List<UnloadingNote>();
            var no = 0;
            foreach( var g in unloadingNote.Details.GroupBy( d => d, new UnloadingNoteDetail.ManagementUnitSplitCriteriaComparer() ) )
            {
                var managementUnitID = g.Key.ManagementUnitID;
                var uNote = UnloadingNote.GenerateFrom( unloadingNote, managementUnitID.Value, no++ );

                int lineNo = 1;
                foreach( var d in g )
                {
                    // The lines are deep cloned, so renumbering them leaves the source note's
                    // lines unchanged.
                    var cd = d.DeepClone();
                    cd.LineNo = lineNo++;
                    uNote.Details.Add( cd );
                }
                unloadingNotes.Add( uNote );
            }

            try
            {
                DataContext.Database.BeginTransaction();

                // All split notes are saved and taken out of stock in one transaction, so either
                // every note lowers stock or none does.
                foreach (UnloadingNote un in unloadingNotes)
                {
                    UnloadingNote unloadingNoteSaved = UnloadingNote.SaveComplete(un, false);
                    this.UpdateEmployeeStock(unloadingNoteSaved, StockUpdateMode.Down);
                }

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                DataContext.Database.ClearCachedCommands();
            }
        }        

        /// <summary>
        /// Attaches the adjustment to the current employee day, saves it and adds its lines to
        /// stock. A negative line lowers stock, because Up adds the signed amount. VAN products are
        /// then refreshed in the same transaction.
        /// </summary>
        public void CreateStockAdjustment(StockAdjustment stockAdjustment)
        {
            Guard.ArgumentNull( stockAdjustment, "stockAdjustment" );
            
            try
            {
                DataContext.Database.BeginTransaction();

                stockAdjustment.EmployeeDayID = ApplicationContext.Current.CurrentEmployeeDay.ID;
                stockAdjustment = StockAdjustment.SaveComplete( stockAdjustment, false );

                this.UpdateEmployeeStock(stockAdjustment, StockUpdateMode.Up);
                ProductManager.UpdateVANProducts(true);

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                DataContext.Database.ClearCachedCommands();
            }
        }

        public void CreateStockRequest(StockRequest stockRequest)
        {
            Guard.ArgumentNull( stockRequest, "stockRequest" );

            // Dividimos la petición en varias según el valor de ManagementUnitID en los productos
            IList<StockRequest> stockRequests = new List<StockRequest>();
            int no = 0;
            // Unlike CreateUnloadingNote, this groups by the unit value itself, and the detail
            // objects are moved as they are, neither cloned nor renumbered.
            foreach( var g in stockRequest.Details.GroupBy( d => d.ManagementUnitID ) )
            {
                var managementUnitID    = g.Key;
                var sRequest            = StockRequest.GenerateFrom( stockRequest, managementUnitID.Value, no++ );
                
                foreach( var d in g )
                {
                    sRequest.Details.Add( d );
                }
                stockRequests.Add( sRequest );
            }

            try
            {
                DataContext.Database.BeginTransaction();

                // The first request saved gets a transaction id, and each later one is given that
                // id before saving, so all parts share one id. DeleteStockRequest and the
                // transaction-based PrepareEmployeeProductsStock find them by that id.
                int? transactionID = null;
                foreach( var sr in stockRequests )
                {
                    if( transactionID.HasValue )
                        sr.TransactionID = transactionID;

                    var srSaved = StockRequest.SaveComplete( sr, false );
                    if( transactionID.HasValue == false )
                        transactionID = srSaved.TransactionID;
                }

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                DataContext.Database.ClearCachedCommands();
            }
        }

        /// <summary>
        /// Splits a note whose lines exceed the print template's detail limit into several notes of
        /// at most that many lines. A note that fits is updated from the print configuration and
        /// saved as the only result. Otherwise the parts are saved and the original is marked
        /// deleted, all in one transaction; stock is not changed here. Example: a limit of 10 and
        /// 23 lines give three notes of 10, 10 and 3 lines, numbered 0, 1 and 2, each renumbered
        /// from 1.
        /// </summary>
        public IList<UnloadingNote> SplitUnloadingNote(UnloadingNote unloadingNote, PrintConfigurationInfo printConfiguration)
        {
            Guard.ArgumentNull( unloadingNote, "unloadingNote" );
            Guard.ArgumentNull( printConfiguration, "printConfiguration" );

            var result          = new List<UnloadingNote>();
            var needResplit     = false;

            if (unloadingNote.Details.Count <= printConfiguration.PrintTemplate.DetailsNo) {

                unloadingNote.UpdateFrom(printConfiguration);
                result.Add(unloadingNote);

            } else {

                needResplit         = true;
                var lineCounter     = 1;
                UnloadingNote child = null;
                // Lines are taken in their original order, so each part holds a consecutive run of
                // them.
                for (int i = 0; i < unloadingNote.Details.Count; i++) {

                    if (child == null) {

                        // result.Count gives each new part its position as its number.
                        child = UnloadingNote.GenerateFrom(unloadingNote, unloadingNote.ManagementUnitID, result.Count);                        
                        child.UpdateFrom(printConfiguration);
                        result.Add(child);
                    }

                    if (lineCounter <= printConfiguration.PrintTemplate.DetailsNo) {

                        var childDetail = unloadingNote.Details[i].DeepClone();
                        childDetail.LineNo = lineCounter;
                        // Each cloned line is marked as added so it is inserted under its new
                        // note.
                        childDetail.SetAdded();
                        child.Details.Add(childDetail);

                        lineCounter++;
                    }

                    // Once a part is full, the counter resets and the next line opens a new part.
                    if (lineCounter > printConfiguration.PrintTemplate.DetailsNo) {   
                        lineCounter = 1;
                        child       = null;
                    }
                }
            }

            try {

                DataContext.Database.BeginTransaction();

                for (int i = 0; i < result.Count; i++) {   
                    // Saved instances replace the unsaved ones, so the caller receives what was
                    // stored.
                    result[i] = UnloadingNote.SaveComplete(result[i], false);
                }

                if (needResplit) {
                    unloadingNote.SetDeleted();
                    UnloadingNote.SaveComplete(unloadingNote, false);
                }

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                DataContext.Database.ClearCachedCommands();
            }

            return result;
        }

        /// <summary>
        /// Counts the document's lines whose product has less available stock (quantity minus
        /// damaged, or 0 without a stock row) than the line's net basic amount. Restoring is
        /// allowed only when that count is zero. Sale lines carry negative amounts and are
        /// multiplied by -1; header lines are used as stored. Example: a sale line of -4 with -1
        /// damaged needs 3 available, so a stock of 2 makes the count 1 and the result false. The
        /// table and column names come from two fixed choices, and the id is bound as a parameter.
        /// </summary>
        private bool CanRestoreEmployeeProductsStock( int id, bool isUnfinished )
        {
            object result = DataContext.Database.ExecuteScalar( string.Format( @"SELECT COUNT(*) FROM [{0}]
                  LEFT JOIN [_EmployeeStocks] ON [_EmployeeStocks].[ProductID] = [{0}].[ProductID]
                  WHERE [{0}].[{1}] = @ID 
                        AND COALESCE([_EmployeeStocks].[Quantity], 0) - COALESCE([_EmployeeStocks].[Damaged], 0) < ([{0}].[BasicQuantity] - [{0}].[BasicDamaged]) * ({2})
                 ",
                 isUnfinished ? "_UDetails" : "_SaleDetails",
                 isUnfinished ? "UHeaderID" : "SaleID",
                 isUnfinished ? 1 : -1 ), DataContext.Database.CreateParameter("ID", DbType.Int32, id));

            // The scalar count is converted to int; zero short lines means every product can cover
            // its line.
            return Convert.ToInt32(result) == 0;
        }

        /// <summary>
        /// Applies each line of the document with the same mode, and each call saves its own stock
        /// row.
        /// </summary>
        private void UpdateEmployeeStock(IStockDocument stockDocument, StockUpdateMode stockUpdateMode)
        {
            foreach( var stockDocumentDetail in stockDocument.GetDetails() )
                UpdateEmployeeStock( stockDocumentDetail, stockUpdateMode );
        }

        /// <summary>
        /// Builds one command and reuses its parameters for every line, resetting their values
        /// before each run. All updates share one transaction, so a failure rolls them all back.
        /// </summary>
        private void UpdateEmployeeProductsStock(IStockDocument stockDocument, string updateQuery )
        {
            Guard.ArgumentNull( stockDocument, "stockDocument" );
            Guard.ArgumentNullOrEmpty( updateQuery, "updateQuery" );

            try
            {
                DataContext.Database.BeginTransaction();

                using (DbCommand cmd = DataContext.Database.CreateSqlStringCommand(updateQuery))
                {
                    DataContext.Database.AddParameter(cmd, "RQuantity", DbType.Decimal);
                    DataContext.Database.AddParameter(cmd, "RDamaged", DbType.Decimal);
                    DataContext.Database.AddParameter(cmd, "ProductID", DbType.Int32);

                    foreach (var d in stockDocument.GetDetails())
                    {
                        cmd.Parameters["@RQuantity"].Value = d.Quantity;
                        cmd.Parameters["@RDamaged"].Value = d.Damaged;
                        cmd.Parameters["@ProductID"].Value = d.ProductID;
                        DataContext.Database.ExecuteNonQuery(cmd);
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

        internal static void UpdateEmployeeStock(IStockItem stockItem, StockUpdateMode stockUpdateMode)
        {
            // A product without a stock row gets a new one, which starts from the new object's
            // default amounts before the change is applied.
            var employeeStock = EmployeeStock.GetByProductID( stockItem.ProductID );
            if ( employeeStock == null )
            {
                employeeStock = EmployeeStock.CreateNew();
                employeeStock.ProductID = stockItem.ProductID;
            }

            UpdateEmployeeStock( employeeStock, stockItem, stockUpdateMode );
        }

        /// <summary>
        /// Up adds and Down subtracts the line's quantity and damaged amounts; any other mode
        /// leaves the totals unchanged but still processes the batches and saves. Each batch is
        /// found by product and batch code, or created with the line batch's expiration date and
        /// IsHHC flag, and is then changed in the same direction. Afterwards, HHC batches with zero
        /// quantity and zero RQuantity are dropped unless this call touched them. The saved stock
        /// object is returned.
        /// </summary>
        internal static EmployeeStock UpdateEmployeeStock( EmployeeStock employeeStock, IStockItem stockItem, StockUpdateMode stockUpdateMode )
        {
            Guard.ArgumentNull( employeeStock, "employeeStock" );

            switch ( stockUpdateMode )
            {
                case StockUpdateMode.Up:
                    employeeStock.Quantity += stockItem.Quantity;
                    employeeStock.Damaged += stockItem.Damaged;
                    break;

                case StockUpdateMode.Down:
                    employeeStock.Quantity -= stockItem.Quantity;
                    employeeStock.Damaged -= stockItem.Damaged;
                    break;
            }

            IList<IStockBatchInfo> batches = stockItem.GetBatches().ToList();
            IList<string> processedBatches = new List<string>();
            if (batches.Count > 0 )
            {
                foreach(IStockBatchInfo batch in batches)
                {
                    EmployeeStockBatchInfo employeeStockBatch = employeeStock.Batches.GetByKey( stockItem.ProductID, batch.Batch );

                    if ( employeeStockBatch == null )
                    {
                        employeeStockBatch = EmployeeStockBatchInfo.CreateNew( stockItem.ProductID, batch.Batch );
                        employeeStockBatch.ExpirationDate = batch.ExpirationDate;
                        employeeStockBatch.IsHHC = batch.IsHHC;
                        employeeStock.Batches.Add( employeeStockBatch );
                    }

                    switch ( stockUpdateMode )
                    {
                        case StockUpdateMode.Up:
                            employeeStockBatch.Quantity += batch.Quantity;
                            employeeStockBatch.Damaged += batch.Damaged;
                            break;

                        case StockUpdateMode.Down:
                            employeeStockBatch.Quantity -= batch.Quantity;
                            employeeStockBatch.Damaged -= batch.Damaged;
                            break;
                    }
                    // Recording the processed codes keeps a batch that this call brought to zero
                    // safe from the removal below, while an untouched empty HHC batch is removed.
                    processedBatches.Add(batch.Batch);
                }                
            }

            employeeStock.Batches.RemoveAll( ( batch ) => batch.IsHHC && batch.Quantity == 0 && batch.RQuantity == 0 && !processedBatches.Contains( batch.Batch ) );
            return EmployeeStock.SaveComplete( employeeStock );
        }

        /// <summary>
        /// Removes duplicate rows from the stock note tables in one transaction, keeping one row
        /// per key. Batch info rows are grouped by detail and batch code and detail rows by id,
        /// keeping the highest LUID in each group. A duplicated note header keeps a row that has an
        /// employee day, that is a loaded one, when there is such a row; otherwise it keeps the
        /// highest LUID. Batch info and details are cleaned before the headers.
        /// </summary>
        internal static void CleanupDuplicates()
        {
            try
            {
                DataContext.Database.BeginTransaction();

                //Cleanup duplicates for StockNoteDetailBatchInfo
                foreach( var t in DataContext.Database.ExecuteTupleList<int, string, int>( "SELECT [StockNoteDetailID], [Batch], COUNT(*) as lines FROM [_StockNoteDetailBatchInfo] GROUP BY [StockNoteDetailID], [Batch]" )
                    .Where( b => b.Item3 > 1 ) )
                {
                    // Only groups with more than one row reach this point; the highest LUID is
                    // kept and every other row of the group is deleted.
                    var luid = DataContext.Database.ExecuteScalar<int>( "SELECT MAX(LUID) FROM [_StockNoteDetailBatchInfo] WHERE [StockNoteDetailID] = @StockNoteDetailID AND [Batch] = @Batch",
                                DataContext.Database.CreateParameter( "StockNoteDetailID", DbType.Int32, t.Item1 ),
                                DataContext.Database.CreateParameter( "Batch", DbType.String, t.Item2 ) );

                    DataContext.Database.ExecuteNonQuery( "DELETE FROM [_StockNoteDetailBatchInfo] WHERE [StockNoteDetailID] = @StockNoteDetailID AND [Batch] = @Batch AND [LUID] <> @LUID",
                                DataContext.Database.CreateParameter( "StockNoteDetailID", DbType.Int32, t.Item1 ),
                                DataContext.Database.CreateParameter( "Batch", DbType.String, t.Item2 ),
                                DataContext.Database.CreateParameter( "LUID", DbType.Int32, luid ) );
                }

                //Cleanup duplicates for StockNoteDetails
                foreach( var t in DataContext.Database.ExecuteTupleList<int, int>( "SELECT [ID], COUNT(*) as lines FROM [_StockNoteDetails] GROUP BY [ID]" )
                    .Where( d => d.Item2 > 1 ) )
                {
                    // Details follow the same rule: for each duplicated id, the row with the
                    // highest LUID is kept.
                    var luid = DataContext.Database.ExecuteScalar<int>( "SELECT MAX(LUID) FROM [_StockNoteDetails] WHERE [ID] = @ID",
                                DataContext.Database.CreateParameter( "ID", DbType.Int32, t.Item1 ) );

                    DataContext.Database.ExecuteNonQuery( "DELETE FROM [_StockNoteDetails] WHERE [ID] = @ID AND [LUID] <> @LUID",
                                DataContext.Database.CreateParameter( "ID", DbType.Int32, t.Item1 ),
                                DataContext.Database.CreateParameter( "LUID", DbType.Int32, luid ) );
                }

                // Header duplicates are handled last, one id at a time.
                foreach (var t in DataContext.Database.ExecuteTupleList<int, int>("SELECT [ID], COUNT(*) as lines FROM [_StockNotes] GROUP BY [ID]")
                   .Where(d => d.Item2 > 1) )
                {
                    //Find the LUID to keep (prioritize imported documents, also imported ones are exluded)
                    var luid = DataContext.Database.ExecuteScalar<int?>("SELECT [LUID] FROM [_StockNotes] WHERE [ID] = @ID AND [EmployeeDayID] IS NOT NULL",
                                DataContext.Database.CreateParameter("ID", DbType.Int32, t.Item1));
                    // When no copy is loaded, the highest LUID is kept, as for the other tables.
                    if( luid.HasValue == false )
                        luid = DataContext.Database.ExecuteScalar<int>("SELECT MAX(LUID) FROM [_StockNotes] WHERE [ID] = @ID",
                                    DataContext.Database.CreateParameter("ID", DbType.Int32, t.Item1));

                    //Delete everything with ID = this.ID that doesn't have LUID 
                    if( luid.HasValue )
                        DataContext.Database.ExecuteNonQuery("DELETE FROM [_StockNotes] WHERE [ID] = @ID AND [LUID] <> @LUID",
                                    DataContext.Database.CreateParameter("ID", DbType.Int32, t.Item1),
                                    DataContext.Database.CreateParameter("LUID", DbType.Int32, luid.Value));
                }

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                DataContext.Database.ClearCachedCommands();
            }
        }
    }
}
