/*
 * Hosts the visit summary fragment and passes it the customer ID from its view proxy as fragment
 * arguments.
 */
using Android.App;
using Android.OS;

using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Questionnaires.KPIs
{
    [Activity]
    public class VisitSummaryActivity : FragmentActivity<VisitSummaryFragment>
    {
        protected override int ActivityLayoutId => Resource.Layout.TabFragment_VisitSummary;
    
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;

            // Any other proxy type gives null arguments.
            if(viewProxy is VisitSummaryViewProxy p)
            {
                args = new Bundle();
                // This key has to match the one VisitSummaryFragment reads in
                // InitializeFromArguments.
                args.PutInt("CustomerID", p.CustomerID);
            }
            return args;
        }
    }
}
