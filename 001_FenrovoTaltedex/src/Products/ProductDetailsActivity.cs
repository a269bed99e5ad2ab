/*
 * Hosts ProductDetailsFragment in its own activity layout and turns a ProductDetailsViewProxy into
 * the fragment's argument Bundle.
 */
using Android.App;
using Android.Content.PM;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Products
{
    [Activity]
    public class ProductDetailsActivity : FragmentActivity<ProductDetailsFragment>
    {
        #region Base members

        protected override int ActivityLayoutId => Resource.Layout.ProductDetailsActivity;

        protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Android.OS.Bundle arguments = null;
            var productDetailsProxy = viewProxy as ProductDetailsViewProxy;
            if (productDetailsProxy != null)
            {
                arguments = new Android.OS.Bundle();
                arguments.PutInt("ProductID", productDetailsProxy.ProductID);
                // CustomerID is written only when it has a value, so ProductDetailsFragment can
                // test ContainsKey and restore null; writing 0 instead would be read back as
                // customer 0.
                if(productDetailsProxy.CustomerID.HasValue)
                    arguments.PutInt("CustomerID", productDetailsProxy.CustomerID.Value);
                arguments.PutBoolean("ShouldDisplayDiscounts", productDetailsProxy.ShouldDisplayDiscounts);
            }
            return arguments;
        }
        #endregion
    }
}
