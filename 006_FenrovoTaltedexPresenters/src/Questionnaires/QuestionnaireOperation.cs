/*
 * Tracks one questionnaire being filled in and drives its group tree, question rows and stored
 * answers. The constructor builds the root GroupRowItem and hands it LoadSubgroupRowItems, so
 * subgroups are built lazily and cached per parent. Questions of a leaf group come from
 * LoadGroupQuestions, which loads responses once, links dependent questions to their parents and
 * marks image-recognition (IR) rows. Save and delete calls write QuestionResult records, then
 * UpdateGroupCountResponses keeps the group's GroupResult record and response count in step. The
 * CanBeDeleted methods only compute masks; DeleteQuestions and DeleteSubgroupsResponses change
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Presenters.Questionnaires {

    /// <summary>
    /// Holds the per-questionnaire state shared by the group and question rows: the IR flag, the
    /// trained product set, the subgroup cache and the cascade-blocking flag.
    /// </summary>
    public class QuestionnaireOperation {

        /// <summary>
        /// Picture count of the group result read by PrepareTakePhoto; nothing else in this class
        /// reads or writes it.
        /// </summary>
        private int _currentTakePhotoPictures;
        /// <summary>
        /// While true, ChangedQuestionResponse returns null at once, so bulk validation passes do
        /// not start a dependent-question cascade of their own.
        /// </summary>
        private bool _blockChangedQuestionResponse;

        private readonly IQuestionOperation _questionOperation;
        private readonly Business.Interfaces.IQuestionnaireManager _questionnaireManager;
        private readonly Business.Interfaces.IPictureManager _pictureManager;

        /// <summary>
        /// Product IDs recognised by IR; loaded only for questionnaires that can be completed by
        /// IR, which is also the only case where MarkIRQuestions reads it.
        /// </summary>
        private System.Collections.Generic.SortedSet<int> _irTrainedProductIDs;
        /// <summary>
        /// True when the visit already has IR photos; such answers become read-only for the user in
        /// SaveQuestionResponse and DeleteQuestions.
        /// </summary>
        private bool _irHasPhotoTaken;

        /// <summary>
        /// Cache of subgroup rows keyed by parent group ID, filled by LoadSubgroupRowItems.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<GroupRowItem>> _dictionarySubgroupRowItems;

        /// <summary>
        /// Looks the logger up on every access, keyed by the runtime type, so subclasses log under
        /// their own type.
        /// </summary>
        protected CompactFramework.Logging.ILog Log {
            get { return Fenrovo.CompactFramework.Logging.LogManager.GetLogger(GetType()); }
        }

        #region public

        /// <summary>
        /// Read-only mode also turns on FilterGroupWithResponse, so only groups with answers are
        /// shown. PrepareGroupResultInfo must run before GetGroupResultInfo because it builds the
        /// info that call reads.
        /// </summary>
        public QuestionnaireOperation(QuestionnaireResult questionnaireResult, IQuestionOperation questionOperation, Business.Interfaces.IQuestionnaireManager questionnaireManager, Business.Interfaces.IPictureManager pictureManager, bool history, bool readOnly) {
            _questionnaireManager = questionnaireManager;
            _pictureManager = pictureManager;
            _questionOperation = questionOperation;

            this.History = history;
            this.ReadOnly = readOnly;
            this.FilterGroupWithResponse = readOnly;

            this.QuestionnaireResult = questionnaireResult;
            this.Questionnaire = questionnaireResult.Questionnaire;

            // Sets _irHasPhotoTaken, which the next lines copy onto the root row.
            PrepareGroupResultInfo();

            var groupResultInfo = _questionnaireManager.GetGroupResultInfo(QuestionnaireResult.ID, Questionnaire.ID, Questionnaire.RootGroup.ID);
            this.RootGroupRowItem = new GroupRowItem(Questionnaire.RootGroup, groupResultInfo, this.LoadSubgroupRowItems);
            RootGroupRowItem.HasPhotoTakenIR = _irHasPhotoTaken;
            _dictionarySubgroupRowItems = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<GroupRowItem>>();
        }

        /// <summary>
        /// Works out whether IR photos exist for this visit, then asks the manager to build
        /// per-group result info. A result with no VisitID, or a questionnaire that cannot be
        /// completed by IR, always gets false.
        /// </summary>
        private void PrepareGroupResultInfo() {
            var irVisitID = QuestionnaireResult.VisitID;
            _irHasPhotoTaken = false;
            if (irVisitID.HasValue && Questionnaire.CanBeCompletedByIR()) {
                
                // The camera setting chooses the scope: for the cameras IsSyraRixrCamera matches,
                // any IR picture in the visit counts; otherwise only pictures for this
                // questionnaire count.
                _irHasPhotoTaken = IsSyraRixrCamera()
                    ? PictureResultInfo.GetCountIRPerVisit(irVisitID.Value) > 0
                    : PictureResultInfo.GetCountIRPerVisitAndQuestionnaire(irVisitID.Value, Questionnaire.ID) > 0;
            }

            // Passes the inverse of History together with the IR flag; ReloadGroupResultInfo
            // repeats this whole method.
            _questionnaireManager.BuildGroupResultInfo(QuestionnaireResult.ID, Questionnaire.ID, !History, _irHasPhotoTaken);
            if (Questionnaire.CanBeCompletedByIR()) {
                _irTrainedProductIDs = _questionnaireManager.GetTrainedProductIDs();
            }
        }

        public QuestionnaireResult QuestionnaireResult { get; private set; }

        public Questionnaire Questionnaire { get; private set; }

        public GroupRowItem RootGroupRowItem { get; private set; }

        public bool FilterGroupWithResponse { get; private set; }

        public bool History { get; private set; }
        public bool ReadOnly { get; private set; }

        /// <summary>
        /// Read-only view of _irHasPhotoTaken as last computed by PrepareGroupResultInfo.
        /// </summary>
        public bool IRHasPhotoTaken => _irHasPhotoTaken;

        /// <summary>
        /// Loads the group's stored responses only when none are cached. Clearing
        /// ListQuestionResponses to null, as InternalDeleteSubgroupsResponses does, forces a reload
        /// on the next call.
        /// </summary>
        public void LoadGroupAllResponses(GroupRowItem group) {
            if (group.ListQuestionResponses == null) {
                group.ListQuestionResponses = _questionnaireManager.GetGroupQuestionResults(QuestionnaireResult.ID, group.ID);
            }
        }

        /// <summary>
        /// Returns the child rows of a group and reuses the cached list when every cached row is
        /// still current. Example: cached rows A and B with only B flagged NeedReloadResultInfo;
        /// subgroup info is fetched again, B gets fresh info, both get the current IR flag, and the
        /// same list instance is returned.
        /// </summary>
        public List<GroupRowItem> LoadSubgroupRowItems(GroupRowItem parentRowItem) {
            GroupResultInfo groupResultInfo = null;
            List<GroupRowItem> list;
            // A cache miss leaves list null, which sends control to the build branch below.
            if (_dictionarySubgroupRowItems.TryGetValue(parentRowItem.ID, out list)) {
                if (list.All(p => p.NeedReloadResultInfo == false)) {
                    return list;
                }
            }

            var subgroupsInfo = _questionnaireManager.GetSubgroupsInfo(QuestionnaireResult.ID, Questionnaire.ID, parentRowItem.ID);

            if (list != null) {
                foreach (var groupRowItem in list) {
                    if (groupRowItem.NeedReloadResultInfo) {
                        // When the group has no info entry, TryGetValue leaves null, so
                        // SetGroupInfo receives null.
                        subgroupsInfo.TryGetValue(groupRowItem.ID, out groupResultInfo);
                        groupRowItem.SetGroupInfo(groupResultInfo);
                    }
                    // Every cached row gets the IR flag again, because ReloadGroupResultInfo may
                    // have changed it.
                    groupRowItem.HasPhotoTakenIR = _irHasPhotoTaken;
                }
                return list;
            }
            
            list = new List<GroupRowItem>();
            foreach (var group in parentRowItem.BusinessObject.GetSubGroups()) {
                subgroupsInfo.TryGetValue(group.ID, out groupResultInfo);
                // With the filter on (read-only), a group is kept only when it has an info entry
                // with a non-zero response count; with it off, every subgroup is kept.
                if (!FilterGroupWithResponse || (groupResultInfo != null && groupResultInfo.Responses != 0)) {
                    var groupRowItem = new GroupRowItem(parentRowItem, group, groupResultInfo);
                    if (group.HasThumbnail) {
                        // A group marked HasThumbnail is expected to have SourceType and SourceID
                        // set, since .Value is read without a check.
                        groupRowItem.ImagePath = _pictureManager.GetThumbnailPath(ThumbnailType.Product, group.SourceType.Value, group.SourceID.Value);
                    }
                    else {
                        groupRowItem.ImagePath = null;
                    }

                    groupRowItem.HasPhotoTakenIR = _irHasPhotoTaken;
                    list.Add(groupRowItem);
                }
            }
            // Add, not an indexer set: reaching this point means the key was not cached.
            _dictionarySubgroupRowItems.Add(parentRowItem.ID, list);
            return list;
        }
        
        /// <summary>
        /// Default filters: inactive questions are dropped unless viewing history, and unanswered
        /// questions are dropped in read-only mode.
        /// </summary>
        public List<QuestionRowItem> LoadGroupQuestions(GroupRowItem leafGroupRowItem) {
            return LoadGroupQuestions(leafGroupRowItem, !History, ReadOnly);
        }

        /// <summary>
        /// Builds the question rows of one leaf group in link order, attaching each row's stored
        /// responses and thumbnail. Any exception yields an empty list.
        /// </summary>
        public List<QuestionRowItem> LoadGroupQuestions(GroupRowItem leafGroupRowItem, bool filterActiveQuestion, bool filterQuestionWithResponse) {
            try {
                LoadGroupAllResponses(leafGroupRowItem);

                Business.Model.Questionnaires.Group group = leafGroupRowItem.BusinessObject;
                List<QuestionRowItem> listQuestionRowItem = new List<QuestionRowItem>();

                IEnumerable<GroupQuestionLink> linkQuestions = group.GetAllGroupQuestionLinks();
                if (filterActiveQuestion) {
                    linkQuestions = linkQuestions.Where(q => q.Question.IsActive);
                }

                foreach (var linkQuestion in linkQuestions) {

                    QuestionRowItem questionRowItem = new QuestionRowItem(linkQuestion, leafGroupRowItem, _questionOperation);
                    // Responses are attached before the filter so HasResponse can be checked on
                    // them.
                    questionRowItem.QuestionResults = leafGroupRowItem.GetQuestionResponse(questionRowItem.BusinessObject);

                    if (filterQuestionWithResponse && questionRowItem.HasResponse() == false) { continue; }

                    if (questionRowItem.BusinessObject.SourceType.HasValue && questionRowItem.BusinessObject.SourceID.HasValue) {
                        questionRowItem.ImagePath = _pictureManager.GetThumbnailPath(ThumbnailType.Product,
                            questionRowItem.BusinessObject.SourceType.Value, questionRowItem.BusinessObject.SourceID.Value);
                    }
                    else {
                        questionRowItem.ImagePath = null;
                    }

                    listQuestionRowItem.Add(questionRowItem);
                }

                // Dependents are linked to parents only after the whole list is built, because
                // MarkDependentQuestions scans the full list backwards.
                MarkDependentQuestions(listQuestionRowItem);
                if (Questionnaire.CanBeCompletedByIR()) {
                    MarkIRQuestions(leafGroupRowItem, listQuestionRowItem);
                }

                return listQuestionRowItem;
            }
            catch (Exception) {
            }

            return new List<QuestionRowItem>();
        }

        /// <summary>
        /// Tells whether saving this response empties the question. A non-empty response never
        /// does. For the check types it is true only when at least one answer was filled and the
        /// one at the given index was the last filled one. Example: filled responses at indexes 0
        /// and 2, index 2 cleared: 2 becomes 1, so false. With only index 0 filled: 1 becomes 0, so
        /// true. Any other type with an empty response gives true.
        /// </summary>
        public bool IsResponseGenerateDelete(QuestionRowItem question, string response, int indexQuestionResult) {
            if (string.IsNullOrEmpty(response) == false) { return false; }

            if (question.Question.AnswerClass.AnswerType == AnswerTypes.Check || question.Question.AnswerClass.AnswerType == AnswerTypes.CheckTitle ||
                question.Question.AnswerClass.AnswerType == AnswerTypes.CheckText) {
                var listQuestionResult = question.Group.GetQuestionResponse(question.Question);
                int countNotNull = 0;
                // Copy of the count that drops by one if the answer being edited is currently
                // filled.
                int countNotNullTmp = countNotNull;
                if (listQuestionResult != null) {
                    countNotNullTmp = countNotNull = listQuestionResult.Count(r => string.IsNullOrEmpty(r.Response) == false);
                    if (indexQuestionResult >= 0 && indexQuestionResult < listQuestionResult.Count && string.IsNullOrEmpty(listQuestionResult[indexQuestionResult].Response) == false) {
                        countNotNullTmp--;
                    }
                }
                return (countNotNull > 0 && countNotNullTmp == 0);
            }
            return true;
        }

        /// <summary>
        /// Stores one answer for a question row and returns whether the group's answered-question
        /// count changed. It refuses a row from another questionnaire, and refuses a non-empty
        /// answer on an IR-filled row once IR photos exist. Stored text is limited to 60
        /// characters.
        /// </summary>
        public bool SaveQuestionResponse(QuestionRowItem rowItem, string response, int indexQuestionResult) {

            Business.Model.Questionnaires.Group group = rowItem.Group.BusinessObject;
            Question question = rowItem.Question;

            if (group.QuestionnaireID != QuestionnaireResult.QuestionnaireID) { return false; }
            // An empty response still passes here, which lets TrySaveDefaultAnswers write to IR
            // rows.
            if (rowItem.IsFilledByIR && _irHasPhotoTaken && string.IsNullOrEmpty(response) == false) { return false; }

            List<QuestionResult> listQuestionResult = rowItem.Group.GetQuestionResponse(question);
            if (listQuestionResult == null) {
                // The new list is registered with the group first, so the saves below fill the
                // group's own list.
                listQuestionResult = new List<QuestionResult>();
                rowItem.Group.SaveQuestionResponse(question, listQuestionResult);
            }

            bool enumeratedAnswerType = question.AnswerClass.AnswerType == AnswerTypes.Check ||
                                        question.AnswerClass.AnswerType == AnswerTypes.CheckTitle ||
                                        question.AnswerClass.AnswerType == AnswerTypes.CheckText;

            // Only Radio and List answers treat an empty response as a deletion; other types store
            // the empty text.
            bool deleteResponse = string.IsNullOrEmpty(response) && (question.AnswerClass.AnswerType == AnswerTypes.Radio || question.AnswerClass.AnswerType == AnswerTypes.List);

            string detailResponse = String.Empty;
            // For long BigText, the full text (first 500 chars) goes to a detail record and the
            // answer keeps 57 characters plus "...". Example: 120 chars gives a 120-char detail
            // and a 60-char answer; 800 chars gives a 500-char detail.
            if (question.AnswerClass.AnswerType == AnswerTypes.BigText) {
                if (response.Length > 60) {
                    if (response.Length > 500) detailResponse = response.Substring(0, 500);
                    else detailResponse = response;
                    response = response.Substring(0, 57) + "...";

                    foreach (var questionResult in listQuestionResult) {
                        var resultDetail = QuestionResultDetail.GetByQuestionResultID(questionResult.ID);
                        if (resultDetail == null) continue;

                        // Detail rows of records with a negative ID are removed outright; rows of
                        // records already marked Delete are blanked and saved.
                        if (questionResult.ID < 0) {
                            QuestionResultDetail.DeleteByQuestionResultID(questionResult.ID);
                        }
                        else if (questionResult.Delete) {
                            resultDetail.Response = string.Empty;
                            QuestionResultDetail.Save(resultDetail);
                        }
                    }
                }
            }

            // Every answer type is cut to 60 characters here; the BigText path above already ends
            // at exactly 60.
            if (response.Length > 60) response = response.Substring(0, 60);

            // работаем с мультилист и чекбоксом
            if (enumeratedAnswerType) {
                // Check-type questions keep one QuestionResult per ticked option. An explicit
                // index edits that entry, otherwise an empty entry is reused, otherwise a new
                // record is created.
                int iNeedUpdate = -1;
                if (indexQuestionResult > -1) {
                    QuestionResult q = listQuestionResult[indexQuestionResult];
                    q.Response = response;
                    q.Delete = q.Response.IsNullOrEmpty();
                    // Save may return null; the entry is then dropped from the list.
                    listQuestionResult[indexQuestionResult] = QuestionResult.Save(q);
                    if (listQuestionResult[indexQuestionResult] == null)
                        listQuestionResult.RemoveAt(indexQuestionResult);
                }
                else if ((iNeedUpdate = listQuestionResult.FindIndex(p => string.IsNullOrEmpty(p.Response))) >= 0) {
                    // был удален, только текущий обновляем, остальные в ignore
                    listQuestionResult[iNeedUpdate].Response = response;
                    // A reused empty entry is revived, so it is no longer marked for deletion.
                    listQuestionResult[iNeedUpdate].Delete = false;
                    listQuestionResult[iNeedUpdate] = QuestionResult.Save(listQuestionResult[iNeedUpdate]);
                    if (listQuestionResult[iNeedUpdate] == null)
                        listQuestionResult.RemoveAt(iNeedUpdate);
                }
                else {
                    // добавляем новый
                    QuestionResult questionResult = QuestionResult.Save(QuestionResult.CreateNew(QuestionnaireResult.ID, group.ID, question.ID, response));
                    // A failed save of a new record leaves the list unchanged.
                    if (questionResult != null) {
                        listQuestionResult.Add(questionResult);
                    }
                }
            }
            else if (listQuestionResult.Count > 1) {
                // если их больше одного, то последний обновляем, остальные удаляем
                List<QuestionResult> list = listQuestionResult.OrderBy(p => p.ID).ToList();
                // The list is refilled with the saved records, so in-memory entries match what
                // Save returned.
                listQuestionResult.Clear();

                // The entry with the highest ID keeps the answer; every older one is blanked and
                // marked for deletion.
                QuestionResult r = list[list.Count - 1];
                r.Response = response;
                r.Delete = deleteResponse;
                QuestionResult q;
                q = QuestionResult.Save(r);
                if (q != null) listQuestionResult.Add(q);
                list.RemoveAt(list.Count - 1);

                foreach (var item in list) {
                    item.Response = string.Empty;
                    item.Delete = true;
                    q = QuestionResult.Save(item);
                    if (q != null) listQuestionResult.Add(q);
                }
            }
            else {
                // Zero or one existing record: update it, or create one unless this is a
                // Radio/List deletion. If no record exists and the answer is a deletion, nothing
                // is saved and the list stays empty.
                QuestionResult questionResult = listQuestionResult.FirstOrDefault();
                if (questionResult != null) {
                    questionResult.Response = response;
                    questionResult.Delete = deleteResponse;
                }
                else if (!deleteResponse) {
                    questionResult = QuestionResult.CreateNew(QuestionnaireResult.ID, group.ID, question.ID, response);
                }
                listQuestionResult.Clear();
                if (questionResult != null) {
                    var result = QuestionResult.Save(questionResult);
                    if (result != null) {
                        listQuestionResult.Add(result);
                    }
                }
            }
            
            // The row points at the refreshed list before counts are recomputed.
            rowItem.QuestionResults = listQuestionResult;
            if (question.AnswerClass.AnswerType == AnswerTypes.BigText) {
                // The detail is kept only while a non-deleted result exists. Long text writes the
                // full detail. Short text replaces the detail only when one exists with a positive
                // result ID. Both write against the first entry of the list.
                QuestionResult questionResult = listQuestionResult.FirstOrDefault(p => !p.Delete);
                if (questionResult != null) {
                    var qDetail = QuestionResultDetail.GetByQuestionResultID(questionResult.ID);
                    if (string.IsNullOrEmpty(detailResponse) == false) {
                        qDetail = QuestionResultDetail.CreateNew(rowItem.QuestionResults[0].ID, detailResponse);
                        QuestionResultDetail.Save(qDetail);
                    }
                    else if ((qDetail != null) && (qDetail.QuestionResultID > 0)) {
                        qDetail = QuestionResultDetail.CreateNew(rowItem.QuestionResults[0].ID, response);
                        QuestionResultDetail.Save(qDetail);
                    }
                }
            }

            // The return value reports whether the group's answered-question count changed.
            return UpdateGroupCountResponses(rowItem.Group);
        }

        /// <summary>
        /// Recomputes how many questions in the group have answers and keeps the GroupResult record
        /// in step. Going from 0 to some count creates or revives it. Going from some count to 0
        /// marks it deleted, unless it holds pictures. Example: 2 answered become 0, so the record
        /// is deleted and true is returned.
        /// </summary>
        private bool UpdateGroupCountResponses(GroupRowItem group) {
            int countResponse = group.CountResponses;
            int newCountResponses = group.ListQuestions.Count(p => p.HasResponse());
            if (countResponse == 0 && newCountResponses > 0) {
                SaveToGroupResults(group.BusinessObject);
            }
            else if (countResponse > 0 && newCountResponses == 0) {
                DeleteFromGroupResult(group.BusinessObject);
            }
            else if (newCountResponses == 0 && group.HasPhotosTaken() == false) {
                if (group.ListQuestions.All(p => p.IsEmptyResponse())) {
                    foreach (var rowItem in group.ListQuestions) {
                        var responses = group.GetQuestionResponse(rowItem.Question);
                        if (responses == null) continue;

                        if (responses.Count == 1) {
                            responses[0].Delete = true;
                            var q = QuestionResult.Save(responses[0]);
                            // A failed save empties the list rather than keeping a stale entry.
                            if (q != null) responses[0] = q;
                            else responses.Clear();
                        }
                        else if (responses.Count > 0) {
                            // Records are saved in ID order; ones whose save returns null drop
                            // out.
                            List<QuestionResult> list = responses.OrderBy(p => p.ID).ToList();
                            responses.Clear();
                            foreach (var item in list) {
                                item.Delete = true;
                                var q = QuestionResult.Save(item);
                                if (q != null) responses.Add(q);
                            }
                        }
                    }
                    DeleteFromGroupResult(group.BusinessObject);
                }
            }
            // The cached count must be updated every time, so the next call compares against the
            // current value.
            group.CountResponses = newCountResponses;
            return (countResponse != newCountResponses);
        }

        /// <summary>
        /// Fills default answers for IR-filled questions in a group with no answers yet, once IR
        /// photos exist. It runs only when the questions loaded belong to this group and the IR
        /// answer class has a default.
        /// </summary>
        public bool TrySaveDefaultAnswers(GroupRowItem group) {
            if (group.CountResponses == 0 && IRHasPhotoTaken && group.ListQuestions.IsNullOrEmpty() == false) {
                var answerClass = Questionnaire.GetIRAnswerClass();

                if (group.ListQuestions[0].Group.ID == group.ID && answerClass.DefaultAnswer != null) {
                    // Defaults are written only when the group already has input: a non-IR
                    // question with a default answer, or photos taken.
                    if (group.ListQuestions.Any(p => p.IsFilledByIR == false && p.Question.HasDefaultAnswer) || group.HasPhotosTaken()) {
                        foreach (QuestionRowItem rowItem in group.ListQuestions.Where(p => p.IsFilledByIR && p.Question.HasDefaultAnswer)) {
                            // An empty response with index -1 takes the default-answer path of
                            // SaveQuestionResponse; the IR guard there blocks only non-empty
                            // responses.
                            SaveQuestionResponse(rowItem, string.Empty, -1);
                        }
                    }
                }
            }

            // Counts are recomputed even when nothing was saved.
            return UpdateGroupCountResponses(group);
        }

        /// <summary>
        /// Clears every stored answer of the given rows, which must all belong to the group of the
        /// first row; an empty list fails at index 0. IR-filled rows are skipped once IR photos
        /// exist.
        /// </summary>
        public void DeleteQuestions(IList<QuestionRowItem> listQuestion) {
            GroupRowItem groupRowItem = listQuestion[0].Group;
            Business.Model.Questionnaires.Group group = listQuestion[0].Group.BusinessObject;

            foreach (QuestionRowItem rowItem in listQuestion) {
                if (rowItem.IsFilledByIR && _irHasPhotoTaken == true) {
                    continue;
                }
                IList<QuestionResult> listQuestionResult = rowItem.Group.GetQuestionResponse(rowItem.Question);
                if (listQuestionResult != null) {
                    // Walks backwards so that RemoveAt drops only entries already visited and does
                    // not shift the ones still to come.
                    for (int i = listQuestionResult.Count - 1; i >= 0; i--) {
                        QuestionResult q = listQuestionResult[i];
                        q.Response = string.Empty;
                        q.Delete = true;

                        if (rowItem.Question.AnswerClass.AnswerType == AnswerTypes.BigText) {
                            var detail = QuestionResultDetail.GetByQuestionResultID(q.ID);
                            if (detail != null) {
                                // A detail with a negative result ID is removed; otherwise it is
                                // blanked and saved.
                                if (detail.QuestionResultID < 0) {
                                    QuestionResultDetail.DeleteByQuestionResultID(detail.QuestionResultID);
                                }
                                else {
                                    detail.Response = string.Empty;
                                    QuestionResultDetail.Save(detail);
                                }
                            }
                        }

                        var qq = QuestionResult.Save(q);
                        if (qq == null) {
                            listQuestionResult.RemoveAt(i);
                        }
                        else {
                            listQuestionResult[i] = qq;
                        }
                    }
                }

                // A nested question with a default answer may now have a default that no longer
                // fits its parent, so it is checked again after each clear.
                if (rowItem.ParentQuestion != null && string.IsNullOrEmpty(rowItem.DefaultResponse) == false) {
                    // для вложенных вопросов все ответы не зависимые, валидируем после каждого удаления
                    if (rowItem.ValidateResponse() == false) {
                        rowItem.SaveEmptyResponse();
                    }
                }
            }

            UpdateGroupCountResponses(groupRowItem);
        }

        /// <summary>
        /// Removes all answers below the group and then resets the counts cached in its result
        /// info.
        /// </summary>
        public void DeleteSubgroupsResponses(GroupRowItem group) {
            InternalDeleteSubgroupsResponses(group);
            group.ClearCountResponsesFromGroupResultInfo();
        }

        /// <summary>
        /// Writes IR defaults first, so the validation passes see them, then clears answers that no
        /// longer fit customer context or their parent answer.
        /// </summary>
        public void ValidateResponse(GroupRowItem group) {
            TrySaveDefaultAnswers(group);

            this.ValidateAllCustomerContextResponses(group.ListQuestions);
            this.ValidateAllDenpendentQuestionResponses(group.ListQuestions);
        }

        /// <summary>
        /// Clears answers that fail validation in customer-context answer classes. The block flag
        /// is held for the whole loop, so a ChangedQuestionResponse call made meanwhile returns
        /// null.
        /// </summary>
        public void ValidateAllCustomerContextResponses(IList<QuestionRowItem> listQuestions) {
            _blockChangedQuestionResponse = true;
            foreach (QuestionRowItem rowItem in listQuestions) {
                Business.Model.Questionnaires.AnswerClass answerClass = rowItem.Question.AnswerClass;
                if (answerClass.AnswerClassInfo != null && answerClass.AnswerClassInfo.CustomerContext && rowItem.ValidateResponse() == false) {
                    rowItem.SaveEmptyResponse();
                }
            }
            _blockChangedQuestionResponse = false;
        }

        /// <summary>
        /// Same pass for every question that has a parent; the order of the list matters only
        /// through each row's own validation.
        /// </summary>
        public void ValidateAllDenpendentQuestionResponses(IList<QuestionRowItem> listQuestions) {
            _blockChangedQuestionResponse = true;
            foreach (QuestionRowItem rowItem in listQuestions) {
                if (rowItem.ParentQuestion != null && rowItem.ValidateResponse() == false) {
                    rowItem.SaveEmptyResponse();
                }
            }

            _blockChangedQuestionResponse = false;
        }

        public bool IsBlockChangedQuestionResponse { get { return _blockChangedQuestionResponse; } }

        /// <summary>
        /// Uses the changed question's own group list as the scope.
        /// </summary>
        public IList<QuestionRowItem> ChangedQuestionResponse(QuestionRowItem changedQuestion) {
            return ChangedQuestionResponse(changedQuestion.Group.ListQuestions, changedQuestion);
        }

        // оповещение о измени  ответов тех вопросов, родитель которых был изменен
        public IList<QuestionRowItem> ChangedQuestionResponse(IList<QuestionRowItem> groupQuestions, QuestionRowItem changedQuestion) {
            // Returns null (not an empty list) when a cascade is already running or the question
            // has no dependents; callers must handle both results.
            if (_blockChangedQuestionResponse) { return null; }

            if (changedQuestion.HasDependentQuestions == false) { return null; }

            List<QuestionRowItem> resultList = new List<QuestionRowItem>();

            // Составляем список изменных вопросов. т.е. ответы на этих вопросах были изменены с помощью тригеров
            List<QuestionRowItem> changedList = new List<QuestionRowItem>();
            // The cascade grows while iterating: a child whose answer gets cleared joins
            // changedList, so its own children later in the list are visited too. This works in
            // one forward pass because MarkDependentQuestions always links a child to a question
            // that comes before it.
            changedList.Add(changedQuestion);

            _blockChangedQuestionResponse = true;
            foreach (QuestionRowItem rowItem in groupQuestions) {
                if (rowItem.ParentQuestion != null && changedList.FirstOrDefault(p => p.ID == rowItem.ParentQuestion.ID) != null) {
                    // Every direct or indirect dependent is returned, even if its answer was still
                    // valid and left untouched.
                    resultList.Add(rowItem);
                    // родительский ответ актуальный
                    if (rowItem.ValidateResponse() == false) {
                        rowItem.SaveEmptyResponse();
                        // если для текущего впороса дальше есть зависимые вопросы, то заносим в список, 
                        // что ответ текущего вопроса изменился
                        if (rowItem.HasDependentQuestions) {
                            changedList.Add(rowItem);
                        }
                    }
                }
            }
            _blockChangedQuestionResponse = false;

            return resultList;
        }

        // после определения того что у вопроса есть дочерние вопросы - необходимо пометить дочерние вопросы как дочерние
        public void MarkDependentQuestions(IList<QuestionRowItem> groupQuestions) {
            // Links each question that has a ParentAnswerClassID to the nearest earlier question
            // whose answer class matches. Example: A(class 5), B(parent class 5, class 7),
            // C(parent class 7). Scanning from the end: C waits; B matches C, so C's parent is B,
            // and B waits; A matches B, so B's parent is A.
            List<QuestionRowItem> listParents = new List<QuestionRowItem>();

            for (int i = groupQuestions.Count - 1; i >= 0; i--) {
                QuestionRowItem rowItem = groupQuestions[i];

                for (int j = listParents.Count - 1; j >= 0; j--) {
                    QuestionRowItem parent = listParents[j];
                    if (parent.Question.AnswerClass.ParentAnswerClassID == rowItem.Question.AnswerClassID) {
                        parent.SetParent(rowItem);
                        // Once linked, a question stops waiting, so an earlier question of the
                        // same class cannot take it.
                        listParents.RemoveAt(j);
                    }
                }

                // Questions whose parent never appears earlier stay unlinked.
                if (rowItem.Question.AnswerClass.ParentAnswerClassID.HasValue) {
                    listParents.Add(rowItem);
                }
            }
        }

        /// <summary>
        /// Builds the list of rows a delete really affects: the question itself, plus dependents in
        /// list order whose parent's answer would change after the delete. Without dependents it is
        /// just the question.
        /// </summary>
        public IList<QuestionRowItem> RebuildQuestionsDeleteList(QuestionRowItem deleteQuestion) {
            List<QuestionRowItem> resultList = new List<QuestionRowItem>();
            if (deleteQuestion.HasDependentQuestions == false) {
                resultList.Add(deleteQuestion);
                return resultList;
            }

            var list = deleteQuestion.Group.ListQuestions;
            foreach (var question in list) {
                if (question.ID == deleteQuestion.ID) {
                    resultList.Add(question);
                }
                else if (question.ParentQuestion != null && resultList.FirstOrDefault(p => p.ID == question.ParentQuestion.ID) != null
                         && GetResponseAfterDelete(resultList, question.ParentQuestion) != question.ParentQuestion.QuestionResponse) {
                    resultList.Add(question);
                }
            }

            return resultList;
        }

        /// <summary>
        /// List version of the above: the input is returned unchanged when no row has dependents or
        /// the group's question list is empty; otherwise the result follows group order, not input
        /// order.
        /// </summary>
        public IList<QuestionRowItem> RebuildQuestionsDeleteList(IList<QuestionRowItem> deleteQuestions) {
            var ExistDependentQuestion = deleteQuestions.FirstOrDefault(question => question.HasDependentQuestions);
            if (ExistDependentQuestion == null) {
                return deleteQuestions;
            }
            var list = deleteQuestions.FirstOrDefault()?.Group?.ListQuestions;
            if (list.IsNullOrEmpty()) {
                return deleteQuestions;
            }

            var resultList = new List<QuestionRowItem>(deleteQuestions.Count);
            foreach (var question in list) {
                if (deleteQuestions.FirstOrDefault(p => p.ID == question.ID) != null) {
                    resultList.Add(question);
                }
                else if (question.ParentQuestion != null
                      && resultList.FirstOrDefault(p => p.ID == question.ParentQuestion.ID) != null
                      && GetResponseAfterDelete(resultList, question.ParentQuestion) != question.ParentQuestion.QuestionResponse) {
                    resultList.Add(question);
                }
            }

            return resultList;
        }
        
        /// <summary>
        /// Single-question checks revert to defaults by default.
        /// </summary>
        public QuestionDeleteMask CanBeDeletedQuestion(QuestionRowItem question) {
            return CanBeDeletedQuestion(question, true);
        }

        public QuestionDeleteMask CanBeDeletedQuestion(QuestionRowItem question, bool revertToDefault) {
            List<QuestionRowItem> list = new List<QuestionRowItem>();
            list.Add(question);
            return CanBeDeletedQuestions(list, revertToDefault);
        }

        public QuestionDeleteMask CanBeDeletedQuestions(IList<QuestionRowItem> deleteQuestions) {
            return CanBeDeletedQuestions(deleteQuestions, true);
        }

        /// <summary>
        /// Returns a mask of reasons that warn about or block a delete, or None when the delete may
        /// go ahead. Empty input gives None. IR answers on rows read from IR photos return
        /// HasResponsesFromIR at once. Other flags are kept only when the delete would leave the
        /// group with no answers at all.
        /// </summary>
        public QuestionDeleteMask CanBeDeletedQuestions(IList<QuestionRowItem> deleteQuestions, bool revertToDefault) {
            if (deleteQuestions == null || deleteQuestions.Count == 0) {
                return QuestionDeleteMask.None;
            }

            var group = deleteQuestions[0].Group;
            QuestionDeleteMask result = QuestionDeleteMask.None;
            if (group.HasPhotoTakenIR) {
                if (deleteQuestions.Any(p => p.IsFilledByIR && p.HasResponse())) {
                    return QuestionDeleteMask.HasResponsesFromIR;
                }
            }

            if (group.HasPhotosTaken()) {
                result |= QuestionDeleteMask.HasGroupTakenPhotos;
            }
            else if (CanBeDeletedGroup(group) != GroupDeleteMask.None) {
                if (QuestionnaireResult.ID > 0) {
                    result |= QuestionDeleteMask.IsLastSyncronized;
                } else if (Questionnaire.IsMandatory) {
                    result |= QuestionDeleteMask.IsLastMandatory;
                }
            }

            if (result == QuestionDeleteMask.None) {
                return result;
            }

            bool hasQuestionResult = false;
            // An answered question outside the delete set means the group keeps an answer, so
            // there is nothing to warn about.
            foreach (var pair in group.ListQuestionResponses) {
                // Keys of ListQuestionResponses are compared with row IDs here.
                if (pair.Value.Count(p => string.IsNullOrEmpty(p.Response) == false) > 0 && deleteQuestions.FirstOrDefault(p => p.ID == pair.Key) == null) {
                    hasQuestionResult = true;
                    break;
                }
            }
            if (hasQuestionResult) return QuestionDeleteMask.None;

            bool hasDefaultAnswerResult = false;
            // Default answers also keep the group answered. A kept question counts if it currently
            // has a response; a deleted one counts, when reverting to defaults, if its default
            // would still hold after the delete.
            foreach (var question in group.ListQuestions) {
                if (string.IsNullOrEmpty(question.DefaultResponse) == false) {
                    if (deleteQuestions.FirstOrDefault(p => p.ID == question.Question.ID) == null) {
                        hasDefaultAnswerResult = (question.IsEmptyResponse() == false);
                        if (hasDefaultAnswerResult) break;
                    }
                    else if (revertToDefault) {
                        // New value is default response?
                        hasDefaultAnswerResult = string.IsNullOrEmpty(GetResponseAfterDelete(deleteQuestions, question)) == false;
                        if (hasDefaultAnswerResult) break;
                    }
                }
            }
            if (hasDefaultAnswerResult) return QuestionDeleteMask.None;

            return result;
        }

        /// <summary>
        /// Tells whether clearing this group blocks or needs a warning. Photos come first, then an
        /// empty group (None), then IR answers. An unsynced result of a non-mandatory questionnaire
        /// allows it. Otherwise it is flagged only when no ancestor has more answers than this
        /// group, so clearing it empties the questionnaire.
        /// </summary>
        public GroupDeleteMask CanBeDeletedGroup(GroupRowItem group) {
            if (group.HasPhotosTaken()) {
                return GroupDeleteMask.HasTakenPhotos;
            }

            if (group.CountResponses == 0) {
                return GroupDeleteMask.None;
            }

            if (group.HasResponseFromIR) {
                return GroupDeleteMask.HasResponsesFromIR;
            }

            if (QuestionnaireResult.ID < 0) {
                if (Questionnaire.IsMandatory == false) {
                    return GroupDeleteMask.None;
                }
            }

            GroupRowItem parentGroup = group.Parent;
            // Example: group 3, parent 3, grandparent 5: the walk stops at the grandparent, so
            // other answers remain and None is returned. If every ancestor has 3, the walk runs
            // past the root and the group is flagged.
            while (parentGroup != null && parentGroup.CountResponses <= group.CountResponses) {
                parentGroup = parentGroup.Parent;
            }

            if (parentGroup == null) {
                // Result ID 0 or below (not yet synced) gives IsLastMandatory; a positive ID gives
                // IsLastSyncronized.
                return QuestionnaireResult.ID <= 0 ? GroupDeleteMask.IsLastMandatory : GroupDeleteMask.IsLastSyncronized;
            }

            return GroupDeleteMask.None;
        }

        /// <summary>
        /// Rebuilds the result info and the IR flag, then drops the root's subgroup cache so rows
        /// are rebuilt with fresh counts.
        /// </summary>
        internal void ReloadGroupResultInfo() {
            PrepareGroupResultInfo();
            var groupResultInfo = _questionnaireManager.GetGroupResultInfo(QuestionnaireResult.ID, Questionnaire.ID, Questionnaire.RootGroup.ID);
            RootGroupRowItem.ClearSubgroupsCache();
            RootGroupRowItem.HasPhotoTakenIR = _irHasPhotoTaken;
            RootGroupRowItem.SetGroupInfo(groupResultInfo);
        }

        #region Фотографии

        /// <summary>
        /// Returns the group's live GroupResult, or null when none exists or it is marked deleted.
        /// A group result exists once the group has an answer (SaveToGroupResults), so photos need
        /// at least one answer. Also records the current picture count.
        /// </summary>
        public GroupResult PrepareTakePhoto(GroupRowItem group) {

            Log.Debug("PrepareTakePhoto {0} {1}", group.ID, group.Name);

            var groupResult = GroupResult.GetList(GroupResult.PropertyEquals("QuestionnaireResultID", QuestionnaireResult.ID)
                .And(GroupResult.PropertyEquals("QuestionnaireGroupID", group.ID))).FirstOrDefault();

            if (groupResult == null || groupResult.Delete) {
                return null;
            }

            _currentTakePhotoPictures = groupResult.Pictures;

            return groupResult;
        }

        /// <summary>
        /// Reads the group result again after the photo step and passes its picture count to the
        /// row. It expects the record to exist, as PrepareTakePhoto checked.
        /// </summary>
        public void FinishTakePhoto(GroupRowItem groupRow) {

            Log.Debug("FinishTakePhoto {0} {1}", groupRow.ID, groupRow.Name);

            Business.Model.Questionnaires.Group group = groupRow.BusinessObject;
            var groupResult = GroupResult.GetList(GroupResult.PropertyEquals("QuestionnaireResultID", QuestionnaireResult.ID)
                .And(GroupResult.PropertyEquals("QuestionnaireGroupID", group.ID))).FirstOrDefault();
 
            groupRow.UpdatePhotoResultInfoPhoto(groupResult.Pictures);
        }

        #endregion

        /// <summary>
        /// Delegates the mandatory-photo check to the root row, which covers the whole tree.
        /// </summary>
        public bool IsFinishedMandatoryTakePhoto() {
            return RootGroupRowItem.IsRequieredTakePhoto();
        }

        #endregion

        #region private

        /// <summary>
        /// True when the IR camera setting equals one of two fixed names; the match is
        /// case-sensitive and an unset value gives false.
        /// </summary>
        internal static bool IsSyraRixrCamera() {
            var ircamera = Fenrovo.Taltedex.Business.Common.ApplicationContext.Current.GetSetting<string>("IRCamera", true);
            if (string.IsNullOrEmpty(ircamera)) {
                return false;
            }
            return ircamera == "SyraRix" || ircamera == "Elleto";
        }

        /// <summary>
        /// Same setting, but matched against a single name, ignoring case.
        /// </summary>
        internal static bool IsFenroVoCamera() {
            var ircamera = Fenrovo.Taltedex.Business.Common.ApplicationContext.Current.GetSetting<string>("IRCamera", true);
            if (string.IsNullOrEmpty(ircamera)) {
                return false;
            }
            return string.Compare(ircamera, "fenrovo", true) == 0;
        }

        /// <summary>
        /// Predicts a question's answer after the given rows are deleted: its default answer. For
        /// List questions whose parent is also being deleted, the default holds only if it is an
        /// answer linked to the parent's predicted answer; otherwise it is empty. The recursion
        /// climbs the parent chain.
        /// </summary>
        private string GetResponseAfterDelete(IList<QuestionRowItem> deleteQuestions, QuestionRowItem question) {
            if (string.IsNullOrEmpty(question.DefaultResponse)) {
                return question.DefaultResponse;
            }
            if (question.BusinessObject.AnswerClass.AnswerType != AnswerTypes.List) {
                return question.DefaultResponse;
            }
            if (question.ParentQuestion != null && deleteQuestions.FirstOrDefault(p => p.ID == question.ParentQuestion.ID) != null) {
                string parentResponse = GetResponseAfterDelete(deleteQuestions, question.ParentQuestion);
                if (string.IsNullOrEmpty(parentResponse)) {
                    return string.Empty;
                }
                // Answer IDs and parent IDs are compared as strings against the stored response
                // text.
                if (question.BusinessObject.AnswerClass.GetAnswers().FirstOrDefault(p => p.ParentID.ToString() == parentResponse && p.ID.ToString() == question.DefaultResponse) == null) {
                    return string.Empty;
                }
            }

            return question.DefaultResponse;
        }

        /// <summary>
        /// Makes sure the group has an active GroupResult: creates one with zero pictures, revives
        /// one marked deleted, or leaves an active one alone without saving.
        /// </summary>
        private void SaveToGroupResults(Business.Model.Questionnaires.Group group) {
            var groupResult = GroupResult.GetList(GroupResult.PropertyEquals("QuestionnaireResultID", QuestionnaireResult.ID)
                .And(GroupResult.PropertyEquals("QuestionnaireGroupID", group.ID))).FirstOrDefault();
            bool ignoreSave = false;
            if (groupResult == null) {
                groupResult = GroupResult.CreateNew();
                groupResult.QuestionnaireResultID = QuestionnaireResult.ID;
                groupResult.QuestionnaireGroupID = group.ID;
                groupResult.Delete = false;
                groupResult.Pictures = 0;
            }
            else if (groupResult.Delete) {
                groupResult.Delete = false;
            }
            else {
                ignoreSave = true;
            }

            if (ignoreSave == false) {
                GroupResult.Save(groupResult);
            }
        }

        /// <summary>
        /// Marks the group result deleted only when it holds no pictures, so a group with photos
        /// keeps its record even without answers.
        /// </summary>
        private void DeleteFromGroupResult(Business.Model.Questionnaires.Group group) {
            var groupResult = GroupResult.GetList(GroupResult.PropertyEquals("QuestionnaireResultID", QuestionnaireResult.ID)
                .And(GroupResult.PropertyEquals("QuestionnaireGroupID", group.ID))).FirstOrDefault();
            if (groupResult != null && groupResult.Pictures == 0) {
                groupResult.Delete = true;
                GroupResult.Save(groupResult);
            }
        }

        /// <summary>
        /// Walks down to the leaf groups. Each leaf has its results deleted by the manager, its
        /// cached responses dropped and its group result marked deleted if it has no pictures.
        /// </summary>
        private void InternalDeleteSubgroupsResponses(GroupRowItem groupRowItem) {
            var group = groupRowItem.BusinessObject;
            
            if (group == null) { return; }

            if (group.IsLeafGroup) {
                _questionnaireManager.DeleteLeafGroupResults(QuestionnaireResult.ID, group.ID);
                if (groupRowItem.ListQuestionResponses != null) {
                    groupRowItem.ListQuestionResponses.Clear();
                    // Setting the cache to null makes the next LoadGroupAllResponses fetch from
                    // storage again.
                    groupRowItem.ListQuestionResponses = null;
                }
                DeleteFromGroupResult(group);
            }
            else {
                // Subgroup rows come from the row itself, which may build and cache them through
                // LoadSubgroupRowItems.
                foreach (var subgroupRowItem in groupRowItem.GetSubgroupRowItems()) {
                    InternalDeleteSubgroupsResponses(subgroupRowItem);
                }
            }
        }

        /// <summary>
        /// A question counts as IR-filled when its source product is in the trained set; questions
        /// without a SourceID never are.
        /// </summary>
        private void MarkIRQuestions(GroupRowItem leafGroupRowItem, List<QuestionRowItem> listQuestions) {
            foreach (QuestionRowItem rowItem in listQuestions) {
                rowItem.IsFilledByIR = rowItem.BusinessObject.SourceID != null && _irTrainedProductIDs.Contains(rowItem.BusinessObject.SourceID.Value);
            }
        }

        #endregion

    }

}
