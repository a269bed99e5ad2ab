/*
 * Dialog-themed host for ContactDetailsFragment; it creates an empty bundle only for a
 * ContactDetailsViewProxy and returns null otherwise.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Customers
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class ContactDetailsActivity : FragmentActivity<ContactDetailsFragment>
    {
        protected override Bundle CreateFragmentArguments (IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            if (viewProxy is ContactDetailsViewProxy) {
                args = new Bundle();
            }
            return args;
        }
    }
}
