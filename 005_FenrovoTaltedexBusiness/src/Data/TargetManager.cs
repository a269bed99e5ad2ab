using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Model.Targets;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Targets and what the device has achieved against them since the last sync. The server sends
    /// each target with its achieved values ([_Targets], [_TargetAchievedInfo]); the documents made
    /// on the device since then add to them locally: a sales target per agent (type 1) gets the
    /// value, or the quantity in the target's measure unit, of the target's products in
    /// [_Target1AchievedValues]; a customers-per-employee target (type 3) gets the customer and
    /// product pairs sold in [_Target3AchievedValues]. A draft's rows are marked unfinished and
    /// replaced when the draft becomes orders or sales; the rows of documents the server has
    /// received, or not made today, are dropped after a sync.
    /// </summary>
    internal class TargetManager : TaltedexManager, ITargetManager
    {
        #region ITargetManager Members

        /// <summary>
        /// The targets running today whose customer expression takes the customer.
        /// </summary>
        public List<TargetInfo> GetCustomerTargets(int customerID)
        {
            return GetRunningTargets(DateTime.Today)
                .Where(target => AppliesToCustomer(target, customerID))
                .ToList();
        }

        public decimal GetDailyAchieved1(int targetID)
        {
            return TargetInfo.GetDailyAchieved1(targetID);
        }

        /// <summary>
        /// The number of customers who bought at least the target's number of products.
        /// </summary>
        public decimal GetDailyAchieved3(TargetInfo target)
        {
            return GetCountProducts3(target.ID).Count(p => p.Value >= target.Products);
        }

        public IDictionary<int, int> GetCountProducts3(int targetID)
        {
            return TargetInfo.GetCountProducts3(targetID);
        }

        /// <summary>
        /// The products the customer bought for the target, locally or as the server reports them.
        /// </summary>
        public IList<int> GetAchievedProducts3(int targetID, int customerID)
        {
            return DataContext.Database.ExecuteList<int>(
                "SELECT [ProductID] FROM [_Target3AchievedValues] WHERE [TargetID] = @targetID AND [CustomerID] = @customerID " +
                "UNION " +
                "SELECT [ProductID] FROM [_TargetAchievedInfo] WHERE [TargetID] = @targetID AND [CustomerID] = @customerID AND [ProductID] NOT IN (0, -1)",
                DataContext.Database.CreateParameter("@targetID", DbType.Int32, targetID),
                DataContext.Database.CreateParameter("@customerID", DbType.Int32, customerID));
        }

        #endregion

        #region Computing achieved values

        /// <summary>
        /// A draft counts as unfinished under its own ID and operation.
        /// </summary>
        internal static void ComputeTargetValues(UHeader header)
        {
            ComputeTargetValues(header.ID, header.Operation, true, header.CustomerID,
                header.Details.Cast<UDetail>().Select(d => new TargetLine(d.ProductID, d.BasicMeasureUnitID, d.BasicQuantity, d.Value)));
        }

        internal static void ComputeTargetValues(Order order)
        {
            ComputeTargetValues(order.ID, Operation.Order, false, order.CustomerID,
                order.Details.Cast<OrderDetail>().Select(d => new TargetLine(d.ProductID, d.BasicMeasureUnitID, d.BasicQuantity, d.Value)));
        }

        internal static void ComputeTargetValues(Sale sale)
        {
            ComputeTargetValues(sale.ID, GetOperation(sale), false, sale.CustomerID,
                sale.Details.Cast<SaleDetail>().Select(d => new TargetLine(d.ProductID, d.BasicMeasureUnitID, d.BasicQuantity, d.Value)));
        }

        /// <summary>
        /// Replaces the document's rows. For each target running on the document's day that takes
        /// the customer: a type 1 target gets the value (or quantity) of the target's products, a
        /// return counting against it; a type 3 target gets each of the target's products sold
        /// (not returned). Type 2 targets are per customer and come only from the server.
        /// </summary>
        private static void ComputeTargetValues(int operationID, Operation operation, bool isUnfinished, int customerID, IEnumerable<TargetLine> lines)
        {
            DeleteTargetValues(operationID, operation, isUnfinished);

            List<TargetLine> documentLines = lines.ToList();
            if (documentLines.Count == 0)
            {
                return;
            }

            int sign = operation == Operation.Return ? -1 : 1;
            foreach (TargetInfo target in GetRunningTargets(DateTime.Today).Where(t => AppliesToCustomer(t, customerID)))
            {
                ExpressionInfo products = target.ProductExpression;
                List<TargetLine> targetLines = documentLines
                    .Where(line => products != null && products.ContainsElement(line.ProductID))
                    .ToList();
                if (targetLines.Count == 0)
                {
                    continue;
                }

                switch (target.Type)
                {
                    case TargetType.SalesPerAgent:
                        decimal value = target.MeasureUnitID.HasValue
                            ? targetLines.Sum(line => Math.Abs(ProductMeasureUnitInfo.ConvertQuantity(line.BasicQuantity, line.ProductID, line.BasicMeasureUnitID, target.MeasureUnitID.Value)))
                            : targetLines.Sum(line => Math.Abs(line.Value));
                        DataContext.Database.ExecuteNonQuery(
                            "INSERT INTO [_Target1AchievedValues] ([TargetID], [OperationID], [Operation], [IsUnfinished], [Value]) VALUES (@targetID, @operationID, @operation, @isUnfinished, @value)",
                            DataContext.Database.CreateParameter("@targetID", DbType.Int32, target.ID),
                            DataContext.Database.CreateParameter("@operationID", DbType.Int32, operationID),
                            DataContext.Database.CreateParameter("@operation", DbType.Int32, (int)operation),
                            DataContext.Database.CreateParameter("@isUnfinished", DbType.Boolean, isUnfinished),
                            DataContext.Database.CreateParameter("@value", DbType.Decimal, sign * value));
                        break;

                    case TargetType.CustomerNumberPerEmployee:
                        if (operation == Operation.Return)
                        {
                            break;
                        }

                        foreach (int productID in targetLines.Where(line => line.BasicQuantity > 0).Select(line => line.ProductID).Distinct())
                        {
                            DataContext.Database.ExecuteNonQuery(
                                "INSERT INTO [_Target3AchievedValues] ([TargetID], [OperationID], [Operation], [IsUnfinished], [CustomerID], [ProductID]) VALUES (@targetID, @operationID, @operation, @isUnfinished, @customerID, @productID)",
                                DataContext.Database.CreateParameter("@targetID", DbType.Int32, target.ID),
                                DataContext.Database.CreateParameter("@operationID", DbType.Int32, operationID),
                                DataContext.Database.CreateParameter("@operation", DbType.Int32, (int)operation),
                                DataContext.Database.CreateParameter("@isUnfinished", DbType.Boolean, isUnfinished),
                                DataContext.Database.CreateParameter("@customerID", DbType.Int32, customerID),
                                DataContext.Database.CreateParameter("@productID", DbType.Int32, productID));
                        }
                        break;
                }
            }
        }

        #endregion

        #region Deleting achieved values

        internal static void DeleteTargetValues(int operationID, Operation operation, bool isUnfinished)
        {
            foreach (string table in new[] { "_Target1AchievedValues", "_Target3AchievedValues" })
            {
                DataContext.Database.ExecuteNonQuery(
                    "DELETE FROM [" + table + "] WHERE [OperationID] = @operationID AND [Operation] = @operation AND [IsUnfinished] = @isUnfinished",
                    DataContext.Database.CreateParameter("@operationID", DbType.Int32, operationID),
                    DataContext.Database.CreateParameter("@operation", DbType.Int32, (int)operation),
                    DataContext.Database.CreateParameter("@isUnfinished", DbType.Boolean, isUnfinished));
            }
        }

        /// <summary>
        /// The rows of several documents of one operation; for sales, returns are taken with
        /// them (a sale ID is a sale or a return).
        /// </summary>
        internal static void DeleteTargetValues(IList<int> operationIDs, Operation operation, bool isUnfinished)
        {
            foreach (int operationID in operationIDs)
            {
                DeleteTargetValues(operationID, operation, isUnfinished);
                if (operation == Operation.Sale)
                {
                    DeleteTargetValues(operationID, Operation.Return, isUnfinished);
                }
            }
        }

        internal static void DeleteTargetValues(Sale sale)
        {
            DeleteTargetValues(sale.ID, GetOperation(sale), false);
        }

        /// <summary>
        /// After a sync: the server counts the orders it received, and those are no longer on
        /// the device.
        /// </summary>
        internal static void DeleteSynchronizedOrdersTargetValues()
        {
            DeleteFinishedValuesWithout("_Orders", Operation.Order);
        }

        internal static void DeleteSynchronizedSalesTargetValues()
        {
            DeleteFinishedValuesWithout("_Sales", Operation.Sale);
            DeleteFinishedValuesWithout("_Sales", Operation.Return);
        }

        private static void DeleteFinishedValuesWithout(string documentsTable, Operation operation)
        {
            foreach (string table in new[] { "_Target1AchievedValues", "_Target3AchievedValues" })
            {
                DataContext.Database.ExecuteNonQuery(
                    "DELETE FROM [" + table + "] WHERE [Operation] = @operation AND [IsUnfinished] = 0 AND [OperationID] NOT IN (SELECT [ID] FROM [" + documentsTable + "])",
                    DataContext.Database.CreateParameter("@operation", DbType.Int32, (int)operation));
            }
        }

        /// <summary>
        /// Daily values count only today's documents: the rows of orders, sales and drafts of
        /// another day go.
        /// </summary>
        internal static void DeleteNotMadeTodayTargetValues()
        {
            DateTime today = DateTime.Today;
            foreach (string table in new[] { "_Target1AchievedValues", "_Target3AchievedValues" })
            {
                DataContext.Database.ExecuteNonQuery(
                    "DELETE FROM [" + table + "] WHERE [IsUnfinished] = 0 AND [Operation] = @order AND [OperationID] IN (SELECT [ID] FROM [_Orders] WHERE DATE([OrderDate]) <> DATE(@today))",
                    DataContext.Database.CreateParameter("@order", DbType.Int32, (int)Operation.Order),
                    DataContext.Database.CreateParameter("@today", DbType.DateTime, today));
                DataContext.Database.ExecuteNonQuery(
                    "DELETE FROM [" + table + "] WHERE [IsUnfinished] = 0 AND [Operation] IN (@sale, @return) AND [OperationID] IN (SELECT [ID] FROM [_Sales] WHERE DATE([SaleDate]) <> DATE(@today))",
                    DataContext.Database.CreateParameter("@sale", DbType.Int32, (int)Operation.Sale),
                    DataContext.Database.CreateParameter("@return", DbType.Int32, (int)Operation.Return),
                    DataContext.Database.CreateParameter("@today", DbType.DateTime, today));
                DataContext.Database.ExecuteNonQuery(
                    "DELETE FROM [" + table + "] WHERE [IsUnfinished] = 1 AND [OperationID] IN (SELECT [ID] FROM [_UHeaders] WHERE DATE([Date]) <> DATE(@today))",
                    DataContext.Database.CreateParameter("@today", DbType.DateTime, today));
            }
        }

        #endregion

        #region Helpers

        private static Operation GetOperation(Sale sale)
        {
            return sale.IsReturn ? Operation.Return : Operation.Sale;
        }

        private static IEnumerable<TargetInfo> GetRunningTargets(DateTime day)
        {
            return TargetInfo.GetByFilter(
                TargetInfo.PropertyLessOrEqualThan(TargetInfo.StartDateProperty, day)
                    .And(TargetInfo.PropertyGreaterOrEqualThan(TargetInfo.EndDateProperty, day)));
        }

        private static bool AppliesToCustomer(TargetInfo target, int customerID)
        {
            ExpressionInfo customers = target.CustomerExpression;
            return customers != null && customers.ContainsElement(customerID);
        }

        /// <summary>
        /// What a document line gives a target: the product, its quantity in the product's basic
        /// unit and its value.
        /// </summary>
        private struct TargetLine
        {
            public TargetLine(int productID, int basicMeasureUnitID, decimal basicQuantity, decimal value)
            {
                ProductID = productID;
                BasicMeasureUnitID = basicMeasureUnitID;
                BasicQuantity = basicQuantity;
                Value = value;
            }

            public int ProductID { get; }
            public int BasicMeasureUnitID { get; }
            public decimal BasicQuantity { get; }
            public decimal Value { get; }
        }

        #endregion
    }
}
