using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    /// <summary>
    /// Preview of a sale.
    /// </summary>
    public interface IPreviewSaleView : IPreviewOperationView
    {
    }
}
