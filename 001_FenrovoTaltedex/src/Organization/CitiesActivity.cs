/*
 * Hosts CitiesFragment in a hierarchy activity, adding nothing to HierarchyActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Organization
{
    [Activity]
    public class CitiesActivity : HierarchyActivity<CitiesFragment>
    {
    }
}
