/*
 * Builds a point chart of totals for the report categories the current user is authorized for.
 * PrepareData asks the authorization service which categories to request and gets their totals
 * from the report manager. It then turns each total it finds into a coloured, labelled chart entry
 * and stores the entries in a field. GetChartConfiguration reads that field, so it needs
 * PrepareData to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Charting;
using Fenrovo.CompactFramework.UI.Charting.Layouts;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Properties;
using SkiaSharp;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Presenters.Reports
{
  public class TotalsDashboardPresenter : ChartDashboardViewPresenter
  {
    public override void PrepareData()
    {
      base.PrepareData();

      var authorizationService = GetService<IAuthorizationService>();
      // Categories are requested only when the matching permission is granted. With no permissions
      // the list is empty and no entries result.
      var categories = new List<ReportCategory>();
      if (authorizationService.CanMakeReceipts())
      {
        categories.Add(ReportCategory.Receipts);
      }
      if (authorizationService.CanTakeOrders()) 
      {
        categories.Add(ReportCategory.Orders);
      }
      if (authorizationService.CanMakeSales())
      {
        categories.Add(ReportCategory.Sales);
      }
      if (authorizationService.CanMakeReturns())
      {
        categories.Add(ReportCategory.Returns);
      }
      
      // Start and end are both the current time. The last argument, true, is in the same place
      // where TotalsPresenter passes its exclude-invalidated setting.
      var totals = GetService<IReportManager>().GetTotals(categories, DateTime.Now, DateTime.Now, true);

      _entries = new List<Entry>();
      // The null-conditional skips a category that is missing from the totals or has no report
      // info of this type. Entries are always added in the order receipts, orders, sales, returns,
      // whatever order the permissions were checked in.
      var totalReceipts = totals.FirstOrDefault(r => r.Category == ReportCategory.Receipts)
        ?.GetReportInfo(ReportType.ReceiptsTotalValue);
      if (totalReceipts != null)
      {
        // The numeric value is converted to float for the chart, while DisplayValue keeps the
        // formatted text shown as the value label.
        _entries.Add(new Entry(Convert.ToSingle(totalReceipts.Value))
        {
          Label = Resources.CommonTexts_ReceiptPlural,
          ValueLabel = totalReceipts.DisplayValue,
          Color = SKColor.Parse("#607D8B")
        });
      }
      var totalOrders = totals.FirstOrDefault(r => r.Category == ReportCategory.Orders)
        ?.GetReportInfo(ReportType.OrdersValue);
      if (totalOrders != null)
      {
        _entries.Add(new Entry(Convert.ToSingle(totalOrders.Value))
        {
          Label = Resources.CommonTexts_OrderPlural,
          ValueLabel = totalOrders.DisplayValue,
          Color = SKColor.Parse("#00B0FF")
        });
      }

      var totalSales = totals.FirstOrDefault(r => r.Category == ReportCategory.Sales)
        ?.GetReportInfo(ReportType.SalesValue);
      if (totalSales != null)
      {
        _entries.Add(new Entry(Convert.ToSingle(totalSales.Value))
        {
          Label = Resources.CommonTexts_SalePlural,
          ValueLabel = totalSales.DisplayValue,
          Color = SKColor.Parse("#AB47BC")
        });
      }

      var totalReturns = totals.FirstOrDefault(r => r.Category == ReportCategory.Returns)
        ?.GetReportInfo(ReportType.ReturnsValue);
      if (totalReturns != null)
      {
        _entries.Add(new Entry(Convert.ToSingle(totalReturns.Value))
        {
          Label = Resources.CommonTexts_ReturnPlural,
          ValueLabel = totalReturns.DisplayValue,
          Color = SKColor.Parse("#FF7043")
        });
      }
    }

    protected override Chart GetChartConfiguration()
    {
      // The chart reads _entries as prepared. It is null if PrepareData has not run.
      var chart = new PointChart
      {
        Entries = _entries,
        PointAreaAlpha = 150
      };
      return chart;
    }

    private List<Entry> _entries;
  }
}
