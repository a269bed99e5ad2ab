using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    /// <summary>
    /// Promotions of the order being taken.
    /// </summary>
    public interface ITakeOrderPromotionsView : IOperationPromotionsView
    {
    }
}
