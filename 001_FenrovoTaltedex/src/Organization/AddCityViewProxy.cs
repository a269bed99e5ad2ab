/*
 * Carries the optional county ID for the add-city view and passes AddCityActivity to its base,
 * which copies the ID into fragment arguments.
 */
using Android.App;
using Fenrovo.Taltedex.Presenters.Organization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Organization
{
    public class AddCityViewProxy : DetailViewProxy, IAddCityView
    {
        public AddCityViewProxy() 
            : base(typeof(AddCityActivity))
        {
        }

        public int? SelectedCountyID { get; set; }
    }
}
