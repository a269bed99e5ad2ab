/*
 * Binds CitiesPresenter to a hierarchy fragment as the ICitiesView, with no members of its own.
 */
using Fenrovo.Taltedex.Presenters.Organization;

using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Organization
{
    public class CitiesFragment : HierarchyFragment<CitiesPresenter>, ICitiesView
    {
    }
}
