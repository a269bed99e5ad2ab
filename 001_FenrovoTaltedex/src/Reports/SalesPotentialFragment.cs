using System.Collections.Generic;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Sales potentials of the current month or quarter; the presenter adds the period tabs.
    /// </summary>
    public class SalesPotentialFragment : DocumentsFragment<SalesPotentialPresenter>, ISalesPotentialView
    {
        /// <summary>
        /// Rows are potential values, not documents, so tapping one opens nothing.
        /// </summary>
        public SalesPotentialFragment()
        {
            ShowDocumentOnRowClick = false;
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.ReportRowItemView, typeof(SalesPotentialRowItemHolder),
                    itemView => new SalesPotentialRowItemHolder(itemView))
            };
        }
    }
}
