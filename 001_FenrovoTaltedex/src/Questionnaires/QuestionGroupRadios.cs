/*
 * Presents the answers of an answer class as AppCompat radio buttons, of which at most one is
 * checked, and reuses the shared compound-button row layout. The buttons are not in a RadioGroup,
 * so the exclusive choice is enforced by hand. OnEditorCheckedChange unchecks the previous button,
 * and the _preventChange flag stops the CheckedChange events caused by those changes from
 * re-entering the handler. CheckedAnswer is the model value and raises ValueChanged only when the
 * checked answer's ID actually changes.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class QuestionGroupRadios:QuestionGroupCompoundButtons
    {
        /// <summary>
        /// The button currently checked, or null; the handler uses it to uncheck the previous
        /// choice.
        /// </summary>
        CompoundButton _checkedButton;


        /// <summary>
        /// Guards against re-entry while Checked is changed in code, since each change fires
        /// CheckedChange again.
        /// </summary>
        bool _preventChange;
        Answer _currentAnswer;
        /// <summary>
        /// Width of a radio button with no label, measured once and shared by every instance; 0
        /// means it has not been measured yet.
        /// </summary>
        static int _minRadioButtonWidth = 0;

        public QuestionGroupRadios(Context context) : base (context) { }

        public QuestionGroupRadios(Context context, IAttributeSet attrs): base(context, attrs) { }

        protected override CompoundButton CreateCompoundButton()
        {
            return new AppCompatRadioButton ( Context );
        }


        public static bool ShowQuestionTitles(LinearLayout questionsTitles, AnswerClass answerClass, int maxWidthTitles, out int widthTitle)
        {
            if ( _minRadioButtonWidth== 0)
            {
                using ( AppCompatRadioButton cb = new AppCompatRadioButton ( questionsTitles.Context ) )
                {
                    cb.Text = string.Empty;
                    cb.Measure ( 0, 0 );
                    _minRadioButtonWidth = cb.MeasuredWidth;
                }
            }

            return ShowQuestionTitles ( questionsTitles, answerClass, maxWidthTitles, _minRadioButtonWidth, out widthTitle );
        }

        public Answer CheckedAnswer
        {
            get
            {
                return _currentAnswer;
            }
            set
            {
                // SetChecked also sets _preventChange, so the handler returns early; the outer
                // flag still keeps RaiseValueChanged silent.
                _surpressEventChange = true;
                SetChecked ( value );
                _currentAnswer = GetChecked (  );
                _surpressEventChange = false;
            }
        }

        protected void SetChecked(Answer answer)
        {
            int count = CompoundButtons.Count;
            _checkedButton = null;
            // Matching is by the string form of the ID rather than by Equals, and a null answer is
            // compared as an empty string.
            string ansId = answer == null ? string.Empty : answer.ID.ToString ();

            _preventChange = true;
            for ( int i = 0; i < count; i++)
            {
                CompoundButton cb = CompoundButtons[i];
                cb.Checked = Answers[i].ID.ToString () == ansId;
                if ( cb.Checked )
                {
                    _checkedButton = cb;
                }
            }
            _preventChange = false;
        }

        protected Answer GetChecked ()
        {
            Answer result = null;

            // If more than one button is checked, the last one in answer order wins; the result is
            // null when none is checked.
            for ( int i = 0; i < CompoundButtons.Count; i++ )
            {
                if ( CompoundButtons[i].Checked )
                {
                    result = Answers[i];
                }
            }

            return result;
        }

        protected override void OnEditorCheckedChange ( object sender, CompoundButton.CheckedChangeEventArgs e )
        {
            if ( _preventChange )
            {
                return;
            }

            _preventChange = true;

            // Radio button - only one can be checked
            if ( sender == _checkedButton )
            {
                _checkedButton.Checked = true;
            }
            else if(e.IsChecked)
            {
                if ( _checkedButton != null )
                {
                    _checkedButton.Checked = false;
                }
                _checkedButton = sender as CompoundButton;
            }
            
            // The flag is released before GetChecked because no more Checked changes follow.
            _preventChange = false;
            var answer = GetChecked ();

            // Answers are compared by ID string, so a tap on the answer already chosen raises no
            // event; _currentAnswer is updated only when the event is allowed.
            if(_currentAnswer?.ID.ToString () != answer?.ID.ToString () )
            {
                if(!_surpressEventChange)
                {
                    _currentAnswer = answer;

                    RaiseValueChanged ();
                }
            }
        }


    }
}
