/*
 * Detail view contract holding an ActivityInfo and a TimePeriod named as the maximum allowed
 * timeline period.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Activities;

namespace Fenrovo.Taltedex.Presenters.Activities
{
    public interface IEditOtherActivityView : IDetailView
    {
        ActivityInfo ActivityInfo { get; set; }
        TimePeriod MaxAllowedTimelinePeriod { get; set; }
    }
}
