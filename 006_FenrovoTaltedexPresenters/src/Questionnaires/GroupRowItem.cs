/*
 * Wraps a questionnaire Group as a row in a tree for the presentation layer, with a
 * GroupResultInfo holding its response, question, mandatory and picture counters. Child rows load
 * lazily through a delegate given to the root constructor, and every child row inherits it. The
 * CountResponses and TakenMandatory setters, and the photo updates, walk up the parent chain so
 * each ancestor's counters follow changes made below it. Per-question responses are cached in a
 * sorted list keyed by question ID. ClearSubgroupsCache drops that cache and the loaded children
 * recursively and flags each row for a result reload.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using System.Collections.Generic;
using System.Linq;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class GroupRowItem : 
        RowItem<GroupRowItem, Group>,
        ISelectableObject
    {
        /// <summary>
        /// Responses per question, keyed by question ID. GetQuestionResponse and
        /// SaveQuestionResponse index it directly, so it must be assigned through
        /// ListQuestionResponses first. ClearSubgroupsCache sets it back to null.
        /// </summary>
        SortedList<int, List<QuestionResult>> _listQuestionResponses;
        /// <summary>
        /// Loads the child rows of a given row. The root receives it from its constructor and each
        /// child copies its parent's, so one loader serves the whole tree.
        /// </summary>
        System.Func<GroupRowItem, List<GroupRowItem>> _funcLoadChildren;
        /// <summary>
        /// Leaves the parent, result info and loader unset. Members that read the counters need
        /// SetGroupInfo called first.
        /// </summary>
        public GroupRowItem()
        { }
        /// <summary>
        /// Builds a root row; a null parent is what IsRoot and the upward walks treat as the top of
        /// the tree.
        /// </summary>
        public GroupRowItem(
            Group group, 
            GroupResultInfo infoResult, 
            System.Func<GroupRowItem, List<GroupRowItem>> funcLoadChildren)
            : base(group)
        {
            _parent = null;
            _infoGroup = infoResult;
            _funcLoadChildren = funcLoadChildren;
            NeedReloadResultInfo = false;
        }
        /// <summary>
        /// Builds a child row. The parent must not be null, because its loader is read here.
        /// </summary>
        public GroupRowItem(
            GroupRowItem parent, 
            Group group,
            GroupResultInfo infoResult)
            : base(group)
        {
            _parent = parent;
            _infoGroup = infoResult;
            _funcLoadChildren = parent._funcLoadChildren;
            NeedReloadResultInfo = false;
        }

        #region Info
        public string Name
        {
            get
            {
                return BusinessObject.Name;
            }
        }
        /// <summary>
        /// Replaces the whole counter set and clears the reload flag that ClearSubgroupsCache
        /// raised.
        /// </summary>
        public void SetGroupInfo(GroupResultInfo info)
        {
            _infoGroup = info;
            NeedReloadResultInfo = false;
        }
        public bool HasResponseFromIR
        {
            get
            {
                return _infoGroup.ResponsesIR > 0;
            }
        }
        public int QuestionnaireID
        {
            get
            {
                return BusinessObject.QuestionnaireID;
            }
        }
        public string QuestionnaireName
        {
            get
            {
                return BusinessObject.Questionnaire?.DisplayName;
            }
        }
        public GroupResultInfo ResultInfo
        {
            get
            {
                return _infoGroup;
            }
        }
        #endregion // Info
        #region Cache
        /// <summary>
        /// Set to true by ClearSubgroupsCache; set back to false only by the constructors and
        /// SetGroupInfo.
        /// </summary>
        public bool NeedReloadResultInfo
        {
            get;
            private set;
        }

        GroupResultInfo _infoGroup;
        public string ImagePath { get; internal set; }

        #endregion // Cache
        #region Info
        /// <summary>
        /// Counts only the questions and responses that are not IR. Example: Questions 10,
        /// QuestionsIR 3, Responses 6, ResponsesIR 2 gives "4 / 7". It is empty when every question
        /// is IR.
        /// </summary>
        public string InfoProgress
        {
            get
            {
                if (CountQuestions <= CountQuestionsIR)
                {
                    return string.Empty;
                }
                return string.Format("{0} / {1}", CountResponses - CountResponsesIR, CountQuestions - CountQuestionsIR);
            }
        }
        /// <summary>
        /// Example: ResponsesIR 2 and QuestionsIR 3 gives "IR 2 / 3". It is empty when the group
        /// has no IR questions.
        /// </summary>
        public string InfoIRProgress
        {
            get
            {
                if (CountQuestionsIR <= 0)
                {
                    return string.Empty;
                }
                return string.Format("IR {0} / {1}", CountResponsesIR, CountQuestionsIR);
            }
        }
        /// <summary>
        /// The text depends on two things: whether the group is a leaf (holding questions) or holds
        /// subgroups, and whether any responses are counted.
        /// </summary>
        public string ResponesInfo
        {
            get
            {
                if (IsLeaf)
                {
                    // Intrebare
                    if (CountResponses <= 0)
                    {
                        return "Nu are raspunsuri";
                    }
                    return "Are intrebari la care s-a raspuns";
                }
                else
                {
                    // Grup
                    if (CountResponses <= 0)
                    {
                        return "Nu are grupuri completate";
                    }
                    return "Are grupuri la care sa completat raspunsuri";
                }
            }
        }
        /// <summary>
        /// Puts the tree depth in the high bits above the mask. Example: level 2 with mask 5 gives
        /// (2 &lt;&lt; 24) | 5 = 33554437. A mask at or above 2^24 would share bits with the level.
        /// </summary>
        public int QuestionMaskLevelPacked
        {
            get
            {
                return (Level << 24) | BusinessObject.QuestionMaskLevel;
            }
        }
        #endregion // Info
        #region ISelectableObject
        public const string SelectedProperty = "Selected";
        bool _selected;
        public bool Selected
        {
            get { return _selected; }
            // Stores the value only when it differs and OnPropertyChanging agrees. The value is
            // passed by ref, so a handler can change it before it is stored.
            set
            {
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }
        #endregion // ISelectableObject
        #region Image
        public bool HasImageLink()
        {
            return !string.IsNullOrEmpty(BusinessObject.ImageLink);
        }
        #endregion
        #region Collapsed
        public bool Collapsed { get; set; }
        #endregion
        #region UI
        public SortedList<int, List<QuestionResult>> ListQuestionResponses
        {
            get
            {
                return _listQuestionResponses;
            }
            set
            {
                _listQuestionResponses = value;
            }
        }
        public List<QuestionRowItem> ListQuestions
        { 
            get; 
            set; 
        }
        /// <summary>
        /// Returns null when the question has no entry. The cache must be assigned, otherwise
        /// TryGetValue is called on a null reference.
        /// </summary>
        public List<QuestionResult> GetQuestionResponse(Question question)
        {
            List<QuestionResult> response;
            if (_listQuestionResponses.TryGetValue(question.ID, out response))
            {
                return response;
            }
            return null;
        }
        /// <summary>
        /// A question counts as answered when at least one result is not deleted and has a
        /// non-empty response. Failing that, a question with a default answer counts as answered
        /// only if no result is both not deleted and empty. Example: with a default answer, no
        /// results gives true, but one empty result that is not deleted gives false.
        /// </summary>
        public bool HasQuestionResponse(Question question)
        {
            var response = GetQuestionResponse(question);

            var answered = 0;
            if (response != null)
            {
                answered = response.Count(r => !r.Delete && !string.IsNullOrEmpty(r.Response));
            }
            if (answered > 0)
            {
                return true;
            }
            else
            {
                if (question.AnswerClass.DefaultAnswer != null)
                {
                    // Este prestartata o optiune ?
                    answered = 0;
                    if (response != null)
                    {
                        answered = response.Count(r => !r.Delete && string.IsNullOrEmpty(r.Response));
                    }
                    if (answered == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Adds the entry or overwrites the one already stored for this question ID.
        /// </summary>
        public void SaveQuestionResponse(Question question, List<QuestionResult> response)
        {
            _listQuestionResponses[question.ID] = response;
        }
        #endregion // UI
        public bool IsRoot()
        {
            return Parent == null;
        }
        #region Photo Wrapper
        /// <summary>
        /// Photos are still required while the required-picture count is above the count of
        /// required pictures taken.
        /// </summary>
        public bool IsRequieredTakePhoto()
        {
            return _infoGroup.MustTakePictures > _infoGroup.TakenMustPictures;
        }
        public bool HasPhotosTaken()
        {
            return _infoGroup.TakenPictures > 0 || _infoGroup.TakenMustPictures > 0;
        }
        #endregion // Photo Wrapper
        #region Response Stats
        public bool HasGroupResponses()
        {
            return _infoGroup.Responses > 0;
        }
        public bool HasPhotoTakenIR { get; set; }
        /// <summary>
        /// A group's own taken counters act as 0/1 flags. Going from no pictures to some raises
        /// this group and every ancestor by one. Going back to none resets this group to 0 and
        /// lowers each ancestor by one. Example: from 3 to 5 pictures, the flag is already set, so
        /// nothing changes.
        /// </summary>
        public void UpdatePhotoResultInfoPhoto(int pictures)
        {
            if (BusinessObject.MustTakePhoto)
            {
                if (pictures > 0 && _infoGroup.TakenMustPictures == 0)
                {
                    var currentGroup = this;
                    while (currentGroup != null)
                    {
                        currentGroup._infoGroup.TakenMustPictures++;
                        currentGroup = currentGroup.Parent;
                    }
                }
                if (pictures <= 0 && _infoGroup.TakenMustPictures > 0)
                {
                    _infoGroup.TakenMustPictures = 0;
                    // The walk starts at the parent because this group's counter was set to 0
                    // directly just above.
                    var currentGroup = this.Parent;
                    while (currentGroup != null)
                    {
                        currentGroup._infoGroup.TakenMustPictures--;
                        currentGroup = currentGroup.Parent;
                    }
                }
            }
            // Optional pictures are tracked the same way as required ones, but in TakenPictures.
            if (BusinessObject.CanTakePhoto)
            {
                if (pictures > 0 && _infoGroup.TakenPictures == 0)
                {
                    var currentGroup = this;
                    while (currentGroup != null)
                    {
                        currentGroup._infoGroup.TakenPictures++;
                        currentGroup = currentGroup.Parent;
                    }
                }
                if (pictures <= 0 && _infoGroup.TakenPictures > 0)
                {
                    _infoGroup.TakenPictures = 0;
                    var currentGroup = this.Parent;
                    while (currentGroup != null)
                    {
                        currentGroup._infoGroup.TakenPictures--;
                        currentGroup = currentGroup.Parent;
                    }
                }
            }
        }
        /// <summary>
        /// Set only by the constructors; null marks the root.
        /// </summary>
        GroupRowItem _parent;
        public int CountResponses
        {
            get
            {
                return _infoGroup.Responses;
            }
            set
            {
                // Before storing, the difference is added to the parent through the parent's own
                // setter, which repeats this up to the root. Example: a leaf going from 2 to 5
                // with a parent at 7 sets the parent to 10, and the grandparent also rises by 3.
                if (value != _infoGroup.Responses)
                {
                    // Sterg trebuie sa si partenul ... cu exceptia celor care vin de la IR
                    if (_parent != null)
                    {
                        _parent.CountResponses = _parent.CountResponses + value - _infoGroup.Responses;
                    }
                    _infoGroup.Responses = value;

                    // Runs after the new count is stored, because the mandatory flag is computed
                    // from it.
                    UpdateTakenMandatory();
                }
            }
        }
        public int CountResponsesIR
        {
            get
            {
                return _infoGroup.ResponsesIR;
            }
        }
        public int CountQuestionsIR
        {
            get
            {
                return _infoGroup.QuestionsIR;
            }
        }
        /// <summary>
        /// Applies only to leaf groups that need a response. The flag becomes 1 once the non-IR
        /// responses reach the non-IR questions. Example: Questions 4, QuestionsIR 1, Responses 3,
        /// ResponsesIR 0 gives 3 &lt; 3, which is false, so the flag is 1. Setting it through
        /// TakenMandatory also updates the ancestors.
        /// </summary>
        public void UpdateTakenMandatory()
        {
            if (IsLeaf && BusinessObject.IsMandatoryResponse)
            {
                // Pentru intrebarile respunse primare
                TakenMandatory = (_infoGroup.Responses - _infoGroup.ResponsesIR) < (_infoGroup.Questions - _infoGroup.QuestionsIR) ? 0 : 1;
            }
        }
        /// <summary>
        /// An ancestor's TakenMandatory is kept as a running sum, so it is compared against the
        /// group's Mandatory count.
        /// </summary>
        public bool HasCompletedMandatoryGroup()
        {
            return _infoGroup.Mandatory <= _infoGroup.TakenMandatory;
        }
        public int TakenMandatory
        {
            get
            {
                return _infoGroup.TakenMandatory;
            }
            set
            {
                // Uses the same upward delta propagation as CountResponses, so each ancestor's
                // total changes by the difference of this group's old and new values.
                if (_infoGroup.TakenMandatory != value)
                {
                    // Sterg trebuie sa si partenul ... cu exceptia celor care vin de la IR
                    if (_parent != null)
                    {
                        _parent.TakenMandatory = _parent.TakenMandatory + value - _infoGroup.TakenMandatory;
                    }
                    _infoGroup.TakenMandatory = value;
                }
            }
        }
        public int CountQuestions
        {
            get
            {
                return _infoGroup.Questions;
            }
        }
        #endregion // Response Stats
        /// <summary>
        /// Required pictures take priority over optional ones. Returns null when the group allows
        /// neither.
        /// </summary>
        public string GetImageInfoPhotoState()
        {
            if (_infoGroup.MustTakePictures > 0)
            {
                if (_infoGroup.MustTakePictures > _infoGroup.TakenMustPictures)
                {
                    // Obligatoriu de facut poza iar nu sunt poze
                    return ImageNames.QuestionnaireInfoPhotoMandatory;
                }
                return ImageNames.QuestionnaireInfoPhotoMandatoryTaken;
            }
            else if (_infoGroup.CanTakePictures > 0)
            {
                if (_infoGroup.TakenPictures > 0)
                {
                    return ImageNames.QuestionnaireInfoPhotoTaken;
                }
                return ImageNames.QuestionnaireInfoPhoto;
            }
            return null;
        }
        public Questionnaire Questionnaire
        {
            get
            {
                return BusinessObject.Questionnaire;
            }
        }
        public bool IsLeaf
        {
            get
            {
                return BusinessObject.IsLeafGroup;
            }
        }
        /// <summary>
        /// Computed by walking the parents on every call. The root is at level 0.
        /// </summary>
        public int Level
        {
            get
            {
                var parent = Parent;
                if (parent == null)
                {
                    return 0;
                }
                return parent.Level + 1;
            }
        }
        /// <summary>
        /// The recursion reaches the root first, creates the list there, and each level then
        /// appends its own ID. Example: root 5 with child 8 gives [5, 8].
        /// </summary>
        public IList<int> GetPathFromRoot()
        {
            IList<int> path;
            if (Parent == null)
            {
                path = new List<int>(10);
            }
            else
            {
                path = Parent.GetPathFromRoot();
            }
            path.Add(ID);
            return path;
        }
        List<GroupRowItem> _children;
        /// <summary>
        /// Calls the loader only when no children are cached. After ClearSubgroupsCache, the next
        /// call loads them again.
        /// </summary>
        public IList<GroupRowItem> GetSubgroupRowItems()
        {
            if (_children == null)
            {
                _children = _funcLoadChildren.Invoke(this);
            }
            return _children;
        }
        public GroupRowItem Parent
        {
            get { return _parent; }
        }
        /// <summary>
        /// Checks groups with required photos first. A taken required picture beats a taken
        /// optional one. With no picture taken, having responses enables the action; otherwise the
        /// disabled variant is returned.
        /// </summary>
        public QuestionnaireActionTakePhoto GetActionTakePhoto()
        {
            if (BusinessObject.MustTakePhoto)
            {
                if (_infoGroup.TakenMustPictures > 0)
                {
                    return QuestionnaireActionTakePhoto.TakePhotoMandatoryCompleted;
                }
                if (_infoGroup.TakenPictures > 0)
                {
                    return QuestionnaireActionTakePhoto.TakePhotoCompleted;
                }
                if (_infoGroup.Responses > 0)
                {
                    return QuestionnaireActionTakePhoto.TakePhotoMandatory;
                }
                return QuestionnaireActionTakePhoto.TakePhotoMandatoryDisabled;
            }
            if (BusinessObject.CanTakePhoto)
            {
                if (_infoGroup.TakenPictures > 0)
                {
                    return QuestionnaireActionTakePhoto.TakePhotoCompleted;
                }
                if (_infoGroup.Responses > 0)
                {
                    return QuestionnaireActionTakePhoto.TakePhoto;
                }
                return QuestionnaireActionTakePhoto.TakePhotoDisabled;
            }
            return QuestionnaireActionTakePhoto.None;
        }
        /// <summary>
        /// Going through the setter removes this group's whole count from every ancestor. The
        /// subgroups are then zeroed without propagating, because their counts were already part of
        /// this group's total. Only children that have been loaded are reached.
        /// </summary>
        public void ClearCountResponsesFromGroupResultInfo()
        {
            CountResponses = 0;
            ClearCountResponsesFromSubgroups(this);
        }
        /// <summary>
        /// Recurses through the loaded children before dropping them, so every cached descendant is
        /// flagged and cleared too.
        /// </summary>
        public void ClearSubgroupsCache()
        {
            NeedReloadResultInfo = true;
            ListQuestions = null;
            ListQuestionResponses = null;
            if (_children != null)
            {
                foreach(var child in _children)
                {
                    child.ClearSubgroupsCache();
                }
                _children = null;
            }
        }
        /// <summary>
        /// Visits the children first, then this group. It writes the Responses field directly so no
        /// parent is adjusted, but UpdateTakenMandatory can still change the ancestors' mandatory
        /// totals through its setter.
        /// </summary>
        private void ClearCountResponsesFromSubgroups(GroupRowItem group)
        {
            if (group._children != null)
            {
                foreach (var subGroup in group._children)
                {
                    ClearCountResponsesFromSubgroups(subGroup);
                }
            }
            group._infoGroup.Responses = 0;
            group.UpdateTakenMandatory();
        }
    }
}
