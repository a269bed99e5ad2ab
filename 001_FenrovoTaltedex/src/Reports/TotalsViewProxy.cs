/*
 * Documents view proxy for the totals view; passing TotalsActivity to the base names the activity
 * it opens.
 */
using Android.OS;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    internal class TotalsViewProxy : DocumentsViewProxy, ITotalsView
    {
        public TotalsViewProxy()
            : base(typeof(TotalsActivity))
        {
        }
    }
}
