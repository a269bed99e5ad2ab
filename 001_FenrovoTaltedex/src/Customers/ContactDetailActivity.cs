/*
 * Hosts ContactDetailFragment in a dialog-themed activity. The fragment gets an empty bundle for a
 * ContactDetailViewProxy and null for any other proxy, since it reads no arguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Customers
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class ContactDetailActivity : FragmentActivity<ContactDetailFragment>
    {
        protected override Bundle CreateFragmentArguments (IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            var detailViewProxy = viewProxy as ContactDetailViewProxy;
            if (detailViewProxy!=null)
            {
                args = new Bundle();
            }
            return args;
        }
    }
}
