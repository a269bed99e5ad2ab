/*
 * Activity hosting the new asset inventory operation. It adds the proxy's AllowEdit flag to the
 * fragment arguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Operations;

namespace Fenrovo.Taltedex.AssetManagement
{
  [Activity]
  public class MakeNewAssetInventoryActivity : BaseOperationActivity<MakeNewAssetInventoryFragment>
  {
    public MakeNewAssetInventoryActivity()
    {
      NeedsResurrection = false;
    }

    protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
    {
      // The base may return null, so a fresh Bundle is used in that case.
      var args = base.CreateFragmentArguments(viewProxy) ?? new Bundle();
      // Only this proxy type supplies AllowEdit; for any other proxy the fragment falls back to
      // its default of true.
      if (viewProxy is MakeNewAssetInventoryViewProxy p)
        args.PutBoolean(MakeNewAssetInventoryFragment.AllowEditKey, p.AllowEdit);
      return args;
    }
  }
}
