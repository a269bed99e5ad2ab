/*
 * Ties the cities view to CitiesActivity through the type passed to HierarchyViewProxy, and
 * carries no data of its own.
 */
using Android.App;
using Fenrovo.Taltedex.Presenters.Organization;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Organization
{
    public class CitiesViewProxy : HierarchyViewProxy, ICitiesView
    {
        public CitiesViewProxy() : base(typeof(CitiesActivity))
        {
        }
    }
}
