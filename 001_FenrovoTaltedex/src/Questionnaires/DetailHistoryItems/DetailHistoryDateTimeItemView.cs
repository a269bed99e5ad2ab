/*
 * Extends the date-time detail row with a history caption and value text drawn from a
 * DetailHistoryDateTimeItem owner. InitializeWidgets finds the two text views after the base ones,
 * ConfigureWidgets fills them once the base setup is done, UpdateWidgets rewrites one when
 * HistoryLabel or HistoryValue changes, and DestroyWidgets disposes them before the base teardown.
 * The value text comes from the owner's HistoryTextValue property, and any other owner type leaves
 * the history views untouched.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Questionnaires.DetailHistoryItems
{
    public class DetailHistoryDateTimeItemView : DetailDateTimeItemView
    {
        private TextView _historyCaption;
        private TextView _historyValue;

        #region Constructors:

        public DetailHistoryDateTimeItemView(Context context)
            : base(context)
        { }

        public DetailHistoryDateTimeItemView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        { }

        public DetailHistoryDateTimeItemView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        { }

        public DetailHistoryDateTimeItemView(Context context, IAttributeSet attrs, int defStyleAttr,
            int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        { }

        protected DetailHistoryDateTimeItemView(System.IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }
        #endregion

        #region View-Methoden:
        /// <summary>
        /// Every other property, and any owner that is not a DetailHistoryDateTimeItem, is passed
        /// to the base view unchanged.
        /// </summary>
        public override void UpdateWidgets(string propertyName)
        {
            var owner = _owner as DetailHistoryDateTimeItem;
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
                    _historyValue.Text = owner.HistoryTextValue;
                    break;

                default:
                    base.UpdateWidgets(propertyName);
                    break;
            }
        }

        /// <summary>
        /// The history views are looked up after the base initialization, so ConfigureWidgets and
        /// UpdateWidgets can write to them.
        /// </summary>
        protected override void InitializeWidgets()
        {
            base.InitializeWidgets();
            _historyCaption = FindViewById<TextView>(Resource.Id.historyCaption);
            _historyValue = FindViewById<TextView>(Resource.Id.historyValue);
        }

        /// <summary>
        /// Base configuration runs first, then the history texts are set; for an owner of another
        /// type they are left as they are.
        /// </summary>
        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();
            var owner = _owner as DetailHistoryDateTimeItem;

            if (owner != null)
            {
                _historyCaption.Text = owner.HistoryLabel;
                _historyValue.Text = owner.HistoryTextValue;
            }
        }

        /// <summary>
        /// Disposes and nulls the history views before letting the base release its own widgets.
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
