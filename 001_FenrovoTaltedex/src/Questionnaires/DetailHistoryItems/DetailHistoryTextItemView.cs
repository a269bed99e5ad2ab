/*
 * Adds a history caption and a history value label to the text detail item view and keeps them in
 * step with an owner of type DetailHistoryTextItem. InitializeWidgets finds both TextViews after
 * the base setup and caps the value label's line count. ConfigureWidgets fills the labels from the
 * owner, UpdateWidgets refreshes one label per change notification, and DestroyWidgets releases
 * them before the base teardown. The fields are set only during initialization, so configure and
 * update depend on it having run first.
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
    public class DetailHistoryTextItemView : DetailTextItemView
    {
        private TextView _historyCaption;
        private TextView _historyValue;

        public DetailHistoryTextItemView(Context context) : base(context) { }

        public DetailHistoryTextItemView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public DetailHistoryTextItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public DetailHistoryTextItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected DetailHistoryTextItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void UpdateWidgets(string propertyName)
        {
            // Without a DetailHistoryTextItem owner, every change is handled by the base view
            // alone.
            var historyTextItem = this._owner as DetailHistoryTextItem;
            if (historyTextItem == null)
            {
                base.UpdateWidgets(propertyName);
                return;
            }

            switch (propertyName)
            {
                case nameof(DetailHistoryTextItem.HistoryLabel):
                    _historyCaption.Text = historyTextItem.HistoryLabel;
                    break;
                // A HistoryValue notification is answered by calling GetHistoryTextValue, so the
                // label shows that method's text rather than the property itself.
                case nameof(DetailHistoryTextItem.HistoryValue):
                    _historyValue.Text = historyTextItem.GetHistoryTextValue();
                    break;
                // Any other property name, such as those of the base text item, is left to the
                // base view.
                default:
                    base.UpdateWidgets(propertyName);
                    break;
            }
        }

        protected override void InitializeWidgets()
        {
            // Base widgets come first; the history ids must be present in the layout that the base
            // view inflates.
            base.InitializeWidgets();
            _historyCaption = FindViewById<TextView>(Resource.Id.textview_detailhistoryitem_history_caption);
            _historyValue = FindViewById<TextView>(Resource.Id.textview_detailhistoryitem_history_value);
            // The history text is limited to the same line count as EditTextWidget.MaxLines, so a
            // long earlier answer cannot grow taller than the editable field's limit.
            _historyValue.SetMaxLines(EditTextWidget.MaxLines);
        }

        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();
            // With any other owner type, the history labels keep whatever text the layout gave
            // them.
            if (_owner is DetailHistoryTextItem historyTextItem)
            {
                _historyCaption.Text = historyTextItem.HistoryLabel;
                _historyValue.Text = historyTextItem.GetHistoryTextValue();
            }
        }

        protected override void DestroyWidgets()
        {
            // Own widgets are released first, and by ref, so that the base view's teardown runs
            // last.
            DisposeHelper.DisposeAndNullify(ref _historyCaption);
            DisposeHelper.DisposeAndNullify(ref _historyValue);
            base.DestroyWidgets();
        }
    }
}
