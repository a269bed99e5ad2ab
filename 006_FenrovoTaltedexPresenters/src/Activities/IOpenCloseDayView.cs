/*
 * Detail view contract for a day's open or close step: it holds the OpenCloseDayAction, the
 * EmployeeDay and a TimePeriod, plus two flags, one for saving the day and one for allowing a
 * change of day type.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;

namespace Fenrovo.Taltedex.Presenters.Activities
{
    public interface IOpenCloseDayView: IDetailView
    {
        OpenCloseDayAction Action { get; set; }
        EmployeeDay EmployeeDay { get; set; }
        Boolean ShouldSaveDay { get; set; }
        Boolean CanChangeDayType { get; set; }
        TimePeriod Period { get; set; }
    }
}
