/*
 * Sale preview screen, reusing the shared operation preview logic unchanged with the sale preview
 * view type.
 */
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Sales
{
	public class PreviewSalePresenter : PreviewOperationPresenter<IPreviewSaleView>
	{
		public PreviewSalePresenter(IOperationService operationService)
			: base(operationService)
		{
		}
	}
}
