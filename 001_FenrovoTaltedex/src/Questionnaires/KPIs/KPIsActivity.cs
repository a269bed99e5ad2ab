/*
 * Hosts KPIsFragment and builds its arguments from a KPIsViewProxy. It passes the customer ID only
 * when one is set, and returns no arguments for any other proxy type.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Questionnaires.KPIs
{
    [Activity]
    public class KPIsActivity : FragmentActivity<KPIsFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle result = null;
            var p = viewProxy as KPIsViewProxy;
            if (p != null)
            {
                result = new Bundle();
                // The key is "CustomerID" through nameof; without a customer the bundle is empty.
                if (p.CustomerID != null)
                    result.PutInt(nameof(p.CustomerID), p.CustomerID.Value);
            }
            return result;
        }
    }
}
