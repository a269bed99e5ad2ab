/*
 * Lists report totals with report row holders that share the fragment's presenter. Selection is
 * disabled, and clicking a row does not open a document.
 */
using Android.OS;
using Android.Views;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    public class TotalsFragment : DocumentsFragment<TotalsPresenter>, ITotalsView
    {
        public TotalsFragment()
        {
            // Set in the constructor, before the widgets are initialized.
            ShowDocumentOnRowClick = false;
        }

        /// <summary>
        /// There is nothing to read, because TotalsActivity sends either an empty bundle or none.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            SelectionMode = SelectionMode.Disabled;
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.ReportRowItemView, typeof(ReportRowItemHolder),
                    itemView => new ReportRowItemHolder(itemView, Presenter))
            };
        }
    }
}
