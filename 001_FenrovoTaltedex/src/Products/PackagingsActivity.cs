/*
 * Builds the packaging fragment's arguments from the view proxy that opened this activity.
 */
using Android.App;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Products
{
    [Activity]
    public class PackagingsActivity : FragmentActivity<PackagingFragment>
    {
        #region Base members

        protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Android.OS.Bundle arguments = null;
            var packagingsProxy = viewProxy as PackagingsViewProxy;
            // Any other proxy type leaves the arguments null; otherwise CustomerID is stored under
            // the key that PackagingFragment reads.
            if (packagingsProxy != null)
            {
                arguments = new Android.OS.Bundle();
                arguments.PutInt("CustomerID", packagingsProxy.CustomerID);
            }
            return arguments;
        }

        #endregion
    }
}
