/*
 * List view contract for the details of a report category. Its totals arrive as preformatted
 * strings: count, quantity, value with and without VAT, and weight.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    public interface IReportDetailsView : IListView
    {
        ReportCategory CurrentReportCategory { get; set; }

        void UpdateTotals(string formattedCount, string formattedTotalQuantity, string formattedTotalValueWithVAT, string formattedTotalValueWithoutVAT, string formattedTotalWeight);
    }
}
