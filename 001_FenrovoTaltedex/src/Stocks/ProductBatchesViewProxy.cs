/*
 * Proxy for the product batches view, tied to ProductBatchesActivity. It holds the batch edit
 * mode, stock unload options and quantity filter settings, and each value sits beside a public
 * string constant that can serve as its key.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
   internal class ProductBatchesViewProxy : BaseOperationViewProxy, IProductBatchesView
   {
      public ProductBatchesViewProxy() : base(typeof(ProductBatchesActivity)) {}

      public BatchEditMode EditMode { get; set; }
      public const string BatchEditModeKey = "BatchEditMode";

      public const string StockUnloadOptionsKey = "StockUnloadOptions";
      public StockUnloadOptions Options { get; set; }


      #region Filtering options

      public const string ShowDamagedQuantityKey = "ShowDamagedQuantity";
      public bool ShowAvailableQuantity { get; set; }

      public const string ShowAvailableQuantityKey = "ShowAvailableQuantity";
      public bool ShowDamagedQuantity { get; set; }

      public const string MinRQuantityKey = "MinRQuantity";
      /// <summary>
      /// Nullable, so the minimum can be left unset rather than forced to a number.
      /// </summary>
      public decimal? MinRQuantity { get; set; }

      #endregion
   }
}
