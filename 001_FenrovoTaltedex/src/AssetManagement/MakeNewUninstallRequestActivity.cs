/*
 * Hosts MakeNewUninstallRequestFragment as a dialog-themed activity. It passes the fridge ID, the
 * selected customer ID and the proxy's AllowUpdate flag in the fragment's arguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model.Activities;

namespace Fenrovo.Taltedex.AssetManagement
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class MakeNewUninstallRequestActivity : FragmentActivity<MakeNewUninstallRequestFragment>
    {
        public MakeNewUninstallRequestActivity() : base() { NeedsResurrection = false; }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            MakeNewUninstallRequestViewProxy proxy = viewProxy as MakeNewUninstallRequestViewProxy;
            if (proxy != null)
            {
                args = new Bundle();
                args.PutInt(MakeNewUninstallRequestFragment.FridgeIDKey, proxy.FridgeID);
                args.PutInt(MakeNewUninstallRequestFragment.SelectedCustomerIDKey, proxy.SelectedCustomerID);
                // The literal key "AllowUpdate" has no shared constant, so it must match the
                // string the fragment reads.
                args.PutBoolean("AllowUpdate", proxy.AllowUpdate);
            }
            return args;
        }
    }
}
