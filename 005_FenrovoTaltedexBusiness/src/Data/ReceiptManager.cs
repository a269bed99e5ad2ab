/*
 * Records customer receipts against locally stored unpaid invoices and sales, reverses them on
 * cancel, and keeps the per-employee and per-customer credit rows in step with both. The public
 * interface members read the NegativeInvoiceInReceipts, TradeEffectsInCredit and
 * ConsiderUnpaidPackagings settings and pass them to static internal methods that do the work.
 * Saving a regular receipt walks its details: linked invoice rows are lowered first, then the
 * matching document from the caller's list drives the employee and customer credit updates, and
 * only then is the receipt saved completely. Cancelling marks the receipt invalidated, adds paid
 * values back to the invoice rows and saves credit rows built by the cancel-preview methods. Both
 * can run in a database transaction that is rolled back on any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Text;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Properties;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Database access goes through the shared DataContext.Database, and all SQL uses SQLite date
    /// functions such as date() and julianday().
    /// </summary>
    internal class ReceiptManager : TaltedexManager, IReceiptManager
    {
        #region IReceiptManager member

        /// <summary>
        /// A null customer becomes an empty array, which the overload below reads as "no customer
        /// filter".
        /// </summary>
        public decimal GetReceiptsCashValue(DateTime date, int? customerID = null)
        {
            return GetReceiptsCashValue(date, (customerID == null ? new int[0] : new[] { customerID.Value }));
        }
        /// <summary>
        /// Sums the values of cash receipts made on the given calendar day, skipping invalidated
        /// ones, optionally restricted to a set of customers.
        /// </summary>
        public decimal GetReceiptsCashValue(DateTime date, int[] customerIDs)
        {
            var queryBuilder = new StringBuilder();
            // The invalidated status is inlined as a byte. The mask test keeps payment modes whose
            // PropertiesMask contains every bit of the Cash flag. Comparing date() on both sides
            // ignores the time of day.
            queryBuilder.AppendFormat(
@"SELECT SUM([Value]) FROM [_Receipts]
                  INNER JOIN [_PaymentModes] ON [_PaymentModes].[ID] = [_Receipts].[PaymentModeID]
                  WHERE [DocumentStatusID] <> {0} AND date(@date) = date([ReceiptDate]) AND [_PaymentModes].[PropertiesMask] & @paymentModeMask = @paymentModeMask",
                                      Convert.ToByte(DocumentStatus.Invalidated));
            // With an empty array no IN clause is added, so receipts of all customers are summed.
            if (customerIDs.Length > 0)
                queryBuilder.AppendFormat(" AND [CustomerID] IN ({0})", customerIDs.GetValuesList());
            // The scalar sum is rounded to the precision of the default currency before it is
            // returned.
            return DataContext.Database.ExecuteScalar<decimal>(queryBuilder.ToString(),
                                                               DataContext.Database.CreateParameter("date", DbType.Date, date),
                                                               DataContext.Database.CreateParameter("paymentModeMask", DbType.Byte, Convert.ToByte(PaymentModeProperties.Cash))).Round(ApplicationContext.Current.DefaultCurrency.Precision);
        }
        /// <summary>
        /// Same day-sum as above but for one customer and every payment mode, not just cash.
        /// </summary>
        public decimal GetReceiptsValue(DateTime date, int customerID)
        {
            const string query = @"SELECT SUM([Value]) FROM [_Receipts]
                  WHERE [DocumentStatusID] <> {0} AND [CustomerID] = @customerID AND date(@date) = date([ReceiptDate])";

            return DataContext.Database.ExecuteScalar<decimal>(
                String.Format(query, Convert.ToByte(DocumentStatus.Invalidated)), 
                DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("date", DbType.Date, date)).Round(ApplicationContext.Current.DefaultCurrency.Precision);
        }
        /// <summary>
        /// Both totals start at zero and stay zero when the customer has no unpaid invoices.
        /// Example with TradeEffectsInCredit off: an invoice with UnpaidValue 100 and
        /// UnconfirmedValue 30 adds 130 to the unpaid total, and also to the overdue total if its
        /// due date is before today. With the setting on, it adds only 100.
        /// </summary>
        public void ComputeUnpaidInvoicesValue(int customerID, out Decimal totalUnpaidValue, out Decimal totalOverdueValue)
        {
            totalUnpaidValue = totalOverdueValue = 0;
            var unpaidInvoices = UnpaidInvoice.GetList(BusinessObjectBase<UnpaidInvoice>.PropertyEquals("CustomerID", customerID));
            if(!unpaidInvoices.IsNullOrEmpty())
            {
                var tradeEffectsInCredit = ApplicationContext.Current.GetSetting<bool>("TradeEffectsInCredit", false);
                var considerPackagings = ApplicationContext.Current.GetSetting<bool>("ConsiderUnpaidPackagings", false);
                var considerReturns = ApplicationContext.Current.GetSetting<bool>("NegativeInvoiceInReceipts", false);
                foreach (var invoice in unpaidInvoices)
                {
                    // Packaging invoices count only when ConsiderUnpaidPackagings is set, and zero
                    // or negative invoices only when NegativeInvoiceInReceipts is set.
                    if (!considerPackagings && invoice.Packaging)
                        continue;
                    if (!considerReturns && invoice.TotalValue <= 0)
                        continue;
                    var totalInvoiceUnpaid = invoice.UnpaidValue + (!tradeEffectsInCredit ? invoice.UnconfirmedValue : 0);
                    // Invoices that net to zero add nothing to either total.
                    if (totalInvoiceUnpaid != 0)
                    {
                        totalUnpaidValue += totalInvoiceUnpaid;
                        if (invoice.DueDate < DateTime.Today) totalOverdueValue += totalInvoiceUnpaid;
                    }
                }
            }
        }
        /// <summary>
        /// Builds the employee picker for the unpaid-invoice screens. The first item is always the
        /// "all" entry with ID -1, except when the UnpaidInvoicesOnPalm setting is below 2; then
        /// only the current employee is returned and no "all" entry is added.
        /// </summary>
        public List<NamedItem> GetEmployeesWithUnpaidInvoices(int? customerID, int? ownerID)
        {
            var items = new List<NamedItem>();
            if (ApplicationContext.Current.GetSetting<int>("UnpaidInvoicesOnPalm", false) < 2)
            {
                items.Add(new NamedItem(ApplicationContext.Current.CurrentEmployeeInfo.ID, ApplicationContext.Current.CurrentEmployeeInfo.Name));
                return items;
            }
            // DISTINCT is needed because the join yields one row per unpaid invoice, and an
            // employee can own many.
            const string query = @"SELECT DISTINCT [_Employees].[ID], [_Employees].[Name] FROM [_Employees]
                INNER JOIN [_UnpaidInvoices] ON [_UnpaidInvoices].[EmployeeID] = [_Employees].[ID]";
            var queryBuilder = new StringBuilder(query);
            queryBuilder.AppendLine();
            var parameters = new List<DbParameter>();

            // SQL fragment shared by every branch below. It keeps invoices with a nonzero unpaid
            // value when negative invoices are allowed, and a positive one otherwise, and excludes
            // packagings unless they are considered.
            var considerReturns = "[_UnpaidInvoices].[UnpaidValue] " +
                (ApplicationContext.Current.GetSetting<bool>("NegativeInvoiceInReceipts", false) ? "<>" : ">") + " 0";
            if (!ApplicationContext.Current.GetSetting<bool>("ConsiderUnpaidPackagings", false))
                considerReturns += " AND [_UnpaidInvoices].[Packaging] = 0";
            
            // An owner filter takes precedence over a customer filter. With neither, employees are
            // listed across all customers.
            if (ownerID != null)
            {
                queryBuilder.AppendFormat(@" INNER JOIN [_Customers] ON [_UnpaidInvoices].[CustomerID] = [_Customers].[ID] AND [_Customers].[OwnerID] = @ownerID
                            WHERE " + considerReturns);
                parameters.Add(DataContext.Database.CreateParameter("ownerID", DbType.Int32, ownerID));
            }
            else if (customerID != null)
            {
                queryBuilder.AppendFormat(" WHERE [_UnpaidInvoices].[CustomerID] = @customerID AND " + considerReturns);
                parameters.Add(DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID));
            }
            else
            {
                queryBuilder.AppendFormat(" WHERE " + considerReturns);
            }
            queryBuilder.Append(" ORDER BY [_Employees].[Name]");

            using (IDataReader reader = DataContext.Database.ExecuteReader(queryBuilder.ToString(), parameters.ToArray()))
            {
                while (reader.Read()) items.Add(new NamedItem(reader.GetInt32(0), reader.GetString(1)));
            }
            // The current employee is added when no row matches both its ID and its name, so the
            // user can always pick themselves.
            if (items.FirstOrDefault(item => item.ID == ApplicationContext.Current.CurrentEmployeeInfo.ID && 
                                              item.Name == ApplicationContext.Current.CurrentEmployeeInfo.Name) == null)
            {
                items.Add(new NamedItem(ApplicationContext.Current.CurrentEmployeeInfo.ID, ApplicationContext.Current.CurrentEmployeeInfo.Name));
            }
            // The list is sorted again because the current employee may have been appended at the
            // end. The "all" entry is inserted after sorting so that it stays first.
            items = items.OrderBy(e => e.Name).ToList();
            items.Insert(0, new NamedItem(-1, Resources.CommonTexts_AllM));
            return items;
        }
        /// <summary>
        /// Both flags come from application settings; cashCollector and includePackagings come from
        /// the caller.
        /// </summary>
        public IEnumerable<UnpaidDocument> GetUnpaidInvoices(int employeeID, int? customerID, int routeID, bool cashCollector = false, bool includePackagings = false)
        {
            return GetUnpaidDocuments(employeeID, customerID, routeID, cashCollector, includePackagings, 
                ApplicationContext.Current.GetSetting<bool>("NegativeInvoiceInReceipts", false),
                ApplicationContext.Current.GetSetting<bool>("TradeEffectsInCredit", false));
        }
        /// <summary>
        /// Runs the save inside its own transaction.
        /// </summary>
        public Receipt SaveReceipt(Receipt receipt, List<UnpaidDocument> unpaidDocuments, bool updateCredit)
        {
            return SaveReceipt(receipt, unpaidDocuments, updateCredit, true);
        }
        /// <summary>
        /// Runs the cancel inside its own transaction, with the credit flags taken from settings.
        /// </summary>
        public void CancelReceipt(Receipt receipt, bool updateCredit)
        {
            CancelReceipt(receipt, updateCredit, 
                ApplicationContext.Current.GetSetting<bool>("NegativeInvoiceInReceipts", false),
                ApplicationContext.Current.GetSetting<bool>("TradeEffectsInCredit", false), true);
        }
        /// <summary>
        /// With beforeCancel set, the preview temporarily restores the invoice rows inside a
        /// transaction that is rolled back at the end.
        /// </summary>
        public IEnumerable<CustomerCreditInfo> GetCustomerCreditOnReceiptCancel(Receipt receipt, bool beforeCancel = false)
        {
            return GetCustomerCreditOnReceiptCancel(receipt, ApplicationContext.Current.GetSetting<bool>("NegativeInvoiceInReceipts", false),
                ApplicationContext.Current.GetSetting<bool>("TradeEffectsInCredit", false), beforeCancel);
        }
        public EmployeeCreditInfo GetEmployeeCreditOnReceiptCancel(Receipt receipt)
        {
            return GetEmployeeCreditOnReceiptCancel(receipt, ApplicationContext.Current.GetSetting<bool>("NegativeInvoiceInReceipts", false));
        }
        /// <summary>
        /// Thin wrapper over the private counter query.
        /// </summary>
        public void GetUnpaidInvoicesCounters(int customerID, out int invoicesNo, out int overduesNo, out int maxOverdueDays)
        {
            ComputeUnpaidInvoicesCounters(customerID, out invoicesNo, out overduesNo, out maxOverdueDays);
        }
        /// <summary>
        /// Counts the receipt rows whose ID is negative.
        /// </summary>
        public int GetUnsynchronizedReceipsCount()
        {
            return DataContext.Database.ExecuteScalar<int>(
                @"SELECT COUNT(*) FROM [_Receipts] WHERE [ID] < 0 ", new DbParameter[] { });
        } 
        #endregion

        #region Internal methods

        /// <summary>
        /// When inTransaction is false, the caller owns the transaction and any rollback.
        /// Invalidated receipts are only persisted. Advances are saved without details, and the
        /// advance counters are updated when updateCredit is set. updateCredit is consulted only
        /// for advances; regular receipts always update invoices and credit.
        /// </summary>
        internal static Receipt SaveReceipt(Receipt receipt, IList<UnpaidDocument> unpaidDocuments, bool updateCredit, bool inTransaction)
        {
            try
            {
                if (inTransaction) DataContext.Database.BeginTransaction();
                if (receipt.Status == DocumentStatus.Invalidated)
                {
                    receipt = Receipt.SaveComplete(receipt);
                }
                else if (receipt.ReceiptTypeID == (int)ReceiptTypes.Advance)
                {
                    receipt = Receipt.Save(receipt);
                    if (updateCredit)
                    {
                        UpdateEmployeeCreditInfo(receipt);
                        UpdateCustomerCreditInfo(receipt);
                    }
                }
                else
                {
                    foreach (var receiptDetail in receipt.Details)
                    {
                        // For a trade-effect payment, the detail itself records the paid amount as
                        // unconfirmed before it is persisted.
                        if (receipt.PaymentMode.IsTradeEffect) receiptDetail.UnconfirmedValue += receiptDetail.PayedValue;
                        // The invoice row is written before the credit updates.
                        // UpdateCustomerCreditInfo may recount the customer's unpaid invoices from
                        // the database, and that count must already see this payment.
                        UpdateUnpaidInvoice(receiptDetail, receipt.PaymentMode.IsCash, receipt.PaymentMode.IsTradeEffect);
                        // A detail with an invoice link, or with no sale, is matched by LinkID.
                        // Otherwise it is matched by SaleID. Example: a detail with an empty link
                        // and SaleID 7 is matched to the document whose SaleID is 7.
                        var unpaidDocument = 
                            (!string.IsNullOrEmpty(receiptDetail.InvoiceLinkID) || receiptDetail.SaleID == null
                             ? unpaidDocuments.FirstOrDefault(document => document.LinkID == receiptDetail.InvoiceLinkID)
                             : unpaidDocuments.FirstOrDefault(document => document.SaleID == receiptDetail.SaleID));
                        // Details with no matching document in the list change the invoice row but
                        // no credit counters.
                        if (unpaidDocument != null)
                        {
                            // The wrapper in the caller's list is raised in memory, so later reads
                            // of that list show the trade effect.
                            if (receipt.PaymentMode.IsTradeEffect) unpaidDocument.UnconfirmedValue += receiptDetail.PayedValue;
                            UpdateEmployeeCreditInfo(receiptDetail, unpaidDocument.InnerDocument, receipt.PaymentMode.IsTradeEffect);
                            UpdateCustomerCreditInfo(receiptDetail, unpaidDocument.InnerDocument, receipt.PaymentMode.IsTradeEffect);
                        }
                    }
                    // The complete save, with details, happens only after every invoice row and
                    // credit counter has been adjusted.
                    receipt = Receipt.SaveComplete(receipt);
                }
                if (inTransaction) DataContext.Database.CommitTransaction();
                return receipt;
            }
            catch (Exception exception)
            {
                // If the rollback itself fails, a BugCheckException carrying the rollback message
                // and wrapping the first exception is thrown. Otherwise the first exception is
                // rethrown with its stack intact.
                if (inTransaction)
                {
                    try
                    {
                        DataContext.Database.RollbackTransaction();
                    }
                    catch (Exception ex)
                    {
                        throw new BugCheckException(ex.Message, exception); //se intercep»õeaza original exception
                    }
                }
                throw;
            }
        }
        /// <summary>
        /// Order matters: the receipt is saved as invalidated first, then its invoice rows are
        /// restored, and only then are the credit rows built. The customer preview reads the
        /// restored rows and relies on the Invalidated status to subtract the payment back out.
        /// </summary>
        internal static void CancelReceipt(Receipt receipt, bool updateCredit, bool considerReturns, bool tradeEffectsInCredit, bool inTransaction)
        {
            try
            {
                if (inTransaction) DataContext.Database.BeginTransaction();
                receipt.Status = DocumentStatus.Invalidated;
                receipt = Receipt.Save(receipt);
                if (!receipt.Advance)
                    UpdateUnpaidInvoicesOnReceiptCancel(receipt.ID, receipt.PaymentMode.IsCash, receipt.PaymentMode.IsTradeEffect);
                if (updateCredit)
                {
                    // The preview methods return adjusted copies, which are saved here.
                    EmployeeCreditInfo.Save(GetEmployeeCreditOnReceiptCancel(receipt, considerReturns));
                    foreach (var info in GetCustomerCreditOnReceiptCancel(receipt, considerReturns, tradeEffectsInCredit))
                        CustomerCreditInfo.Save(info);
                }
                if (inTransaction) DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                // Unlike SaveReceipt, a failure during rollback is not wrapped and replaces the
                // first exception.
                if (inTransaction) DataContext.Database.RollbackTransaction();
                throw;
            }
        }
        
        #endregion

        #region Private methods
        
        /// <summary>
        /// True only for the two UnpaidInvoicesOnPalm values with simple validation. In that mode,
        /// counters and credit changes are limited to invoices owned by the current employee.
        /// </summary>
        private static bool ShouldUseUnpaidInvoicesSimpleValidation()
        {
            var unpaidInvoiceOnPalm = ApplicationContext.Current.GetSetting<UnpaidInvoicesAccess>("UnpaidInvoicesOnPalm", false);
            return unpaidInvoiceOnPalm == UnpaidInvoicesAccess.AllAndSimpleValidation ||
                unpaidInvoiceOnPalm == UnpaidInvoicesAccess.AllWithoutPackagingsSimpleValidation;
        }

        /// <summary>
        /// Only details with an invoice link touch the table; sale details are ignored. The unpaid
        /// value is set outright from the detail, not decremented. Example: detail UnpaidValue 120
        /// and PayedValue 50 gives a row UnpaidValue of 70, plus CashValue +50 for cash or
        /// UnconfirmedValue +50 for a trade effect. The row is flagged dirty.
        /// </summary>
        private static void UpdateUnpaidInvoice(ReceiptDetail receiptDetail, bool cashPaymentMode, bool effectPaymentMode)
        {
            if (!string.IsNullOrEmpty(receiptDetail.InvoiceLinkID))
            {
                var query = @"UPDATE [_UnpaidInvoices] SET [_Dirty] = 1, [UnpaidValue] = @unpaidValue " +
                            (cashPaymentMode ? " ,[CashValue] = [CashValue] + @payedValue " : "") + " " +
                            (effectPaymentMode ? " ,[UnconfirmedValue] = [UnconfirmedValue] + @payedValue " : "") + " " +
                            "WHERE [LinkID] = @invoiceLinkID";
                DataContext.Database.ExecuteNonQuery(query,
                    DataContext.Database.CreateParameter("unpaidValue", DbType.Currency, receiptDetail.UnpaidValue - receiptDetail.PayedValue),
                    DataContext.Database.CreateParameter("payedValue", DbType.Currency, receiptDetail.PayedValue),
                    DataContext.Database.CreateParameter("invoiceLinkID", DbType.String, receiptDetail.InvoiceLinkID));
            }
        }
        /// <summary>
        /// Inverse of UpdateUnpaidInvoice, but relative. Each linked detail of the stored receipt
        /// adds its paid value back to UnpaidValue and takes it back out of CashValue or
        /// UnconfirmedValue, depending on the payment mode.
        /// </summary>
        private static void UpdateUnpaidInvoicesOnReceiptCancel(int receiptID, bool cashPaymentMode, bool effectPaymentMode)
        {
            foreach (var receiptDetail in ReceiptDetail.GetByReceiptID(receiptID))
            {
                if (!string.IsNullOrEmpty(receiptDetail.InvoiceLinkID))
                {
                    const string query = @"UPDATE [_UnpaidInvoices] SET [_Dirty] = 1, [UnpaidValue] = [UnpaidValue] + @payedValue {0} {1}
        WHERE [LinkID] = @invoiceLinkID";
                    DataContext.Database.ExecuteNonQuery(
                        string.Format(query, (cashPaymentMode ? " ,[CashValue] = [CashValue] - @payedValue" : ""),
                        (effectPaymentMode ? " ,[UnconfirmedValue] = [UnconfirmedValue] - @payedValue" : "")),
                        DataContext.Database.CreateParameter("payedValue", DbType.Currency, receiptDetail.PayedValue),
                        DataContext.Database.CreateParameter("invoiceLinkID", DbType.String, receiptDetail.InvoiceLinkID));
                }
            }
        }
        /// <summary>
        /// All three outputs start at zero. The shared clause keeps only invoices with a positive
        /// total that are still open. An invoice is open when its unpaid value is positive, or,
        /// with TradeEffectsInCredit off, when its unpaid plus unconfirmed value is positive.
        /// Packagings are dropped unless considered, and under simple validation only the current
        /// employee's invoices are kept.
        /// </summary>
        private static void ComputeUnpaidInvoicesCounters(int customerID, out int invoicesNo, out int overduesNo, out int maxOverdueDays)
        {
            invoicesNo = overduesNo = maxOverdueDays = 0;
            var considerTradeEffects = ApplicationContext.Current.GetSetting<bool>("TradeEffectsInCredit", false);
            var additionalConditionsClause = (considerTradeEffects ? @"AND [UnpaidValue] > 0" : @"AND ([UnpaidValue] + [UnconfirmedValue]) > 0") +
                                    @"
                                    " + (ShouldUseUnpaidInvoicesSimpleValidation() ? " AND [EmployeeID] = @employeeID" : "") + @"
                                    " + (ApplicationContext.Current.GetSetting<bool>("ConsiderUnpaidPackagings", false) ? "" : " AND [Packaging] = 0") + @"
                                     AND [TotalValue] > 0";
            // With CountUnpaidInvoiceDates set, distinct invoice dates are counted instead of
            // rows. Example: three open invoices, two of them on the same date, count as 2 instead
            // of 3.
            var countedDateColumn = ApplicationContext.Current.GetSetting<bool>("CountUnpaidInvoiceDates", false) ? "DISTINCT [Date]" : "*";
            var parameters = new List<DbParameter>
                                 {
                                     DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID),
                                     DataContext.Database.CreateParameter("date", DbType.Date, DateTime.Today)
                                 };
            // The employee parameter is added only when the clause above references it. Both
            // places call the same check.
            if(ShouldUseUnpaidInvoicesSimpleValidation())
                parameters.Add(DataContext.Database.CreateParameter("employeeID", DbType.Int32, ApplicationContext.Current.CurrentEmployeeInfo.ID));

            //facturi
            invoicesNo = DataContext.Database.ExecuteScalar<int>(String.Format(@"SELECT COUNT({0})
                                      FROM [_UnpaidInvoices] WHERE [CustomerID] = @customerID " + additionalConditionsClause, countedDateColumn), parameters.ToArray());
            //facturi scadente
            overduesNo = DataContext.Database.ExecuteScalar<int>(String.Format(@"SELECT COUNT({0})
                                      FROM [_UnpaidInvoices] WHERE [CustomerID] = @customerID 
                                      and COALESCE(julianday(@date) - julianday([DueDate]), 0) > 0 " + additionalConditionsClause, countedDateColumn), parameters.ToArray());
            //zile maxime de scadenta
            maxOverdueDays = Convert.ToInt32(DataContext.Database.ExecuteScalar<decimal>(@"SELECT COALESCE(julianday(@date) - julianday(MIN([DueDate])), 0)
                                      FROM [_UnpaidInvoices] WHERE [CustomerID] = @customerID " + additionalConditionsClause, parameters.ToArray()));
        }
        /// <summary>
        /// Finds receipts that share customer, employee and exact receipt datetime with at least
        /// one other receipt, and deletes every positive-ID member of each such group together with
        /// its details. None of the group is kept. Negative-ID rows count toward a group but are
        /// never selected.
        /// </summary>
        internal static void CleanupDuplicates()
        {
            const string query = @"SELECT DISTINCT [ID] FROM [_Receipts] r
                            INNER JOIN (
                                SELECT [CustomerID], [EmployeeID], datetime([ReceiptDate]) AS ReceiptDate, COUNT(*) AS lines 
                                FROM [_Receipts] 
                                GROUP BY [CustomerID], [EmployeeID], datetime([ReceiptDate])
                            ) cr ON cr.lines > 1 AND r.[CustomerID] = cr.[CustomerID] AND r.[EmployeeID] = cr.[EmployeeID] AND datetime(r.[ReceiptDate]) = datetime(cr.[ReceiptDate])
                            WHERE [ID] > 0";
            try
            {
                DataContext.Database.BeginTransaction();
                foreach (var currentID in DataContext.Database.ExecuteList<int>(query))
                {
                    // Details go first, so no detail is left pointing at a deleted receipt.
                    DataContext.Database.ExecuteNonQuery(
                        "DELETE FROM [_ReceiptDetails] WHERE [ReceiptID] = @ReceiptID",
                        DataContext.Database.CreateParameter("ReceiptID", DbType.Int32, currentID));
                    DataContext.Database.ExecuteNonQuery(
                        "DELETE FROM [_Receipts] WHERE [ID] = @ID",
                        DataContext.Database.CreateParameter("ID", DbType.Int32, currentID));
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
                // Cached commands are cleared whether the cleanup commits or fails.
                DataContext.Database.ClearCachedCommands();
            }
        }

        /// <summary>
        /// Advance receipts raise the current employee's advance counters, split by whether the
        /// payment is a trade effect.
        /// </summary>
        internal static void UpdateEmployeeCreditInfo(Receipt receipt)
        {
            var creditInfo = EmployeeCreditInfo.GetByCurrentEmployeeID();
            if (receipt.PaymentMode.IsTradeEffect)
                creditInfo.AdvanceReceiptsEffects += receipt.Value;
            else
                creditInfo.AdvanceReceiptsNoEffects += receipt.Value;
            EmployeeCreditInfo.Save(creditInfo);
        }

        /// <summary>
        /// Applies only to documents owned by the current employee that pass the packaging and
        /// value filters. Here the value filter reads NegativeInvoiceInReceipts from settings,
        /// while the cancel path receives it as a parameter.
        /// </summary>
        internal static void UpdateEmployeeCreditInfo(ReceiptDetail receiptDetail, IUnpaidDocument unpaidDocument, bool tradeEfectPaymentMode)
        {
            if(unpaidDocument.EmployeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID &&
               (ApplicationContext.Current.GetSetting<bool>("ConsiderUnpaidPackagings", false) || !unpaidDocument.Packaging) &&
               ((ApplicationContext.Current.GetSetting<bool>("NegativeInvoiceInReceipts", false) &&
                unpaidDocument.TotalValue != decimal.Zero) || unpaidDocument.TotalValue > 0))
            {
                var creditInfo = EmployeeCreditInfo.GetByCurrentEmployeeID();
                // A sale lowers Sales only when the detail carries a SaleID and the sale has a
                // nonzero value that affects credit. An invoice always lowers Unpaid. A trade
                // effect moves the same amount into Unconfirmed.
                if (unpaidDocument is Sale)
                {
                    var sales = (receiptDetail.SaleID != null) && ((Sale)unpaidDocument).GetValueThatAffectsCredit() != Decimal.Zero;
                    creditInfo.Sales -= (sales ? receiptDetail.PayedValue : Decimal.Zero);
                    if (tradeEfectPaymentMode) creditInfo.Unconfirmed += (sales ? receiptDetail.PayedValue : Decimal.Zero);
                }
                else
                {
                    creditInfo.Unpaid -= receiptDetail.PayedValue;
                    if (tradeEfectPaymentMode) creditInfo.Unconfirmed += receiptDetail.PayedValue;
                }
                EmployeeCreditInfo.Save(creditInfo);
            }
        }

        /// <summary>
        /// Works on a deep clone, so the stored employee row is unchanged until the caller saves
        /// the result. Each adjustment is the reverse of UpdateEmployeeCreditInfo.
        /// </summary>
        internal static EmployeeCreditInfo GetEmployeeCreditOnReceiptCancel(Receipt receipt, bool considerReturns)
        {
            var employeeCreditInfo = EmployeeCreditInfo.GetByCurrentEmployeeID().DeepClone();
            if(receipt.Advance)
            {
                if (receipt.PaymentMode.IsTradeEffect)
                    employeeCreditInfo.AdvanceReceiptsEffects -= receipt.Value;
                else
                    employeeCreditInfo.AdvanceReceiptsNoEffects -= receipt.Value;
            }
            else
            {
                foreach (var detail in receipt.Details)
                {
                    // Details without an invoice link are treated as sale payments. With
                    // considerReturns set, sales with a negative credit-affecting value also
                    // count.
                    if(string.IsNullOrEmpty(detail.InvoiceLinkID))
                    {
                        var sales = considerReturns
                            ? (detail.SaleID != null) && Sale.GetByID(detail.SaleID.Value).GetValueThatAffectsCredit() != Decimal.Zero
                            : (detail.SaleID != null) && Sale.GetByID(detail.SaleID.Value).GetValueThatAffectsCredit() > Decimal.Zero;
                        employeeCreditInfo.Sales += (sales ? detail.PayedValue : Decimal.Zero);
                        if (receipt.PaymentMode.IsTradeEffect)
                            employeeCreditInfo.Unconfirmed -= (sales ? detail.PayedValue : Decimal.Zero);
                    }
                    else
                    {
                        var unpaidInvoice = (!string.IsNullOrEmpty(detail.InvoiceLinkID)
                                        ? UnpaidInvoice.GetList(BusinessObjectBase<UnpaidInvoice>.PropertyEquals("LinkID", detail.InvoiceLinkID)).FirstOrDefault() : null);
                        // Linked details count only when the invoice row still exists and belongs
                        // to the current employee. The row is read as currently stored.
                        if (unpaidInvoice != null && unpaidInvoice.EmployeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID)
                        {
                            if ((ApplicationContext.Current.GetSetting<bool>("ConsiderUnpaidPackagings", false) || !unpaidInvoice.Packaging) &&
                               ((considerReturns && unpaidInvoice.TotalValue != decimal.Zero) || unpaidInvoice.TotalValue > 0))
                            {
                                employeeCreditInfo.Unpaid += detail.PayedValue;
                                if (receipt.PaymentMode.IsTradeEffect)
                                    employeeCreditInfo.Unconfirmed -= detail.PayedValue;
                            }
                        }
                    }
                }
            }
            return employeeCreditInfo;
        }

        /// <summary>
        /// Parameters are added only for the filters the query uses. A positive routeID restricts
        /// to the customer's planning items for the current planning and that day, -1 excludes
        /// customers flagged as planned this week, and any other value applies no route filter.
        /// With cashCollector, customerID is matched against the customer's OwnerID instead.
        /// </summary>
        internal static IEnumerable<UnpaidDocument> GetUnpaidDocuments(int employeeID, int? customerID, int routeID, bool cashCollector = false, 
            bool includePackagings = false, bool considerReturns = false, bool tradeEffectsInCredit = false)
        {
            var documents = new List<UnpaidDocument>();
            var parameters = new List<DbParameter>();
            if (employeeID > 0)
                parameters.Add(DataContext.Database.CreateParameter("employeeID", DbType.Int32, employeeID));
            if (customerID != null)
                parameters.Add(DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID.Value));
            if (routeID > 0)
            {
                parameters.Add(DataContext.Database.CreateParameter("currentPlanningID", DbType.Int32, ApplicationContext.Current.CurrentPlanningID));
                parameters.Add(DataContext.Database.CreateParameter("dayID", DbType.Int32, routeID));
            }

            // The base select comes from UnpaidInvoice, and each row is turned back into an
            // UnpaidInvoice by CreateFromRecord and wrapped in an UnpaidDocument.
            var queryBuilder = new StringBuilder(UnpaidInvoice.GetSelectQuery());
            queryBuilder.Append("INNER JOIN [_Customers] ON [_Customers].[ID] = [_UnpaidInvoices].[CustomerID]");
            if (routeID > 0) queryBuilder.Append("INNER JOIN [_PlanningItems] ON [_PlanningItems].[CustomerID] = [_Customers].[ID]");
            var valueComparison = considerReturns ? "<>" : ">";
            // Example: with considerReturns and tradeEffectsInCredit both off, the condition reads
            // "([UnpaidValue] > 0 OR [UnconfirmedValue] > 0)". Turning tradeEffectsInCredit on
            // drops the OR part.
            var condition = String.Format(employeeID > 0 ? " WHERE [_UnpaidInvoices].[EmployeeID] = @employeeID AND ([_UnpaidInvoices].[UnpaidValue] {0} 0 {1})" : " WHERE ([_UnpaidInvoices].[UnpaidValue] {0} 0 {1})", 
                valueComparison, (tradeEffectsInCredit ? string.Empty : "OR [_UnpaidInvoices].[UnconfirmedValue] " + valueComparison + " 0"));
            queryBuilder.Append(condition);
            queryBuilder.Append(!includePackagings ? " AND [_UnpaidInvoices].[Packaging] = 0" : "");
            if (customerID != null) queryBuilder.Append(cashCollector ? " AND [_Customers].[OwnerID] = @customerID" : " AND [_UnpaidInvoices].[CustomerID] = @customerID");
            if (routeID > 0) queryBuilder.Append(" AND ([_PlanningItems].[PlanningID] = @currentPlanningID AND [_PlanningItems].[DayID] = @dayID)");
            else if (routeID == -1) queryBuilder.AppendFormat(" AND ([_Customers].[PropertiesMask] & {0}) <> {0}", 
                Convert.ToInt16(CustomerProperties.PlannedOnCurrentWeek));
            // Results are ordered by customer name only when the list spans several customers.
            if (customerID == null) queryBuilder.AppendLine(" ORDER BY [_Customers].[Name]");

            using (var reader = DataContext.Database.ExecuteReader(queryBuilder.ToString(), parameters.ToArray()))
            {
                while (reader.Read()) documents.Add(new UnpaidDocument(UnpaidInvoice.CreateFromRecord(reader)));
            }
            return documents;
        }

        /// <summary>
        /// Returns deep-cloned credit rows with the cancelled receipt reversed, at most one per
        /// customer, so several details for the same customer accumulate on one copy. Nothing is
        /// saved here.
        /// </summary>
        internal static IEnumerable<CustomerCreditInfo> GetCustomerCreditOnReceiptCancel(Receipt receipt, bool considerReturns, bool tradeEffectInCredit, bool beforeCancel = false)
        {
            var customerInfoList = new List<CustomerCreditInfo>();
            if(receipt.Advance)
            {
                var customerInfo = CustomerCreditInfo.GetByCustomerID(receipt.CustomerID)?.DeepClone();
                // A customer without a credit row has no credit to give back.
                if (customerInfo == null) return customerInfoList;
                if (receipt.PaymentMode.IsTradeEffect)
                    customerInfo.AdvanceReceiptsEffects -= receipt.Value;
                else
                    customerInfo.AdvanceReceiptsNoEffects -= receipt.Value;
                customerInfoList.Add(customerInfo);
            }
            else
            {
                // In preview mode, the invoice rows are restored inside a transaction so the
                // counter queries below see post-cancel values. The transaction is rolled back
                // after the loop.
                if (beforeCancel)
                {
                    DataContext.Database.BeginTransaction();
                    UpdateUnpaidInvoicesOnReceiptCancel(receipt.ID, receipt.PaymentMode.IsCash, receipt.PaymentMode.IsTradeEffect);
                }
                foreach (var receiptDetail in receipt.Details)
                {
                    var unpaidInvoice = !string.IsNullOrEmpty(receiptDetail.InvoiceLinkID) 
                        ? UnpaidInvoice.GetList(BusinessObjectBase<UnpaidInvoice>.PropertyEquals("LinkID", receiptDetail.InvoiceLinkID)).FirstOrDefault() 
                        : null;
                    // An invoice found by link takes precedence over the detail's sale.
                    IUnpaidDocument document = (IUnpaidDocument)unpaidInvoice ??
                                               (receiptDetail.SaleID != null ? Sale.GetByID(receiptDetail.SaleID.Value) : null);
                    // A detail that has neither a matching unpaid invoice nor a sale is skipped.
                    if (document == null) continue;
                    var customerInfo = customerInfoList.Find(info => info.CustomerID == document.CustomerID);
                    if (customerInfo == null)
                    {
                        customerInfo = CustomerCreditInfo.GetByCustomerID(document.CustomerID)?.DeepClone();
                        if (customerInfo == null) continue;
                        customerInfoList.Add(customerInfo);
                    }
                    if((ApplicationContext.Current.GetSetting<bool>("ConsiderUnpaidPackagings", false) || !document.Packaging) &&
                       ((considerReturns && document.TotalValue != decimal.Zero) || document.TotalValue > 0))
                    {
                        // Outside simple validation every document updates the counters; inside
                        // it, only the current employee's documents do.
                        var shouldUpdateCounters = !ShouldUseUnpaidInvoicesSimpleValidation() ||
                            document.EmployeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID;
                        if (shouldUpdateCounters)
                        {
                            if (document is Sale)
                            {
                                // Sales are given back only when the sale counts and the payment
                                // affects credit, meaning TradeEffectsInCredit is on or the
                                // payment is not a trade effect. Unconfirmed is reduced for any
                                // trade effect on a counted sale.
                                var effectsInCredit = tradeEffectInCredit || !receipt.PaymentMode.IsTradeEffect;
                                var sales = considerReturns
                                                ? ((Sale)document).GetValueThatAffectsCredit() != decimal.Zero
                                                : ((Sale)document).GetValueThatAffectsCredit() > 0;
                                customerInfo.Sales += sales & effectsInCredit ? receiptDetail.PayedValue : decimal.Zero;
                                if (receipt.PaymentMode.IsTradeEffect)
                                    customerInfo.Unconfirmed -= sales ? receiptDetail.PayedValue : decimal.Zero;
                            }
                            else
                            {
                                customerInfo.Unpaid += receiptDetail.PayedValue;
                                if (receipt.PaymentMode.IsTradeEffect)
                                    customerInfo.Unconfirmed -= receiptDetail.PayedValue;
                            }
                        }
                        if(document is UnpaidInvoice)
                        {
                            // During cancel or preview the row already holds the restored value,
                            // so the paid amount is subtracted to get the value just before
                            // cancelling. Example: a row at 0 is restored to 50 by a 50 payment,
                            // and 50 - 50 = 0 means the invoice had been fully settled.
                            var unpaidValue = receipt.Status != DocumentStatus.Invalidated && !beforeCancel ? document.UnpaidValue : document.UnpaidValue - receiptDetail.PayedValue; 
                            // Only an invoice that was settled before the cancel reopens. In that
                            // case the invoice counters are recounted from the database, which
                            // already holds the restored rows.
                            if ((tradeEffectInCredit && unpaidValue == decimal.Zero) || (!tradeEffectInCredit && unpaidValue + document.UnconfirmedValue == decimal.Zero))
                            {
                                if (tradeEffectInCredit || !receipt.PaymentMode.IsTradeEffect)
                                {
                                    if (shouldUpdateCounters)
                                    {
                                        int invoices, overdues, maxoverduedays;
                                        ComputeUnpaidInvoicesCounters(document.CustomerID, out invoices, out overdues, out maxoverduedays);
                                        customerInfo.UnpaidInvoices = invoices;
                                        customerInfo.MaxOverdueDays = maxoverduedays;
                                        customerInfo.Overdues = overdues;
                                    }
                                }
                            }
                        }
                    }
                }
                if (beforeCancel)
                    DataContext.Database.RollbackTransaction();
            }

            return customerInfoList;
        }

        /// <summary>
        /// Advance receipts raise the customer's advance counters, split by trade effect.
        /// </summary>
        internal static void UpdateCustomerCreditInfo(Receipt receipt)
        {
            var creditInfo = CustomerCreditInfo.GetByCustomerID(receipt.CustomerID);
            // A customer without a credit row is skipped, as for the receipt details below.
            if (creditInfo == null) return;
            if (receipt.PaymentMode.IsTradeEffect)
                creditInfo.AdvanceReceiptsEffects += receipt.Value;
            else
                creditInfo.AdvanceReceiptsNoEffects += receipt.Value;
            CustomerCreditInfo.Save(creditInfo);
        }
        /// <summary>
        /// Skipped entirely when the document fails the packaging or value filters, or when the
        /// customer has no credit row.
        /// </summary>
        internal static void UpdateCustomerCreditInfo(ReceiptDetail receiptDetail, IUnpaidDocument unpaidDocument, bool tradeEfectPaymentMode)
        {
            var tradeEffectInCredit = ApplicationContext.Current.GetSetting<bool>("TradeEffectsInCredit", false);
            if ((ApplicationContext.Current.GetSetting<bool>("ConsiderUnpaidPackagings", false) || !unpaidDocument.Packaging) &&
               ((ApplicationContext.Current.GetSetting<bool>("NegativeInvoiceInReceipts", false) && unpaidDocument.TotalValue != decimal.Zero) || 
               unpaidDocument.TotalValue > 0))
            {
                var shouldUpdateCounters = !ShouldUseUnpaidInvoicesSimpleValidation() ||
                    unpaidDocument.EmployeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID;
                var creditInfo = CustomerCreditInfo.GetByCustomerID(unpaidDocument.CustomerID);
                if (creditInfo != null)
                {
                    if (shouldUpdateCounters)
                    {
                        // An invoice payment lowers Unpaid, and a trade effect moves it to
                        // Unconfirmed. A sale with a nonzero credit-affecting value lowers Sales
                        // only when the payment affects credit, and still raises Unconfirmed for a
                        // trade effect.
                        if (unpaidDocument is UnpaidInvoice)
                        {
                            creditInfo.Unpaid -= receiptDetail.PayedValue;
                            if (tradeEfectPaymentMode) creditInfo.Unconfirmed += receiptDetail.PayedValue;
                        }
                        else
                        {
                            var effectsInCredit = tradeEffectInCredit || !tradeEfectPaymentMode;
                            var sales = (receiptDetail.SaleID != null) && ((Sale) unpaidDocument).GetValueThatAffectsCredit() != decimal.Zero;
                            if (sales)
                            {
                                creditInfo.Sales -= (effectsInCredit ? receiptDetail.PayedValue : decimal.Zero);
                                creditInfo.Unconfirmed += (tradeEfectPaymentMode ? receiptDetail.PayedValue : decimal.Zero);
                            }
                        }
                    }
                    // When a linked document has just become settled, the counters are recounted
                    // from the database. SaveReceipt has already written the invoice row by this
                    // point. The row is saved even when no change was made.
                    if (!string.IsNullOrEmpty(receiptDetail.InvoiceLinkID) &&
                        ((tradeEffectInCredit && unpaidDocument.UnpaidValue == decimal.Zero) || (!tradeEffectInCredit && unpaidDocument.UnpaidValue + unpaidDocument.UnconfirmedValue == 
                        decimal.Zero)) && shouldUpdateCounters)
                    {
                        int invoices, overdues, maxoverduedays;
                        ComputeUnpaidInvoicesCounters(unpaidDocument.CustomerID, out invoices, out overdues, out maxoverduedays);
                        creditInfo.UnpaidInvoices = invoices;
                        creditInfo.Overdues = overdues;
                        creditInfo.MaxOverdueDays = maxoverduedays;
                    }
                    CustomerCreditInfo.Save(creditInfo);
                }
            }
        }
        
        #endregion
    }
}
