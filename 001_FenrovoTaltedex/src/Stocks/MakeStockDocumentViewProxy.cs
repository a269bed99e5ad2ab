/*
 * Implements the stock document view without any UI. It passes MakeStockDocumentActivity's type to
 * its base, keeps DocumentType as a plain property and ignores filter toolbar configuration.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
    internal class MakeStockDocumentViewProxy : OperationViewProxy, IMakeStockDocumentView
    {
        public MakeStockDocumentViewProxy()
           : base(typeof(MakeStockDocumentActivity))
        {
        }

        public StockDocumentTypes DocumentType { get; set; }

        public void ConfigureFiltersToolbar(StockProductFilters availableFilters, StockProductFilters productFilters)
        {
        }
    }
}
