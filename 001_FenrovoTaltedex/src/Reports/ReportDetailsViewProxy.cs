using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Opens ReportDetailsActivity for one report category; totals are shown only by the real
    /// fragment.
    /// </summary>
    public class ReportDetailsViewProxy : ListViewProxy, IReportDetailsView
    {
        /// <summary>
        /// Written by ReportDetailsActivity and read back by ReportDetailsFragment.
        /// </summary>
        internal const string CurrentReportCategoryKey = "CurrentReportCategory";

        public ReportDetailsViewProxy()
            : base(typeof(ReportDetailsActivity))
        {
        }

        public ReportCategory CurrentReportCategory { get; set; }

        void IReportDetailsView.UpdateTotals(string formattedCount, string formattedTotalQuantity, string formattedTotalValueWithVAT, string formattedTotalValueWithoutVAT, string formattedTotalWeight)
        {
        }
    }
}
