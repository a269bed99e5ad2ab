using System;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Business class for questionnaire results - acts as an intermediate between views and business objects and data access layers
    /// </summary>
    internal partial class QuestionnaireManager : TaltedexManager, IQuestionnaireManager
    {
        /// <summary>
        /// Presence responses are restricted to the answers of the answer class:
        /// the answer with Value = 0 is the negative response, the first answer with any other Value is the positive response.
        /// A product is present when any of its consecutive results has a positive SKU count.
        /// </summary>
        private List<SourceIDResponse> ExtractPresence(int questionnaireID, List<IRProductResult> productResults, AnswerClass answerClass)
        {
            List<SourceIDResponse> result = new List<SourceIDResponse>();

            // Empty or null input yields an empty list, so no presence rows are written for this
            // questionnaire.
            if (productResults.IsNullOrEmpty())
            {
                return result;
            }

            //
            // SyraRix questions must insert all of the products even with a negative response.
            //

            List<Answer> answers = answerClass.GetAnswers();

            // The negative answer is the one with Value 0 and the positive one is the first with
            // any other Value; only the positive one is checked for null below.
            Answer offAnswer = answers?.FirstOrDefault(p => p.Value == 0);

            Answer onAnswer = answers?.FirstOrDefault(p => p.Value != 0);

            //
            // Should be defensive at least there would be an updated ID in the answer set
            //
            if (onAnswer == null)
            {
                return result;
            }

            string yesResponse = onAnswer.ID.ToString();
            string noResponse = offAnswer.ID.ToString();

            // Results must be grouped by product; a product split across non-adjacent runs yields
            // more than one response for the same SourceID.
            SourceIDResponse presence = new SourceIDResponse(productResults[0].TaltedexProductID.Value, productResults[0].SkuCount > 0 ? yesResponse : noResponse);

            for (int i = 1; i < productResults.Count; i++)
            {
                IRProductResult productResult = productResults[i];

                // A new product ID closes the previous run; within a run the response only ever
                // moves from no to yes, so one positive SKU count makes the product present.
                if (presence.SourceID != productResult.TaltedexProductID.Value)
                {
                    result.Add(presence); // add ones we have been working on
                    presence = new SourceIDResponse(productResult.TaltedexProductID.Value, productResult.SkuCount > 0 ? yesResponse : noResponse);
                }
                else if(productResult.SkuCount > 0)
                {
                    // override ONLY if this SKU count has a positive number
                    //
                    // otherwise preserve/ignore because there is a positive SKU postion found

                    presence.Response = yesResponse;
                }
            }

            // adding the last answer
            result.Add(presence);

            return result;
        }

        /// <summary>
        /// Presence responses are restricted to the answers of the answer class:
        /// the answer with Value = 0 is the negative response, the first answer with any other Value is the positive response.
        /// A product is present when any of its consecutive results has a positive SKU count.
        /// </summary>        
        private List<SourceIDResponse> ExtractPresence(int questionnaireID, List<IRTaltedexProductResult> productResults, AnswerClass answerClass)
        {
            List<SourceIDResponse> result = new List<SourceIDResponse>();

            // Same rules as the IRProductResult overload: empty input writes nothing, and results
            // must be grouped by product ID.
            if (productResults.IsNullOrEmpty())
            {
                return result;
            }

            //
            // Taltedex questions must insert all of the products even with a negative response.
            //

            List<Answer> answers = answerClass.GetAnswers();

            Answer offAnswer = answers?.FirstOrDefault(p => p.Value == 0);

            Answer onAnswer = answers?.FirstOrDefault(p => p.Value != 0);

            //
            // Should be defensive at least there would be an updated ID in the answer set
            //
            if (onAnswer == null)
            {
                return result;
            }

            string yesResponse = onAnswer.ID.ToString();
            string noResponse = offAnswer.ID.ToString();

            // The first result seeds the running response; the loop starts at index 1 and the last
            // run is added after the loop.
            SourceIDResponse presence = new SourceIDResponse(productResults[0].TaltedexProductID.Value, productResults[0].SkuCount > 0 ? yesResponse : noResponse);

            for (int i = 1; i < productResults.Count; i++)
            {
                IRTaltedexProductResult productResult = productResults[i];

                if (presence.SourceID != productResult.TaltedexProductID.Value)
                {
                    result.Add(presence); // add ones we have been working on
                    presence = new SourceIDResponse(productResult.TaltedexProductID.Value, productResult.SkuCount > 0 ? yesResponse : noResponse);
                }
                else if (productResult.SkuCount > 0)
                {
                    // override ONLY if this SKU count has a positive number
                    //
                    // otherwise preserve/ignore because there is a positive SKU postion found

                    presence.Response = yesResponse;
                }
            }

            // adding the last answer
            result.Add(presence);

            return result;
        }

        /// <summary>
        /// Sums the facing counts of consecutive results of the same product and
        /// returns the sum multiplied by 100 as the response for that product.
        /// </summary>
        public List<SourceIDResponse> ExtractShareOfShelf(int questionnaireID, List<IRProductResult> productResults, AnswerClass answerClass)
        {
            List<SourceIDResponse> result = new List<SourceIDResponse>();

            // Empty or null input yields no responses, which avoids the index 0 read below.
            if (productResults.IsNullOrEmpty())
            {
                return result;
            }

            // Facing counts of adjacent results with the same product are summed, then scaled by
            // 100 and written with no decimals; for example facings of 2 and 1 for one product
            // give "300".
            decimal value = productResults[0].FacingCount;
            SourceIDResponse shareOfShelf = new SourceIDResponse(productResults[0].TaltedexProductID.Value, string.Empty);

            for (int i = 1; i < productResults.Count; i++)
            {
                IRProductResult productResult = productResults[i];

                if (shareOfShelf.SourceID != productResult.TaltedexProductID.Value)
                {
                    value *= 100;
                    // The "#0." format rounds away any fraction, and the result depends on the
                    // current culture's decimal separator.
                    shareOfShelf.Response = value.ToString("#0.");
                    result.Add(shareOfShelf); // add ones we have been working on
                    shareOfShelf = new SourceIDResponse(productResult.TaltedexProductID.Value, string.Empty);
                    value = productResult.FacingCount;
                }
                else
                {
                    value += productResult.FacingCount;
                }
            }

            // adding the last answer
            value *= 100;
            shareOfShelf.Response = value.ToString("#0.");
            result.Add(shareOfShelf);

            return result;
        }

        /// <summary>
        /// <see cref="ExtractShareOfShelf(int, List{IRProductResult}, AnswerClass)"/>
        /// </summary>
        public List<SourceIDResponse> ExtractFacing(int questionnaireID, List<IRProductResult> productResults, AnswerClass answerClass)
        {
            List<SourceIDResponse> result = new List<SourceIDResponse>();

            // Sums adjacent facings as ExtractShareOfShelf does for IRProductResult, times 100 only
            // for a Real answer class (kept in hundredths); an Integer one takes them as they are.
            if (productResults.IsNullOrEmpty())
            {
                return result;
            }

            decimal value = productResults[0].FacingCount;
            SourceIDResponse shareOfShelf = new SourceIDResponse(productResults[0].TaltedexProductID.Value, string.Empty);

            for (int i = 1; i < productResults.Count; i++)
            {
                IRProductResult productResult = productResults[i];

                if (shareOfShelf.SourceID != productResult.TaltedexProductID.Value)
                {
                    value *= answerClass.AnswerType == AnswerTypes.Real ? 100 : 1;
                    shareOfShelf.Response = value.ToString("#0.");
                    result.Add(shareOfShelf); // add ones we have been working on
                    shareOfShelf = new SourceIDResponse(productResult.TaltedexProductID.Value, string.Empty);
                    value = productResult.FacingCount;
                }
                else
                {
                    value += productResult.FacingCount;
                }
            }

            // adding the last answer
            value *= answerClass.AnswerType == AnswerTypes.Real ? 100 : 1;
            shareOfShelf.Response = value.ToString("#0.");
            result.Add(shareOfShelf);

            return result;
        }

        /// <summary>
        /// <see cref="ExtractShareOfShelf(int, List{IRProductResult}, AnswerClass)"/>
        /// </summary>
        public List<SourceIDResponse> ExtractShareOfShelf(int questionnaireID, List<IRTaltedexProductResult> productResults, AnswerClass answerClass)
        {
            List<SourceIDResponse> result = new List<SourceIDResponse>();

            if (productResults.IsNullOrEmpty())
            {
                return result;
            }

            // Same summation as the IRProductResult overload; results for one product must be
            // adjacent to be summed into a single response.
            decimal value = productResults[0].FacingCount;
            SourceIDResponse shareOfShelf = new SourceIDResponse(productResults[0].TaltedexProductID.Value, string.Empty);

            for (int i = 1; i < productResults.Count; i++)
            {
                IRTaltedexProductResult productResult = productResults[i];

                if (shareOfShelf.SourceID != productResult.TaltedexProductID.Value)
                {
                    value *= 100;
                    shareOfShelf.Response = value.ToString("#0.");
                    result.Add(shareOfShelf); // add ones we have been working on
                    shareOfShelf = new SourceIDResponse(productResult.TaltedexProductID.Value, string.Empty);
                    value = productResult.FacingCount;
                }
                else
                {
                    value += productResult.FacingCount;
                }
            }

            // adding the last answer
            value *= 100;
            shareOfShelf.Response = value.ToString("#0.");
            result.Add(shareOfShelf);

            return result;
        }

        /// <summary>
        /// 
        /// Given a list of questions and responses for a particular questionnaire, this method will reconcile the responses to their repective questions.
        /// 
        /// questionResponses are ordered by MatchCode (e.g. PPMSMenuNumber)
        /// map2QuestionList are ordered by MatchCode (e.g. PPMSMenuNumber)
        /// the result is returned in MatchCode order; questions without responses are included with a null response
        /// only if the caller choses to do so.
        /// 
        /// </summary>
        public List<Pair<IRMap2Question,IRQuestionResponse>> BuildIRResponseQuestion(List<IRMap2Question> map2QuestionList, List<IRQuestionResponse> irQuestionResponse
            , bool includeNullResponse = false)
        {
            int questionResponseIndex = 0;
            int map2QuestionIndex = 0; // tracking control variable

            List<Pair<IRMap2Question,IRQuestionResponse>> result = new List<Pair<IRMap2Question,IRQuestionResponse>>();
            // Both lists must already be in ascending match order with the same case-insensitive
            // comparison; otherwise a response can skip past its question and is silently dropped.
            for (; questionResponseIndex < irQuestionResponse.Count && map2QuestionIndex < map2QuestionList.Count; questionResponseIndex++)
            {
                IRQuestionResponse questionResponse = irQuestionResponse[questionResponseIndex];
                    
                //
                // Find matching response question for present question response 
                // in cased we skip missing questions in the sequence
                //
                for (; map2QuestionIndex < map2QuestionList.Count &&
                    string.Compare(questionResponse.MatchCode, map2QuestionList[map2QuestionIndex].MatchKey, true) > 0; map2QuestionIndex++)
                {
                    // 
                    // The question has no response in the sequence
                    // so "skip" the question
                    //

                    // including anyway question + response == null

                    if (includeNullResponse)
                    {                        
                        result.Add(new Pair<IRMap2Question, IRQuestionResponse>(map2QuestionList[map2QuestionIndex], null));
                    }

                }
                    
                //
                // We have the right question mapped to a particular response to save
                // Note that there could be substitute responses for the smae match code
                // in different group that is the reason for the inner loop
                //
                for (; map2QuestionIndex < map2QuestionList.Count && string.Compare(questionResponse.MatchCode, map2QuestionList[map2QuestionIndex].MatchKey, true) == 0; 
                    
                    map2QuestionIndex++)
                {
                    result.Add(new Pair<IRMap2Question, IRQuestionResponse>(map2QuestionList[map2QuestionIndex], questionResponse));
                }
            }

            // add the residual(s) map2QuestionList with null responses
            if (includeNullResponse)
            {
                for (; map2QuestionIndex < map2QuestionList.Count; map2QuestionIndex++)
                {
                    result.Add(new Pair<IRMap2Question, IRQuestionResponse>(map2QuestionList[map2QuestionIndex], null));
                }
            }

            return result;
        }

        /// <summary>
        /// 
        /// Given a list of questions and responses for a particular questionnaire, this method will reconcile the responses to their repective questions.
        /// 
        /// questionResponses are ordered by SourceID
        /// map2QuestionList are ordered by SourceID
        /// the result is returned in SourceID order; questions without responses are included with a null response
        /// only if the caller choses to do so.
        /// 
        /// </summary>
        public List<Pair<SourceID2Question, SourceIDResponse>> BuildSourceResponseQuestion(List<SourceID2Question> map2QuestionList, List<SourceIDResponse> irQuestionResponse
            , bool includeNullResponse = false)
        {
            int questionResponseIndex = 0;
            int map2QuestionIndex = 0; // tracking control variable

            List<Pair<SourceID2Question, SourceIDResponse>> result = new List<Pair<SourceID2Question, SourceIDResponse>>();
            // Same two-cursor merge as BuildIRResponseQuestion, keyed on SourceID; both lists must
            // be sorted ascending by SourceID.
            for (; questionResponseIndex < irQuestionResponse.Count && map2QuestionIndex < map2QuestionList.Count; questionResponseIndex++)
            {
                SourceIDResponse questionResponse = irQuestionResponse[questionResponseIndex];

                //
                // Find matching response question for present question response 
                // in cased we skip missing questions in the sequence
                //
                for (; map2QuestionIndex < map2QuestionList.Count &&
                    questionResponse.SourceID > map2QuestionList[map2QuestionIndex].SourceID; map2QuestionIndex++)
                {
                    // 
                    // The question has no response in the sequence
                    // so "skip" the question
                    //

                    // including anyway question + response == null

                    if (includeNullResponse)
                    {
                        result.Add(new Pair<SourceID2Question, SourceIDResponse>(map2QuestionList[map2QuestionIndex], null));
                    }
                }

                //
                // We have the right question mapped to a particular response to save
                // Note that there could be substitute responses for the smae match code
                // in different group that is the reason for the inner loop
                //
                for (; map2QuestionIndex < map2QuestionList.Count && questionResponse.SourceID == map2QuestionList[map2QuestionIndex].SourceID;

                    map2QuestionIndex++)
                {
                    result.Add(new Pair<SourceID2Question, SourceIDResponse>(map2QuestionList[map2QuestionIndex], questionResponse));
                }
            }

            // add the residual(s) map2QuestionList with null responses
            if (includeNullResponse)
            {

                for (; map2QuestionIndex < map2QuestionList.Count; map2QuestionIndex++)
                {
                    result.Add(new Pair<SourceID2Question, SourceIDResponse>(map2QuestionList[map2QuestionIndex], null));
                }

            }

            return result;
        }

        /// <summary>
        /// Comparison for List.Sort: ascending GroupID, then ascending QuestionID; pairs equal on
        /// both compare as 0 and their relative order is not kept by the sort.
        /// </summary>
        public int OrderByGroupIDAndQuestion(Pair<IRMap2Question, IRQuestionResponse> x, Pair<IRMap2Question, IRQuestionResponse> y)
        {
            if (x.First.GroupID < y.First.GroupID)
            {
                return -1;
            }

            if (x.First.GroupID > y.First.GroupID)
            {
                return 1;
            }

            if (x.First.QuestionID < y.First.QuestionID)
            {
                return -1;
            }
            else if (x.First.QuestionID > y.First.QuestionID)
            {
                return 1;
            }

            return 0;
        }

        public int OrderByGroupIDAndQuestion(Pair<SourceID2Question, SourceIDResponse> x, Pair<SourceID2Question, SourceIDResponse> y)
        {
            if (x.First.GroupID < y.First.GroupID)
            {
                return -1;
            }

            if (x.First.GroupID > y.First.GroupID)
            {
                return 1;
            }

            if (x.First.QuestionID < y.First.QuestionID)
            {
                return -1;
            }
            else if (x.First.QuestionID > y.First.QuestionID)
            {
                return 1;
            }

            return 0;
        }


        public int ProcessIRSessionResult(Visit visit, EmployeeInfo employeeInfo, IRSessionResult sessionResult, IList<int> questonnaireIDs)
        {
            int rowsModified = 0;

            // Collects shelf-space questionnaires whose save touched rows, so their no-response
            // group entries are added once after all questionnaires.
            List<int> groupNoResponseQuestionnaireIDs = new List<int>();

            foreach (int questionnaireID in questonnaireIDs)
            {
                Questionnaire questionnaire = Questionnaire.GetByID(questionnaireID);

                List<SourceIDResponse> tuples = null;

                // Questionnaires with no IR answer class are skipped entirely and add nothing to
                // the returned count.
                AnswerClass answerClass = questionnaire.GetIRAnswerClass();

                if (answerClass != null)
                {
                    //
                    // There are subtle differences between the processing of questions of type 
                    // ShelfSpace and Presence, the first is only relying on AnswerClassID for identification
                    // and the second also relies on a metadata tag on the question
                    //

                    if (questionnaire.IsIRPresence())
                    {
                        // Presence, shelf space and facing are tested in that order, so a
                        // questionnaire matching more than one kind is handled only as the first.
                        tuples = ExtractPresence(questionnaire.ID, sessionResult.GetAllTaltedexProductResults(), answerClass);

                        rowsModified += UpdateSourceIDQuestionResponses(visit, questionnaire.ID, tuples, answerClass, true);
                    }
                    else if (questionnaire.IsIRShelfSpace())
                    {
                        tuples = ExtractShareOfShelf(questionnaire.ID, sessionResult.GetAllTaltedexProductResults(), answerClass);

                        int affectedRows = UpdateSourceIDQuestionResponses(visit, questionnaire.ID, tuples, answerClass, true);

                        rowsModified += affectedRows;

                        // Only shelf-space questionnaires are queued for AddNoOfShelfResponses,
                        // and only when the save changed at least one row.
                        if (affectedRows > 0)
                        {
                            groupNoResponseQuestionnaireIDs.Add(questionnaire.ID);
                        }

                    }
                    else if (questionnaire.IsIRFacing())
                    {
                        tuples = ExtractFacing(questionnaire.ID, sessionResult.GetAllTaltedexProductResults(), answerClass);

                        rowsModified += UpdateSourceIDQuestionResponses(visit, questionnaire.ID, tuples, answerClass, true);
                    }
                }
            }


            // Runs after the loop so every shelf-space questionnaire of this session has already
            // been saved.
            if (!groupNoResponseQuestionnaireIDs.IsNullOrEmpty())
            {                
                AddNoOfShelfResponses(visit, groupNoResponseQuestionnaireIDs);
            }

            return rowsModified;
        }

        /// <summary>
        /// Deletes all IR responses belonging to a particular visit and questionnaire ID but the count of connected groups with responses
        /// should be used to determine which groups within the questionnaire we should delete entirely.
        /// 
        /// Note that no-response responses are used to stamp a group present so if there are no question responses we need to delete the group
        /// as well.
        /// </summary>
        /// <param name="visit"></param>
        /// <param name="questionnaireID"></param>
        /// <returns></returns>
        public int DeleteIRResponses(Visit visit, int questionnaireID)
        {
            int rowsAffected = 0;

            QuestionnaireResult questionnaireResult = QuestionnaireResult.GetByVisitIDAndQuestionnaireID(visit.ID, questionnaireID);

            if (questionnaireResult == null)
            {
                return rowsAffected;
            }

            DbParameter questionnaireResultIDParameter = DataContext.Database.CreateParameter("QuestionnaireResultID",
                    System.Data.DbType.Int32, questionnaireResult.ID);

            // Find the affected groups belonging to IR questionnaires that have known IR questions
            IList<int> questionnaireGroups = DataContext.Database.ExecuteList<int>
                (
                "SELECT DISTINCT QuestionnaireGroupID FROM _QuestionResults WHERE QuestionnaireResultID = @QuestionnaireResultID AND IR = 1 ",
                questionnaireResultIDParameter
                );

            if (questionnaireGroups == null || questionnaireGroups.Count < 1)
            {
                // nothing to do
                return rowsAffected;
            }

            // DELETE all cloned _QuestionResults IR responses
            rowsAffected += DataContext.Database.ExecuteNonQuery("DELETE FROM _QuestionResults WHERE QuestionnaireResultID = @QuestionnaireResultID AND ID < 0 AND IR = 1"
                , questionnaireResultIDParameter);
            // Every IR row of this result is flagged for deletion, including rows that already
            // held the deleted response, so the count is nonzero whenever any IR row remains after
            // the purge of negative-ID rows.
            rowsAffected += DataContext.Database.ExecuteNonQuery("UPDATE _QuestionResults SET [_Dirty] = 1, [Delete] = 1 WHERE QuestionnaireResultID = @QuestionnaireResultID AND IR = 1"
                , questionnaireResultIDParameter);

            if (rowsAffected == 0)
            {
                // nothing to do
                return rowsAffected;
            }

            
            foreach (int questionnaireGroupID in questionnaireGroups)
            {
                DbParameter questionnaireGroupIDParameter = DataContext.Database.CreateParameter("QuestionnaireGroupID",
                        System.Data.DbType.Int32, questionnaireGroupID);
                
                // see if there is another question response different to the one we saved
                System.Tuple<int, int?> countDeletedAndCountNonDeleted = DataContext.Database.ExecuteTuple<int, int?>
                      (
                          "SELECT COUNT(ID), " +
                          "SUM(CASE WHEN [Delete]=1 THEN 0 WHEN Response = @deletedResponse THEN 0 ELSE 1 END ) " +
                          "FROM _QuestionResults WHERE QuestionnaireResultID = @QuestionnaireResultID AND QuestionnaireGroupID = @QuestionnaireGroupID"
                      , questionnaireResultIDParameter, questionnaireGroupIDParameter,
                      DataContext.Database.CreateParameter("deletedResponse", System.Data.DbType.String, QuestionResult.DeletedResponseValue)
                      );

                bool deleteGroup = false;

                // With no rows left in the group, a group result with a negative ID is removed
                // outright; only when no such row was removed is the group flagged for deletion as
                // well.
                if (countDeletedAndCountNonDeleted.Item1 == 0)
                {
                    // there are NO other questions, this could happen if we do not save no-responses products that have been shuffled and no-longer exist in the store
                    
                    deleteGroup = (DataContext.Database.ExecuteNonQuery
                        ("DELETE FROM _GroupResults WHERE QuestionnaireResultID = @QuestionnaireResultID AND QuestionnaireGroupID = @QuestionnaireGroupID AND ID < 0"
                            , questionnaireResultIDParameter, questionnaireGroupIDParameter) == 0);
                    
                }
                else
                {
                    // A group whose rows are all flagged or hold the deleted response counts as
                    // having no real answer and is marked deleted.
                    deleteGroup = countDeletedAndCountNonDeleted.Item2.GetValueOrDefault() == 0;
                }

                if (deleteGroup)
                {
                    // The [Delete] = 0 condition keeps a group already flagged from being dirtied
                    // again; these rows are not added to the returned count.
                    DataContext.Database.ExecuteNonQuery
                        ("UPDATE _GroupResults SET [_Dirty] = 1, [Delete] = 1 WHERE QuestionnaireResultID = @QuestionnaireResultID AND QuestionnaireGroupID = @QuestionnaireGroupID AND [Delete] = 0"
                        , questionnaireResultIDParameter, questionnaireGroupIDParameter);
                    
                }

            }

            return rowsAffected;
        }

        /// <summary>
        /// Use this method when the ScanSession produces responses with SKU+Orientation. This is a SyraRix interface design, where Orientation is important for classifying physical position.
        /// </summary>
        public int ProcessIRSessionResult(Visit visit, EmployeeInfo employeeInfo, IRTaltedexSessionResult sessionResult, IList<int> questonnaireIDs)
        {
            int rowsModified = 0;

            foreach (int questionnaireID in questonnaireIDs)
            {
                Questionnaire questionnaire = Questionnaire.GetByID(questionnaireID);
                // The session result builds the responses per questionnaire here, instead of the
                // presence, shelf-space and facing extractors.
                AnswerClass answerClass = questionnaire.GetIRAnswerClass();

                if (answerClass != null)
                {
                    List<SourceIDResponse> tuples = sessionResult.ExtractResponses(questionnaire, answerClass);

                    int affectedRows = UpdateSourceIDQuestionResponses(visit, questionnaire.ID, tuples, answerClass, true);
                    rowsModified += affectedRows;
                }
            }

            return rowsModified;
        }

        /// <summary>
        /// * When saving responses should NOT delete questions
        /// * Questions that are NOT answered SHOULD NOT have a group result at all, unless there are no questions responses for the entire group 
        /// </summary>
        private int UpdateIRQuestionResponses(Visit visit, int questionnaireID, List<IRQuestionResponse> questionResponses, bool deleteOther = false)
        {
            //
            // Lookup the match ID based on the template sample 
            // In theory there should be just a single retailer ID for the entire sample
            //
            List<IRMap2Question> map2QuestionList = GetIRMap2Questions(questionnaireID);
            
            // deleteOther is passed as includeNullResponse, so questions without a response are
            // written with a null answer only when it is true.
            List<Pair<IRMap2Question, IRQuestionResponse>> map2Responses 
                = BuildIRResponseQuestion(map2QuestionList, questionResponses, deleteOther);

            // With no matched questions nothing is created, including no questionnaire result for
            // the visit.
            if (map2Responses.IsNullOrEmpty())
            {
                return 0;
            }

            // Order by group replicates the original question list in GroupResultID and QuestionID order
            map2Responses.Sort(OrderByGroupIDAndQuestion);
           
            // ORDERED collection for inserting the ordered responses using a single questionnaire result
            // SAME VISIT ID
            // Same Questionnaire ID
            QuestionnaireResult questionnaireResult = GetOrCreateQuestionnaireResult(visit, questionnaireID);
            int questionnaireResultID = questionnaireResult.ID;

            GroupResult groupResult = null;
            SortedList<int, List<QuestionResult>> questionResults = null;

            for (int i = 0; i < map2Responses.Count; i++)
            {
                Pair<IRMap2Question, IRQuestionResponse> pair = map2Responses[i];

                // The group result and its saved question results are reloaded only when the group
                // changes; this relies on the sort above.
                if (groupResult?.QuestionnaireGroupID != pair.First.GroupID)
                {
                    groupResult = questionnaireResult.GetOrCreateGroupResult(pair.First.GroupID);
                    questionResults = GetGroupQuestionResults(groupResult.QuestionnaireResultID, groupResult.QuestionnaireGroupID);
                }

                string answerID = pair.Second?.Response; // a response could be null in this context

                // An existing saved result for the question is passed in as the old value so the
                // save can compare against it; otherwise null is passed.
                if (questionResults.TryGetValue(pair.First.QuestionID, out List<QuestionResult> oldValue))
                {
                    // this will not bump the visit status
                    InternalSaveSingleResponse(groupResult, pair.First.QuestionID, answerID, true, oldValue, false);
                }
                else
                {
                    // this will not bump the visit status
                    InternalSaveSingleResponse(groupResult, pair.First.QuestionID, answerID, true, null, false);
                }
            }

            // The count of processed pairs is returned, not the number of rows the saves changed.
            return map2Responses.Count;
        }
    }
}
