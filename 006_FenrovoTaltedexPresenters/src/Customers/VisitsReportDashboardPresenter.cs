/*
 * Draws a donut chart of today's visits, split into planned and extra visits, each either visited
 * or not. PrepareData queries the planning manager for the current planning and today's day ID and
 * stores four derived counts in fields. GetChartConfiguration then builds the chart from those
 * fields, so it depends on PrepareData having run first.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Charting;
using Fenrovo.CompactFramework.UI.Charting.Layouts;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public class VisitsReportDashboardPresenter : ChartDashboardViewPresenter
    {
        #region Private fields
        private int _plannedNotVisitedCount;
        private int _plannedVisitedCount;
        private int _extraNotVisitedCount;
        private int _extraVisitedCount;
        #endregion

        #region Overriden methods
        public override void PrepareData()
        {
            base.PrepareData();

            var planningManager = GetService<IPlanningManager>();          
            var planningId = ApplicationContext.Current.CurrentPlanningID;
            // The day ID is derived from today's weekday, so the counts always refer to the
            // current day.
            var dayId = DateTimeUtils.GetDayID(DateTime.Today.DayOfWeek);
            var plannedCount = planningManager.GetPlanningItemsCount(planningId, dayId, VisitedMask.SelectedForVisit);
            _plannedVisitedCount = planningManager.GetPlanningItemsCount(planningId, dayId, VisitedMask.SelectedForVisit | VisitedMask.Visited);
            // Derived by subtraction. For example, if the four count calls return 6, 4, 10 and 7,
            // then planned-not-visited is 6-4=2, extra is 10-6=4, extra-visited is 7-4=3 and
            // extra-not-visited is 4-3=1.
            _plannedNotVisitedCount = plannedCount - _plannedVisitedCount;
            var totalCount = planningManager.GetPlanningItemsCount(planningId, dayId);
            var extraCount = totalCount - plannedCount;
            _extraVisitedCount = planningManager.GetPlanningItemsCount(planningId, dayId, VisitedMask.Visited) - _plannedVisitedCount;
            _extraNotVisitedCount = extraCount - _extraVisitedCount;
        }
        #endregion

        protected override Chart GetChartConfiguration()
        {
            var fieldsData = new List<Entry>()
            {
               new Entry(_plannedNotVisitedCount)
               {
                   LegendLabel = Resources.Customers_NotVisited,
                   ValueLabel = GetValueLabel(_plannedNotVisitedCount),
                   Color = SkiaSharp.SKColor.Parse("#68B7FF"),
               },
               new Entry(_plannedVisitedCount)
               {
                   LegendLabel = Resources.Customers_Visited,
                   ValueLabel = GetValueLabel(_plannedVisitedCount),
                   Color = SkiaSharp.SKColor.Parse("#0084FE"),
               }
            };

            // The two planned segments are always present, even at zero; the extra segments are
            // added only when the extra total is positive.
            if (_extraVisitedCount + _extraNotVisitedCount > 0)
            {
                fieldsData.AddRange(new [] {
               new Entry(_extraNotVisitedCount)
               {
                   LegendLabel = Resources.Customers_NotVisitedExtra,
                   ValueLabel = GetValueLabel(_extraNotVisitedCount),
                   Color = SkiaSharp.SKColor.Parse("#ffb74d"),
               },
               new Entry(_extraVisitedCount)
               {
                   LegendLabel = Resources.Customers_VisitedExtra,
                   ValueLabel = GetValueLabel(_extraVisitedCount),
                   Color = SkiaSharp.SKColor.Parse("#f57c00"),
               }
            });
            }

            return new DonutChart() { HoleRadius = 0.6f,  Entries = fieldsData };
        }

        /// <summary>
        /// Labels show the raw count as plain text.
        /// </summary>
        private string GetValueLabel(int value) => $"{value}";
    }
}
