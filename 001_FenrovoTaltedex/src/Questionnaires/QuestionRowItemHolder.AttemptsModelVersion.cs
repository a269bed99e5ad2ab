/*
 * Base holder for a question row. It shows the question text, a completion icon and a
 * not-applicable switch. OnUpdate sets the text marker, icon and switch from the item's Question
 * and from its Values entry for the answer class. A click on the switch sends the new state to the
 * question operation asynchronously, and errors go to the context's exception handler. Subclasses
 * pass their own answer class ID; a value of zero or less falls back to the question's own.
 */
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Activities;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using System;
using Fenrovo.CompactFramework.Exceptions;
using Android.Support.V4.Content.Res;

namespace Fenrovo.Taltedex.Questionnaires
{
    partial class QuestionRowItemHolder : RowItemViewHolder<QuestionRowItem>
    {
        private TextView _viewQuestion;
        private ImageView _viewStatus;
        private LinearLayout _viewNotApplicableLayout;
        private SwitchCompat _viewNotApplicable;
        /// <summary>
        /// Cleared in Dispose.
        /// </summary>
        private readonly QuestionOperationWeakReference _questionOperation;
        /// <summary>
        /// When above zero, selects which Values entry drives the icon; otherwise the question's
        /// AnswerClassID is used.
        /// </summary>
        protected readonly long _answerClassID;

        public QuestionRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public QuestionRowItemHolder(View itemView,
            IQuestionOperation questionOperation, long answerClassID) : base(itemView)
        {
            // A null operation fails at construction rather than at the first switch click.
            _questionOperation = new QuestionOperationWeakReference(questionOperation
                ?? throw new ArgumentNullException(nameof(questionOperation)));
            _answerClassID = answerClassID;
        }

        public override void InitializeViews()
        {
            _viewQuestion = ItemView.FindViewById<TextView>(Resource.Id.txt_control);
            _viewStatus = ItemView.FindViewById<ImageView>(Resource.Id.img_ItemStatus);
            _viewNotApplicableLayout = ItemView.FindViewById<LinearLayout>(Resource.Id.layout_notApplicable);
            _viewNotApplicable = ItemView.FindViewById<SwitchCompat>(Resource.Id.cb_NotApplicable);
            // Subscribed once per holder, not on each update, so handlers do not pile up on
            // recycled rows.
            _viewNotApplicable.Click += HandleNotApplicable_Click;
        }

        private void HandleNotApplicable_Click(object sender, EventArgs e)
        {
            // Clicks are ignored while KeyboardHandler is unset; the pattern match yields the
            // switch so its Checked can be read.
            if (KeyboardHandler == null || !(sender is SwitchCompat sc))
                return;
            SafeNotApplicableSetAsync(sc.Checked);
        }

        /// <summary>
        /// async void: no caller awaits this, so every exception is caught here and reported only
        /// if ItemView still exists.
        /// </summary>
        private async void SafeNotApplicableSetAsync(bool value)
        {
            try
            {
                await RetrieveQuestionOperation().SetNotApplicable(ItemIndex, value);
            }
            catch (Exception ex)
            {
                var view = ItemView;
                if (view != null)
                    await view.Context.TryHandleExceptionAsync(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _viewQuestion);
                DisposeHelper.DisposeAndNullify(ref _viewStatus);
                DisposeHelper.DisposeAndNullify(ref _viewNotApplicable);
                DisposeHelper.DisposeAndNullify(ref _viewNotApplicableLayout);
                _questionOperation.ClearReference();
            }
            base.Dispose(disposing);
        }

        protected override void OnUpdate(QuestionRowItem item, bool isExpanded, string highlightedText)
        {
            // The "* " prefix appears only when there are attempts and the question is mandatory
            // or allows not-applicable; for example, Attempts 2 with IsMandatory gives "* " plus
            // the text. A null Attempts compares false.
            if (item.Question?.Attempts > 0 &&
                (item.Question?.IsMandatory == true || item.Question?.IsNotApplicableAllowed == true))
                _viewQuestion.SetText(CreateSpannableString(item.Question.Text, "* "), true);
            else
                _viewQuestion.SetText(item.Question.Text, true);
            
            // With _answerClassID 0 and a question AnswerClassID of 12, this reads Values[12].
            var id = _answerClassID > 0 ? _answerClassID : item.Question.AnswerClassID;
            // With no entry the icon is not touched, so a recycled row keeps its previous image.
            if (item.Values.TryGetValue(id, out var answer))
            {
                if (answer.HasValue)
                {
                    _viewStatus.SetImageResource(Resource.Drawable.icon_question_ok_circle);
                    _viewStatus.SetColorFilter(UIHelper.GetColor(Resource.Color.statusColorCompleted));
                }
                else
                {
                    _viewStatus.SetImageResource(Resource.Drawable.icon_question_empty_circle);
                    _viewStatus.SetColorFilter(UIHelper.GetColor(Resource.Color.statusColorInCompleted));
                }
            }
            // Hidden when Attempts is zero or less, or null.
            _viewStatus.SetVisible(item.Question?.Attempts > 0);
            var notApplicable = item.Question?.IsNotApplicableAllowed == true;
            // Not-applicable allowed with no attempts shows the switch checked and locked. With
            // other attempt counts it is enabled and Checked is left alone. When not allowed it is
            // hidden and unchecked.
            if(notApplicable && item.Question?.Attempts == 0)
            {
                _viewNotApplicableLayout.SetVisible(true);
                _viewNotApplicable.Checked = true;
                _viewNotApplicable.Enabled = false;
            }
            else if (notApplicable)
            {
                _viewNotApplicableLayout.SetVisible(true);
                _viewNotApplicable.Enabled = true;
            }
            else
            {
                _viewNotApplicableLayout.SetVisible(false);
                _viewNotApplicable.Checked = false;
            }

        }
    }

}
