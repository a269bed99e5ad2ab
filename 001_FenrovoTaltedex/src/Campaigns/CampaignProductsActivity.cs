/*
 * Hosts the campaign products list in a dialog-themed activity. It turns the view proxy's campaign
 * detail into fragment arguments.
 */
using Android.App;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Campaigns;

namespace Fenrovo.Taltedex.Campaigns
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class CampaignProductsActivity : FragmentActivity<CampaignProductsFragment>
    {
        protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Android.OS.Bundle args = null;
            // For any proxy other than CampaignProductsViewProxy, the result stays null and the
            // fragment gets no arguments.
            var viewProxyTyped = viewProxy as CampaignProductsViewProxy;

            if (viewProxyTyped != null)
            {
                args = new Android.OS.Bundle();
                // Stored as JSON under the key that CampaignProductsFragment reads back, so the
                // two keys must match.
                args.PutString("CampaignDetail", JsonHelper.SerializeObject(viewProxyTyped.CampaignDetail));
            }

            return args;
        }
    }
}
