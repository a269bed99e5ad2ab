/*
 * Hosts the stock-document preview fragment in an activity, turning NeedsResurrection off at
 * construction.
 */
using Android.App;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
	[Activity()]
	public class PreviewStockDocumentActivity : BaseOperationActivity<PreviewStockDocumentFragment>
	{
		public PreviewStockDocumentActivity()
		{
			NeedsResurrection = false;
		}
		protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			// The base fragment arguments pass through unchanged, with nothing preview-specific
			// added.
			return base.CreateFragmentArguments(viewProxy);
		}
	}
}
