/*
 * Starts the credit info screen and turns the presentation proxy into the arguments its fragment
 * reads. The selected customer is serialised to a JSON string under the proxy's key.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Reports
{
    [Activity]
    public class CreditInfoActivity : FragmentActivity<CreditInfoFragment>
    {
        /// <summary>
        /// The customer travels as JSON and only when one is selected.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            // Any other proxy type yields null arguments. A matching proxy with no customer yields
            // an empty bundle, so the key is absent rather than holding a null value.
            if (viewProxy is CreditInfoViewProxy proxy)
            {
                args = new Bundle();
                if (proxy.SelectedCustomer != null)
                    args.PutString(CreditInfoViewProxy.SelectedCustomerKey, JsonHelper.SerializeObject(proxy.SelectedCustomer));
            }
            return args;
        }
    }
}
