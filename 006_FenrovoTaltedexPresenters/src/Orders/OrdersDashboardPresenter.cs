/*
 * Feeds a dashboard tile with a line chart of recent order values. PrepareData asks the
 * IOrderManager for the last orders, passing MaxCount and the optional customer ID, and stores the
 * date-to-value map. BindData copies the description, icon and action from the navigation item.
 * GetChartConfiguration turns the stored map into chart points, so PrepareData must run first.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Charting;
using Fenrovo.CompactFramework.UI.Charting.Layouts;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Fenrovo.Taltedex.Presenters.Orders {
	public class OrdersDashboardPresenter : ChartDashboardViewPresenter {

		private readonly int? _customerId;
		private IDictionary<DateTime, decimal> _data;
		private const int MaxCount = 7;

		public OrdersDashboardPresenter(int? customerID) {
			_customerId = customerID;
		}

		#region IDashboardViewPresenter members

		public override void PrepareData() {
			base.PrepareData();
			IOrderManager orderManager = GetService<IOrderManager>();
			_data = orderManager.GetLastOrders(MaxCount, _customerId);
		}

		public override void BindData() {
			base.BindData();

			NavigationItem navigationItem = ((INavigationItemDashboardView)View).NavigationItem;
			View.SetDescription(navigationItem.Description);
			View.SetIcon(navigationItem.ImageName);
			View.SetAction(View.DashboardItem.Action);
		}

		protected override Chart GetChartConfiguration() {
			List<Entry> entries = new List<Entry>();
			// Points run in ascending date order. Each point's label is day.month with two digits
			// each, so day 3 of month 11 gives "03.11", and its value label is the formatted
			// currency amount.
			foreach (var dataByDay in _data.OrderBy(x => x.Key)) {
				entries.Add(new Entry(Convert.ToSingle(dataByDay.Value)) {
					Color = SKColor.Parse("#00B0FF"),
					Label = $"{dataByDay.Key.Day:D2}.{dataByDay.Key.Month:D2}",
					ValueLabel = Utilities.FormatCurrencyValue(dataByDay.Value)
				});
			}
			return new LineChart() { Entries = entries };
		}

		#endregion
	}
}
