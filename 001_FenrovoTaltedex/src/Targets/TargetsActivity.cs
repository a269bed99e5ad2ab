/*
 * Hosts TargetsFragment in its own layout and forwards the optional customer id from a
 * TargetsViewProxy as a fragment argument.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Targets;

namespace Fenrovo.Taltedex.Targets
{
    [Activity]
    public class TargetsActivity : FragmentActivity<TargetsFragment>
    {
        /// <summary>
        /// Uses its own layout instead of the base activity layout.
        /// </summary>
        protected override int ActivityLayoutId => Resource.Layout.TargetsLayout;

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            if (viewProxy is TargetsViewProxy proxy)
            {
                args = new Bundle();
                //
                if (proxy.CustomerID.HasValue)
                {
                    args.PutInt("CustomerID", proxy.CustomerID.Value);
                }
            }
            return args;
        }
    }
}
