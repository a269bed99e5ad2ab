/*
 * List view proxy for campaign products that opens CampaignProductsActivity. That activity
 * serializes CampaignDetail from this proxy into the fragment's arguments.
 */
using Fenrovo.Taltedex.Business.Model.Campaigns;
using Fenrovo.Taltedex.Presenters.Campaigns;

namespace Fenrovo.Taltedex.Campaigns
{
    public class CampaignProductsViewProxy : CompactFramework.UI.ListViewProxy, ICampaignProductsView
    {
        public CampaignProductsViewProxy()
            : base(typeof(CampaignProductsActivity))
        { }

        public CampaignDetailInfo CampaignDetail { get; set; }
    }
}
