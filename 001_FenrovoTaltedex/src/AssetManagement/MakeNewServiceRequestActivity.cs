/*
 * Hosts MakeNewServiceRequestFragment as a dialog-themed activity. It copies the fridge ID and
 * selected customer ID from a MakeNewServiceRequestViewProxy into the fragment's arguments.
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
    public class MakeNewServiceRequestActivity : FragmentActivity<MakeNewServiceRequestFragment>
    {
        public MakeNewServiceRequestActivity() : base() { NeedsResurrection = false; }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            MakeNewServiceRequestViewProxy proxy = viewProxy as MakeNewServiceRequestViewProxy;
            // Both IDs are always written for this proxy type, so the fragment finds both keys;
            // any other proxy leaves the arguments null.
            if (proxy != null)
            {
                args = new Bundle();
                args.PutInt(MakeNewServiceRequestFragment.FridgeIDKey, proxy.FridgeID);
                args.PutInt(MakeNewServiceRequestFragment.SelectedCustomerIDKey, proxy.SelectedCustomerID);
            }
            return args;
        }
    }
}
