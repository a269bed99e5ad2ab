/*
 * List view contract bound to one read-write CampaignDetailInfo.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Campaigns;

namespace Fenrovo.Taltedex.Presenters.Campaigns
{
    public interface ICampaignProductsView : IListView
    {
        CampaignDetailInfo CampaignDetail { get; set; }
    }
}
