/*
 * Starts the real-sales screen and hands the fragment the selected customer's ID as an integer
 * argument under the proxy's key.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Reports
{
    [Activity]
    public class RealSalesActivity : FragmentActivity<RealSalesFragment>
    {
        /// <summary>
        /// Only a RealSalesViewProxy gets arguments, the selected customer's ID.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            if (viewProxy is RealSalesViewProxy proxy)
            {
                args = new Bundle();
                // The ID is always written for a matching proxy, so the fragment finds the key
                // even when the ID is 0.
                args.PutInt(RealSalesViewProxy.SelectedCustomerIDKey, proxy.SelectedCustomerID);
            }
            return args;
        }
    }
}
