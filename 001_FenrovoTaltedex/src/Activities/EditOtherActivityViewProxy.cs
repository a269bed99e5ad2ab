/*
 * Stands in for the edit-activity screen, opening EditOtherActivityActivity and carrying the
 * activity info and maximum timeline period that its arguments are built from.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    public class EditOtherActivityViewProxy : DetailViewProxy, IEditOtherActivityView
    {
        public EditOtherActivityViewProxy()
            : base(typeof(EditOtherActivityActivity))
        { }

        public ActivityInfo ActivityInfo { get; set; }
        public TimePeriod MaxAllowedTimelinePeriod { get; set; }
    }
}
