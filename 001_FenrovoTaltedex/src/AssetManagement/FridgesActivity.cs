/*
 * Activity hosting FridgesFragment. Its fragment-argument override returns the base arguments
 * unchanged.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Documents;

namespace Fenrovo.Taltedex.AssetManagement
{
  [Activity]
  public class FridgesActivity : DocumentsActivity<FridgesFragment>
  {
    protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
    {
      return base.CreateFragmentArguments(viewProxy);
    }
  }
}
