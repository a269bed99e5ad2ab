/*
 * Hosts the stock-document creation fragment in an activity. When the view proxy is a
 * MakeStockDocumentViewProxy, its document type goes into the fragment's argument bundle.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Products;
using Fenrovo.Taltedex.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
	[Activity()]
	public class MakeStockDocumentActivity : BaseOperationActivity<MakeStockDocumentFragment>
	{
		public MakeStockDocumentActivity()
		{
			NeedsResurrection = false;
		}

		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			// A null base result is replaced by an empty bundle, so the document type is stored
			// even when the base supplies no arguments.
			var result = base.CreateFragmentArguments(viewProxy) ?? new Bundle();
			if(viewProxy is MakeStockDocumentViewProxy makeStockDocumentViewProxy)
			{
				var type = makeStockDocumentViewProxy.DocumentType;
				result.PutInt(MakeStockDocumentFragment.DocumentTypeKey, (int)makeStockDocumentViewProxy.DocumentType); ;
			}
			return result;
		}
	}
}
