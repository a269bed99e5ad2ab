/*
 * Wraps one questionnaire Question as a bindable row, tracks its saved QuestionResult rows and
 * writes answers back through an IQuestionOperation, which is set only by the three-argument
 * constructor. The effective response is the first non-deleted result's Response, or else a
 * default taken from the question's answer class. Choice answers are matched to Answer objects by
 * comparing the answer ID's string form with that Response. When SetParent links a row to a
 * parent, GetAnswers offers only answers whose ParentID equals the parent's chosen answer ID. Real
 * responses are stored as an integer count of hundredths, and dates and times use fixed formats,
 * so the parse and format helpers must stay paired.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Properties;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class QuestionRowItem : RowItem<QuestionRowItem, Question>, ISelectableObject
    {
        #region Comparer
        /// <summary>
        /// Sorts rows by the question's MatchingCode using String.Compare(string, string), which is
        /// culture-sensitive and orders a null code before any non-null one.
        /// </summary>
        public class MatchingCodeComparerClass : IComparer<QuestionRowItem>
        {
            public int Compare(QuestionRowItem x, QuestionRowItem y)
            {
                return String.Compare(
                    x.Question.MatchingCode,
                    y.Question.MatchingCode);
            }
        }

        /// <summary>
        /// Sorts by group Level first and then by Position within the level, so rows of a shallower
        /// group always come before rows of a deeper group.
        /// </summary>
        public class OrderComparerClass : IComparer<QuestionRowItem>
        {
            public int Compare(QuestionRowItem x, QuestionRowItem y)
            {
                if (x.Level < y.Level)
                    return -1;
                if (x.Level > y.Level)
                    return 1;
                if (x.Position < y.Position)
                    return -1;
                if (x.Position > y.Position)
                    return 1;
                return 0;
            }
        }
        #endregion



        #region Fields
        /// <summary>
        /// Created on first access by the static properties below and then shared by every row.
        /// </summary>
        private static MatchingCodeComparerClass _matchingCodeComparer = null;
        private static OrderComparerClass _orderComparer = null;

        /// <summary>
        /// Stored results for this question; deleted entries stay in the list and are skipped
        /// through their Delete flag.
        /// </summary>
        private IList<QuestionResult> _questionResults;
        /// <summary>
        /// Cached answer list: the full list when there is no parent, otherwise the subset filtered
        /// for _filterAnswersParentID.
        /// </summary>
        private IList<Answer> _answers;

        /// <summary>
        /// Null when the parameterless constructor was used, so every save path needs the
        /// three-argument constructor.
        /// </summary>
        private IQuestionOperation _questionOperation;

        private QuestionRowItem _parentQuestion;
        private bool _hasDependentQuestions;
        /// <summary>
        /// Parent answer ID that _answers was last filtered for; null until the first filtered
        /// lookup or while the parent has no answer.
        /// </summary>
        private int? _filterAnswersParentID;
        private bool _selected;

        /// <summary>
        /// Returned when a parent question has no answer; it is one static instance handed to every
        /// row.
        /// </summary>
        private static IList<Answer> EmptyAnswersList = new List<Answer>();

        /// <summary>
        /// Holds the response as it stood when QuestionResults was last assigned, for non-check
        /// answer types.
        /// </summary>
        private string _dbResponse;
        #endregion



        #region Properties
        public const string ImagePathProperty = "ImagePath";
        public const string QuestionLabelProperty = "QuestionLabel";
        public const string QuestionnaireNameProperty = "QuestionnaireName";
        public const string QuestionResponseProperty = "QuestionResponse";
        public const string QuestionDisplayResponseProperty = "QuestionResponse";
        public const string QuestionListAnswersResponse = "ListAnswersResponse";
        public const string QuestionAnswerResponse = "AnswerResponse";
        public const string SelectedProperty = "Selected";

        //Date format for questions
        private const string FormatDateQuestion = "yyyy-MM-dd";
        /// <summary>
        /// Time responses are stored as 24-hour "HH:mm", for example "14:05", matching the date
        /// format above.
        /// </summary>
        private const string FormatTimeQuestion = "HH:mm";


        public QuestionRowItem()
        { }

        /// <summary>
        /// Level comes from the link's group and Position from the link, which is the pair that
        /// OrderComparer sorts on.
        /// </summary>
        public QuestionRowItem(
            GroupQuestionLink question,
            GroupRowItem group,
            IQuestionOperation questionOperation)
            : base(question.Question)
        {
            this.Group = group;
            this.Level = question.Group.Level;
            this.Position = question.Position;
            this._questionOperation = questionOperation;
        }


        public static MatchingCodeComparerClass MatchingCodeComparer
        {
            get { return _matchingCodeComparer ?? (_matchingCodeComparer = new MatchingCodeComparerClass()); }
        }

        public static OrderComparerClass OrderComparer
        {
            get { return _orderComparer ?? (_orderComparer = new OrderComparerClass()); }
        }


        /// <summary>
        /// Static, so setting it affects every QuestionRowItem at once.
        /// </summary>
        public static bool IsReadOnly { get; set; }
        /// <summary>
        /// Static switch read by Label: when true every row shows its questionnaire's name instead
        /// of its own question label.
        /// </summary>
        public static bool HasLabelQuestionnaireName { get; set; }

        public GroupRowItem Group { get; private set; }

        public int Level { get; private set; }

        public int Position { get; private set; }

        /// <summary>
        /// Together with Group.HasPhotoTakenIR it suppresses the default response in
        /// DefaultResponse.
        /// </summary>
        public bool IsFilledByIR { get; set; }

        public QuestionRowItem ParentQuestion
        {
            get { return this._parentQuestion; }
            private set { this._parentQuestion = value; }
        }

        #endregion



        #region Methods
        /// <summary>
        /// Does nothing when the operation reports the question read-only; callers pass -1 when no
        /// existing result index is reused.
        /// </summary>
        private void SaveResponse(string response, int responseIndex)
        {
            if (!this._questionOperation.IsQuestionReadOnly(this))
            {
                this._questionOperation.SaveQuestionAnswer(
                    this,
                    response,
                    responseIndex);
            }
        }

        /// <summary>
        /// Reconciles the checked answers with the stored results, reusing the slots of answers
        /// that were unchecked. Example: results "3","5" and checked IDs 5 and 7 make index 0
        /// unsaved; 5 already exists, so 7 is written into index 0 and nothing is left to clear.
        /// </summary>
        public void SaveResponse(IList<Answer> checkedItems)
        {
            // Indices of results whose non-empty response is no longer among the checked items;
            // they are reused first, in ascending order.
            var unsaved = new Queue<int>();
            if (this.QuestionResults != null)
            {
                for (int i = 0; i < this.QuestionResults.Count; i++)
                {
                    var result = this.QuestionResults[i];
                    if (!String.IsNullOrEmpty(result.Response) &&
                        checkedItems.FirstOrDefault(p => p.ID.ToString() == result.Response) == null)
                    {
                        unsaved.Enqueue(i);
                    }
                }
            }

            foreach (var item in checkedItems)
            {
                string response = item.ID.ToString();
                // Only answers not already stored are written; an answer that is already saved
                // keeps its existing result.
                if (this.QuestionResults?.FirstOrDefault(p => p.Response == response) == null)
                {
                    // Reusing an index overwrites an unchecked answer's result instead of adding a
                    // new one.
                    if (unsaved.Count > 0)
                    {
                        SaveResponse(response, unsaved.Dequeue());
                    }
                    else
                    {
                        SaveResponse(response, -1);
                    }
                }
            }

            // Unchecked slots left over after all new answers were placed are cleared with an
            // empty response.
            while (unsaved.Count > 0)
            {
                SaveResponse(string.Empty, unsaved.Dequeue());
            }

            // With a default answer, an empty selection is written as an empty result so the
            // default is not shown again; QuestionResponse returns the empty stored response
            // instead of the default.
            if (this.Question.AnswerClass.DefaultAnswer != null && checkedItems.Count == 0)
            {
                SaveResponse(string.Empty, -1);
            }
        }

        public void SaveResponse(string response)
        {
            // Overwrites the first result when any exist; a null or empty list makes the
            // comparison false and gives -1.
            SaveResponse(response, this._questionResults?.Count > 0 ? 0 : -1);
        }

        /// <summary>
        /// An empty response is valid; for choice types the stored ID must be found in GetAnswers,
        /// so for a dependent question an answer that the parent's current choice no longer offers
        /// is invalid.
        /// </summary>
        public bool ValidateResponse()
        {
            if (String.IsNullOrEmpty(this.QuestionResponse))
                return true;

            bool valid = true;
            switch (this.Question.AnswerClass.AnswerType)
            {
                case AnswerTypes.RadioText:
                case AnswerTypes.RadioTitle:
                case AnswerTypes.Radio:
                case AnswerTypes.List:
                case AnswerTypes.CheckTitle:
                case AnswerTypes.CheckText:
                case AnswerTypes.Check:
                    valid = this.AnswerResponse != null;
                    break;
                default:
                    valid = true;
                    break;
            }
            return valid;
        }

        /// <summary>
        /// Goes through SaveResponse(string), so the first result is overwritten with an empty
        /// string when one exists.
        /// </summary>
        public void SaveEmptyResponse()
        {
            SaveResponse(string.Empty);
        }
        #endregion



        #region Properties

        public QuestionRowItem ThisInstance
        {
            get { return this; }
        }

        public Question Question
        {
            get { return base.BusinessObject; }
        }

        /// <summary>
        /// ShortName when it is non-empty, otherwise Name; FullName below uses the opposite
        /// preference.
        /// </summary>
        public string QuestionLabel
        {
            get {
                if (!string.IsNullOrEmpty(this.Question.ShortName)) {
                    return this.Question.ShortName;
                }
                else {
                    return this.Question.Name;
                }
            }
        }

        public String Label
        {
            get
            {
                if (HasLabelQuestionnaireName)
                {
                    return this.QuestionnaireName;
                }
                else
                {
                    return this.QuestionLabel;
                }
            }
        }

        public string FullName
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Question.Name))
                {
                    return this.Question.Name;
                }
                else
                {
                    return this.Question.ShortName;
                }
            }
        }

        public string ImagePath { get; internal set; }

        /// <summary>
        /// Looks the questionnaire up on every read and returns an empty string when it is not
        /// found.
        /// </summary>
        public string QuestionnaireName
        {
            get
            {
                Questionnaire questionnaire;
                questionnaire = Questionnaire.GetByID(this.Group.QuestionnaireID);
                if (questionnaire != null)
                {
                    return questionnaire.DisplayName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns null when there are no results and no usable default, an empty list when results
        /// exist but none maps to an answer, otherwise the matching answers in result order.
        /// </summary>
        public IList<Answer> ListAnswersResponse
        {
            get
            {
                IList<Answer> answers = this.Question.AnswerClass.GetAnswers();

                List<Answer> _results = null;
                bool existingResults = false;
                if (this.QuestionResults != null)
                {
                    _results = new List<Answer>();
                    foreach (QuestionResult result in this.QuestionResults)
                    {
                        // Deleted and null results are ignored and do not count as existing, so a
                        // list of only deleted results still falls back to the default.
                        if (result != null && !result.Delete)
                        {
                            existingResults = true;
                            // A response that matches no answer is dropped but still counts as an
                            // existing result, which blocks the default.
                            Answer a = answers.FirstOrDefault(p => p.ID.ToString() == result.Response);
                            if (a != null)
                                _results.Add(a);
                        }
                    }
                }

                // The default replaces any list built above only when no live result existed and
                // the default ID is among the answers.
                if (this.Question.AnswerClass.DefaultAnswerID.HasValue && !existingResults)
                {
                    string defaultResponse = this.Question.AnswerClass.DefaultAnswerID.Value.ToString();
                    Answer a = answers.FirstOrDefault(p => p.ID.ToString() == defaultResponse);
                    if (a != null)
                    {
                        _results = new List<Answer>(1);
                        _results.Add(a);
                    }
                }

                return _results;
            }
        }

        /// <summary>
        /// Looks up QuestionResponse among GetAnswers, so a dependent question resolves only
        /// answers offered for the parent's current choice.
        /// </summary>
        public Answer AnswerResponse
        {
            get
            {
                Answer answer = null;
                var answers = GetAnswers();
                if (answers != null)
                {
                    answer = answers.FirstOrDefault(p => p.ID.ToString() == this.QuestionResponse);
                }
                return answer;
            }
        }

        /// <summary>
        /// Picks the parser by answer type and returns null for other types; like the parsers, it
        /// throws when a non-empty response does not match the format.
        /// </summary>
        public DateTime? DateTimeResponse
        {
            get
            {
                switch (this.Question.AnswerClass.AnswerType)
                {
                    case AnswerTypes.Date:
                        return ParseDateResponse(this.QuestionResponse);
                    case AnswerTypes.Time:
                        return ParseTimeResponse(this.QuestionResponse);
                    default:
                        return null;
                }
            }
        }

        public DateTime? DateResponse
        {
            get
            {
                return ParseDateResponse(this.QuestionResponse);
            }
        }

        public DateTime? TimeResponse
        {
            get
            {
                return ParseTimeResponse(this.QuestionResponse);
            }
        }

        /// <summary>
        /// Format value of DB for viewing
        /// </summary>
        public string FormatDbResponse(string response)
        {
            string r = string.Empty;
            switch (this.Question.AnswerClass.AnswerType)
            {
                case AnswerTypes.Text:
                case AnswerTypes.BigText:
                case AnswerTypes.Barcode:
                case AnswerTypes.Gauge:
                case AnswerTypes.PictureChoice:
                    r = response;
                    break;
                case AnswerTypes.Time:
                    r = response;
                    break;
                // Culture-formatted input is stored as whole hundredths. Example: "12.5" is read
                // as 12.5, multiplied by 100 and written as "1250"; unparsable input leaves the
                // result empty.
                case AnswerTypes.Real:
                    try
                    {
                        if (!String.IsNullOrEmpty(response))
                        {
                            // The dot is swapped for the UI culture's separator because
                            // Convert.ToDecimal(string) reads with the current culture.
                            string ds = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
                            if (ds != ".")
                            {
                                response = response.Replace(".", ds);
                            }
                            r = (100 * Convert.ToDecimal(response)).ToString("#0.");
                        }
                    }
                    catch { }
                    break;
                // Normalises the text through Convert.ToInt32, so "007" becomes "7"; unparsable or
                // overflowing input gives an empty string.
                case AnswerTypes.Integer:
                    try
                    {
                        if (!String.IsNullOrEmpty(response))
                        {
                            r = (Convert.ToInt32(response)).ToString();
                        }
                    }
                    catch { }
                    break;
            }
            return r;
        }

        /// <summary>
        /// Format value (Date or Time) of DB for viewing
        /// </summary>
        public string FormatDbResponse(DateTime? date)
        {
            // Date and Time types get their storage format; a null value or any other answer type
            // gives an empty string.
            if (!date.HasValue)
                return string.Empty;

            string r = string.Empty;
            switch (this.Question.AnswerClass.AnswerType)
            {
                case AnswerTypes.Date:
                    r = date.Value.ToString(FormatDateQuestion);
                    break;
                case AnswerTypes.Time:
                    r = date.Value.ToString(FormatTimeQuestion);
                    break;
            }
            return r;
        }

        /// <summary>
        /// Integer values are rounded to whole numbers and Real values to two decimals before
        /// becoming hundredths, using Math.Round's default round-half-to-even. Example: 3.456
        /// rounds to 3.46 and is stored as "346"; 2.5 as Integer becomes "2".
        /// </summary>
        public string FormatDbResponse(decimal value)
        {
            string r = string.Empty;
            switch (this.Question.AnswerClass.AnswerType)
            {
                case AnswerTypes.Integer:
                    r = Math.Round(value, 0).ToString("#0.");
                    break;
                case AnswerTypes.Real:
                    r = (100 * Math.Round(value, 2)).ToString("#0.");
                    break;
            }
            return r;
        }

        /// <summary>
        /// Non-BigText questions just return QuestionResponse; for BigText the full text is read
        /// from the first live result's detail record when there is one.
        /// </summary>
        public string BigTextResponse
        {
            get
            {
                if (this.Question.AnswerClass.AnswerType != AnswerTypes.BigText)
                    return this.QuestionResponse;

                QuestionResult questionResult = null;
                if (this._questionResults != null)
                {
                    questionResult = this._questionResults.FirstOrDefault(p => !p.Delete);
                }

                string value = string.Empty;
                if (questionResult != null)
                {
                    var detail = QuestionResultDetail.GetByQuestionResultID(questionResult.ID);
                    if (detail != null)
                    {
                        value = detail.Response;
                    }
                    else
                    {
                        // Without a detail record the result's own Response is the text.
                        value = questionResult.Response;
                    }
                }
                else
                {
                    // No live result, so the default response is shown.
                    value = this.DefaultResponse;
                }

                return value;
            }
        }

        /// <summary>
        /// Turns the stored response into display text for each answer type; unparsable numbers and
        /// any type not listed give an empty string.
        /// </summary>
        public string DisplayResponse
        {
            get
            {
                string response = this.QuestionResponse;
                string displayValue = string.Empty;

                switch (this.Question.AnswerClass.AnswerType)
                {
                    case AnswerTypes.Text:
                    case AnswerTypes.BigText:
                    case AnswerTypes.Barcode:
                    case AnswerTypes.Gauge:
                    case AnswerTypes.PictureChoice:
                        displayValue = response;
                        break;
                    case AnswerTypes.Integer:
                        int? i = ParseIntegerResponse(response);
                        if (i.HasValue)
                        {
                            displayValue = i.Value.ToString();
                        }
                        break;
                    // ParseDecimalResponse divides by 100, so a stored "1250" is shown as "12.50".
                    case AnswerTypes.Real:
                        decimal? d = ParseDecimalResponse(response);
                        if (d.HasValue)
                        {
                            displayValue = d.Value.ToString("#0.00");
                        }
                        break;
                    // An empty date or time shows the resource text rather than an empty string.
                    case AnswerTypes.Date:
                        DateTime? dt = ParseDateResponse(response);
                        if (dt.HasValue)
                        {
                            displayValue = dt.Value.FormatShortDate(false, false);
                        }
                        else
                        {
                            displayValue = Resources.CommonTexts_NoneF;
                        }
                        break;
                    case AnswerTypes.Time:
                        DateTime? tm = ParseTimeResponse(response);
                        if (tm.HasValue)
                        {
                            displayValue = tm.Value.FormatShortTime();
                        }
                        else
                        {
                            displayValue = Resources.CommonTexts_NoneF;
                        }
                        break;
                    case AnswerTypes.RadioText:
                    case AnswerTypes.RadioTitle:
                    case AnswerTypes.Radio:
                    case AnswerTypes.List:
                        Answer answerS = this.AnswerResponse;
                        if (answerS != null)
                        {
                            displayValue = answerS.Name;
                        }
                        break;
                    // Check types show every selected answer name joined by ", ", including a
                    // default answer chosen by ListAnswersResponse.
                    case AnswerTypes.CheckTitle:
                    case AnswerTypes.Check:
                    case AnswerTypes.CheckText:
                        var answer = this.ListAnswersResponse;
                        if (answer != null && answer.Count >= 1)
                        {
                            displayValue = String.Join(", ", answer.Select(p => p.Name).ToArray());
                        }
                        break;
                }

                return displayValue;
            }
        }

        /// <summary>
        /// Empty when the answer class has no default, or when the row is filled by IR and the
        /// group already has an IR photo.
        /// </summary>
        public string DefaultResponse
        {
            get
            {
                string value = string.Empty;
                if (this.Question.AnswerClass.DefaultAnswer == null)
                {
                    return value;
                }
                if (this.IsFilledByIR && this.Group.HasPhotoTakenIR)
                {
                    return value;
                }
                // Free-entry types use the default answer's Name as the literal value; choice
                // types use the default answer's ID so it can be matched like a stored choice.
                switch (this.Question.AnswerClass.AnswerType)
                {
                    case AnswerTypes.Text:
                    case AnswerTypes.Real:
                    case AnswerTypes.Integer:
                    case AnswerTypes.Time:
                    case AnswerTypes.Date:
                    case AnswerTypes.Barcode:
                    case AnswerTypes.BigText:
                    case AnswerTypes.Gauge:
                    case AnswerTypes.PictureChoice:
                        value = this.Question.AnswerClass.DefaultAnswer.Name;
                        break;
                    default:
                        value = this.Question.AnswerClass.DefaultAnswerID.ToString();
                        break;
                }

                return value;
            }
        }

        public bool IsEmptyResponse()
        {
            return IsEmptyResponse(this.Question, this._questionResults);
        }

        /// <summary>
        /// True when any live result has a non-empty response; otherwise a default counts only when
        /// no live result was explicitly cleared to empty.
        /// </summary>
        public bool HasResponse()
        {
            int count = 0;
            if (this._questionResults != null)
            {
                count = this._questionResults.Count(r => !r.Delete && !String.IsNullOrEmpty(r.Response));
            }
            if (count > 0)
                return true;

            // A non-empty default with no results at all, or only deleted ones, counts as a
            // response.
            if (!String.IsNullOrEmpty(this.DefaultResponse))
            {
                count = 0;
                if (this._questionResults != null)
                {
                    count = this._questionResults.Count(r => !r.Delete && String.IsNullOrEmpty(r.Response));
                }
                if (count == 0)
                    return true;
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// False when results is null; true only when there is at least one live result and every
        /// live result is empty. Null and deleted entries are skipped, and the first non-empty live
        /// result ends the scan with false.
        /// </summary>
        public static bool IsEmptyResponse(Question question, IList<QuestionResult> results)
        {
            if (results == null)
                return false;

            bool isEmptyResult = false;
            foreach (QuestionResult result in results)
            {
                if (result != null)
                {
                    if (!result.Delete)
                    {
                        if (!String.IsNullOrEmpty(result.Response))
                        {
                            isEmptyResult = false;
                            break;
                        }
                        else
                        {
                            isEmptyResult = true;
                        }
                    }
                }
            }
            return isEmptyResult;
        }

        /// <summary>
        /// Only the first live result is read; an empty stored response is returned as is, and the
        /// default is used only when no live result exists.
        /// </summary>
        public string QuestionResponse
        {
            get
            {
                QuestionResult r = null;
                if (this._questionResults != null)
                {
                    r = this._questionResults.FirstOrDefault(p => !p.Delete);
                }

                string value = string.Empty;
                if (r != null)
                {
                    value = r.Response;
                }
                else
                {
                    value = this.DefaultResponse;
                }

                return value;
            }
        }

        /// <summary>
        /// Setting it also reads Question.AnswerClass, so a row built with the parameterless
        /// constructor has no Question to read.
        /// </summary>
        public IList<QuestionResult> QuestionResults {
            get { return this._questionResults; }
            set
            {
                this._questionResults = value;
                switch (this.Question.AnswerClass.AnswerType)
                {
                    case AnswerTypes.CheckTitle:
                    case AnswerTypes.Check:
                    case AnswerTypes.CheckText:
                        break;
                    default:
                        // Check types are skipped because QuestionResponse reads only the first
                        // result, not the whole selection.
                        this._dbResponse = QuestionResponse;
                        break;
                }
            }
        }

        public bool HasDependentQuestions
        {
            get { return this._hasDependentQuestions; }
            private set { this._hasDependentQuestions = value; }
        }

        /// <summary>
        /// Changes only when the value differs and OnPropertyChanging allows it; the value is
        /// passed by ref, so the stored value is whatever it leaves there.
        /// </summary>
        public bool Selected
        {
            get { return this._selected; }
            set
            {
                if (this._selected != value &&
                    OnPropertyChanging(SelectedProperty, ref value))
                {
                    this._selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }

        public int? FilterAnswersParentID
        {
            get { return this._filterAnswersParentID; }
        }



        #endregion



        #region Methods
        
        /// <summary>
        /// Marks the parent as having dependent questions; this row's GetAnswers then filters by
        /// the parent's chosen answer.
        /// </summary>
        public void SetParent(QuestionRowItem parentItem)
        {
            this.ParentQuestion = parentItem;
            parentItem.HasDependentQuestions = true;
        }

        /// <summary>
        /// Without a parent the full answer list is fetched once and kept for the row's lifetime.
        /// With a parent it filters by the parent's current AnswerResponse, which itself calls the
        /// parent's GetAnswers, so chains resolve from the top down. Example: parent answer ID 4
        /// returns answers with ParentID 4; after the parent switches to 9 the filter is rebuilt.
        /// </summary>
        public IList<Answer> GetAnswers()
        {
            if (this._parentQuestion == null)
            {
                return this._answers ?? (this._answers = this.Question.AnswerClass.GetAnswers());
            }

            int? parentAnswerID = null;
            if (this._parentQuestion.AnswerResponse != null)
            {
                // The parent answer ID is converted to int so it can be compared with ParentID and
                // with the cached filter ID.
                parentAnswerID = (int?)(TypeHelper.ConvertValue(this._parentQuestion.AnswerResponse.ID, typeof(int)));
            }

            // Return cache
            if (this._filterAnswersParentID.HasValue)
            {
                // The cache is reused only when it was built for the same parent answer ID and
                // still exists.
                if (this._filterAnswersParentID == parentAnswerID &&
                    this._answers != null)
                {
                    return this._answers;
                }
            }

            // Recorded before the empty check, so while the parent has no answer the filter ID is
            // null and the next call rebuilds the filter.
            this._filterAnswersParentID = parentAnswerID;
            if (!parentAnswerID.HasValue)
            {
                return EmptyAnswersList;
            }

            IList<Answer> answers = this.Question.AnswerClass.GetAnswers();
            return this._answers = answers
                .Where(p => p.ParentID == parentAnswerID)
                .ToList();
        }

        #region Response Parse
        /// <summary>
        /// Returns null for null or empty input; any other text must match "yyyy-MM-dd" exactly or
        /// ParseExact throws a FormatException.
        /// </summary>
        public static DateTime? ParseDateResponse(string dbResponse)
        {
            DateTime? r = null;
            if (!String.IsNullOrEmpty(dbResponse))
            {
                r = DateTime.ParseExact(dbResponse, FormatDateQuestion, null);
            }
            return r;
        }
        
        /// <summary>
        /// Returns null for null or empty input; any other text must match "HH:mm" exactly or
        /// ParseExact throws a FormatException.
        /// </summary>
        public static DateTime? ParseTimeResponse(string dbResponse)
        {
            DateTime? r = null;
            if (!String.IsNullOrEmpty(dbResponse))
            {
                r = DateTime.ParseExact(dbResponse, FormatTimeQuestion, null);
            }
            return r;
        }

        /// <summary>
        /// Returns null for empty, non-numeric or out-of-range input instead of throwing.
        /// </summary>
        public static int? ParseIntegerResponse(string dbResponse)
        {
            try
            {
                if (!String.IsNullOrEmpty(dbResponse))
                {
                    return int.Parse(dbResponse, NumberStyles.Integer);
                }
            }
            catch { }
            return null;
        }
        public static decimal? ParseDecimalResponse(string dbResponse)
        {
            try
            {
                if (!String.IsNullOrEmpty(dbResponse))
                {
                    // Stored Real values are whole hundredths, so "1250" yields 12.50;
                    // NumberStyles.Integer rejects text with a decimal point, which makes the
                    // result null.
                    return decimal.Parse(dbResponse, NumberStyles.Integer) / 100;
                }
            }
            catch { }
            return null;
        }
        #endregion
        #endregion
    }
}
