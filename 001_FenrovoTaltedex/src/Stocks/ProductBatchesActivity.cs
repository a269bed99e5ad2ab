/*
 * Hosts ProductBatchesFragment and builds its arguments from a ProductBatchesViewProxy. The
 * proxy's settings are packed into a Bundle under the keys that the fragment's
 * InitializeFromArguments reads back, so the key strings must match on both sides.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
    [Activity]
    public class ProductBatchesActivity : BaseOperationActivity<ProductBatchesFragment>
    {
        public ProductBatchesActivity()
        {
            NeedsResurrection = false;
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle extras = base.CreateFragmentArguments(viewProxy);
            if (viewProxy is ProductBatchesViewProxy batchesViewProxy)
            {
                // The base may return null, so a Bundle is created here. Any other proxy type gets
                // the base result unchanged.
                if (extras == null)
                {
                    extras = new Bundle();
                }

                // Enums travel as ints and the fragment casts them back after GetInt.
                extras.PutInt("BatchEditMode", System.Convert.ToInt32(batchesViewProxy.EditMode));
                extras.PutInt("StockUnloadOptions", System.Convert.ToInt32(batchesViewProxy.Options));
                extras.PutBoolean(nameof(ProductBatchesFragment.ShowDamagedQuantity), batchesViewProxy.ShowDamagedQuantity);
                extras.PutBoolean(nameof(ProductBatchesFragment.ShowAvailableQuantity), batchesViewProxy.ShowAvailableQuantity);
                // The key is written only when a value exists; the fragment checks ContainsKey, so
                // MinRQuantity stays null otherwise. ToString and the fragment's Convert.ToDecimal
                // both use the current culture, so "1,5" versus "1.5" must agree on both sides.
                if (batchesViewProxy.MinRQuantity.HasValue)
                {
                    extras.PutString(nameof(ProductBatchesFragment.MinRQuantity),      // Xamarin iOS не поддерживает decimal
                                                    batchesViewProxy.MinRQuantity.Value.ToString());
                }
            }

            return extras;
        }
    }
}
