using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    /// <summary>
    /// Preview of a stock document.
    /// </summary>
    public interface IPreviewStockDocumentView : IBaseOperationView
    {
    }
}
