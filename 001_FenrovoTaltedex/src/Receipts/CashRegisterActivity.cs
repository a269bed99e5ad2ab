/*
 * Hosts the cash-register fragment in an Android activity. It builds an empty argument bundle only
 * when the opening view proxy is a cash-register proxy.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views.InputMethods;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Receipts;

namespace Fenrovo.Taltedex.Receipts
{
    [Activity(Label = "@string/CashRegisterActivityTitle", MainLauncher = false)]
    public class CashRegisterActivity : FragmentActivity<CashRegisterFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle arguments = null;

            // Any other proxy type leaves the arguments null.
            if (viewProxy is CashRegisterViewProxy)
                arguments = new Bundle();

            return arguments;
        }
    }
}
