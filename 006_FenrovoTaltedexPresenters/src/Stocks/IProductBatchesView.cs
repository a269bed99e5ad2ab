/*
 * Edit mode enum and operation view contract for product batches, with stock-unload options,
 * visibility flags for damaged and available quantities, and a nullable MinRQuantity.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    /// <summary>
    /// None is 0, which makes it the default.
    /// </summary>
    public enum BatchEditMode
    {
        None,
        StockUnload,
        StockAdjustment,
        Sale,
        Return
    }

    public interface IProductBatchesView : IBaseOperationView
    {
        BatchEditMode  EditMode { get; set; }
        
        StockUnloadOptions Options { get; set; }

        bool ShowDamagedQuantity { get; set; }

        bool ShowAvailableQuantity { get; set; }

        decimal? MinRQuantity { get; set; }
    }
}
