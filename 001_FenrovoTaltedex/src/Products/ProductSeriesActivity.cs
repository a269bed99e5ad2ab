/*
 * Hosts ProductSeriesFragment in an activity with resurrection off, and always gives the fragment
 * a Bundle, creating an empty one when the base returns null.
 */
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Operations;

namespace Fenrovo.Taltedex.Products
{
    [Android.App.Activity()]
    public class ProductSeriesActivity : BaseOperationActivity<ProductSeriesFragment>
    {
        public ProductSeriesActivity() : base()
        {
            NeedsResurrection = false;
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            return (base.CreateFragmentArguments(viewProxy) ?? new Bundle());
        }
    }
}
