/*
 * Turns an AddCityViewProxy's optional county into fragment arguments for AddCityFragment. With no
 * county, or with another proxy type, no bundle is made and null is returned.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Organization
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class AddCityActivity : FragmentActivity<AddCityFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            var proxy = viewProxy as AddCityViewProxy;
            if (proxy != null)
            {
                // Only a present ID is stored, so the fragment can tell a missing county from ID
                // 0. For example, county 12 gives a bundle holding 12 under SelectedCountyIDKey.
                if (proxy.SelectedCountyID.HasValue)
                {
                    args = new Bundle();
                    args.PutInt(AddCityFragment.SelectedCountyIDKey, proxy.SelectedCountyID.Value);
                }
            }

            return args;
        }
    }
}
