/*
 * Hosts MakeReceiptFragment in the shared operation activity and passes the sale identifier from a
 * MakeReceiptViewProxy into the fragment's arguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Operations;

namespace Fenrovo.Taltedex.Receipts
{
    [Activity]
    public class MakeReceiptActivity : BaseOperationActivity<MakeReceiptFragment>
    {
        public MakeReceiptActivity()
        {
            NeedsResurrection = false;
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = base.CreateFragmentArguments(viewProxy);
            if (args != null)
            {
                if (viewProxy is MakeReceiptViewProxy mvp)
                {
                    // With no SaleID, or with another proxy type, the "SaleID" key is left out of
                    // the bundle. A null bundle from the base is returned unchanged.
                    if (mvp.SaleID.HasValue) args.PutInt("SaleID", mvp.SaleID.Value);
                }
            }
            return args;
        }
    }
}
