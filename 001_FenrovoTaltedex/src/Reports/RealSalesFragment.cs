/*
 * Lists the products sold to one customer, with no selection allowed. It reads the customer ID
 * from its arguments into a public property, and rows use the shared report layout with the
 * real-sale holder.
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
    /// Products really sold to one customer.
    /// </summary>
    public class RealSalesFragment : ListFragment<RealSalesPresenter>, IRealSalesView
    {
        protected override void InitializeFromArguments(Bundle args)
        {
            // Bundle.GetInt gives 0 when the key is absent, so a missing argument becomes customer
            // ID 0 rather than an error.
            SelectedCustomerID = args.GetInt(RealSalesViewProxy.SelectedCustomerIDKey);
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            SelectionMode = SelectionMode.None;
            ListView.HasDividers = true;
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.ReportRowItemView, typeof(RealSaleProductRowItemHolder),
                    itemView => new RealSaleProductRowItemHolder(itemView))
            };
        }

        /// <summary>
        /// Holds the ID read in InitializeFromArguments, and it can also be set from outside.
        /// </summary>
        public int SelectedCustomerID { get; set; }
    }
}
