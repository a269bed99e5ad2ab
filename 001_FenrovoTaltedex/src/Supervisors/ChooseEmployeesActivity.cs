/*
 * Hosts the employee-choosing fragment in an activity and builds its start arguments: an empty
 * bundle only when the view proxy is a ChooseEmployeesViewProxy, and null for any other proxy.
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
    public class ChooseEmployeesActivity : FragmentActivity<ChooseEmployeesFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            if (viewProxy is ChooseEmployeesViewProxy)
            {
                args = new Bundle();
            }
            return args;
        }
    }
}
