/*
 * Hosts ProductsFragment with rotation enabled. It packs the products proxy's title and optional
 * selected customer into the fragment's arguments.
 */
using Android.OS;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Products
{
    [Android.App.ActivityAttribute()]
    public class ProductsActivity : FragmentActivity<ProductsFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Any proxy other than ProductsViewProxy yields null arguments. The keys Title and
            // SelectedCustomer must match those read in ProductsFragment.InitializeFromArguments.
            // The customer is sent as JSON and left out when null.
            Bundle fragmentArgs = null;
            if (viewProxy is ProductsViewProxy proxy)
            {
                fragmentArgs = new Bundle();

                fragmentArgs.PutString("Title", proxy.Title);
                if (proxy.SelectedCustomer != null)
                {
                    fragmentArgs.PutString("SelectedCustomer", JsonHelper.SerializeObject<CustomerRowItem>(proxy.SelectedCustomer));
                }
            }

            return fragmentArgs;
        }

        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            EnableRotation(true);
            base.ConfigureActivity(savedInstanceState);
        }
    }
}
