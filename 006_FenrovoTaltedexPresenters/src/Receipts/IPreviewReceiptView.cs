using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    /// <summary>
    /// Preview of a receipt.
    /// </summary>
    public interface IPreviewReceiptView : IBaseOperationView
    {
    }
}
