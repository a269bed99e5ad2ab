/*
 * Starts DistributorCustomersFragment, giving it an empty arguments bundle when opened through
 * DistributorCustomersViewProxy and null otherwise. No values from the proxy are put into the
 * bundle.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Organization
{
    [Activity]
    public class DistributorCustomersActivity : FragmentActivity<DistributorCustomersFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;

            var proxy = viewProxy as DistributorCustomersViewProxy;
            if (proxy != null)
            {
                args = new Bundle();
            }

            return args;
        }
    }
}
