/*
 * Builds a donut chart for the dashboard with one entry for each customer custom-attribute list
 * item. For each item it asks the activity service's customer manager for a count, and uses that
 * count as the entry value and its label. The item's name is the legend label, and the color comes
 * from a fixed four-color cycle.
 */
using SkiaSharp;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Charting;
using Fenrovo.CompactFramework.UI.Charting.Layouts;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Presenters.Reports
{
  public class CylerexDashboardPresenter : ChartDashboardViewPresenter
  {
    /// <summary>
    /// Adds nothing to the base preparation.
    /// </summary>
    public override void PrepareData()
    {
      base.PrepareData();
    }

    protected override Chart GetChartConfiguration()
    {
      var buckets = CustomAttributeListItem.GetItems(57, CustomAttributeEntity.Customer, false).ToList();

      var entries = new List<Entry>();

      var colors = new List<string>() { "#407F7F", "#D49A6A", "#55AA55", "#D46A6A" };

      IActivityService activityService = base.GetService<IActivityService>();

      for (int i = 0; i < buckets.Count; i++)
      {
        var bucket = buckets[i];
        // The item's attribute ID and its own ID together select the count.
        var bigEventPOS = activityService.CustomerManager.GetCylerexBigEventCustomersCount(bucket.AttributeID, bucket.ID);

        entries.Add(new Entry(bigEventPOS)
        {
          LegendLabel = bucket.Name,
          ValueLabel = bigEventPOS.ToString(),
          Color = SKColor.Parse(colors[i % colors.Count])
        });
      }

      var entriesDonut = new DonutChart
      {
        HoleRadius = 0.3f
      };

      entriesDonut.Entries = entries;

      return entriesDonut;
    }
  }
}
