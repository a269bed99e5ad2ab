using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Prices;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Controller for the product screen opened inside an operation; it also handles that product's
    /// discounts.
    /// </summary>
    public interface IOperationProductPresenter : IBaseOperationPresenter, IDiscountsHolder
    {
        /// <summary>
        /// Presenterul trebuie sa stie cu ce fel de task se deschide.
        /// KeepVisible, sau AddProducts.
        /// </summary>
        /// <param name="operationTask"></param>
        void SetPerformingTask(PerformOperationTask operationTask);
        /// <summary>
        /// True once a value for the product has changed in this screen, so the caller can tell
        /// whether anything needs saving.
        /// </summary>
        bool IsProductModified { get; }
        /// <summary>
        /// The property is named by string; the returned ValidatedValue carries the value that was
        /// accepted or the reason it was rejected.
        /// </summary>
        Task<ValidatedValue> ValidateProposedValue(string propertyName, object proposedValue);
    }
}
