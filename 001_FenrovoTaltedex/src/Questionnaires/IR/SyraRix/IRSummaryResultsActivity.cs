/*
 * Hosts the SyraRix summary results fragment in a placeholder layout, enables rotation and passes
 * the questionnaire id array from its proxy into the fragment arguments.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Webkit;
using Java.Interop;
using ZXing;
using ZXing.Mobile;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR.SyraRix;
using Fenrovo.Taltedex.Questionnaires.IR.SyraRix;

namespace Fenrovo.Taltedex.Questionnaires.IR.SyraRix
{
    [Activity]
    public class IRSummaryResultsActivity : FragmentActivity<IRSummaryResultsFragment>
    {
        protected override int ActivityLayoutId => Resource.Layout.coreFragmentPlaceholder;

        /// <summary>
        /// Returns null, not an empty bundle, when the proxy is of another type. The key must match
        /// the one IRSummaryResultsFragment reads.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;

            var proxy = viewProxy as IRSummaryResultsViewProxy;
            if (proxy != null)
            {
                args = new Bundle();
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
