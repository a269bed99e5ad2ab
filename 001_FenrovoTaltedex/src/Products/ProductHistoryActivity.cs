/*
 * Hosts ProductHistoryFragment with rotation enabled and passes it the customer and product IDs
 * from a ProductHistoryViewProxy.
 */
using Android.App;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Products
{
    [Activity]
    public class ProductHistoryActivity : FragmentActivity<ProductHistoryFragment>
    {
        #region Base members

        protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Both IDs are copied under the keys that
            // ProductHistoryFragment.InitializeFromArguments reads.
            var historyProxy = viewProxy as ProductHistoryViewProxy;
            var arguments = new Android.OS.Bundle();
            arguments.PutInt("CustomerID", historyProxy.CustomerID);
            arguments.PutInt("ProductID", historyProxy.ProductID);
            return arguments;
        }

        protected override void ConfigureActivity(Android.OS.Bundle savedInstanceState)
        {
            EnableRotation(true);
            base.ConfigureActivity(savedInstanceState);
        }
        #endregion
    }
}
