/*
 * Hosts the campaigns fragment in its own layout and copies the title and optional customer from
 * the view proxy into fragment arguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Campaigns
{
    [Activity]
    public class CampaignsActivity : FragmentActivity<CampaignsFragment>
    {
        protected override int ActivityLayoutId => Resource.Layout.campaigns;

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            var viewProxyTyped = viewProxy as CampaignsViewProxy;

            if (viewProxyTyped != null)
            {
                args = new Bundle();
                args.PutString("Title", viewProxyTyped.Title);
                // Written only when a customer is set. CampaignsFragment uses the missing key to
                // leave CustomerID null, since a Bundle int cannot hold null.
                if (viewProxyTyped.CustomerID.HasValue )
                    args.PutInt("CustomerID", viewProxyTyped.CustomerID.Value);
            }

            return args;
        }
    }
}
