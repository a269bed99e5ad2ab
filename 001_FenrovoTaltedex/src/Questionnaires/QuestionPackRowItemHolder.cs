/*
 * Binds a question pack row that shows an icon, the pack's question label and one line joining the
 * responses of its answered questions. InitializeViews looks the widgets up once, OnUpdate
 * refreshes them for each bound item, and Dispose releases them.
 */
using System;
using Android.Graphics;
using Android.Text;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    internal class QuestionPackRowItemHolder : RowItemViewHolder<QuestionPackRowItem>
    {
        ImageView _iconWidget;
        TextView _questionWidget;
        TextView _responseWidget;

        internal const string ActionDelete = "DeleteQuestionPack";

        public QuestionPackRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public QuestionPackRowItemHolder(Android.Views.View itemView) : base(itemView)
        {
        }

        public ImageView IconWidget
        {
            get { return _iconWidget; }
        }

        public TextView QuestionWidget
        {
            get { return _questionWidget; }
        }

        public TextView ResponseWidget
        {
            get { return _responseWidget; }
        }

        public override void InitializeViews()
        {
            _iconWidget = ItemView.FindViewById<ImageView>(Resource.Id.IconWidget);
            _questionWidget = ItemView.FindViewById<TextView>(Resource.Id.Text1Widget);
            _responseWidget = ItemView.FindViewById<TextView>(Resource.Id.Text2Widget);
        }

        /// <summary>
        /// A selected row gets the window background, and other rows are transparent. The label is
        /// bold only when the pack has a response.
        /// </summary>
        protected override void OnUpdate(QuestionPackRowItem item, bool isExpanded, string highlightedText)
        {
            if (item.Selected)
            {
                ItemView.SetBackgroundColor(UIHelper.WindowBackground);
            }
            else
            {
                ItemView.SetBackgroundColor(Color.Transparent);
            }

            _iconWidget.SetIcon(item.ImagePath, Resource.Drawable.default_response);
            QuestionWidget.Text = item.QuestionLabel;

            _responseWidget.SetText(AllResponsesFormated(item), true);

            if (item.HasResponse())
            {
                QuestionWidget.SetTypeface(null, TypefaceStyle.Bold);
            }
            else
            {
                QuestionWidget.SetTypeface(null, TypefaceStyle.Normal);
            }
        }

        /// <summary>
        /// Appends, for each non-null answered question, its questionnaire name labelled with its
        /// display response. For example, answered questions from questionnaires Size and Colour
        /// give the Size label text, two spaces, then the Colour label text. Skipped questions add
        /// no separator, and with none answered the result is empty.
        /// </summary>
        SpannableString AllResponsesFormated(QuestionPackRowItem item)
        {
            SpannableStringBuilder resultString = new SpannableStringBuilder();
            string aux_string = new string(' ', 2);
            // Counts the appended responses so the two-space separator goes only between them,
            // never before the first.
            int v = 0;

            foreach (QuestionRowItem question in item.Questions)
            {
                if (question != null && question.HasResponse())
                {
                    if (v > 0)
                    {
                        resultString.Append(aux_string);
                    }
                    resultString.Append(UIHelper.BuildLabelText(question.QuestionnaireName, question.DisplayResponse, " "));
                    v++;
                }
            }
            return SpannableString.ValueOf(resultString);
        }


        /// <summary>
        /// The fields are passed by ref so the helpers can release each widget and clear the field
        /// that held it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UIHelper.DestroyImageView(ref _iconWidget);
                DisposeHelper.DisposeAndNullify(ref _questionWidget);
                DisposeHelper.DisposeAndNullify(ref _responseWidget);
            }
            base.Dispose(disposing);
        }
    }
}
