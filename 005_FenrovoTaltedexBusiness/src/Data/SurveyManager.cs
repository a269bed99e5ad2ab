/*
 * Reads and writes survey data for field visits through SQL run against DataContext.Database. The
 * current-visit question list and the unanswered count read the per-customer tables
 * _VCustomerSurveys and _VCustomerSurveysQuestions. PrepareVisitCustomerSurveys rebuilds those
 * tables inside a transaction and ClearVisitCustomerSurveys empties them, so these reads show
 * whatever the last rebuild left there. Some methods take the visit from
 * ApplicationContext.Current.CurrentVisit, while others take a visit or customer ID as an
 * argument. Visit summaries come either from one union query or from four separate per-table
 * queries sorted by customer name, and stock survey saves run as one transaction that rolls back
 * and rethrows on failure.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Surveys;

namespace Fenrovo.Taltedex.Business.Data
{
	/// <summary>
	/// Declares no fields of its own; each method opens its own reader or command through the
	/// inherited DataContext, so calls need no set order beyond the per-customer tables being
	/// filled before the question queries read them.
	/// </summary>
	internal class SurveyManager : TaltedexManager, ISurveyManager
	{
        /// <summary>
        /// Returns each question linked to the current customer's surveys once, with any answer
        /// saved for the current visit. The inner GROUP BY keeps the highest importance when a
        /// question belongs to several surveys: linked with importances 1 and 3, it appears once
        /// with 3. The LEFT JOIN leaves Answer null when the visit has no row for that question,
        /// and rows come sorted by category, then by importance from highest to lowest.
        /// </summary>
        public List<SurveyQuestionInfo> GetSurveysQuestions()
        {
            // The visit comes from the application context rather than an argument, so the answers
            // joined in are those of the visit currently open.
            var visitID = ApplicationContext.Current.CurrentVisit.ID;
            var questions = new List<SurveyQuestionInfo>();
            var query = @"SELECT [SQ].[ID], [SQ].[CategoryID], [SQ].[Text], [SQ].[AnswerType], [VQ].[Importance], GS.[Answer] FROM 
                                                        (SELECT QuestionID, MAX([Importance]) AS[Importance] FROM[_VCustomerSurveysQuestions] GROUP BY QuestionID ) VQ 
                                                        INNER JOIN [_SurveyQuestions] SQ ON SQ.ID = VQ.QuestionID
                                                        LEFT JOIN [_GeneralSurvey] GS ON GS.[VisitID] = @visitID AND GS.QuestionID = SQ.[ID]
                        ORDER BY SQ.[CategoryID],  VQ.[Importance] DESC ";

            // The reader is disposed by the using block even if CreateFromRecord throws partway
            // through the rows.
            using (var reader = DataContext.Database.ExecuteReader(
                query, DataContext.Database.CreateParameter("visitID", System.Data.DbType.Int32, visitID)))
            {
                // Each row becomes one SurveyQuestionInfo in reader order, so the SQL ORDER BY is
                // also the list order.
                while (reader.Read())
                    questions.Add(SurveyQuestionInfo.CreateFromRecord(reader));
            }
            return questions;
        }

        /// <summary>
        /// Unlike GetSurveysQuestions, this takes any visit ID and does not read the per-customer
        /// tables; the INNER JOIN keeps only questions with a non-empty saved answer for that
        /// visit. Since no importance comes from the data, MerchandisingImportance.Optional is
        /// passed in as a constant column so CreateFromRecord receives the same column layout as in
        /// GetSurveysQuestions.
        /// </summary>
        public List<SurveyQuestionInfo> GetSurveysQuestionsAnswered(int visitID)
        {
            var questions = new List<SurveyQuestionInfo>();
            var query = @"SELECT [_SurveyQuestions].[ID], [_SurveyQuestions].[CategoryID], [_SurveyQuestions].[Text],
                                                    [_SurveyQuestions].[AnswerType], @importance AS [Importance], [_GeneralSurvey].[Answer] 
                                    FROM [_SurveyQuestions]
                                    INNER JOIN [_GeneralSurvey] ON [_GeneralSurvey].[QuestionID] = [_SurveyQuestions].[ID] 
                                                                AND [_GeneralSurvey].[VisitID] = @visitID 
                                                                AND [_GeneralSurvey].[Answer] <> '' ";

            using (var reader = DataContext.Database.ExecuteReader(query, 
                DataContext.Database.CreateParameter("importance", System.Data.DbType.Int16, MerchandisingImportance.Optional),
                DataContext.Database.CreateParameter("visitID", System.Data.DbType.Int32, visitID)))
            {
                while (reader.Read())
                    questions.Add(SurveyQuestionInfo.CreateFromRecord(reader));
            }
            return questions;
        }

        /// <summary>
        /// Builds one row per visit and survey table with counted answers, tagging each row with
        /// the literal type written in its branch. Rows with an empty Answer or a value of -1 are
        /// left out of the counts, and a visit with both general and price rows yields two entries.
        /// The date is the earliest StartTime in _VisitTimes for that visit, falling back to the
        /// visit's own Date when it has none.
        /// </summary>
        public List<SurveyVisitInfo> GetSurveysVisitInfo(int? customerID)
        {
            var q = @"SELECT V.ID, V.CustomerID, coalesce(VT.StartTime, V.Date) AS [Date], SInfo.SurveyType, SInfo.CountAnswers FROM (
                                    SELECT VisitID, 8 AS surveyType, Count(Answer) AS CountAnswers FROM [_GeneralSurvey] WHERE Answer != '' 
                                    GROUP BY VisitID
                                    UNION
                                    SELECT VisitID, 4 AS surveyType, Count(Price) AS CountAnswers FROM [_PriceSurvey] WHERE Price != -1
                                    GROUP BY VisitID
                                    UNION
                                    SELECT VisitID, 1 AS surveyType, Count(Quantity) AS CountAnswers FROM [_StockSurvey] WHERE Quantity != -1
                                    GROUP BY VisitID
                                    UNION
                                    SELECT VisitID, 2 AS surveyType, Count(Quantity) AS CountAnswers FROM [_PackagingSurvey] WHERE Quantity != -1
                                    GROUP BY VisitID) SInfo
                                    INNER JOIN _Visits V ON V.ID = SInfo.VisitID
                                    LEFT JOIN (SELECT VisitID, MIN(StartTime) AS StartTime FROM _VisitTimes GROUP BY VisitID) VT ON SInfo.VisitID = VT.VisitID ";

            // The WHERE clause is appended after the last join, so it filters the whole joined
            // result; with a null customerID every visit that has counted survey data is returned.
            if (customerID.HasValue)
                q += " WHERE V.CustomerID = @customerID ";

            var command = DataContext.Database.CreateSqlStringCommand(q);

            // The parameter is added only together with the clause that names it, keeping
            // placeholders and parameters in step.
            if (customerID.HasValue)
                DataContext.Database.AddParameter(command, "@customerID", System.Data.DbType.Int32, customerID.Value);

            List<SurveyVisitInfo> visits = new List<SurveyVisitInfo>();
            using (var reader = DataContext.Database.ExecuteReader(command))
            {
                while (reader.Read())
                    visits.Add(SurveyVisitInfo.CreateFromRecord(reader));
            }
            return visits;
        }

        /// <summary>
        /// Produces the same kind of list as GetSurveysVisitInfo by another route. Four DISTINCT
        /// queries collect visit IDs per survey table, and SurveyVisitInfo.GetByVisitID loads each
        /// entry, one further call per visit. A visit found in three tables gives three entries
        /// with different SurveyOperations values, and the whole list is sorted by customer name at
        /// the end.
        /// </summary>
        public List<SurveyVisitInfo> GetSurveysVisitInfo2(int? customerID)
        {
            List<SurveyVisitInfo> visits = new List<SurveyVisitInfo>();
            var customerJoin = string.Empty;
            List<System.Data.Common.DbParameter> parameters = new List<System.Data.Common.DbParameter>();

            // With a customer ID, the join to _Visits limits the IDs to that customer's visits;
            // without one customerJoin stays empty and the formatted query keeps only the table
            // and its WHERE filter.
            if (customerID.HasValue)
            {
                customerJoin = " INNER JOIN [_Visits] ON [_Visits].[ID] = [_GeneralSurvey].[VisitID] AND [_Visits].[CustomerID] = @customerID";
                parameters.Add(DataContext.Database.CreateParameter("customerID", System.Data.DbType.Int32, customerID));
            }
            var generalVisits = DataContext.Database.ExecuteList<int>(
                string.Format("SELECT DISTINCT [_GeneralSurvey].[VisitID] FROM [_GeneralSurvey] {0} WHERE [_GeneralSurvey].[Answer] <> ''", customerJoin), parameters.ToArray());

            // A null list from ExecuteList is treated as no visits for that table.
            if (generalVisits != null)
                foreach (var visitID in generalVisits)
                    visits.Add(SurveyVisitInfo.GetByVisitID(visitID, SurveyOperations.General));

            // A new list with a new parameter object is built for each query, so no parameter
            // instance is passed to a second command.
            parameters = new List<System.Data.Common.DbParameter>();

            if (customerID.HasValue)
            {
                customerJoin = " INNER JOIN [_Visits] ON [_Visits].[ID] = [_StockSurvey].[VisitID] AND [_Visits].[CustomerID] = @customerID";
                parameters.Add(DataContext.Database.CreateParameter("customerID", System.Data.DbType.Int32, customerID));
            }
            var stockVisits = DataContext.Database.ExecuteList<int>(
                string.Format("SELECT DISTINCT [_StockSurvey].[VisitID] FROM [_StockSurvey] {0} WHERE [_StockSurvey].[Quantity] <> -1", customerJoin), parameters.ToArray());

            if (stockVisits != null)
                foreach (var visitID in stockVisits)
                    visits.Add(SurveyVisitInfo.GetByVisitID(visitID, SurveyOperations.Stock));

            parameters = new List<System.Data.Common.DbParameter>();

            if (customerID.HasValue)
            {
                customerJoin = " INNER JOIN [_Visits] ON [_Visits].[ID] = [_PriceSurvey].[VisitID] AND [_Visits].[CustomerID] = @customerID";
                parameters.Add(DataContext.Database.CreateParameter("customerID", System.Data.DbType.Int32, customerID));
            }
            var priceVisits = DataContext.Database.ExecuteList<int>(
                string.Format("SELECT DISTINCT [_PriceSurvey].[VisitID] FROM [_PriceSurvey] {0} WHERE [_PriceSurvey].[Price] <> -1", customerJoin), parameters.ToArray());
            if (priceVisits != null)
                foreach (var visitID in priceVisits)
                    visits.Add(SurveyVisitInfo.GetByVisitID(visitID, SurveyOperations.Price));

            parameters = new List<System.Data.Common.DbParameter>();

            if (customerID.HasValue)
            {
                customerJoin = " INNER JOIN [_Visits] ON [_Visits].[ID] = [_PackagingSurvey].[VisitID] AND [_Visits].[CustomerID] = @customerID";
                parameters.Add(DataContext.Database.CreateParameter("customerID", System.Data.DbType.Int32, customerID));
            }
            var packVisits = DataContext.Database.ExecuteList<int>(
                string.Format("SELECT DISTINCT [_PackagingSurvey].[VisitID] FROM [_PackagingSurvey] {0} WHERE [_PackagingSurvey].[Quantity] <> -1", customerJoin), parameters.ToArray());
            if (packVisits != null)
                foreach (var visitID in packVisits)
                    visits.Add(SurveyVisitInfo.GetByVisitID(visitID, SurveyOperations.Packaging));

            // Sorting runs once after all four groups are added, so one customer's entries from
            // different tables end up next to each other; List.Sort is not stable, so entries with
            // equal names have no guaranteed order.
            visits.Sort(new Comparison<SurveyVisitInfo>(CompareSurveyVisitInfoByCustomerName));
            return visits;
        }

        /// <summary>
        /// Counts the questions of the given importances in the current customer's surveys that
        /// have no non-empty answer for the current visit. COUNT of QuestionID counts every
        /// distinct question, while the CASE turns empty answers into NULL, so COUNT skips them
        /// along with questions that have no row at all. Example: 5 questions, 3 answered, 1 saved
        /// as '' and 1 with no row gives 5 - 3 = 2.
        /// </summary>
        public int GetVisitUncompletedSurveyQuestions(MerchandisingImportance[] importances)
        {
            var visitID = ApplicationContext.Current.CurrentVisit.ID;
            // The IN list is built into the SQL text from the importance values by
            // TypeHelper.GetValuesList, so only visitID is passed as a parameter.
            var query = "SELECT COUNT(Q.QuestionID) as CountQuestions, COUNT(case when Answer = '' then NULL else Answer end) AS CountResponses FROM " +
                                    "(SELECT DISTINCT QuestionID FROM _VCustomerSurveysQuestions WHERE Importance in ("
                                    + Fenrovo.CompactFramework.Utils.TypeHelper.GetValuesList<MerchandisingImportance>(importances) + ")) Q " +
                                "LEFT JOIN _GeneralSurvey RQ ON RQ.VisitID = @visitID AND RQ.QuestionID = Q.QuestionID ";
            var value = DataContext.Database.ExecuteTuple<int, int>(
                query, DataContext.Database.CreateParameter("@visitID", System.Data.DbType.Int32, visitID));

            return value.Item1 - value.Item2;
        }

        /// <summary>
        /// Returns the subset of the survey's available Stock, Price and Packaging operations for
        /// which the current visit has at least one recorded row. Each operation is checked by its
        /// own COUNT query, and no other flag from GetAvailableOperations is copied into the
        /// result.
        /// </summary>
        public SurveyOperations VerifyVisitCompletedSurvey(CustomerSurveyInfo surveyInfo)
        {
            var visidID = ApplicationContext.Current.CurrentVisit.ID;
            var operations = surveyInfo.GetAvailableOperations();
            var resultOperations = SurveyOperations.None;
            var depParam = string.Empty;

            // A null or -1 ProductExpressionID means no product filter; otherwise each query joins
            // _ExpressionProductLinks so that only products of that expression are counted. The
            // {0} in this template is later replaced with the survey table name.
            if (surveyInfo.ProductExpressionID != null && surveyInfo.ProductExpressionID != -1)
                depParam = "INNER JOIN [_ExpressionProductLinks] ON [_ExpressionProductLinks].[ProductID] = [{0}].[ProductID] AND [_ExpressionProductLinks].[ExpressionID] = @productExpressionID";

            if ((operations & SurveyOperations.Stock) == SurveyOperations.Stock)
            {
                var queryBuilder = new System.Text.StringBuilder();
                queryBuilder.AppendFormat(
                    "SELECT COUNT(*) FROM [_StockSurvey] {0}" +
                    " WHERE [_StockSurvey].[VisitID] = @visitID AND [_StockSurvey].[Quantity] <> -1",
                     string.IsNullOrEmpty(depParam) ? string.Empty : string.Format(depParam, "_StockSurvey"));

                var parameters = new List<System.Data.Common.DbParameter>()
                {
                    DataContext.Database.CreateParameter("visitID", System.Data.DbType.Int32, visidID)
                };

                // The productExpressionID parameter is supplied only when the join that uses it is
                // in the query.
                if (!string.IsNullOrEmpty(depParam))
                    parameters.Add(DataContext.Database.CreateParameter("productExpressionID", System.Data.DbType.Int32, surveyInfo.ProductExpressionID));

                // One matching row is enough to mark the operation as done for this visit.
                if (Convert.ToInt32(DataContext.Database.ExecuteScalar(queryBuilder.ToString(), parameters.ToArray())) > 0)
                    resultOperations |= SurveyOperations.Stock;
            }

            if ((operations & SurveyOperations.Price) == SurveyOperations.Price)
            {
                var queryBuilder = new System.Text.StringBuilder();
                queryBuilder.AppendFormat(
                    "SELECT COUNT(*) FROM [_PriceSurvey] {0}" +
                    " WHERE [_PriceSurvey].[VisitID] = @visitID AND [_PriceSurvey].[Price] <> -1",
                     string.IsNullOrEmpty(depParam) ? string.Empty : string.Format(depParam, "_PriceSurvey"));

                var parameters = new List<System.Data.Common.DbParameter>()
                {
                    DataContext.Database.CreateParameter("visitID", System.Data.DbType.Int32, visidID)
                };

                if (!string.IsNullOrEmpty(depParam))
                    parameters.Add(DataContext.Database.CreateParameter("productExpressionID", System.Data.DbType.Int32, surveyInfo.ProductExpressionID));

                if (Convert.ToInt32(DataContext.Database.ExecuteScalar(queryBuilder.ToString(), parameters.ToArray())) > 0)
                    resultOperations |= SurveyOperations.Price;
            }

            if ((operations & SurveyOperations.Packaging) == SurveyOperations.Packaging)
            {
                var queryBuilder = new System.Text.StringBuilder();
                queryBuilder.AppendFormat(
                    "SELECT COUNT(*) FROM [_PackagingSurvey] {0}" +
                    " WHERE [_PackagingSurvey].[VisitID] = @visitID AND [_PackagingSurvey].[Quantity] <> -1",
                     string.IsNullOrEmpty(depParam) ? string.Empty : string.Format(depParam, "_PackagingSurvey"));

                var parameters = new List<System.Data.Common.DbParameter>()
                {
                    DataContext.Database.CreateParameter("visitID", System.Data.DbType.Int32, visidID)
                };

                if (!string.IsNullOrEmpty(depParam))
                    parameters.Add(DataContext.Database.CreateParameter("productExpressionID", System.Data.DbType.Int32, surveyInfo.ProductExpressionID));

                if (Convert.ToInt32(DataContext.Database.ExecuteScalar(queryBuilder.ToString(), parameters.ToArray())) > 0)
                    resultOperations |= SurveyOperations.Packaging;
            }

            return resultOperations;
        }

        /// <summary>
        /// Either every StockSurvey.Save call succeeds and the commit applies them all, or the
        /// first exception rolls back the whole batch; an empty list commits an empty transaction.
        /// </summary>
        public void SaveStockSurveys(IList<StockSurvey> stockSurveys)
        {
            try
            {
                DataContext.Database.BeginTransaction();
                foreach (var stockSurvey in stockSurveys)
                    StockSurvey.Save(stockSurvey, false);

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                // The rollback runs before the bare throw, which rethrows the original exception
                // with its stack trace to the caller.
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }
        /// <summary>
        /// Empties the two tables that PrepareVisitCustomerSurveys fills, using plain deletes with
        /// no transaction opened here.
        /// </summary>
        internal static void ClearVisitCustomerSurveys()
        {
            DataContext.Database.ExecuteNonQuery("DELETE FROM [_VCustomerSurveys]");
            DataContext.Database.ExecuteNonQuery("DELETE FROM [_VCustomerSurveysQuestions]");
        }

        /// <summary>
        /// Rebuilds the per-customer tables in one transaction. Surveys are copied from _Surveys
        /// when their CustomerExpressionID is in _VCustomerExpressions and their EndDate is today
        /// or later, with Mandatory stored as Importance. The question table is filled second
        /// because it joins the freshly written _VCustomerSurveys with _SurveyQuestionLinks to give
        /// each question its survey's importance; a question linked to two surveys gets two rows,
        /// which GetSurveysQuestions collapses with MAX.
        /// </summary>
        internal static void PrepareVisitCustomerSurveys()
        {
            try
            {
                DataContext.Database.BeginTransaction();

                DataContext.Database.ExecuteNonQuery("DELETE FROM [_VCustomerSurveys]");
                // DateTime.Today has a zero time part, so a survey whose EndDate falls at any time
                // today is still included.
                DataContext.Database.ExecuteNonQuery("INSERT INTO [_VCustomerSurveys] ([ID], [Name], [ProductExpressionID], [Importance], [PropertiesMask])" +
                      "SELECT [_Surveys].[ID], [_Surveys].[Name], [_Surveys].[ProductExpressionID], [_Surveys].[Mandatory] AS [Importance], " +
                             "[_Surveys].[PropertiesMask] FROM [_Surveys] " +
                      "INNER JOIN [_VCustomerExpressions] on [_Surveys].[CustomerExpressionID] = [_VCustomerExpressions].[ExpressionID]" +
                      "WHERE [_Surveys].[EndDate] >= @date",
                      DataContext.Database.CreateParameter("date", System.Data.DbType.DateTime, DateTime.Today));

                DataContext.Database.ExecuteNonQuery("DELETE FROM [_VCustomerSurveysQuestions]");
                DataContext.Database.ExecuteNonQuery("INSERT INTO [_VCustomerSurveysQuestions] ([SurveyID], [QuestionID], [Importance])" +
                      "SELECT [_VCustomerSurveys].[ID], [_SurveyQuestionLinks].[QuestionID], [_VCustomerSurveys].[Importance] " +
                      "FROM [_VCustomerSurveys] " +
                      "INNER JOIN [_SurveyQuestionLinks] ON [_VCustomerSurveys].[ID] = [_SurveyQuestionLinks].[SurveyID]");

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                // Rolling back returns both tables to their state before the rebuild, and the
                // exception is then rethrown.
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Puts null entries before non-null ones and returns 0 when both are null; otherwise it
        /// compares customer names with string.CompareTo, which is culture-sensitive.
        /// </summary>
        private static int CompareSurveyVisitInfoByCustomerName(SurveyVisitInfo x, SurveyVisitInfo y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                return -1;
            }
            if (y == null)
                return 1;
            return x.CustomerInfo.Name.CompareTo(y.CustomerInfo.Name);
        }
    }
}
