/*
 * Hosts the exchange-rates fragment and turns the proxy's settings into fragment arguments. The
 * context and the optional default entity are written under the keys that
 * ExchangeRatesFragment.InitializeFromArguments reads.
 */
namespace Fenrovo.Taltedex.Prices
{
    using Fenrovo.CompactFramework.UI;
    using Fenrovo.Taltedex.Operations;
    using Android.App;
    using Android.OS;

    [Activity]
    public class ExchangeRatesActivity : BaseOperationActivity<ExchangeRatesFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = base.CreateFragmentArguments(viewProxy);

            if (viewProxy is ExchangeRatesViewProxy proxy)
            {
                // The base class may return no bundle, so one is created only when there is
                // something to store.
                if (args == null)
                    args = new Bundle();

                // The enum is stored as an int and cast back to the enum by the fragment.
                args.PutInt("ExchageRateContext", System.Convert.ToInt32(proxy.ExchageRateContext));
                // The key is left out when no ID is set; the fragment then reads its sentinel
                // default and restores null.
                if (proxy.DefaultEntityID.HasValue)
                    args.PutInt("DefaultEntityID", proxy.DefaultEntityID.Value);
            }

            return args;
        }
    }
}
