/*
 * Shows the products of one report category in a list whose footer carries the totals. The
 * category arrives as an integer in the arguments and is cast back to the enum. The footer is
 * switched on during widget setup and is filled whenever UpdateTotals is called, one line per
 * non-empty total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Products of one report category, with the totals in the list footer.
    /// </summary>
    public class ReportDetailsFragment : ListFragment<ReportDetailsPresenter>, IReportDetailsView
    {
        protected override void InitializeFromArguments(Bundle args)
        {
            // An absent key reads as 0, which then becomes whichever ReportCategory member has the
            // value 0.
            CurrentReportCategory = (ReportCategory)args.GetInt(ReportDetailsViewProxy.CurrentReportCategoryKey);
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            SelectionMode = SelectionMode.None;
            ListView.HasDividers = true;
            ListView.FooterVisible = true;
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.ReportRowItemView, typeof(ReportDetailRowItemHolder),
                    itemView => new ReportDetailRowItemHolder(itemView))
            };
        }

        public ReportCategory CurrentReportCategory { get; set; }

        /// <summary>
        /// Each total goes on its own footer line; empty ones are left out.
        /// </summary>
        public void UpdateTotals(string formattedCount, string formattedTotalQuantity, string formattedTotalValueWithVAT, string formattedTotalValueWithoutVAT, string formattedTotalWeight)
        {
            // Example: count "5 items", an empty quantity, value "120.00", null and weight "3 kg"
            // give three footer lines, "5 items", "120.00" and "3 kg". The lines always keep this
            // fixed order.
            var lines = new[] { formattedCount, formattedTotalQuantity, formattedTotalValueWithVAT, formattedTotalValueWithoutVAT, formattedTotalWeight }
                .Where(line => !string.IsNullOrEmpty(line));
            // If every total is null or empty, the footer text becomes an empty string and the
            // footer itself stays visible.
            ListView.FooterText = string.Join(System.Environment.NewLine, lines);
        }
    }
}
