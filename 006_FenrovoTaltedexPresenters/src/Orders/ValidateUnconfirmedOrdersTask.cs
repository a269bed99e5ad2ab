/*
 * When the order manager reports any unconfirmed orders, asks the user whether to review them; on
 * Yes, opens the orders view showing only unconfirmed orders, without document categories. The
 * task returns true in every case, whatever the count or the answer.
 */
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.Presentation;
using System;
using System.Threading.Tasks;

namespace Fenrovo.Taltedex.Presenters.Orders
{
	class ValidateUnconfirmedOrdersTask : PresentationViewTask
	{
		private readonly IOrderManager _orderManager;

		public ValidateUnconfirmedOrdersTask(IPresentationView view, IOrderManager orderManager) 
			: base(view)
		{
			_orderManager = orderManager;
		}

		public override async Task<bool> ExecuteAsync()
		{
			bool result = _orderManager.GetUnconfirmedOrdersCount() > 0;
			if (result)
			{
				result = (await View.ShowYesNoQuestionAsync(Resources.Orders_UnconfirmedOrdersQuestion)) == ViewResult.Yes;
			}

			if (result)
			{
				using (var view = GetView<IOrdersView>())
				{
					view.ShowOnlyUnconfirmedOrders = true;
					view.ShowDocumentsCategories = false;
					await View.DisplayPresentationViewAsync(view);
				}
			}
			return true;
		}
	}
}
