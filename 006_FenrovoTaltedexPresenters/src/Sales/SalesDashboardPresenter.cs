/*
 * Shows a dashboard tile with a line chart of recent sales totals, either for one customer or
 * unscoped when no customer ID is given. PrepareData fetches up to MaxCount date-to-amount entries
 * from ISaleManager, and BindData copies the description, icon and action onto the view.
 * GetChartConfiguration turns the entries into chart points ordered by date. PrepareData has to
 * run before GetChartConfiguration, since _data is null until it does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    public class SalesDashboardPresenter: ChartDashboardViewPresenter
    {
        private readonly int? _customerId;
        private IDictionary<DateTime, decimal> _data;

        private const int MaxCount = 7;

        public SalesDashboardPresenter(int? customerID)
        {
            _customerId = customerID;
        }

        public override void PrepareData()
        {
            base.PrepareData();

            // The customer ID given to the constructor is passed through unchanged, including
            // null.
            _data = GetService<ISaleManager>().GetLastSales(MaxCount, false, _customerId);
        }

        public override void BindData()
        {
            base.BindData();

            // The cast requires the view to implement INavigationItemDashboardView; any other view
            // throws InvalidCastException here.
            NavigationItem navItem = ((INavigationItemDashboardView)View).NavigationItem;

            View.SetDescription(navItem.Description);
            View.SetIcon(navItem.ImageName);
            View.SetAction(View.DashboardItem.Action);
        }
        protected override Fenrovo.CompactFramework.UI.Charting.Chart GetChartConfiguration()
        {
            var entries = new List<Fenrovo.CompactFramework.UI.Charting.Entry>();

            // Points are sorted by ascending date whatever order the dictionary returns. Each
            // label is day.month, so 5 March becomes "05.03", and the decimal amount is converted
            // to float for the chart.
            foreach (var item in _data.OrderBy(x => x.Key))
            {
                entries.Add(new CompactFramework.UI.Charting.Entry(Convert.ToSingle(item.Value))
                {
                    Label = $"{item.Key.Day:D2}.{item.Key.Month:D2}",
                    ValueLabel = Utilities.FormatCurrencyValue(item.Value),
                    Color = SkiaSharp.SKColor.Parse("#AB47BC")
                });
            }

            var chart = new Fenrovo.CompactFramework.UI.Charting.Layouts.LineChart
            {
                Entries = entries
            };

            return chart;
        }
    }
}
