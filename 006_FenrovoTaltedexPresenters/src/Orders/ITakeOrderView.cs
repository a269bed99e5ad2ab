using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    /// <summary>
    /// Order taking screen.
    /// </summary>
    public interface ITakeOrderView : IOperationView
    {
    }
}
