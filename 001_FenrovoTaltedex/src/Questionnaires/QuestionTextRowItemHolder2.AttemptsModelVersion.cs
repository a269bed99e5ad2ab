/*
 * Question row for a text answer, adding an edit field to the base row. Input passes through
 * TextFormatter filters with a length limit, and a key-up handler turns the text to upper case.
 * When the field loses focus, the text is stored as the answer through the data service and the
 * question is updated. The question operation is then either told the question changed or asked to
 * move to the next question. OnUpdate does nothing while the field has focus, so a rebind cannot
 * overwrite typing.
 */
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Dependencies;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Presenters.Activities;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using System;
using Fenrovo.CompactFramework.UI.Helpers;
using static Android.Views.View;
using Android.Views.InputMethods;

namespace Fenrovo.Taltedex.Questionnaires
{
    class QuestionTextRowItemHolder2 : QuestionRowItemHolder
    {
        private EditText _viewValue;
        private TextInputLayout _viewValueLayout;
        /// <summary>
        /// A second wrapper held by this subclass, because the base one is private.
        /// </summary>
        protected readonly QuestionOperationWeakReference _questionOperation;
        private TextFormatter _textFormatter;
        private KeyEventHandler _keyEventHandler;
        private FocusChangeHandler _focusChangeHandler;

        public QuestionTextRowItemHolder2(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public QuestionTextRowItemHolder2(View itemView,
            IQuestionOperation questionOperation, long answerClassID) : base(itemView, questionOperation, answerClassID)
        {
            _questionOperation = new QuestionOperationWeakReference(questionOperation
                ?? throw new ArgumentNullException(nameof(questionOperation)));
            // MyChange is set while the text is rewritten, so the formatter treats the rewrite as
            // its own change, and then restored. The caret is clamped to the new length.
            _keyEventHandler = new KeyEventHandler()
            {
                KeyUpHandler = (o, v, e) =>
                {
                    if (v != null)
                    {
                        // _textFormatter is created in InitializeViews, so keys must not arrive
                        // before it runs.
                        var old = _textFormatter.MyChange;
                        _textFormatter.MyChange = true;
                        var selection = v.SelectionStart;
                        v.Text = v.Text.ToUpper();
                        (v as EditText)?.SetSelection(Math.Min(selection, v.Text.Length));
                        _textFormatter.MyChange = old;
                    }
                }
            };
            // Acts only when focus is lost.
            _focusChangeHandler = new FocusChangeHandler((s, hasFocus) =>
            {
                if (hasFocus)
                    return;
                var question = Item?.Question;
                var view = s as EditText;
                var value = view.Text;
                // Null or empty text is stored as "".
                var textValue = !string.IsNullOrEmpty(value) ? value.ToString() : "";
                // The last argument is true when the question had no attempts yet.
                var attempt = DataServices.QuestionnairesDataService.SetAnswerText(_answerClassID > 0 ? _answerClassID : question.AnswerClassID, textValue, question.Attempts == 0);
                // Uses the non-short-circuit | so the AttemptCount notification is tried even when
                // the attempt one already reported a change. That notification needs IsChanged,
                // and for not-applicable questions also IsVisited.
                var changed = (question.SetAnswer(attempt) && question.NotifyPropertiesChanged(QuestionField.Attempt)) 
                    | (question.IsChanged && (question.IsNotApplicableAllowed && question.IsVisited || !question.IsNotApplicableAllowed) && question.NotifyPropertiesChanged(QuestionField.AttemptCount));
                // On a visited not-applicable question, any attempt clears the not-applicable flag
                // and AttemptCount is notified again.
                if (question.IsNotApplicableAllowed && question.IsVisited)
                {
                    if(question.Attempts > 0)
                        question.IsNotApplicable = false;
                    changed |= question.NotifyPropertiesChanged(QuestionField.AttemptCount);
                }
                // A change triggers the modified handling; otherwise focus moves on, using the
                // field's ImeOptions, or None if it is not a TextView.
                if (changed)
                    _questionOperation.Invoke(qo => qo.TriggerQuestionModifiedAsync(question));
                else
                    _questionOperation.Invoke(qo => qo.MoveNextQuestionAsync(ItemIndex, ItemIndex, (s as TextView)?.ImeOptions ?? ImeAction.None));
            });
        }

        public override void InitializeViews()
        {
            base.InitializeViews();
            _viewValue = ItemView.FindViewById<EditText>(Resource.Id.et_DataValue);
            _viewValueLayout = ItemView.FindViewById<TextInputLayout>(Resource.Id.til_DataValue);
            _viewValue.OnFocusChangeListener = _focusChangeHandler;
            
            // Keeps text within TextFormatter.DefaultTextLimit and routes key events to
            // _keyEventHandler.
            _textFormatter = new TextFormatter(ItemView.Context, value => value.Length <= TextFormatter.DefaultTextLimit, _keyEventHandler);
            _viewValue.SetFilters(_textFormatter.Filters);
        }

        protected override void OnUpdate(QuestionRowItem item, bool isExpanded, string highlightedText)
        {
            if (_viewValue.IsFocused)
                return;
            base.OnUpdate(item, isExpanded, highlightedText);
            if (item.Values.TryGetValue(_answerClassID > 0 ? _answerClassID : item.Question.AnswerClassID, out var attempt))
                _viewValue.Text = attempt.HasValue ? ((AttemptText)attempt).Value : null;
            // Enabled when Attempts is zero or more; a null Attempts disables it.
            _viewValue.Enabled = item.Question?.Attempts > -1;
            _viewValueLayout.Hint = item.Question?.AnswerClass?.ShortName;
        }

    }
}
