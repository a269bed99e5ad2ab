/*
 * Feeds a spinner with Answer items and can put an empty slot ahead of them when
 * AllowEmptySelection is on. In that mode Count, GetView, GetDropDownView and GetItem all move
 * positions down by one, so that position 0 maps to no answer. Position 0 then gets a view that is
 * inflated once and cached. Every row's text is replaced with the answer's Name. The drop-down
 * theme is kept by a ThemedSpinnerAdapterHelper, whose inflater also builds the cached empty
 * views.
 */
using Android.Content;
using Android.Content.Res;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using System;
using System.Collections.Generic;

namespace Fenrovo.Taltedex.Questionnaires
{
    class AnswersComboBoxAdapter : ArrayAdapter<Answer>, IThemedSpinnerAdapter
    {
        /// <summary>
        /// Holds the drop-down theme and supplies the inflater for both cached empty views; the JNI
        /// constructor leaves it unset.
        /// </summary>
        private readonly ThemedSpinnerAdapterHelper _dropDownHelper;
        private int _minimWidth;
        /// <summary>
        /// Backing field of AllowEmptySelection; writing it directly skips the NotifyDataSetChanged
        /// that the property raises.
        /// </summary>
        public bool _allowEmptySelection = false;
        /// <summary>
        /// The same instances are returned for every empty-slot request, and GetView and
        /// GetDropDownView compare convertView against them.
        /// </summary>
        private View _emptyView = null;
        private View _emptyDropDownView = null;

        public AnswersComboBoxAdapter(
          IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
          : base(handle, transfer)
        { }

        /// <summary>
        /// The closed spinner uses the ComboBoxItemView layout and the open list uses
        /// ComboBoxDropDown.
        /// </summary>
        public AnswersComboBoxAdapter(
            Context context, IList<Answer> list) : base(context, Resource.Layout.ComboBoxItemView, list)
        {
            _minimWidth = MetricsHelper.ConvertDpToPx(context, 120);
            SetDropDownViewResource(Resource.Layout.ComboBoxDropDown);
            _dropDownHelper = new ThemedSpinnerAdapterHelper(context);
        }

        public bool AllowEmptySelection
        {
            get { return _allowEmptySelection; }
            set
            {
                // Notifies only on a real change, so the spinner redraws with the empty slot added
                // or removed.
                if (_allowEmptySelection != value)
                {
                    _allowEmptySelection = value;
                    NotifyDataSetChanged();
                }
            }
        }

        public override int Count
        {
            get
            {
                // With three answers and empty selection on, Count is 4 and position 0 is the
                // empty slot.
                if (!_allowEmptySelection)
                    return base.Count;
                else
                    return base.Count + 1;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The cached empty view must not be recycled into an answer row, because position 0
            // would then hand out the same instance again; nulling it makes the base inflate a
            // fresh row.
            if (convertView == _emptyView)
            {
                convertView = null;
            }
            View result = null;
            if(!_allowEmptySelection)
            {
                result = base.GetView(position, convertView, parent);
            }
            else if (position > 0)
            {
                // Moves back over the empty slot: position 2 shows underlying answer 1.
                result = base.GetView(position - 1, convertView, parent);
            }
            else
            {
                result = GetEmptyView(parent);
            }
            var q = result as TextView;
            // Uses the shifted GetItem, so the empty slot gets null and its text is cleared.
            var a = GetItem(position);
            if (q != null)
                q.Text = a?.Name;
            return result;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == _emptyDropDownView)
            {
                convertView = null;
            }
            View result;
            if(!_allowEmptySelection)
                result = base.GetDropDownView(position, convertView, parent);
            else if (position > 0)
            {
                result = base.GetDropDownView(position - 1, convertView, parent);
            }
            else
            {
                result = GetEmptyDropDownView(parent);
                // The empty entry is hidden in the open list, but GetView still shows it in the
                // closed spinner.
                result.Visibility = ViewStates.Gone;
            }
            var q = result as TextView;
            var a = GetItem(position);
            if (q != null)
                q.Text = a?.Name;
            return result;
        }

        private View GetEmptyDropDownView(ViewGroup parent)
        {
            // Inflated against parent for layout parameters but not attached to it.
            if (_emptyDropDownView == null)
                _emptyDropDownView = _dropDownHelper.DropDownViewInflater.Inflate(Resource.Layout.ComboBoxDropDown, parent, false);
            return _emptyDropDownView;
        }

        private View GetEmptyView(ViewGroup parent)
        {
            if (_emptyView == null)
                _emptyView = _dropDownHelper.DropDownViewInflater.Inflate(Resource.Layout.ComboBoxItemView, parent, false);
            return _emptyView;

        }

        /// <summary>
        /// Matches by ID.ToString() and returns the index in the underlying list, which is not
        /// moved by the empty slot; -1 for null, empty or unmatched IDs. With IDs 4, 9 and 11, "9"
        /// gives 1.
        /// </summary>
        public int GetPositionByAnswerID(string answerID)
        {
            if (string.IsNullOrEmpty(answerID)) return -1;
            var count = base.Count;
            var result = -1;
            for (int i = 0; i < count; i++)
            {
                if (base.GetItem(i).ID.ToString() == answerID)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Hides ArrayAdapter.GetItem with new, so callers holding the base type still get
        /// unshifted items.
        /// </summary>
        public new Answer GetItem(int position)
        {
            if(!_allowEmptySelection)
                return base.GetItem(position);
            else if (position > 0)
                return base.GetItem(position - 1);
            else
                return null;
        }

        /// <summary>
        /// Forwarded to the helper, whose inflater builds the drop-down views.
        /// </summary>
        public override Resources.Theme DropDownViewTheme
        {
            get { return _dropDownHelper.DropDownViewTheme; }
            set { _dropDownHelper.DropDownViewTheme = value; }
        }
    }
}
