/*
 * Fills shelf-count answers on a visit's questionnaire results and copies or prunes questionnaire
 * result rows in the database. The answers come from summing the visit's shelf-space answers for
 * the products mapped to each shelf-count question. UpdateNoOfShelfResponses walks two queries
 * sorted on the same key in step, so both must stay ordered alike. AddNoOfShelfResponses writes
 * every computed sum straight through. The copy helpers reserve a block of IDs from DbCounter and
 * derive each new row's ID from the source row's LUID, and the question details copy finds the new
 * rows again through that same mapping. The delete helpers prune group results without answers or
 * default-answer questions and question results without a group result, and the last method opens
 * a history reader filtered by an application setting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Business.Data
{
    internal partial class QuestionnaireManager : TaltedexManager, IQuestionnaireManager
    {
        /// <summary>
        /// Recomputes shelf-count answers for a visit. With a questionnaire ID only that
        /// questionnaire's mapped questions are handled; otherwise every questionnaire planned for
        /// the visit's customer is. A question with a sum gets the scaled sum. A question without
        /// one, in a group that is already open or still has sums, gets an empty response over any
        /// existing answer. For a group the sums have passed entirely, the group's leaf group
        /// results are deleted from an existing questionnaire result.
        /// </summary>
        public void UpdateNoOfShelfResponses(Visit visit, int? nosQuestionnaireID, List<int> shelfSpaceQuestionnairesID)
        {
            // Without a questionnaire ID, the shelf-count questionnaires planned for the visit's
            // customer are taken.
            string nosFilter = nosQuestionnaireID.HasValue ? "QuestionnaireID = @QuestionnaireID " : "QuestionnaireID IN (SELECT QuestionnaireID FROM _TVisitInfoQuestionnaires WHERE CustomerID = @CustomerID) ";
            // Lists each mapped shelf-count question once, as a (questionnaire, group, question)
            // key. The ORDER BY must match the sum query's, because the loop below merges the two
            // readers by stepping through both in the same order.
            string cmdResult = "SELECT QuestionnaireID, QuestionnaireGRoupID, QuestionID FROM _TMapNoOfShelfsQuestions "
                               + "WHERE " + nosFilter
                               + "GROUP BY QuestionnaireID, QuestionnaireGRoupID, QuestionID "
                               + "ORDER BY QuestionnaireID, QuestionnaireGRoupID, QuestionID ";

            // For each shelf-count question, sums the integer responses the visit gave to the
            // shelf-space questions of the products mapped to it, skipping deleted answers, and
            // takes the highest IR as a flag. nosFilter is appended right after the NOS alias, so
            // it must begin with the bare QuestionnaireID column name. A question with no such
            // answers yields no row here.
            string cmdQuery = "SELECT NOS.QuestionnaireID, NOS.QuestionnaireGroupID, NOS.QuestionID, SUM(CAST(QR.Response AS INT)), MAX(QR.IR) \r\n                                    FROM _TMapShelfSpaceQuestions SSQ                            \r\n                                    INNER JOIN _QuestionnaireResults  ON VisitID = @VisitID AND _QuestionnaireResults.QuestionnaireID = SSQ.QuestionnaireID\r\n                                    INNER JOIN _QuestionResults QR ON QR.QuestionnaireResultID = _QuestionnaireResults.ID  AND QR.QuestionnaireGroupID = SSQ.QuestionnaireGroupID AND SSQ.QuestionID = QR.QuestionID AND QR.[Delete] = 0\r\n                                    INNER JOIN _TMapNoOfShelfsQuestions NOS ON NOS.ProductID = SSQ.ProductID AND NOS." + nosFilter + "\r\n                                    GROUP BY NOS.QuestionnaireID, NOS.QuestionnaireGroupID, NOS.QuestionID\r\n                                    ORDER BY NOS.QuestionnaireID, NOS.QuestionnaireGroupID, NOS.QuestionID";

            DbParameter[] prm1 = null;
            DbParameter[] prm2 = null;
            // prm1 carries only the parameter named by the chosen filter; prm2 adds VisitID, which
            // the sum query always uses.
            if (nosQuestionnaireID.HasValue)
            {
                prm1 = new[] {
                                DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, nosQuestionnaireID.Value)
                            };
                prm2 = new[] {
                                DataContext.Database.CreateParameter("VisitID", DbType.Int32, visit.ID),
                                DataContext.Database.CreateParameter("CustomerID", DbType.Int32, visit.CustomerID),
                                DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, nosQuestionnaireID.Value)
                            };
            }
            else
            {
                prm1 = new[] {
                                DataContext.Database.CreateParameter("CustomerID", DbType.Int32, visit.CustomerID)
                            };
                prm2 = new[] {
                                DataContext.Database.CreateParameter("VisitID", DbType.Int32, visit.ID),
                                DataContext.Database.CreateParameter("CustomerID", DbType.Int32, visit.CustomerID)
                            };
            }

            // Both readers stay open together: the list reader drives the loop and the sum reader
            // is only advanced when the list has caught up with it.
            using (DbDataReader noQuestReader = DataContext.Database.ExecuteReader(cmdResult, prm1))
            {
                using (DbDataReader shelfQuestReader = DataContext.Database.ExecuteReader(cmdQuery, prm2))
                {
                    // rr* hold the key of the sum row the reader currently sits on. Starting
                    // rrQestID at -1 makes it lower than any non-negative questionnaire ID, so the
                    // first list row forces the first read.
                    int rrQestID = -1;
                    int rrGroupID = 0;
                    int rrQuestResultID = 0;

                    // Values of the current sum row; rezult is the text that gets saved as the
                    // response.
                    int? shelfValueSum = null;
                    string rezult = string.Empty;
                    // Last (questionnaire, group) pair whose leaf group results were deleted, so
                    // the deletion runs once per pair rather than once per question in it.
                    int pastQuestionnaireID = 0, pastQuestionnaireGroupID = 0;
                    bool shelfValueAsWindowSum = false;
                    // Cached across rows so that consecutive keys of the same questionnaire and
                    // group reuse these results and the group's loaded answers.
                    QuestionnaireResult qResult = null;
                    GroupResult groupResult = null;

                    // Existing answers of the current group keyed by question ID; reloaded every
                    // time groupResult changes.
                    SortedList<int, List<QuestionResult>> groupQuestionResults = null;

                    while (noQuestReader.Read())
                    {
                        int id = noQuestReader.GetInt32(0);
                        int gr = noQuestReader.GetInt32(1);
                        int q = noQuestReader.GetInt32(2);

                        // Advances the sum reader until it reaches or passes the current
                        // (questionnaire, group, question) key. Both readers must be sorted on the
                        // same columns, or matches are skipped.
                        while (rrQestID < id || (rrQestID == id && rrGroupID < gr) || (rrQestID == id && rrGroupID == gr && rrQuestResultID < q))
                        {
                            if (shelfQuestReader.Read())
                            {
                                rrQestID = shelfQuestReader.GetInt32(0);
                                rrGroupID = shelfQuestReader.GetInt32(1);
                                rrQuestResultID = shelfQuestReader.GetInt32(2);
                                shelfValueSum = shelfQuestReader.GetInt32(3);
                                // MAX(IR) is read as a boolean and passed on as the
                                // shelfValueAsWindowSum flag of the save.
                                shelfValueAsWindowSum = shelfQuestReader.GetBoolean(4);
                                // The stored response is the sum divided by 60, formatted without
                                // fractional digits; for example a sum of 150 becomes 2.5 before
                                // formatting.
                                rezult = ((decimal)shelfValueSum.Value / 60).ToString("#0.");                               
                            }
                            else
                            {
                                // Once the sum reader is exhausted, every key column becomes
                                // int.MaxValue. The advance loop then stops at once for all
                                // remaining list rows, and none of them can match again.
                                rrQestID = int.MaxValue;
                                rrGroupID = int.MaxValue;
                                rrQuestResultID = int.MaxValue;
                                shelfValueSum = null;
                                shelfValueAsWindowSum = false;
                            }
                        }

                        // Exact key match: the question has a sum, so its response is written,
                        // creating the questionnaire and group results when they do not exist yet.
                        if (rrQestID == id && rrGroupID == gr && rrQuestResultID == q)
                        {
                            // Only fetched again when the questionnaire changes; rows arrive
                            // grouped by questionnaire and then group because of the ORDER BY.
                            if (qResult == null || qResult.QuestionnaireID != id)
                            {
                                qResult = GetOrCreateQuestionnaireResult(visit, id);
                            }
                            if (groupResult == null || groupResult.QuestionnaireGroupID != gr)
                            {
                                groupResult = qResult.GetOrCreateGroupResult(gr);
                                // Reloaded together with the group result, since the save receives
                                // this question's existing answers from this map.
                                groupQuestionResults = GetGroupQuestionResults(groupResult.QuestionnaireResultID, groupResult.QuestionnaireGroupID);
                            }

                            List<QuestionResult> shelfQuestResults;
                            // When the question has no answer in this group yet, null is passed in
                            // place of its list.
                            if (groupQuestionResults.TryGetValue(q, out shelfQuestResults))
                            {
                                InternalSaveSingleResponse(groupResult, q, rezult, shelfValueAsWindowSum, shelfQuestResults, false);
                            }
                            else
                            {
                                InternalSaveSingleResponse(groupResult, q, rezult, shelfValueAsWindowSum, null, false);
                            }
                        }
                        else if (qResult != null && qResult.QuestionnaireID == id && groupResult != null && groupResult.QuestionnaireGroupID == gr)
                        {
                            // No sum for this question, but its questionnaire and group are the
                            // ones already opened by an earlier row. An existing answer is
                            // overwritten with an empty response and a false flag. Nothing is
                            // created when no answer exists.
                            List<QuestionResult> shelfQuestResults;
                            if (groupQuestionResults.TryGetValue(q, out shelfQuestResults))
                            {
                                InternalSaveSingleResponse(groupResult, q, string.Empty, false, shelfQuestResults, false);
                            }
                        }
                        else if (rrQestID == id && rrGroupID == gr)
                        {
                            // The sum reader sits on a later question of this same questionnaire
                            // and group. The group therefore has sums, but this question has none.
                            // The results are opened (created if missing), and any existing answer
                            // of this question is blanked.
                            if (qResult == null || qResult.QuestionnaireID != id)
                            {
                                qResult = GetOrCreateQuestionnaireResult(visit, id);
                            }
                            if (groupResult == null || groupResult.QuestionnaireGroupID != gr)
                            {
                                groupResult = qResult.GetOrCreateGroupResult(gr);
                                groupQuestionResults = GetGroupQuestionResults(groupResult.QuestionnaireResultID, groupResult.QuestionnaireGroupID);
                            }

                            List<QuestionResult> shelfQuestResults;
                            if (groupQuestionResults.TryGetValue(q, out shelfQuestResults))
                            {
                                InternalSaveSingleResponse(groupResult, q, string.Empty, false, shelfQuestResults, false);
                            }
                        }
                        else if (id != pastQuestionnaireID || gr != pastQuestionnaireGroupID)
                        {
                            // The sum reader is already past this whole group and no results are
                            // open for it, so none of its questions has a sum. On the group's
                            // first question its leaf group results are removed.
                            pastQuestionnaireID = id;
                            pastQuestionnaireGroupID = gr;

                            if (qResult == null || qResult.QuestionnaireID != id)
                            {
                                // Only an existing questionnaire result is looked up here. When
                                // there is none, qResult becomes null, nothing is created and
                                // nothing is deleted.
                                qResult = QuestionnaireResult.GetByVisitIDAndQuestionnaireID(visit.ID, id);
                            }

                            if (qResult != null)
                            {
                                qResult.DeleteLeafGroupResults(gr);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes shelf-count answers for every questionnaire planned for the visit's customer in
        /// one pass over the sum query. Questions without a sum are not cleared. Unlike
        /// UpdateNoOfShelfResponses, the raw sum is stored instead of the sum divided by 60.
        /// </summary>
        public void AddNoOfShelfResponses(Visit visit, List<int> shelfSpaceQuestionnairesID)
        {
            //Selectam intrebarile care incarca tabela _TMapNoOfShelfsQuestions                      
            //Pentru ca o intrebare de tip No of Shelf sa fie luata, grupul intrebarii si chestionarul respectiv trebuie sa apara
            //n tabela _TMapNoOfShelfsQuestions                    

            if (!DataContext.Database.TableExists("_TMapNoOfShelfsQuestions") || !DataContext.Database.TableExists("_TMapShelfSpaceQuestions"))
                return;

            // Same sum as in UpdateNoOfShelfResponses, restricted through the join to
            // questionnaires planned for the customer. Ordering by questionnaire and group keeps
            // each group's rows together, so its results and answers are loaded once per run of
            // rows.
            string cmdQuery = "SELECT NOS.QuestionnaireID, NOS.QuestionnaireGroupID, NOS.QuestionID, SUM(CAST(QR.Response AS INT)), MAX(QR.IR)  \r\n                                    FROM _TMapShelfSpaceQuestions SSQ                            \r\n                                    INNER JOIN _QuestionnaireResults  ON VisitID = @VisitID AND _QuestionnaireResults.QuestionnaireID = SSQ.QuestionnaireID\r\n                                    INNER JOIN _QuestionResults QR ON QR.QuestionnaireResultID = _QuestionnaireResults.ID  AND QR.QuestionnaireGroupID = SSQ.QuestionnaireGroupID AND SSQ.QuestionID = QR.QuestionID AND QR.[Delete] = 0\r\n                                    INNER JOIN _TMapNoOfShelfsQuestions NOS ON NOS.ProductID = SSQ.ProductID\r\n                                    INNER JOIN _TVisitInfoQuestionnaires VQ ON VQ.CustomerID = @CustomerID AND VQ.QuestionnaireID = NOS.QuestionnaireID\r\n                                    GROUP BY NOS.QuestionnaireID, NOS.QuestionnaireGroupID, NOS.QuestionID\r\n                                    ORDER BY NOS.QuestionnaireID, NOS.QuestionnaireGroupID";

            // VisitID scopes which answers are summed, and CustomerID scopes which planned
            // questionnaires are included.
            DbParameter[] prm2 = new[] {
                                DataContext.Database.CreateParameter("VisitID", DbType.Int32, visit.ID),
                                DataContext.Database.CreateParameter("CustomerID", DbType.Int32, visit.CustomerID)
                            };

            using (DbDataReader shelfQuestReader = DataContext.Database.ExecuteReader(cmdQuery, prm2))
            {
                int questionnaireID;
                int questionnaireGroupID;
                int questionID;
                int shelfValueSum;
                bool shelfValueAsWindowSum;
                string rezult;

                QuestionnaireResult questionnaireResult = null;
                GroupResult groupResult = null;
                SortedList<int, List<QuestionResult>> groupQuestionResults = null;

                while (shelfQuestReader.Read())
                {
                    questionnaireID = shelfQuestReader.GetInt32(0);
                    questionnaireGroupID = shelfQuestReader.GetInt32(1);
                    questionID = shelfQuestReader.GetInt32(2);

                    shelfValueSum = shelfQuestReader.GetInt32(3);
                    shelfValueAsWindowSum = shelfQuestReader.GetBoolean(4);
                    // The raw sum is the response: a sum of 150 is stored as "150".
                    rezult = shelfValueSum.ToString();

                    // The questionnaire result is reused while consecutive rows share a
                    // questionnaire. The group's existing answers are reloaded only when the group
                    // changes.
                    if (questionnaireResult == null || questionnaireResult.QuestionnaireID != questionnaireID)
                    {
                        questionnaireResult = GetOrCreateQuestionnaireResult(visit, questionnaireID);
                    }
                    if (groupResult == null || groupResult.QuestionnaireGroupID != questionnaireGroupID)
                    {
                        groupResult = questionnaireResult.GetOrCreateGroupResult(questionnaireGroupID);
                        groupQuestionResults = GetGroupQuestionResults(groupResult.QuestionnaireResultID, groupResult.QuestionnaireGroupID);
                    }

                    List<QuestionResult> shelfQuestResults;
                    // Existing answers of the question are handed to the save when present;
                    // otherwise null is passed.
                    if (groupQuestionResults.TryGetValue(questionID, out shelfQuestResults))
                    {
                        InternalSaveSingleResponse(groupResult, questionID, rezult, shelfValueAsWindowSum, shelfQuestResults, false);
                    }
                    else
                    {
                        InternalSaveSingleResponse(groupResult, questionID, rezult, shelfValueAsWindowSum, null, false);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the source's active, non-deleted question answers into destination, mapping
        /// groups through _MatchingGroups when the two questionnaires differ. New IDs come from a
        /// block reserved on DbCounter, computed from each source row's LUID. When
        /// excludeTrainedAttribute is given, questions whose SourceID is a product with that bit
        /// attribute set to 1 are left out. Long responses in _QuestionResultDetails are then
        /// copied onto the new rows.
        /// </summary>
        private void CopyQuestionResults(QuestionnaireResult source, QuestionnaireResult destination, CustomAttributeInfo excludeTrainedAttribute)
        {
            int nextNowValue = 1;
            int previousMaximum = 0;
            // The LUID span of the source rows decides how many counter values are reserved.
            string cmd = "SELECT MIN(LUID), MAX(LUID) FROM _QuestionResults WHERE [QuestionnaireResultID] = @questionnaireResultID";
            DbParameter[] prms = new DbParameter[] {
                                    DataContext.Database.CreateParameter("@questionnaireResultID", DbType.Int32, source.ID) };
            using (DbDataReader rdr = DataContext.Database.ExecuteReader(cmd, prms))
            {
                if (rdr.Read())
                {
                    // With no source rows both aggregates are NULL. The defaults 1 and 0 then make
                    // the span empty, and the method copies nothing.
                    nextNowValue = rdr.IsDBNull(0) ? 1 : rdr.GetInt32(0);
                    previousMaximum = rdr.IsDBNull(1) ? 0 : rdr.GetInt32(1);
                }
            }

            if (nextNowValue <= previousMaximum)
            {
                // The counter transaction spans the row insert and the details copy, and is closed
                // at the end of this block.
                DbCounter.Current.BeginTransaction();
                int maximum = DbCounter.Current.GetNextValue();
                // The reserved block is [minimum, maximum], and a row's new ID is
                // counterAdjustment - LUID, so the lowest LUID gets maximum and the highest gets
                // minimum. Example: LUIDs 5 to 8 with a counter value of 100 give minimum 97 and
                // counterAdjustment 105, so LUIDs 5, 6, 7 and 8 become IDs 100, 99, 98 and 97.
                int minimum = maximum - previousMaximum + nextNowValue;
                int counterAdjustment = nextNowValue + maximum;

                // Same questionnaire: a row keeps its group and is copied when that group is a
                // leaf group of the questionnaire and the question is linked to it. Different
                // questionnaires: each source group is mapped through _MatchingGroups to a
                // destination leaf group, and the question must be linked there. Either way, IR is
                // reset to 0 and copies are marked dirty.
                string queryStringQuestionResults =
                source.QuestionnaireID == destination.QuestionnaireID ?
                @"INSERT INTO _QuestionResults([_DIRTY], [ID], [QuestionnaireResultID], [QuestionnaireGroupID], [QuestionID], [Response], [IR], [Delete])
                            SELECT 1, @counterAdjustment - [QR].[LUID], @destinationQuestionnaireResultID AS [QuestionnaireResultID], [QR].[QuestionnaireGroupID], QR.[QuestionID], QR.[Response], 0, QR.[Delete]
                            FROM [_QuestionResults] QR
                            INNER JOIN [_Questions] Q 
                                ON QR.QuestionID = Q.ID                                                    
                            INNER JOIN _LeafGroups LG 
                                ON LG.QuestionnaireID = @sourceQuestionnaireID AND 
                                   LG.LeafGroupID = QR.QuestionnaireGroupID 
                            INNER JOIN _QuestionnaireGroupQuestionLks QGQL
                                ON QGQL.QuestionnaireID = @sourceQuestionnaireID AND
                                   QGQL.QuestionnaireGroupID = LG.GroupID AND
                                   QGQL.QuestionID = QR.QuestionID
                            WHERE (QR.[QuestionnaireResultID] = @sourceQuestionnaireResultID) AND (QR.[Delete]=0) AND (Q.[StatusMask] & @statusMask = @statusMask)"
                : @"INSERT INTO _QuestionResults([_DIRTY], [ID], [QuestionnaireResultID], [QuestionnaireGroupID], [QuestionID], [Response], [IR], [Delete])
                        SELECT 1, @counterAdjustment - [QR].[LUID], @destinationQuestionnaireResultID AS [QuestionnaireResultID], [LG].[LeafGroupID], QR.[QuestionID], QR.[Response], 0, QR.[Delete]
                        FROM (SELECT * FROM _QuestionResults WHERE QuestionnaireResultID = @sourceQuestionnaireResultID AND [Delete]=0 ) QR
                        INNER JOIN _MatchingGroups MG ON 
                                MG.SourceQuestionnaireID = @sourceQuestionnaireID AND       
                                MG.QuestionnaireID = @destinationQuestionnaireID AND 
                                MG.SourceGroupID = QR.QuestionnaireGroupID
                        INNER JOIN _LeafGroups LG 
                                ON LG.QuestionnaireID = MG.QuestionnaireID AND
                                   LG.LeafGroupID = MG.GroupID
                        INNER JOIN _QuestionnaireGroupQuestionLks QGQL
                                ON LG.QuestionnaireID = QGQL.QuestionnaireID AND
                                   LG.GroupID = QGQL.QuestionnaireGroupID AND
                                   QR.QuestionID = QGQL.QuestionID
                        INNER JOIN [_Questions] Q 
                                ON QR.QuestionID = Q.ID AND 
                                   Q.[StatusMask] & @statusMask = @statusMask";

                DbParameter[] sqlParamsQuestionResults;
                // The appended clause relies on both query texts ending in a condition on Q. AND
                // therefore extends the WHERE clause in one text and the join condition in the
                // other. The extra parameter takes the last slot, so the other six indexes stay
                // fixed.
                if (excludeTrainedAttribute != null)
                {
                    sqlParamsQuestionResults = new DbParameter[7];
                    queryStringQuestionResults += " AND Q.SourceID NOT IN (SELECT ProductID FROM _ProductBitAttributes WHERE AttributeID = @TrainedAttrinbuteID AND Value = 1)";
                    sqlParamsQuestionResults[6] = DataContext.Database.CreateParameter("@TrainedAttrinbuteID", DbType.Int32, excludeTrainedAttribute.ID);
                }
                else
                {
                    sqlParamsQuestionResults = new DbParameter[6];
                }

                sqlParamsQuestionResults[0] = DataContext.Database.CreateParameter("@sourceQuestionnaireID", DbType.Int32, source.QuestionnaireID);
                sqlParamsQuestionResults[1] = DataContext.Database.CreateParameter("@destinationQuestionnaireID", DbType.Int32, destination.QuestionnaireID);

                sqlParamsQuestionResults[2] = DataContext.Database.CreateParameter("@sourceQuestionnaireResultID", DbType.Int32, source.ID);
                sqlParamsQuestionResults[3] = DataContext.Database.CreateParameter("@destinationQuestionnaireResultID", DbType.Int32, destination.ID);
                // @statusMask holds the Active flag; a question passes only when every bit of the
                // mask is set in its StatusMask.
                sqlParamsQuestionResults[4] = DataContext.Database.CreateParameter("@statusMask", DbType.Byte, StatusMaskFlags.Active);
                sqlParamsQuestionResults[5] = DataContext.Database.CreateParameter("@counterAdjustment", DbType.Int32, counterAdjustment);

                DataContext.Database.ExecuteNonQuery(queryStringQuestionResults, sqlParamsQuestionResults);
                // Draws counter values until one falls below minimum, so the counter moves past
                // every ID in the block. The loop ends only once GetNextValue returns a value
                // below minimum. IDs of rows the filters skipped are consumed too, leaving gaps.
                for (; maximum >= minimum; maximum = DbCounter.Current.GetNextValue())
                {
                    //iteram secventa;
                }
                
                // Finds each new row by recomputing its ID from the source row's LUID with the
                // same counterAdjustment, then checks that the question matches, and copies the
                // long response text. This must run after the insert above. Source rows that the
                // filters kept out of the insert have no new row, so their details are not copied.
                string queryStringQuestionResultDetails =
                @"INSERT INTO _QuestionResultDetails (QuestionResultID, Response) 
SELECT NowQr.ID, QR.BigResponse FROM 
(
SELECT _QuestionResults.LUID, _QuestionResults.ID, _QuestionResults.QuestionID, _QuestionResultDetails.Response AS BigResponse 
FROM _QuestionResults 
INNER JOIN _QuestionResultDetails ON 
    _QuestionResults.ID = _QuestionResultDetails.QuestionResultID
WHERE QuestionnaireResultID = @sourceQuestionnaireResultID AND [Delete] = 0
) QR
INNER JOIN _QuestionResults NowQR  ON 
   NowQR.QuestionnaireResultID = @nowQuestionnaireResultID AND
   NowQR.QuestionID = QR.QuestionID AND
   NowQR.ID = @counterAdjustment - QR.LUID";

                DbParameter[] sqlParamsQuestionResultDetails = 
                            new DbParameter[]{
                                DataContext.Database.CreateParameter("@sourceQuestionnaireResultID", DbType.Int32, source.ID),
                                DataContext.Database.CreateParameter("@nowQuestionnaireResultID", DbType.Int32, destination.ID),
                                DataContext.Database.CreateParameter("@counterAdjustment", DbType.Int32, counterAdjustment)
                                };

                DataContext.Database.ExecuteNonQuery(queryStringQuestionResultDetails, sqlParamsQuestionResultDetails);

                // Closes the counter transaction, passing true, after both inserts have run.
                DbCounter.Current.EndTransaction(true);
            }
        }

        /// <summary>
        /// Copies the source's non-deleted group results into destination, using the same
        /// LUID-based ID reservation as CopyQuestionResults. Copies start with Delete and Pictures
        /// set to 0. When the questionnaires differ, a group is copied only if its _MatchingGroups
        /// target is a destination leaf group whose GroupID equals its LeafGroupID.
        /// </summary>
        private void CopyGroupResults(QuestionnaireResult source, QuestionnaireResult destination)
        {
            int nextNowValue = 1;
            int previousMaximum = 0;
            string cmd = "SELECT MIN(LUID), MAX(LUID) FROM _GroupResults WHERE [QuestionnaireResultID] = @questionnaireResultID";
            DbParameter[] prms = new DbParameter[] {
                                    DataContext.Database.CreateParameter("@questionnaireResultID", DbType.Int32, source.ID) };
            using (DbDataReader rdr = DataContext.Database.ExecuteReader(cmd, prms))
            {
                if (rdr.Read())
                {
                    nextNowValue = rdr.IsDBNull(0) ? 1 : rdr.GetInt32(0);
                    previousMaximum = rdr.IsDBNull(1) ? 0 : rdr.GetInt32(1);
                }
            }

            // An empty source leaves the defaults 1 and 0, so nothing is reserved or copied.
            if (nextNowValue <= previousMaximum)
            {
                DbCounter.Current.BeginTransaction();
                int maximum = DbCounter.Current.GetNextValue();
                // Same block arithmetic as in CopyQuestionResults: a group row with LUID L gets ID
                // counterAdjustment - L, inside [minimum, maximum].
                int minimum = maximum - previousMaximum + nextNowValue;
                int counterAdjustment = nextNowValue + maximum;

                string queryStringGroupResults =
                source.QuestionnaireID == destination.QuestionnaireID ?
                @"INSERT INTO _GroupResults([_DIRTY], [ID], [QuestionnaireResultID], [QuestionnaireGroupID], [Delete], [Pictures])
                            SELECT 1, @counterAdjustment - GR.[LUID], @destinationQuestionnaireResultID, GR.[QuestionnaireGroupID], 0, 0
                            FROM _GroupResults GR 
                            WHERE (GR.[QuestionnaireResultID] = @sourceQuestionnaireResultID) AND (GR.[Delete]=0)"
                : @"INSERT INTO _GroupResults([_DIRTY], [ID], [QuestionnaireResultID], [QuestionnaireGroupID], [Delete], [Pictures])
                            SELECT 1, @counterAdjustment - GR.[LUID], @destinationQuestionnaireResultID, LG.LeafGroupID, 0, 0                            
                    FROM (SELECT * FROM _GroupResults WHERE QuestionnaireResultID = @sourceQuestionnaireResultID AND [Delete]=0 ) GR
                    INNER JOIN _MatchingGroups MG ON 
                            MG.SourceQuestionnaireID = @sourceQuestionnaireID AND       
                            MG.SourceGroupID = GR.QuestionnaireGroupID AND
                            MG.QuestionnaireID = @destinationQuestionnaireID         
                    INNER JOIN _LeafGroups LG 
                            ON LG.QuestionnaireID = MG.QuestionnaireID AND
                               LG.LeafGroupID = MG.GroupID AND
                               LG.GroupID = MG.GroupID";

                DbParameter[] sqlParamsGroupResults = new DbParameter[]{
                                DataContext.Database.CreateParameter("@sourceQuestionnaireID", DbType.Int32, source.QuestionnaireID),
                                DataContext.Database.CreateParameter("@destinationQuestionnaireID", DbType.Int32, destination.QuestionnaireID),
                                DataContext.Database.CreateParameter("@sourceQuestionnaireResultID", DbType.Int32, source.ID),
                                DataContext.Database.CreateParameter("@destinationQuestionnaireResultID", DbType.Int32, destination.ID),
                                DataContext.Database.CreateParameter("@counterAdjustment", DbType.Int32, counterAdjustment)
                            };

                DataContext.Database.ExecuteNonQuery(queryStringGroupResults, sqlParamsGroupResults);                

                // Consumes counter values until one falls below the reserved block, so later IDs
                // never reuse it.
                for (; maximum >= minimum; maximum = DbCounter.Current.GetNextValue())
                {
                    //iteram secventa;
                }
                DbCounter.Current.EndTransaction(true);
            }
        }

        /// <summary>
        /// Deletes group results of result whose group is in neither set. One set is the groups
        /// that still hold a non-deleted answer. The other is the leaf groups of groups linked to
        /// an active question whose answer class has a default answer. A group in either set keeps
        /// its row.
        /// </summary>
        private void DeleteEmptyGroupResults(QuestionnaireResult result)
        {
            string queryString = @"DELETE FROM _GroupResults WHERE 
QuestionnaireResultID = @questionnaireResultID AND QuestionnaireGroupID  NOT IN 
(
    SELECT DISTINCT LG.LeafGroupID FROM 
    (SELECT ID FROM _AnswerClasses WHERE DefaultAnswerID IS NOT NULL) AC
    INNER JOIN _Questions Q ON Q.AnswerClassID = AC.ID AND Q.[StatusMask] & @statusMask = @statusMask 
    INNER JOIN _QuestionnaireGroupQuestionLks QGQL 
        ON QGQL.QuestionID = Q.ID AND 
           QGQL.QuestionnaireID = @questionnaireID
    INNER JOIN _LeafGroups LG ON 
        LG.QuestionnaireID = QGQL.QuestionnaireID AND
        LG.GroupID = QGQL.QuestionnaireGroupID
    
    UNION
    --grupurile care au raspunsuri
    SELECT DISTINCT QuestionnaireGroupID FROM _QuestionResults 
    WHERE QuestionnaireResultID = @questionnaireResultID AND [Delete] = 0
)";

            DbParameter[] sqlParams = new DbParameter[]{
                                        DataContext.Database.CreateParameter("@questionnaireID", DbType.Int32, result.QuestionnaireID),
                                        DataContext.Database.CreateParameter("@questionnaireResultID", DbType.Int32, result.ID) ,
                                        DataContext.Database.CreateParameter("@statusMask", DbType.Byte, StatusMaskFlags.Active)
                                        };
            DataContext.Database.ExecuteNonQuery(queryString, sqlParams);

        }

        /// <summary>
        /// The delete is not filtered by result: any question result in the table whose
        /// questionnaire result and group have no group result row is removed. Group results
        /// flagged as deleted still count as matches, because the join ignores Delete.
        /// </summary>
        private void DeleteOrphanQuestionResults(QuestionnaireResult result)
        {
            string queryString = @"DELETE FROM _QuestionResults WHERE ID IN
(SELECT QR.ID FROM _QuestionResults QR 
LEFT JOIN _GroupResults GR ON 
    QR.QuestionnaireResultID = GR.QuestionnaireResultID AND
    QR.QuestionnaireGroupID = GR.QuestionnaireGroupID
WHERE GR.ID IS NULL)";
            DataContext.Database.ExecuteNonQuery(queryString, null);
        }

        /// <summary>
        /// Returns an open reader over the customer's questionnaire results, newest ResultDate
        /// first; the caller must dispose it. Each row holds the planned questionnaire ID, the
        /// result's questionnaire ID, the result ID and the date. A result is included when its
        /// questionnaire is either the planned one or that one's previous questionnaire.
        /// </summary>
        private static DbDataReader GetReaderHistoryQuestionnaire(int customerID, int employeeID)
        {
            // The application setting decides whose results count as history for the customer.
            QuestionnaireHistoryFrom qhFrom = ApplicationContext.Current.GetSetting<QuestionnaireHistoryFrom>("QuestionnaireResultHistoryFrom", false);
            string queryString;
            EmployeeType encoderType;
            DbParameter[] sqlParams = null;
            switch (qhFrom)
            {
                // Every result of the customer, whoever recorded it.
                case QuestionnaireHistoryFrom.Customer:
                    queryString = "SELECT VQ.QuestionnaireID, QR.QuestionnaireID, QR.ID, QR.ResultDate FROM _QuestionnaireResults QR " 
                        + "INNER JOIN _TVisitInfoQuestionnaires VQ ON VQ.CustomerID = @customerID AND (VQ.QuestionnaireID = QR.QuestionnaireID OR VQ.PrevQuestionnaireID = QR.QuestionnaireID) "
                        + "WHERE QR.CustomerID = @customerID ORDER BY ResultDate DESC";
                    sqlParams = new DbParameter[] { DataContext.Database.CreateParameter("CustomerID", DbType.Int32, customerID) };

                    break;
                case QuestionnaireHistoryFrom.EmployeeType:                                        
                    // For the current user, results with no employee are included along with those
                    // by employees of the user's type. For another employee, the type comes from
                    // Employee.GetByID, and results with no employee are left out.
                    if (employeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID)
                    {
                        encoderType = ApplicationContext.Current.CurrentEmployeeInfo.Type;
                        queryString = "SELECT VQ.QuestionnaireID, QR.QuestionnaireID, QR.ID, QR.ResultDate FROM _QuestionnaireResults QR "
                            + "INNER JOIN _TVisitInfoQuestionnaires VQ ON VQ.CustomerID = @customerID AND (VQ.QuestionnaireID = QR.QuestionnaireID OR VQ.PrevQuestionnaireID = QR.QuestionnaireID) " 
                            + "WHERE QR.CustomerID = @customerID "
                            + "AND ((EmployeeID IS NULL) OR (EmployeeID IN (SELECT ID FROM _Employees WHERE TypeID = @EmployeeType))) ORDER BY ResultDate DESC";
                    } else
                    {
                        encoderType = Employee.GetByID(employeeID).Type;
                        queryString = "SELECT VQ.QuestionnaireID, QR.QuestionnaireID, QR.ID, QR.ResultDate FROM _QuestionnaireResults QR "
                            + "INNER JOIN _TVisitInfoQuestionnaires VQ ON VQ.CustomerID = @customerID AND (VQ.QuestionnaireID = QR.QuestionnaireID OR VQ.PrevQuestionnaireID = QR.QuestionnaireID) " 
                            + "WHERE QR.CustomerID = @customerID " +
                            "AND (EmployeeID IN (SELECT ID FROM _Employees WHERE TypeID = @EmployeeType)) ORDER BY ResultDate DESC";
                    }
                    sqlParams = new DbParameter[] {
                                                    DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                                                    DataContext.Database.CreateParameter("@EmployeeType", DbType.Int32, encoderType)
                                                   };
                    break;
                case QuestionnaireHistoryFrom.Employee:
                    // Same split as above: the current user also gets results recorded without an
                    // employee, while another employee gets only their own.
                    if (employeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID)
                    {
                        queryString = "SELECT VQ.QuestionnaireID, QR.QuestionnaireID, QR.ID, QR.ResultDate FROM _QuestionnaireResults QR "
                            + "INNER JOIN _TVisitInfoQuestionnaires VQ ON VQ.CustomerID = @customerID AND (VQ.QuestionnaireID = QR.QuestionnaireID OR VQ.PrevQuestionnaireID = QR.QuestionnaireID) "
                            + "WHERE QR.CustomerID = @customerID AND " +
                            "(EmployeeID IS NULL OR EmployeeID = @employeeID)" +
                            "ORDER BY ResultDate DESC";
                    } else
                    {
                       queryString = "SELECT VQ.QuestionnaireID, QR.QuestionnaireID, QR.ID, QR.ResultDate FROM _QuestionnaireResults QR "
                            + "INNER JOIN _TVisitInfoQuestionnaires VQ ON VQ.CustomerID = @CustomerID AND (VQ.QuestionnaireID = QR.QuestionnaireID OR VQ.PrevQuestionnaireID = QR.QuestionnaireID) "
                            + "WHERE QR.CustomerID = @CustomerID AND " +
                            "(EmployeeID = @EmployeeID)" +
                            "ORDER BY ResultDate DESC";
                    }
                     sqlParams = new DbParameter[] {
                                                    DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID),
                                                    DataContext.Database.CreateParameter("@EmployeeID", DbType.Int32, employeeID)
                                                   };
                    break;
                default:
                    // Any other setting value ends the call with an exception instead of returning
                    // a reader.
                    throw new Exception("Invalid QuestionnaireHistoryFrom setting");
            }
           
           return DataContext.Database.ExecuteReader(queryString, sqlParams);

        }
    }
}
