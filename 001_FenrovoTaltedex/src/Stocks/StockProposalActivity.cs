/*
 * Hosts StockProposalFragment. Its arguments are an empty Bundle for a StockProposalViewProxy and
 * null for any other proxy; the fragment reads nothing from them.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
    [Activity]
    public class StockProposalActivity : FragmentActivity<StockProposalFragment>
    {
        public StockProposalActivity()
        {
            NeedsResurrection = false;
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle extras = null;
            if (viewProxy is StockProposalViewProxy)
            {
                extras = new Bundle();
            }
            return extras;
        }
    }
}
