/*
 * Hosts AboutFragment as an activity and passes the fragment no arguments.
 */
using Android.App;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex
{
    [Activity]
    public class AboutActivity : FragmentActivity<AboutFragment>
    {
        protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            return null;
        }
    }
}
