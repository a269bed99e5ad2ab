using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    /// <summary>
    /// Product of the sale being made.
    /// </summary>
    public interface IMakeSaleProductView : IOperationProductView
    {
    }
}
