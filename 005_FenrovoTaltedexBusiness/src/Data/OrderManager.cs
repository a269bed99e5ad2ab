/*
 * Reads and changes order data in a local SQLite database through DataContext.Database, mostly by
 * building SQL text and passing named DbParameters. Query methods count orders, find pending or
 * derogated order headers, list order proposals and undelivered products for a customer and depot,
 * and report daily order totals and the employees who took orders. GenerateOrders and
 * DeleteUnfinishedOrder are the write paths. Both remove a header's existing orders through the
 * private DeleteOrders cascade, adjust promotion stock by counters from
 * GetOrdersAppliedPromotionsQuery, and update customer and employee credit totals. State shared
 * across calls lives in DataContext.Database and ApplicationContext.Current, including the current
 * visit, employee and settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Properties;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Implements IOrderManager on top of TaltedexManager; the static helpers at the bottom are
    /// also used by code outside the interface.
    /// </summary>
    class OrderManager : TaltedexManager, IOrderManager
    {
        #region IOrderManager Members

        /// <summary>
        /// Counts the _Orders rows of one visit; a visit with no orders gives 0.
        /// </summary>
        public int GetOrdersCount(int visitID)
        {
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_Orders] WHERE [VisitID] = @visitID",
                new DbParameter[] { 
                    DataContext.Database.CreateParameter("visitID", DbType.Int32, visitID)});
        }

        /// <summary>
        /// Counts orders whose ID is negative; DeleteSynchronizedOrders uses the same sign test,
        /// selecting rows with ID &gt; 0 and OrderID &lt; 0.
        /// </summary>
        public int GetUnsynchronizedOrdersCount()
        {
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_Orders] WHERE [ID] < 0 ");
        }

        public int GetUnconfirmedOrdersCount()
        {
            // The WHERE condition comes from DocumentManager for Operation.Order across all
            // operation types and is applied to _UHeaders, not _Orders.
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_UHeaders] WHERE " +
                DocumentManager.GetUnfinishedDocumentsWhereClause(Operation.Order, OperationTypes.All));
        }

        /// <summary>
        /// Returns the newest header of the visit that passes the order sale type filter and the
        /// operation filter. When the visit has a derogated document, only headers with a smaller
        /// ID than that document are considered. The nullable return type allows for no match.
        /// </summary>
        public int? GetLastPendingOrderID(int visitID, OperationTypes operationTypes)
        {
            int? derogatedDocumentID = DocumentManager.GetLastDerogatedDocumentID(visitID, Operation.Order, operationTypes);

            string operationsWhereClause;
            // Main maps to [Main] = 1 and Retail to [Main] = 0. Any other value, such as All, adds
            // no condition, so both kinds are searched.
            switch (operationTypes)
            {
                case OperationTypes.Main:
                    operationsWhereClause = "AND [Main] = 1";
                    break;
                case OperationTypes.Retail:
                    operationsWhereClause = "AND [Main] = 0";
                    break;
                default:
                    operationsWhereClause = String.Empty;
                    break;
            }
            // The {0} slot follows AND directly, so the sale type filter must be a complete
            // condition. Example: derogatedDocumentID 120 appends " AND [ID] < 120". Because of
            // ORDER BY [Date] DESC, the scalar read from the first row is the latest header.
            return DataContext.Database.ExecuteScalar<int?>(String.Format(
                @"SELECT [ID] FROM [_UHeaders] WHERE [VisitID] = @visitID AND {0} {1} {2} ORDER BY [Date] DESC",
                    DocumentManager.GetSaleTypeFilter(Operation.Order),
                    operationsWhereClause,
                    (derogatedDocumentID.HasValue ? String.Format(" AND [ID] < {0}", derogatedDocumentID.Value) : String.Empty)),
                new DbParameter[] { 
                    DataContext.Database.CreateParameter("visitID", DbType.Int32, visitID) });
        }

        /// <summary>
        /// For each listed visit that has at least one header with a DerogationID, maps the visit
        /// to the lowest such header ID. Visits without one get no key. Example: visit 5 with
        /// derogated headers 7 and 9 gives 5 → 7.
        /// </summary>
        public IDictionary<int, int?> GetLastDerogatedOrderIDs(int[] visitIDs)
        {
            return DataContext.Database.ExecuteDictionary<int, int?>(String.Format(
                "SELECT [VisitID], MIN([ID]) AS [ID] FROM [_UHeaders] WHERE [DerogationID] IS NOT NULL AND [VisitID] IN ({0}) GROUP BY [VisitID]",
                    TypeHelper.GetValuesList(visitIDs, Int32.MaxValue)));
        }

        /// <summary>
        /// True as soon as at least one order row references the derogation.
        /// </summary>
        public bool HasDerogatedOrder(int derogationID)
        {
            return DataContext.Database.ExecuteScalar<int>(
                "SELECT COUNT([ID]) FROM [_Orders] WHERE [DerogationID] = @derogationID",
                new DbParameter[] {
                    DataContext.Database.CreateParameter("derogationID", DbType.Int32, derogationID)}) > 0;
        }

        /// <summary>
        /// Works in two modes. With no header ID, the question is whether a new order would be the
        /// first of this visit and kind. With a header ID, it checks whether that header is the
        /// earliest of the visit's headers, ordered by OrderDate. isSingle reports whether at most
        /// one header exists.
        /// </summary>
        public bool IsFirstOrder(int visitID, int? uHeaderID, bool main, out bool isSingle)
        {
            bool isFirst;
            if (!uHeaderID.HasValue)
            {
                // Counts existing orders of the same visit and Main flag; the new order is first
                // only when this count is 0.
                int c = DataContext.Database.ExecuteScalar<int>(
                    "SELECT COUNT(*) FROM [_Orders] WHERE [VisitID] = @visitID AND [Main] = @main",
                    new DbParameter[] {
                        DataContext.Database.CreateParameter("visitID", DbType.Int32, visitID),
                        DataContext.Database.CreateParameter("main", DbType.Boolean, main)});
                // The assignment yields isSingle's value, so the return value and isSingle are
                // equal here: both true when c is 0.
                return isSingle = (c == 0);
            }
            else
            {
                isFirst = false;
                using (IDataReader r = DataContext.Database.ExecuteReader(
                    @"SELECT DISTINCT [UHeaderID] FROM [_Orders] WHERE [VisitID] = @visitID AND [Main] = @main ORDER BY [OrderDate]",
                    new DbParameter[] {
                        DataContext.Database.CreateParameter("visitID", DbType.Int32, visitID),
                        DataContext.Database.CreateParameter("main", DbType.Boolean, main)}))
                {
                    if (r.Read())
                    {
                        // Only the first row decides. A NULL UHeaderID there counts as not first.
                        // Example: rows 12 then 15 with uHeaderID 12 give isFirst true.
                        isFirst = !r.IsDBNull(0) && r.GetInt32(0) == uHeaderID.Value;
                    }
                    // A second successful Read means another header exists, so isSingle is false.
                    // With rows 12 and 15 it is false; with no rows at all it is true and isFirst
                    // stays false.
                    isSingle = !r.Read();
                }
                return isFirst;
            }
        }

        /// <summary>
        /// Joins proposals of one type and customer with products and with price rows of the given
        /// depot. The inner join drops products that have no price row in that depot. Each row is
        /// turned into an OrderProposalInfo by its CreateFromRecord.
        /// </summary>
        public IList<OrderProposalInfo> GetOrderProposals(int customerID, int depotID, OrderProposalType proposalType, bool hideProductsWithoutStock)
        {
            List<OrderProposalInfo> result = new List<OrderProposalInfo>();
            // The product name column is chosen by the UseProductShortName setting, which defaults
            // to false and then gives Name. It is aliased to [Name], and ProductID to [ID], for
            // the record reader.
            string query = String.Format(
               @"SELECT [_OrderProposals].[_Dirty], [_OrderProposals].[Type], [_OrderProposals].[CustomerID], [_OrderProposals].[ProductID] AS [ID], [_Products].[{0}] AS [Name], [_Products].[Code], 
                    [_OrderProposals].[Quantity], [_Products].[MeasureUnitID], [_Prices].[Stock]
                 FROM [_OrderProposals] 
                 INNER JOIN [_Products] ON [_OrderProposals].[ProductID] = [_Products].[ID]
                 INNER JOIN [_Prices] ON [_Prices].[ProductID] = [_OrderProposals].[ProductID]
                 WHERE [_OrderProposals].[Type] = @proposalType AND [_OrderProposals].[CustomerID] = @customerID AND [_Prices].[DepotID] = @depotID {1}",
                (ApplicationContext.Current.GetSetting<bool>("UseProductShortName", false) ?
                    "ShortName" : "Name"),
                PriceManager.GetHideProductsWithoutStockWhereClause(hideProductsWithoutStock, "_Prices"));

            // The proposal type is passed as a byte, the same form GetAvailableOrderProposalTypes
            // reads back with GetByte.
            using (IDataReader reader = DataContext.Database.ExecuteReader(query,
                new DbParameter[] { 
                    DataContext.Database.CreateParameter("proposalType", DbType.Byte, (byte)proposalType),
                    DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID),
                    DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID)}))
            {
                while (reader.Read())
                {
                    result.Add(OrderProposalInfo.CreateFromRecord(reader));
                }
            }
            return result;
        }

        /// <summary>
        /// Returns each proposal type that has at least one product priced in the depot for this
        /// customer. Unlike the listing methods, the stock clause is appended only when
        /// hideProductsWithoutStock is true.
        /// </summary>
        public List<OrderProposalType> GetAvailableOrderProposalTypes(int customerID, int depotID, bool hideProductsWithoutStock)
        {
            StringBuilder query = new StringBuilder(@"
                SELECT [_OrderProposals].[Type], COUNT([_OrderProposals].[ProductID]) AS Count FROM [_OrderProposals] 
                INNER JOIN [_Prices] ON [_Prices].[ProductID] = [_OrderProposals].[ProductID]
                WHERE [_OrderProposals].[CustomerID] = @customerID AND [_Prices].[DepotID] = @depotID ");
            if (hideProductsWithoutStock)
            {
                query.Append(PriceManager.GetHideProductsWithoutStockWhereClause(true, "_Prices"));
            }
            // Grouping by type gives one row per proposal type, holding the type byte and its
            // product count.
            query.Append(" GROUP BY [_OrderProposals].[Type]");

            List<OrderProposalType> result = new List<OrderProposalType>();
            using (IDataReader reader = DataContext.Database.ExecuteReader(query.ToString(),
                new DbParameter[] { 
                    DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID),
                    DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID)}))
            {
                while (reader.Read())
                {
                    // The stored byte is cast straight to the enum, so stored values must match
                    // OrderProposalType members.
                    OrderProposalType type = (OrderProposalType)reader.GetByte(0);
                    // Only groups whose product count is above zero are returned.
                    if (reader.GetInt32(1) > 0)
                    {
                        result.Add(type);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same join shape as GetOrderProposals, but over _Undelivered. It carries both the main
        /// quantities and the R-prefixed ones, with their order dates, and has no type filter.
        /// </summary>
        public IList<UndeliveredProposalInfo> GetOrderUndeliveredProposals(int customerID, int depotID, bool hideProductsWithoutStock)
        {
            List<UndeliveredProposalInfo> result = new List<UndeliveredProposalInfo>();
            string query = String.Format(
               @"SELECT [_Undelivered].[_Dirty], [_Undelivered].[CustomerID], [_Undelivered].[ProductID] AS [ID], [_Products].[{0}] AS [Name], [_Products].[Code],
                    [_Undelivered].[Quantity], [_Undelivered].[Undelivered], [_Undelivered].[OrderDate], 
                    [_Undelivered].[RQuantity], [_Undelivered].[RUndelivered], [_Undelivered].[ROrderDate], [_Products].[MeasureUnitID], [_Prices].[Stock]
                 FROM [_Undelivered] 
                 INNER JOIN [_Products] ON [_Undelivered].[ProductID] = [_Products].[ID]
                 INNER JOIN [_Prices] ON [_Prices].[ProductID] = [_Undelivered].[ProductID]
                 WHERE [_Undelivered].[CustomerID] = @customerID AND [_Prices].[DepotID] = @depotID {1}",
                (ApplicationContext.Current.GetSetting<bool>("UseProductShortName", false) ?
                    "ShortName" : "Name"),
                PriceManager.GetHideProductsWithoutStockWhereClause(hideProductsWithoutStock, "_Prices"));

            using (IDataReader reader = DataContext.Database.ExecuteReader(query,
                new DbParameter[] { 
                    DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID),
                    DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID)}))
            {
                while (reader.Read())
                {
                    result.Add(UndeliveredProposalInfo.CreateFromRecord(reader));
                }
            }
            return result;
        }

        /// <summary>
        /// Counts undelivered rows for the customer that are priced in the depot. Main requires
        /// [Undelivered] &gt; 0 and Retail requires [RUndelivered] &gt; 0. Any other operation type
        /// accepts any row.
        /// </summary>
        public bool IsUndeliveredProposalAvailable(int customerID, int depotID, bool hideProductsWithoutStock, OperationTypes operationType)
        {
            StringBuilder query = new StringBuilder(
                @"
                SELECT COUNT(*) FROM [_Undelivered] INNER JOIN [_Prices] ON [_Prices].[ProductID] = [_Undelivered].[ProductID]
                WHERE [_Undelivered].[CustomerID] = @customerID AND [_Prices].[DepotID] = @depotID");
            if (hideProductsWithoutStock)
            {
                query.Append(PriceManager.GetHideProductsWithoutStockWhereClause(true, "_Prices"));
            }
            switch (operationType)
            {
                case OperationTypes.Main:
                    query.Append(" AND [_Undelivered].[Undelivered] > 0");
                    break;
                case OperationTypes.Retail:
                    query.Append(" AND [_Undelivered].[RUndelivered] > 0");
                    break;
            }

            // Any matching row makes a proposal available.
            return DataContext.Database.ExecuteScalar<int>(query.ToString(),
                new DbParameter[] { 
                    DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID),
                    DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID)}) > 0;
        }

        /// <summary>
        /// Replaces the orders of the given headers and saves new ones in one transaction. It also
        /// updates promotion stock, credit and targets, and can start and end a visit when none is
        /// current. derogation is passed by ref so the caller receives the saved instance.
        /// </summary>
        public void GenerateOrders(IList<SHeader> sHeaders, ref Derogation derogation, bool updateCredit, bool updateTarget)
        {
            // A null or empty list returns before any transaction starts. The guard also keeps the
            // later reads of sHeaders[0] valid.
            if (sHeaders.IsNullOrEmpty())
            {
                return;
            }

            ExecutionWatcher execTime = new ExecutionWatcher(this.Log);
            try
            {
                // Per promotion ID, keeps the highest applied count reported by any header, not
                // the sum. Example: header A reports promotion 3 twice and header B five times, so
                // the entry is 5.
                Dictionary<int, int> promotionsAppliedCounterDiff = new Dictionary<int, int>();
                foreach (SHeader s in sHeaders)
                {
                    foreach (KeyValuePair<int, int> appliedPromotion in s.GetAppliedPromotionsCount())
                    {
                        if (promotionsAppliedCounterDiff.ContainsKey(appliedPromotion.Key))
                        {
                            int oldValue = promotionsAppliedCounterDiff[appliedPromotion.Key];
                            if (appliedPromotion.Value > oldValue)
                            {
                                promotionsAppliedCounterDiff[appliedPromotion.Key] = appliedPromotion.Value;
                            }
                        }
                        else
                        {
                            promotionsAppliedCounterDiff.Add(appliedPromotion.Key, appliedPromotion.Value);
                        }
                    }
                }

                // The transaction opens after the in-memory pass. Every database step after this,
                // including starting a visit and saving credit, is inside it.
                DataContext.Database.BeginTransaction();

                decimal sumRemovedOrders = 0M;
                // Only modified headers already have stored orders to replace. Distinct makes a
                // header ID shared by several SHeaders get deleted once.
                foreach (int uHeaderID in sHeaders
                    .Where(s => s.State == ObjectState.Modified)
                    .Select(s => s.UHeaderID)
                    .Distinct())
                {
                    if (updateCredit)
                    {
                        // The credit value of the orders about to be deleted is read here, before
                        // DeleteOrders removes them.
                        sumRemovedOrders += Order.GetList(Order.PropertyEquals("UHeaderID", uHeaderID))
                            .Sum(o => o.GetValueThatAffectsCredit());
                    }

                    // Subtracts the counters already stored for this header, so the dictionary
                    // ends up holding the net change. Example: new maximum 5 with 3 stored gives
                    // 2. A promotion with only 4 stored gives -4.
                    foreach (var remainingPromo in GetOrdersAppliedPromotions(uHeaderID))
                    {
                        if (promotionsAppliedCounterDiff.ContainsKey(remainingPromo.Key))
                        {
                            promotionsAppliedCounterDiff[remainingPromo.Key] -= remainingPromo.Value;
                        }
                        else
                        {
                            promotionsAppliedCounterDiff.Add(remainingPromo.Key, -(remainingPromo.Value));
                        }
                    }

                    // Must run after the credit and promotion reads above, since both read the
                    // rows it deletes.
                    DeleteOrders(uHeaderID, updateTarget);
                }

                Visit visit = null;
                // With no current visit, a planning entry for today and a new visit are created
                // for the first header's customer. .Result blocks until the visit exists. All
                // headers then get this visit, and it is ended before the commit.
                if (ApplicationContext.Current.CurrentVisit == null)
                {
                    CustomerPlanningInfo customerPlanningInfo =
                        CustomerPlanningInfo.GetOrCreatePlanningInfo(
                        sHeaders[0].CustomerID, DateTimeUtils.GetDayID(DateTime.Today.DayOfWeek),
                        ApplicationContext.Current.CurrentPlanningID, ApplicationContext.Current.CurrentEmployeeInfo.ID,
                        Model.VisitedMask.SelectedForVisit, true);

                    visit = ActivityManager.StartVisitAsync(customerPlanningInfo.CustomerID, false, customerPlanningInfo.DayID, customerPlanningInfo.PlanningID, Model.VisitedMask.Visited, false).Result;
                    foreach (SHeader sheader in sHeaders)
                    {
                        sheader.VisitID = visit.ID;
                    }
                }
                else
                {
                    foreach (SHeader sheader in sHeaders)
                    {
                        sheader.VisitID = ApplicationContext.Current.CurrentVisit.ID;
                    }
                }
                decimal sumNewOrders = 0M;
                int cardCodePos = 0;
                int? transactionID = null;
                // The derogation is saved first so its ID exists. Only the first header's
                // _UHeaders row gets the DerogationID, while every SHeader gets it below.
                if (derogation != null)
                {
                    derogation = Derogation.Save(derogation);
                    if (sHeaders.Count > 0)
                    {
                        DataContext.Database.ExecuteNonQuery("UPDATE [_UHeaders] SET [DerogationID] = @derogationID WHERE [ID] = @ID",
                            new DbParameter[] { 
                                DataContext.Database.CreateParameter("derogationID", DbType.Int32, derogation.ID),
                                DataContext.Database.CreateParameter("ID", DbType.Int32, sHeaders[0].UHeaderID)});
                    }
                }
                List<Order> savedOrders = new List<Order>();
                foreach (SHeader sHeader in sHeaders)
                {
                    if (derogation != null)
                    {
                        sHeader.DerogationID = derogation.ID;
                    }
                    // cardCodePos increases per header, so the headers receive positions 0, 1, 2
                    // and so on in list order.
                    Order order = Order.GenerateFrom(sHeader, cardCodePos++);
                    // The first save gets a null transaction ID. Its TransactionID is then passed
                    // to every later save, so all orders from this call share one transaction ID.
                    order = Order.SaveComplete(order, transactionID);
                    savedOrders.Add(order);
                    if (!transactionID.HasValue)
                    {
                        transactionID = order.TransactionID;
                    }

                    if (updateCredit)
                    {
                        sumNewOrders += order.GetValueThatAffectsCredit();
                    }
                    if (updateTarget)
                    {
                        TargetManager.ComputeTargetValues(order);
                    }
                }
                if (derogation != null)
                {
                    // Traced only after all orders are saved, so the trace sees the whole list.
                    Derogation.TraceDerogation(derogation, savedOrders);
                }

                // Applies the net promotion changes. Negative entries from replaced orders go
                // through the same Up call.
                PriceManager.UpdatePromotionsStock(promotionsAppliedCounterDiff, StockUpdateMode.Up);

                // Customer and employee credit both change by new minus removed value. Example:
                // removed 100 and new 140 add 40 to each Orders total.
                if (updateCredit)
                {
                    CustomerCreditInfo customerCreditInfo = CustomerCreditInfo.GetByCustomerID(sHeaders[0].CustomerID); 
                    customerCreditInfo.Orders += (sumNewOrders - sumRemovedOrders);
                    CustomerCreditInfo.Save(customerCreditInfo);

                    EmployeeCreditInfo employeeCreditInfo = EmployeeCreditInfo.GetByCurrentEmployeeID();
                    employeeCreditInfo.Orders += (sumNewOrders - sumRemovedOrders);
                    EmployeeCreditInfo.Save(employeeCreditInfo);
                }

                if (visit != null)
                {
                    ActivityManager.EndVisit(visit, false);
                }

                DataContext.Database.CommitTransaction();
            }
            catch (Exception ex)
            {
                // Rolls back and rethrows the original exception with its stack. If the rollback
                // itself fails, that failure is thrown as a BugCheckException with the original
                // exception as inner.
                try
                {
                    DataContext.Database.RollbackTransaction();
                }
                catch (Exception rex)
                {
                    throw new BugCheckException(rex.Message, ex);
                }
                throw;
            }
            finally
            {
                // Runs on success and on failure, so cached commands never outlive this call.
                DataContext.Database.ClearCachedCommands();
            }
        }

        /// <summary>
        /// Deletes a header together with its orders, returns their promotion counters to stock
        /// with Down, and subtracts their value from customer and employee credit. The credit and
        /// promotion values are read before the transaction, while the rows still exist.
        /// </summary>
        public void DeleteUnfinishedOrder(int uHeaderID, bool updateCredit, bool updateTarget)
        {
            try
            {
                int? customerID = null;
                decimal ordersValue = 0M;
                if (updateCredit)
                {
                    List<Order> uHeaderOrders = Order.GetList(Order.PropertyEquals("UHeaderID", uHeaderID));
                    if (!uHeaderOrders.IsNullOrEmpty())
                    {
                        ordersValue = uHeaderOrders.Sum(o => o.GetValueThatAffectsCredit());
                        // The customer is taken from the first order, so all orders of a header
                        // are treated as one customer's.
                        customerID = uHeaderOrders[0].CustomerID;
                    }
                }

                IDictionary<int, int> promotionsAppliedCounters = GetOrdersAppliedPromotions(uHeaderID);

                DataContext.Database.BeginTransaction();

                // Orders are removed before their header, and both inside the same transaction.
                DeleteOrders(uHeaderID, updateTarget);
                DocumentManager.DeleteUHeader(uHeaderID, false, updateTarget);

                PriceManager.UpdatePromotionsStock(promotionsAppliedCounters, StockUpdateMode.Down);

                DataContext.Database.CommitTransaction();

                // Credit is saved after the commit. ordersValue above zero means orders were
                // found, so customerID has a value here. A zero or negative total leaves credit
                // unchanged.
                if (updateCredit && ordersValue > 0M)
                {
                    CustomerCreditInfo customerCreditInfo = CustomerCreditInfo.GetByCustomerID(customerID.Value);
                    customerCreditInfo.Orders -= ordersValue;
                    CustomerCreditInfo.Save(customerCreditInfo);

                    EmployeeCreditInfo employeeCreditInfo = EmployeeCreditInfo.GetByCurrentEmployeeID();
                    employeeCreditInfo.Orders -= ordersValue;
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
        /// Returns per-day totals of [Value] + [VATValue], newest days first, limited to count days
        /// and optionally to one customer. date() strips the time so orders group by calendar day.
        /// A count of 0 gives LIMIT 0 and no rows.
        /// </summary>
        public IDictionary<DateTime, decimal> GetLastOrders(byte count, int? customerID)
        {
            StringBuilder query = new StringBuilder("SELECT date([OrderDate]), SUM([Value] + [VATValue]) FROM [_Orders]");
            if (customerID.HasValue)
            {
                query.Append(" WHERE [CustomerID] = @customerID");
            }
            query.AppendFormat(" GROUP BY date([OrderDate]) ORDER BY [OrderDate] DESC LIMIT {0}", count);
            return DataContext.Database.ExecuteDictionary<DateTime, decimal>(query.ToString(),
                new DbParameter[] { customerID.HasValue ? DataContext.Database.
                    CreateParameter("customerID", DbType.Int32, customerID.Value) : null });
        }

        /// <summary>
        /// Lists each customer once that has an offer with status Customer and an expiration date
        /// of today or later.
        /// </summary>
        public IList<int> GetCustomersWithOffers()
        {
            return DataContext.Database.ExecuteList<int>(@"SELECT DISTINCT [CustomerID] FROM [_Offers] WHERE [OfferStatusID] = @offerStatusID AND [ExpirationDate] >= @date",
                new DbParameter[] { 
                    DataContext.Database.CreateParameter("offerStatusID", DbType.Byte, Convert.ToByte(OfferStatuses.Customer)),
                    DataContext.Database.CreateParameter("date", DbType.DateTime, DateTime.Today)});
        }

        /// <summary>
        /// Collects employees who have orders or headers, optionally for one customer, and adds the
        /// current employee if missing. The list is sorted by name, and an "all" entry with ID -1
        /// is put on top, so the result always has at least two entries.
        /// </summary>
        public List<NamedItem> GetEmployeesWithOrders(int? customerID)
        {
            List<NamedItem> result = new List<NamedItem>();

            string cmdText =
                @"SELECT DISTINCT [_Employees].[ID], [_Employees].[Name] FROM [_Employees]
                INNER JOIN [_Orders] ON [_Orders].[EmployeeID] = [_Employees].[ID]
                " + (customerID.HasValue ? " WHERE [_Orders].[CustomerID] = @customerID" : "") + @"
                UNION
                SELECT DISTINCT [_Employees].[ID], [_Employees].[Name] FROM [_Employees]
                INNER JOIN [_UHeaders] ON [_UHeaders].[EmployeeID] = [_Employees].[ID]
                " + (customerID.HasValue ? " WHERE [_UHeaders].[CustomerID] = @customerID" : "");
            // The parameter is added only when the WHERE clauses that use it were added to the
            // text.
            List<DbParameter> parameters = new List<DbParameter>();
            if (customerID.HasValue)
            {
                parameters.Add(DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID));
            }
            using (IDataReader reader =
                DataContext.Database.ExecuteReader(cmdText.ToString(), parameters.ToArray()))
            {
                while (reader.Read())
                {
                    result.Add(new NamedItem(reader.GetInt32(0), reader.GetString(1)));
                }
            }
            // The current employee counts as present only when both ID and name match a row.
            if (result.FirstOrDefault(item => item.ID == ApplicationContext.Current.CurrentEmployeeInfo.ID 
                && item.Name == ApplicationContext.Current.CurrentEmployeeInfo.Name) == null)
            {
                result.Add(new NamedItem(ApplicationContext.Current.CurrentEmployeeInfo.ID,
                    ApplicationContext.Current.CurrentEmployeeInfo.Name));
            }
            result = result.OrderBy(e => e.Name).ToList();
            result.Insert(0, new NamedItem(-1, Resources.CommonTexts_AllM));
            return result;
        }

        /// <summary>
        /// Finds headers linked to orders that have a positive ID and a negative OrderID, deletes
        /// those headers, then their link rows. The links are deleted last because the first query
        /// reads them.
        /// </summary>
        internal static void DeleteSynchronizedOrders()
        {
            foreach (int uHeaderID in DataContext.Database.ExecuteList<int>(
                "SELECT [UHeaderID] FROM [_UHeaderOrders] WHERE [OrderID] IN (SELECT [OrderID] FROM [_Orders] WHERE [ID] > 0 AND [OrderID] < 0)"))
            {
                DocumentManager.DeleteUHeader(uHeaderID, false, false);
            }
            DataContext.Database.ExecuteNonQuery("DELETE FROM [_UHeaderOrders] WHERE [OrderID] IN (SELECT [OrderID] FROM [_Orders] WHERE [ID] > 0 AND [OrderID] < 0)");
        }

        #endregion

        /// <summary>
        /// Counts a customer's orders whose OrderDate or SavedDate is strictly later than date; a
        /// julianday difference of exactly 0 does not count.
        /// </summary>
        internal static int GetOrdersCountMadeAfter(DateTime date, int customerID, bool considerCreditRestrictions)
        {
            StringBuilder cmd = new StringBuilder();
            cmd.Append(
                @"SELECT COUNT(*) FROM [_Orders] WHERE [CustomerID] = @customerID 
                AND (julianday([OrderDate]) - julianday(@date) > 0 OR julianday([SavedDate]) - julianday(@date) > 0)");
            if (considerCreditRestrictions)
            {
                // The credit restriction filter is added only when non-empty. It is wrapped in
                // parentheses so it combines with the whole condition above as one AND term.
                string wc = DocumentManager.GetCreditRestrictionsFilter(Operation.Order);
                if (!String.IsNullOrEmpty(wc))
                {
                    cmd.AppendFormat(" AND ({0})", wc);
                }
            }
            return DataContext.Database.ExecuteScalar<int>(cmd.ToString(),
                new DbParameter[] { 
                    DataContext.Database.CreateParameter("date", DbType.DateTime, date),
                    DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID)});
        }

        /// <summary>
        /// Date() on both sides compares calendar days only, so any time of day today matches.
        /// </summary>
        public List<int> GetCustomerWithTodayOrders()
        {
            String cmdText = @"SELECT DISTINCT CustomerID FROM [_Orders] WHERE Date(OrderDate) = Date(@OrderDate) ORDER BY CustomerID";
            return DataContext.Database.ExecuteList<int>(cmdText,
                   new DbParameter[] { 
                    DataContext.Database.CreateParameter("OrderDate", DbType.DateTime, DateTime.Now.Date) }) as List<int>;
        }
        public Boolean HasTodayOrdersTaken(int customerID)
        {
            // A null scalar compares as false through the lifted > operator, so the method then
            // returns false.
            String cmdText = @"SELECT Count(ID) FROM [_Orders] WHERE CustomerID = @CustomerID AND Date(OrderDate) = Date(@OrderDate)";
            return (DataContext.Database.ExecuteScalar<int?>(cmdText,
                   new DbParameter[] { 
                    DataContext.Database.CreateParameter("CustomerID", DbType.Int32, customerID),
                    DataContext.Database.CreateParameter("OrderDate", DbType.DateTime, DateTime.Now.Date) }) > 0);
        }

        /// <summary>
        /// Deletes every order of a header with its detail rows and child tables. When the header
        /// has no detail rows, nothing is deleted at all, including its _Orders and _UHeaderOrders
        /// rows.
        /// </summary>
        private static void DeleteOrders(int uHeaderID, bool updateTarget)
        {
            IList<int> orderDetailIDs = DataContext.Database.ExecuteList<int>(
                   "SELECT [_OrderDetails].[ID] FROM [_OrderDetails] INNER JOIN [_Orders] ON [_Orders].[ID] = [_OrderDetails].[OrderID] WHERE [_Orders].[UHeaderID] = @UHeaderID",
                   new DbParameter[] { 
                    DataContext.Database.CreateParameter("UHeaderID", DbType.Int32, uHeaderID) });

            if (orderDetailIDs.Count > 0)
            {
                // The comma-separated ID list is built once and reused in every IN clause below.
                string orderDetailIDsString = TypeHelper.GetValuesList(orderDetailIDs.ToArray());

                // Target values are removed by order ID while the _Orders rows still exist to be
                // selected.
                if (updateTarget)
                {
                    TargetManager.DeleteTargetValues(
                        DataContext.Database.ExecuteList<int>(@"SELECT [ID] FROM [_Orders] WHERE [UHeaderID] = @UHeaderID",
                            new DbParameter[] { 
                            DataContext.Database.CreateParameter("UHeaderID", DbType.Int32, uHeaderID) }),
                        Operation.Order, false);
                }

                // Child tables of order details are cleared before _OrderDetails, then _Orders,
                // then the header links.
                DataContext.Database.ExecuteNonQuery(String.Format(
                    "DELETE FROM [_OrderDetailPriceDiscounts] WHERE [OrderDetailID] IN ({0})", orderDetailIDsString));
                DataContext.Database.ExecuteNonQuery(String.Format(
                    "DELETE FROM [_OrderDetailsDiscountInfo] WHERE [OrderDetailID] IN ({0})", orderDetailIDsString));
                DataContext.Database.ExecuteNonQuery(String.Format(
                    "DELETE FROM [_OrderDetailDiscountDetailLinks] WHERE [OrderDetailID] IN ({0})", orderDetailIDsString));
                DataContext.Database.ExecuteNonQuery(String.Format(
                    "DELETE FROM [_OrderDetailConditionLinks] WHERE [OrderDetailID] IN ({0})", orderDetailIDsString));
                DataContext.Database.ExecuteNonQuery(String.Format(
                    "DELETE FROM [_OrderDetailBonusLinks] WHERE [OrderDetailID] IN ({0})", orderDetailIDsString));
                DataContext.Database.ExecuteNonQuery(String.Format(
                    "DELETE FROM [_OrderDetailsBonusInfo] WHERE [OrderDetailID] IN ({0})", orderDetailIDsString));
                DataContext.Database.ExecuteNonQuery(String.Format(
                    "DELETE FROM [_OrderDetailMeasureUnitLinks] WHERE [OrderDetailID] IN ({0})", orderDetailIDsString));
                DataContext.Database.ExecuteNonQuery(String.Format(
                    "DELETE FROM [_OrderDetailComments] WHERE [OrderDetailID] IN ({0})", orderDetailIDsString));
                DataContext.Database.ExecuteNonQuery(String.Format(
                    "DELETE FROM [_OrderDetails] WHERE [ID] IN ({0})", orderDetailIDsString));
                
                DataContext.Database.ExecuteNonQuery(String.Format(
                    "DELETE FROM [_Orders] WHERE [UHeaderID] = {0}", uHeaderID));
                
                DataContext.Database.ExecuteNonQuery(String.Format(
                    "DELETE FROM [_UHeaderOrders] WHERE [UHeaderID] = {0}", uHeaderID));
            }
        }

        /// <summary>
        /// Maps each promotion ID to its total applied counter across the header's orders.
        /// GenerateOrders and DeleteUnfinishedOrder call it before deleting those orders.
        /// </summary>
        private static IDictionary<int, int> GetOrdersAppliedPromotions(int uHeaderID)
        {
            return DataContext.Database.ExecuteDictionary<int, int>(
                GetOrdersAppliedPromotionsQuery("[_Orders].[UHeaderID] = @uHeaderID"),
                new DbParameter[] {
                    DataContext.Database.CreateParameter("uHeaderID", DbType.Int32, uHeaderID)});
        }

        /// <summary>
        /// The inner query takes the MAX counter per transaction and promotion, since several
        /// details of one transaction can carry the same counter. The outer query sums these per
        /// promotion. Example: transaction 1 has counters 2 and 2 for promotion 4 and transaction 2
        /// has 1, giving 3. The where clause is inserted as raw SQL after WHERE, so it must be
        /// non-empty.
        /// </summary>
        internal static string GetOrdersAppliedPromotionsQuery(string whereClause)
        {
            Guard.ArgumentNullOrEmpty(whereClause, "whereClause");
            return String.Format(
                @"SELECT [Promo].[PromotionID], SUM([Promo].[Counter]) AS [TotalCounter]
                  FROM 
                    (SELECT DISTINCT [_Orders].[TransactionID], [_OrderDetailBonusLinks].[PromotionID], MAX([_OrderDetailBonusLinks].[Counter]) AS [Counter] 
                     FROM [_OrderDetailBonusLinks]
                     INNER JOIN [_OrderDetails] ON [_OrderDetails].[ID] = [_OrderDetailBonusLinks].[OrderDetailID]
                     INNER JOIN [_Orders] ON [_Orders].[ID] = [_OrderDetails].[OrderID]
                     WHERE {0}
                     GROUP BY [_Orders].[TransactionID], [_OrderDetailBonusLinks].[PromotionID]) [Promo]
                  GROUP BY [Promo].[PromotionID]",
                whereClause);
        }
    }
}
