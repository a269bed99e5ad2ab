/*
 * Sale promotions screen; it uses the shared operation promotions logic unchanged and only ties it
 * to the sale promotions view type.
 */
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Sales
{
	public class MakeSalePromotionsPresenter : OperationPromotionsPresenter<IMakeSalePromotionsView>
	{
		public MakeSalePromotionsPresenter(IOperationService operationService)
			: base(operationService)
		{
		}
	}
}
