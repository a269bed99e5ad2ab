/*
 * Documents view and tab contract for stock documents that holds stock document types and a flag
 * that gates stock operations.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    public interface IStockDocumentsView : IDocumentsView, ITabView
    {
        StockDocumentTypes StockTypes { get; set; }

        bool AllowStockOperations {get; set; }
    }
}
