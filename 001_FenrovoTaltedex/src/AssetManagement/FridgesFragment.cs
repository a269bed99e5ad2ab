/*
 * List fragment for fridges backed by FridgesPresenter. It declares one row layout, FridgeRowItem,
 * bound to FridgeInfoRowItemHolder. It builds each holder with the fragment's own presenter and
 * turns off list dividers after the base setup.
 */
using Android.Graphics;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Presenters.Documents;
using Android.OS;
using Android.Views;
using Fenrovo.Taltedex.Business.Model.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
  public class FridgesFragment : DocumentsFragment<FridgesPresenter>, IFridgesView
  {
    protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
    {
      return new TabularDataRowInfo[] { new TabularDataRowInfo(Resource.Layout.FridgeRowItem, typeof(FridgeInfoRowItemHolder)) };
    }

    public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
    {
      // A non-null Presenter puts the holder in its full mode, with the more button, installation
      // date and seven properties.
      return new FridgeInfoRowItemHolder(rowView, Presenter);
    }

    protected override void InitializeFromArguments(Bundle args)
    {
      base.InitializeFromArguments(args);
    }

    protected override void InitializeWidgets(View view)
    {
      base.InitializeWidgets(view);

      // Set after base initialization, so the base setup does not restore the dividers.
      ListView.HasDividers = false;
    }
  }
}
