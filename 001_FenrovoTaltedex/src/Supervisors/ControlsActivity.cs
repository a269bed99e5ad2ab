/*
 * Hosts the controls fragment in an activity. Its fragment arguments are an empty bundle when the
 * proxy is a ControlsViewProxy and null for any other proxy.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Fenrovo.Taltedex.Common;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Supervisors
{
    [Activity]
    public class ControlsActivity : FragmentActivity<ControlsFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            if (viewProxy is ControlsViewProxy)
            {
                args = new Bundle();
            }
            return args;
        }
    }
}
