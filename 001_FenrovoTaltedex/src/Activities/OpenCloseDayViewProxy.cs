/*
 * Stands in for the open/close-day screen, opening OpenCloseDayActivity. Its five members are the
 * ones the activity copies into the fragment's arguments, with EmployeeDay skipped when null.
 */
using System;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    public class OpenCloseDayViewProxy : DetailViewProxy, IOpenCloseDayView
    {
        public OpenCloseDayViewProxy()
            : base(typeof(OpenCloseDayActivity))
        { }


        public OpenCloseDayAction Action { get; set; }
        public EmployeeDay EmployeeDay { get; set; }
        public bool ShouldSaveDay { get; set; }
        public bool CanChangeDayType { get; set; }
        public TimePeriod Period { get; set; }

    }
}
