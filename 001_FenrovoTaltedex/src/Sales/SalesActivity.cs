/*
 * Hosts a SalesFragment as a documents activity. When it builds the fragment's argument bundle, it
 * adds three sales filter flags taken from a SalesViewProxy.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
	[Activity]
	public class SalesActivity : DocumentsActivity<SalesFragment>
	{
    protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
    {
      Bundle args = base.CreateFragmentArguments(viewProxy);
      // The flags are added only when the base returns a bundle and the proxy is a SalesViewProxy.
      // Otherwise the bundle is returned unchanged. The key strings must match those read in
      // SalesFragment.InitializeFromArguments.
      if (args != null)
      {
        if (viewProxy is SalesViewProxy viewproxy)
        {
          args.PutBoolean("DisplayReturns", viewproxy.DisplayReturns);
          args.PutBoolean("ShowOnlyPendingSales", viewproxy.ShowOnlyPendingSales);
          args.PutBoolean("ShowOnlyUnconfirmedSales", viewproxy.ShowOnlyUnconfirmedSales);
        }
      }
      return args;
    }
  }
}
