/*
 * Hosts the stock documents fragment. It adds the stock-operations flag and the stock types from a
 * StockDocumentsViewProxy to the fragment's arguments, under the fragment's own keys.
 */
using Android.App;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
	[Activity()]
	public class StockDocumentsActivity : DocumentsActivity<StockDocumentsFragment>
	{
		protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			var result = base.CreateFragmentArguments(viewProxy);

			// No bundle is created here, so a null base result leaves the settings unset.
			if (result != null)
			{
				if (viewProxy is StockDocumentsViewProxy stockDocumentsViewProxy)
				{
					result.PutBoolean(StockDocumentsFragment.AllowStockOperationsKey, stockDocumentsViewProxy.AllowStockOperations);
					result.PutInt(StockDocumentsFragment.StockTypesKey, (int)stockDocumentsViewProxy.StockTypes);
				}
			}
			return result;
		}
	}
}
