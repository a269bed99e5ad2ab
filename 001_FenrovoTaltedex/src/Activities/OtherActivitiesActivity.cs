/*
 * Opens the other-activities list fragment without arguments; the fragment's
 * InitializeFromArguments reads none.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Activities
{
    [Activity]
    public class OtherActivitiesActivity : FragmentActivity<OtherActivitiesFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            return null;
        }
    }
}
