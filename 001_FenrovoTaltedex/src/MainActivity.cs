/*
 * Hosts MainFragment as the main container activity, passes it no arguments and turns on screen
 * rotation.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex
{
    [Activity]
    public class MainActivity : SmartPartContainerActivity<MainFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            return null;
        }

        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            // Set before the base configuration runs.
            EnableRotation(true);

            base.ConfigureActivity(savedInstanceState);
        }
    }
}
