/*
 * Shows employee controls as a single-select, card-styled list bound to ControlsPresenter. It
 * declares one row type whose holders are built around the presenter.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Supervisors;
using Resources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Supervisors
{
    public class ControlsFragment : ListFragment<ControlsPresenter>, IControlsView
    {
        protected override void InitializeFromArguments(Bundle args)
        {
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            // Only one row can be selected at a time.
            SelectionMode = SelectionMode.Single;
            ListView.FooterVisible = true;
            ListView.HasDividers = false;
            ListView.HeaderVisible = false;
            // Card styling is applied after the header, footer and divider flags are set.
            ListView.ConfigureCardsStyle();
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // Each row uses the ListRowItem layout, wrapped in an EmployeeControlRowItemHolder
            // that holds the presenter.
            return new TabularDataRowInfo[] {
                new TabularDataRowInfo(Resource.Layout.ListRowItem, typeof(EmployeeControlRowItemHolder), (itemView) => new EmployeeControlRowItemHolder(itemView, Presenter))
            };
        }
    }
}
