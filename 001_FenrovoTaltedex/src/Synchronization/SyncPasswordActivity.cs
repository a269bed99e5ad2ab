/*
 * Hosts SyncPasswordFragment in a dialog-themed activity. It passes the user name from a
 * SyncPasswordViewProxy to the fragment under the "UserName" key, which the fragment reads back in
 * InitializeFromArguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Synchronization
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class SyncPasswordActivity : FragmentActivity<SyncPasswordFragment>
    {
        #region Overrides of FragmentActivity<SyncPasswordFragment>

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Any proxy that is not a SyncPasswordViewProxy leaves the arguments null.
            Bundle args = null;
            SyncPasswordViewProxy syncPasswordViewProxy = viewProxy as SyncPasswordViewProxy;
            if (syncPasswordViewProxy != null)
            {
                args = new Bundle();
                args.PutString("UserName", syncPasswordViewProxy.UserName);
            }

            return args;
        }
        #endregion
    }
}
