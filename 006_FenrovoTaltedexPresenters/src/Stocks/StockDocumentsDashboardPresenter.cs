/*
 * Shows the number of available stock notes on a dashboard tile. PrepareData asks the stock
 * manager for the count and stores it in _count. BindData, which must run afterwards, writes that
 * count to the view.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
	public class StockDocumentsDashboardPresenter
		: DashboardViewPresenter
	{
		private int _count;

		public override void PrepareData()
		{
			base.PrepareData();
			var stockManager = GetService<IStockManager>();
			_count = stockManager.GetAvailableStockNotesCount();
		}

		public override void BindData()
		{
			base.BindData();
			var view = View as INavigationItemDashboardView;
			view.SetInfo(Resources.StockDocuments_StockNotes, _count.ToString());
		}
	}
}
