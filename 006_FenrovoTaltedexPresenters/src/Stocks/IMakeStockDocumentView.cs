/*
 * Operation view contract for a stock document of a given type, whose toolbar is configured from
 * the available and current stock filters.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    public interface IMakeStockDocumentView : IBaseOperationView
    {
        StockDocumentTypes DocumentType { get; set; }

        void ConfigureFiltersToolbar(StockProductFilters availableFilters, StockProductFilters productFilters);
    }
}
