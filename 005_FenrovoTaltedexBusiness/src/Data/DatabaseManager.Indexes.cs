/*
 * Builds database indexes for the local tables and marks rows with negative keys as dirty.
 * CreateIndexes takes one table name and, through a switch, issues a fixed set of CreateIndex
 * calls on the shared static DataContext.Database for that table; a name that matches no case does
 * nothing. RepairDirtyRows runs one SQL UPDATE against the same database. Both methods are static
 * and keep no state of their own, so all their effects land in the database behind DataContext.
 */
using System.Data.Common;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.Taltedex.Business.Interfaces;

namespace Fenrovo.Taltedex.Business.Data
{
    internal partial class DatabaseManager:
              TaltedexManager, IDatabaseManager
    {

        /// <summary>
        /// Each call passes the table name again as a string literal, so renaming a table means
        /// changing both the case label and the literal inside it, or the index lands on the old
        /// name. The last argument of every CreateIndex call is a flag that is true only for some
        /// column sets.
        /// </summary>
        private static void CreateIndexes(string tableName)
        {
            // A switch on a string compares exact, case-sensitive text, so "_products" or a name
            // with stray spaces matches no case and gets no index, with no error raised.
            switch (tableName)
            {
                case "_DepotMULinks":
                    // DepotID leads, so this one index serves lookups by depot alone as well as by
                    // depot and measure unit together.
                    DataContext.Database.CreateIndex("_DepotMULinks", new[] {
                        new IndexColumn("DepotID"),
                        new IndexColumn("MeasureUnitID")
                    }, false);

                    break;
                case "_DepotFilterMULinks":
                    DataContext.Database.CreateIndex("_DepotFilterMULinks", new[] {
                        new IndexColumn("DepotID"),
                        new IndexColumn("Filter1ID"),
                        new IndexColumn("Filter2ID"),
                        new IndexColumn("MeasureUnitID")
                    }, false);

                    // The first index leads with DepotID and cannot serve filter-only lookups, so
                    // this index covers the Filter1ID and Filter2ID pair on its own.
                    DataContext.Database.CreateIndex("_DepotFilterMULinks", new[] {
                        new IndexColumn("Filter1ID"),
                        new IndexColumn("Filter2ID")
                    }, false);

                    // Filter2ID and MeasureUnitID are never the leading column of the two earlier
                    // indexes, so each gets a single-column index here.
                    DataContext.Database.CreateIndex("_DepotFilterMULinks", new IndexColumn("Filter2ID"), false);
                    DataContext.Database.CreateIndex("_DepotFilterMULinks", new IndexColumn("MeasureUnitID"), false);
                    break;
                case "_PaymentTerms":
                    // Unlike the depot link tables, this pair is created with the flag set to
                    // true.
                    DataContext.Database.CreateIndex("_PaymentTerms", new[] {
                        new IndexColumn("CustomerExpressionID"),
                        new IndexColumn("ProductID")
                    }, true);
                    break;
                case "_PlanningItems":
                    // CustomerID is only the third column of the composite below, so a lookup by
                    // customer alone needs this separate index.
                    DataContext.Database.CreateIndex("_PlanningItems", new IndexColumn("CustomerID"), false);
                    // Column order is PlanningID, DayID, CustomerID, so this index serves filters
                    // on a planning, a planning and day, or all three.
                    DataContext.Database.CreateIndex("_PlanningItems", new[] {
                        new IndexColumn("PlanningID"),
                        new IndexColumn("DayID"),
                        new IndexColumn("CustomerID")}, false);
                    break;
                case "_Plannings":
                    DataContext.Database.CreateIndex("_Plannings", new IndexColumn("EmployeeID"), false);
                    break;
                case "_UnpaidInvoices":
                    DataContext.Database.CreateIndex("_UnpaidInvoices", new[] {
                        new IndexColumn("CustomerID"),
                        new IndexColumn("EmployeeID")
                    }, false);
                    DataContext.Database.CreateIndex("_UnpaidInvoices", new IndexColumn("LinkID"), false);
                    break;
                case "_Products":
                    // ID gets the flag set to true. Each of the four composites below ends with
                    // ID, so rows sharing a Name, ShortName, ProductType or filter pair are kept
                    // in ID order inside the index.
                    DataContext.Database.CreateIndex("_Products", new IndexColumn("ID"), true);
                    DataContext.Database.CreateIndex("_Products", new[] {
                        new IndexColumn("Name"),
                        new IndexColumn("ID")
                    }, false);
                    DataContext.Database.CreateIndex("_Products", new[] {
                        new IndexColumn("ShortName"),
                        new IndexColumn("ID")
                    }, false);
                    DataContext.Database.CreateIndex("_Products", new[] {
                        new IndexColumn("ProductType"),
                        new IndexColumn("ID")
                    }, false);
                    DataContext.Database.CreateIndex("_Products", new[] {
                        new IndexColumn("Filter1ID"),
                        new IndexColumn("Filter2ID"),
                        new IndexColumn("ID")
                    }, false);
                    break;
                case "_ProductFilter1":
                    // The three product filter tables each index only ID, with the flag left
                    // false, unlike the ID indexes of _Products, _Customers or _Orders.
                    DataContext.Database.CreateIndex("_ProductFilter1", new IndexColumn("ID"), false);
                    break;
                case "_ProductFilter2":
                    DataContext.Database.CreateIndex("_ProductFilter2", new IndexColumn("ID"), false);
                    break;
                case "_ProductFilter3":
                    DataContext.Database.CreateIndex("_ProductFilter3", new IndexColumn("ID"), false);
                    break;
                case "_ProductFilters":
                    DataContext.Database.CreateIndex("_ProductFilters", new[] {
                        new IndexColumn("ProductType"),
                        new IndexColumn("Filter1ID"),
                        new IndexColumn("Filter2ID"),
                        new IndexColumn("Filter3ID")}, false);
                    break;
                case "_ProductMeasureUnitLinks":
                    // The same two columns are indexed in both orders, so a search starting from
                    // either the measure unit or the product can use a leading column; both
                    // indexes set the flag to true.
                    DataContext.Database.CreateIndex("_ProductMeasureUnitLinks", new[] {
                        new IndexColumn("MeasureUnitID"),
                        new IndexColumn("ProductID")
                    }, true);
                    DataContext.Database.CreateIndex("_ProductMeasureUnitLinks", new[] {
                        new IndexColumn("ProductID"),
                        new IndexColumn("MeasureUnitID")
                    }, true);
                    break;
                case "_Discounts":
                    // _Discounts gets two separate single-column indexes rather than one
                    // composite, so each column can be searched on its own.
                    DataContext.Database.CreateIndex("_Discounts", new IndexColumn("CustomerExpressionID"), false);
                    DataContext.Database.CreateIndex("_Discounts", new IndexColumn("ID"), false);
                    break;
                case "_DiscountDetails":
                    DataContext.Database.CreateIndex("_DiscountDetails", new IndexColumn("DiscountID"), false);
                    break;
                case "_CreditController":
                    // The flag is set to true for CustomerID alone, as it is for _LastVisitInfo
                    // below.
                    DataContext.Database.CreateIndex("_CreditController", new IndexColumn("CustomerID"), true);
                    break;
                case "_Prices":
                    // The first pair is DepotID with ProductID and the flag set to true. The
                    // second pairs DepotID with Price, which keeps a depot's rows in price order
                    // inside the index.
                    DataContext.Database.CreateIndex("_Prices", new[] {
                        new IndexColumn("DepotID"),
                        new IndexColumn("ProductID")
                    }, true);
                    DataContext.Database.CreateIndex("_Prices", new[] {
                        new IndexColumn("DepotID"),
                        new IndexColumn("Price")
                    }, false);
                    break;
                case "_CustomLists":
                    DataContext.Database.CreateIndex("_CustomLists", new IndexColumn("ID"), true);
                    break;
                case "_CustomListDetails":
                    DataContext.Database.CreateIndex("_CustomListDetails", new[] {
                        new IndexColumn("CustomListID"),
                        new IndexColumn("ProductID")
                    }, true);
                    break;
                case "_Customers":
                    DataContext.Database.CreateIndex("_Customers", new IndexColumn("ID"), true);
                    break;
                case "_Orders":
                    // ID gets the flag set to true and CustomerID does not, so many orders can
                    // share a customer in this index.
                    DataContext.Database.CreateIndex("_Orders", new IndexColumn("ID"), true);
                    DataContext.Database.CreateIndex("_Orders", new IndexColumn("CustomerID"), false);
                    break;
                case "_OrderDetails":
                    DataContext.Database.CreateIndex("_OrderDetails", new IndexColumn("ID"), true);
                    // Two composites both lead with OrderID: one continues with ProductID, Price
                    // and VAT, the other with LineNo, so an order's lines can be reached either by
                    // product and price or by line number.
                    DataContext.Database.CreateIndex("_OrderDetails", new[] {
                        new IndexColumn("OrderID"),
                        new IndexColumn("ProductID"),
                        new IndexColumn("Price"),
                        new IndexColumn("VAT")}, false);
                    DataContext.Database.CreateIndex("_OrderDetails", new[] {
                        new IndexColumn("OrderID"),
                        new IndexColumn("LineNo")}, false);
                    break;
                case "_EmployeeStocks":
                    // ProductID alone carries the flag set to true for this table.
                    DataContext.Database.CreateIndex("_EmployeeStocks", new IndexColumn("ProductID"), true);
                    break;
                case "_SaleDetails":
                    // All six columns form one index with the flag set to true, so it is the full
                    // combination, for example the same SaleID and ProductID with a different
                    // Price, VAT, GroupNo or LineNo, that tells two rows apart in it.
                    DataContext.Database.CreateIndex("_SaleDetails", new[] {
                        new IndexColumn("SaleID"),
                        new IndexColumn("ProductID"),
                        new IndexColumn("Price"),
                        new IndexColumn("VAT"),
                        new IndexColumn("GroupNo"),
                        new IndexColumn("LineNo")}, true);
                    break;
                case "_StockSurvey":
                    // The stock, price and packaging survey tables share the same VisitID and
                    // ProductID shape with the flag set to true; the general survey below uses
                    // QuestionID in place of ProductID.
                    DataContext.Database.CreateIndex("_StockSurvey", new[] {
                        new IndexColumn("VisitID"),
                        new IndexColumn("ProductID")
                    }, true);
                    break;

                case "_PriceSurvey":
                    DataContext.Database.CreateIndex("_PriceSurvey", new[] {
                        new IndexColumn("VisitID"),
                        new IndexColumn("ProductID")
                    }, true);
                    break;

                case "_PackagingSurvey":
                    DataContext.Database.CreateIndex("_PackagingSurvey", new[] {
                        new IndexColumn("VisitID"),
                        new IndexColumn("ProductID")
                    }, true);
                    break;

                case "_GeneralSurvey":
                    DataContext.Database.CreateIndex("_GeneralSurvey", new[] {
                        new IndexColumn("VisitID"),
                        new IndexColumn("QuestionID")
                    }, true);
                    break;
                case "_Employees":
                    DataContext.Database.CreateIndex("_Employees", new IndexColumn("ID"), true);
                    break;
                case "_LastVisitInfo":
                    DataContext.Database.CreateIndex("_LastVisitInfo", new IndexColumn("CustomerID"), true);
                    break;
                case "_Visits":
                    DataContext.Database.CreateIndex("_Visits", new IndexColumn("ID"), true);
                    DataContext.Database.CreateIndex("_Visits", new IndexColumn("CustomerID"), false);
                    break;
                case "_PrintTemplates":
                    // PrintOperationID leads, with PrinterID second, and the flag is false.
                    DataContext.Database.CreateIndex("_PrintTemplates", new[] {
                        new IndexColumn("PrintOperationID"),
                        new IndexColumn("PrinterID")}, false);
                    break;

                case "_Target1AchievedValues":
                    // The Target1 index has four columns; the Target3 one below adds CustomerID
                    // and ProductID to the same four, both with the flag set to true.
                    DataContext.Database.CreateIndex("_Target1AchievedValues", new[] {
                        new IndexColumn("TargetID"),
                        new IndexColumn("OperationID"),
                        new IndexColumn("Operation"),
                        new IndexColumn("IsUnfinished")
                    }, true);
                    break;
                case "_Target3AchievedValues":
                    DataContext.Database.CreateIndex("_Target3AchievedValues", new[] {
                        new IndexColumn("TargetID"),
                        new IndexColumn("OperationID"),
                        new IndexColumn("Operation"),
                        new IndexColumn("IsUnfinished"),
                        new IndexColumn("CustomerID"),
                        new IndexColumn("ProductID")
                    }, true);
                    break;
                case "_TGroupQuestionsWithDefaultAnswers":
                    // The three _TGroupQuestions tables share one GroupID and QuestionID layout;
                    // the case labels must match the table names exactly, spelling included.
                    DataContext.Database.CreateIndex("_TGroupQuestionsWithDefaultAnswers", new[] {
                        new IndexColumn("GroupID"),
                        new IndexColumn("QuestionID")
                    }, true);
                    break;
                case "_TGroupQuestionsWithRespones":
                    DataContext.Database.CreateIndex("_TGroupQuestionsWithRespones", new[] {
                        new IndexColumn("GroupID"),
                        new IndexColumn("QuestionID")
                    }, true);
                    break;
                case "_TExpressionProductReunions":
                    DataContext.Database.CreateIndex("_TExpressionProductReunions", new[] {
                        new IndexColumn("ExpressionReunionID"),
                        new IndexColumn("ProductID")
                    }, true);
                    break;
                case "_TGroupQuestionsWithDeleteDefaultAnswers":
                    DataContext.Database.CreateIndex("_TGroupQuestionsWithDeleteDefaultAnswers", new[] {
                        new IndexColumn("GroupID"),
                        new IndexColumn("QuestionID")
                    }, true);
                    break;
                case "_TVisitQProductInfoLinks":
                    DataContext.Database.CreateIndex("_TVisitQProductInfoLinks", new[] {
                        new IndexColumn("ProductID"),
                        new IndexColumn("ProductInfoID")
                    }, true);
                    break;

                case "_LeafGroups":
                    // QuestionnaireID, GroupID and LeafGroupID make one three-column index with
                    // the flag set to true.
                    DataContext.Database.CreateIndex("_LeafGroups", new[] {
                        new IndexColumn("QuestionnaireID"),
                        new IndexColumn("GroupID"),
                        new IndexColumn("LeafGroupID")
                    }, true);
                    break;

                case "_MatchingGroups":
                    // Two indexes with the flag set to true cover the target pair and the source
                    // pair separately, so a group can be found from either side of the match.
                    DataContext.Database.CreateIndex("_MatchingGroups", new[] {
                        new IndexColumn("QuestionnaireID"),
                        new IndexColumn("GroupID")
                    }, true);
                    DataContext.Database.CreateIndex("_MatchingGroups", new[] {
                        new IndexColumn("SourceQuestionnaireID"),
                        new IndexColumn("SourceGroupID")
                    }, true);
                    break;

                case "_QuestionValueResults":
                    // This index leads with the same two columns as the _TLeafGroupResultInfo
                    // index below and adds QuestionID, yet its flag is false while that one is
                    // true.
                    DataContext.Database.CreateIndex("_QuestionValueResults", new[] {
                        new IndexColumn("QuestionnaireResultID"),
                        new IndexColumn("LeafGroupID"),
                        new IndexColumn("QuestionID")
                    }, false);
                    break;

                case "_TLeafGroupResultInfo":
                    DataContext.Database.CreateIndex("_TLeafGroupResultInfo", new[] {
                        new IndexColumn("QuestionnaireResultID"),
                        new IndexColumn("LeafGroupID")
                    }, true);
                    break;

                case "_VisitDocumentLinks":
                    DataContext.Database.CreateIndex("_VisitDocumentLinks", new[] {
                        new IndexColumn("VisitID"),
                        new IndexColumn("DocumentID")
                    }, true);
                    break;
                case "CUSTOM_ATTRIBUTES":
                    // This case hands index creation to CustomAttributesDbHelper without passing
                    // the table name, and its label is the only one without a leading underscore.
                    CustomAttributesDbHelper.CreateIndexes();
                    break;
                case "_ExpressionCustomerLinks":
                    // CustomerID leads, so this index serves lookups of all expressions linked to
                    // one customer.
                    DataContext.Database.CreateIndex("_ExpressionCustomerLinks", new[] {
                        new IndexColumn("CustomerID"),
                        new IndexColumn("ExpressionID")
                    }, true);

                    break;
            }
        }

        /// <summary>
        /// Flags rows whose key is below zero by setting the _Dirty column to 1; the key column
        /// defaults to "ID" and can be named for tables keyed otherwise. The table must have both
        /// the key column and a _Dirty column, since both are named directly in the SQL text.
        /// </summary>
        private static void RepairDirtyRows(string tableName, string keyColumnName = "ID")
        {
            // Both names are placed into the SQL inside square brackets, not passed as parameters.
            // For example, rows with ID -1 and -7 get _Dirty = 1, while rows with ID 0 or 12 are
            // left unchanged; a NULL key never satisfies the comparison, so such rows stay as they
            // are.
            DataContext.Database.ExecuteNonQuery($"UPDATE [{tableName}] SET [_Dirty] = 1 WHERE [{keyColumnName}] < 0");
        }
    }
}
