/*
 * Activity that hosts the read-only receipt preview fragment. Back navigation is routed to the
 * predefined Cancel button.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;

using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Receipts;

namespace Fenrovo.Taltedex.Receipts
{
    [Activity]
    public class PreviewReceiptActivity : BaseOperationActivity<PreviewReceiptFragment>
    {
        public PreviewReceiptActivity()
        {
            // The flag is cleared before any configuration runs, so it holds from construction on.
            NeedsResurrection = false;
        }

        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            base.ConfigureActivity(savedInstanceState);

            // Pressing back acts like the Cancel button, matching the fragment's default close
            // result.
            SetBackNavigationButton(PredefinedButtons.Cancel);
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            return base.CreateFragmentArguments(viewProxy);
        }
    }
}
