/*
 * Binds the order-taking promotions view to the shared operation promotions presenter, passing the
 * operation service through and adding nothing else.
 */
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Orders
{
	public class TakeOrderPromotionsPresenter : OperationPromotionsPresenter<ITakeOrderPromotionsView>
	{
		public TakeOrderPromotionsPresenter(IOperationService operationService)
			: base(operationService)
		{
		}
	}
}
