using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    /// <summary>
    /// Product of the order being taken.
    /// </summary>
    public interface ITakeOrderProductView : IOperationProductView
    {
    }
}
