using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Presenters.Prices;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Promotions controller for an operation. It works on WorkingHeader and follows the task it
    /// was opened with.
    /// </summary>
    public interface IOperationPromotionsPresenter : IBaseOperationPresenter, IPromotionsHolder
    {
        /// <summary>
        /// Presenterul trebuie sa stie cu ce fel de task se deschide.
        /// </summary>
        /// <param name="operationTask"></param>
        void SetPerformingTask(PerformOperationTask operationTask);

        /// <summary>
        /// Headerul cu care se lucreaza.
        /// </summary>
        UHeader WorkingHeader { get; }
    }
}
