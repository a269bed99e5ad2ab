/*
 * Shows one KPI in a row of five text views: its name, target and points, plus an achieved value
 * and an achieved bonus that appear only when set. InitializeViews looks the views up once and
 * Dispose releases them. OnUpdate fills them for each bound item, so InitializeViews must already
 * have run.
 */
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Activities;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Presenters.Questionnaires.KPIs;

namespace Fenrovo.Taltedex.Questionnaires.KPIs
{
    public class KPIInfoRowItemHolder : RowItemViewHolder<KPIInfoRowItem>
    {
        private TextView _viewName;
        private TextView _viewTarget;
        private TextView _viewAchieved;
        private TextView _viewBonus;
        private TextView _viewBonusAchieved;

        /// <summary>
        /// Used by the Android runtime to wrap an existing Java object.
        /// </summary>
        public KPIInfoRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public KPIInfoRowItemHolder(View itemView) : base(itemView)
        {
        }

        public override void InitializeViews()
        {
            _viewName = ItemView.FindViewById<TextView>(Resource.Id.txt_Name);
            _viewTarget = ItemView.FindViewById<TextView>(Resource.Id.txt_Target);
            _viewAchieved = ItemView.FindViewById<TextView>(Resource.Id.txt_Achieved);
            _viewBonus = ItemView.FindViewById<TextView>(Resource.Id.txt_Bonus);
            _viewBonusAchieved = ItemView.FindViewById<TextView>(Resource.Id.txt_BonusAchieved);
        }

        /// <summary>
        /// The view wrappers are released only on explicit disposal; the finalizer path goes
        /// straight to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _viewName);
                DisposeHelper.DisposeAndNullify(ref _viewTarget);
                DisposeHelper.DisposeAndNullify(ref _viewAchieved);
                DisposeHelper.DisposeAndNullify(ref _viewBonus);
                DisposeHelper.DisposeAndNullify(ref _viewBonusAchieved);
            }
            base.Dispose(disposing);
        }

        protected override void OnUpdate(KPIInfoRowItem item, bool isExpanded, string highlightedText)
        {
            _viewName.Text = item.Name;
            // The label and the formatted value are joined with a space.
            _viewTarget.SetText(UIHelper.BuildLabelText(Properties.Resources.KPIs_Target, item.TargetFormat, " "), true);
            _viewBonus.SetText(UIHelper.BuildLabelText(Properties.Resources.KPIs_Points, item.PointsFormat, " "), true);
            // The two-colour overload gives the label the disabled colour and the value the
            // primary colour.
            if(item.ValueAchieved != null)
                _viewAchieved.SetText(UIHelper.BuildLabelText(
                    Properties.Resources.KPIs_Achieved, UIHelper.TextColorDisabled, item.ValueAchievedFormat, UIHelper.PrimaryColor, " "), true);
            if (item.BonusAchieved != null)
                _viewBonusAchieved.SetText(UIHelper.BuildLabelText(
                    Properties.Resources.KPIs_Bonus, UIHelper.TextColorDisabled, item.BonusAchievedFormat, UIHelper.PrimaryColor, " "), true);
            // Visibility is set on every update, so a recycled row never shows another KPI's stale
            // achieved or bonus text.
            _viewAchieved.SetVisible(item.ValueAchieved != null);
            _viewBonusAchieved.SetVisible(item.BonusAchieved != null);
         }
    }
}
