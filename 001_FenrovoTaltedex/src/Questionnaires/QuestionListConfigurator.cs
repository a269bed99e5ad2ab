/*
 * Builds the row layout setup for a question list. Each distinct answer class gets one row info,
 * which pairs a layout with a holder type and a factory. Every question row maps to the index of
 * its answer class's row info. The constructor runs BuildRowsInfo over the questions in order, and
 * ProvideRowInfo chooses the layout and holder from the answer type. Each factory captures the
 * question operation and the answer class ID, and sets the shared keyboard handler on the holder
 * it creates. Compound-button holders also get WidthList.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using System;
using System.Collections.Generic;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Questionnaires
{
    class QuestionListConfigurator : TabularDataControlConfigurator
    {
        /// <summary>
        /// One entry per question row, holding an index into RowsInfo.
        /// </summary>
        private List<int> _rowInfoMapIndex = null;
        protected readonly WeakReference<IQuestionOperation> _questionOperation;
        private KeyboardHandler _keyboardHandler; 

        public QuestionListConfigurator(IList<QuestionRowItem> questions, int widthList, IQuestionOperation questionOperation,
            KeyboardHandler keyboardHandler)
        {
            // The factories read _keyboardHandler and WidthList through this when a holder is
            // created, so both are set before BuildRowsInfo.
            _keyboardHandler = keyboardHandler;
            WidthList = widthList;
            BuildRowsInfo(questionOperation, questions);
        }

        public int WidthList { get; private set; }

        /// <summary>
        /// No bounds check; rowIndex must lie within the questions given to BuildRowsInfo.
        /// </summary>
        public override int GetRowInfoIndex(int rowIndex)
        {
            return _rowInfoMapIndex[rowIndex];
        }

        /// <summary>
        /// Answer classes 5, 7, 5 on an empty RowsInfo add two row infos and give the map 0, 1, 0.
        /// </summary>
        public void BuildRowsInfo(IQuestionOperation questionOperation, IList<QuestionRowItem> questions)
        {
            var rowsInfo = RowsInfo;
            // A repeat call replaces the map, but RowsInfo is not cleared, so new indices start
            // after the existing entries.
            _rowInfoMapIndex = new List<int>();
            // Local, so duplicate answer classes are merged only within one call.
            var answerClassIDToQuestionRowInfo = new SortedList<int, int>();
            for (var i = 0; i < questions.Count; i++)
            {
                var question = questions[i];
                int index;
                if (!answerClassIDToQuestionRowInfo.TryGetValue(question.Question.AnswerClassID, out index))
                {
                    index = rowsInfo.Count;
                    // Built from the first question of each class; later questions with the same
                    // AnswerClassID reuse it.
                    rowsInfo.Add(ProvideRowInfo(questionOperation, question.Question.AnswerClass));
                    answerClassIDToQuestionRowInfo.Add(question.Question.AnswerClassID, index);
                }
                _rowInfoMapIndex.Add(index);
            }
        }

        protected TabularDataRowInfo ProvideRowInfo(IQuestionOperation questionOperation, AnswerClass answerClass)
        {
            TabularDataRowInfo rowInfo = null;
            // Text, BigText and Real share the text layout with different holders. Date and Time
            // share one holder and differ only in picker style.
            switch (answerClass.AnswerType)
            {
                case AnswerTypes.Text:
                    rowInfo = new TabularDataRowInfo(Resource.Layout.QuestionTextRowItem, typeof(QuestionTextRowItemHolder2), 
                        (itemView) => new QuestionTextRowItemHolder2(itemView, questionOperation, answerClass.ID) { KeyboardHandler = _keyboardHandler });
                    break;
                case AnswerTypes.Barcode:
                case AnswerTypes.BarcodeIn:
                case AnswerTypes.BarcodeOut:
                    rowInfo = new TabularDataRowInfo(Resource.Layout.QuestionBarcodeRowItem, typeof(QuestionBarcodeRowItemHolder),
                        (itemView) => new QuestionBarcodeRowItemHolder(itemView, questionOperation, answerClass.ID) { KeyboardHandler = _keyboardHandler });
                    break;
                case AnswerTypes.BigText:
                    rowInfo = new TabularDataRowInfo(Resource.Layout.QuestionTextRowItem, typeof(QuestionBigTextRowItemHolder),
                        (itemView) => new QuestionBigTextRowItemHolder(itemView, questionOperation, answerClass.ID) { KeyboardHandler = _keyboardHandler });
                    break;
                case AnswerTypes.Integer:
                    rowInfo = new TabularDataRowInfo(Resource.Layout.QuestionUpdownRowItem, typeof(QuestionIntegerUpDownRowItemHolder),
                        (itemView) => new QuestionIntegerUpDownRowItemHolder(itemView, questionOperation, answerClass.ID) { KeyboardHandler = _keyboardHandler });
                    break;
                case AnswerTypes.Real:
                    rowInfo = new TabularDataRowInfo(Resource.Layout.QuestionTextRowItem, typeof(QuestionNumericRowItemHolder),
                        (itemView) => new QuestionNumericRowItemHolder(itemView, questionOperation, answerClass.ID) { KeyboardHandler = _keyboardHandler });
                    break;
                case AnswerTypes.Date:
                    rowInfo = new TabularDataRowInfo(Resource.Layout.QuestionDateRowItem, typeof(QuestionDateTimeRowItemHolder),
                        (itemView) => new QuestionDateTimeRowItemHolder(itemView, questionOperation, answerClass.ID, CompactFramework.Presentation.DateTimePickerStyle.Date) { KeyboardHandler = _keyboardHandler });
                    break;
                case AnswerTypes.Time:
                    rowInfo = new TabularDataRowInfo(Resource.Layout.QuestionDateRowItem, typeof(QuestionDateTimeRowItemHolder),
                        (itemView) => new QuestionDateTimeRowItemHolder(itemView, questionOperation, answerClass.ID, CompactFramework.Presentation.DateTimePickerStyle.Time) { KeyboardHandler = _keyboardHandler });
                    break;
                case AnswerTypes.List:
                    rowInfo = new TabularDataRowInfo(Resource.Layout.QuestionComboRowItem, typeof(QuestionSpinnerRowItemHolder),
                            (itemView) => new QuestionSpinnerRowItemHolder(itemView, questionOperation, answerClass.ID) { KeyboardHandler = _keyboardHandler });
                    break;
                case AnswerTypes.Radio:
                case AnswerTypes.RadioTitle:
                case AnswerTypes.RadioText:
                    rowInfo = new TabularDataRowInfo(Resource.Layout.QuestionCompoundButtonRowItem, 
                        typeof(QuestionCompoundButtonRowItemHolder),
                        (itemView) => new QuestionCompoundButtonRowItemHolder(itemView, questionOperation, answerClass.ID, WidthList) { KeyboardHandler = _keyboardHandler });
                    break;
                case AnswerTypes.Check:
                case AnswerTypes.CheckTitle:
                case AnswerTypes.CheckText:
                case AnswerTypes.Star:
                case AnswerTypes.Smiley:
                case AnswerTypes.Peso:
                    // Check answers and rating-style answers reuse the compound-button holder
                    // with the checkable layout (its group holds check boxes).
                    rowInfo = new TabularDataRowInfo(Resource.Layout.QuestionCheckableLinearLayoutItem, 
                        typeof(QuestionCompoundButtonRowItemHolder),
                        (itemView) => new QuestionCompoundButtonRowItemHolder(itemView, questionOperation, answerClass.ID, WidthList) { KeyboardHandler = _keyboardHandler });
                    break;
            }
            // Any answer type not listed above gets the generic QuestionRowItemHolder with the
            // QuestionRowItem layout.
            if (rowInfo == null)
                rowInfo = new TabularDataRowInfo(Resource.Layout.QuestionRowItem, typeof(QuestionRowItemHolder), 
                    (itemView) => new QuestionRowItemHolder(itemView, questionOperation, answerClass.ID) { KeyboardHandler = _keyboardHandler });
            return rowInfo;
        }

        /// <summary>
        /// Returns an empty list; the row infos for each answer class are added by BuildRowsInfo.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new List<TabularDataRowInfo>();
        }
    }
}
