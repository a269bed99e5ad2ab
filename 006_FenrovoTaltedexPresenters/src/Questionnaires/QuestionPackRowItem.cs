/*
 * Groups questions under one leaf group pack as a single selectable row. The Questions list may
 * hold null entries. Label, name, image, source and matching code all come from the first non-null
 * question, and ID is a hash of that matching code. GetKeyAnswerTypes builds a key from every
 * question's questionnaire and answer class and caches it on the first call. AllDisplayResponses
 * joins the answered questions into one text. Selected raises change notifications around each
 * real change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class QuestionPackRowItem : RowItem<QuestionPackRowItem>,
		ISelectableObject
    {
		#region Constructors

		public QuestionPackRowItem(QuestionnaireGroupPackRowItem leafGroup,
            IList<QuestionRowItem> questions, IQuestionOperation questionOperation)
        {
            _leafGroup = leafGroup;
            Questions = questions;
            _questionOperation = questionOperation;
        }

        #endregion

		#region Instance methods

		/// <summary>
		/// Later changes to the Questions list are not reflected, because the first result is
		/// cached in _keyAnswerTypes and returned from then on.
		/// </summary>
		public string GetKeyAnswerTypes()
        {
            if (_keyAnswerTypes != null)
            {
                return _keyAnswerTypes;
            }

            // Reserves about 20 characters per question so the builder seldom has to grow.
            var keyAnswerTypes = new StringBuilder(20 * Questions.Count);
            foreach (QuestionRowItem questionRowItem in Questions)
            {
                // Each null question still adds a "null_" slot, so the key keeps the list's
                // positions. For example, questionnaire 5 with answer class 3, followed by a null
                // entry, gives "5#3_null_".
                if (questionRowItem != null)
                {
                    keyAnswerTypes.AppendFormat("{0}#{1}_", questionRowItem.Group.QuestionnaireID,
                        questionRowItem.Question.AnswerClassID);
                }
                else
                {
                    keyAnswerTypes.Append("null_");
                }
            }
            _keyAnswerTypes = keyAnswerTypes.ToString();
            return _keyAnswerTypes;
        }

        /// <summary>
        /// True when any non-null question reports a response; an empty or all-null list gives
        /// false.
        /// </summary>
        public bool HasResponse() => Questions.FirstOrDefault(p => p != null && p.HasResponse()) != null;

		#endregion

		#region Instance properties

		public QuestionPackRowItem ThisInstance
        {
            get { return this; }
        }

        public IList<QuestionRowItem> Questions
        {
            get { return _questions; }
            private set { _questions = value; }
        }

        /// <summary>
        /// Null when the list has no non-null question.
        /// </summary>
        public string MatchingCode
        {
            get { return AnyQuestion?.BusinessObject.MatchingCode; }
        }

        public override int ID
        {
            get { return HashHelper.GetHashCode(MatchingCode); }
        }

        public QuestionnaireGroupPackRowItem LeafGroup
        {
            get { return _leafGroup; }
        }

        public string QuestionLabel
        {
			get
			{
				QuestionRowItem questionRowItem = Questions.FirstOrDefault(q => q != null);
				if (questionRowItem == null)
				{
					return String.Empty;
				}
				return questionRowItem.QuestionLabel;
			}
        }

        public bool HasThumbnail
        {
            get { return AnyQuestion.BusinessObject.HasThumbnail; }
        }

        public int? SourceID
        {
            get { return AnyQuestion?.BusinessObject.SourceID; }
        }

        public byte? SourceType
        {
            get { return AnyQuestion?.BusinessObject.SourceType; }
        }

        public string ImagePath
        {
            get { return AnyQuestion?.ImagePath; }
        }

		/// <summary>
		/// Joins "QuestionnaireName:DisplayResponse" for each answered non-null question, separated
		/// by ", ". Two answers give "A:x, B:y".
		/// </summary>
		public string AllDisplayResponses
        {
            get
            {
                var fnCount = 0;
                var sb = new StringBuilder();
                foreach (QuestionRowItem question in _questions)
                {
                    if (question != null && question.HasResponse())
                    {
                        fnCount++;
                        sb.Append(question.QuestionnaireName);
                        sb.Append(':');
                        sb.Append(question.DisplayResponse);
                        sb.Append(", ");
                    }
                }
                // Returning early when nothing was appended stops the trim below from giving a
                // negative length.
                if (fnCount == 0)
                {
                    return String.Empty;
                }
                // Removes the trailing ", " left by the last appended answer.
                sb.Length = sb.Length - 2;
                return sb.ToString();
            }
        }

		public string FullName
		{
			get
			{
				QuestionRowItem questionRowItem = Questions.FirstOrDefault(q => q != null);
				if (questionRowItem == null)
				{
					return String.Empty;
				}
				return questionRowItem.FullName;
			}
		}

		private QuestionRowItem AnyQuestion
		{
			get
			{
                return Questions.FirstOrDefault(q => q != null);
			}
		}

		public bool Selected
        {
            get { return _selected; }
            set
            {
                // The change applies only when the value differs and OnPropertyChanging returns
                // true. Because value is passed by ref, the stored value is whatever it holds
                // after that call.
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }

		#endregion

		#region Members

		private QuestionnaireGroupPackRowItem _leafGroup;
        private IQuestionOperation _questionOperation;
		private bool _selected;
		/// <summary>
		/// Cache for GetKeyAnswerTypes; it stays null until the first call.
		/// </summary>
		private string _keyAnswerTypes;
		private IList<QuestionRowItem> _questions;

		#endregion

		#region Constants

		/// <summary>
		/// Property-name strings for change notifications on this row.
		/// </summary>
		public const string PropertyAllDisplayResponses = "AllDisplayResponses";
		public const string PropertyQuestionLabel = "QuestionLabel";
		public const string PropertyThumbnailLarge = "ThumbnailLarge";
		public const string PropertyThumbnailSmall = "ThumbnailSmall";
        public const string SelectedProperty = "Selected";
        
        #endregion
    }
}
