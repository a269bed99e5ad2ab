/*
 * Adds a history caption and a history value label to the numeric detail item view and keeps them
 * in step with an owner of type DetailHistoryNumericItem. InitializeWidgets runs the base setup
 * and then looks up the two TextViews. ConfigureWidgets fills them once from the owner, and
 * UpdateWidgets refreshes only the label whose property changed. DestroyWidgets releases them
 * before the base teardown. Both fields are assigned only in InitializeWidgets, so it has to run
 * before configure or update touches them.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;


namespace Fenrovo.Taltedex.Questionnaires.DetailHistoryItems
{
    public class DetailHistoryNumericItemView : DetailNumericItemView
    {
        private TextView _historyCaption;
        private TextView _historyValue;

        public DetailHistoryNumericItemView(Context context) : base(context) { }

        public DetailHistoryNumericItemView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public DetailHistoryNumericItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public DetailHistoryNumericItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected DetailHistoryNumericItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void UpdateWidgets(string propertyName)
        {
            // A null owner, or one of another type, sends every property to the base view, and the
            // history labels are left as they are.
            var historyTextItem = this._owner as DetailHistoryNumericItem;
            if (historyTextItem == null)
            {
                base.UpdateWidgets(propertyName);
                return;
            }

            switch (propertyName)
            {
                // The cases use nameof, so renaming the item's properties keeps these labels
                // matched at compile time.
                case nameof(DetailHistoryNumericItem.HistoryLabel):
                    _historyCaption.Text = historyTextItem.HistoryLabel;
                    break;
                // A HistoryValue change is shown by reading HistoryTextValue, so the label shows
                // that property's text rather than the raw value.
                case nameof(DetailHistoryNumericItem.HistoryValue):
                    _historyValue.Text = historyTextItem.HistoryTextValue;
                    break;
                // Property names that are not history-specific, including all those of the base
                // item, fall through to the base handling.
                default:
                    base.UpdateWidgets(propertyName);
                    break;
            }
        }

        protected override void InitializeWidgets()
        {
            // The base widgets are set up first; the two lookups then rely on the layout
            // containing these history ids.
            base.InitializeWidgets();
            _historyCaption = FindViewById<TextView>(Resource.Id.textview_detailhistoryitem_history_caption);
            _historyValue = FindViewById<TextView>(Resource.Id.textview_detailhistoryitem_history_value);
        }

        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();
            // The labels are written only for a history owner; otherwise they keep their layout
            // defaults.
            if (_owner is DetailHistoryNumericItem historyNumericItem)
            {
                _historyCaption.Text = historyNumericItem.HistoryLabel;
                _historyValue.Text = historyNumericItem.HistoryTextValue;
            }
        }

        protected override void DestroyWidgets()
        {
            // The fields are passed by ref so the helper can clear them before the base view tears
            // down its own widgets.
            DisposeHelper.DisposeAndNullify(ref _historyCaption);
            DisposeHelper.DisposeAndNullify(ref _historyValue);
            base.DestroyWidgets();
        }
    }
}
