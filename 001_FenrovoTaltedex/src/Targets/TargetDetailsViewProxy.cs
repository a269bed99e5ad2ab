/*
 * Carries the optional customer ID that TargetDetailsActivity puts into the fragment arguments,
 * and names that activity as the one to start. The remaining view interface members have empty
 * bodies. Detail items, bindings, visibility changes, layout updates, ranking data and chart
 * values sent to the proxy are therefore discarded; only TargetDetailsFragment acts on them.
 */
#region Namespaces 

using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using TT = Fenrovo.Taltedex.Presenters.Targets;

#endregion
#region Class TargetDetailsViewProxy

namespace Fenrovo.Taltedex.Targets
{
  public class TargetDetailsViewProxy : CompactFramework.UI.TabViewProxy, TT.ITargetDetailsView
  {
    public TargetDetailsViewProxy()
      : base(typeof(TargetDetailsActivity))
    { 
    }

    #region ITargetDetailsView implementation

    public int? CustomerID { get; set; }

    public void AddTargetDetailsTextItem(CompactFramework.Presentation.DetailTextItemDescriptor itemText)
    {
    }

    public void AddTargetDetailsLinkItem(CompactFramework.Presentation.DetailLinkItemDescriptor itemLink)
    {
    }

    public void AddTargetDetailsLabelItem(CompactFramework.Presentation.DetailItemDescriptor itemLabel)
    {
    }

    public void SetTargetDetailsBindingData(TT.TargetInfoRowItem rowItem)
    {
    }

    public void SetTargetDetailsItemVisible(string dataMember, bool isVisible)
    {
    }

    public void BeginUpdateTargetDetailsLayout()
    {
    }

    public void EndUpdateTargetDetailsLayout(bool rebind = false)
    {
    }

    public void SetTopDataBinding(System.Collections.Generic.List<TT.TargetRankInfoRowItem> items)
    {
    }

    #endregion
    #region ITargetChartView implementation

    /// <summary>
    /// A chart value set here is not stored, so it does not reach the chart.
    /// </summary>
    public void SetChartValues(decimal achievedPercent)
    {
    }

    #endregion
  }
}
#endregion
