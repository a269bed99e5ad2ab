/*
 * Dashboard tile that shows the employee stock count under the plural product label. PrepareData
 * fetches the count from the stock manager and BindData writes it to the view, so BindData relies
 * on PrepareData having run first.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    public class StocksDashboardPresenter : DashboardViewPresenter
    {
        private int _count;

        public override void PrepareData()
        {
            base.PrepareData();

            _count = GetService<IStockManager>().GetEmployeeStockCount();
        }

        public override void BindData()
        {
            base.BindData();

            ((INavigationItemDashboardView) View).SetInfo(Resources.CommonTexts_ProductPlural, _count.ToString());
        }
    }
}
