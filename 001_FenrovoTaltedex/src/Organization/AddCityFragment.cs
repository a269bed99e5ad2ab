/*
 * Reads the optional county ID that AddCityActivity put into the fragment arguments and exposes it
 * as a nullable property.
 */
using Android.OS;
using Fenrovo.Taltedex.Presenters.Organization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Organization
{
    public class AddCityFragment : DetailFragment<AddCityPresenter>, IAddCityView
    {
        internal const string SelectedCountyIDKey = "SelectedCountyID";

        protected override void InitializeFromArguments(Bundle args)
        {
            // Get is checked first because GetInt returns 0 for a missing key, which would turn no
            // county into county 0.
            SelectedCountyID = args.Get(SelectedCountyIDKey) == null ? (int?)null : args.GetInt(SelectedCountyIDKey);
        }

        public int? SelectedCountyID { get; set; }
    }
}
