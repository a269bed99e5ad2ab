/*
 * Reads and writes sale documents in the local database: counts and lookups over the _Sales and
 * _UHeaders tables, turning drafts into saved sales, deleting drafts, cancelling sales, and
 * building QR payloads for printing. Drafts in _UHeaders link to their generated sales through the
 * UHeaderID column and the _UHeaderSales table. GenerateSales, DeleteUnfinishedSale and CancelSale
 * keep side ledgers in step with those sales: promotion consumption through PriceManager, targets
 * through TargetManager, and customer and employee credit totals. Promotion consumption is always
 * measured with GetSalesAppliedPromotionsQuery, so the amount recorded on generation and the
 * amount released on deletion or cancellation are computed alike. Those three methods open a
 * transaction on the shared DataContext.Database, and on an exception they roll it back and
 * rethrow.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.IoC;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model.Reports;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Common = Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Stateless sale data access; all persistence goes through the shared DataContext.Database and
    /// static model and manager helpers, so instances hold no fields.
    /// </summary>
    internal class SaleManager : TaltedexManager, ISaleManager
    {
        /// <summary>
        /// Counts finished sale rows of one visit, filtered to returns or to ordinary sales by the
        /// sale-type filter that DocumentManager builds for the chosen operation.
        /// </summary>
        public int GetSalesCount(int visitID, bool isReturn)
        {
            return DataContext.Database.ExecuteScalar<int>(
                $@"SELECT COUNT(*) FROM [_Sales] WHERE [VisitID] = @visitID AND {DocumentManager.GetSaleTypeFilter(
                    isReturn
                        ? Model.Operation.Return
                        : Model.Operation.Sale)}",
                DataContext.Database.CreateParameter("visitID", DbType.Int32, visitID));
        }

        /// <summary>
        /// Counts ordinary sales whose ID is negative; returns are not included.
        /// </summary>
        public int GetUnsynchronizedSalesCount()
        {
            return DataContext.Database.ExecuteScalar<int>(
                $"SELECT COUNT(*) FROM [_Sales] WHERE [ID] < 0 AND {DocumentManager.GetSaleTypeFilter(Model.Operation.Sale)}");
        }

        /// <summary>
        /// Total of two counts: drafts in _UHeaders that DocumentManager treats as unfinished for
        /// the operation, plus finished sales still in Waiting or PrintFailed status. For example,
        /// 2 open drafts and 1 sale whose print failed give 3.
        /// </summary>
        public int GetUnconfirmedSalesCount(bool isReturn)
        {
            int result = DataContext.Database.ExecuteScalar<int>(
                $"SELECT COUNT(*) FROM [_UHeaders] WHERE {DocumentManager.GetUnfinishedDocumentsWhereClause(isReturn ? Model.Operation.Return : Model.Operation.Sale, OperationTypes.All)}");
            result += DataContext.Database.ExecuteScalar<int>(
                $@"SELECT COUNT(*) FROM [_Sales] WHERE [DocumentStatusID] IN ({Fenrovo.CompactFramework.Utils.TypeHelper.GetValuesList(DocumentStatus.Waiting,
                                                                                            DocumentStatus.PrintFailed)}) AND {DocumentManager.GetSaleTypeFilter(
                    isReturn
                        ? Model.Operation.Return
                        : Model.Operation.Sale)}");
            return result;
        }

        /// <summary>
        /// Picks drafts of the visit that have no row in _UHeaderSales, meaning no sale has been
        /// generated from them yet; with ORDER BY [Date] DESC the scalar is the ID of the newest
        /// such draft.
        /// </summary>
        public int? GetLastPendingSaleID(int visitID, bool isReturn)
        {
            return DataContext.Database.ExecuteScalar<int?>(
                $@"SELECT [ID] FROM [_UHeaders] WHERE [VisitID] = @visitID AND {DocumentManager.GetSaleTypeFilter(
                                                                                   isReturn
                                                                                       ? Model.Operation.Return
                                                                                       : Model.Operation.Sale)} AND [ID] NOT IN (SELECT [UHeaderID] FROM [_UHeaderSales]) ORDER BY [Date] DESC", DataContext.Database.CreateParameter("visitID", DbType.Int32, visitID));
        }

        /// <summary>
        /// Replaces the sales of each modified draft with sales generated from the given headers,
        /// inside one transaction, and applies the net change to promotion stock, credit and
        /// targets. An empty or null list returns at once without touching the database.
        /// </summary>
        public void GenerateSales(IList<SHeader> sHeaders, PrintConfigurationInfo printConfiguration, bool updateCredit, bool updateTarget)
        {
            if (sHeaders.IsNullOrEmpty())
            {
                return;
            }

            // Created with the log before the try block; it is not referenced again in the method.
            ExecutionWatcher watcher = new ExecutionWatcher(Log);
            try
            {
                // Per promotion, the largest applied count over all headers. The max, not the sum,
                // is taken because every sale generated below shares one TransactionID, and
                // GetSalesAppliedPromotionsQuery also keeps the MAX counter per transaction. For
                // example, promotion 7 applied 3 times in one header and 2 in another yields 3.
                Dictionary<int, int> promotionsCount = new Dictionary<int, int>();

                foreach (SHeader sHeader in sHeaders)
                {
                    foreach (KeyValuePair<int, int> kvp in sHeader.GetAppliedPromotionsCount())
                    {
                        if (promotionsCount.ContainsKey(kvp.Key))
                        {
                            int count = promotionsCount[kvp.Key];
                            if (kvp.Value > count)
                            {
                                promotionsCount[kvp.Key] = kvp.Value;
                            }
                        }
                        else
                        {
                            promotionsCount.Add(kvp.Key, kvp.Value);
                        }
                    }
                }

                // The transaction begins only after the in-memory promotion tally, so nothing
                // before this point needs a rollback.
                DataContext.Database.BeginTransaction();

                // Credit-relevant value of the sales that are about to be deleted, so that only
                // the difference between new and old sales reaches the credit totals.
                decimal currentSales = 0;
                // Each draft is handled once, even when several headers come from it. Only headers
                // in Modified state have older sales to replace.
                foreach (int uHeaderID in sHeaders.Where(s => s.State == ObjectState.Modified).Select(s => s.UHeaderID).Distinct())
                {
                    if (updateCredit)
                    {
                        // Old value is read before DeleteSales removes the rows, because
                        // afterwards nothing is left to sum.
                        currentSales += Model.Sales.Sale.GetList(Sale.PropertyEquals("UHeaderID", uHeaderID)).Sum(s => s.GetValueThatAffectsCredit());
                    }

                    // Subtracts what the old sales of this draft had consumed, so promotionsCount
                    // becomes a net delta. Example: new tally 3 for promotion 7, old sales held 2,
                    // delta 1. A promotion only on the old sales enters with a negative count,
                    // which gives consumption back.
                    foreach (KeyValuePair<int, int> kvp in GetSalesAppliedPromotions(uHeaderID))
                    {
                        if (promotionsCount.ContainsKey(kvp.Key))
                        {
                            promotionsCount[kvp.Key] -= kvp.Value;
                        }
                        else
                        {
                            promotionsCount.Add(kvp.Key, -kvp.Value);
                        }
                    }

                    // Removes the old sales with their details, links and, when asked, target
                    // values; this must follow the promotion read above, which queries those rows.
                    DeleteSales(uHeaderID, updateTarget);
                }

                decimal sales = 0;
                int generatedSalesCount = 0;
                // Stays null until the first sale is saved; later sales reuse that sale's
                // TransactionID, so the whole batch counts as one transaction in the promotion
                // query.
                int? transactionID = null;
                foreach (SHeader sHeader in sHeaders)
                {
                    // The post-increment passes 0, 1, 2... so each generated sale gets its
                    // position in the batch.
                    Model.Sales.Sale sale = Model.Sales.Sale.GenerateFrom(sHeader, printConfiguration, generatedSalesCount++);
                    sale = Model.Sales.Sale.SaveComplete(sale, transactionID);
                    // Only the first saved sale sets transactionID; the ?? keeps it unchanged for
                    // the rest.
                    transactionID = transactionID ?? sale.TransactionID;
                    if (updateCredit)
                    {
                        sales += sale.GetValueThatAffectsCredit();
                    }

                    if (updateTarget)
                    {
                        TargetManager.ComputeTargetValues(sale);
                    }

                    // Each sale is disposed once its value, targets and stock effects have been
                    // taken from it.
                    sale.Dispose();
                }

                // Applies the net promotion delta once for the whole batch, with Up as the mode;
                // deleting and cancelling pass Down with the released counts.
                PriceManager.UpdatePromotionsStock(promotionsCount, StockUpdateMode.Up);

                if (updateCredit)
                {
                    // Credit is booked to the customer of the first header, with the net change
                    // sales - currentSales. Example: old sales worth 100 replaced by new ones
                    // worth 130 add 30 to customer and employee totals.
                    CustomerCreditInfo creditInfo = CustomerCreditInfo.GetByCustomerID(sHeaders[0].CustomerID);
                    creditInfo.Sales += (sales - currentSales);
                    CustomerCreditInfo.Save(creditInfo);

                    EmployeeCreditInfo employeeCreditInfo = EmployeeCreditInfo.GetByCurrentEmployeeID();
                    employeeCreditInfo.Sales += (sales - currentSales);
                    EmployeeCreditInfo.Save(employeeCreditInfo);
                }

                // Commit comes after the credit saves, so sales, promotions and credit succeed or
                // fail together.
                DataContext.Database.CommitTransaction();
            }
            catch (Exception ex)
            {
                // A failed rollback is wrapped in BugCheckException with the original exception as
                // inner, so neither error is lost.
                try
                {
                    DataContext.Database.RollbackTransaction();
                }
                catch (Exception rbe)
                {
                    throw new BugCheckException(rbe.Message, ex);
                }

                throw;
            }
            finally
            {
                // Runs on success and on failure, dropping commands that DataContext.Database
                // cached during the batch.
                DataContext.Database.ClearCachedCommands();
            }
        }

        /// <summary>
        /// Deletes a draft and its generated sales, returns their promotion consumption, and
        /// subtracts their value from credit.
        /// </summary>
        public void DeleteUnfinishedSale(int uHeaderID, bool updateCredit, bool updateTarget)
        {
            try
            {
                // Customer and value are read only when credit is updated; with no sales they stay
                // null and 0, and the credit block below is skipped.
                int? customerID = null;
                decimal saleValue = 0;
                if (updateCredit)
                {
                    List<Sale> sales = Model.Sales.Sale.GetList(Sale.PropertyEquals("UHeaderID", uHeaderID));
                    if (!sales.IsNullOrEmpty())
                    {
                        saleValue = sales.Sum(s => s.GetValueThatAffectsCredit());
                        // The customer is taken from the first sale, as all sales of one draft are
                        // booked against a single customer here.
                        customerID = sales[0].CustomerID;
                    }
                }

                // Read before the transaction and before DeleteSales, because the bonus links it
                // queries are deleted with the sales.
                IDictionary<int, int> salesAppliedPromotions = GetSalesAppliedPromotions(uHeaderID);
                DataContext.Database.BeginTransaction();
                DeleteSales(uHeaderID, updateTarget);
                // Sales go first, then the draft itself through DocumentManager.
                DocumentManager.DeleteUHeader(uHeaderID, true, updateTarget);
                PriceManager.UpdatePromotionsStock(salesAppliedPromotions, StockUpdateMode.Down);
                DataContext.Database.CommitTransaction();

                // Credit changes run after the commit and only for a positive value, so a zero or
                // negative total leaves credit untouched.
                if (updateCredit && saleValue > 0)
                {
                    CustomerCreditInfo creditInfo = CustomerCreditInfo.GetByCustomerID(customerID.Value);
                    creditInfo.Sales -= saleValue;
                    CustomerCreditInfo.Save(creditInfo);

                    EmployeeCreditInfo employeeCreditInfo = EmployeeCreditInfo.GetByCurrentEmployeeID();
                    employeeCreditInfo.Sales -= saleValue;
                    EmployeeCreditInfo.Save(employeeCreditInfo);
                }
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Marks one sale Invalidated and reverses its effects: linked receipt, targets, employee
        /// stock for vandable and POSM products, promotion consumption and credit, all in one
        /// transaction.
        /// </summary>
        public void CancelSale(Sale sale, bool updateCredit, bool updateTarget)
        {
            try
            {
                // The credit value is taken before the status changes, when the sale still counts
                // toward credit.
                decimal saleValue = updateCredit ? sale.GetValueThatAffectsCredit() : 0;
                DataContext.Database.BeginTransaction();
                // Consumption held by the draft's valid sales before this sale is invalidated.
                IDictionary<int, int> promotionsBefore = sale.UHeaderID.HasValue ? GetValidSalesAppliedPromotions(sale.UHeaderID.Value) : null;
                // The sale is saved as Invalidated before the second promotion read, so that read
                // leaves this sale out.
                sale.Status = DocumentStatus.Invalidated;
                sale = Model.Sales.Sale.Save(sale);
                // A linked receipt that is not already invalidated is cancelled too, using the
                // NegativeInvoiceInReceipts and TradeEffectsInCredit settings.
                Model.Receipts.Receipt linkedReceipt = sale.FindLinkedReceipt();
                if (linkedReceipt != null && linkedReceipt.Status != DocumentStatus.Invalidated)
                {
                    ReceiptManager.CancelReceipt(linkedReceipt, updateCredit, Common.ApplicationContext.Current.GetSetting<bool>("NegativeInvoiceInReceipts", false), Common.ApplicationContext.Current.GetSetting<bool>("TradeEffectsInCredit", false), false);
                }

                if (updateTarget)
                {
                    TargetManager.DeleteTargetValues(sale);
                }

                // Only vandable and POSM products go back into employee stock; other product types
                // leave stock unchanged.
                foreach (SaleDetail detail in sale.Details)
                {
                    ProductType productType = detail.Product.ProductType;
                    if (productType == ProductType.Vandable || productType == ProductType.POSM)
                    {
                        StockManager.UpdateEmployeeStock(detail, StockUpdateMode.Up);
                    }
                }

                if (sale.UHeaderID.HasValue)
                {
                    // Only the consumption no longer held by the remaining valid sales is returned.
                    IDictionary<int, int> promotionsAfter = GetValidSalesAppliedPromotions(sale.UHeaderID.Value);
                    Dictionary<int, int> returnedPromotions = new Dictionary<int, int>();
                    // Each promotion releases what it held before minus what the remaining valid
                    // sales still hold; one missing afterwards leaves remaining at 0. Example:
                    // before 5, after 3, so 2 go back. A sale with no UHeaderID skips this step,
                    // and promotionsBefore is null only in that case.
                    foreach (KeyValuePair<int, int> kvp in promotionsBefore)
                    {
                        int remaining;
                        promotionsAfter.TryGetValue(kvp.Key, out remaining);
                        returnedPromotions.Add(kvp.Key, kvp.Value - remaining);
                    }

                    PriceManager.UpdatePromotionsStock(returnedPromotions, StockUpdateMode.Down);
                }

                // Unlike DeleteUnfinishedSale, any non-zero value is subtracted, negative ones
                // included, and this happens before the commit.
                if (updateCredit && saleValue != 0)
                {
                    CustomerCreditInfo creditInfo = CustomerCreditInfo.GetByCustomerID(sale.CustomerID);
                    creditInfo.Sales -= saleValue;
                    CustomerCreditInfo.Save(creditInfo);

                    EmployeeCreditInfo employeeCreditInfo = EmployeeCreditInfo.GetByCurrentEmployeeID();
                    employeeCreditInfo.Sales -= saleValue;
                    EmployeeCreditInfo.Save(employeeCreditInfo);
                }

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Returns today's printed invoices of the given customers that have no UnpaidInvoice row
        /// and are not fully paid. The two branches apply the same filter and differ only in the
        /// arguments passed to GetByCustomerIDs.
        /// </summary>
        public List<Sale> GetSales(int[] customerIDs, bool considerReturns)
        {
            if (!considerReturns)
            {
                return Model.Sales.Sale.GetByCustomerIDs(customerIDs, false)
                                .Where(sale => sale.SaleDate.Date == DateTime.Today
                                               && sale.Status == DocumentStatus.Printed
                                               && sale.SaleType.DocumentType == DocumentType.Invoice
                                               && Model.Receipts.UnpaidInvoice.GetBySaleID(sale.ID) == null && !sale.IsFullyPaid)
                                .ToList();
            }

            return Model.Sales.Sale.GetByCustomerIDs(customerIDs).Where(sale => sale.SaleDate.Date == DateTime.Today
                                                                                  && sale.Status == DocumentStatus.Printed
                                                                                  && sale.SaleType.DocumentType == DocumentType.Invoice
                                                                                  && Model.Receipts.UnpaidInvoice.GetBySaleID(sale.ID) == null && !sale.IsFullyPaid)
                                                             .ToList();
        }

        /// <summary>
        /// Totals Value plus VATValue per calendar day over non-invalidated sales or returns,
        /// newest first, for at most count days. Example: count 3 returns the three latest days
        /// with sales; days without sales are absent, not zero.
        /// </summary>
        public IDictionary<DateTime, decimal> GetLastSales(byte count, bool isReturn, int? customerID)
        {
            StringBuilder sb = new StringBuilder("SELECT date([SaleDate]), SUM([Value] + [VATValue]) FROM [_Sales]");
            sb.AppendFormat(
                " WHERE {0} AND [DocumentStatusID] NOT IN ({1})",
                DocumentManager.GetSaleTypeFilter(isReturn ? Model.Operation.Return : Model.Operation.Sale),
                Fenrovo.CompactFramework.Utils.TypeHelper.GetValuesList(DocumentStatus.Invalidated, DocumentStatus.InvalidatedSeries));
            // The parameter is added only when the customer filter is, so the SQL and its
            // parameters match.
            if (customerID.HasValue)
            {
                sb.Append(" AND [CustomerID] = @customerID");
            }

            // count is a byte, so LIMIT ranges from 0 to 255.
            sb.AppendFormat(" GROUP BY date([SaleDate]) ORDER BY [SaleDate] DESC LIMIT {0}", count);

            return DataContext.Database.ExecuteDictionary<DateTime, decimal>(
                sb.ToString(),
                customerID.HasValue ? DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID.Value) : null);
        }

        /// <summary>
        /// True only when the serial number is found neither on a sale with a valid status nor on
        /// an unfinished draft of the same operation.
        /// </summary>
        public bool IsUniqueSerialNumber(string serialNumber, Model.Operation operation)
        {
            int count = DataContext.Database.ExecuteScalar<int>(
                $@"SELECT COUNT(*) FROM [_SaleDetailSNInfo] 
                    INNER JOIN [_SaleDetails] ON [_SaleDetails].[ID] = [_SaleDetailSNInfo].[SaleDetailID]
                    INNER JOIN [_Sales] ON [_Sales].[ID] = [_SaleDetails].[SaleID]
                    WHERE ({DocumentManager.GetValidDocumentStatusFilter()}) AND ({DocumentManager.GetSaleTypeFilter(operation)}) AND [_SaleDetailSNInfo].[SerialNumber] = @serialNumber",
                DataContext.Database.CreateParameter("serialNumber", DbType.String, serialNumber));

            // The draft table is queried only when no finished sale has the serial.
            if (count == 0)
            {
                count = DataContext.Database.ExecuteScalar<int>(
                    $@"SELECT COUNT(*) FROM [_UDetailSNInfo] 
                        INNER JOIN [_UDetails] ON [_UDetails].[ID] = [_UDetailSNInfo].[UDetailID]
                        INNER JOIN [_UHeaders] ON [_UHeaders].[ID] = [_UDetails].[UHeaderID]
                        WHERE ({DocumentManager.GetUnfinishedDocumentsWhereClause(operation, OperationTypes.All)}) AND [_UDetailSNInfo].[SerialNumber] = @serialNumber",
                    DataContext.Database.CreateParameter("serialNumber", DbType.String, serialNumber));
            }

            return count == 0;
        }

        /// <summary>
        /// Builds the QR payload for the TPDIntegrationMode setting; any other mode leaves the sale
        /// unchanged.
        /// </summary>
        public void PrepareQRCode(Sale sale)
        {
            TPDIntegrationMode integrationMode = Common.ApplicationContext.Current.GetSetting<TPDIntegrationMode>("TPDIntegrationMode", false);
            switch (integrationMode)
            {
                case TPDIntegrationMode.HQRCode:
                    PrepareHQRCode(sale);
                    break;
                case TPDIntegrationMode.ZQRCode:
                    PrepareZQRCode(sale);
                    break;
            }
        }

        /// <summary>
        /// Lists employees who appear on sales or drafts, optionally of one customer, with an "All"
        /// entry at the top.
        /// </summary>
        public List<NamedItem> GetEmployeesWithSales(int? customerID)
        {
            List<NamedItem> result = new List<NamedItem>();
            // UNION drops duplicate employees across the two sources. The customer filter is
            // placed in each SELECT so it applies to sales and to drafts.
            string sqlQuery =
                $@"SELECT DISTINCT [_Employees].[ID], [_Employees].[Name] FROM [_Employees]
                INNER JOIN [_Sales] ON [_Sales].[EmployeeID] = [_Employees].[ID]
                {(customerID.HasValue ? " WHERE [_Sales].[CustomerID] = @customerID" : "")}
                UNION
                SELECT DISTINCT [_Employees].[ID], [_Employees].[Name] FROM [_Employees]
                INNER JOIN [_UHeaders] ON [_UHeaders].[EmployeeID] = [_Employees].[ID]
                {(customerID.HasValue ? " WHERE [_UHeaders].[CustomerID] = @customerID" : "")}";

            List<DbParameter> parameters = new List<DbParameter>();
            if (customerID.HasValue)
            {
                parameters.Add(DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID));
            }

            using (IDataReader reader = DataContext.Database.ExecuteReader(sqlQuery.ToString(), parameters.ToArray()))
            {
                while (reader.Read())
                {
                    result.Add(new NamedItem(reader.GetInt32(0), reader.GetString(1)));
                }
            }
            // The current employee is added when no entry matches both its ID and its name, so the
            // list always offers that employee even with no sales.
            if (result.FirstOrDefault(item => item.ID == Common.ApplicationContext.Current.CurrentEmployeeInfo.ID && item.Name == Common.ApplicationContext.Current.CurrentEmployeeInfo.Name) == null)
            {
                result.Add(new NamedItem(Common.ApplicationContext.Current.CurrentEmployeeInfo.ID, Common.ApplicationContext.Current.CurrentEmployeeInfo.Name));
            }
            result = result.OrderBy(e => e.Name).ToList();
            // "All" with ID -1 is inserted after sorting so it stays first.
            result.Insert(0, new NamedItem(-1, Properties.Resources.CommonTexts_AllM));
            return result;
        }

        /// <summary>
        /// True when at least one proposal for the customer has a price in the depot and a row in
        /// employee stock; with hideProductsWithoutStock it also needs stock above zero.
        /// </summary>
        public bool IsSaleProposalAvailable(int customerID, int depotID, bool hideProductsWithoutStock)
        {
            StringBuilder query = new StringBuilder(@"
                SELECT COUNT(*) FROM [_SaleProposals] 
                INNER JOIN [_EmployeeStocks] ON [_EmployeeStocks].[ProductID] = [_SaleProposals].[ProductID]
                INNER JOIN [_Prices] ON [_Prices].[ProductID] = [_SaleProposals].[ProductID]
                WHERE [_SaleProposals].[CustomerID] = @customerID AND [_Prices].[DepotID] = @depotID");
            if (hideProductsWithoutStock)
            {
                // Usable stock is Quantity minus Damaged; for example 10 on hand with 3 damaged
                // leaves 7.
                query.Append(" AND ([_EmployeeStocks].[Quantity] - [_EmployeeStocks].[Damaged]) > 0");
            }
            int count = DataContext.Database.ExecuteScalar<int>(query.ToString(),
                                       DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID),
                                       DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID));
            return count > 0;
        }

        /// <summary>
        /// Returns the proposal types that have at least one product passing the same depot and
        /// stock filters as IsSaleProposalAvailable.
        /// </summary>
        public List<SaleProposalType> GetAvailableSaleProposalTypes(int customerID, int depotID, bool hideProductsWithoutStock)
        {
            StringBuilder query = new StringBuilder(@"
                SELECT [_SaleProposals].[Type], COUNT([_SaleProposals].[ProductID]) FROM [_SaleProposals] 
                INNER JOIN [_EmployeeStocks] ON [_EmployeeStocks].[ProductID] = [_SaleProposals].[ProductID]
                INNER JOIN [_Prices] ON [_Prices].[ProductID] = [_SaleProposals].[ProductID]
                WHERE [_SaleProposals].[CustomerID] = @customerID AND [_Prices].[DepotID] = @depotID");
            if (hideProductsWithoutStock)
            {
                query.Append(" AND ([_EmployeeStocks].[Quantity] - [_EmployeeStocks].[Damaged]) > 0");
            }
            query.Append(" GROUP BY [_SaleProposals].[Type]");
            List<SaleProposalType> result = new List<SaleProposalType>();
            using (IDataReader reader = DataContext.Database.ExecuteReader(query.ToString(), DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID),
                                                                                              DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID)))
            {
                while (reader.Read())
                {
                    // The Type column is read as a byte and cast straight to the enum.
                    SaleProposalType proposalType = (SaleProposalType)reader.GetByte(0);
                    int productsCount = reader.GetInt32(1);
                    if (productsCount > 0)
                    {
                        result.Add(proposalType);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Loads the proposals of one type for a customer and depot, with product name, code, unit
        /// and usable van stock.
        /// </summary>
        public IList<SaleProposalInfo> GetSaleProposals(int customerID, int depotID, SaleProposalType proposalType, bool hideProductsWithoutStock)
        {
            List<SaleProposalInfo> result = new List<SaleProposalInfo>();
            // The setting UseProductShortName chooses which product column is aliased as Name; the
            // optional {1} adds the stock filter. SaleProposalInfo.CreateFromRecord reads the
            // column set and aliases of this query.
            string query = string.Format(@"SELECT [_SaleProposals].[_Dirty], [_SaleProposals].[Type], [_SaleProposals].[CustomerID], [_SaleProposals].[ProductID] AS [ID], [_Products].[{0}] AS [Name], [_Products].[Code], 
                    [_SaleProposals].[Quantity], [_Products].[MeasureUnitID], ([_EmployeeStocks].[Quantity] - [_EmployeeStocks].[Damaged]) as VanStock
                 FROM [_SaleProposals] 
                 INNER JOIN [_Products] ON [_SaleProposals].[ProductID] = [_Products].[ID]
                 INNER JOIN [_Prices] ON [_Prices].[ProductID] = [_SaleProposals].[ProductID]
                 INNER JOIN [_EmployeeStocks] ON [_EmployeeStocks].[ProductID] = [_SaleProposals].[ProductID]
                 WHERE [_SaleProposals].[Type] = @proposalType AND [_SaleProposals].[CustomerID] = @customerID AND [_Prices].[DepotID] = @depotID {1}", Common.ApplicationContext.Current.GetSetting<bool>("UseProductShortName") ? "ShortName" : "Name", hideProductsWithoutStock ? "AND ([_EmployeeStocks].[Quantity] - [_EmployeeStocks].[Damaged]) > 0" : string.Empty);
            using (IDataReader reader = DataContext.Database.ExecuteReader(query,
                                                DataContext.Database.CreateParameter("proposalType", DbType.Byte, (byte)proposalType),
                                                DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID),
                                                DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID)))
            {
                while (reader.Read())
                {
                    result.Add(SaleProposalInfo.CreateFromRecord(reader));
                }
            }
            return result;
        }

        /// <summary>
        /// Counts the customer's non-invalidated sales dated strictly after date; julianday
        /// compares the full date and time, so a sale at that exact moment is not counted.
        /// </summary>
        internal static int GetSalesCountMadeAfter(DateTime date, int customerID, bool includeReturns, bool considerCreditRestrictions)
        {
            StringBuilder filter = new StringBuilder();
            // With includeReturns the type filter is only [SaleTypeID] <> 0, which keeps any
            // nonzero sale type rather than only ordinary sales.
            filter.AppendFormat("SELECT COUNT(*) FROM [_Sales] WHERE [CustomerID] = @customerID AND [DocumentStatusID] NOT IN ({0}) AND julianday([SaleDate]) - julianday(@date) > 0 AND {1}", TypeHelper.GetValuesList(DocumentStatus.Invalidated, DocumentStatus.InvalidatedSeries),
                                                                           includeReturns ? "[SaleTypeID] <> 0"
                                                                                          : DocumentManager.GetSaleTypeFilter(Model.Operation.Sale));

            if (considerCreditRestrictions)
            {
                string creditRestrictionFilter = DocumentManager.GetCreditRestrictionsFilter(Model.Operation.Sale);
                // An empty restriction filter adds nothing, so the count is not narrowed.
                if (!string.IsNullOrEmpty(creditRestrictionFilter))
                {
                    filter.AppendFormat(" AND ({0})", creditRestrictionFilter);
                }
            }

            return DataContext.Database.ExecuteScalar<int>(filter.ToString(),
                                                           DataContext.Database.CreateParameter("date", DbType.DateTime, date),
                                                           DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID));
        }

        /// <summary>
        /// Deletes every sale of a draft with all dependent detail rows, children before parents.
        /// When the draft's sales have no detail rows, nothing at all is deleted, including the
        /// _Sales and _UHeaderSales rows.
        /// </summary>
        private static void DeleteSales(int uHeaderID, bool updateTarget)
        {
            IList<int> saleDetailIDs = DataContext.Database.ExecuteList<int>("SELECT [_SaleDetails].[ID] FROM [_SaleDetails] INNER JOIN [_Sales] ON [_Sales].[ID] = [_SaleDetails].[SaleID] WHERE [_Sales].[UHeaderID] = @UHeaderID", DataContext.Database.CreateParameter("UHeaderID", DbType.Int32, uHeaderID));
            if (saleDetailIDs.Count > 0)
            {
                string saleDetailIDsArray = TypeHelper.GetValuesList(saleDetailIDs.ToArray());
                if (updateTarget)
                {
                    // Target values are removed while the sale IDs can still be read from _Sales.
                    TargetManager.DeleteTargetValues(DataContext.Database.ExecuteList<int>("SELECT [ID] FROM [_Sales] WHERE [UHeaderID] = @UHeaderID", DataContext.Database.CreateParameter("UHeaderID", DbType.Int32, uHeaderID)), Model.Operation.Sale, false);
                }

                // Link and info tables keyed by SaleDetailID are cleared before _SaleDetails, then
                // _Sales and last the _UHeaderSales link.
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [_SaleDetailPriceDiscounts] WHERE [SaleDetailID] IN ({saleDetailIDsArray})");
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [_SaleDetailsDiscountInfo] WHERE [SaleDetailID] IN ({saleDetailIDsArray})");
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [_SaleDetailDiscountDetailLinks] WHERE [SaleDetailID] IN ({saleDetailIDsArray})");
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [_SaleDetailConditionLinks] WHERE [SaleDetailID] IN ({saleDetailIDsArray})");
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [_SaleDetailBonusLinks] WHERE [SaleDetailID] IN ({saleDetailIDsArray})");
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [_SaleDetailsBonusInfo] WHERE [SaleDetailID] IN ({saleDetailIDsArray})");
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [_SaleDetailSNInfo] WHERE [SaleDetailID] IN ({saleDetailIDsArray})");
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [_SaleDetailBatchInfo] WHERE [SaleDetailID] IN ({saleDetailIDsArray})");
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [_SaleDetails] WHERE [ID] IN ({saleDetailIDsArray})");
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [_Sales] WHERE [UHeaderID] = {uHeaderID}");
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [_UHeaderSales] WHERE [UHeaderID] = {uHeaderID}");
            }
        }

        /// <summary>
        /// Per promotion, the consumption held by every sale of the draft, whatever its status.
        /// </summary>
        private IDictionary<int, int> GetSalesAppliedPromotions(int uHeaderID)
        {
            return DataContext.Database.ExecuteDictionary<int, int>(GetSalesAppliedPromotionsQuery("[_Sales].[UHeaderID] = @uHeaderID", false), DataContext.Database.CreateParameter("uHeaderID", DbType.Int32, uHeaderID));
        }

        /// <summary>
        /// Same as GetSalesAppliedPromotions, counting only the draft's sales with a valid status.
        /// </summary>
        private IDictionary<int, int> GetValidSalesAppliedPromotions(int uHeaderID)
        {
            return DataContext.Database.ExecuteDictionary<int, int>(GetSalesAppliedPromotionsQuery("[_Sales].[UHeaderID] = @uHeaderID", true), DataContext.Database.CreateParameter("uHeaderID", DbType.Int32, uHeaderID));
        }

        /// <summary>
        /// Inner query: per TransactionID and promotion, the largest bonus-link Counter; outer
        /// query sums those per promotion. Example: transaction 10 has counters 2 and 3 for
        /// promotion 5 and transaction 11 has 1, giving 3 + 1 = 4. With skipInvalidStatuses the
        /// valid-status filter is ANDed onto whereClause; Guard rejects a null or empty clause.
        /// </summary>
        internal static string GetSalesAppliedPromotionsQuery(string whereClause, bool skipInvalidStatuses)
        {
            Guard.ArgumentNullOrEmpty(whereClause, nameof(whereClause));
            return $@"SELECT [Promo].[PromotionID], SUM([Promo].[Counter]) AS [TotalCounter]
                  FROM 
                    (SELECT DISTINCT [_Sales].[TransactionID], [_SaleDetailBonusLinks].[PromotionID], MAX([_SaleDetailBonusLinks].[Counter]) AS [Counter] 
                     FROM [_SaleDetailBonusLinks]
                     INNER JOIN [_SaleDetails] ON [_SaleDetails].[ID] = [_SaleDetailBonusLinks].[SaleDetailID]
                     INNER JOIN [_Sales] ON [_Sales].[ID] = [_SaleDetails].[SaleID]
                     WHERE {whereClause}{(skipInvalidStatuses ? " AND " + DocumentManager.GetValidDocumentStatusFilter() : string.Empty)}
                     GROUP BY [_Sales].[TransactionID], [_SaleDetailBonusLinks].[PromotionID]) [Promo]
                  GROUP BY [Promo].[PromotionID]";
        }

        /// <summary>
        /// Drops drafts linked to sales whose ID is positive while their SaleID is negative, then
        /// removes those links. The drafts are deleted first because the UHeaderID list comes from
        /// the link rows removed afterwards.
        /// </summary>
        internal static void DeleteSynchronizedSales()
        {
            IList<int> uHeaderIDs = DataContext.Database.ExecuteList<int>("SELECT [UHeaderID] FROM [_UHeaderSales] WHERE [SaleID] IN (SELECT [SaleID] FROM [_Sales] WHERE [ID] > 0 AND [SaleID] < 0)");
            foreach (int uHeaderID in uHeaderIDs)
            {
                DocumentManager.DeleteUHeader(uHeaderID, false, false);
            }

            DataContext.Database.ExecuteNonQuery("DELETE FROM [_UHeaderSales] WHERE [SaleID] IN (SELECT [SaleID] FROM [_Sales] WHERE [ID] > 0 AND [SaleID] < 0)");
        }

        /// <summary>
        /// Prepare QRCode for TPD Integration.
        /// </summary>
        /// <param name="sale">Sale.</param>
        private void PrepareHQRCode(Sale sale)
        {
            // Any earlier payload is removed first, so each early return below leaves the sale
            // without PrintQRCode.
            if (sale.HasProperty("PrintQRCode"))
            {
                sale.RemoveDynamicProperty("PrintQRCode");
            }

            // Without a customer code, a product expression, or a detail whose product is in that
            // expression, no payload is built.
            string customerCode = GetCustomerTPDCode(sale);
            if (string.IsNullOrEmpty(customerCode))
            {
                return;
            }

            int productAttribute = Common.ApplicationContext.Current.GetSetting<int>("TPDProductAttributeID", false);
            int productExpressionID = Common.ApplicationContext.Current.GetSetting<int>("TPDProductExpressionID", false);
            ExpressionInfo productExpression = ExpressionInfo.GetByID(productExpressionID, ExpressionType.Products);
            if (productExpression == null)
            {
                return;
            }

            if (sale.Details.FirstOrDefault(p => productExpression.ContainsElement(p.ProductID)) == null)
            {
                return;
            }

            // Maps product ID to the text value of the TPD product attribute for products of the
            // expression.
            IDictionary<int, string> products = DependencyProvider.GetDependency<IConfigurationManager>().GetCustomTextAttributeValues(productAttribute, productExpressionID);
            if (products == null)
            {
                return;
            }

            // Payload is Series;customerCode then productCode;quantity per detail whose product
            // has a non-empty code, e.g. "S1;C9;P1;2.5;P2;3".
            StringBuilder codes = new StringBuilder();
            codes.Append(sale.Series);
            codes.Append(';');
            codes.Append(customerCode);
            int products_n = 0;

            foreach (SaleDetail saleDetail in sale.Details)
            {
                string productCode;
                if (products.TryGetValue(saleDetail.ProductID, out productCode))
                {
                    if (!string.IsNullOrEmpty(productCode))
                    {
                        codes.Append(';');
                        codes.Append(productCode);
                        codes.Append(';');
                        // "0.##" with invariant culture keeps up to two decimals and drops
                        // trailing zeros: 2.50 becomes "2.5", 3 becomes "3", 1.256 becomes "1.26".
                        codes.Append(saleDetail.BasicQuantity.ToString("0.##", CultureInfo.InvariantCulture));
                        products_n++;
                    }
                }
            }

            sale.AddDynamicProperty<string>("PrintQRCode", string.Empty, codes.ToString());
        }

        /// <summary>
        /// Prepare QRCode for TPD Integration.
        /// </summary>
        /// <param name="sale">Sale.</param>
        private void PrepareZQRCode(Sale sale)
        {
            if (sale.HasProperty("PrintQRCode"))
            {
                sale.RemoveDynamicProperty("PrintQRCode");
            }
            string customerCode = GetCustomerTPDCode(sale);
            if (string.IsNullOrEmpty(customerCode))
            {
                return;
            }
            Common.ApplicationContext.Current.GetSetting<int>("TPDProductAttributeID", false);
            int productExpressionID = Common.ApplicationContext.Current.GetSetting<int>("TPDProductExpressionID", false);
            ExpressionInfo productExpression = ExpressionInfo.GetByID(productExpressionID, ExpressionType.Products);
            if (productExpression == null)
            {
                return;
            }

            if (sale.Details.FirstOrDefault(p => productExpression.ContainsElement(p.ProductID)) == null)
            {
                return;
            }

            // Writes {"properties":[{"document":Series},{"destination":customerCode}]}; unlike
            // PrepareHQRCode, no product codes or quantities are included.
            using (StringWriter sw = new StringWriter())
            {
                using (JsonTextWriter writer = new JsonTextWriter(sw))
                {
                    writer.WriteStartObject();
                    writer.WritePropertyName("properties");
                    writer.WriteStartArray();
                    writer.WriteStartObject();
                    writer.WritePropertyValue("document", sale.Series);
                    writer.WriteEndObject();
                    writer.WriteStartObject();
                    writer.WritePropertyValue("destination", customerCode);
                    writer.WriteEndObject();
                    writer.WriteEndArray();
                    writer.WriteEndObject();
                    // Close flushes the JSON writer, so sw.ToString holds the complete text.
                    writer.Close();
                    sale.AddDynamicProperty("PrintQRCode", string.Empty, sw.ToString());
                }
            }
        }

        /// <summary>
        /// Returns the customer's text value for the TPDCustomerAttributeID attribute. An ID of 0
        /// or below, an unknown attribute, or a value that is not text all give null.
        /// </summary>
        private string GetCustomerTPDCode(Sale sale)
        {
            int customerAttributeID = Common.ApplicationContext.Current.GetSetting<int>("TPDCustomerAttributeID", false);
            CustomAttributeInfo customerAttribute = null;
            if (customerAttributeID > 0)
            {
                customerAttribute = CustomAttributeInfo.GetByID(customerAttributeID);
            }
            if (customerAttribute != null)
            {
                CustomAttributesRepository attributeValues = new CustomAttributesRepository(sale.CustomerID, CustomAttributeEntity.Customer);
                TextAttributeValue saleValue = attributeValues.GetValue(customerAttribute) as TextAttributeValue;
                return saleValue?.Value;
            }
            return null;
        }

        /// <summary>
        /// Customer IDs of today's ordinary sales in ascending order; there is no DISTINCT, so a
        /// customer appears once per sale.
        /// </summary>
        public List<int> GetCustomerWithTodaySales()
        {
            string filter = @"SELECT CustomerID FROM [_Sales] WHERE Date(SaleDate) = Date(@SaleDate)  AND " 
                            + DocumentManager.GetSaleTypeFilter(Model.Operation.Sale) + " ORDER BY CustomerID";
 
            return DataContext.Database.ExecuteList<int>(filter, 
            DataContext.Database.CreateParameter("SaleDate", DbType.DateTime, DateTime.Now.Date)) as List<int>;
        }

        /// <summary>
        /// True when the customer has at least one ordinary sale dated today; a null count compares
        /// as false.
        /// </summary>
        public bool HasTodaySalesTaken(int customerID)
        {
            string filter = @"SELECT Count(ID) FROM [_Sales] WHERE CustomerID = @CustomerID AND Date(SaleDate) = Date(@SaleDate) AND " 
                            + DocumentManager.GetSaleTypeFilter(Model.Operation.Sale) + " ";
 
            return DataContext.Database.ExecuteScalar<int?>(filter,
                   DataContext.Database.CreateParameter("CustomerID", DbType.Int32, customerID),
                   DataContext.Database.CreateParameter("SaleDate", DbType.DateTime, DateTime.Now.Date)) > 0;
        }
    }
}
