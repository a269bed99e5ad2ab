/*
 * Lists the product expression elements of the one campaign detail that the view carries.
 * ConfigureView takes the subtitle from View.CampaignDetail, so CampaignDetail must be set before
 * the view is configured; CampaignsPresenter.ShowCampaignDetailProducts does this before showing
 * the view. ProvideListItems fetches the elements through the injected IExpressionManager by the
 * detail's ID and wraps each one in a row item. ApplyFilterCore then narrows the rows by name
 * using the search bar text.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Campaigns;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Presenters.Expressions;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Campaigns
{
    public class CampaignProductsPresenter : ListPresenter<ExpressionElement, ExpressionElementRowItem, ICampaignProductsView>
    {
        readonly IExpressionManager _expressionManager;
        #region Constructors
        public CampaignProductsPresenter(IExpressionManager expressionManager)
        {
            _expressionManager = expressionManager;
        }
        #endregion

        #region Implementation of IPresenter
        public override void ConfigureView()
        {
            View.Title = Resources.Expressions_ProductsSet;
            // CampaignDetail is read here without a null check, so the caller has to assign it
            // before configuration.
            View.Subtitle = View.CampaignDetail.Description; 
            View.DelayLoad = false;
            View.SetSearchMode(SearchMode.Simple);
        }
        #endregion

        #region Implementation of IListPresenter
        protected override BusinessObjectCollection<ExpressionElementRowItem> ProvideListItems()
        {
            // Elements are requested by the campaign detail's ID and used without further
            // filtering at this point.
            var productGroups = _expressionManager.GetCampaignElements(View.CampaignDetail.ID);
            var items = new System.Collections.Generic.List<ExpressionElementRowItem>();
            foreach (var productGroup in productGroups)
                items.Add(new ExpressionElementRowItem(productGroup));

            return new BusinessObjectCollection<ExpressionElementRowItem>(items); 
        }

        protected override void ApplyFilterCore()
        {
            // Matches the search text against the rows' "Name" property, then lets the base class
            // finish its own filter handling.
            Items.ApplyFilter(ExpressionElementRowItem.PropertyContains("Name", View.SearchBarText));
            base.ApplyFilterCore();
        }

        protected override BusinessObjectConnector<ExpressionElement> CreateConnector()
        {
            // Returns no connector, so the rows come from ProvideListItems.
            return null;
        }
        protected override string FormatFooter(long count)
        {
            // The footer picks the singular or plural product text from the resources, depending
            // on the count.
            return Utilities.FormatCount(count, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural, false);
        }
        #endregion
    }
}
