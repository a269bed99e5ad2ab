/*
 * Lists the products of one campaign detail. The detail arrives as JSON in the fragment arguments
 * and is exposed through CampaignDetail, a member of the view contract. Every row uses the shared
 * expression element holder set to product mode.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Campaigns;
using Fenrovo.Taltedex.Expressions;
using Fenrovo.Taltedex.Presenters.Campaigns;

namespace Fenrovo.Taltedex.Campaigns
{
    public class CampaignProductsFragment : ListFragment<CampaignProductsPresenter>, ICampaignProductsView
    {
        public CampaignDetailInfo CampaignDetail { get; set; }

        protected override void InitializeFromArguments(Android.OS.Bundle args)
        {
            // Expects the key written by CampaignProductsActivity, which is set only when that
            // activity was given a CampaignProductsViewProxy.
            CampaignDetail = JsonHelper.DeserializeObject<CampaignDetailInfo>(args.GetString("CampaignDetail"));
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.product_list_row,
                    typeof(ExpressionElementRowItemHolder))
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, Android.Views.View rowView)
        {
            // Only one row layout is declared, so rowInfo is not checked and rows render as
            // product expression elements.
            return new ExpressionElementRowItemHolder(rowView, ExpressionType.Products);
        }
    }
}
