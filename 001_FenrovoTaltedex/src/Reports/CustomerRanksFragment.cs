/*
 * Shows customer ranks as a read-only list driven by its presenter. No row can be selected, rows
 * have dividers, and every row uses the shared report layout with the customer-rank holder.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Read-only list of the customer ranks.
    /// </summary>
    public class CustomerRanksFragment : ListFragment<CustomerRanksPresenter>, ICustomerRanksView
    {
        /// <summary>
        /// Takes nothing from its arguments, because this screen needs no selected customer or
        /// category.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
        }

        protected override void InitializeWidgets(View view)
        {
            // The base setup runs first, so the list options set below are applied on top of it.
            base.InitializeWidgets(view);
            SelectionMode = SelectionMode.None;
            ListView.HasDividers = true;
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // There is one row kind only: the layout resource, the holder type and a factory that
            // builds a holder around an inflated row view.
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.ReportRowItemView, typeof(CustomerRankRowItemHolder),
                    itemView => new CustomerRankRowItemHolder(itemView))
            };
        }
    }
}
