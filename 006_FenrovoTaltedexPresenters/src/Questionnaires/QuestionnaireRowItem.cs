/*
 * Represents one row of a questionnaire list. The row is either a single questionnaire, when the
 * wrapped business object is set, or a whole category, when the category constructor builds a
 * CategoryRowItem and no business object is set. Most properties first check which kind of row
 * this is; for a category they delegate to the category or fold over its child rows. Child rows
 * see their category through ParentCategory, which CategoryRowItem sets. Current, history and
 * controlled results, the loaded-questions flag and the IR picture state are assigned from outside
 * and drive the image state, completion checks and delete checks. The loaded-questions flag is the
 * one field this class adds to the base JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Organization;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class QuestionnaireRowItem : RowItem<QuestionnaireRowItem, Questionnaire>, ISelectableObject
    {
        #region Fields

        private bool _wasLoadedQuestions;
        private bool _selected;
        /// <summary>
        /// Per-row IR picture flag. Category rows ignore it and ask their children instead.
        /// </summary>
        private bool _hasIrPicturesTaken;
        /// <summary>
        /// Set by the CategoryRowItem that owns this row. A non-null value means this row is a
        /// child inside a category.
        /// </summary>
        private CategoryRowItem _parentCategory;
        /// <summary>
        /// Non-null only for a category row, which is built by the category constructor.
        /// IsCategoryRowItem tests this field.
        /// </summary>
        private CategoryRowItem _categoryItem;
        #endregion //Fields

        public const string ImageIndexProperty = "ImageIndex";

        public const string NameProperty = "Name";
        /// <summary>
        /// Alias of NameProperty, so category names bind through the same Name column.
        /// </summary>
        public const string CategoryNameProperty = NameProperty;

        public const string CommentsProperty = "Comments";
        public const string HistoryFormatProperty = "HistoryFormat";

        public const string ControlledDateFormatProperty = "ControlledDateFormat";
        public const string ControlTypeProperty = "ControlType";
        public const string SortCodeProperty = "SortCode";
        public const string ControlResultDateProperty = "ControlResultDate";
        public const string SelectedProperty = "Selected";

        #region Constructors

        public QuestionnaireRowItem()
        {
        }

        public QuestionnaireRowItem(Questionnaire questionnaire)
            : base(questionnaire)
        {
        }

        /// <summary>
        /// The history result can be set only here or by derived code, because its setter is
        /// protected.
        /// </summary>
        public QuestionnaireRowItem(Questionnaire questionnaire, QuestionnaireResult currentResult, QuestionnaireResult historyResult)
            : base(questionnaire)
        {
            this.CurrentQuestionnaireResult = currentResult;
            this.HistoryQuestionnaireResult = historyResult;
        }

        /// <summary>
        /// elementul defineste o categorie.
        /// </summary>
        public QuestionnaireRowItem(int categoryID, IEnumerable<QuestionnaireRowItem> questionnaires)
        {
            // Building the CategoryRowItem also sets ParentCategory on every child row passed in.
            // The supervisor flag is copied from the first child, so the sequence must not be
            // empty.
            _categoryItem = new CategoryRowItem(categoryID, questionnaires);
            this.IsSupervisorVisit = _categoryItem.IsVisitSupervisor;
        }

        #endregion // Constructors

        public bool IsMandatory
        {
            get { return BusinessObject.IsMandatory; }
        }
        public bool PreserveAnswers
        {
            get { return BusinessObject.PreserveAnswers; }
        }
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // OnPropertyChanging receives the value by reference, so the stored value is
                // whatever it holds after that call. An unchanged value raises no events.
                if ((_selected != value) && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    this.OnPropertyChanged(SelectedProperty);
                }
            }
        }

        public ControlTypes ControlType
        {

            // Category rows take the first child's control type. Otherwise a type applies only on
            // a supervisor visit. The checks run in the order Monitoring, Coaching, Control, so a
            // questionnaire flagged both as monitoring and as control reports Monitoring.
            get
            {
                if (IsCategoryRowItem)
                {
                    return _categoryItem.ControlType;
                }

                if ((BusinessObject != null) && IsSupervisorVisit)
                {
                    if (BusinessObject.IsMonitoring) return ControlTypes.Monitoring;
                    if (BusinessObject.IsCoaching) return ControlTypes.Coaching;
                    if (BusinessObject.IsControling) return ControlTypes.Control;
                }

                return ControlTypes.None;
            }
        }

        public QuestionnaireProperties PropertiesMask
        {
            get
            {
                // A single row returns its questionnaire's mask directly. A row with neither part
                // returns None.
                if (null != BusinessObject)
                {
                    return BusinessObject.PropertiesMask;
                }

                // A category row carries a flag only when at least two children have it. For
                // example, three children with Controling set on two and OnlyOnceCompleted on one
                // yield Controling alone.
                if (null != _categoryItem)
                {
                    short cntIsInternal = 0;
                    short cntIsExclusive = 0;
                    short cntIsActiveIfAccept = 0;
                    foreach (QuestionnaireRowItem item in _categoryItem.Questionnaires)
                    {
                        if ((item.PropertiesMask & QuestionnaireProperties.Controling) == QuestionnaireProperties.Controling)
                        {
                            cntIsInternal += 1;
                        }
                        if ((item.PropertiesMask & QuestionnaireProperties.OnlyOnceCompleted) == QuestionnaireProperties.OnlyOnceCompleted)
                        {
                            cntIsExclusive += 1;
                        }
                        if ((item.PropertiesMask & QuestionnaireProperties.Assigned) == QuestionnaireProperties.Assigned)
                        {
                            cntIsActiveIfAccept += 1;
                        }
                    }
                    QuestionnaireProperties categoryProperty = QuestionnaireProperties.None;
                    if (cntIsInternal >= 2) categoryProperty |= QuestionnaireProperties.Controling;
                    if (cntIsExclusive >= 2) categoryProperty |= QuestionnaireProperties.OnlyOnceCompleted;
                    if (cntIsActiveIfAccept >= 2) categoryProperty |= QuestionnaireProperties.Assigned;

                    return categoryProperty;
                }

                return QuestionnaireProperties.None;
            }
        }

        public int ImageIndex
        {
            get
            {
                // The scale is -1 for optional and open, 0 for optional with answers, 1 for
                // mandatory and open, and 2 for mandatory with answers. ImageState maps these
                // values to image names.
                if (BusinessObject != null)
                {

                    int imageIndex = BusinessObject.IsMandatory ? 1 : -1;

                    // A result counts as answered only when it holds question results. An empty
                    // result object leaves the row open.
                    if ((CurrentQuestionnaireResult != null) && CurrentQuestionnaireResult.HasQuestionResults())
                    {
                        imageIndex++;
                    }
                    else if (WasLoadedQuestions && !CanBeAnsweredOneQuestion)
                    {
                        imageIndex++;
                    }

                    return imageIndex;
                }

                if (null != _categoryItem)
                {
                    return _categoryItem.ImageIndex;
                }

                return -1;
            }
        }

        public string ImageState
        {
            get
            {
                string imageState;
                // Single rows and category rows use separate image families. Any value outside -1
                // to 2 falls back to the plain image of that family.
                if (!this.IsCategoryRowItem)
                {
                    switch (ImageIndex)
                    {
                        case (-1):
                            {
                                imageState = "QuestionnaireSimple";
                                break;
                            }
                        case (0):
                            {
                                imageState = "QuestionnaireComplete";
                                break;
                            }

                        case (1):
                            {
                                imageState = "QuestionnaireMandatory";
                                break;
                            }
                        case (2):
                            {
                                imageState = "QuestionnaireMandatoryComplete";
                                break;
                            }
                        default:
                            {
                                imageState = "QuestionnaireSimple";
                                break;
                            }
                    }

                }
                else
                {
                    switch (ImageIndex)
                    {
                        case (-1):
                            {
                                imageState = "QuestionnaireMultiple";
                                break;
                            }
                        case (0):
                            {
                                imageState = "QuestionnaireMultipleComplete";
                                break;
                            }
                        case (1):
                            {
                                imageState = "QuestionnaireMultipleMandatory";
                                break;
                            }
                        case (2):
                            {
                                imageState = "QuestionnaireMultipleMandatoryComplete";
                                break;
                            }
                        default:
                            {
                                imageState = "QuestionnaireMultiple";
                                break;
                            }
                    }

                }

                return imageState;
            }
        }
        public CategoryRowItem Category
        {
            get { return _categoryItem; }
        }


        public CategoryRowItem ParentCategory
        {
            get { return _parentCategory; }
            set { _parentCategory = value; }
        }
        /// <summary>
        /// For a category item the ID is not stored in the database; it is the negated category ID.
        /// </summary>
        public override int ID
        {
            // For example, category 7 gives -7, which keeps category rows apart from questionnaire
            // rows with positive IDs. A row with neither part returns 0.
            get
            {
                if (this.BusinessObject != null)
                {
                    return this.BusinessObject.ID;
                }

                if (_categoryItem != null)
                {
                    return -_categoryItem.ID;
                }

                return 0;
            }
        }

        public string Name
        {
            get
            {
                // The short name wins over the full name. Category rows show the category name
                // instead.
                if (null != this.BusinessObject)
                {
                    if (!string.IsNullOrEmpty(this.BusinessObject.ShortName))
                    {
                        return this.BusinessObject.ShortName;
                    }
                    return this.BusinessObject.Name;
                }

                return this.CategoryName;
            }
        }
        public int Type
        {
            // 2 marks a child inside a category, 1 a category row and 0 a standalone
            // questionnaire. ParentCategory is checked first, so a child always reports 2.
            get
            {
                if (null != ParentCategory)
                {
                    return 2;
                }

                if (null != this._categoryItem)
                {
                    return 1;
                }

                return 0;
            }
        }
        public string Comments
        {
            get
            {
                // Category rows return null, while questionnaires return an empty string when
                // blank, so callers can tell the two apart.
                if (IsCategoryRowItem) return null;

                if (string.IsNullOrEmpty(this.BusinessObject.Comments)) return string.Empty;

                return this.BusinessObject.Comments;
            }
        }


        public string CategoryName
        {
            get { return _categoryItem?.BusinessObject.Name; }
        }
        /// <summary>
        /// Null for questionnaire rows. For a category row it is the same list the CategoryRowItem
        /// holds.
        /// </summary>
        public IList<QuestionnaireRowItem> CategoryQuestionnaires
        {
            get { return _categoryItem?.Questionnaires; }
        }

        public string SortCode
        {
            get
            {

                // A child prefixes its category's key, for example "<<<A1##7>>>_B2", which begins
                // with the category row's own key "<<<A1##7>>>". A standalone row uses "Q_" plus
                // its SortOrder.
                if (null != ParentCategory)
                {
                    return string.Format("{0}_{1}", ParentCategory.SortCode, BusinessObject.SortOrder);
                }

                if (null != this._categoryItem)
                {
                    return this._categoryItem.SortCode;
                }

                if (null != this.BusinessObject)
                {
                    return string.Format("Q_{0}", BusinessObject.SortOrder);
                }
                return string.Empty;
            }
        }

        public string HistoryFormat
        {
            get
            {
                return string.Empty;
            }
        }
        public string HistoryEmployeeName
        {
            get
            {
                string employeeNme = null;

                // A category row uses the newest history result among its children.
                var hs = IsCategoryRowItem ? _categoryItem.HistoryQuestionnaireResult : HistoryQuestionnaireResult;

                if (null != hs)
                {
                    if (hs.EmployeeID != null)
                    {
                        // The current employee's own results give no name, so only other employees
                        // are shown.
                        if (hs.EmployeeID.Value != ApplicationContext.Current.CurrentEmployeeInfo.ID)
                        {
                            employeeNme = hs.GetEmployeeName();
                        }
                    }

                }
                return employeeNme;

            }
        }
        public string HistoryDateFormat
        {
            get
            {
                string history = null;
                var hs = IsCategoryRowItem ? _categoryItem.HistoryQuestionnaireResult : HistoryQuestionnaireResult;
                if (null != hs)
                {
                    history = Utilities.FormatShortDate(hs.ResultDate, false, false);
                }
                return history;
            }
        }
        public string ControlledDateFormat
        {
            get
            {
                // A category row takes the newest controlled result among its children. The
                // property returns null when none exists.
                QuestionnaireResult historyControlled = IsCategoryRowItem
                    ? _categoryItem.HistoryControlledQuestionnaireResult
                    : HistoryControlledQuestionnaireResult;

                if (historyControlled != null)
                {
                    return Utilities.FormatShortDateAndTime(historyControlled.ResultDate, false);
                }

                return null;
            }
        }
        public bool IsCategoryRowItem
        {
            get { return _categoryItem != null; }
        }

        public bool IsSupervisorVisit { get; set; }

        public QuestionnaireResult CurrentQuestionnaireResult { get; set; }

        public QuestionnaireResult HistoryQuestionnaireResult { get; protected set; }

        public bool IsMandatoryAndNotCompleted()
        {
            if (IsCategoryRowItem) return false;

            if (!this.IsMandatory) return false;

            // A mandatory row counts as pending when it has no answered result. The exception is
            // when all its questions come from IR training and IR pictures were taken.
            if ((CurrentQuestionnaireResult == null) || !CurrentQuestionnaireResult.HasQuestionResults())
            {
                if (WasLoadedQuestions && !CanBeAnsweredOneQuestion)
                {
                    return false;
                }
                if (IsAllQuestionsFromIRTrained && HasIrPicturesTaken) return false;

                return true;
            }

            return false;
        }

        public QuestionnaireResult HistoryControlledQuestionnaireResult { get; internal set; }

        /// <summary>
        /// Saved with the row through OnWriteJson and read back by OnReadJson. ImageIndex and
        /// IsMandatoryAndNotCompleted both consult it.
        /// </summary>
        public bool WasLoadedQuestions
        {
            get { return _wasLoadedQuestions; }
            set
            {
                _wasLoadedQuestions = value;
            }
        }

        public bool CanBeAnsweredOneQuestion
        {
            get
            {
                return true;
            }
        }
        public bool IsIR
        {
            get
            {
                if (_categoryItem != null)
                {
                    // A category counts as IR when any child has the IR flag. This reads each
                    // child's business object directly.
                    return _categoryItem.Questionnaires.Any(p => p.BusinessObject.PropertiesMask.HasFlag(QuestionnaireProperties.IR));
                }

                return this.BusinessObject.PropertiesMask.HasFlag(QuestionnaireProperties.IR);
            }
        }
        public bool HasIrPicturesTaken
        {
            get
            {
                if (this.IsCategoryRowItem)
                {
                    return this.CategoryQuestionnaires.Any(p => p.HasIrPicturesTaken);
                }

                return _hasIrPicturesTaken;
            }

            // The category branch of the getter never reads the stored field, so values set on a
            // category row have no effect.
            internal set
            {
                if (_hasIrPicturesTaken != value) _hasIrPicturesTaken = value;
            }
        }

        public bool IsAllQuestionsFromIRTrained { get; internal set; }

        public bool HasHistoryControl()
        {
            // A category row asks whether any child has a controlled history result.
            if (IsCategoryRowItem)
            {
                return _categoryItem.HasOneHistoryControl();
            }

            return HistoryControlledQuestionnaireResult != null;
        }

        public bool HasHistory()
        {
            if (IsCategoryRowItem)
            {
                return _categoryItem.HasOneHistory();
            }

            return HistoryQuestionnaireResult != null;
        }

        public bool CanHaveDeleteOperation()
        {
            // A category row needs at least one child with a current result, and every such child
            // must pass the single-row check. Children without results do not block deletion.
            if (IsCategoryRowItem)
            {
                if (_categoryItem.Questionnaires.Any(p => p.CurrentQuestionnaireResult != null))
                {
                    return _categoryItem.Questionnaires.All(p => p.CurrentQuestionnaireResult == null || p.CanHaveDeleteOperation());
                }

                return false;
            }

            // A single row can be deleted only when its result is not yet synchronized (negative
            // ID), the questionnaire is optional, and there are no IR pictures and no group photo.
            return (CurrentQuestionnaireResult != null) && (CurrentQuestionnaireResult.ID < 0) && !IsMandatory && !HasIrPicturesTaken && !CurrentQuestionnaireResult.HasGroupPhotoTaken();
        }

        public bool IsResultSyncronized()
        {
            if (IsCategoryRowItem)
            {
                return _categoryItem.IsOneResultSyncronized();
            }

            // Synchronized results are those with a positive ID. A category counts as synchronized
            // if any child is.
            return (null != CurrentQuestionnaireResult) && (CurrentQuestionnaireResult.ID > 0);
        }

        public bool IsNotCompleted()
        {
            if (IsCategoryRowItem)
            {
                // A category counts as not completed only when none of its children has a current
                // result.
                return _categoryItem.IsAllNotCompleted();
            }

            return CurrentQuestionnaireResult == null;
        }

        public bool HasResultWithGroupPhotoTaken()
        {
            if (IsCategoryRowItem)
            {
                return _categoryItem.HasOneResultWithGroupPhotoTaken();
            }

            return CurrentQuestionnaireResult != null && CurrentQuestionnaireResult.HasGroupPhotoTaken();
        }
        public override string GetFriendlyName()
        {
            // Uses the questionnaire's friendly name first, then the category's, and otherwise an
            // empty string.
            if (BusinessObject != null)
            {
                return BusinessObject.GetFriendlyName();
            }
            if (_categoryItem != null)
            {
                return _categoryItem.GetFriendlyName();
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true as soon as one ID resolves to an answer class that can be answered. Unknown
        /// IDs are skipped, and an empty list gives false.
        /// </summary>
        public bool GetCanBeAnsweredOneQuestion(IList<int> listAnswerClassIDs)
        {
            bool get = false;
            foreach (int acid in listAnswerClassIDs)
            {
                AnswerClass answerClass = AnswerClass.GetByID(acid);
                if (null != answerClass)
                {
                    if (true == answerClass.CanBeAnswered())
                    {
                        get = true;
                        break;
                    }
                }
            }
            return get;
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            // Writes the loaded-questions flag after the base properties, under the same key
            // OnReadJson checks. If the keys stopped matching, the flag would be lost on reload.
            writer.WritePropertyValue<bool>("_wasLoadedQuestions", _wasLoadedQuestions, false);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Handles only its own key and passes every other property to the base reader.
            if (currentProperty == "_wasLoadedQuestions")
            {
                reader.ReadPropertyValue<bool>(ref _wasLoadedQuestions);
            }
            else
            {
                base.OnReadJson(reader, currentProperty);
            }
        }
    }
}
