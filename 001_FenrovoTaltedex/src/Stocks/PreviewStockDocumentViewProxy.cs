/*
 * Proxy for the preview view that gives the base class PreviewStockDocumentActivity as its
 * activity and adds nothing else.
 */
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
	internal class PreviewStockDocumentViewProxy : OperationViewProxy, IPreviewStockDocumentView
	{
		#region Constructors
		public PreviewStockDocumentViewProxy() : base(typeof(PreviewStockDocumentActivity))
		{

		}
		#endregion
	}
}
