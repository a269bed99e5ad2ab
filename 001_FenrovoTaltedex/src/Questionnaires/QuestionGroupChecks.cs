/*
 * Presents the answers of an answer class as AppCompat check boxes, any number of which can be
 * ticked, and reuses the row layout of the shared compound-button base. CheckedAnswers is the
 * model value. Its setter ticks the matching boxes with change events suppressed. User taps go
 * through OnEditorCheckedChange, which rebuilds the ticked list and raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class QuestionGroupChecks:QuestionGroupCompoundButtons
    {
        /// <summary>
        /// Width of a check box with no label, measured once and shared by every instance; 0 means
        /// it has not been measured yet. It is the least width a title column may have.
        /// </summary>
        static int _minCheckBoxWidth = 0;

        public QuestionGroupChecks(Context context):base(context) { }
        public QuestionGroupChecks(Context context, IAttributeSet attrs): base(context, attrs) { }

        /// <summary>
        /// Cached result of GetChecked; it stays null until CheckedAnswers is set or a box changes.
        /// </summary>
        List<Answer> _checkedAnswers;

        protected override CompoundButton CreateCompoundButton()
        {
            return new AppCompatCheckBox ( Context );
        }

        public static bool ShowQuestionTitles(LinearLayout questionsTitles, AnswerClass answerClass, int maxWidthTitles, out int widthTitle)
        {
            if ( _minCheckBoxWidth == 0 )
            {
                using ( AppCompatCheckBox cb = new AppCompatCheckBox ( questionsTitles.Context ) )
                {
                    cb.Text = string.Empty;
                    // Measure(0, 0) passes an unspecified measure spec, so the box reports its
                    // natural width.
                    cb.Measure ( 0, 0 );
                    _minCheckBoxWidth = cb.MeasuredWidth;
                }
            }
            return ShowQuestionTitles ( questionsTitles, answerClass, maxWidthTitles, _minCheckBoxWidth, out widthTitle );
        }

        public IList<Answer> CheckedAnswers
        {
            get
            {
                return _checkedAnswers;
            }
            set
            {
                // Each Checked assignment in SetChecked fires CheckedChange; the flag keeps the
                // handler from raising ValueChanged once per changed box.
                _surpressEventChange = true;
                SetChecked ( value );
                // The list is read back from the boxes, so items that match no answer are dropped
                // and the stored list keeps the answer order.
                _checkedAnswers = GetChecked ();
                _surpressEventChange = false;
            }
        }

        /// <summary>
        /// Buttons and Answers share indexes because CreateCompoundButtons builds one button per
        /// answer, in order. A box is ticked when any item Equals its answer, and a null list
        /// unticks every box.
        /// </summary>
        public void SetChecked ( IEnumerable<Answer> checkedItems )
        {
            int count= CompoundButtons.Count;

            for ( int i = 0; i < count; i++ )
            {
                CompoundButton cb = CompoundButtons[i];

                bool found = false;
                if ( checkedItems != null )
                {
                    foreach ( Answer answerCk in checkedItems )
                    {
                        if ( answerCk.Equals ( Answers[i] ) )
                        {
                            found = true;
                            break;
                        }
                    }
                }
                cb.Checked = found;
            }
        }

        public List<Answer> GetChecked ()
        {
            List<Answer> result = new List<Answer> ();

            for ( int i = 0; i < CompoundButtons.Count; i++ )
            {
                if ( CompoundButtons[i].Checked )
                {
                    // The result follows answer order, not the order in which the boxes were
                    // ticked.
                    result.Add ( Answers[i] );
                }
            }
            return result;
        }

        protected override void OnEditorCheckedChange ( object sender, CompoundButton.CheckedChangeEventArgs e )
        {
            if ( !_surpressEventChange )
            {
                _checkedAnswers = GetChecked ();
                RaiseValueChanged ();
            }
        }
    }
}
