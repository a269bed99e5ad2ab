/*
 * Lays out one compound button per answer of an answer class as horizontal rows inside a vertical
 * LinearLayout, and serves as the base for the check-box and radio-button groups. Configure is the
 * entry point. It stores the answer class, creates the buttons through the subclass factory, sizes
 * them either to the column width of a title row or by measuring them, wraps them into rows and
 * then hooks their CheckedChange events to the subclass handler. The _surpressEventChange flag is
 * shared with subclasses so that value changes made in code do not raise ValueChanged.
 * ShowQuestionTitles builds the optional header row whose column width the buttons reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    public abstract class QuestionGroupCompoundButtons : LinearLayout
    {
        /// <summary>
        /// Holds the buttons in answer order, so index i of this list matches index i of Answers.
        /// </summary>
        List<CompoundButton> _listCompoundButtons;
        /// <summary>
        /// Set by subclasses while they change button states in code; RaiseValueChanged stays
        /// silent while it is true.
        /// </summary>
        protected bool _surpressEventChange;
        List<LinearLayout> _tableRows;
        AnswerClass _answerClass;

        /// <summary>
        /// Row alignment for rows created later; SetButtonsAlign changes it.
        /// </summary>
        GravityFlags _rowAlign = GravityFlags.Left;

        /// <summary>
        /// Number of wrapped lines; it is 0 when every button fits in one row.
        /// </summary>
        public int NoLines { get; protected set; }
        public int ResponseWidth { get; protected set; }
        protected int WidthItem { get; set; }
        protected int HeightItem { get; set; }
        protected int NoItemsPerRow { get; set; }
        protected IList<Answer> Answers
        {
            get
            {
                // Read from the answer class on each access, so Configure must store _answerClass
                // before any use.
                return _answerClass.GetAnswers ();
            }
        }

        protected IList<CompoundButton> CompoundButtons
        {
            get
            {
                return _listCompoundButtons;
            }
        }

        int[]  _attributeIDs=new int[] { Android.Resource.Attribute.TextSize };


        public QuestionGroupCompoundButtons(Context context) : base(context) { }

        public QuestionGroupCompoundButtons(Context context, IAttributeSet attrs)
            :base(context,attrs)
        {

            // AddCompoundButtons also forces vertical orientation, so instances built without
            // attributes end up vertical too.
            Orientation =Orientation.Vertical;
        }

        protected override void Dispose(bool disposing)
        {
            if ( disposing )
            {
                // Only on an explicit dispose are the child views released.
                ResetView ();
            }

            base.Dispose(disposing);
        }

        public void ResetView ()
        {
            if ( _listCompoundButtons != null )
            {
                // Handlers are detached before the buttons are disposed, so no handler holds a
                // reference to a disposed button.
                UnregisterEditorEvents ();
            }

            RemoveAllViews ();

            if ( _tableRows != null )
            {
                foreach ( LinearLayout item in _tableRows )
                {
                    item.Dispose ();
                }
            }

            if ( _listCompoundButtons != null )
            {
                foreach ( CompoundButton cb in _listCompoundButtons )
                {
                    cb.Dispose ();
                }
            }

            // Lists are cleared but kept, so a later Configure replaces them with new lists.
            _listCompoundButtons?.Clear ();
            _tableRows?.Clear ();
        }

        protected virtual void RaiseValueChanged ()
        {
            if ( !_surpressEventChange )
            {
                ValueChanged?.Invoke ( this, EventArgs.Empty );
            }
        }

        protected abstract void OnEditorCheckedChange(object sender,Android.Widget.CompoundButton.CheckedChangeEventArgs e);

        public event EventHandler ValueChanged;

        /// <summary>
        /// Text answer types always show the answer name next to the button. Title types show it
        /// only when there is no title row, because the title row already names each column. Plain
        /// types never show it.
        /// </summary>
        public void Configure(AnswerClass answerClass,int questionMaxWidth, int maxWidth,bool haveTitle,int widthTitle)
        {
            _answerClass = answerClass;
            switch ( answerClass.AnswerType )
            {
                case AnswerTypes.Radio:
                case AnswerTypes.Check:
                    CreateCompoundButtons ( false, GravityFlags.Center );
                break;


                case AnswerTypes.RadioText:
                case AnswerTypes.CheckText:
                    CreateCompoundButtons ( true,GravityFlags.Left );
                break;

                case AnswerTypes.RadioTitle:
                case AnswerTypes.CheckTitle:
                    if ( haveTitle )
                    {                    
                        CreateCompoundButtons ( false, GravityFlags.Center );
                    }
                    else
                        CreateCompoundButtons(true, GravityFlags.Left);
                break;
            }

            // With a title row, every button takes the width of a title column so it sits under
            // its header, and all buttons go into one row.
            if ( haveTitle )
            {
                WidthItem = widthTitle;
                HeightItem = ViewGroup.LayoutParams.WrapContent;
                NoItemsPerRow = _listCompoundButtons.Count;
                ResponseWidth = NoItemsPerRow * WidthItem;
                // NoLines becomes 1 when that single row is wider than maxWidth and 0 otherwise;
                // the buttons still stay in one row.
                if ( ResponseWidth > maxWidth )
                    NoLines = 1;
                else                
                    NoLines = 0;
                
            }
            else
            {
                // The caller's maxWidth becomes the response width that CalculateWidth checks the
                // single row against.
                CalculateWidth(questionMaxWidth,maxWidth);
            }

            // Rows are built before events are registered, so building the layout triggers no
            // handler.
            AddCompoundButtons (  );
            
            RegisterEditorEvents ();
        }

        public void SetButtonsAlign(GravityFlags rowAlign)
        {
            // Existing rows are realigned only when the alignment actually changes; the stored
            // value also applies to rows built afterwards.
            if( _rowAlign!= rowAlign && ChildCount >0)
            {
                for ( int i = 0; i < ChildCount; i++ )
                {
                    if ( GetChildAt ( i ) is LinearLayout ll )
                    {

                        ll.SetGravity ( rowAlign );
                    }
                }
            }
            _rowAlign = rowAlign;
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                if(_listCompoundButtons != null)
                {
                        foreach ( CompoundButton cb in _listCompoundButtons )
                        {
                            // Each button follows the group's enabled state, so disabling the
                            // group blocks input on every answer.
                            cb.Enabled = Enabled;
                        }
                }
            }
        }

        void RegisterEditorEvents ()
        {
            foreach ( CompoundButton cb in _listCompoundButtons )
            {
                // Each button uses the same subclass handler, which tells buttons apart through
                // the sender.
                cb.CheckedChange += OnEditorCheckedChange;
            }
        }

        void UnregisterEditorEvents ()
        {
            foreach ( CompoundButton cb in _listCompoundButtons )
            {
                cb.CheckedChange -= OnEditorCheckedChange;
            }
        }

        protected abstract CompoundButton CreateCompoundButton ();

        void CreateCompoundButtons (bool showLabel, GravityFlags gravity)
        {
            // Buttons get only default layout parameters here; AddCompoundButtons later gives each
            // one the computed fixed width and height.
            _listCompoundButtons = new List<CompoundButton> ( Answers.Count );
            foreach ( Answer answer in Answers )
            {
                CompoundButton compoundButton = CreateCompoundButton (  );


                compoundButton.LayoutParameters = new LinearLayout.LayoutParams ( ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent )
                {
                    Gravity = gravity
                };
                 TextViewCompat.SetTextAppearance( compoundButton, Android.Resource.Style.TextAppearance );
                compoundButton.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;

                if ( showLabel )
                {
                    compoundButton.Text = answer.Name;
                }

                _listCompoundButtons.Add ( compoundButton );
            }
        }

        /// <summary>
        /// Every cell gets the width of the widest button plus the spacing dimension. All buttons
        /// stay in one row when that fits in questionResponseWidth. Otherwise the row count comes
        /// from questionMaxWidth, and the buttons are spread evenly over those rows.
        /// </summary>
        void CalculateWidth(int questionMaxWidth,int questionResponseWidth)
        {
            int width = 0;
            int noLines = 0;
            int noItemsPerRow = 0;
            int maxWidth = 0;
            int maxHeight = 0;

            for ( int i = 0; i < _listCompoundButtons.Count; i++ )
            {
                var cb = _listCompoundButtons[i];

                cb.Measure ( 0, 0);


                maxWidth = Math.Max ( maxWidth, cb.MeasuredWidth );
                // HeightItem becomes the largest measured height.
                maxHeight = Math.Max ( maxHeight, cb.MeasuredHeight );
            }


            // Example: a widest button of 90 px plus 10 px of spacing gives a cell width of 100.
            width = maxWidth+Resources.GetDimensionPixelSize(Resource.Dimension.question_compound_button_spacing);

            noLines = 0;
            noItemsPerRow = _listCompoundButtons.Count;

            // Example: 5 answers with cells of 100 px need 500 px. If questionResponseWidth is
            // 450, floor(400 / 100) = 4 per row for a questionMaxWidth of 400, which gives ceil(5
            // / 4) = 2 lines. Then ceil(5 / 2) = 3 per row, so the rows hold 3 and 2 buttons
            // instead of 4 and 1.
            if ( width*noItemsPerRow > questionResponseWidth)
            {
                noItemsPerRow = Convert.ToInt32 ( Math.Floor ( Convert.ToDecimal ( questionMaxWidth ) / width ) );
                // Keeps at least one button per row when a cell is wider than questionMaxWidth;
                // this also keeps the next division from dividing by zero.
                if ( noItemsPerRow < 1 )
                    noItemsPerRow = 1;
                noLines = Convert.ToInt32 ( Math.Ceiling ( Convert.ToDecimal ( Answers.Count ) / noItemsPerRow ) );

                noItemsPerRow = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal ( Answers.Count ) / noLines ));
            }


            HeightItem = maxHeight;
            WidthItem = width;
            NoItemsPerRow = noItemsPerRow;
            ResponseWidth =  noItemsPerRow * width;
            NoLines = noLines;
        }

        /// <summary>
        /// Fills a horizontal row until it holds NoItemsPerRow buttons and then starts a new one;
        /// each button gets the computed fixed cell size.
        /// </summary>
        void AddCompoundButtons()
        {
            int no = 0;
            int line = 0;
            

            Orientation = Orientation.Vertical;
            
            _tableRows = new List<LinearLayout> ();
            LinearLayout ll = null;

            foreach ( CompoundButton cb in _listCompoundButtons )
            {
                if ( ll == null )
                {
                    ll = new LinearLayout ( Context );
                    ll.Orientation = Orientation.Horizontal;
                    ll.LayoutParameters = new LinearLayout.LayoutParams ( ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent );
                }

                ll.SetGravity ( _rowAlign );
                ll.AddView ( cb, WidthItem, HeightItem );
                no++;

                if ( no == NoItemsPerRow )
                {
                    AddView ( ll );
                    _tableRows.Add ( ll );
                    ll = null;
                    no = 0;
                    line++;
                }
            }

            // Adds the last, partly filled row; a full last row has already been added inside the
            // loop.
            if ( ll != null )
            {
                AddView ( ll );
                _tableRows.Add ( ll );
            }
        }

        /// <summary>
        /// Rebuilds the header row with one label per answer, all set to the width of the widest
        /// label but never below minTitleWidth. It returns false and hides the row when there is no
        /// answer class or when the row is wider than maxWidthTitles. Otherwise it returns true and
        /// passes the column width out, and Configure uses that width as the button width.
        /// </summary>
        public static bool ShowQuestionTitles ( LinearLayout questionsTitles, AnswerClass answerClass, int maxWidthTitles, int minTitleWidth, out int widthTitle )
        {
            widthTitle = 0;

            int count = questionsTitles.ChildCount;
            List<View> _linearLayouts = new List<View> ();

            for ( int i = 0; i < count; i++ )
            {
                _linearLayouts.Add ( questionsTitles.GetChildAt ( i ) );
            }
            // Old labels are removed and disposed first, so calling this again does not stack
            // headers.
            questionsTitles.RemoveAllViews ();

            foreach ( View ll in _linearLayouts )
            {
                ll.Dispose ();
            }

            if (answerClass == null )
            {
                questionsTitles.Visibility = ViewStates.Gone;
                return false;
            }
            questionsTitles.SetGravity ( GravityFlags.Right );

            int titleWidth = minTitleWidth;            

            foreach ( Answer answer in answerClass.GetAnswers () )
            {
                TextView tv = new TextView ( questionsTitles.Context );
                tv.Text = answer.Name;
                tv.SetPadding ( 2, 2, 2, 2 );
                tv.Gravity = GravityFlags.Center;
                TextViewCompat.SetTextAppearance(tv, Android.Resource.Style.TextAppearanceMedium);

                tv.Measure ( 0, 0 );

                titleWidth = Math.Max ( titleWidth, tv.MeasuredWidth );

                questionsTitles.AddView ( tv );
            }

            // All labels get the same width so that the columns line up with the buttons below.
            for ( int i = 0; i < questionsTitles.ChildCount; i++)
            {
                ((TextView)questionsTitles.GetChildAt ( i )).SetWidth ( titleWidth );
            }

            questionsTitles.Measure ( ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent );

            if ( questionsTitles.MeasuredWidth > maxWidthTitles)
            {
                questionsTitles.RemoveAllViews ();
                questionsTitles.Visibility = ViewStates.Gone;

                return false;
            }
            // widthTitle stays 0 on both false returns.
            widthTitle = titleWidth;
            questionsTitles.Visibility = ViewStates.Visible;
            return true;
        }
    }
}
