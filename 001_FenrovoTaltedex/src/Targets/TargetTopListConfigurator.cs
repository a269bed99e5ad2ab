/*
 * Configures the ranking list on the Top tab of TargetDetailsFragment with a single row layout.
 * Each row view is wrapped in a TargetTopRowItemHolder through the factory lambda given with the
 * row type.
 */
#region Namespace

#region Using directives

using System.Collections.Generic;

using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;

#endregion

#endregion
#region Class TargetTopListConfigurator

namespace Fenrovo.Taltedex.Targets
{
  class TargetTopListConfigurator : TabularDataControlConfigurator
  {
    protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
    {
      return new TabularDataRowInfo[]
      {
        new TabularDataRowInfo(Resource.Layout.gridview_row_targettop, typeof(TargetTopRowItemHolder), (view) => { return new TargetTopRowItemHolder(view); })
      };
    }
  }
}

#endregion
