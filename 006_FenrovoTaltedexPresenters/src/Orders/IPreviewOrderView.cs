using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    /// <summary>
    /// Preview of an order.
    /// </summary>
    public interface IPreviewOrderView : IPreviewOperationView
    {
    }
}
