/*
 * Works out, per questionnaire result, how many questions each group of a questionnaire holds and
 * how many of them are answered, and how its mandatory and photo rules stand. BuildLeafGroups
 * fills _LeafGroups, which maps every group to each leaf group below it or equal to it.
 * BuildGroupResultInfo uses that map and a set of scratch tables to write one
 * _TLeafGroupResultInfo row per group for a result. GetGroupResultInfo and GetSubgroupsInfo then
 * add those rows up, so they report only what the last build for that result stored.
 * BuildMatchingGroups pairs the groups of a questionnaire with those of its source questionnaire
 * level by level, and the other methods read or flag question results and controlled results.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Business.Data
{
    internal partial class QuestionnaireManager : TaltedexManager, IQuestionnaireManager
    {
        /// <summary>
        /// Rebuilds the _TLeafGroupResultInfo rows of one result in a fixed order: clear scratch
        /// tables, collect default-answer, answered and deleted-marker question sets, count
        /// questions and responses per leaf group, then derive one row per group. Counts come from
        /// _LeafGroups, so BuildLeafGroups must have run first. When filterActiveQuestion is true
        /// only questions with the Active status bit are counted. When computeIRInfo is true and
        /// the configured attribute is Boolean, IR counts are added as well.
        /// </summary>
        public void BuildGroupResultInfo(int questionnaireResultID, int questionnaireID, bool filterActiveQuestion = true, bool computeIRInfo = false)
        {
            Questionnaire questionnaire = Model.Questionnaires.Questionnaire.GetByID(questionnaireID);

            // Empties the scratch tables so that rows left by an earlier build cannot leak into
            // this one's joins.
            DataContext.Database.ExecuteNonQuery("DELETE FROM _TGroupQuestionsWithDefaultAnswers");
            DataContext.Database.ExecuteNonQuery("DELETE FROM _TGroupQuestionsWithResponses");
            DataContext.Database.ExecuteNonQuery("DELETE FROM _TGroupQuestionsWithDeleteDefaultAnswers");
            DataContext.Database.ExecuteNonQuery("DELETE FROM _TLeafGroupCountResponses");
            // Only this result's rows are removed, so stored info for other results stays
            // readable.
            DataContext.Database.ExecuteNonQuery("DELETE FROM _TLeafGroupResultInfo WHERE QuestionnaireResultID = @QuestionnaireResultID",
                DataContext.Database.CreateParameter("QuestionnaireResultID", System.Data.DbType.Int32, questionnaireResultID));

            // Collects every (group, question) pair of the questionnaire whose answer class has a
            // default answer; such a question counts as answered unless it was explicitly deleted.
            string query = @"INSERT INTO _TGroupQuestionsWithDefaultAnswers ( GroupID, QuestionID )
            SELECT QGQL.QuestionnaireGroupID, QuestionID            
            FROM _QuestionnaireGroupQuestionLks QGQL 
            INNER JOIN _Questions Q ON QGQL.QuestionID = Q.ID
            WHERE QGQL.QuestionnaireID = @questionnaireID
            AND Q.AnswerClassID IN (SELECT ID FROM _AnswerClasses WHERE DefaultAnswerID is not null)";

            DataContext.Database.ExecuteNonQuery(query,
                DataContext.Database.CreateParameter("@questionnaireID", System.Data.DbType.Int32, questionnaireID)
            );

            // Collects the (group, question) pairs that hold a real answer: rows flagged Delete,
            // empty responses and the deleted-response marker value are all left out.
            query = @"INSERT INTO _TGroupQuestionsWithResponses (GroupID, QuestionID )
            SELECT DISTINCT QuestionnaireGroupID, QuestionID 
            FROM _QuestionResults 
            WHERE QuestionnaireResultID = @questionnaireResultID AND Response != @deletedResponseValue AND [Delete] = 0 AND Response != ''";

            DataContext.Database.ExecuteNonQuery(query,
                DataContext.Database.CreateParameter("@questionnaireResultID", System.Data.DbType.Int32, questionnaireResultID),
                DataContext.Database.CreateParameter("@deletedResponseValue", System.Data.DbType.String, QuestionResult.DeletedResponseValue)
            );

            // Collects the pairs whose response is the deleted-response marker, which later
            // cancels the default answer of that question.
            query = @"INSERT INTO _TGroupQuestionsWithDeleteDefaultAnswers (GroupID, QuestionID )
            SELECT DISTINCT QuestionnaireGroupID, QuestionID 
            FROM _QuestionResults 
            WHERE QuestionnaireResultID = @questionnaireResultID AND Response = @deletedResponseValue AND [Delete] = 0";

            DataContext.Database.ExecuteNonQuery(query,
                DataContext.Database.CreateParameter("@questionnaireResultID", System.Data.DbType.Int32, questionnaireResultID),
                DataContext.Database.CreateParameter("@deletedResponseValue", System.Data.DbType.String, QuestionResult.DeletedResponseValue)
            );

            CustomAttributeInfo attribute = null;
            // The attribute is looked up only when IR info is requested; otherwise it stays null
            // and the plain counting branch runs.
            if (computeIRInfo)
            {
                attribute = CustomAttributeInfo.GetByID(ApplicationContext.Current.GetSetting<int>("IRProductTrainedAttributeID", false));
            }

            // The fragment is spliced in between the _Questions join and the _GroupResults join,
            // so it carries its own surrounding spaces; when empty, inactive questions are counted
            // too.
            string activeStatusMask = filterActiveQuestion ? " AND (Q.StatusMask & @activeStatus = @activeStatus) " : string.Empty;

            // The null-conditional makes this false when no attribute was loaded, so attribute.ID
            // below is only read when attribute is set.
            if (attribute?.Type == Model.CustomAttributeType.Boolean)
            {
                // The inner query yields one row per (leaf group, question) with a 0/1
                // HasResponses and an IsFromIR flag taken from the product's bit attribute (0 when
                // the question has no product or no attribute row). The CASE is checked in order:
                // no live group result gives 0, a real answer gives 1, a deleted marker gives 0, a
                // default answer gives 1. For example a question with a default answer and a
                // deleted marker counts 0. Responses are matched on the leaf group, defaults on
                // the group the question is linked to.
                query = @"INSERT INTO _TLeafGroupCountResponses (LeafGroupID, CountQuestions, CountResponses, CountQuestionsIR, CountResponsesIR)
                    SELECT 
                        LeafGroupID,
                        COUNT(QuestionID),
                        SUM(HasResponses) AS CountResponses,
                        COALESCE(SUM(CASE WHEN IsFromIR = 1 THEN 1 ELSE 0 END), 0) AS CountQuestionsIR,
                        COALESCE(SUM(CASE WHEN IsFromIR = 1 AND HasResponses = 1 THEN 1 ELSE 0 END), 0) AS CountResponsesIR
                    FROM (
                    SELECT                     
                    LG.LeafGroupID,
                    QGQL.QuestionID,
                    CASE
                        WHEN GR.ID IS NULL THEN 0
                        WHEN QA.QuestionID IS NOT NULL THEN 1
                        WHEN QDD.QuestionID IS NOT NULL THEN 0
                        WHEN QDA.QuestionID IS NOT NULL THEN 1
                        ELSE 0
                    END AS HasResponses,
                    COALESCE(TP.Value, 0) AS IsFromIR
                    FROM _LeafGroups LG
                    INNER JOIN _QuestionnaireGroupQuestionLks QGQL ON  
                            LG.QuestionnaireID = QGQL.QuestionnaireID AND
                            LG.GroupID = QGQL.QuestionnaireGroupID
                    INNER JOIN _Questions Q ON QGQL.QuestionID = Q.ID " + activeStatusMask + @"LEFT JOIN _GroupResults GR ON GR.QuestionnaireResultID = @questionnaireResultID AND GR.QuestionnaireGroupID = LG.LeafGroupID AND GR.[Delete] = 0
                    LEFT JOIN _TGroupQuestionsWithResponses QA ON LG.LeafGroupID = QA.GroupID AND QGQL.QuestionID = QA.QuestionID
                    LEFT JOIN _TGroupQuestionsWithDeleteDefaultAnswers QDD ON LG.LeafGroupID = QDD.GroupID AND QGQL.QuestionID = QDD.QuestionID
                    LEFT JOIN _TGroupQuestionsWithDefaultAnswers QDA ON QGQL.QuestionnaireGroupID = QDA.GroupID AND QGQL.QuestionID = QDA.QuestionID
                    LEFT JOIN _Products P ON P.ID = Q.SourceID 
                    LEFT JOIN _ProductBitAttributes TP ON TP.AttributeID = @AttributeID AND P.ID = TP.ProductID
                    WHERE LG.QuestionnaireID = @questionnaireID AND QGQL.QuestionnaireID = @questionnaireID ) TLGR
                    GROUP BY LeafGroupID";

                DataContext.Database.ExecuteNonQuery(query,
                    DataContext.Database.CreateParameter("@questionnaireResultID", System.Data.DbType.Int32, questionnaireResultID),
                    DataContext.Database.CreateParameter("@questionnaireID", System.Data.DbType.Int32, questionnaireID),
                    DataContext.Database.CreateParameter("@AttributeID", System.Data.DbType.Int32, attribute.ID),
                    DataContext.Database.CreateParameter("@activeStatus", System.Data.DbType.Byte, StatusMaskFlags.Active)
                );
            }
            else
            {
                // Same counting rule as the IR branch but without the IR columns; those are not
                // written here, and the next step's COALESCE turns a NULL into 0.
                query = @"INSERT INTO _TLeafGroupCountResponses (LeafGroupID, CountQuestions, CountResponses)
                    SELECT                     
                    LG.LeafGroupID,
                    COUNT(QGQL.QuestionID) AS CountQuestions,
                    SUM(CASE
                            WHEN GR.ID IS NULL THEN 0
                            WHEN QA.QuestionID IS NOT NULL THEN 1                
                            WHEN QDD.QuestionID IS NOT NULL THEN 0
                            WHEN QDA.QuestionID IS NOT NULL THEN 1
                            ELSE 0
                        END
                    ) AS CountResponses
                    FROM _LeafGroups LG
                    INNER JOIN _QuestionnaireGroupQuestionLks QGQL ON  
                            LG.QuestionnaireID = QGQL.QuestionnaireID AND
                            LG.GroupID = QGQL.QuestionnaireGroupID
                    INNER JOIN _Questions Q ON QGQL.QuestionID = Q.ID " + activeStatusMask + @"LEFT JOIN _GroupResults GR ON GR.QuestionnaireResultID = @questionnaireResultID AND GR.QuestionnaireGroupID = LG.LeafGroupID AND GR.[Delete] = 0
                    LEFT JOIN _TGroupQuestionsWithResponses QA ON LG.LeafGroupID = QA.GroupID AND QGQL.QuestionID = QA.QuestionID
                    LEFT JOIN _TGroupQuestionsWithDeleteDefaultAnswers QDD ON LG.LeafGroupID = QDD.GroupID AND QGQL.QuestionID = QDD.QuestionID
                    LEFT JOIN _TGroupQuestionsWithDefaultAnswers QDA ON QGQL.QuestionnaireGroupID = QDA.GroupID AND QGQL.QuestionID = QDA.QuestionID
                    WHERE LG.QuestionnaireID = @questionnaireID AND QGQL.QuestionnaireID = @questionnaireID
                    GROUP BY LG.LeafGroupID";

                DataContext.Database.ExecuteNonQuery(query,
                    DataContext.Database.CreateParameter("@questionnaireResultID", System.Data.DbType.Int32, questionnaireResultID),
                    DataContext.Database.CreateParameter("@questionnaireID", System.Data.DbType.Int32, questionnaireID),
                    DataContext.Database.CreateParameter("@activeStatus", System.Data.DbType.Byte, StatusMaskFlags.Active)
                );
            }

            // Writes one row for every group of the questionnaire, not only leaves; a group with
            // no count row gets zeros. Flags come from PropertiesMask bits: if MustTakePhoto's bit
            // is set, MustTakePictures is 1. Pictures are joined through the leaf count row, so a
            // group without one gets 0 pictures.
            query = @"INSERT INTO _TLeafGroupResultInfo (QuestionnaireResultID, LeafGroupID, CountQuestions, CountResponses, CountQuestionsIR, CountResponsesIR, [Mandatory], CanTakePictures, MustTakePictures, TakenPictures)
                    SELECT 
                        @questionnaireResultID AS QuestionnaireResultID,
                        QG.ID,
                        COALESCE(LGCR.CountQuestions, 0),
                        COALESCE(LGCR.CountResponses, 0),
                        COALESCE(LGCR.CountQuestionsIR, 0),
                        COALESCE(LGCR.CountResponsesIR, 0),
                        CASE WHEN QG.PropertiesMask & @mandatoryResponses = @mandatoryResponses then 1 else 0 END,
                        CASE WHEN QG.PropertiesMask & @canTakePhoto = @canTakePhoto then 1 else 0 END,
                        CASE WHEN QG.PropertiesMask & @mustTakePhoto = @mustTakePhoto then 1 else 0 END,                        
                        COALESCE(GR.Pictures, 0) 
                    FROM _QuestionnaireGroups QG    
                    LEFT JOIN _TLeafGroupCountResponses LGCR ON QG.ID = LGCR.LeafGroupID
                    LEFT JOIN _GroupResults GR ON 
                            GR.QuestionnaireResultID = @questionnaireResultID AND 
                            GR.QuestionnaireGroupID = LGCR.LeafGroupID 
                    WHERE QG.QuestionnaireID = @questionnaireID";

            DataContext.Database.ExecuteNonQuery(query,
                DataContext.Database.CreateParameter("@questionnaireResultID", System.Data.DbType.Int32, questionnaireResultID),
                DataContext.Database.CreateParameter("@questionnaireID", System.Data.DbType.Int32, questionnaireID),
                DataContext.Database.CreateParameter("@canTakePhoto", System.Data.DbType.Byte, QuestionnaireGroupProperties.CanTakePhoto),
                DataContext.Database.CreateParameter("@mustTakePhoto", System.Data.DbType.Byte, QuestionnaireGroupProperties.MustTakePhoto),
                DataContext.Database.CreateParameter("@mandatoryResponses", System.Data.DbType.Byte, QuestionnaireGroupProperties.MadatoryResponse)
            );

            // When every counted question of a group comes from an IR product and none is
            // answered, a required photo becomes optional; e.g. CountQuestions 4, CountQuestionsIR
            // 4, CountResponses 0 turns MustTakePictures 1 into CanTakePictures 1. A group with no
            // counted questions also matches, since 0 equals 0.
            if (attribute?.Type == Model.CustomAttributeType.Boolean)
            {
                DataContext.Database.ExecuteNonQuery(@"UPDATE _TLeafGroupResultInfo SET CanTakePictures = 1, MustTakePictures = 0 WHERE QuestionnaireResultID = @questionnaireResultID AND MustTakePictures = 1 AND CountResponses = 0 AND CountQuestionsIR = CountQuestions",
                    DataContext.Database.CreateParameter("@questionnaireResultID", System.Data.DbType.Int32, questionnaireResultID));
            }


            // Clears the scratch tables again; only _TLeafGroupResultInfo is kept, for the readers
            // below.
            DataContext.Database.ExecuteNonQuery("DELETE FROM _TGroupQuestionsWithDefaultAnswers");
            DataContext.Database.ExecuteNonQuery("DELETE FROM _TGroupQuestionsWithResponses");
            DataContext.Database.ExecuteNonQuery("DELETE FROM _TGroupQuestionsWithDeleteDefaultAnswers");
            DataContext.Database.ExecuteNonQuery("DELETE FROM _TLeafGroupCountResponses");
        }

        /// <summary>
        /// Returns totals over every _TLeafGroupResultInfo row stored for the result, tagged with
        /// the given groupID. If no row is read, the counts keep the values a new GroupResultInfo
        /// starts with.
        /// </summary>
        public GroupResultInfo GetGroupResultInfo(int questionnaireResultID, int questionnaireID,  int groupID)
        {
            // Column 0 is a fixed 0 and is not read. A mandatory group counts as fulfilled when
            // its non-IR responses reach its non-IR questions: 5 questions with 2 IR and 3
            // responses with 0 IR gives 3 >= 3, so it counts.
            string query = @"SELECT 0 AS GroupID, 
                               SUM(LGR.CountQuestions) AS CountQuestions, 
                               SUM(LGR.CountResponses) AS CountResponses,
                               SUM(LGR.CountQuestionsIR) AS CountQuestionsIR, 
                               SUM(LGR.CountResponsesIR) AS CountResponsesIR,                        
                               SUM(LGR.[Mandatory]),
                               SUM(CASE WHEN LGR.[Mandatory] AND LGR.CountResponses-LGR.CountResponsesIR >= LGR.CountQuestions-LGR.CountQuestionsIR THEN 1 ELSE 0 END),
                               SUM(CASE WHEN LGR.CanTakePictures THEN 1 ELSE 0 END),
                               SUM(CASE WHEN LGR.CanTakePictures AND LGR.TakenPictures > 0 THEN 1 ELSE 0 END),
                               SUM(CASE WHEN LGR.MustTakePictures THEN 1 ELSE 0 END),
                               SUM(CASE WHEN LGR.MustTakePictures AND LGR.TakenPictures > 0 THEN 1 ELSE 0 END)                               
                        FROM  _TLeafGroupResultInfo LGR 
                        WHERE  LGR.QuestionnaireResultID = @questionnaireResultID                        
                        ";
            var result = new GroupResultInfo();
            result.GroupID = groupID;
                
            using (DbDataReader dataReader = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("@questionnaireResultID", System.Data.DbType.Int32, questionnaireResultID)))
            {
                // An aggregate query without GROUP BY returns one row, so at most one row is read.
                if (dataReader.Read())
                {
                    result.Questions = dataReader.GetInt32(1);
                    result.Responses = dataReader.GetInt32(2);
                    result.QuestionsIR = dataReader.GetInt32(3);
                    result.ResponsesIR = dataReader.GetInt32(4);
                    result.Mandatory = dataReader.GetInt32(5);
                    result.TakenMandatory = dataReader.GetInt32(6);
                    result.CanTakePictures = dataReader.GetInt32(7);
                    result.TakenPictures = dataReader.GetInt32(8);
                    result.MustTakePictures = dataReader.GetInt32(9);
                    result.TakenMustPictures = dataReader.GetInt32(10);
                }
                dataReader.Close();
            }
            return result;
        }

        /// <summary>
        /// Returns, for each direct child of parentGroupID, totals over the leaf groups below that
        /// child, keyed and sorted by child group ID. Children with no leaf rows for this result
        /// are left out by the inner joins.
        /// </summary>
        public SortedList<int, GroupResultInfo> GetSubgroupsInfo(int questionnaireResultID, int questionnaireID, int parentGroupID)
        {
            // _LeafGroups rows whose GroupID is the child give every leaf under it, including the
            // child itself when it is a leaf; the leaf rows of _TLeafGroupResultInfo are summed
            // per child. The mandatory and photo sums follow the same rules as GetGroupResultInfo.
            string query = @"SELECT LG.GroupID, 
                               SUM(LGR.CountQuestions) AS CountQuestions, 
                               SUM(LGR.CountResponses) AS CountResponses,
                               SUM(LGR.CountQuestionsIR) AS CountQuestionsIR, 
                               SUM(LGR.CountResponsesIR) AS CountResponsesIR,
                               SUM(LGR.[Mandatory]),                               
                               SUM(CASE WHEN LGR.[Mandatory] AND LGR.CountResponses-LGR.CountResponsesIR >= LGR.CountQuestions-LGR.CountQuestionsIR THEN 1 ELSE 0 END),
                               SUM(CASE WHEN LGR.CanTakePictures THEN 1 ELSE 0 END),
                               SUM(CASE WHEN LGR.CanTakePictures AND LGR.TakenPictures > 0 THEN 1 ELSE 0 END),
                               SUM(CASE WHEN LGR.MustTakePictures THEN 1 ELSE 0 END),
                               SUM(CASE WHEN LGR.MustTakePictures AND LGR.TakenPictures > 0 THEN 1 ELSE 0 END)
                        FROM _QuestionnaireGroups QG
                        INNER JOIN _LeafGroups LG ON QG.QuestionnaireID = LG.QuestionnaireID AND
                                                     QG.ID = LG.GroupID
                        INNER JOIN _TLeafGroupResultInfo LGR ON LGR.QuestionnaireResultID = @questionnaireResultID AND 
                                                    LGR.LeafGroupID = LG.LeafGroupID                        
                        WHERE QG.QuestionnaireID = @questionnaireID AND QG.QuestionnaireGroupID = @parentGroupID 
                        GROUP BY LG.GroupID
                        ";

            SortedList<int, GroupResultInfo> result = new SortedList<int, GroupResultInfo>();
            using (DbDataReader dataReader = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("@questionnaireResultID", System.Data.DbType.Int32, questionnaireResultID),
                DataContext.Database.CreateParameter("@questionnaireID", System.Data.DbType.Int32, questionnaireID),
                DataContext.Database.CreateParameter("@parentGroupID", System.Data.DbType.Int32, parentGroupID)
               ))
            {
                while (dataReader.Read())
                {
                    GroupResultInfo groupResultInfo = new GroupResultInfo();
                    groupResultInfo.GroupID = dataReader.GetInt32(0);
                    groupResultInfo.Questions = dataReader.GetInt32(1);
                    groupResultInfo.Responses = dataReader.GetInt32(2);
                    groupResultInfo.QuestionsIR = dataReader.GetInt32(3);
                    groupResultInfo.ResponsesIR = dataReader.GetInt32(4);
                    groupResultInfo.Mandatory = dataReader.GetInt32(5);
                    groupResultInfo.TakenMandatory = dataReader.GetInt32(6);
                    groupResultInfo.CanTakePictures = dataReader.GetInt32(7);
                    groupResultInfo.TakenPictures = dataReader.GetInt32(8);
                    groupResultInfo.MustTakePictures = dataReader.GetInt32(9);
                    groupResultInfo.TakenMustPictures = dataReader.GetInt32(10);
                    // GROUP BY LG.GroupID yields one row per child, so Add does not meet a
                    // duplicate key.
                    result.Add(groupResultInfo.GroupID, groupResultInfo);

                }
                dataReader.Close();
            }
            return result;
        }

        /// <summary>
        /// Rebuilds _LeafGroups for all questionnaires: level 0 holds each leaf paired with itself,
        /// and each further level adds the next ancestor of every leaf. Example: leaf C under B
        /// under A gives (C,C,0), (B,C,1), (A,C,2), and the next pass adds nothing, which ends the
        /// loop.
        /// </summary>
        public static void BuildLeafGroups()
        {
            DataContext.Database.ExecuteNonQuery("DELETE FROM _LeafGroups");
            
            // A leaf is a group that no other group names as parent. The coalesce keeps NULL
            // parent IDs out of the NOT IN list, since one NULL there makes NOT IN match no rows
            // at all.
            int queryCount = DataContext.Database.ExecuteNonQuery(@"INSERT INTO _LeafGroups (QuestionnaireID, GroupID, LeafGroupID, LeafLevel) SELECT QuestionnaireID, ID, ID, 0 FROM _QuestionnaireGroups WHERE ID NOT IN ( SELECT coalesce(QuestionnaireGroupID, -1) FROM _QuestionnaireGroups ) ");

            // Takes the rows of the previous level and inserts the parent of each row's group with
            // the same leaf; root groups have no parent and add nothing.
            string leafLevelQuery = @"INSERT INTO _LeafGroups (QuestionnaireID, GroupID, LeafGroupID, LeafLevel) SELECT LG.QuestionnaireID, G.QuestionnaireGroupID, LG.LeafGroupID, @LeafLevel as LeafLevel FROM _QuestionnaireGroups G INNER JOIN _LeafGroups LG ON        G.QuestionnaireID = LG.QuestionnaireID AND        LG.LeafLevel+1 = @LeafLevel AND        LG.GroupID = G.ID WHERE G.QuestionnaireGroupID IS NOT NULL";            
            int leaf = 0;
            // Each pass adds one level; when a pass inserts zero rows the loop ends. If the first
            // insert finds no leaves, no pass runs.
            while (queryCount > 0)
            {
                leaf++;
                queryCount = DataContext.Database.ExecuteNonQuery(leafLevelQuery, DataContext.Database.CreateParameter("@LeafLevel", System.Data.DbType.Int32, leaf));
            }
        }

        /// <summary>
        /// Rebuilds _MatchingGroups, pairing groups of each questionnaire with groups of its source
        /// questionnaire (Q.QuestionnaireID), starting at the roots and going one child level per
        /// pass until a pass adds no rows.
        /// </summary>
        public static void BuildMatchingGroups()
        {
            DataContext.Database.ExecuteNonQuery("DELETE FROM _MatchingGroups");

            // Level 0 pairs every root group of a questionnaire with every root group of its
            // source; a questionnaire without a source finds no G2 and gets no rows.
            int queryCount = DataContext.Database.ExecuteNonQuery(@"INSERT INTO _MatchingGroups (QuestionnaireID, SourceQuestionnaireID, GroupID, SourceGroupID, Level) SELECT Q.ID, Q.QuestionnaireID, G1.ID, G2.ID, 0 FROM _Questionnaires Q INNER JOIN _QuestionnaireGroups G1 ON G1.QuestionnaireID = Q.ID AND G1.QuestionnaireGroupID IS NULL INNER JOIN _QuestionnaireGroups G2 ON G2.QuestionnaireID = Q.QuestionnaireID AND G2.QuestionnaireGroupID IS NULL");

            // Children of a matched pair match when source type and source ID agree, or, with both
            // source IDs null, when matching codes agree, or, with all of those null, when names
            // agree. The two different coalesce defaults make two missing codes unequal. G2 (this
            // questionnaire) is stored as GroupID and G1 (the source) as SourceGroupID.
            string leafLevelQuery = @"INSERT INTO _MatchingGroups (QuestionnaireID, SourceQuestionnaireID, GroupID, SourceGroupID, Level) 
SELECT MG.QuestionnaireID, MG.SourceQuestionnaireID, G2.ID, G1.ID, @LeafLevel FROM _MatchingGroups MG 
INNER JOIN _QuestionnaireGroups G1 ON 
    G1.QuestionnaireID = MG.SourceQuestionnaireID AND 
    G1.QuestionnaireGroupID = MG.SourceGroupID 
INNER JOIN _QuestionnaireGroups G2 ON 
        G2.QuestionnaireID = MG.QuestionnaireID AND 
        G2.QuestionnaireGroupID = MG.GroupID AND 
        ( (G1.SourceType = G2.SourceType AND G1.SourceID = G2.SourceID) OR 
          (coalesce(G1.SourceID, G2.SourceID) IS NULL AND coalesce(G1.MatchingCode, '#@#') = coalesce(G2.MatchingCode, '@#@')) OR 
          (coalesce(G1.SourceID, G2.SourceID, G1.MatchingCode, G2.MatchingCode) IS NULL AND G1.Name = G2.Name) 
        )
WHERE MG.Level + 1 = @LeafLevel";

            int leaf = 0;
            while (queryCount > 0)
            {
                leaf++;
                queryCount = DataContext.Database.ExecuteNonQuery(leafLevelQuery, DataContext.Database.CreateParameter("@LeafLevel", System.Data.DbType.Int32, leaf));
            }            
        }

        /// <summary>
        /// Loads a group's question results for one result, bucketed by QuestionID in a sorted
        /// list, one list per question.
        /// </summary>
        public SortedList<int, List<QuestionResult>> GetGroupQuestionResults(int questionnaireResultID, int groupID)
        {
            SortedList<int, List<QuestionResult>> results = new SortedList<int, List<QuestionResult>>();

            // ORDER BY QuestionID makes all rows of one question arrive together, which the
            // bucketing below needs; scattered rows would add the same key twice and Add would
            // throw.
            string query = Model.Questionnaires.QuestionResult.GetSelectQuery() + " WHERE [QuestionnaireResultID] = @questionnaireResultID AND [QuestionnaireGroupID] = @groupID ORDER BY QuestionID ASC";
            DbParameter[] parameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("@questionnaireResultID", System.Data.DbType.Int32, questionnaireResultID),
                DataContext.Database.CreateParameter("@groupID", System.Data.DbType.Int32, groupID)
            };

            using (DbDataReader dataReader = DataContext.Database.ExecuteReader(query, parameters))
            {
                List<QuestionResult> list = null;
                int questionID = 0;
                while (dataReader.Read())
                {
                    var item = Model.Questionnaires.QuestionResult.CreateNew(dataReader);
                    // A new QuestionID closes the current list and starts another; e.g. IDs 7, 7,
                    // 9 give {7: two items, 9: one item}.
                    if (item.QuestionID != questionID)
                    {
                        if (list != null)
                            results.Add(questionID, list);

                        list = new List<QuestionResult>(1);
                        questionID = item.QuestionID;
                    }

                     list.Add(item);
                }

                // The last run is never closed inside the loop, so it is added here; with no rows
                // list stays null and the result is empty.
                if (list != null)
                {
                    results.Add(questionID, list);
                }
            }
            return results;
        }
        /// <summary>
        /// Removes rows with a negative ID outright, then flags every remaining row of the group
        /// with _Dirty and Delete, and returns both affected counts added together. Example: 2
        /// negative-ID rows and 3 others give 2 + 3 = 5. Running the DELETE first keeps those rows
        /// out of the UPDATE's count.
        /// </summary>
        public int DeleteLeafGroupResults(int questionnaireResultID, int leafGroupID)
        {
            int result = 0;

            result += DataContext.Database.ExecuteNonQuery("DELETE FROM _QuestionResults WHERE ([ID] < 0) AND [QuestionnaireResultID] = @questionnaireResultID AND [QuestionnaireGroupID] = @groupID ",
                DataContext.Database.CreateParameter("@questionnaireResultID", System.Data.DbType.Int32, questionnaireResultID),
                DataContext.Database.CreateParameter("@groupID", System.Data.DbType.Int32, leafGroupID)
            );

            result += DataContext.Database.ExecuteNonQuery("UPDATE _QuestionResults SET [_Dirty] = 1, [Delete] = 1 WHERE [QuestionnaireResultID] = @questionnaireResultID AND [QuestionnaireGroupID] = @groupID ",
                DataContext.Database.CreateParameter("@questionnaireResultID", System.Data.DbType.Int32, questionnaireResultID),
                DataContext.Database.CreateParameter("@groupID", System.Data.DbType.Int32, leafGroupID)
            );

            return result;
        }

        /// <summary>
        /// Maps each questionnaire ID to its ResultDate from _ControlQuestionnaires for one control
        /// and customer.
        /// </summary>
        public IDictionary<int, DateTime> GetResultDateControlledQuestionnaire(int controlID,int customerID)
        {
            var parameters = new[]
            {
                DataContext.Database.CreateParameter("@ControlID", System.Data.DbType.Int32, controlID),
                DataContext.Database.CreateParameter("@CustomerID", System.Data.DbType.Int32, customerID)
            };

            return DataContext.Database.ExecuteDictionary<int,DateTime>("SELECT QuestionnaireID, ResultDate FROM _ControlQuestionnaires WHERE ControlID = @ControlID AND CustomerID = @CustomerID", parameters);
        }

        /// <summary>
        /// Returns the employee's results for the customer whose questionnaire and result date both
        /// match a _ControlQuestionnaires row of the given control and customer.
        /// </summary>
        public IList<QuestionnaireResult> GetControlledQuestionnaireResults(int controlID, int controlledEmployeeID, int customerID)
        {
            var result = new List<QuestionnaireResult>();
            string query = $@"SELECT {Model.Questionnaires.QuestionnaireResult.GetSelectFields()} FROM _QuestionnaireResults 
                INNER JOIN ( SELECT * FROM _ControlQuestionnaires WHERE ControlID = @ControlID AND CustomerID = @CustomerID ) CQ
                    ON CQ.QuestionnaireID = _QuestionnaireResults.QuestionnaireID AND CQ.ResultDate = _QuestionnaireResults.ResultDate
                WHERE _QuestionnaireResults.CustomerID = @CustomerID AND _QuestionnaireResults.EmployeeID = @EmployeeID";
            using (var dataReader = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("ControlID", System.Data.DbType.Int32, controlID),
                DataContext.Database.CreateParameter("EmployeeID", System.Data.DbType.Int32, controlledEmployeeID),
                DataContext.Database.CreateParameter("CustomerID", System.Data.DbType.Int32, customerID)))
            {

                while (dataReader.Read())
                {
                    result.Add(Model.Questionnaires.QuestionnaireResult.CreateNew(dataReader));
                }
            }
            return result;
        }
    }
}
