/*
 * Text-box question row that puts the row item's BigTextResponse in the box; all other behaviour
 * comes from QuestionTextRowItemHolder2.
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
    internal class QuestionBigTextRowItemHolder : QuestionTextRowItemHolder2
    {
        public QuestionBigTextRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public QuestionBigTextRowItemHolder(View itemView, IQuestionOperation questionOperation, int answerClassID) : base(itemView, questionOperation, answerClassID)
        {
        }

        protected override void UpdateWidgetResponse()
        {
            base.UpdateWidgetResponse();

            // Replaces the DisplayResponse text that the base call just wrote into the box.
            EditTextWidget.Text = RowItem.BigTextResponse;
        }
    }
}
