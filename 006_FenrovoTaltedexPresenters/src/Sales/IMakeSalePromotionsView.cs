using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    /// <summary>
    /// Promotions of the sale being made.
    /// </summary>
    public interface IMakeSalePromotionsView : IOperationPromotionsView
    {
    }
}
