/*
 * Maintains the local data store: rebuilds typed tables from custom data, creates or drops local
 * working tables, and repairs rows of locally created records. VerifyData first runs the dirty-row
 * repair inside one transaction, then calls the other managers to delete synchronized documents,
 * rebuild derived structures and clean duplicates. GenerateCustomDataTable turns pipe-separated
 * values stored in _CustomData into table rows and records the creation date they were built for,
 * so an unchanged table can be kept on the next call. All work goes through the shared
 * DataContext.Database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.CompactFramework.Logging;

namespace Fenrovo.Taltedex.Business.Data
{
    internal partial class DatabaseManager : TaltedexManager, IDatabaseManager
    {
        #region Datastore Constants

        private static readonly string[] _localStateTables = new[] {
            "_ApplicationState",
            "_UHeaders","_UDetails","_UDetailSNInfo","_UHeaderOrders","_UHeaderSales",
            "_UDetailBatchInfo","_UDetailDiscountDetailLinks","_UDetailsDiscountInfo","_UDetailPriceDiscounts",
            "_UDetailPromotionConditionLinks","_UDetailPromotionBonusLinks","_UDetailsPromotionBonusInfo","_UDetailMeasureUnitLinks",
            "_ActiveSeries","_Target1AchievedValues","_Target3AchievedValues" };
        /// <summary>
        /// Local working tables that DeleteLocalTables drops when they are present.
        /// CheckLocalTables accepts any list of names like this and creates the missing ones.
        /// </summary>
        private static readonly string[] _localTables = new[] {
            "_UProducts","_ProductsPriceStock", "_ROrders", "_RSales", "_RReturns", "_ProductFilters",
            "_VCustomerExpressions", "_VFocusProducts", "_VRecommendedProducts", "_VProductListDetails",
            "_VProductsPaymentTerm", "_VPriceOffers", "_VCustomLists", "_VCustomListDetails", 
            "_VCustomListExpressionProductLinks", "_VCustomerSurveys", "_SurveyProducts", "_VCustomerSurveysQuestions",
            "_VPromotionProducts", "_VPromotionDepotLinks",
            "_LeafGroups", "_MatchingGroups", "_QuestionValueResults", "_TGroupQuestionsWithDefaultAnswers", 
            "_TGroupQuestionsWithResponses", "_TGroupQuestionsWithDeleteDefaultAnswers", "_TLeafGroupCountResponses",
            "_TVisitInfoQuestionnaires", "_TLeafGroupResultInfo",
            "_TMapIRQuestions", "_TExpressionProductReunions", "_TVisitQProductInfoLinks", "_TVisitQProductInfoResult", "_ProductsColletQR", "_TJSONResultsIR", "_TDocuments",
            "_EmployeeProductsStock" };
        private static readonly string[] _indexedTables = new[] {
            "_Customers","_ExpressionCustomerLinks","_UnpaidInvoices","_PaymentTerms","_PlanningItems","_Plannings", "_CreditController",
            "_Products","_ProductFilter1","_ProductFilter2","_ProductFilter3","_ProductFilters",
            "_DepotMULinks","_DepotFilterMULinks","_Prices","_ProductMeasureUnitLinks","_Discounts","_DiscountDetails",
            "_CustomLists","_CustomListDetails",
            "_Orders","_OrderDetails","_EmployeeStocks","_SaleDetails",
            "_StockSurvey","_PriceSurvey","_PackagingSurvey","_GeneralSurvey",
            "_Employees","_LastVisitInfo",
            "_Visits","_PrintTemplates",
            "_LeafGroups","_MatchingGroup","_QuestionValueResults","_VisitDocumentLinks","_TLeafGroupResultInfo",
            "_Target1AchievedValues","_Target3AchievedValues","_TVisitQProductInfoLinks","_TExpressionProductReunions",
            "CUSTOM_ATTRIBUTES"
        };

        #endregion

        #region Repair

        /// <summary>
        /// All repairs run in one transaction: if any step throws, the changes made so far are
        /// rolled back and the exception is rethrown. Each call passes a table and one of its ID or
        /// reference columns, and some tables are passed twice with different columns.
        /// </summary>
        private static void RepairDirtyRows()
        {
            try
            {
                DataContext.Database.BeginTransaction();

                RepairDirtyRows("_Visits", "ID");
                RepairDirtyRows("_VisitTimes", "VisitID");
                RepairDirtyRows("_EmployeeDays", "ID");
                RepairDirtyRows("_CashRegister", "EmployeeDayID");
                RepairDirtyRows("_StockSurvey", "VisitID");
                RepairDirtyRows("_PriceSurvey", "VisitID");
                RepairDirtyRows("_GeneralSurvey", "VisitID");

                // Orders
                RepairDirtyRows("_Orders", "ID");
                RepairDirtyRows("_OrderDetails", "OrderID");
                // Child tables of order details have no call of their own. Each row whose order
                // detail belongs to an order with a negative OrderID is flagged with _Dirty = 1,
                // after the _OrderDetails call and inside the same transaction.
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_OrderDetailDiscountDetailLinks] SET [_Dirty] = 1 WHERE [OrderDetailID] IN (SELECT [ID] FROM [_OrderDetails] WHERE OrderID < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_OrderDetailsDiscountInfo] SET [_Dirty] = 1 WHERE [OrderDetailID] IN (SELECT [ID] FROM [_OrderDetails] WHERE OrderID < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_OrderDetailPriceDiscounts] SET [_Dirty] = 1 WHERE [OrderDetailID] IN (SELECT [ID] FROM [_OrderDetails] WHERE [OrderID] < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_OrderDetailBonusLinks] SET [_Dirty] = 1 WHERE [OrderDetailID] IN (SELECT [ID] FROM [_OrderDetails] WHERE OrderID < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_OrderDetailsBonusInfo] SET [_Dirty] = 1 WHERE [OrderDetailID] IN (SELECT [ID] FROM [_OrderDetails] WHERE OrderID < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_OrderDetailConditionLinks] SET [_Dirty] = 1 WHERE [OrderDetailID] IN (SELECT [ID] FROM [_OrderDetails] WHERE OrderID < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_OrderDetailMeasureUnitLinks] SET [_Dirty] = 1 WHERE [OrderDetailID] IN (SELECT [ID] FROM [_OrderDetails] WHERE OrderID < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_OrderDetailComments] SET [_Dirty] = 1 WHERE [OrderDetailID] IN (SELECT [ID] FROM [_OrderDetails] WHERE OrderID < 0)");

                // Sales
                RepairDirtyRows("_Sales", "ID");
                RepairDirtyRows("_SaleDetails", "SaleID");
                // The same flagging applies to sale detail child tables, reached through
                // _SaleDetails rows whose SaleID is negative.
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_SaleDetailDiscountDetailLinks] SET [_Dirty] = 1 WHERE [SaleDetailID] IN (SELECT [ID] FROM [_SaleDetails] WHERE SaleID < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_SaleDetailsDiscountInfo] SET [_Dirty] = 1 WHERE [SaleDetailID] IN (SELECT [ID] FROM [_SaleDetails] WHERE SaleID < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_SaleDetailPriceDiscounts] SET [_Dirty] = 1 WHERE [SaleDetailID] IN (SELECT [ID] FROM [_SaleDetails] WHERE [SaleID] < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_SaleDetailBonusLinks] SET [_Dirty] = 1 WHERE [SaleDetailID] IN (SELECT [ID] FROM [_SaleDetails] WHERE SaleID < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_SaleDetailsBonusInfo] SET [_Dirty] = 1 WHERE [SaleDetailID] IN (SELECT [ID] FROM [_SaleDetails] WHERE SaleID < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_SaleDetailConditionLinks] SET [_Dirty] = 1 WHERE [SaleDetailID] IN (SELECT [ID] FROM [_SaleDetails] WHERE SaleID < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_SaleDetailBatchInfo] SET [_Dirty] = 1 WHERE [SaleDetailID] IN (SELECT [ID] FROM [_SaleDetails] WHERE SaleID < 0)");
                DataContext.Database.ExecuteNonQuery(
                    "UPDATE [_SaleDetailSNInfo] SET [_Dirty] = 1 WHERE [SaleDetailID] IN (SELECT [ID] FROM [_SaleDetails] WHERE SaleID < 0)");

                // Receipts
                RepairDirtyRows("_Receipts", "ID");
                RepairDirtyRows("_ReceiptDetails", "ReceiptID");

                // Customerts
                RepairDirtyRows("_Owners", "ID");
                RepairDirtyRows("_Customers", "ID");
                RepairDirtyRows("_Customers", "OwnerID");
                RepairDirtyRows("_Addresses", "CustomerID");
                RepairDirtyRows("_Addresses", "CityID");
                RepairDirtyRows("_Cities", "ID");
                RepairDirtyRows("_Contacts", "ID");
                RepairDirtyRows("_Contacts", "CustomerID");
                RepairDirtyRows("_CustomerBitAttributes", "CustomerID");
                RepairDirtyRows("_CustomerDecimalAttributes", "CustomerID");
                RepairDirtyRows("_CustomerHierarchyItemLinks", "CustomerID");
                RepairDirtyRows("_CustomerIntAttributes", "CustomerID");
                RepairDirtyRows("_CustomerListItemLinks", "CustomerID");
                RepairDirtyRows("_CustomerTextAttributes", "CustomerID");

                // Others

                RepairDirtyRows("_OtherActivities", "ID");

                // Messages

                RepairDirtyRows("_Messages", "ID");

                // Planning

                RepairDirtyRows("_Plannings", "ID");
                RepairDirtyRows("_PlanningItems", "PlanningID");

                // Questionnaire Results
                RepairDirtyRows("_GroupResults", "ID");
                RepairDirtyRows("_GroupResults", "QuestionnaireResultID");
                RepairDirtyRows("_QuestionnaireResults", "ID");
                RepairDirtyRows("_QuestionnaireResults", "VisitID");
                RepairDirtyRows("_QuestionResults", "ID");
                RepairDirtyRows("_QuestionResults", "QuestionnaireResultID");

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs its steps in a fixed sequence. RepairDirtyRows commits its own transaction, and the
        /// manager calls that follow run outside it. An exception from any step stops the sequence
        /// and propagates, so the later steps do not run.
        /// </summary>
        private static void VerifyData()
        {
            // Repair dirty rows
            RepairDirtyRows();

            ActivityManager.RepairVisitTimes();

            // Delete synchronized credit controller
            CustomerManager.DeleteSynchronizedCreditController();

            // Delete synchronized employee links
            CustomerManager.DeleteSynchronizedEmployeeLinks();

            // Delete synchronized sales
            SaleManager.DeleteSynchronizedSales();

            // Delete synchronized orders
            OrderManager.DeleteSynchronizedOrders();

            ProductManager.UpdateVANProducts(true, true);
            DocumentManager.UpdateUnfinishedHeaders();
            DocumentManager.BuildMultimediaDocuments();

            // Delete synchronized orders target1achieved values
            TargetManager.DeleteSynchronizedOrdersTargetValues();

            // Delete synchronized sales target1achieved values
            TargetManager.DeleteSynchronizedSalesTargetValues();

            // Delete not made today target1achieved values
            TargetManager.DeleteNotMadeTodayTargetValues();

            // Update questionnaire group structures...
            QuestionnaireManager.BuildLeafGroups();
            QuestionnaireManager.BuildMatchingGroups();
            QuestionnaireManager.PrepareNoOfShelfs();
            Model.Questionnaires.IR.SyraRix.IRSessionResult.ClearProductMaps();
            Model.Questionnaires.IR.IRTaltedexSessionResult.ClearProductMaps();

            // Delete Reunion Expressions...
            ExpressionManager.ClearReunionExpression();

            // Update Product Filters
            ProductManager.UpdateProductFilters();

            // Update Product Thumbnails...
            PictureManager.UpdateThumbnails();

            // Cleanup also stock where necessary...
            StockManager.CleanupDuplicates();
            // Stock and receipt duplicates are cleaned last, after every deletion and rebuild
            // above.
            ReceiptManager.CleanupDuplicates();
        }

        #region GenerateCustomDataTable

        /// <summary>
        /// Rebuilds the table tableName from the _CustomData rows whose Property equals
        /// propertyValue, unless the table exists and was built for the same creation date. The
        /// client date comes from the setting propertyValue + "Date". The server date is stored in
        /// _CustomData under tableName + "##CreateDate"; for example, a table T is stored as
        /// "T##CreateDate".
        /// </summary>
        private void GenerateCustomDataTable(string propertyValue, string tableName)
        {
            const string createDateProp = "{0}##CreateDate";

            string queryString = "SELECT Value FROM _CustomData WHERE Property = @property";
            DbParameter createDateParam = DataContext.Database.CreateParameter("@property", DbType.String, String.Format(createDateProp, tableName));
            string clientCreateDate = Fenrovo.Taltedex.Business.Common.ApplicationContext.Current.GetSetting<string>(propertyValue + "Date", true);
            string serverCreateDate = DataContext.Database.ExecuteScalar<string>(queryString, createDateParam);

            if (DataContext.Database.TableExists(tableName))
            {
                // The table is kept only when both dates are known and equal. If either date is
                // null, the table is dropped and rebuilt on every call.
                if (clientCreateDate == serverCreateDate && clientCreateDate != null && serverCreateDate != null )
                    return;
                // The table is always recreated from scratch, so none of its old rows survive a
                // rebuild.
                DataContext.Database.ExecuteNonQuery("DROP TABLE " + tableName);
            }

            // CreateLocalTable defines the columns, and the insert below is built from the columns
            // it produced, in table order.
            CreateLocalTable(tableName);

            TableColumn[] columns = DataContext.Database.GetTableColumns(tableName);
            StringBuilder insertCmd = new StringBuilder(250);
            // Builds a positional insert with one parameter per column; for example, three columns
            // give "INSERT INTO T VALUES (@p0, @p1, @p2)". The Remove call drops the trailing ", "
            // left by the loop.
            insertCmd.Append("INSERT INTO "); insertCmd.Append(tableName); insertCmd.Append(" VALUES (");
            // The parameter objects are created once and reused for every row; only their values
            // change from row to row.
            DbParameter[] parameters = new DbParameter[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                string paramName = string.Format("@p{0}", i);
                insertCmd.Append(paramName); insertCmd.Append(", ");
                parameters[i] = DataContext.Database.CreateParameter(paramName, columns[i].Type, null);
            }
            insertCmd.Remove(insertCmd.Length - 2, 2);

            insertCmd.Append(")");

            string insertCommandText = insertCmd.ToString();
            string selectCommandText = "SELECT Value FROM _CustomData WHERE Property = @property";
            DbParameter propertyParam = DataContext.Database.CreateParameter("@property", DbType.String, propertyValue ?? String.Empty);

            try
            {
                DataContext.Database.BeginTransaction();

                DataContext.Database.ClearCachedCommands();
                using (DbDataReader reader = DataContext.Database.ExecuteReader(selectCommandText, propertyParam))
                {
                    // Each _CustomData value holds one row whose fields, separated by '|', map to
                    // the columns by position. For example, "7||0|abc" against Int32, Int32,
                    // Boolean and String columns inserts 7, null, false and "abc". A value with
                    // fewer fields than columns throws on indexing, and the whole rebuild is
                    // rolled back.
                    while (reader.Read())
                    {
                        String[] parts = reader.GetString(0).Split('|');
                        for (int i = 0; i < columns.Length; i++)
                        {
                            switch (columns[i].Type)
                            {
                                // An empty or unparsable integer becomes null instead of failing
                                // the row.
                                case DbType.Int32:
                                    string str = parts[i];
                                    int? int32 = null;
                                    try
                                    {
                                        if (!String.IsNullOrEmpty(str))
                                            int32 = int.Parse(str);
                                    }
                                    catch (Exception)
                                    {
                                        int32 = null;
                                    }
                                    parameters[i].Value = int32;
                                    break;
                                // Only "0" and "1" are recognised; any other text, including an
                                // empty field, stores null.
                                case DbType.Boolean:
                                    string str2 = parts[i];
                                    bool? boolean = null;
                                    if (str2 == "0")
                                        boolean = false;
                                    else if (str2 == "1")
                                        boolean = true;
                                    parameters[i].Value = boolean;
                                    break;
                                // A field of 10 characters or fewer becomes null without parsing.
                                // A longer one must match "yyyy.MM.dd HH:mm:ss" exactly, or it
                                // also becomes null.
                                case DbType.DateTime:
                                    string str3 = parts[i];
                                    DateTime? datetime = null;
                                    try
                                    {
                                        if (str3.Length > 10)
                                            datetime = DateTime.ParseExact(parts[i], "yyyy.MM.dd HH:mm:ss", null);
                                    }
                                    catch (Exception)
                                    {
                                        datetime = null;
                                    }
                                    parameters[i].Value = datetime;
                                    break;
                                // Strings are stored as given, so an empty field becomes an empty
                                // string, not null.
                                case DbType.String:
                                    parameters[i].Value = parts[i];
                                    break;
                            }
                        }
                        DataContext.Database.ExecuteNonQuery(true, insertCommandText, parameters);
                    }
                }

                DataContext.Database.ClearCachedCommands();

                // Update CustomData...
                DbParameter nameParam = DataContext.Database.CreateParameter("@property", DbType.String, String.Format(createDateProp, tableName));
                // Records the client creation date for this table so the next call can skip the
                // rebuild. An empty string is stored when the setting is missing.
                DbParameter valueParam = DataContext.Database.CreateParameter("@value", DbType.String, clientCreateDate ?? String.Empty);
                // A null or empty stored date leads to inserting a new _CustomData row with an ID
                // from DbCounter. Otherwise the existing row for this property is updated.
                if (String.IsNullOrEmpty(serverCreateDate))
                {
                    int idValue = DbCounter.Current.GetNextValue();
                    string insertCmd2 = String.Format("INSERT INTO _CustomData ( _DIRTY, ID, Property, Value ) VALUES ( 0, {0}, @property, @value )",
                        idValue);
                    DataContext.Database.ExecuteNonQuery(insertCmd2, nameParam, valueParam);
                }
                else
                {
                    string updateCmd = "UPDATE _CustomData SET [Value] = @value WHERE Property = @property";
                    DataContext.Database.ExecuteNonQuery(updateCmd, valueParam, nameParam);
                }

                // The inserted rows and the recorded date are committed together. A failure in
                // either rolls both back and rethrows.
                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        #endregion

        #region CheckLocalTables

        /// <summary>
        /// Creates each listed table that GetExistingTables does not report, and leaves existing
        /// tables and their data as they are.
        /// </summary>
        private void CheckLocalTables(IList<string> localTables)
        {
            var existingLocalTables = DataContext.Database.GetExistingTables(localTables);

            foreach (var table in localTables)
            {
                if (!existingLocalTables.Contains(table))
                {
                    Log.Info("Creating local table: {0}", table);
                    CreateLocalTable(table);
                }
            }
        }

        #endregion

        #region DeleteLocalTables

        /// <summary>
        /// Drops only those _localTables entries that currently exist, so a call when none are
        /// present does nothing. The table names come from the constant array.
        /// </summary>
        private void DeleteLocalTables()
        {
            var existingLocalTables = DataContext.Database.GetExistingTables(_localTables);

            foreach (var table in _localTables)
            {
                if (existingLocalTables.Contains(table))
                {
                    Log.Info("Delete local table: {0}", table);
                    DataContext.Database.ExecuteNonQuery("DROP TABLE " + table);
                }
            }
        }

        #endregion

        #endregion
    }
}
