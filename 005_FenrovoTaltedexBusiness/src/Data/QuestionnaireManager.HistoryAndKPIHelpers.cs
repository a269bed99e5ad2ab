/*
 * Links a customer's visit to earlier questionnaire and product-collection results, and computes
 * KPI values from stored answers. The UpdateHistory methods walk a history reader and write the
 * chosen earlier result ID into the visit rows of _TVisitInfoQuestionnaires or
 * _TVisitQProductInfoResult, but only where none is set yet. The LastResult variants accept rows
 * from any day before the visit; the LastVisit variants accept only the latest such day.
 * GetOrCreateQuestionnaireResult later reads HistoryQuestionnaireResultID back to seed a new
 * result's answers, so the history update must run first for that copy to find a source. The KPI
 * helpers turn a KPI's numerator and denominator specs into SQL aggregates, question counts or
 * constants, then divide them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs;

namespace Fenrovo.Taltedex.Business.Data
{
    internal partial class QuestionnaireManager : TaltedexManager, IQuestionnaireManager
    {
        /// <summary>
        /// For each history row dated strictly before the visit day, stores that row's result ID as
        /// the visit's history result for its questionnaire. Because the UPDATE only touches rows
        /// whose HistoryQuestionnaireResultID is still NULL, the first qualifying row seen for a
        /// questionnaire wins and later rows cannot overwrite it, so the reader's row order decides
        /// which earlier result is kept.
        /// </summary>
        static void UpdateHistoryLastResult(int customerID, int employeeID, DateTime visitDate)
        {            
            List<Pair<int, int>> updates = new List<Pair<int, int>>();
            int visitInfoQuestionnaireID;
            int QuestionnaireID;
            int historyQuestionnaireResultID;
            DateTime questionnaireResultDate;
            // The IS NULL guard makes repeated calls harmless: a questionnaire that already has a
            // history result keeps it.
            string commandText = "UPDATE _TVisitInfoQuestionnaires SET HistoryQuestionnaireResultID = @HistoryQuestionnaireResultID WHERE CustomerID = @CustomerID AND QuestionnaireID = @QuestionnaireID AND HistoryQuestionnaireResultID IS NULL";
            
           // One parameter array is reused for every UPDATE; only the questionnaire and result
           // values at indexes 1 and 2 are overwritten per row, and the customer value at index 0
           // stays fixed.
           var updateParameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("@QuestionnaireID", DbType.Int32, 0),
                DataContext.Database.CreateParameter("@HistoryQuestionnaireResultID", DbType.Int32, 0),
            };
            
            using (var historyReader = GetReaderHistoryQuestionnaire(customerID, employeeID))
            {
                while (historyReader.Read())
                {                    
                    visitInfoQuestionnaireID = historyReader.GetInt32(0);
                    QuestionnaireID = historyReader.GetInt32(1);
                    historyQuestionnaireResultID = historyReader.GetInt32(2);
                    questionnaireResultDate = historyReader.GetDateTime(3);
                    // Comparing .Date on both sides ignores the time of day, so a result from
                    // earlier on the visit day itself is excluded.
                    if(questionnaireResultDate.Date < visitDate.Date)
                    {                    
                        // Rows whose two questionnaire columns agree are written at once. All
                        // other rows are queued and written after the reader is disposed. A queued
                        // row therefore loses to an immediate one for the same questionnaire,
                        // since by then the IS NULL guard already blocks it.
                        if(visitInfoQuestionnaireID == QuestionnaireID)
                        {
                            updateParameters[1].Value = visitInfoQuestionnaireID;
                            updateParameters[2].Value = historyQuestionnaireResultID;
                            DataContext.Database.ExecuteNonQuery(true, commandText, updateParameters);
                        }
                        else
                        {
                            // The queued pair keeps the visit-side questionnaire ID, which is the
                            // value the UPDATE later matches against QuestionnaireID.
                            updates.Add(new Pair<int, int>(visitInfoQuestionnaireID, historyQuestionnaireResultID));
                        }
                    }
                }
            }
            // Runs only after the using block has closed the history reader.
            foreach(Pair<int, int> p in updates)
            {
                updateParameters[1].Value = p.First;
                updateParameters[2].Value = p.Second;
                DataContext.Database.ExecuteNonQuery(true, commandText, updateParameters);
            }
            DataContext.Database.ClearCachedCommands();
        }

        /// <summary>
        /// Like UpdateHistoryLastResult, but it keeps only results from a single day: the date of
        /// the first qualifying row. With rows on days 10, 8, 8 and 5 and a visit on day 10, the
        /// day-10 row is skipped as not earlier, day 8 becomes lastVisitDate, both day-8 rows are
        /// applied, and the day-5 row ends the loop.
        /// </summary>
        static void UpdateHistoryLastVisit(int customerID, int employeeID, DateTime visitDate)
        {            
            List<Pair<int, int>> updates = new List<Pair<int, int>>();
            int visitInfoQuestionnaireID;
            int QuestionnaireID;
            int historyQuestionnaireResultID;
            DateTime questionnaireResultDate;
            string commandText = "UPDATE _TVisitInfoQuestionnaires SET HistoryQuestionnaireResultID = @HistoryQuestionnaireResultID WHERE CustomerID = @CustomerID AND QuestionnaireID = @questionnaireID AND HistoryQuestionnaireResultID IS NULL";
            
            var updateParameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("@QuestionnaireID", DbType.Int32, 0),
                DataContext.Database.CreateParameter("@HistoryQuestionnaireResultID", DbType.Int32, 0),
            };

            // Stays null until the first row earlier than the visit is seen; that row fixes the
            // one day whose results may be applied.
            DateTime? lastVisitDate = null;
            using (var historyReader = GetReaderHistoryQuestionnaire(customerID, employeeID))
            {
                while (historyReader.Read())
                {
                    visitInfoQuestionnaireID = historyReader.GetInt32(0);
                    QuestionnaireID = historyReader.GetInt32(1);
                    historyQuestionnaireResultID = historyReader.GetInt32(2);
                    questionnaireResultDate = historyReader.GetDateTime(3);
                    if (questionnaireResultDate.Date < visitDate.Date)
                    {
                        if (lastVisitDate == null)
                        {
                            lastVisitDate = questionnaireResultDate.Date;
                        }
                        // Rows on a later day than lastVisitDate (still before the visit) match
                        // neither branch and are skipped without ending the loop.
                        if (lastVisitDate == questionnaireResultDate.Date)
                        {
                            if (visitInfoQuestionnaireID == QuestionnaireID)
                            {
                                updateParameters[1].Value = visitInfoQuestionnaireID;
                                updateParameters[2].Value = historyQuestionnaireResultID;
                                DataContext.Database.ExecuteNonQuery(true, commandText, updateParameters);
                            }
                            else
                            {
                                updates.Add(new Pair<int, int>(visitInfoQuestionnaireID, historyQuestionnaireResultID));
                            }
                        }
                        else if (lastVisitDate > questionnaireResultDate.Date)
                        {
                            break;
                        }
                    }
                }
            }
            // Writes the queued mismatched rows after the reader is closed, as in
            // UpdateHistoryLastResult.
            foreach (Pair<int, int> p in updates)
            {
                updateParameters[1].Value = p.First;
                updateParameters[2].Value = p.Second;
                DataContext.Database.ExecuteNonQuery(true, commandText, updateParameters);
            }
            DataContext.Database.ClearCachedCommands();
        }

        /// <summary>
        /// Returns the ID of the latest result on the given calendar day whose questionnaire
        /// belongs to the given class, for the given customer. The DESC order on ResultDate puts
        /// the newest result of that day in the first row, which is the value the scalar call
        /// returns.
        /// </summary>
        private int? GetLastQuestionnaireResult(int questionnaireClassID, int customerID, DateTime resultDate)
        {
            // Date() on both sides compares calendar days only, so any time on resultDate matches.
            string commandText = "SELECT QR.ID FROM _QuestionnaireResults QR INNER JOIN _Questionnaires Q ON QR.QuestionnaireID = Q.ID WHERE Q.QuestionnaireClassID = @QuestionnaireClassID AND CustomerID = @CustomerID AND Date(QR.ResultDate) = Date(@resultDate)ORDER BY QR.ResultDate DESC";
            var parameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("@QuestionnaireClassID", DbType.Int32, questionnaireClassID),
                DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("@ResultDate", DbType.Date, resultDate.Date),
            };
            return DataContext.Database.ExecuteScalar<int?>(commandText, parameters);
        }

        /// <summary>
        /// Same lookup as GetLastQuestionnaireResult, but returns the questionnaire ID of that
        /// latest result instead of the result ID.
        /// </summary>
        private int? GetLastQuestionnaireID(int questionnaireClassID, int customerID, DateTime resultDate)
        {
            string commandText = "SELECT Q.ID FROM _QuestionnaireResults QR INNER JOIN _Questionnaires Q ON QR.QuestionnaireID = Q.ID WHERE Q.QuestionnaireClassID = @QuestionnaireClassID AND CustomerID = @CustomerID AND Date(QR.ResultDate) = Date(@resultDate)ORDER BY QR.ResultDate DESC";
            var parameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("@QuestionnaireClassID", DbType.Int32, questionnaireClassID),
                DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("@ResultDate", DbType.Date, resultDate.Date),
            };
            return DataContext.Database.ExecuteScalar<int?>(commandText, parameters);
        }

        /// <summary>
        /// Aggregates ValueResponse over one result's answers that match the KPI's numerator or
        /// denominator formula items. aggregateFunction is spliced into the SQL text rather than
        /// bound as a parameter, so it must be a SQL aggregate name; GetKPIFractionValues passes
        /// only "sum", "avg" or "count".
        /// </summary>
        private decimal? GetKpiValue(int kpiID, int questionnaireResultID, bool isNumerator, string aggregateFunction)
        {
            // A formula item matches a question either by the same SourceType and SourceID, or by
            // SourceType 255 with SourceID equal to the question's own ID. A non-null
            // GroupSourceID further requires the answer's group source to match.
            var commandText = $@"SELECT {aggregateFunction}(
ValueResponse) FROM _QuestionValueResults QVR
INNER JOIN _Questions QQ ON QVR.QuestionID = QQ.ID
INNER JOIN _KPIFormulaItems FN ON
FN.KPIID = @kpiID AND FN.NumeratorItem = @isNumerator AND ((FN.SourceType =
QQ.SourceType AND FN.SourceID = QQ.SourceID) OR
(FN.SourceType = 255 AND FN.SourceID = QQ.ID)) AND
(FN.GroupSourceID IS NULL OR ( FN.GroupSourceType = QVR.GroupSourceType AND FN.GroupSourceID = QVR.GroupSourceID ))WHERE
QVR.QuestionnaireResultID = @questionnaireResultID";
            var parameters = new DbParameter[]
                {
                    DataContext.Database.CreateParameter("@kpiID", DbType.Int32, kpiID),
                    DataContext.Database.CreateParameter("@questionnaireResultID", DbType.Int32, questionnaireResultID),
                    DataContext.Database.CreateParameter("@isNumerator", DbType.Boolean, isNumerator),
                };
            return DataContext.Database.ExecuteScalar<decimal?>(commandText, parameters);
        }

        /// <summary>
        /// Divides numerator by denominator. The result is null when either part is null or the
        /// denominator is zero. Example: a numerator sum of 30 and a denominator count of 40 give
        /// 0.75.
        /// </summary>
        private decimal? GetKpiValue(KPIInfo kpiInfo, int questionnaireResultID)
        {
            var data = GetKPIFractionValues(kpiInfo, questionnaireResultID);
            if(data != null && data.First != null && data.Second != null && data.Second != 0)
            {
                return data.First / data.Second;
            }
            return null;
        }

        /// <summary>
        /// Resolves each side of the KPI fraction separately. The specs sum, avg and count
        /// aggregate answer values, qcount counts matching questions, and any other text is read as
        /// an integer constant. For example, a numerator of "sum" with a denominator of "100"
        /// returns the answer sum and 100.
        /// </summary>
        private Pair<decimal?, decimal?> GetKPIFractionValues(KPIInfo kpiInfo, int questionnaireResultID)
        {
            decimal? n = null;
            decimal? d = null;
            // The switch is case-sensitive, so "SUM" reaches the default branch, fails int.Parse
            // and yields null.
            switch (kpiInfo.Numerator)
            {
                case "sum":
                case "avg":
                case "count":
                    n = GetKpiValue(kpiInfo.ID, questionnaireResultID, true, kpiInfo.Numerator);
                    break;
                case "qcount":
                    n = GetCountQuestions(kpiInfo.ID, questionnaireResultID, true);
                    break;
                // A null or non-numeric spec makes int.Parse throw. The catch turns that into a
                // null part, which makes GetKpiValue return null rather than throw.
                default:
                    try
                    {
                        n = int.Parse(kpiInfo.Numerator);
                    }
                    catch(Exception ex)
                    {
                        n = null;
                    }
                    break;
            }

            switch(kpiInfo.Denominator)
            {
                case "sum":
                case "avg":
                case "count":
                    d = GetKpiValue(kpiInfo.ID, questionnaireResultID, false, kpiInfo.Denominator);
                    break;
                case "qcount":
                    d = GetCountQuestions(kpiInfo.ID, questionnaireResultID, false);
                    break;
                default:
                    try
                    {
                        d = int.Parse(kpiInfo.Denominator);
                    }
                    catch(Exception ex)
                    {
                        d = null;
                    }
                    break;
            }
            return new Pair<decimal?, decimal?>(n, d);
        }

        /// <summary>
        /// Counts the questions linked to the result's questionnaire through its group-question
        /// links that match the KPI's formula items, whether or not they were answered. COUNT runs
        /// over join rows, so a question matched by two formula items is counted twice.
        /// </summary>
        private decimal? GetCountQuestions(int kpiID, int questionnaireResultID, bool isNumerator)
        {
            var commandText = @"SELECT COUNT(Q.ID) FROM
(SELECT QGQL1.QuestionID, QGQL1.QuestionnaireGroupID FROM _QuestionnaireResults QR INNER JOIN _QuestionnaireGroupQuestionLks QGQL1 ON QGQL1.QuestionnaireID = QR.QuestionnaireID WHERE QR.ID  = @questionnaireResultID ) QGQL
INNER JOIN _Questions Q ON Q.ID = QGQL.QuestionID
LEFT JOIN _QuestionnaireGroups G ON G.ID = QGQL.QuestionnaireGroupID
INNER JOIN _KPIFormulaItems F ON F.KPIID = @kpiID AND F.NumeratorItem = @isNumerator AND 
((F.SourceType =
Q.SourceType AND F.SourceID = Q.SourceID) OR
(F.SourceType = 255 AND F.SourceID = Q.ID)) AND
(F.GroupSourceID IS NULL OR ( F.GroupSourceType = G.SourceType AND F.GroupSourceID = G.SourceID ))";
            var parameters = new DbParameter[]
                {
                    DataContext.Database.CreateParameter("@kpiID", DbType.Int32, kpiID),
                    DataContext.Database.CreateParameter("@questionnaireResultID", DbType.Int32, questionnaireResultID),
                    DataContext.Database.CreateParameter("@isNumerator", DbType.Boolean, isNumerator),
                };
            return DataContext.Database.ExecuteScalar<decimal?>(commandText, parameters);
        }

        /// <summary>
        /// Counts the answers in one result with ValueResponse above zero that match the
        /// denominator formula items (NumeratorItem = 0) of KPI 4.
        /// </summary>
        private int? GetCountListedProducts(int questionnaireResultID)
        {
            var commandText = @"SELECT COUNT(ValueResponse) FROM 
_QuestionValueResults QVR 
INNER JOIN _KPIFormulaItems FN ON
       FN.KPIID = @kpiID_OSA AND FN.NumeratorItem = 0 AND
       ((FN.SourceType = QVR.SourceType AND FN.SourceID = QVR.SourceID) OR 
        (FN.SourceType = 255 AND FN.SourceID = QVR.QuestionID)) AND
       (FN.GroupSourceID IS NULL OR ( FN.GroupSourceType = QVR.GroupSourceType AND FN.GroupSourceID = QVR.GroupSourceID ))
WHERE QuestionnaireResultID = @questionnaireResultID AND 
ValueResponse > 0 ";
            var parameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("@questionnaireResultID", DbType.Int32, questionnaireResultID),
                DataContext.Database.CreateParameter("@kpiID_OSA", DbType.Int32, 4),
            };
            return DataContext.Database.ExecuteScalar<int?>(commandText, parameters);
        }

        /// <summary>
        /// Takes the positive answers of the listed result that match KPI 4's denominator items,
        /// then counts those that also have a positive answer in the other result for the same
        /// source and group.
        /// </summary>
        private int? GetCountOOSProducts(int listedQuestionnaireResultID, int oosQuestionnaireResultID)
        {
            // coalesce makes two NULL group columns compare as equal, which a plain = would not,
            // so answers outside any group still pair up across the two results.
            var commandText = @"SELECT COUNT(OOS.ValueResponse) FROM
(SELECT * FROM _QuestionValueResults WHERE QuestionnaireResultID = @listedQuestionnaireResultID AND ValueResponse > 0 ) Listed
INNER JOIN _KPIFormulaItems FN ON
       FN.KPIID = @kpiID_OSA AND FN.NumeratorItem = 0 AND
       ((FN.SourceType = Listed.SourceType AND FN.SourceID = Listed.SourceID) OR 
        (FN.SourceType = 255 AND FN.SourceID = Listed.QuestionID)) AND 
        (FN.GroupSourceID IS NULL OR ( FN.GroupSourceType = Listed.GroupSourceType AND FN.GroupSourceID = Listed.GroupSourceID ))
INNER JOIN _QuestionValueResults OOS ON
       OOS.QuestionnaireResultID = @oosQuestionnaireResultID AND
       OOS.SourceType = Listed.SourceType AND
       OOS.SourceID = Listed.SourceID AND
       coalesce(OOS.GroupSourceType, -10) = coalesce(Listed.GroupSourceType, -10) AND
       coalesce(OOS.GroupSourceID, -20) = coalesce(Listed.GroupSourceID, -20) AND
       OOS.ValueResponse > 0";
            var parameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("@listedQuestionnaireResultID", DbType.Int32, listedQuestionnaireResultID),
                DataContext.Database.CreateParameter("@oosQuestionnaireResultID", DbType.Int32, oosQuestionnaireResultID),
                DataContext.Database.CreateParameter("@kpiID_OSA", DbType.Int32, 4),
            };
            return DataContext.Database.ExecuteScalar<int?>(commandText, parameters);
        }
        /// <summary>
        /// Obtiene las alternativas de filtro, para el producto
        /// </summary>
        /// <param name="filterNo">Número de filtro</param>
        /// <param name="previousFilterIDs">ID de filtro anterior</param>
        private static List<ProductFilterItem> GetFilterItems(byte filterNo, params int[] previousFilterIDs)
        {
            var dbParameters = new List<DbParameter>();

            // When any link row has ProductID -1, the link join below is skipped, so every product
            // of the listed types supplies filter values. Otherwise only products with a link row
            // do.
            var anyProductInGroup = ((Int32)TypeHelper.ConvertValue(DataContext.Database.ExecuteScalar("SELECT COUNT(*) FROM [_TVisitQProductInfoLinks] WHERE [ProductID] = -1"), typeof(Int32))) >= 1;

            var query = new StringBuilder();
            query.Append(ProductFilterItem.GetSelectQuery(filterNo, false));
            query.Append(" WHERE [ID] IN (");
            query.AppendFormat("SELECT DISTINCT [Filter{0}ID] FROM [_Products] ", filterNo);
            if (!anyProductInGroup)
            {
                query.Append("INNER JOIN [_TVisitQProductInfoLinks] Links ON [Links].[ProductID] = [_Products].[ID] ");
            }

            var productTypes = new byte[] { 1, 2, 3, 4, 10 };
            query.AppendFormat(" WHERE [ProductType] IN ({0}) ", string.Join(", ", productTypes));
            // Earlier levels with an ID of 0 or less add no condition. Example: filterNo 3 with
            // previousFilterIDs {5, 0} adds only Filter1ID = 5, so level 2 stays unrestricted.
            for (Int32 i = 1; i < filterNo; i++)
            {
                Int32 previousFilterID = previousFilterIDs[i - 1];
                if (previousFilterID > 0)
                {
                    query.AppendFormat(" AND [Filter{0}ID] = @filter{0}ID ", i);
                    dbParameters.Add(DataContext.Database.CreateParameter(string.Format("filter{0}ID", i), DbType.Int32, previousFilterID));
                }
            }
            // Closes the IN subquery opened above, then sorts the outer select by name.
            query.Append(") ORDER BY [Name]");

            var list = new List<ProductFilterItem>() { ProductFilterItem.CreateAllItem(ProductFilterProperties.Normal) };
            using (var reader = DataContext.Database.ExecuteReader(query.ToString(), dbParameters.ToArray()))
            {
                while (reader.Read())
                {
                    list.Add(ProductFilterItem.CreateFromRecord(reader));
                }
            }
            return list;
            
        }

        /// <summary>
        /// Opens a reader over a customer's product-collection results, limited to product infos
        /// present in _TVisitQProductInfoResult and scoped by the QuestionnaireResultHistoryFrom
        /// setting. The first three columns are always ProductInfoID, result ID and ResultDate,
        /// which callers read by position, and rows come newest first. The caller owns and must
        /// dispose the reader.
        /// </summary>
        private static DbDataReader GetReaderHistoryProductCollect(int customerID, int employeeID)
        {
            var historyFrom = ApplicationContext.Current.GetSetting<QuestionnaireHistoryFrom>("QuestionnaireResultHistoryFrom", false);

            string commandText;
            DbParameter[] parameters = null;
            switch(historyFrom)
            {
                case QuestionnaireHistoryFrom.Customer:
                    commandText = @" SELECT PIR.ProductInfoID, PIR.ID, PIR.ResultDate, * FROM _ProductInfoResults PIR
 INNER JOIN _TVisitQProductInfoResult VPI ON PIR.ProductInfoID = VPI.ProductInfoID
 WHERE PIR.CustomerID = @customerID
 ORDER BY ResultDate DESC ";
                    parameters = new DbParameter[]
                    {
                        DataContext.Database.CreateParameter("CustomerID", DbType.Int32, customerID),
                    };
                    break;
                case QuestionnaireHistoryFrom.EmployeeType:
                    EmployeeType employeeType;
                    // For the signed-in employee, rows with no EmployeeID are also accepted. For
                    // anyone else, only rows from employees of the same type are returned.
                    if(employeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID)
                    {
                        employeeType = ApplicationContext.Current.CurrentEmployeeInfo.Type;
                        commandText = @" SELECT PIR.ProductInfoID, PIR.ID, PIR.ResultDate, * FROM _ProductInfoResults PIR
 INNER JOIN _TVisitQProductInfoResult VPI ON PIR.ProductInfoID = VPI.ProductInfoID
 WHERE PIR.CustomerID = @customerID AND ((EmployeeID IS NULL) OR (EmployeeID IN (SELECT ID FROM _Employees WHERE TypeID = @EmployeeType)))
 ORDER BY ResultDate DESC ";
                    }
                    else
                    {
                        // The type is looked up by ID for any employee other than the current one.
                        employeeType = Employee.GetByID(employeeID).Type;
                        commandText = @" SELECT PIR.ProductInfoID, PIR.ID, PIR.ResultDate, * FROM _ProductInfoResults PIR
 INNER JOIN _TVisitQProductInfoResult VPI ON PIR.ProductInfoID = VPI.ProductInfoID
 WHERE PIR.CustomerID = @customerID AND (EmployeeID IN (SELECT ID FROM _Employees WHERE TypeID = @EmployeeType))
 ORDER BY ResultDate DESC";
                    }
                    parameters = new DbParameter[]
                    {
                        DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                        DataContext.Database.CreateParameter("@EmployeeType", DbType.Int32, employeeType),
                    };
                    break;
                case QuestionnaireHistoryFrom.Employee:
                    // As above, the signed-in employee also sees results with no EmployeeID, while
                    // another employee sees only their own.
                    if (employeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID)
                    {
                        commandText = @" SELECT PIR.ProductInfoID, PIR.ID, PIR.ResultDate, * FROM _ProductInfoResults PIR
 INNER JOIN _TVisitQProductInfoResult VPI ON PIR.ProductInfoID = VPI.ProductInfoID
 WHERE PIR.CustomerID = @customerID AND (EmployeeID IS NULL OR EmployeeID = @employeeID) ORDER BY ResultDate DESC";
                    }
                    else
                    {
                        commandText = @" SELECT PIR.ProductInfoID, PIR.ID, PIR.ResultDate, * FROM _ProductInfoResults PIR
 INNER JOIN _TVisitQProductInfoResult VPI ON PIR.ProductInfoID = VPI.ProductInfoID
 WHERE PIR.CustomerID = @CustomerID AND (EmployeeID = @EmployeeID) ORDER BY ResultDate DESC";
                    }
                    parameters = new DbParameter[]
                    {
                        DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                        DataContext.Database.CreateParameter("@EmployeeID", DbType.Int32, employeeID),
                    };
                    break;
                // Any other setting value throws, so no reader is opened.
                default:
                    throw new Exception("Invalid QuestionnaireHistoryFrom setting");
            }
            return DataContext.Database.ExecuteReader(commandText, parameters);
        }

        /// <summary>
        /// Because the reader returns rows newest first and the UPDATE only fills a NULL
        /// HistoryProductInfoResultID, each product info ends up with its newest result from a day
        /// before the visit. Older rows for the same product find the column already set and change
        /// nothing.
        /// </summary>
        static void UpdateHistoryProductCollectLastResult(int customerID, int employeeID, DateTime visitDate)
        {
            int visitInfoProductID;
            int historyProductInfoResultID;
            DateTime resultDate;
            // The UPDATE filters only by ProductInfoID; the customer and employee scope comes
            // entirely from the reader.
            string commandText = "UPDATE _TVisitQProductInfoResult SET HistoryProductInfoResultID = @HistoryProductInfoResultID WHERE ProductInfoID = @ProductInfoID AND HistoryProductInfoResultID IS NULL";

            var updateParameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("@ProductInfoID", DbType.Int32, 0),
                DataContext.Database.CreateParameter("@HistoryProductInfoResultID", DbType.Int32, 0),
            };
            using (var historyReader = GetReaderHistoryProductCollect(customerID, employeeID))
            {
                while (historyReader.Read())
                {
                    visitInfoProductID = historyReader.GetInt32(0);
                    historyProductInfoResultID = historyReader.GetInt32(1);
                    resultDate = historyReader.GetDateTime(2);
                    if(resultDate.Date < visitDate.Date)
                    {
                        updateParameters[0].Value = visitInfoProductID;
                        updateParameters[1].Value = historyProductInfoResultID;
                        DataContext.Database.ExecuteNonQuery(true, commandText, updateParameters);
                    }
                }
            }
            
            DataContext.Database.ClearCachedCommands();
        }

        /// <summary>
        /// Keeps only results from the most recent day before the visit. The first qualifying row
        /// sets that day, every row on the same day is applied, and the first row from an older day
        /// ends the loop, which the reader's newest-first order makes final.
        /// </summary>
        static void UpdateHistoryProductCollectLastVisit(int customerID, int employeeID, DateTime visitDate)
        {
            int visitInfoProductID;
            int historyProductInfoResultID;
            DateTime resultDate;
            string commandText = "UPDATE _TVisitQProductInfoResult SET HistoryProductInfoResultID = @HistoryProductInfoResultID WHERE ProductInfoID = @ProductInfoID AND HistoryProductInfoResultID IS NULL";

            var updateParameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("@ProductInfoID", DbType.Int32, 0),
                DataContext.Database.CreateParameter("@HistoryProductInfoResultID", DbType.Int32, 0),
            };

            DateTime? lastVisitDate = null;
            using (var historyReader = GetReaderHistoryProductCollect(customerID, employeeID))
            {
                while (historyReader.Read())
                {
                    visitInfoProductID = historyReader.GetInt32(0);
                    historyProductInfoResultID = historyReader.GetInt32(1);
                    resultDate = historyReader.GetDateTime(2);
                    if (resultDate.Date < visitDate.Date)
                    {
                        if (lastVisitDate == null)
                        {
                            lastVisitDate = resultDate.Date;
                        }
                        // A product collected twice on that day gets the newer result, because the
                        // newer row comes first and the IS NULL guard blocks the second.
                        if (lastVisitDate == resultDate.Date)
                        {
                            updateParameters[0].Value = visitInfoProductID;
                            updateParameters[1].Value = historyProductInfoResultID;
                            DataContext.Database.ExecuteNonQuery(true, commandText, updateParameters);
                        }
                        else if(lastVisitDate > resultDate.Date)
                        {
                            break;
                        }
                    }
                }
            }
            
            DataContext.Database.ClearCachedCommands();
        }

        /// <summary>
        /// Sets IsMandatory to 1 on every _ProductsColletQR row when a ProductID -1 link carries
        /// the mandatory flag. Otherwise it sets the flag only for products that have a mandatory
        /// link row. It only ever sets the flag, so rows already marked stay marked.
        /// </summary>
        private void UpdateMandatoryProducts()
        {
            var anyMandatory = DataContext.Database.ExecuteScalar<Int32>("SELECT COUNT(*) FROM [_TVisitQProductInfoLinks] WHERE [ProductID] = -1 AND Mandatory = @mandatory", DataContext.Database.CreateParameter("mandatory", DbType.Byte, ProductInfoLinksProperties.Mandatory)) >= 1;
            var updateCommand = @"UPDATE [_ProductsColletQR] SET [IsMandatory] = 1";

            if (anyMandatory)
            {
                DataContext.Database.ExecuteNonQuery(updateCommand);
                // Returning here skips the narrower, product-filtered update below.
                return;
            }

            updateCommand += " WHERE [ProductID] IN (SELECT DISTINCT [ProductID] FROM [_TVisitQProductInfoLinks] WHERE Mandatory = @mandatory)";
            DataContext.Database.ExecuteNonQuery(updateCommand, DataContext.Database.CreateParameter("mandatory", DbType.Byte, ProductInfoLinksProperties.Mandatory));
        }

        /// <summary>
        /// Returns the visit's existing result for the questionnaire, or creates and saves a new
        /// one. Answers are copied only when a new result is created, so later calls never copy
        /// over answers already entered.
        /// </summary>
        private QuestionnaireResult GetOrCreateQuestionnaireResult(Visit visit, int questionnaireID)
        {
            var result = QuestionnaireResult.GetList(QuestionnaireResult.PropertyEquals("VisitID", visit.ID).And(QuestionnaireResult.PropertyEquals("QuestionnaireID", questionnaireID)))?.FirstOrDefault();
            if (result == null)
            {
                result = QuestionnaireResult.Save(QuestionnaireResult.CreateNew(visit.ID, visit.CustomerID, questionnaireID));
                // For questionnaires that preserve answers, the source is the history result that
                // the UpdateHistory methods stored for this customer and questionnaire. If none
                // was stored, lastResult stays null when passed to the copy.
                if(Questionnaire.GetByID(questionnaireID).PreserveAnswers)
                {
                    int? lastQuestionnaireResultID = DataContext.Database.ExecuteScalar<int?>("SELECT HistoryQuestionnaireResultID FROM _TVisitInfoQuestionnaires WHERE CustomerID = @CustomerID AND QuestionnaireID = @QuestionnaireID",
                        DataContext.Database.CreateParameter("CustomerID", DbType.Int32, visit.CustomerID),
                        DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaireID));
                    QuestionnaireResult lastResult = null;

                    if (lastQuestionnaireResultID != null)
                    {
                        lastResult = QuestionnaireResult.GetByID(lastQuestionnaireResultID.Value);
                    }

                    CopyQuestionnaireResults(lastResult, result, false);
                }
            }
            return result;
        }
    }
}
