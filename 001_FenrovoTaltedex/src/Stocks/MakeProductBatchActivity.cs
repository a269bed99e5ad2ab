/*
 * Hosts MakeProductBatchFragment without resurrection, passing an empty argument bundle only when
 * opened through MakeProductBatchViewProxy and null for any other proxy.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using DBResources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Stocks
{
    [Activity]
    public class MakeProductBatchActivity : FragmentActivity<MakeProductBatchFragment>
    {
        public MakeProductBatchActivity()
        {
            NeedsResurrection = false;
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle result = null;

            if (viewProxy is MakeProductBatchViewProxy)
                result = new Bundle();

            return result;
        }
    }
}
