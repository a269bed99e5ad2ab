/*
 * Hosts the asset inventories fragment as an Android activity and passes on unchanged whatever
 * fragment arguments the base documents activity builds from the view proxy.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Documents;

namespace Fenrovo.Taltedex.AssetManagement
{
    [Activity]
    public class AssetInventoriesActivity : DocumentsActivity<AssetInventoriesFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            var args = base.CreateFragmentArguments(viewProxy);

            if (args != null)
            {
            }

            return args;
        }
    }
}
