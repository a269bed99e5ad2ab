/*
 * Saves a visit's questionnaire answers into stored result rows, and derives counts, summary
 * tables and KPI values from those rows. UpdateSourceIDQuestionResponses pairs incoming
 * source-keyed responses with questions and walks them one group at a time. For each group it
 * either flags the group and its question results deleted, or hands each answer to
 * InternalSaveSingleResponse, which reduces a question to one stored row. CopyQuestionnaireResults
 * copies question and group results between two questionnaire results, prunes empty groups and
 * orphan question results, and can then mark default answers of products carrying a boolean
 * attribute. The remaining methods run SQL over the _-prefixed tables to count uncompleted
 * questionnaires, rebuild _QuestionValueResults and _SummaryPhotoPresences, and compute KPI
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;

using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Utils;


namespace Fenrovo.Taltedex.Business.Data
{
    partial class QuestionnaireManager : TaltedexManager, IQuestionnaireManager
   {

#region Internal methods
        /// <summary>
        /// Returns the number of mapped response/question pairs, not the number of rows written. It
        /// returns 0 when nothing maps, or when no result exists yet and every mapped response is
        /// empty. Setting deleteOther is only passed on to BuildSourceResponseQuestion.
        /// </summary>
        int UpdateSourceIDQuestionResponses(Visit visit, int questionnaireID, List<SourceIDResponse> questionResponses, AnswerClass answerClass, bool deleteOther = false)
        {
            List<SourceID2Question> map = this.GetMapSourceID2Questions(questionnaireID, answerClass);
            // Each pair holds the mapped question in First and the incoming response in Second;
            // Second may be null, as the checks below allow for.
            List<Pair<SourceID2Question, SourceIDResponse>> models = BuildSourceResponseQuestion(map, questionResponses, deleteOther);
            bool clearDefaultResponse = false;
            if (models.IsNullOrEmpty())
            {
                return 0;
            }

            // Sorting groups equal GroupID values into contiguous runs, which the outer loop
            // depends on. The BinarySearch below also needs each run sorted by the same ordering,
            // so this must come before both.
            models.Sort(OrderByGroupIDAndQuestion);

            QuestionnaireResult questionnaireResult = QuestionnaireResult.GetByVisitIDAndQuestionnaireID(visit.ID, questionnaireID);
            if (questionnaireResult == null)
            {
                // controllo se è un file "vuoto"
                if (!models.Any(p => !string.IsNullOrEmpty(p.Second?.Response)))
                {
                    return 0;
                }
            }

            if (questionnaireResult == null)
            {
                // A result row is created only after the check above has found at least one
                // non-empty response.
                questionnaireResult = this.GetOrCreateQuestionnaireResult(visit, questionnaireID);
            }
            int questionnaireResultId = questionnaireResult.ID;
            GroupResult groupResult = null;
            SortedList<int, List<QuestionResult>> questionsResult = null;

            // Wraps the same ordering used by Sort, so that BinarySearch compares entries the same
            // way the list was sorted.
            var comparerPairSourceIDQuestion = Comparer<Pair<SourceID2Question, SourceIDResponse>>.Create(OrderByGroupIDAndQuestion);

            // Walks the list one group run at a time: index0 marks the start of the run and the
            // inner loop leaves index one past its end, so the next run starts there. With group
            // IDs [5,5,7], the first pass covers 0..1 and the second covers 2.
            for (int index0 = 0, index = 0; index0 < models.Count; index0 = index)
            {
                int responses = 0;
                int curGroupID = models[index0].First.GroupID;
                // Counts the non-empty responses in the current run; this count decides whether
                // the group is created, kept or deleted.
                for (index = index0; index < models.Count && models[index].First.GroupID == curGroupID; index++)
                {
                    if (models[index].Second != null && !string.IsNullOrEmpty(models[index].Second.Response))
                    {
                        responses++;
                    }
                }

                // se l'utente non ha specificato alcun valore e il gruppo non esiste, passa al successivo
                groupResult = GroupResult.GetByGroupID(questionnaireResultId, curGroupID);

                // A group with at least one answer is fetched or created through the questionnaire
                // result, even when its stored row is flagged deleted.
                if (responses > 0 && (groupResult == null || groupResult.Delete))
                {
                    groupResult = questionnaireResult.GetOrCreateGroupResult(curGroupID);
                }

                // Skips the group when nothing is stored and nothing was answered, or when the
                // group is marked deleted and nothing revives it.
                if (groupResult == null || groupResult.Delete)
                {
                    continue;
                }
                // Stored question results for this group, keyed by question ID, with possibly
                // several rows per question.
                questionsResult = this.GetGroupQuestionResults(questionnaireResultId, curGroupID);
                bool deleteGroupResult = false;

                // A group with no answers and no pictures is deleted unless a stored question
                // keeps a non-empty response that the incoming pairs do not cover. Example: stored
                // Q1="3" and Q2="", incoming Q1 empty: both are skipped and the group is deleted.
                // If Q3="x" is stored and not incoming, the group is kept.
                if (responses == 0 && groupResult.Pictures == 0)
                {
                    deleteGroupResult = true;
                    // Length of the current run, so that BinarySearch only looks inside this
                    // group's slice of models.
                    int countQuestion = index - index0;
                    // A probe entry: GroupID is fixed to the run, and QuestionID is set for each
                    // stored question before each search.
                    SourceID2Question model = new SourceID2Question { GroupID = curGroupID, QuestionID = 0, SourceID = 0 };
                    Pair<SourceID2Question, SourceIDResponse> searchPair = new Pair<SourceID2Question, SourceIDResponse>(model, null);
                    foreach (List<QuestionResult> questionResultList in questionsResult.Values)
                    {
                        // Every list in questionsResult belongs to one question, so its first
                        // element gives the question ID.
                        model.QuestionID = questionResultList[0].QuestionID;
                        // A negative result means the stored question has no incoming pair in this
                        // group.
                        int index1 = models.BinarySearch(index0, countQuestion, searchPair, comparerPairSourceIDQuestion);
                        if (index1 < 0)
                        {
                            if (string.IsNullOrEmpty(questionResultList[0].Response))
                            {
                                continue;
                            }
                            else
                            {
                                deleteGroupResult = false;
                                break;
                            }
                        }
                        if (!string.IsNullOrEmpty(models[index1].Second?.Response))
                        {
                            deleteGroupResult = false;
                            break;
                        }
                    }
                }

                // Deletion only flags rows: each question result and then the group is saved with
                // Delete set, and nothing is removed from the tables.
                if (deleteGroupResult)
                {
                    foreach (List<QuestionResult> questionResultList in questionsResult.Values)
                    {
                        foreach (QuestionResult questionResult in questionResultList)
                        {
                            questionResult.Delete = true;
                            QuestionResult.Save(questionResult);
                        }
                    }
                    groupResult.Delete = true;
                    groupResult = GroupResult.Save(groupResult);
                }
                else
                {
                    // Every incoming pair in the run is saved, including empty ones;
                    // InternalSaveSingleResponse turns an empty response into a deletion of the
                    // existing row. prevQuestionResults is null when the question has no stored
                    // rows. clearDefaultResponse stays false in this method, so the
                    // deleted-response marker is never written from here.
                    for (int index1 = index0; index1 < index; index1++)
                    {
                        string response = models[index1].Second?.Response;
                        int questionID = models[index1].First.QuestionID;
                        List<QuestionResult> prevQuestionResults = null;
                        questionsResult.TryGetValue(questionID, out prevQuestionResults);
                        this.InternalSaveSingleResponse(groupResult, questionID, response, true, prevQuestionResults, clearDefaultResponse);
                    }
                }
            }
            return models.Count;
        }

        /// <summary>
        /// Reduces a question's stored rows to one row holding the new response. With no prior
        /// rows, a row is created only for a non-empty response, or for the deleted-response marker
        /// when clearDefaultResponse is set. Otherwise the newest row is reused and any older ones
        /// are flagged deleted. fromIR is copied to the IR flag of every row that gets saved.
        /// </summary>
        void InternalSaveSingleResponse(GroupResult groupResult, int questionID, string response, bool fromIR, List<QuestionResult> prevQuestionResults, bool clearDefaultResponse = false)
        {
            QuestionResult questionResult = null;


            // When nothing is stored and the response is empty without clearDefaultResponse,
            // nothing is written and questionResult stays null.
            if (prevQuestionResults.IsNullOrEmpty())
            {
                if (!string.IsNullOrEmpty(response))
                {
                    questionResult = QuestionResult.CreateNew(groupResult.QuestionnaireResultID, groupResult.QuestionnaireGroupID, questionID, response);
                    questionResult.IR = fromIR;
                    questionResult = QuestionResult.Save(questionResult);
                }
                else if (clearDefaultResponse)
                {
                    questionResult = QuestionResult.CreateNew(groupResult.QuestionnaireResultID, groupResult.QuestionnaireGroupID, questionID, QuestionResult.DeletedResponseValue);
                    questionResult.IR = fromIR;
                    questionResult = QuestionResult.Save(questionResult);
                }
            }
            else
            {
                if (prevQuestionResults.Count > 1)
                {
                    // Orders newest first so that index 0 is the row to keep. Example: IDs [4,9,6]
                    // become [9,6,4]; rows 4 and 6 are blanked and flagged deleted, and row 9 is
                    // reused. ToList makes a new list, so from here on the removals, Clear and Add
                    // act on that copy and not on the caller's list.
                    prevQuestionResults = prevQuestionResults.OrderByDescending(p => p.ID).ToList();
                    for (int index = prevQuestionResults.Count - 1; index >= 1; index--)
                    {
                        questionResult = prevQuestionResults[index];
                        questionResult.Response = string.Empty;
                        questionResult.Delete = true;
                        questionResult.IR = fromIR;
                        QuestionResult.Save(questionResult);
                        prevQuestionResults.RemoveAt(index);
                    }
                }
                questionResult = prevQuestionResults[0];
                // The list is emptied and later receives the saved instance, so after the call it
                // holds exactly the current row.
                prevQuestionResults.Clear();

                // A non-empty response overwrites the row and clears its delete flag. With
                // clearDefaultResponse, the row stores the deleted-response marker and stays live.
                // Otherwise the row is blanked and flagged deleted.
                if (!string.IsNullOrEmpty(response))
                {
                    questionResult.Response = response;
                    questionResult.Delete = false;
                }
                else if (clearDefaultResponse)
                {
                    questionResult.Response = QuestionResult.DeletedResponseValue;
                    questionResult.Delete = false;
                }
                else
                {
                    questionResult.Response = string.Empty;
                    questionResult.Delete = true;
                }
                questionResult.IR = fromIR;
                questionResult = QuestionResult.Save(questionResult);
            }
            // prevQuestionResults is null when the caller had no stored list, so there is nothing
            // to update then.
            if (prevQuestionResults != null && questionResult != null)
            {
                prevQuestionResults.Add(questionResult);
            }

        }

        /// <summary>
        /// Does nothing if either result is null. Question results are copied before group results.
        /// The pruning of empty groups and orphan question results runs after both copies, so it
        /// sees the final destination state.
        /// </summary>
        public void CopyQuestionnaireResults(QuestionnaireResult source, QuestionnaireResult destination, bool excludeIRTrainedProducts)
        {
            if (source == null || destination == null)
            {
                return;
            }
            CustomAttributeInfo customAttribute = null;
            if (excludeIRTrainedProducts)
            {
                // The attribute ID comes from the IRProductTrainedAttributeID setting. Only a
                // Boolean attribute is accepted; any other type turns the trained-product step
                // off.
                customAttribute = CustomAttributeInfo.GetByID(ApplicationContext.Current.GetSetting<int>("IRProductTrainedAttributeID"));
                if (customAttribute != null && customAttribute.Type != CustomAttributeType.Boolean)
                {
                    customAttribute = null;
                }
            }
            this.CopyQuestionResults(source, destination, customAttribute);
            this.CopyGroupResults(source, destination);
            this.DeleteEmptyGroupResults(destination);
            this.DeleteOrphanQuestionResults(destination);
            if (customAttribute != null)
            {
                this.DeleteTrainedIRDefaultResponses(destination, customAttribute);
            }
        }

        /// <summary>
        /// Writes the deleted-response marker for each question tied to a product that has the
        /// trained attribute set to 1, so that its answer class default no longer applies.
        /// </summary>
        void DeleteTrainedIRDefaultResponses(QuestionnaireResult result, CustomAttributeInfo excludeTrainedAttribute)
        {
            AnswerClass answerClass = result.Questionnaire.GetIRAnswerClass();
            // Returns early only when the questionnaire has an IR answer class without a default
            // answer. A null class falls through, and the first row then loads its own class.
            if (answerClass != null && answerClass.DefaultAnswer == null)
            {
                return;
            }
            // One row per question in each leaf group that has a group result in this
            // questionnaire result, restricted to rows whose SourceID is a product with the
            // attribute value 1. QR.ID is null when the question has no stored result.
            string sql = @"SELECT GR.QuestionnaireGroupID, Q.ID, Q.AnswerClassID, QR.ID FROM _GroupResults GR
INNER JOIN _LeafGroups LG ON 
    GR.QuestionnaireResultID = @QuestionnaireResultID AND 
    GR.QuestionnaireGroupID = LG.LeafGroupID
INNER JOIN _QuestionnaireGroupQuestionLks QGQL ON 
    LG.QuestionnaireID = QGQL.QuestionnaireID AND 
    LG.GroupID = QGQL.QuestionnaireGroupID
INNER JOIN _Questions Q ON 
    QGQL.QuestionID = Q.ID
LEFT JOIN _QuestionResults QR ON
    GR.QuestionnaireResultID = QR.QuestionnaireResultID AND 
    GR.QuestionnaireGroupID = QR.QuestionnaireGroupID AND 
    Q.ID = QR.QuestionID
WHERE SourceID IN(SELECT ProductID FROM _ProductBitAttributes WHERE AttributeID = @TrainedAttributeID AND Value = 1) ";
            int groupID, questionId, answerClassId;
            AnswerClass curAnswerClass = answerClass;
            QuestionResult questionResult = null;
            using (IDataReader reader = DataContext.Database.ExecuteReader(sql,
                DataContext.Database.CreateParameter("QuestionnaireResultID", DbType.Int32, result.ID),
                DataContext.Database.CreateParameter("TrainedAttributeID", DbType.Int32, excludeTrainedAttribute.ID)
                ))
            {
                while (reader.Read())
                {
                    groupID = reader.GetInt32(0);
                    questionId = reader.GetInt32(1);
                    answerClassId = reader.GetInt32(2);
                    // Keeps the last loaded answer class and reloads only when the class ID
                    // changes, so consecutive rows with the same class skip the lookup.
                    if (curAnswerClass == null || answerClassId != curAnswerClass.ID)
                    {
                        curAnswerClass = AnswerClass.GetByID(answerClassId);
                    }
                    if (curAnswerClass != null && curAnswerClass.DefaultAnswer != null)
                    {
                        questionResult = null;
                        // No stored row: a new row holding the marker is created.
                        if (reader.IsDBNull(3))
                        {
                            questionResult = QuestionResult.CreateNew(result.ID, groupID, questionId, QuestionResult.DeletedResponseValue);
                        }
                        else
                        {
                            questionResult = QuestionResult.GetByID(reader.GetInt32(3));
                            if (questionResult != null)
                            {
                                // A row that already holds the marker is left alone. Any other row
                                // is overwritten with the marker, undeleted and has its IR flag
                                // cleared.
                                if (questionResult.IsDeletedResponseValue())
                                {
                                    questionResult = null;
                                }
                                else
                                {
                                    questionResult.Response = QuestionResult.DeletedResponseValue;
                                    questionResult.Delete = false;
                                    questionResult.IR = false;
                                }
                            }
                        }
                        if (questionResult != null)
                        {
                            QuestionResult.Save(questionResult);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the distinct answer class IDs of the group's questions whose StatusMask contains
        /// every Active bit. The list is empty when there are none.
        /// </summary>
        public IList<int> GetQuestionnaireGroupAllAnswerClassIDs(int questionnaireID, int groupID)
        {
            List<int> answerClassIDs = new List<int>();
            string sql = @"SELECT DISTINCT _Questions.AnswerClassID FROM _QuestionnaireGroupQuestionLks
                            INNER JOIN _Questions ON _Questions.ID = _QuestionnaireGroupQuestionLks.QuestionID
                            WHERE QuestionnaireID = @questionnaireID AND QuestionnaireGroupID = @groupID AND ([_Questions].[StatusMask] & @statusMask = @statusMask)";
            DbParameter[] parameters = new DbParameter[] { DataContext.Database.CreateParameter("@questionnaireID", DbType.Int32, questionnaireID),
                                                           DataContext.Database.CreateParameter("@groupID", DbType.Int32, groupID),
                                                           DataContext.Database.CreateParameter("@statusMask", DbType.Byte, StatusMaskFlags.Active)};
            using (DbDataReader reader = DataContext.Database.ExecuteReader(sql, parameters))
            {
                while (reader.Read())
                {
                    answerClassIDs.Add(reader.GetInt32(0));
                }
            }
            return answerClassIDs;

        }

        /// <summary>
        /// Counts the questionnaires linked to the customer whose Mandatory value is among
        /// importances and that have no result for the visit with at least one group result not
        /// flagged deleted. When the visit has IR pictures, IR questionnaires of a listed
        /// importance that pass IsAllQuestionsFromIRTrained are also left out of the count.
        /// </summary>
        public int GetUncompletedQuestionnairesCount(int customerID, int visitID, MerchandisingImportance[] importances)
        {
            bool hasIRResults = PictureResultInfo.GetCountIRPerVisit(visitID) > 0;
            List<int> questionnaireIDs = null;
            if (hasIRResults)
            {
                questionnaireIDs = new List<int>();
                foreach (int questionnaireID in DataContext.Database.ExecuteList<int>(
                    "SELECT QuestionnaireID FROM  _TVisitInfoQuestionnaires WHERE CustomerID = @CustomerID",
                    DataContext.Database.CreateParameter("CustomerID", DbType.Int32, customerID)))
                {
                    Questionnaire questionnaire = Questionnaire.GetByID(questionnaireID);
                    if (questionnaire.PropertiesMask.HasFlag(QuestionnaireProperties.IR)
                        &&
                        importances.Contains(questionnaire.Importance)
                        &&
                        this.IsAllQuestionsFromIRTrained(questionnaire.ID)
                        )
                    {
                        questionnaireIDs.Add(questionnaire.ID);
                    }
                }

            }
            string query = @"SELECT COUNT(Q.ID) FROM _Questionnaires Q
                    INNER JOIN _TVisitInfoQuestionnaires VQ ON VQ.CustomerID = @CustomerID AND VQ.QuestionnaireID = Q.ID
                    WHERE Q.Mandatory in (" + TypeHelper.GetValuesList(importances) + ") AND Q.ID NOT IN ";
            query += "(SELECT QR.QuestionnaireID FROM _QuestionnaireResults QR INNER JOIN _GroupResults GR ON GR.QuestionnaireResultID = QR.ID AND [Delete] = 0 WHERE QR.VisitID = @VisitID) ";
            if (questionnaireIDs != null && questionnaireIDs.Count > 0)
            {
                query += " AND Q.ID NOT IN (" + string.Join(", ", questionnaireIDs) + ")";
            }

            return DataContext.Database.ExecuteScalar<int>(query,
                DataContext.Database.CreateParameter("CustomerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("VisitID", DbType.Int32, visitID));
        }

        /// <summary>
        /// Empties _QuestionValueResults entirely and refills it for one day, using the date part
        /// only, optionally limited to one customer. The deleted-response marker is passed as a
        /// parameter so the statement can use it.
        /// </summary>
        public void PrepareQuestionValueResults(DateTime resultDate, int? customerID)
        {
            DataContext.Database.ExecuteNonQuery("DELETE FROM _QuestionValueResults");
            string sql = _prepareSQL + (customerID.HasValue ? " WHERE QR.CustomerID = @customerID AND Date(QR.ResultDate) = Date(@resultDate)" : " WHERE Date(QR.ResultDate) = Date(@resultDate)");
            DbCommand cmd = DataContext.Database.CreateSqlStringCommand(sql);
            if (customerID.HasValue)
            {
                cmd.Parameters.Add(DataContext.Database.CreateParameter("@customerID", DbType.Int32, customerID));
            }
            cmd.Parameters.Add(DataContext.Database.CreateParameter("@resultDate", DbType.Date, resultDate.Date));
            cmd.Parameters.Add(DataContext.Database.CreateParameter("@deletedMarkResponse", DbType.String, QuestionResult.DeletedResponseValue));
            DataContext.Database.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Clears the summary rows for this result's questionnaire only, then refills them. Returns
        /// the number of inserted rows.
        /// </summary>
        public int PrepareSummaryPhotoPresence(QuestionnaireResult result)
        {

            DataContext.Database.ExecuteNonQuery("DELETE FROM _SummaryPhotoPresences WHERE QuestionnaireID = @questionnaireID",
                DataContext.Database.CreateParameter("questionnaireID", DbType.Int32, result.QuestionnaireID));
            return PrepareSummaryPhotoPresence(result.CustomerID, result.QuestionnaireID, result.ID);
        }

        /// <summary>
        /// Clears the whole summary table once, then inserts the rows for each result and returns
        /// the total count inserted.
        /// </summary>
        public int PrepareSummaryPhotoPresence(IList<QuestionnaireResult> results)
        {
            int returnValue = 0;
            DataContext.Database.ExecuteNonQuery("DELETE FROM _SummaryPhotoPresences");
            foreach (QuestionnaireResult result in results)
            {
                returnValue += this.PrepareSummaryPhotoPresence(result.CustomerID, result.QuestionnaireID, result.ID);
            }
            return returnValue;
        }

        int PrepareSummaryPhotoPresence(int customerID, int questionnaireID, int questionnaireResultID)
        {
            // Inserts one row per photo-presence mapping whose list item is linked to the customer
            // and whose group source matches a group of the questionnaire. Presence is 1 only when
            // a group result not flagged deleted exists and the stored response equals the mapped
            // answer ID. Pictures is 0 when there is no group result, and Response is the answer
            // name matched on QR.Response.
            string sql =
@"
INSERT INTO _SummaryPhotoPresences (QuestionnaireID, QuestionnaireGroupID, GroupName, Question, Response, Presence, Pictures )
SELECT 
    QG.QuestionnaireID,
    QG.ID,
    QG.Name,
    coalesce(Q.ShortName, Q.Name) as Question,
    A.Name as Response,
    case 
         when GR.ID IS NULL THEN 0
         when QR.QuestionID IS NULL THEN 0
         when QR.Response = Map.AnswerID THEN 1 
         else 0
    end AS Presence,
    coalesce(GR.Pictures, 0) as Pictures
FROM _PhotoPresenceMap Map
INNER JOIN _CustomerListItemLinks List ON
      List.AttributeID = Map.AttributeID AND
      List.CustomerID = @customerID AND
      List.ListItemID = Map.ListItemID
 INNER JOIN _QuestionnaireGroups QG ON 
      QG.QuestionnaireID = @questionnaireID AND
      QG.SourceID = Map.GroupSourceID
 INNER JOIN _Questions Q ON 
      Q.ID = Map.QuestionID 
 LEFT JOIN _GroupResults GR ON 
      GR.QuestionnaireResultID = @questionnaireResultID AND
      GR.QuestionnaireGroupID = QG.ID AND
      GR.[Delete] = 0
 LEFT JOIN _QuestionResults QR ON 
      QR.QuestionnaireResultID = @questionnaireResultID AND
      QR.QuestionnaireGroupID = QG.ID AND
      QR.QuestionID = Map.QuestionID AND
      QR.[Delete] = 0  
 LEFT JOIN _Answers A ON 
      A.ID = QR.Response AND
      A.AnswerClassID = Q.AnswerClassID";
            return DataContext.Database.ExecuteNonQuery(sql,
                DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("questionnaireID", DbType.Int32, questionnaireID),
                DataContext.Database.CreateParameter("questionnaireResultID", DbType.Int32, questionnaireResultID)
                );
        }

        public bool HasSummaryPhotoPresence(int customerID, int questionnaireID)
        {
            // Uses the same inner joins as the insert above without the result joins. Since the
            // left joins there drop no rows, a positive count means an insert for this customer
            // and questionnaire would add at least one row.
            string sql = @"SELECT Count(*) FROM _PhotoPresenceMap Map
                INNER JOIN _CustomerListItemLinks List ON
                      List.AttributeID = Map.AttributeID AND
                      List.CustomerID = @customerID AND
                      List.ListItemID = Map.ListItemID
                INNER JOIN _QuestionnaireGroups QG ON 
                      QG.QuestionnaireID = @questionnaireID AND
                      QG.SourceID = Map.GroupSourceID
                INNER JOIN _Questions Q ON 
                      Q.ID = Map.QuestionID";
            int? count = DataContext.Database.ExecuteScalar<int?>(sql,
                DataContext.Database.CreateParameter("@customerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("@questionnaireID", DbType.Int32, questionnaireID));
            // A null count is treated as no rows.
            return count.HasValue && count.Value > 0;
        }



        public List<CustomerInfo> GetCustomersWithKPIs(DateTime date)
        {

            List<CustomerInfo> customers = new List<CustomerInfo>();

            // Selects customers with at least one result on the date, compared by date part, for a
            // questionnaire whose class has a KPI.
            string sql = CustomerInfo.GetSelectQuery() + "WHERE _Customers.ID IN (SELECT DISTINCT CustomerID FROM _QuestionnaireResults QR INNER JOIN _Questionnaires Q ON QR.QuestionnaireID = Q.ID INNER JOIN _KPIs K ON K.QuestionnaireClassID = Q.QuestionnaireClassID WHERE Date(QR.ResultDate) = Date(@resultDate))";

            using (DbDataReader reader = DataContext.Database.ExecuteReader(sql, DataContext.Database.CreateParameter("@resultDate", DbType.DateTime, date.Date)))
            {
                while (reader.Read())
                {
                    customers.Add(CustomerInfo.CreateNew(reader));
                }
            }

            return customers;
        }


        /// <summary>
        /// Each row pairs a KPI with one of the customer's results for that day, ordered by KPI ID.
        /// KPIs missing from listKpiInfos are skipped. When a KPI matches several results, the
        /// later row overwrites the earlier value. KPIs without a computable value get no entry.
        /// </summary>
        public IDictionary<int, decimal> GetKPIResults(List<KPIInfo> listKpiInfos, int customerID, DateTime resultDate)
        {
            string sql = "SELECT K.ID, QR.ID FROM _QuestionnaireResults QR INNER JOIN _Questionnaires Q ON QR.QuestionnaireID = Q.ID INNER JOIN _KPIs K ON K.QuestionnaireClassID = Q.QuestionnaireClassID WHERE CustomerID = @customerID " +
                "AND Date(QR.ResultDate) = Date(@resultDate) ORDER BY K.ID";
            DbParameter[] parameters = new DbParameter[] { DataContext.Database.CreateParameter("@customerID",DbType.Int32, customerID),
                                                           DataContext.Database.CreateParameter("@ResultDate",DbType.Date, resultDate.Date)};

            IDictionary<int, decimal> results = new Dictionary<int, decimal>();
            decimal? currentValue;
            using (DbDataReader reader = DataContext.Database.ExecuteReader(sql, parameters))
            {
                while (reader.Read())
                {
                    int kpiID = reader.GetInt32(0);
                    int questionnaireResultID = reader.GetInt32(1);
                    KPIInfo kpiInfo = listKpiInfos.FirstOrDefault(p => p.ID == kpiID);
                    if (kpiInfo != null)
                    {
                        if (kpiInfo.Code == "OSA")
                        {
                            // The result ID is held here first as the input to
                            // GetCountListedProducts below.
                            int? countListedProducts = questionnaireResultID;
                            int? countOOSProducts;
                            int? lastQuestionnaireResultID = this.GetLastQuestionnaireResult(14, customerID, resultDate);
                            // If no last result is found, both counts become null and the OSA KPI
                            // is left out.
                            if (countListedProducts == null || lastQuestionnaireResultID == null)
                            {

                                countListedProducts = null;
                                countOOSProducts = null;
                            }
                            else
                            {
                                countListedProducts = GetCountListedProducts(countListedProducts.Value);
                                countOOSProducts = GetCountOOSProducts(questionnaireResultID, lastQuestionnaireResultID.Value);
                            }
                            if (countListedProducts != null && countListedProducts != 0
                                && countOOSProducts != null)
                            {
                                // The ratio of listed products not out of stock: 40 listed and 6
                                // out of stock give (40-6)/40 = 0.85. Converting to decimal first
                                // avoids integer division, which would give 0. A listed count of 0
                                // skips the KPI.
                                results[kpiID] = Convert.ToDecimal(countListedProducts.Value - countOOSProducts.Value) / countListedProducts.Value;
                            }
                        }
                        else
                        {
                            // Every other KPI is computed from this result by GetKpiValue; a null
                            // value adds no entry.
                            currentValue = this.GetKpiValue(kpiInfo, questionnaireResultID);
                            if (currentValue != null)
                            {
                                results[kpiID] = currentValue.Value;
                            }
                        }
                    }

                }
            }
            return results;
        }
#endregion
    }
}
