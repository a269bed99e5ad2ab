/*
 * Hosts ProductsCollectQRFragment and turns a ProductsCollectQRViewProxy into the fragment's
 * argument bundle. ProductsCollectQRFragment.InitializeFromArguments reads the bundle back under
 * the same nameof keys.
 */
using Android.App;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    [Activity]
    public class ProductsCollectQRActivity : FragmentActivity<ProductsCollectQRFragment>
    {
	    protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
	    {
		    // Any other proxy type yields null arguments.
		    Android.OS.Bundle args = null;
		    if (viewProxy is ProductsCollectQRViewProxy proxy)
		    {
			    args = new Android.OS.Bundle();

			    args.PutString(nameof(ProductsCollectQRViewProxy.Title), proxy.Title);
			    if (proxy.SelectedCustomer != null)
	            {
				    // The customer goes in as a JSON string, and no key is written when it is
				    // null.
				    args.PutString(nameof(ProductsCollectQRViewProxy.SelectedCustomer), JsonHelper.SerializeObject(proxy.SelectedCustomer));
	            }
			    if (proxy.ProductInfoResultIDs != null)
			    {
				    // With no IDs key, the fragment sets its ProductInfoResultIDs to null.
				    args.PutIntArray(nameof(ProductsCollectQRViewProxy.ProductInfoResultIDs), proxy.ProductInfoResultIDs);
			    }
                // Both flags are written whenever a proxy is given, so the fragment's defaults
                // (read-only true, history false) apply only to bundles built elsewhere.
                args.PutBoolean(nameof(ProductsCollectQRViewProxy.IsReadOnly), proxy.IsReadOnly);
                args.PutBoolean(nameof(ProductsCollectQRViewProxy.IsHistory), proxy.IsHistory);
		    }

		    return args;
	    }
    }
}
