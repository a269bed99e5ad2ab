/*
 * Shows on a dashboard tile how many planning items the current planning has for today's weekday.
 * PrepareData fetches the count through IPlanningManager, and BindData shows it, so PrepareData
 * must run first or the tile shows 0.
 */
using System;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
  public class CustomersDashboardPresenter : DashboardViewPresenter
  {
    private int _count;

    public override void PrepareData()
    {
      base.PrepareData();
      var planningManager = GetService<IPlanningManager>();
      _count = planningManager.GetPlanningItemsCount(ApplicationContext.Current.CurrentPlanningID,
        (int)DateTimeUtils.GetDayID(DateTime.Today.DayOfWeek));
    }

    public override void BindData()
    {
      base.BindData();
      ((INavigationItemDashboardView) View).SetInfo(Resources.DocumentsCategory_Today, _count.ToString());
    }
  }
}
