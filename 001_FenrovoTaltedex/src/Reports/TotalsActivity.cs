/*
 * Hosts the totals fragment as a documents activity. It creates an empty argument bundle only when
 * opened through a TotalsViewProxy and passes null for any other proxy.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    [Activity(Label = "@string/TotalsActivityTitle", MainLauncher = false)]
    public class TotalsActivity : DocumentsActivity<TotalsFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle arguments = null;

            if (viewProxy is TotalsViewProxy)
                arguments = new Bundle();

            return arguments;
        }
    }
}
