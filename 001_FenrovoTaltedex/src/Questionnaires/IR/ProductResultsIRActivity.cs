/*
 * Hosts the product recognition results fragment in a placeholder layout, turns rotation on, and
 * copies the questionnaire id array from its view proxy into the fragment arguments.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Webkit;
using Java.Interop;
using ZXing;
using ZXing.Mobile;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    [Activity]
    public class ProductResultsIRActivity : FragmentActivity<ProductResultsIRFragment>
    {
        protected override int ActivityLayoutId => Resource.Layout.coreFragmentPlaceholder;

        /// <summary>
        /// Always returns a bundle, which stays empty when the proxy is of another type. The key
        /// must match the one ProductResultsIRFragment reads.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = new Bundle();

            var proxy = viewProxy as ProductResultsIRViewProxy;
            if (proxy != null)
            {
                args.PutIntArray("IRQuestionnaires", proxy.IRQuestionnaires);
            }

            return args;
        }

        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            EnableRotation(true);

            base.ConfigureActivity(savedInstanceState);
        }
    }
}
