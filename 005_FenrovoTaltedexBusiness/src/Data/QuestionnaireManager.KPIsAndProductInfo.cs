/*
 * Builds and reads the working tables behind product-information questionnaires and visit KPI
 * summaries for the current visit. _TVisitQProductInfoLinks holds which product info applies to
 * which product, with ProductID -1 meaning every product. _TVisitQProductInfoResult maps each
 * product info to the result being filled in and, optionally, to a history result.
 * PrepareVisitProductColletQR or one of the PrepareViewProductInfoResults overloads must run
 * first, because the later queries (the product list, mandatory checks and result lookups) read
 * these tables. When answers are preserved, CopyProductInfoResults clones a history result's rows
 * under fresh IDs taken from DbCounter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs;

namespace Fenrovo.Taltedex.Business.Data
{
	partial class QuestionnaireManager : TaltedexManager, Interfaces.IQuestionnaireManager
	{
        #region IQuestionnaireManager Members

        /// <summary>
        /// Finds the questionnaire result for this customer on the same calendar day whose
        /// questionnaire class matches the KPI's, then delegates to the overload that takes a
        /// result ID. A null KPI, or no matching result, gives a pair of nulls.
        /// </summary>
        public Pair<decimal?, decimal?> GetKPIFractionValues(KPIInfo kpiInfo, int customerID, DateTime resultDate)
        {


            if (kpiInfo == null)
                return new Pair<decimal?, decimal?>(null, null);


            // Rows are ordered newest first, so the scalar read below takes the ID of the latest
            // matching result that day.
            string sql = @"SELECT QR.ID FROM _QuestionnaireResults QR INNER JOIN _Questionnaires Q ON QR.QuestionnaireID = Q.ID INNER JOIN _KPIs K ON K.QuestionnaireClassID = Q.QuestionnaireClassID WHERE K.ID = @kpiID AND CustomerID = @customerID AND Date(QR.ResultDate) = Date(@resultDate)ORDER BY QR.ResultDate DESC";

            DbParameter[] parameters = new DbParameter[] {
                DataContext.Database.CreateParameter("@kpiID", DbType.Int32, kpiInfo.ID),
                DataContext.Database.CreateParameter("@customerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("@ResultDate", DbType.Date, resultDate.Date)
            };

            int? qresultid = DataContext.Database.ExecuteScalar<int?>(sql, parameters);

            

            if (qresultid.HasValue)
                return GetKPIFractionValues(kpiInfo, qresultid.Value);

            return new Pair<decimal?, decimal?>(null, null);
        }

        /// <summary>
        /// Uses the last visit-questionnaire result for the customer and date and delegates to the
        /// overload that takes a result ID; returns null when there is no such result.
        /// </summary>
        public int? GetCountListedProducts(int customerID, DateTime resultDate)
        {

            int? resultID = this.GetLastQuestionnaireResult(SystemQuestionnaires.VisitQuestionnaire, customerID, resultDate);
            if (resultID.HasValue)
            {
                
                return GetCountListedProducts(resultID.Value);
                

            }
            return null;

        }

        /// <summary>
        /// Lists products that were answered as listed in the last visit questionnaire and are
        /// either flagged out of stock or priced outside their min/max range. Each reader row
        /// becomes one KPIVisitSummaryInfo. With no visit result the list is empty.
        /// </summary>
        public IList<KPIVisitSummaryInfo> GetSummaryProducts(int customerID, DateTime resultDate)
        {
            int? resultID = this.GetLastQuestionnaireResult(SystemQuestionnaires.VisitQuestionnaire, customerID, resultDate);
            if (!resultID.HasValue)
                return new List<KPIVisitSummaryInfo>();

            int? oosID = this.GetLastQuestionnaireResult(SystemQuestionnaires.VisitOOS, customerID, resultDate);
            int? priceID = this.GetLastQuestionnaireResult(SystemQuestionnaires.VisitPrice, customerID, resultDate);

            // A missing OOS or price result becomes 0 so the parameter still gets a value; the
            // LEFT JOINs then look for answers under result ID 0.
            if (!oosID.HasValue)
                oosID = 0;

            if (!priceID.HasValue)
                priceID = 0;

            // Listed rows must have SourceType 0 and a positive answer, and must match a
            // denominator item (NumeratorItem = 0) of the OSA KPI. That item matches either by the
            // same source, or by the question when its SourceType is 255, plus the group when the
            // item names one. Example: min price 2.00, max price 3.00 and an answered price of
            // 3.50 keeps the row, as does any non-zero OOS answer. A missing price answer never
            // passes the range test, because comparing with NULL is not true.
            string sql = @"
            SELECT Listed.SourceID, Q.Name, Q.ShortName, MinPrice.Value, MaxPrice.Value, Price.ValueResponse as Price, OOS.ValueResponse AS OOS
FROM _QuestionValueResults Listed    
INNER JOIN _Questions Q ON 
    Q.ID = Listed.QuestionID
INNER JOIN _KPIFormulaItems FN ON 
        FN.KPIID = @kpiID_OSA AND FN.NumeratorItem = 0 AND
            ((FN.SourceType = Listed.SourceType AND FN.SourceID = Listed.SourceID) OR 
            (FN.SourceType = 255 AND FN.SourceID = Listed.QuestionID)) AND
            (FN.GroupSourceID IS NULL OR ( FN.GroupSourceType = Listed.GroupSourceType AND FN.GroupSourceID = Listed.GroupSourceID ))
LEFT JOIN _ProductDecimalAttributes MinPrice ON 
   MinPrice.ProductID = Listed.SourceID AND MinPrice.AttributeID = @attributeMinPrice
LEFT JOIN _ProductDecimalAttributes MaxPrice ON 
   MaxPrice.ProductID = Listed.SourceID AND MaxPrice.AttributeID = @attributeMaxPrice
LEFT JOIN _QuestionValueResults Price ON     
    Price.QuestionnaireResultID = @QResultID_Price AND
    Price.SourceID = Listed.SourceID AND
    Price.SourceType = 0
LEFT JOIN _QuestionValueResults OOS ON
    OOS.QuestionnaireResultID = @QResultID_OOS AND
    OOS.SourceID = Listed.SourceID AND
    OOS.SourceType = 0
WHERE 
    Listed.QuestionnaireResultID = @QResultID_Listed AND Listed.SourceType = 0 AND Listed.ValueResponse > 0 AND
    ((OOS.SourceID IS NOT NULL AND OOS.ValueResponse != 0) OR 
    ( Price.ValueResponse IS NOT NULL AND 
       ( MinPrice.Value > Price.ValueResponse AND MinPrice.Value IS NOT NULL ) OR
       ( MaxPrice.Value < Price.ValueResponse AND MaxPrice.Value IS NOT NULL ) ))";
            

            DbParameter[] pars = new DbParameter[] {
              DataContext.Database.CreateParameter("@attributeMinPrice", DbType.Int32, (int)ProductAttribute.RangoPreciosMinimo),
              DataContext.Database.CreateParameter("@attributeMaxPrice", DbType.Int32, (int)ProductAttribute.RangoPreciosMaximo),
              DataContext.Database.CreateParameter("@QResultID_Listed", DbType.Int32, resultID.Value),
              DataContext.Database.CreateParameter("@QResultID_Price", DbType.Int32, priceID.Value),
              DataContext.Database.CreateParameter("@QResultID_OOS", DbType.Int32, oosID.Value),
              DataContext.Database.CreateParameter("@kpiID_OSA", DbType.Int32, (int)SystemKPIs.KPI_OSA)              
            };


            List<KPIVisitSummaryInfo> rst = new List<KPIVisitSummaryInfo>();

            // The column order of the SELECT must match what KPIVisitSummaryInfo.CreateNew reads
            // from the reader.
            using (DbDataReader dr = DataContext.Database.ExecuteReader(sql, pars))
            {
                while (dr.Read())
                {
                    rst.Add(KPIVisitSummaryInfo.CreateNew(dr));
                }
            }

            return rst;

        }


        /// <summary>
        /// Rebuilds the visit's product-info tables from the current visit, employee and
        /// assortments. It then ensures one result exists per linked product info and copies
        /// history answers into new results whose links ask to preserve answers. Each step depends
        /// on the tables the step before it fills.
        /// </summary>
        public void PrepareVisitProductColletQR()
        {


            int customerID = ApplicationContext.Current.CurrentVisit.CustomerID;
            int visitID = ApplicationContext.Current.CurrentVisit.ID;
            int employeeID = ApplicationContext.Current.CurrentEmployeeInfo.ID;
            DateTime now = ApplicationContext.Current.CurrentVisit.Date;
            string sql = "DELETE FROM _TVisitQProductInfoLinks";
            // Only Type 0 assortments count, and only those whose customer expression is -1 or
            // appears in _VCustomerExpressions. Grouping by product and info with MAX over the
            // masked bits stores either 0 or the flag value itself. For example, one linking
            // assortment with the PreserveAnswers bit is enough to mark the pair.
            string insert = @"INSERT INTO _TVisitQProductInfoLinks(ProductID, ProductInfoID, PreserveAnswers, Mandatory) 
                    SELECT PA.ProductID, APIL.ProductInfoID, 
                            MAX(PropertiesMask & @preserveAnswers) AS PreserveAnswers,
                            MAX(PropertiesMask & @mandatory) AS Mandatory                            
                    FROM _ProductAssortments PA
                    INNER JOIN _AssortmentsProductInfoLinks APIL ON APIL.AssortmentID = PA.AssortmentID
                    WHERE (Type = 0) AND 
                            (CustomerExpressionID = -1 OR CustomerExpressionID IN (SELECT ExpressionID FROM _VCustomerExpressions))
                    GROUP BY PA.ProductID, APIL.ProductInfoID
                            ";
            DataContext.Database.ExecuteNonQuery(sql);
            DataContext.Database.ExecuteNonQuery(insert, 
                DataContext.Database.CreateParameter("@preserveAnswers", DbType.Byte, ProductInfoLinksProperties.PreserveAnswers),
                DataContext.Database.CreateParameter("@mandatory", DbType.Byte, ProductInfoLinksProperties.Mandatory)
                );


            // Collapses the links per product info, so PreserveAnswers is set if any product link
            // for that info preserves answers.
            sql = "SELECT ProductInfoID, MAX(PreserveAnswers) FROM _TVisitQProductInfoLinks GROUP BY ProductInfoID ";
            var questions = DataContext.Database.ExecuteTupleList<int, byte>(sql );
            List<ProductInfoResult> mustInitQResult = new List<ProductInfoResult>();
            foreach (var question in questions)
            {
                // Only results missing for this visit are created; results that already exist are
                // left untouched and never receive copied answers.
                QuestionProductInfo qPI = QuestionProductInfo.GetByID(question.Item1);
                ProductInfoResult qR = ProductInfoResult.GetByVisitAndQuestion(visitID,qPI.ID);
                if (qR == null)
                {
                    qR = ProductInfoResult.CreateNew();
                    qR.VisitID = visitID;
                    qR.CustomerID = customerID;
                    qR.ProductInfoID = qPI.ID;
                    qR.EmployeeID = employeeID;
                    // The stored result time is the current clock time, not the visit date held in
                    // now.
                    qR.ResultDate = DateTime.Now;
                    qR.Details = 0;
                    qR = ProductInfoResult.Save(qR);
                    // The comparison works because the grouped value is either 0 or exactly the
                    // PreserveAnswers flag.
                    if (question.Item2 == (byte)ProductInfoLinksProperties.PreserveAnswers)
                        mustInitQResult.Add(qR);
                    
                }
            }



            sql = "DELETE FROM _TVisitQProductInfoResult";
            // Maps every product info to this visit's result, which the loop above has just
            // ensured exists for each linked info.
            insert = @"INSERT INTO _TVisitQProductInfoResult(ProductInfoID, ProductInfoResultID) 
                    SELECT QPI.ID, QPIR.ID 
                    FROM _QProductInfo QPI
                    INNER JOIN _ProductInfoResults QPIR ON QPI.ID = QPIR.ProductInfoID AND VisitID = @visitID";
            DataContext.Database.ExecuteNonQuery(sql);
            DataContext.Database.ExecuteNonQuery(insert, DataContext.Database.CreateParameter("@visitID", DbType.Int32, visitID));



            // The history step runs before GetHistoryProductInfoResults reads
            // HistoryProductInfoResultID below. A setting other than LastResult or LastVisit skips
            // it, and then nothing is copied unless that column is already filled.
            QuestionnaireHistoryType historyType = ApplicationContext.Current.GetSetting<QuestionnaireHistoryType>("QuestionnaireResultHistory");
            if (historyType == QuestionnaireHistoryType.LastResult)
                UpdateHistoryProductCollectLastResult(customerID, employeeID, now);
            else if (historyType == QuestionnaireHistoryType.LastVisit)
                UpdateHistoryProductCollectLastVisit(customerID, employeeID, now);



            // History answers are copied only into results created in this call whose links asked
            // to preserve answers, and only when a history result exists for that product info.
            var existsResults = GetHistoryProductInfoResults();
            foreach (var qresult in mustInitQResult)
            {
                ProductInfoResult qHistoryResult;
                if (existsResults.TryGetValue(qresult.ProductInfoID, out qHistoryResult))
                {
                    //copiar las respuestas.
                    CopyProductInfoResults(qresult.ProductInfoID, qHistoryResult.ID, qresult.ID);
                }
            }
            

        }

        /// <summary>
        /// Sets both working tables to show a single existing result. Links are rebuilt from the
        /// products answered in that result that are not deleted, and the result table gets one
        /// row.
        /// </summary>
        public void PrepareViewProductInfoResults(ProductInfoResult infoResult)
        {
            string sql = @"DELETE FROM _TVisitQProductInfoLinks";
            string insert = @"INSERT INTO _TVisitQProductInfoLinks(ProductID, ProductInfoID) 
                    SELECT PR.ProductID, @QProductInfoID
                            FROM _ProductResults PR WHERE PR.ProductInfoResultID = @productInfoResultID AND PR.[Delete] = 0 ";


            DataContext.Database.ExecuteNonQuery(sql);
            DataContext.Database.ExecuteNonQuery(insert,
                DataContext.Database.CreateParameter("QProductInfoID", DbType.Int32, infoResult.ProductInfoID),
                DataContext.Database.CreateParameter("productInfoResultID", DbType.Int32, infoResult.ID)                
                );

            sql = "DELETE FROM _TVisitQProductInfoResult";
            insert = @"INSERT INTO _TVisitQProductInfoResult(ProductInfoID, ProductInfoResultID) VALUES (@ProductInfoID, @ProductInfoResultID)";

            DataContext.Database.ExecuteNonQuery(sql);
            DataContext.Database.ExecuteNonQuery(insert,
                DataContext.Database.CreateParameter("ProductInfoID", DbType.Int32, infoResult.ProductInfoID),
                DataContext.Database.CreateParameter("ProductInfoResultID", DbType.Int32, infoResult.ID)                
                );

        }

        /// <summary>
        /// Sets both working tables to show several existing results. Both tables are cleared
        /// first, so a null or empty array leaves them empty.
        /// </summary>
        public void PrepareViewProductInfoResults(int[] infoResultIDs)
        {

            string sql = "DELETE FROM _TVisitQProductInfoResult";
            DataContext.Database.ExecuteNonQuery(sql);

            sql = "DELETE FROM _TVisitQProductInfoLinks";
            DataContext.Database.ExecuteNonQuery(sql);

            if (infoResultIDs == null || infoResultIDs.Length == 0)
                return;

            // The IN list is formatted from the integer IDs. Links are then derived from the
            // result rows just inserted, so this insert must come first.
            string insert = string.Format(@"INSERT INTO _TVisitQProductInfoResult(ProductInfoID, ProductInfoResultID)
                            SELECT  [ProductInfoID], [ID] FROM _ProductInfoResults
                            WHERE [ID] IN ({0})", string.Join(", ", infoResultIDs));

            DataContext.Database.ExecuteNonQuery(insert);


            insert = string.Format(@"INSERT INTO _TVisitQProductInfoLinks(ProductID, ProductInfoID) 
                    SELECT PR.ProductID, VPIR.ProductInfoID
                            FROM _TVisitQProductInfoResult VPIR 
                            INNER JOIN _ProductResults PR ON VPIR.ProductInfoResultID = PR.ProductInfoResultID
                            WHERE PR.[Delete] = 0 ");

            DataContext.Database.ExecuteNonQuery(insert);


        }

        /// <summary>
        /// Clones the non-deleted product results of sourceID into destinationID, together with
        /// their non-deleted details. Only products linked to productInfoID in
        /// _TVisitQProductInfoLinks are copied, directly or through ProductID -1, so the links must
        /// already be built.
        /// </summary>
        private void CopyProductInfoResults(int productInfoID, int sourceID, int destinationID)
        {

            
            int MinLUID = 1;
            int MaxLUID = 0;
            // The range covers all of the source's rows, deleted ones included. With no rows both
            // values are NULL, and the defaults 1 and 0 make Min greater than Max, so the method
            // returns early.
            string sql = "SELECT MIN(LUID), MAX(LUID) FROM _ProductResults WHERE [ProductInfoResultID] = @ProductInfoResultID";
            DbParameter[] pars = new DbParameter[] {
                DataContext.Database.CreateParameter("@ProductInfoResultID", DbType.Int32, sourceID)
            };

            using (DbDataReader dr = DataContext.Database.ExecuteReader(sql, pars))
            {
                if (dr.Read())
                {
                    MinLUID = dr.IsDBNull(0) ? 1 : dr.GetInt32(0);
                    MaxLUID = dr.IsDBNull(1) ? 0 : dr.GetInt32(1);
                }
            }

            if (MinLUID > MaxLUID)
                return;


            


            DbCounter.Current.BeginTransaction();

            // New IDs are adjCounter - LUID, so they run from newCounter down to prevCounter.
            // Example: LUIDs 10..14 and newCounter 100 give adjCounter 110 and IDs 100, 99, 98,
            // 97, 96, and prevCounter is 96.
            int newCounter = DbCounter.Current.GetNextValue();
            int prevCounter = newCounter - MaxLUID + MinLUID;

            int adjCounter = MinLUID + newCounter;
            
            sql = @"INSERT INTO _ProductResults([_DIRTY], [ID], [ProductInfoResultID], [ProductID], [Response], [Delete])
SELECT 1, @counterAdjustment - [PR].[LUID], @destinationProductInfoResultID AS [ProductInfoResultID], [PR].[ProductID], PR.[Response], PR.[Delete]
FROM (SELECT * FROM _ProductResults WHERE ProductInfoResultID = @sourceProductInfoResultID AND [Delete]=0 ) PR
INNER JOIN _TVisitQProductInfoLinks QPL ON 
        (QPL.ProductID = PR.ProductID OR QPL.ProductID = -1) AND
        QPL.ProductInfoID = @productInfoID";

            DbParameter[] productResultPars = new DbParameter[]{
                DataContext.Database.CreateParameter("@productInfoID", DbType.Int32, productInfoID),
                DataContext.Database.CreateParameter("@sourceProductInfoResultID", DbType.Int32, sourceID),
                DataContext.Database.CreateParameter("@destinationProductInfoResultID", DbType.Int32, destinationID),
                DataContext.Database.CreateParameter("@counterAdjustment", DbType.Int32, adjCounter)                
            };

            DataContext.Database.ExecuteNonQuery(sql, productResultPars);


            // The loop ends only once GetNextValue returns a value below prevCounter, that is,
            // past the lowest ID just assigned.
            while (newCounter >= prevCounter)
                newCounter = DbCounter.Current.GetNextValue();


            // Each source detail finds its copied product result through the same product and the
            // same computed ID (counterAdjustment - LUID). Details are copied as not deleted and
            // marked dirty.
            sql = @"INSERT INTO _ProductResultDetails ([_DIRTY], ProductResultID, [Position], Response, [Delete]) 
SELECT 1, NowPr.ID, SourcePRD.[Position], SourcePRD.Response, 0 FROM 
(
    SELECT PR.LUID, PR.ID, PR.ProductID, PRD.[Position], PRD.[Response]
    FROM _ProductResults PR
    INNER JOIN _ProductResultDetails PRD ON 
        PR.ID = PRD.ProductResultID
    WHERE ProductInfoResultID = @sourceProductInfoResultID AND PR.[Delete] = 0 AND PRD.[Delete] = 0
) SourcePRD
INNER JOIN _ProductResults NowPR  ON 
   NowPR.ProductInfoResultID = @destinationProductInfoResultID AND
   NowPR.ProductID = SourcePRD.ProductID AND
   NowPR.ID = @counterAdjustment - SourcePRD.LUID";
            DbParameter[] resultDetailPars = new DbParameter[]{
                DataContext.Database.CreateParameter("@sourceProductInfoResultID", DbType.Int32, sourceID),
                DataContext.Database.CreateParameter("@destinationProductInfoResultID", DbType.Int32, destinationID),
                DataContext.Database.CreateParameter("@counterAdjustment", DbType.Int32, adjCounter)                
            };


            DataContext.Database.ExecuteNonQuery(sql,resultDetailPars);

            DbCounter.Current.EndTransaction(true);

        }



        /// <summary>
        /// The three filter levels call GetFilterItems with the level number, followed by the IDs
        /// chosen at the levels above it.
        /// </summary>
        public List<ProductFilterItem> GetFilter1Items()
        {
            return GetFilterItems(1);
        }

        public List<ProductFilterItem> GetFilter2Items(int filter1ID)
        {
            return GetFilterItems(2, filter1ID);
        }

        public List<ProductFilterItem> GetFilter3Items(int filter1ID, int filter2ID)
        {
            return GetFilterItems(3, filter1ID, filter2ID);
        }

        /// <summary>
        /// Refills _ProductsColletQR with the products that can be answered, restricted by up to
        /// three filter levels. The delete, insert and flag updates run in one database transaction
        /// that is rolled back, and the error rethrown, if any step fails.
        /// </summary>
        public void PrepareProductsColletQR(int filter1ID, int filter2ID, int filter3ID)
        {
            bool useShortNames = ApplicationContext.Current.GetSetting<bool>("UseProductShortName", false);
            // A link with ProductID -1 applies to every product, so the list is then not limited
            // to linked products.
            bool hasInfoForAnyProduct = DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_TVisitQProductInfoLinks] WHERE [ProductID] = -1") >= 1;
            

            StringBuilder sqlBuilder = new StringBuilder();

            sqlBuilder.AppendFormat(@"
                INSERT INTO [_ProductsColletQR] ([ProductID], [ProductCode], [ProductName], [MeasureUnitID], [SortCode], [IsRecommended], [IsFocus])
                SELECT P.ID AS [ProductID], P.[Code] AS [ProductCode], {0} AS [ProductName], P.MeasureUnitID, P.[SortCode], 0 AS [IsRecommended], 0 AS [IsFocus] ", useShortNames ? "P.[ShortName]" : "P.[Name]");

            sqlBuilder.Append(" FROM [_Products] P ");

            if (!hasInfoForAnyProduct)
            {
                sqlBuilder.Append("INNER JOIN (SELECT DISTINCT ProductID FROM _TVisitQProductInfoLinks) PF ON PF.ProductID = P.ID ");
            }

            sqlBuilder.AppendFormat(" WHERE [ProductType] IN ({0}) ", string.Join(", ", ProductInfoTypes));

            // A filter ID of 0 or less adds no condition. Each clause below is paired with the
            // parameter added under the same test, so the two must change together.
            if (filter1ID > 0)
                sqlBuilder.Append(" AND [P].[Filter1ID] = @filter1ID");


            if (filter2ID > 0)
                sqlBuilder.Append(" AND [P].[Filter2ID] = @filter2ID");


            if (filter3ID > 0)
                sqlBuilder.Append(" AND [P].[Filter3ID] = @filter3ID");

            DbCommand command = DataContext.Database.CreateSqlStringCommand(sqlBuilder.ToString());

            if (filter1ID > 0)
                DataContext.Database.AddParameter(command, "filter1ID", DbType.Int32, filter1ID);


            if (filter2ID > 0)
                DataContext.Database.AddParameter(command, "filter2ID", DbType.Int32, filter2ID);


            if (filter3ID > 0)
                DataContext.Database.AddParameter(command, "filter3ID", DbType.Int32, filter3ID);


            try
            {
                DataContext.Database.BeginTransaction();
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_ProductsColletQR]");
                DataContext.Database.ExecuteNonQuery(command);

                ProductManager.UpdateFocusProducts("_ProductsColletQR");                
                ProductManager.UpdateRecommendedProducts("_ProductsColletQR");
                this.UpdateMandatoryProducts();


                DataContext.Database.CommitTransaction();

            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                command.Dispose();
            }

        }

        
        /// <summary>
        /// Reads the prepared product list with the filter's WHERE clause added. With no sort, or
        /// direction None, the order comes from the ProductsSortOrder setting and no direction is
        /// given. An explicit sort supports only Code and Name. Any other property or setting value
        /// leaves the rows unordered.
        /// </summary>
        public BusinessObjectConnector<ProductCollectQRInfo> GetProductsColletQR(ProductsCollectFilterInfo filterInfo, PropertySortDescriptor sortDescriptor)
        {


            StringBuilder sqlBuilder = new StringBuilder("SELECT [ProductID], [ProductCode], [ProductName], [MeasureUnitID], [IsRecommended], [IsFocus] FROM [_ProductsColletQR] PX ");
            filterInfo.AddWhereClause(sqlBuilder);

            string colName = string.Empty;
            string direction = string.Empty;
            if (sortDescriptor == null || sortDescriptor.Direction == SortDirection.None)
            {
                ProductsSortOrder productsSortOrder = ApplicationContext.Current.GetSetting<ProductsSortOrder>("ProductsSortOrder");

                switch (productsSortOrder)
                {
                    case ProductsSortOrder.ByName:
                        colName = "[PX].[ProductName]"; break;
                    case ProductsSortOrder.BySortCode:
                        // Sort-code ordering falls back to the name when sort codes are equal.
                        colName = "[PX].[SortCode], [PX].[ProductName]"; break;
                }
            }
            else
            {
                switch (sortDescriptor.PropertyName)
                {
                    case "Code": colName = "[PX].[ProductCode]"; break;
                    case "Name": colName = "[PX].[ProductName]"; break;
                }

                direction = sortDescriptor.Direction == SortDirection.Desc ? "DESC" : "ASC";
            }

            if (!string.IsNullOrEmpty(colName))
                sqlBuilder.Append(" ORDER BY " + colName + " " + direction + " ");

            DbCommand cmd = DataContext.Database.CreateSqlStringCommand(sqlBuilder.ToString());
            
            // The searchText parameter is bound only when search text is present, after
            // PrepareFilterText has prepared it.
            if (!string.IsNullOrEmpty(filterInfo.SearchText))
                DataContext.Database.AddParameter(cmd, "searchText", DbType.String, DataContext.Database.PrepareFilterText(filterInfo.SearchText, false, true));
            
            return DataContext.Database.GetConnector<ProductCollectQRInfo>(cmd);
        }

        /// <summary>
        /// Returns each product info linked to this product or to all products (-1), as a pair with
        /// the grouped Mandatory value, which is 0 or the Mandatory flag.
        /// </summary>
        public List<System.Tuple<int, byte>> GetQuestionLinkInfosForProduct(int productID)
        {

            string sql = "SELECT ProductInfoID, MAX(Mandatory) AS Mandatory FROM _TVisitQProductInfoLinks WHERE ProductID = @productID OR ProductID = -1 GROUP BY ProductInfoID ";

            return DataContext.Database.ExecuteTupleList<int, byte>(sql,
                DataContext.Database.CreateParameter("@productID", DbType.Int32, productID)
                ); ;
        }

        /// <summary>
        /// Counts mandatory product/info pairs of the ProductInfoTypes products that have no usable
        /// answer, and returns true when the count is zero. A link with ProductID -1 expands to
        /// every such product. An answer counts as missing when there is no row, the row is
        /// deleted, the response is empty, or it equals DeletedResponseValue.
        /// </summary>
        public bool HasRespondedAllMandatoryInfo()
        {
            string productTypes = string.Join(", ", ProductInfoTypes);

            string sql = " SELECT COUNT(*) FROM _TVisitQProductInfoLinks PL " +
               "INNER JOIN _Products P ON PL.ProductID = -1 OR PL.ProductID = P.ID " +
               "INNER JOIN _TVisitQProductInfoResult R ON PL.ProductInfoID = R.ProductInfoID " +
               "LEFT JOIN _ProductResults PR ON PR.ProductInfoResultID = R.ProductInfoResultID AND PR.ProductID = P.ID " +
               string.Format("WHERE PL.Mandatory = {0} AND P.ProductType in ({1}) ", (byte)ProductInfoLinksProperties.Mandatory, productTypes) +
               "    AND (PR.Response IS NULL OR PR.[Delete] OR PR.Response = '' OR PR.Response = @deletedResponseValue)";

             return DataContext.Database.ExecuteScalar<int>(sql,
                DataContext.Database.CreateParameter("@deletedResponseValue", DbType.String, QuestionResult.DeletedResponseValue)
                ) == 0;

        }

        /// <summary>
        /// Returns every product info in the link table, whatever product it is linked to.
        /// </summary>
        public IList<int> GetQuestionIDsForAllProducts()
        {
            string sql = "SELECT DISTINCT ProductInfoID FROM _TVisitQProductInfoLinks";
            return DataContext.Database.ExecuteList<int>(sql);
        }

        /// <summary>
        /// Maps each product info to its current result object. A duplicate ProductInfoID in the
        /// table would make Dictionary.Add throw.
        /// </summary>
        public IDictionary<int, ProductInfoResult> GetProductInfoResults()
        {
            Dictionary<int, ProductInfoResult> rst = new Dictionary<int,ProductInfoResult>();
            string sql = "SELECT ProductInfoID, ProductInfoResultID FROM _TVisitQProductInfoResult";

            using (var dr = DataContext.Database.ExecuteReader(sql))
            {
                while (dr.Read())
                {
                    int questionID = dr.GetInt32(0);
                    int qResultID = dr.GetInt32(1);
                    rst.Add(questionID, ProductInfoResult.GetByID(qResultID));
                }
            }

            return rst;
        }

        /// <summary>
        /// Same as GetProductInfoResults but for history results; infos with a null history ID are
        /// left out of the dictionary.
        /// </summary>
        public IDictionary<int, ProductInfoResult> GetHistoryProductInfoResults()
        {
            Dictionary<int, ProductInfoResult> rst = new Dictionary<int, ProductInfoResult>();
            string sql = "SELECT ProductInfoID, HistoryProductInfoResultID FROM _TVisitQProductInfoResult";

            using (var dr = DataContext.Database.ExecuteReader(sql))
            {
                while (dr.Read())
                {
                    int questionID = dr.GetInt32(0);

                    int? qResultID = dr.IsDBNull(1) ? null : (int?)dr.GetInt32(1);
                    if (qResultID != null)
                        rst.Add(questionID, ProductInfoResult.GetByID(qResultID.Value));
                }
            }

            return rst;
        }


        

        /// <summary>
        /// Returns null for every product ID.
        /// </summary>
        public List<ProductResult> GetQuestionsProductResults(int productID)
        {
            return null;
        }

        #endregion

    }
}
