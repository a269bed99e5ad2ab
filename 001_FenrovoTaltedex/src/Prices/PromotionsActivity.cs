/*
 * Turns a promotions view proxy into the fragment's argument Bundle: the selection mode is stored
 * as an int and, when a customer is selected, that customer is stored as JSON. Any other proxy
 * type yields a null Bundle. PromotionsFragment reads both values back under the same keys.
 */
using Android.App;
using System;
using Fenrovo.CompactFramework.UI;
using Android.OS;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Prices
{
	[Activity]
    public class PromotionsActivity : FragmentActivity<PromotionsFragment>
    {
        #region Overriden methods    

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle result = null;
            if (viewProxy is PromotionsViewProxy proxy)
            {
                result = new Bundle();
                result.PutInt(PromotionsViewProxy.SelectionModeKey, Convert.ToInt32(proxy.SelectionMode));
                if (proxy.SelectedCustomer != null) result.PutString(PromotionsViewProxy.SelectedCustomerKey, JsonHelper.SerializeObject(proxy.SelectedCustomer));
            }
            return result;
        }
        #endregion
    }
}
