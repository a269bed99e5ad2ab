/*
 * Shows the presenter's data as a divider-free, card-styled list with no row selection, building
 * every row from one indicator item layout.
 */
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    [ControllerResource(ResourceId = Resource.Layout.cylerex_fragment)]
    public class CylerexFragment : ListFragment<CylerexPresenter>, ICylerexView
    {
        /// <summary>
        /// Reads nothing from the arguments bundle.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            SelectionMode = Fenrovo.CompactFramework.Presentation.SelectionMode.None;
            ListView.HasDividers = false;
            ListView.ConfigureCardsStyle();
        }

        protected override System.Collections.Generic.IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // Only one row kind is registered, so every row uses the indicator layout and a holder
            // that is given this fragment's presenter.
            return new[] 
            { 
                new TabularDataRowInfo(
                    Resource.Layout.cylerex_indicator_item, 
                    typeof(CylerexIndicatorRowItemHolder),
                    itemView => new CylerexIndicatorRowItemHolder(itemView, Presenter)
                )
            };
        }
    }
}
