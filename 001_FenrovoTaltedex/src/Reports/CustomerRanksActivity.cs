using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Reports
{
    [Activity]
    public class CustomerRanksActivity : FragmentActivity<CustomerRanksFragment>
    {
        /// <summary>
        /// Only a CustomerRanksViewProxy gets an empty argument bundle; any other proxy yields
        /// null.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            if (viewProxy is CustomerRanksViewProxy)
            {
                args = new Bundle();
            }
            return args;
        }
    }
}
