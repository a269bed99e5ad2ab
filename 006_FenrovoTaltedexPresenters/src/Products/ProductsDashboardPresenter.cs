/*
 * Shows the count of Vandable products on a dashboard tile. PrepareData asks IProductManager for
 * the count and keeps it in _count. BindData then writes it to the view with its label, so
 * PrepareData must run first or the tile shows 0.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Products
{
    public class ProductsDashboardPresenter : DashboardViewPresenter
    {
        #region Fields

        private int _count;

        #endregion

        #region ViewPresenter overrides

        public override void PrepareData()
        {
            base.PrepareData();
            _count = GetService<IProductManager>().GetProductsCount(ProductType.Vandable);
        }

        /// <summary>
        /// The view is cast to INavigationItemDashboardView, so any other view type throws
        /// InvalidCastException here.
        /// </summary>
        public override void BindData()
        {
            base.BindData();
            ((INavigationItemDashboardView)View).SetInfo(Resources.Products_Vandable, _count.ToString());
        }

        #endregion
    }
}
