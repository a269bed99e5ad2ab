/*
 * A presentation task that stops the flow while unconfirmed sales, or returns when isReturn is
 * set, exist. With none it returns true at once. Otherwise it warns the user, opens the sales view
 * limited to unconfirmed documents of that kind, and returns true only if none remain after that
 * view closes.
 */
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Sales;

internal class ValidateUnconfirmedSalesTask: PresentationViewTask
{
	private readonly ISaleManager _saleManager;
	private readonly bool _isReturn;

	public ValidateUnconfirmedSalesTask(IPresentationView view, ISaleManager saleManager, bool isReturn)
		: base(view)
	{
		_saleManager = saleManager;
		_isReturn = isReturn;
	}

	public override async Task<bool> ExecuteAsync()
	{
		if (_saleManager.GetUnconfirmedSalesCount(_isReturn) > 0)
		{
			await View.ShowWarningAsync(_isReturn ? Resources.Sales_UnconfirmedReturnsWarning : Resources.Sales_UnconfirmedSalesWarning);

			using (ISalesView salesView = GetView<ISalesView>())
			{
				salesView.DisplayReturns = _isReturn;
				salesView.ShowDocumentsCategories = false;
				salesView.ShowOnlyUnconfirmedSales = true;
				await View.DisplayPresentationViewAsync(salesView);

				// The count is read again after the view closes, so documents confirmed there are
				// taken into account.
				return _saleManager.GetUnconfirmedSalesCount(_isReturn) == 0;
			}
		}

		return true;
	}
}
