using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Stocks;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
	/// <summary>
	/// Proxy that opens StockDocumentsActivity and carries its settings into the fragment
	/// arguments.
	/// </summary>
	internal class StockDocumentsViewProxy : DocumentsViewProxy, IStockDocumentsView
	{
		#region Constructors
		public StockDocumentsViewProxy() : base(typeof(StockDocumentsActivity))
		{

		}
		#endregion

		#region Properties
		/// <summary>
		/// Copied into the bundle by StockDocumentsActivity.CreateFragmentArguments.
		/// </summary>
		public bool AllowStockOperations { get; set; }
		public StockDocumentTypes StockTypes { get; set; }
		#endregion
	}
}
