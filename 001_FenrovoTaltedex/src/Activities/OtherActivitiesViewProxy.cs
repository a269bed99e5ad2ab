/*
 * Stands in for the other-activities screen, opening OtherActivitiesActivity with no extra data.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    public class OtherActivitiesViewProxy : ListViewProxy, IOtherActivitiesView
    {
        public OtherActivitiesViewProxy()
            : base(typeof(OtherActivitiesActivity))
        {
        }
    }
}
