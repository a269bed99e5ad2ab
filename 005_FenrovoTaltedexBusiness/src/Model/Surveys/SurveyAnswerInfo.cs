using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Surveys
{
    /// <summary>
    /// A preset answer offered for a survey question, read from _SurveyAnswers. The shown members
    /// only read and validate it.
    /// </summary>
    public class SurveyAnswerInfo : TaltedexBusinessObject<SurveyAnswerInfo>
    {
        #region Constructor

        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected SurveyAnswerInfo()
        {
        }
        #endregion
        #region QuestionID

        private int _questionID;
        /// <summary>
        /// This is the QuestionID property.
        /// </summary>
        public const string QuestionIDProperty = "QuestionID";

        /// <summary>
        /// This is the QuestionID
        /// </summary>
        public int QuestionID
        {
            get
            {
                return _questionID;
            }
            set
            {
                if (_questionID != value)
                {
                    _questionID = value;
                    OnPropertyChanged(QuestionIDProperty);
                }
            }
        }
        #endregion
        #region Answer

        private string _answer;
        /// <summary>
        /// This is the Answer property.
        /// </summary>
        public const string AnswerProperty = "Answer";
        /// <summary>
        /// This is the Answer Max Length
        /// </summary>
        public const int AnswerMaxLength = 26;
        /// <summary>
        /// This is the Answer
        /// </summary>
        public string Answer
        {
            get
            {
                return _answer;
            }
            set
            {
                // Assigning an equal value does nothing: no validation and no notification.
                if (_answer != value)
                {
                    _answer = value;
                    // An over-long answer is still stored, but it carries a property error. For
                    // example, 27 characters is over the limit of 26 and sets the error, while 26
                    // or fewer clears it. Null and empty answers always pass.
                    if (!string.IsNullOrEmpty(_answer) && _answer.Length > AnswerMaxLength)
                    {
                        SetPropertyError(AnswerProperty,
                                         string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                       GetFriendlyName(AnswerProperty), AnswerMaxLength));
                    }
                    else
                    {
                        // An empty string clears any earlier length error on Answer.
                        SetPropertyError(AnswerProperty, string.Empty);
                    }
                    OnPropertyChanged(AnswerProperty);
                }
            }
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Gets a list of instances
        /// </summary>
        /// <returns>A list containing instances not marked for deletion.</returns>
        public static BindingList<SurveyAnswerInfo> GetByQuestionID(int questionID)
        {
            // Every answer linked to the question, in no specified order.
            return GetByFilter(PropertyEquals(QuestionIDProperty, questionID), () => new SurveyAnswerInfo(), GetSelectQuery);
        }

        /// <summary>
        /// Returns a filtered List of SurveyAnswer
        /// </summary>
        /// <param name="filterSpecification"></param>
        /// <param name="sortDescriptors"></param>
        /// <returns></returns>
        public static List<SurveyAnswerInfo> GetList(IFilterSpecification<SurveyAnswerInfo> filterSpecification, IEnumerable<PropertySortDescriptor> sortDescriptors)
        {
            return GetList(filterSpecification, () => new SurveyAnswerInfo(), GetSelectQuery, sortDescriptors);
        }

        public static List<SurveyAnswerInfo> GetListByQuestionID(int questionID)
        {
            IFilterSpecification<SurveyAnswerInfo> filter = PropertyEquals(QuestionIDProperty, questionID);
            // Answers are sorted by their text in ascending order, so pick lists show them
            // alphabetically.
            PropertySortDescriptor[] sort = new [] 
                {
                    new PropertySortDescriptor(AnswerProperty, SortDirection.Ascending)
                };
            return GetList(filter, sort);
        }

        #endregion
        #region Private methods
     
        /// <summary>
        /// The Select statement for this instance.
        /// </summary>
        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [QuestionID], [Answer] FROM [_SurveyAnswers]";
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Initializes the instance from a record.
        /// </summary>
        /// <param name="record">A record containing column names and values.</param>
        protected override void Initialize(IDataRecord record)
        {
            // Ordinals match the column order in GetSelectQuery (_Dirty, ID, QuestionID, Answer).
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _questionID = record.GetInt32(2);
            // The answer is loaded straight into the field, so the length check in the setter does
            // not run on stored data.
            _answer = record.GetString(3);
        }
        #endregion
    }
}
