/*
 * Hosts SyncProfilesFragment in a dialog-themed activity and turns the caller's
 * SyncProfilesViewProxy into the fragment's startup arguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Synchronization
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class SyncProfilesActivity : FragmentActivity<SyncProfilesFragment>
    {
        protected override Bundle CreateFragmentArguments(Fenrovo.CompactFramework.UI.IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            SyncProfilesViewProxy proxy = viewProxy as SyncProfilesViewProxy;
            // Any other proxy type yields a null bundle. The keys match those read by
            // SyncProfilesFragment.InitializeFromArguments.
            if (proxy != null)
            {
                args = new Bundle();
                args.PutBoolean("SingleProfile", proxy.SingleProfile);
                args.PutBoolean("ActivateAddMode", proxy.ActivateAddMode);
            }
            return args;
        }
    }
}
