/*
 * Numeric question row whose text box takes expressions. A dedicated key listener and text watcher
 * handle the input, and on save the expression is computed to a decimal and stored in the database
 * format.
 */
using System;
using Android.Text;
using Android.Widget;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    internal class QuestionIntegerRowItemHolder : QuestionTextRowItemHolder2
    {
        TextWatcherMathExpression _textWatcher;

        public QuestionIntegerRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public QuestionIntegerRowItemHolder(View itemView, IQuestionOperation questionOperation, int answerClassID) : base(itemView, questionOperation, answerClassID)
        {
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            EditTextWidget.InputType = Android.Text.InputTypes.ClassNumber;
            EditTextWidget.KeyListener = MathExpressionKeyListener.GetInstance();
            // Kept in a field so Dispose can detach this same watcher instance.
            _textWatcher = new TextWatcherMathExpression();
            EditTextWidget.AddTextChangedListener(_textWatcher);
        }

        /// <summary>
        /// Removes the watcher from the box before disposing it, so the box no longer calls into a
        /// disposed object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && EditTextWidget != null && _textWatcher != null)
            {
                EditTextWidget.RemoveTextChangedListener(_textWatcher);
                _textWatcher.Dispose();
                _textWatcher = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// An empty or null box saves an empty response. Otherwise the text is computed to a
        /// decimal and saved. If computing or saving throws, the exception is dropped and the box
        /// is still refreshed from whatever response is stored.
        /// </summary>
        protected override void SaveWidgetResponse()
        {
            try
            {
                if (string.IsNullOrEmpty(EditTextWidget.Text))
                {
                    RowItem.SaveEmptyResponse();
                }
                else
                {
                    decimal result = MathExpression.Compute(EditTextWidget.Text);

                    RowItem.SaveResponse(RowItem.FormatDbResponse(result));
                }
            }
            catch { }

            UpdateWidgetResponse();
        }
    }
}
