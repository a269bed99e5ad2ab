/*
 * Sums how long the current employee day was spent on visits, other activities and travel, and
 * shows the three totals as a bar chart. PrepareData fills three running totals from the day's
 * activity timeline, and GetChartConfiguration turns those same fields into chart entries, so the
 * chart shows zeros until PrepareData has run.
 */
using System;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Charting;
using Fenrovo.CompactFramework.UI.Charting.Layouts;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Activities
{
    /// <summary>
    /// Represents the visits report chart presenter.
    /// </summary>
    public class ActivityReportDashboardPresenter : ChartDashboardViewPresenter
    {
        /// <summary>
        /// Totals of Period.TotalSeconds per category, and the only state shared between
        /// PrepareData and GetChartConfiguration.
        /// </summary>
        private ulong _visitsTime, _otherTime, _travelTime;
        
        /// <summary>
        /// Prepares chart data.
        /// </summary>
        public override void PrepareData()
        {
            IActivityManager activities = GetService<IActivityManager>();

            var dt = DateTime.Now;
            // SkipWhile drops only the leading None items: for None, None, Visit, None, Other, the
            // first two are ignored, while the None between Visit and Other is kept and may count
            // as travel.
            var items = activities.GetActivitiesTimeline(ApplicationContext.Current.CurrentEmployeeDay).SkipWhile(a => a.Source == ActivityInfoSource.None).ToArray();

            // Reset so that a repeated PrepareData call starts from zero instead of adding to
            // earlier totals.
            _visitsTime = _otherTime = _travelTime = 0;
            foreach (ActivityInfo activityInfo in items)
            {
                var duration = activityInfo.Period.TotalSeconds;
                switch (activityInfo.Source)
                {
                    case ActivityInfoSource.Visit:
                        _visitsTime += duration;
                        break;
                    case ActivityInfoSource.Other:
                        _otherTime += duration;
                        break;
                    // A None entry that reaches this point lies after the first visit or other
                    // activity; one still running or ending in the future is left out of every
                    // total.
                    case ActivityInfoSource.None:
                        // Add the activity to the travel time measurement if daily timeframe is already over
                        if (activityInfo.EndTime < dt)
                        {
                            _travelTime += duration;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the chart configuration.
        /// </summary>
        /// <returns>Chart configuration.</returns>
        protected override Chart GetChartConfiguration()
        {
            var chart = new BarChart();
            chart.VerticalValueLabel = false;
            chart.Entries = new[]
            {
                new Entry(_visitsTime) { Label = Resources.CommonTexts_VisitPlural, ValueLabel = Utilities.FormatTimelapse(_visitsTime, 2), Color = SkiaSharp.SKColor.Parse("#0084FE")},
                new Entry(_otherTime) { Label = Resources.Activities_Other, ValueLabel = Utilities.FormatTimelapse(_otherTime, 2), Color = SkiaSharp.SKColor.Parse("#00C853")},
                new Entry(_travelTime) { Label = Resources.Activities_TravelTime, ValueLabel = Utilities.FormatTimelapse(_travelTime, 2), Color = SkiaSharp.SKColor.Parse("#FF5722")}
            };

            return chart;
        }

    }
}
