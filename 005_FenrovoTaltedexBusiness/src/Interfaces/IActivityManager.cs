/*
 * Contract for an employee's working days and the visits within them, covering day and visit
 * state, visit start and end, per-visit updates, and the activity timeline of a given day.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.Taltedex.Business.Model.Activities;

namespace Fenrovo.Taltedex.Business.Interfaces {

    public interface IActivityManager {
        EmployeeDay GetLastEmployeeDay();
        /// <summary>
        /// Nullable, so callers must handle the case where no end time is returned.
        /// </summary>
        DateTime? GetLastVisitEndTime();
        int GetUnsynchronizedVisitsCount();
        string GetOpenDayWarning();
        void UpdateEmployeeDays(IEnumerable<EmployeeDay> days);
        IList<DateTime> GetBusinessDays(DateTime startDate, DateTime endDate);
        /// <summary>
        /// Only starting a visit is asynchronous; ending and updating a visit return synchronously.
        /// </summary>
        Task StartVisitAsync(int customerID, bool isControlContext, byte dayID, int planningID, Model.VisitedMask visitedMask);
        void EndVisit(Visit visit);
        void UpdateLastVisitLocation(int customerID, GpsPosition position);
        /// <summary>
        /// The nullable parameter type allows a null nextVisitDate.
        /// </summary>
        void SetNextVisit(Visit visit, DateTime? nextVisitDate);
        void UpdateAgenda(Visit visit, string agenda);
        IList<ActivityInfo> GetActivitiesTimeline(EmployeeDay employeeDay);
        void DeleteActivityInfo(ActivityInfo activityInfo);
    }

}
