/*
 * Binds a target to a row with name, dates, target and achieved amounts, rank and daily figures,
 * choosing which fields appear by target type. Label separators are picked once from screen width
 * in InitializeViews and reused by every OnUpdate. The More button navigates to the target's
 * details through the presenter, guarded by the presenter's view lock.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Targets;

namespace Fenrovo.Taltedex.Targets
{
    internal class TargetInfoRowItemHolder : RowItemViewHolder<TargetInfoRowItem>
    {
        /// <summary>
        /// Weakly held so rows do not keep the presenter alive; Presenter returns null once it has
        /// been collected.
        /// </summary>
        private readonly WeakReference<TargetsPresenter> _presenterRef;
        private TextView _nameTextView;
        private TextView _achievedTextView;
        private TextView _targetTextView;
        private TextView _rankNoTextView;
        private TextView _achievedPercentTextView;
        private TextView _startDateTextView;
        private TextView _endDateTextView;
        private TextView _dailyTartgetTextView;
        private TextView _dailyAchievedTextView;
        private TextView _dailyAchievedPercentTextView;
        private Button _btnMore;
        /// <summary>
        /// Goes between each label and its value; empty on wide screens and a line break on narrow
        /// ones.
        /// </summary>
        private string _separatorLabel;
        /// <summary>
        /// Joins own and group figures; "/" on wide screens, a line break on narrow ones.
        /// </summary>
        private string _separatorGroupTarget;
        //
        public TargetInfoRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // Empty. Just to keep Android designer happy
        }

        public TargetInfoRowItemHolder(Android.Views.View itemView, TargetsPresenter presenter) : base(itemView)
        {
            _presenterRef = new WeakReference<TargetsPresenter>(presenter);
        }
        //
        protected TargetsPresenter Presenter
        {
            get
            {
                return _presenterRef.TryGetTarget(out TargetsPresenter p) ? p : null;
            }
        }

        public override void InitializeViews()
        {
            _nameTextView = ItemView.FindViewById<TextView>(Resource.Id.name_text);
            _achievedTextView = ItemView.FindViewById<TextView>(Resource.Id.achieved_text);
            _targetTextView = ItemView.FindViewById<TextView>(Resource.Id.target_text);
            _rankNoTextView = ItemView.FindViewById<TextView>(Resource.Id.row_no_text);
            _achievedPercentTextView = ItemView.FindViewById<TextView>(Resource.Id.achieved_percent_text);
            _startDateTextView = ItemView.FindViewById<TextView>(Resource.Id.start_date_text);
            _endDateTextView = ItemView.FindViewById<TextView>(Resource.Id.end_date_text);
            _dailyTartgetTextView = ItemView.FindViewById<TextView>(Resource.Id.daily_target_text);
            _dailyAchievedTextView = ItemView.FindViewById<TextView>(Resource.Id.daily_achieved_text);
            _dailyAchievedPercentTextView = ItemView.FindViewById<TextView>(Resource.Id.daily_achieved_percent_text);
            _btnMore = ItemView.FindViewById<Button>(Resource.Id.btn_more);
            // Unsubscribed in Dispose so the button no longer calls back into a disposed holder.
            _btnMore.Click += _btnMore_Click;
            _separatorLabel = String.Empty;
            _separatorGroupTarget = "/";
            // The using block disposes the DisplayMetrics wrapper once the width has been read.
            using (var displayMetrics = ItemView.Resources.DisplayMetrics)
            {
                // Width in pixels divided by density gives density-independent pixels; for example
                // 1080 px at density 3 gives 360 dp, below 480, so values move onto their own
                // lines, while 1600 px at density 2 gives 800 dp and keeps the inline separators.
                if (displayMetrics.WidthPixels / displayMetrics.Density < 480f)
                {
                    _separatorGroupTarget = _separatorLabel = System.Environment.NewLine;
                }
            }
            //
        }
        //
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each view is disposed and its field set to null, so a second Dispose call finds
                // nothing left to release.
                DisposeHelper.DisposeAndNullify(ref _nameTextView);
                DisposeHelper.DisposeAndNullify(ref _achievedTextView);
                DisposeHelper.DisposeAndNullify(ref _targetTextView);
                DisposeHelper.DisposeAndNullify(ref _rankNoTextView);
                DisposeHelper.DisposeAndNullify(ref _achievedPercentTextView);
                DisposeHelper.DisposeAndNullify(ref _startDateTextView);
                DisposeHelper.DisposeAndNullify(ref _endDateTextView);
                DisposeHelper.DisposeAndNullify(ref _dailyTartgetTextView);
                DisposeHelper.DisposeAndNullify(ref _dailyAchievedTextView);
                DisposeHelper.DisposeAndNullify(ref _dailyAchievedPercentTextView);
                if (_btnMore != null)
                {
                    _btnMore.Click -= _btnMore_Click;
                    _btnMore.Dispose();
                    _btnMore = null;
                }
            }
            //
            base.Dispose(disposing);
        }
        #endregion
        //
        protected override void OnUpdate(TargetInfoRowItem item, bool isExpanded, string highlightedText)
        {
            _nameTextView.Text = item.Name;
            _startDateTextView.SetText( UIHelper.BuildLabelText(Properties.Resources.Targets_StartDate, item.FormattedStartDate, _separatorLabel));
            _endDateTextView.SetText(UIHelper.BuildLabelText(Properties.Resources.Targets_EndDate, item.FormattedEndDate, _separatorLabel));
            //
            string targetText, achievedPercentText;
            // Group figures appear only for a positive group target; for example an achieved value
            // of 120 with a group value of 500 shows as "120/500", or on two lines on a narrow
            // screen.
            if (item.GroupTarget.HasValue && item.GroupTarget.Value > decimal.Zero)
            {
                _achievedTextView.Text = item.FormattedAchieved + $"{_separatorGroupTarget}{item.FormattedGroupAchieved}";
                targetText = item.FormattedTarget + $"{_separatorGroupTarget}{item.FormattedGroupTarget}";
                // The percent pair always uses "/", whatever the screen width.
                achievedPercentText = $"{item.FormattedAchievedPercent}/{item.FormattedGroupAchievedPercent}";
            }
            else
            {
                _achievedTextView.Text = item.FormattedAchieved;
                targetText = item.FormattedTarget;
                achievedPercentText = item.FormattedAchievedPercent;
            }
            // The target label always uses a space separator, unlike the other labels.
            _targetTextView.SetText(UIHelper.BuildLabelText(Properties.Resources.Targets_Target, targetText, " "));
            _achievedPercentTextView.SetText(UIHelper.BuildLabelText(Properties.Resources.Targets_AchievedPercent, achievedPercentText, _separatorLabel));
            // SalesPerCustomer rows hide the rank and the daily achieved amount; only SalesPerAgent shows the
            // daily percent.
            _rankNoTextView.SetVisible(item.BusinessObject.Type != TargetType.SalesPerCustomer);
            _dailyAchievedTextView.SetVisible(item.BusinessObject.Type != TargetType.SalesPerCustomer);
            _dailyAchievedPercentTextView.SetVisible(item.BusinessObject.Type == TargetType.SalesPerAgent);
            //
            if (item.BusinessObject.Type == TargetType.SalesPerAgent)
            {
                // The daily field is shown for SalesPerAgent, hidden for SalesPerCustomer, and for other types
                // shown only when the target applies to the current customer.
                _dailyTartgetTextView.SetVisible(true, true);
            }
            else if (item.BusinessObject.Type == TargetType.SalesPerCustomer)
            {
                _dailyTartgetTextView.SetVisible(false, true);
            }
            else
            {
                _dailyTartgetTextView.SetVisible(item.IsApplyOnCurrentCustomer, true);
            }
            //
            if (item.BusinessObject.Type != TargetType.SalesPerCustomer)
            {
                // These texts are set only for the types that show them; for SalesPerCustomer the
                // views stay hidden, so leftover text from a recycled row is never seen.
                _rankNoTextView.SetText(UIHelper.BuildLabelText(Properties.Resources.Targets_RankNo, item.RankNo, _separatorLabel));
                _dailyAchievedTextView.SetText(UIHelper.BuildLabelText(Properties.Resources.Targets_DailyAchieved, item.FormattedDailyAchieved, _separatorLabel));
            }
            if (item.BusinessObject.Type == TargetType.SalesPerAgent)
            {
                _dailyTartgetTextView.SetText(UIHelper.BuildLabelText(Properties.Resources.Targets_DailyTarget, item.FormattedDailyTarget, _separatorLabel));
                _dailyAchievedPercentTextView.SetText(UIHelper.BuildLabelText(Properties.Resources.Targets_DailyAchievedPercent, item.FormattedDailyAchievedPercent, _separatorLabel));
            }
            // For CustomerNumberPerEmployee the daily field holds products-sold info rather than a daily target.
            if (item.BusinessObject.Type == TargetType.CustomerNumberPerEmployee)
            {
                // Runs after the SalesPerAgent branch and applies to a different type, so it never
                // overwrites the daily target text.
                _dailyTartgetTextView.SetText(UIHelper.BuildLabelText(Properties.Resources.Targets_ProductsSold, item.ProductsSoldInfo, _separatorLabel));
            }
            //
            var textColor = Android.Graphics.Color.Black;
            // Rows for the current customer are blue. For CustomerNumberPerEmployee they become green when achieved,
            // or light gray when skipped; achieved wins over skipped.
            if (item.IsApplyOnCurrentCustomer)
            {
                textColor = Android.Graphics.Color.Rgb(0, 132, 254);
                if (item.BusinessObject.Type == TargetType.CustomerNumberPerEmployee)
                {
                    if (item.IsTarget3AchievedOnCurrentCustomer)
                    {
                        textColor = UIHelper.GetNativeColor(UXColor.Green);
                    }
                    else if (item.IsSkippedOnCurrentCustomer)
                    {
                        textColor = UIHelper.GetNativeColor(UXColor.LightGray);
                    }
                }
            }
            // Only the name and achieved texts take this color; the other fields keep their layout
            // colors.
            _nameTextView.SetTextColor(textColor);
            _achievedTextView.SetTextColor(textColor);
        }
        //
        private async void _btnMore_Click(object sender, EventArgs e)
        {
            var presenter = Presenter;
            // The view lock stops a second tap, or another locked action, from starting a parallel
            // navigation.
            if (presenter != null && presenter.AquireViewLock(true))
            {
                try
                {
                    // Navigation starts only after UIHelper.AnimationDuration completes.
                    await UIHelper.AnimationDuration();
                    await presenter.NavigateToTargetDetailsAsync(BindedItem as TargetInfoRowItem);
                }
                catch (Exception ex)
                {
                    // The handler is async void, so exceptions are caught here and passed to the
                    // view; otherwise they would escape the event handler.
                    await presenter.View.HandleExceptionAsync(ex);
                }
                finally
                {
                    // Released in finally so the lock is freed even when navigation fails.
                    presenter.ReleaseViewLock();
                }
            }
        }
        //
    }
}
