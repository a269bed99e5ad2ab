/*
 * Builds the list of questionnaires for one customer's visit in the working table
 * _TVisitInfoQuestionnaires and reads it back, and separately produces a sorted list of product
 * match codes taken from product columns or product custom attributes. PrepareVisitQuestionnaires
 * has to run before the readers. It empties the table, inserts the customer's active
 * questionnaires, prunes them by kind of visit, fills the history result ID, drops completed
 * one-time questionnaires and keeps one questionnaire per sequence. GetCustomerQuestionnaires and
 * GetDictionaryHistoryQuestionnaireResults only see what the last preparation left in the table.
 * Application settings choose the history mode and the product mapping source.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Supervisors;

namespace Fenrovo.Taltedex.Business.Data
{
    internal partial class QuestionnaireManager : TaltedexManager, IQuestionnaireManager
    {
        public List<Questionnaire> GetCustomerQuestionnaires(int customerID)
        {
            // Reads the rows left by PrepareVisitQuestionnaires, so it returns an empty list when
            // no preparation has been run for this customer.
            const string sql = @"SELECT QuestionnaireID FROM _TVisitInfoQuestionnaires WHERE CustomerID = @customerID";
            List<Questionnaire> result = new List<Questionnaire>();
            using (IDataReader r = DataContext.Database.ExecuteReader(sql, DataContext.Database.CreateParameter("CustomerID", System.Data.DbType.Int32, customerID)))
            {
                while (r.Read())
                {
                    // Each ID is loaded through a separate Questionnaire.GetByID call, one lookup
                    // per row, in the order the reader returns the rows.
                    result.Add(Questionnaire.GetByID(r.GetInt32(0)));
                }
            }
            return result;
        }

        public static void PrepareVisitQuestionnaires(int customerID, bool isSupervisorVisit)
        {
            // The employee's current working day, not the clock time, is the reference date passed
            // to the history updaters below.
            DateTime resultDate = ApplicationContext.Current.CurrentEmployeeDay.Date;

            // The table is emptied for every customer, not only this one, so the table only ever
            // holds the questionnaires of the visit being prepared.
            DataContext.Database.ExecuteNonQuery("DELETE FROM _TVisitInfoQuestionnaires");
            string sql;

            // Seeds the table with every active questionnaire meant for all customers (expression
            // -1) or for an expression linked to this customer. The source table's QuestionnaireID
            // column goes into PrevQuestionnaireID, and HistoryQuestionnaireResultID starts as
            // NULL until a history mode fills it.
            sql = "INSERT INTO _TVisitInfoQuestionnaires (CustomerID, QuestionnaireID, PrevQuestionnaireID, PropertiesMask, HistoryQuestionnaireResultID) " +
                "SELECT @CustomerID, ID, QuestionnaireID, PropertiesMask, NULL FROM _Questionnaires WHERE (StatusMask & @ActiveMask) = @ActiveMask AND " + //only active questionnaires
                "((CustomerExpressionID = -1) " + //(this is main customer)
                " || (CustomerExpressionID IN (SELECT ExpressionID FROM _ExpressionCustomerLinks WHERE CustomerID = @CustomerID)))"; //OR (customer expressions contains this customer id)
            DataContext.Database.ExecuteNonQuery(sql, DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("@ActiveMask", DbType.Byte, StatusMaskFlags.Active));

            Control currentControl = null;
            if (isSupervisorVisit)
            {
                // The current control is read only for supervisor visits; when there is none, step
                // 3 is skipped and control questionnaires stay unfiltered.
                currentControl = Control.GetCurrent();
                //1 DELETE Coaching, Monitoring assigned to employee only
                sql = "DELETE FROM _TVisitInfoQuestionnaires WHERE @CustomerID = CustomerID AND PropertiesMask & @CoachingOrMonitoring <> 0 AND PropertiesMask & @IsAssigned == 0";
                // After steps 1 and 2, a supervisor visit keeps assigned coaching or monitoring
                // questionnaires and any controlling questionnaire.
                DataContext.Database.ExecuteNonQuery(sql,
                    DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                    DataContext.Database.CreateParameter("@CoachingOrMonitoring", DbType.Int16, QuestionnaireProperties.Monitoring | QuestionnaireProperties.Coaching),
                    DataContext.Database.CreateParameter("@IsAssigned", DbType.Int16, QuestionnaireProperties.Assigned));

                //2 DELETE  not Control && not Monitoring && not Coaching
                sql = "DELETE FROM _TVisitInfoQuestionnaires WHERE @CustomerID = CustomerID AND PropertiesMask & @QuestionnaireCCM = 0";
                DataContext.Database.ExecuteNonQuery(sql,
                    DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                    DataContext.Database.CreateParameter("@QuestionnaireCCM", DbType.Int16, QuestionnaireProperties.Controling | QuestionnaireProperties.Monitoring | QuestionnaireProperties.Coaching));
                if (currentControl != null)
                {//3 DELETE Control questionnaries not mapped to current control
                    // A controlling questionnaire survives only if the controlled employee has a
                    // result for it at this customer whose result date matches a
                    // _ControlQuestionnaires row of the current control.
                    sql =
@"DELETE FROM _TVisitInfoQuestionnaires WHERE @CustomerID = CustomerID AND PropertiesMask & @IsControl = @IsControl AND  QuestionnaireID NOT IN (                
                        SELECT QR.QuestionnaireID FROM (SELECT * FROM _QuestionnaireResults WHERE CustomerID = @CustomerID AND EmployeeID = @EmployeeID) QR
                        INNER JOIN _ControlQuestionnaires CQ ON CQ.ControlID = @ControlID AND CQ.CustomerID = @CustomerID AND
                            CQ.QuestionnaireID = QR.QuestionnaireID AND CQ.ResultDate = QR.ResultDate )";
                    DataContext.Database.ExecuteNonQuery(sql,
                        DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                        DataContext.Database.CreateParameter("@IsControl", DbType.Int16, QuestionnaireProperties.Controling),
                        DataContext.Database.CreateParameter("@ControlID", DbType.Int32, currentControl.ID),
                        DataContext.Database.CreateParameter("@EmployeeID", DbType.Int32, currentControl.EmployeeID)
                        );
                }
            }
            else
            {
                //1 DELETE Coaching, Monitoring or not Assigned
                sql = "DELETE FROM _TVisitInfoQuestionnaires WHERE @CustomerID = CustomerID AND " +
                    "( (PropertiesMask & @CoachingOrMonitoring) <> 0 OR (PropertiesMask & @IsAssigned) = 0 )";
                // For an ordinary visit only assigned questionnaires remain, and never coaching or
                // monitoring ones, even if they are assigned.
                DataContext.Database.ExecuteNonQuery(sql,
                    DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                    DataContext.Database.CreateParameter("@CoachingOrMonitoring", DbType.Int16, QuestionnaireProperties.Monitoring | QuestionnaireProperties.Coaching),
                    DataContext.Database.CreateParameter("@IsAssigned", DbType.Int16, QuestionnaireProperties.Assigned)
                    );
            }
            // Only the LastResult and LastVisit modes fill HistoryQuestionnaireResultID. With any
            // other setting it stays NULL, so the OnlyOnceCompleted delete below removes nothing.
            QuestionnaireHistoryType historyType = ApplicationContext.Current.GetSetting<QuestionnaireHistoryType>("QuestionnaireResultHistory", false);
            if (historyType == QuestionnaireHistoryType.LastResult)
            {
                UpdateHistoryLastResult(customerID, ApplicationContext.Current.CurrentEmployeeInfo.ID, resultDate);
            }
            else if (historyType == QuestionnaireHistoryType.LastVisit)
            {
                UpdateHistoryLastVisit(customerID, ApplicationContext.Current.CurrentEmployeeInfo.ID, resultDate);
            }
            // A questionnaire flagged OnlyOnceCompleted is dropped once the history step has found
            // an earlier result for it, so it is offered until it has been filled in once.
            sql = "DELETE FROM _TVisitInfoQuestionnaires WHERE @CustomerID = CustomerID AND (PropertiesMask & @OnlyOnceCompleted) = @OnlyOnceCompleted  AND HistoryQuestionnaireResultID IS NOT NULL";
            DataContext.Database.ExecuteNonQuery(sql,
                DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("@OnlyOnceCompleted", DbType.Int16, QuestionnaireProperties.OnlyOnceCompleted));

            #region Update additional pathways
            // Per sequence, deletes every questionnaire of that sequence except the chosen one.
            // The two ID parameters are overwritten on each pass of the loop below.
            sql = "DELETE FROM _TVisitInfoQuestionnaires WHERE CustomerID = @customerID AND QuestionnaireID IN " +
                "( SELECT QuestionnaireID FROM _SequenceDetails WHERE SequenceID = @sequnceID AND QuestionnaireID <> @choiceQuestionnaireID)";
            // One parameter array is reused for every delete, and only the Value of elements 1 and
            // 2 changes between runs.
            DbParameter[] updateParams = new DbParameter[] { DataContext.Database.CreateParameter("@customerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("@sequnceID", DbType.Int32, 0),
                DataContext.Database.CreateParameter("@choiceQuestionnaireID", DbType.Int32, 0) }; //0 is valid ID for default this customer choices

            // Rows come grouped by sequence and in position order. Only sequence steps still
            // present in the visit table appear, each with the date of its history result or NULL.
            string infoSql = "SELECT SD.SequenceID, SD.QuestionnaireID, QR.ResultDate " +
                "FROM _SequenceDetails SD " +
                "INNER JOIN _TVisitInfoQuestionnaires VQ ON VQ.CustomerID = @customerID AND VQ.QuestionnaireID = SD.QuestionnaireID " +
                "LEFT JOIN _QuestionnaireResults QR ON QR.ID = VQ.HistoryQuestionnaireResultID " +
                "ORDER BY SD.SequenceID, SD.Position";
            // The data* variables hold the row just read, and the sequence* and override*
            // variables hold the state of the sequence being collected.
            int dataSequenceID, dataQuestionnaireID;
            DateTime? dataResultDate = null;
            int sequenceID = -1;
            // Holds the first questionnaire of the current sequence, which is the fallback choice
            // when no step after the newest result is found.
            int overrideQuestionnaireID = 0;
            DateTime? sequenceResultDate = null;
            // Stays NULL until the step that follows the newest result is seen, and that step
            // becomes the one kept.
            int? overrideChoiceQuestionnaireID = null;
            using (DbDataReader rInfo = DataContext.Database.ExecuteReader(infoSql,
                DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID)
                ))
            {
                sequenceID = -1;
                // The first row opens the first sequence. With no rows, sequenceID stays -1 and
                // the loop never runs.
                if (rInfo.Read())
                {
                    sequenceID = rInfo.GetInt32(0);
                    overrideQuestionnaireID = rInfo.GetInt32(1);
                    sequenceResultDate = rInfo.IsDBNull(2) ? (DateTime?)null : rInfo.GetDateTime(2);
                }

                // A row with no further data yields the -1 sentinel. This flushes the last
                // sequence and then ends the loop.
                while (sequenceID > 0)
                {
                    if (rInfo.Read())
                    {
                        dataSequenceID = rInfo.GetInt32(0);
                        dataQuestionnaireID = rInfo.GetInt32(1);
                        dataResultDate = rInfo.IsDBNull(2) ? (DateTime?)null : rInfo.GetDateTime(2);
                        // The first row of the same sequence read after a dated step becomes the
                        // choice. If the next row brings a newer date, the choice is reset to NULL
                        // below.
                        if (sequenceResultDate != null && overrideChoiceQuestionnaireID == null && dataSequenceID == sequenceID)
                        {
                            overrideChoiceQuestionnaireID = dataQuestionnaireID;
                        }
                    }
                    else
                    {
                        dataSequenceID = -1;
                        dataQuestionnaireID = -1;
                        dataResultDate = null;
                    }
                    // Example: sequence 5 has steps A, B and C, where only B has a result. Reading
                    // B sets the date and keeps the choice NULL, reading C makes C the choice, and
                    // the switch to the next sequence keeps C and deletes A and B.
                    if (sequenceID != dataSequenceID)
                    {//new sequence
                        if (overrideChoiceQuestionnaireID == null)
                        {
                            // If the newest result is on the last step, or no step has a result,
                            // no choice is set and the sequence restarts at its first
                            // questionnaire.
                            overrideChoiceQuestionnaireID = overrideQuestionnaireID;
                        }
                        //perform update
                        updateParams[1].Value = sequenceID;
                        updateParams[2].Value = overrideChoiceQuestionnaireID;
                        // The deletes run before the reader is disposed, so the database wrapper
                        // has to allow a command while a reader is still open.
                        DataContext.Database.ExecuteNonQuery(true, sql, updateParams);
                        overrideChoiceQuestionnaireID = null;
                        // The row that triggered the switch becomes the first step of the new
                        // sequence, including its result date.
                        overrideQuestionnaireID = dataQuestionnaireID;
                        sequenceResultDate = dataResultDate;
                        sequenceID = dataSequenceID;
                    }
                    else if (dataResultDate != null)
                    {
                        // With equal dates the later position wins, so a tie moves the choice past
                        // the later step.
                        if (sequenceResultDate == null || sequenceResultDate <= dataResultDate)
                        {
                            //newer result date
                            sequenceResultDate = dataResultDate;
                            overrideChoiceQuestionnaireID = null; //override this sequence
                        }
                    }
                }
            }

            // Runs once, after the loop of repeated deletes, to clear the commands cached by the
            // wrapper.
            DataContext.Database.ClearCachedCommands();
            #endregion
        }

        /// <summary>
        /// Setting values: a positive number names a product custom attribute, 0 uses product IDs,
        /// -1 uses LinkID and -2 uses Code. Any other negative value leaves the SQL empty and
        /// returns an empty list.
        /// </summary>
        internal static List<IRMap2Product> BuildSyraRixMapToProductID()
        {
            int mappingAttributeID = ApplicationContext.Current.GetSetting<int>("IRProductMappingAttributeID", false);
            int trainedAttributeID = ApplicationContext.Current.GetSetting<int>("IRProductTrainedAttributeID", false);

            CustomAttributeInfo attr = null, trainedAttr = null;
            DbParameter param = null, paramTrained = null;
            if (trainedAttributeID > 0)
            {
                trainedAttr = CustomAttributeInfo.GetByID(trainedAttributeID);
                // A missing attribute compares as not Product through the null-conditional
                // operator, so an unknown ID is treated like one with the wrong entity or type and
                // the trained flag is not used.
                if (trainedAttr?.Entity != CustomAttributeEntity.Product || trainedAttr?.Type != CustomAttributeType.Boolean)
                {
                    trainedAttr = null;
                }
                if (trainedAttr != null)
                {
                    paramTrained = DataContext.Database.CreateParameter("TrainedAttributeID", DbType.Int32, trainedAttr.ID);
                }
            }

            List<IRMap2Product> result = new List<IRMap2Product>();
            string sql = string.Empty;
            if (mappingAttributeID > 0)
            {//some custom attribute id
                attr = CustomAttributeInfo.GetByID(mappingAttributeID);
                // This also returns when GetByID finds nothing, because the null-conditional
                // comparison is then true.
                if (attr?.Entity != CustomAttributeEntity.Product)
                {
                    return result;
                }
                switch (attr.Type)
                {
                    case CustomAttributeType.Text:
                        sql = "SELECT [Value] AS MatchCode, ProductID FROM _ProductTextAttributes WHERE AttributeID = @AttributeID ";
                        break;
                    case CustomAttributeType.Integer:
                        // Integer values are cast to text so that every source gives a string
                        // MatchCode, which the reader reads with GetString.
                        sql = "SELECT CAST([Value] AS nvarchar(32)) AS MatchCode, ProductID FROM _ProductIntAttributes WHERE AttributeID = @AttributeID ";
                        break;
                    default:
                        return result;
                }
                param = DataContext.Database.CreateParameter("AttributeID", DbType.Int32, attr.ID);
            }
            else
            { //as 0, -1 or -2
                switch (mappingAttributeID)
                {
                    case 0:
                        sql = "SELECT CAST([ID] AS nvarchar(32)) AS MatchCode, ID AS ProductID FROM _Products";
                        break;
                    case -1:
                        sql = "SELECT LinkID AS MatchCode, ID  AS ProductID FROM _Products WHERE LinkID IS NOT NULL";
                        break;
                    case -2:
                        sql = "SELECT Code AS MatchCode, ID AS ProductID FROM _Products WHERE Code IS NOT NULL";
                        break;
                }
            }
            if (!string.IsNullOrEmpty(sql))
            {
                if (paramTrained != null)
                {
                    // The mapping query is wrapped as a subquery so that each match code gets the
                    // product's trained bit. A product with no bit row is read as false.
                    string r2procSql = "SELECT MatchCode, M.ProductID, PBA.Value FROM (" + sql +
                        ") M LEFT JOIN _ProductBitAttributes PBA ON PBA.AttributeID = @TrainedAttributeID AND PBA.ProductID = M.ProductID";
                    using (DbDataReader r2 = DataContext.Database.ExecuteReader(r2procSql, param, paramTrained))
                    {
                        while (r2.Read())
                        {
                            string mc = r2.GetString(0);
                            int pid = r2.GetInt32(1);
                            bool ps = r2.IsDBNull(2) ? false : r2.GetBoolean(2);
                            result.Add(new IRMap2Product(mc, pid, ps));
                        }
                    }
                }
                else
                {
                    using (DbDataReader r2 = DataContext.Database.ExecuteReader(sql, param))
                    {
                        while (r2.Read())
                        {
                            string mc = r2.GetString(0);
                            int pid = r2.GetInt32(1);
                            // Without a valid trained attribute, every mapped product is flagged
                            // true.
                            const bool ps = true;
                            result.Add(new IRMap2Product(mc, pid, ps));
                        }
                    }
                }
                // Sorted only when a query ran. The early returns hand back an empty, unsorted
                // list.
                result.Sort(IRMap2Product.SortComparison);
            }
            return result;
        }


        /// <summary>
        /// Keys are questionnaire IDs. Each value is the history result chosen during preparation,
        /// either the questionnaire's own result or one recorded under its previous questionnaire.
        /// </summary>
        public SortedList<int, QuestionnaireResult> GetDictionaryHistoryQuestionnaireResults(int customerID)
        {
            SortedList<int, QuestionnaireResult> result = new SortedList<int, QuestionnaireResult>();
            string strh = QuestionnaireResult.GetSelectQuery() + "WHERE ID IN (SELECT HistoryQuestionnaireResultID FROM _TVisitInfoQuestionnaires WHERE CustomerID = @customerID) ORDER BY QuestionnaireID";
            using (IDataReader r = DataContext.Database.ExecuteReader(strh, DataContext.Database.CreateParameter("CustomerID", DbType.Int32, customerID)))
            {
                while (r.Read())
                {
                    QuestionnaireResult qr = QuestionnaireResult.CreateNew(r);
                    // SortedList.Add throws ArgumentException if two loaded results share a
                    // QuestionnaireID.
                    result.Add(qr.QuestionnaireID, qr);
                }
            }
            using (DbDataReader r = DataContext.Database.ExecuteReader("SELECT QuestionnaireID, PrevQuestionnaireID, HistoryQuestionnaireResultID FROM _TVisitInfoQuestionnaires" +
                " WHERE CustomerID = @customerID AND PrevQuestionnaireID IS NOT NULL AND HistoryQuestionnaireResultID IS NOT NULL ",
                DataContext.Database.CreateParameter("CustomerID", DbType.Int32, customerID)))
            {
                while (r.Read())
                {
                    // Example: questionnaire 12 has PrevQuestionnaireID 7 and history result 40,
                    // which was recorded for questionnaire 7. If 12 has no key yet, key 12 is
                    // added pointing to result 40.
                    int qid = r.GetInt32(0), prvQid = r.GetInt32(1), hrqId = r.GetInt32(2);
                    if (!result.ContainsKey(qid))
                    {
                        // Only results already loaded by the first query are searched, so the same
                        // result object can end up under two keys.
                        QuestionnaireResult qr2 = System.Linq.Enumerable.FirstOrDefault(result.Values, (p) => p.ID == hrqId);
                        if (qr2 != null && qr2.QuestionnaireID == prvQid)
                        {
                            result.Add(qid, qr2);
                        }
                    }
                }
            }
            return result;
        }

        public void DeleteGroupResultInfo()
        {
            // Clears the whole table with no customer filter.
            DataContext.Database.ExecuteNonQuery("DELETE FROM _TLeafGroupResultInfo");
        }


        private const string _prepareSQL = @"INSERT INTO _QuestionValueResults ( QuestionnaireResultID, QuestionnaireID, QuestionnaireClassID, LeafGroupID, GroupSourceID, GroupSourceType, QuestionID, SourceID, SourceType, ValueResponse)
SELECT QR.ID, 
       C.ID,
       C.QuestionnaireClassID,
       R.QuestionnaireGroupID, 
       G.SourceID,
       G.SourceType,
       R.QuestionID,
       Q.SourceID,
       Q.SourceType,
CASE WHEN AC.Type = 1/*integer*/ THEN CAST(R.Response AS INT)
     WHEN AC.Type = 2/*real*/ THEN CAST(R.Response AS REAL) / 100
     WHEN AC.Type = 4 /*list*/ THEN COALESCE(RA.Value, 0)
     WHEN AC.Type in (5,6,7) /*check*/ THEN COALESCE(RA.Value, 0)
     WHEN AC.Type in (8,9,10) /*radio*/ THEN COALESCE(RA.Value, 0)
ELSE 0 
END As ValueResponse
FROM _QuestionnaireResults QR
INNER JOIN _Questionnaires C 
    ON C.ID = QR.QuestionnaireID
INNER JOIN _GroupResults GR 
    ON GR.QuestionnaireResultID = QR.ID 
    AND GR.[Delete] = 0
INNER JOIN _QuestionnaireGroups G ON        
    G.ID = GR.QuestionnaireGroupID
INNER JOIN _QuestionResults R ON 
    R.QuestionnaireResultID = QR.ID AND
    R.QuestionnaireGroupID = GR.QuestionnaireGroupID AND
    R.[Delete] = 0 AND R.[Response] != @deletedMarkResponse  
INNER JOIN _Questions Q 
    ON Q.ID = R.QuestionID
INNER JOIN _AnswerClasses AC 
    ON AC.ID = Q.AnswerclassID
LEFT JOIN _Answers RA ON 
    AC.Type in (4,5,6,7,8,9,10) AND
    RA.AnswerClassID = AC.ID AND    
    RA.ID = CAST(R.Response AS INT) ";
    }
}
