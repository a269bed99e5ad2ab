/*
 * Groups the questionnaire rows of one category into a single row and derives that row's state
 * from them. The constructor copies the rows into a list, points each row's ParentCategory back at
 * this object and builds a sort key from the smallest SortOrder. Every later property and check
 * then works over that list: it picks the newest history result, combines completion flags into an
 * image index, or tests whether any or all rows meet a condition. The properties that read the
 * first row need a non-empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class CategoryRowItem : RowItem<CategoryRowItem, QuestionnaireCategories>
    {
        /// <summary>
        /// Questionnaires returns this list as it is, so changes made through that property reach
        /// every aggregate below.
        /// </summary>
        private List<QuestionnaireRowItem> _categoryQuestionnaires;
        private string _sortCode = string.Empty;

        public CategoryRowItem(int categoryID, IEnumerable<QuestionnaireRowItem> questionnaires)
            : base(QuestionnaireCategories.GetByID(categoryID))
        {

            // Copying to a list enumerates the incoming sequence once, so later aggregates all see
            // the same fixed set of rows.
            _categoryQuestionnaires = questionnaires.ToList();
            _sortCode = string.Empty;
            foreach (QuestionnaireRowItem qc in _categoryQuestionnaires)
            {
                string sortCode = qc.BusinessObject.SortOrder;
                // The first row, or any row after an empty key, seeds the minimum. A later row
                // replaces it only when it compares lower without regard to case, so SortOrders
                // "b2" and "A1" leave "A1".
                if (string.IsNullOrEmpty(_sortCode))
                {
                    _sortCode = sortCode;
                }
                else
                {
                    if (string.Compare(_sortCode, sortCode, System.StringComparison.InvariantCultureIgnoreCase) > 0)
                    {
                        _sortCode = sortCode;
                    }
                }
                // Linking back lets each child build its own SortCode from this category's key.
                qc.ParentCategory = this;
            }

            // Adding the category ID keeps keys distinct for categories whose smallest SortOrder
            // is equal. Minimum "A1" in category 7 gives "<<<A1##7>>>", and a child with SortOrder
            // "B2" then gets "<<<A1##7>>>_B2", which begins with the category's own key.
            _sortCode = string.Format("<<<{0}##{1}>>>", _sortCode, categoryID);
        }

        public string Name
        {
            get { return this.BusinessObject.Name; }
        }

        public string SortCode
        {
            get { return _sortCode; }
        }

        public IList<QuestionnaireRowItem> Questionnaires
        {
            get { return _categoryQuestionnaires; }
        }

        /// <summary>
        /// The first row decides for the whole category. An empty list throws here.
        /// </summary>
        public bool IsVisitSupervisor
        {
            get { return this.Questionnaires[0].IsSupervisorVisit; }
        }

        public ControlTypes ControlType
        {
            get
            {
                return this.Questionnaires[0].ControlType;
            }
        }

        /// <summary>
        /// resultatul istoric cel mai recent
        /// </summary>
        public QuestionnaireResult HistoryQuestionnaireResult
        {
            // Keeps the result with the latest ResultDate. While nothing is held yet, each row's
            // value is taken even when it is null, so leading rows without history are passed
            // over. If no row has history, the result is null.
            get
            {
                QuestionnaireResult resultMostRecent = null;
                foreach (QuestionnaireRowItem qrow in this.Questionnaires)
                {
                    if (resultMostRecent == null)
                    {
                        resultMostRecent = qrow.HistoryQuestionnaireResult;
                    }
                    else if (qrow.HistoryQuestionnaireResult != null)
                    {
                        if (resultMostRecent.ResultDate < qrow.HistoryQuestionnaireResult.ResultDate)
                        {
                            resultMostRecent = qrow.HistoryQuestionnaireResult;
                        }
                    }
                }
                return resultMostRecent;
            }
        }

        public QuestionnaireResult HistoryControlledQuestionnaireResult
        {
            // Uses the same newest-date selection as HistoryQuestionnaireResult, applied to the
            // controlled results.
            get
            {
                QuestionnaireResult resultMostRecent = null;
                foreach (QuestionnaireRowItem qrow in this.Questionnaires)
                {
                    if (resultMostRecent == null)
                    {
                        resultMostRecent = qrow.HistoryControlledQuestionnaireResult;
                    }
                    else if (qrow.HistoryControlledQuestionnaireResult != null)
                    {
                        if (resultMostRecent.ResultDate < qrow.HistoryControlledQuestionnaireResult.ResultDate)
                        {
                            resultMostRecent = qrow.HistoryControlledQuestionnaireResult;
                        }
                    }
                }
                return resultMostRecent;
            }
        }
        public int ImageIndex
        {
            // Folds the rows onto the scale a single row uses. It starts at 1 if any row is
            // mandatory and at -1 otherwise. It adds 1 only when some row is answered and no
            // mandatory row is left unanswered. For example, one answered mandatory row plus one
            // blank optional row give 1 + 1 = 2. If the mandatory row were blank, the value would
            // stay at 1.
            get
            {
                int imageIndex;
                bool isMandatory = false;
                bool isRespond = false;
                bool isRespondMandatory = false;
                foreach (QuestionnaireRowItem qrow in this.Questionnaires)
                {
                    if (qrow.BusinessObject.IsMandatory) isMandatory = true;

                    if ((qrow.CurrentQuestionnaireResult != null && qrow.CurrentQuestionnaireResult.HasQuestionResults())
                        || (qrow.WasLoadedQuestions && !qrow.CanBeAnsweredOneQuestion))
                    {
                        isRespond = true;
                    }
                    else if (qrow.BusinessObject.IsMandatory)
                    {
                        // A mandatory row without answers blocks the complete state for the whole
                        // category, even when other rows are answered.
                        isRespondMandatory = true;
                    }
                }

                imageIndex = isMandatory ? 1 : -1;
                if (isRespond && !isRespondMandatory)
                {
                    imageIndex = imageIndex + 1;
                }

                return imageIndex;

            }
        }



        /// <summary>
        /// Stops at the first row with a history result. An empty category returns false.
        /// </summary>
        public bool HaveHistoryResponses()
        {
            bool exists = false;
            foreach (QuestionnaireRowItem qrow in this.Questionnaires)
            {
                if (qrow.HistoryQuestionnaireResult != null)
                {
                    exists = true;
                    break;
                }
            }
            return exists;
        }

        public bool IsOneMandatory()
        {
            return (null != this.Questionnaires.FirstOrDefault(p => p.IsMandatory));
        }

        /// <summary>
        /// A result counts as synchronized when its ID is positive.
        /// </summary>
        public bool IsOneResultSyncronized()
        {
            return (null != this.Questionnaires.FirstOrDefault(p => (null != p.CurrentQuestionnaireResult) && p.CurrentQuestionnaireResult.ID > 0));
        }

        public bool HasOneHistory()
        {
            return (null != this.Questionnaires.FirstOrDefault(p => p.HistoryQuestionnaireResult != null));
        }

        /// <summary>
        /// Also true for an empty category, since no row then has a current result.
        /// </summary>
        public bool IsAllNotCompleted()
        {
            return (null == this.Questionnaires.FirstOrDefault(p => p.CurrentQuestionnaireResult != null));
        }

        public bool HasOneResultWithGroupPhotoTaken()
        {
            return (null != this.Questionnaires.FirstOrDefault(p => (null != p.CurrentQuestionnaireResult) && p.CurrentQuestionnaireResult.HasGroupPhotoTaken()));
        }

        /// <summary>
        /// Uses the same early-exit scan as HaveHistoryResponses, but over the controlled results.
        /// </summary>
        public bool HasOneHistoryControl()
        {
            bool exists = false;
            foreach (QuestionnaireRowItem qrow in this.Questionnaires)
            {
                if (qrow.HistoryControlledQuestionnaireResult != null)
                {
                    exists = true;
                    break;
                }
            }
            return exists;
        }

        /// <summary>
        /// Deletion is allowed only if at least one row has a current result and no row with a
        /// result is mandatory, already synchronized (positive ID) or holding a group photo. The
        /// first such blocker ends the scan. Rows without a result neither allow nor block
        /// deletion.
        /// </summary>
        public bool CanHaveDeleteOperation()
        {
            bool can = false;
            bool cantDelete = false;
            foreach (QuestionnaireRowItem qrow in this.Questionnaires)
            {
                if (qrow.CurrentQuestionnaireResult != null)
                {
                    if (qrow.IsMandatory || qrow.CurrentQuestionnaireResult.ID > 0)
                    {
                        cantDelete = true;
                        break;
                    }
                    if (qrow.CurrentQuestionnaireResult.HasGroupPhotoTaken())
                    {
                        cantDelete = true;
                        break;
                    }
                    can = true;
                }
            }
            return (true == can) && (false == cantDelete);
        }

    }
}
