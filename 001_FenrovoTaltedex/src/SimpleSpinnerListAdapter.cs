/*
 * Adapts a list of named business objects to a spinner, showing each item's Name. With
 * AllowEmptySelection on, a blank entry sits at position 0 and every item moves down one place.
 * Count, GetView, GetDropDownView and GetItem all apply that same shift, and the drop-down hides
 * the blank entry. Blank views are inflated once and cached, and a recycled view is never reused
 * when it is one of them.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Content.Res;
using Android.Support.V7.Widget;
using Java.Lang;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex
{
    internal class SimpleSpinnerListAdapter<T> : ArrayAdapter<T>, global::Android.Support.V7.Widget.IThemedSpinnerAdapter
        where T : NamedBusinessObject<T>
    {
        /// <summary>
        /// Supplies the themed inflater for the blank views and backs DropDownViewTheme.
        /// </summary>
        private readonly ThemedSpinnerAdapterHelper _dropDownHelper;
        public bool _allowEmptySelection;
        private View _emptyView;
        private View _emptyDropDownView;

        public SimpleSpinnerListAdapter(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        { }

        public SimpleSpinnerListAdapter(Context context, IList<T> list)
            : base(context, Resource.Layout.spinner_list_item, list)
        {
            // The list and drop-down layouts set here are the same ones the blank views are
            // inflated from.
            this.SetDropDownViewResource(Resource.Layout.spinner_dropdown_list_item);
            _dropDownHelper = new ThemedSpinnerAdapterHelper(context);
        }

        public bool AllowEmptySelection
        {
            get
            {
                return _allowEmptySelection;
            }
            set
            {
                // Toggling shifts every position by one, so the spinner is told the data changed;
                // assigning the current value does nothing.
                if (_allowEmptySelection != value)
                {
                    _allowEmptySelection = value;
                    this.NotifyDataSetChanged();
                }
            }
        }

        public override int Count
        {
            get
            {
                // Example: three items with empty selection on give a Count of 4. Position 0 is
                // blank, and positions 1 to 3 map to items 0 to 2.
                return base.Count + (_allowEmptySelection ? 1 : 0);
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A cached blank view is shared, so it is never handed to the base to be recycled for
            // an item.
            if (convertView == _emptyView)
                convertView = null;

            View v = null;

            if (!_allowEmptySelection)
            {
                v = base.GetView(position, convertView, parent);
            }
            else if (position > 0)
            {
                v = base.GetView(position - 1, convertView, parent);
            }
            else
            {
                v = GetEmptyView(parent);
            }

            var textView = v as TextView;
            // GetItem applies the same shift as above, and the text is replaced with Name, so the
            // blank entry gets null text.
            var item = GetItem(position);
            if (textView != null)
                textView.Text = item?.Name;

            return v;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == _emptyDropDownView)
                convertView = null;

            View v = null;

            if (!_allowEmptySelection)
            {
                v = base.GetDropDownView(position, convertView, parent);
            }
            else if (position > 0)
            {
                v = base.GetDropDownView(position - 1, convertView, parent);
            }
            else
            {
                v = GetEmptyDropDownView(parent);
                // The blank entry takes no space in the drop-down list.
                v.Visibility = ViewStates.Gone;
            }

            var textView = v as TextView;
            var item = GetItem(position);
            if (textView != null)
                textView.Text = item?.Name;

            return v;
        }

        private View GetEmptyDropDownView(ViewGroup parent)
        {
            if (_emptyDropDownView == null)
            {
                // Inflated once with the helper's themed inflater and reused on every later call.
                _emptyDropDownView = _dropDownHelper.DropDownViewInflater.Inflate(Resource.Layout.spinner_dropdown_list_item, parent, false);
            }
            return _emptyDropDownView;
        }

        private View GetEmptyView(ViewGroup parent)
        {
            if (_emptyView == null)
            {
                _emptyView = _dropDownHelper.DropDownViewInflater.Inflate(Resource.Layout.spinner_list_item, parent, false);
            }
            return _emptyView;
        }

        /// <summary>
        /// Hides ArrayAdapter's GetItem rather than overriding it, so the shift applies only when
        /// called through this type. Position 0 yields null when empty selection is on.
        /// </summary>
        public new T GetItem(int position)
        {
            if (!_allowEmptySelection)
            {
                return base.GetItem(position);
            }
            else if (position > 0)
            {
                return base.GetItem(position - 1);
            }
            else
            {
                return null;
            }
        }

        public override Resources.Theme DropDownViewTheme
        {
            get
            {
                return _dropDownHelper.DropDownViewTheme;
            }
            set
            {
                _dropDownHelper.DropDownViewTheme = value;
            }
        }
    }
}
