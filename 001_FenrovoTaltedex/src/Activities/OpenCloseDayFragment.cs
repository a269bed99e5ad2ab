/*
 * Detail screen for opening or closing a day. It restores the action, the two flags, the period
 * and the employee day from the arguments OpenCloseDayActivity built, and exposes them as settable
 * view members.
 */
using System;
using Android.OS;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    public class OpenCloseDayFragment : DetailFragment<OpenCloseDayPresenter>, IOpenCloseDayView
    {
        internal const string ActionKey = "Action";
        internal const string EmployeeDayKey = "EmployeeDay";
        internal const string ShouldSaveDayKey = "ShouldSaveDay";
        internal const string CanChangeDayTypeKey = "CanChangeDayType";
        internal const string PeriodKey = "Period";

        #region Overriden Methods

        protected override void InitializeFromArguments(Bundle args)
        {
            // Absent keys fall back to defaults, so an empty bundle gives Action Open with
            // ShouldSaveDay and CanChangeDayType both false.
            Action = (OpenCloseDayAction)args.GetInt(ActionKey, (int)OpenCloseDayAction.Open);
            ShouldSaveDay = args.GetBoolean(ShouldSaveDayKey, false);
            CanChangeDayType = args.GetBoolean(CanChangeDayTypeKey, false);
            // Read without a default, so an absent period key hands FromXml a null string.
            Period = TimePeriod.FromXml(args.GetString(PeriodKey));
            EmployeeDay = JsonHelper.DeserializeObject<EmployeeDay>(args.GetString(EmployeeDayKey, null));
        }

        #endregion


        #region IOpenCloseDayView Members
        public OpenCloseDayAction Action { get; set; }
        public EmployeeDay EmployeeDay { get; set; }
        public bool ShouldSaveDay { get; set; }
        public bool CanChangeDayType { get; set; }
        public TimePeriod Period { get; set; }
        #endregion
    }
}
