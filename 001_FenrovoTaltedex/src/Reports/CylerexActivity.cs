using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Hosts the indicator list; CylerexFragment reads nothing from its arguments.
    /// </summary>
    [Activity]
    public class CylerexActivity : FragmentActivity<CylerexFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            if (viewProxy is CylerexViewProxy)
            {
                args = new Bundle();
            }
            return args;
        }
    }
}
