/*
 * Extends the combo box detail row with a history caption and value text, both taken from a
 * DetailHistoryComboBoxItem owner. ConfigureWidgets looks up the two text views after the base
 * setup and fills them, UpdateWidgets refreshes one of them when the owner reports a HistoryLabel
 * or HistoryValue change, and DestroyWidgets releases them before the base teardown. Any other
 * owner type or property is handled by the base view alone.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Questionnaires.DetailHistoryItems
{
    public class DetailHistoryComboBoxItemView : DetailComboBoxItemView
    {
        private TextView _historyCaption;
        private TextView _historyValue;

        #region Constructors:

        public DetailHistoryComboBoxItemView(Context context)
            : base(context)
        { }

        public DetailHistoryComboBoxItemView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        { }

        public DetailHistoryComboBoxItemView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        { }

        public DetailHistoryComboBoxItemView(Context context, IAttributeSet attrs, int defStyleAttr,
            int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        { }

        protected DetailHistoryComboBoxItemView(System.IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }
        #endregion

        #region View-Methoden:
        /// <summary>
        /// Writes the text views directly, so it relies on ConfigureWidgets having looked them up;
        /// other properties and other owner types go to the base view.
        /// </summary>
        public override void UpdateWidgets(string propertyName)
        {
            var owner = _owner as DetailHistoryComboBoxItem;
            if (owner == null)
            {
                base.UpdateWidgets(propertyName);
                return;
            }

            switch (propertyName)
            {
                case "HistoryLabel":
                    _historyCaption.Text = owner.HistoryLabel;
                    break;

                case "HistoryValue":
                    _historyValue.Text = owner.GetHistoryTextValue();
                    break;

                default:
                    base.UpdateWidgets(propertyName);
                    break;
            }
        }

        /// <summary>
        /// Unlike the other history views in this folder, the text views are looked up here rather
        /// than in InitializeWidgets, after the base configuration; they are filled only for a
        /// DetailHistoryComboBoxItem owner.
        /// </summary>
        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();
            _historyCaption = FindViewById<TextView>(Resource.Id.historyCaption);
            _historyValue = FindViewById<TextView>(Resource.Id.historyValue);

            var owner = _owner as DetailHistoryComboBoxItem;

            if (owner != null)
            {
                _historyCaption.Text = owner.HistoryLabel;
                _historyValue.Text = owner.GetHistoryTextValue();
            }
        }

        /// <summary>
        /// The history views are disposed and cleared first, then the base releases its own
        /// widgets.
        /// </summary>
        protected override void DestroyWidgets()
        {
            DisposeHelper.DisposeAndNullify(ref _historyCaption);
            DisposeHelper.DisposeAndNullify(ref _historyValue);

            base.DestroyWidgets();
        }
        #endregion
    }
}
