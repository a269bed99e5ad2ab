/*
 * Runs a field employee's working day in a local database. It starts and ends customer visits,
 * reshapes the "other activities" timeline around them, fills gaps in the day's activity list and
 * repairs overlapping or open-ended time records. Starting a visit saves a new visit time, updates
 * planning info and cuts short any other activity running at that moment, all in one transaction.
 * It then makes the visit the application's current visit and prepares per-visit data on a
 * background task. Ending a visit closes open times, removes overlaps, updates the customer's
 * last-visit info and other activities, then clears per-visit data and the current visit. The
 * internal static methods take a realContext flag; when it is false they skip transactions and
 * changes to shared application state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Threading.Tasks;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;

namespace Fenrovo.Taltedex.Business.Data
{
  /// <summary>
  /// Implements IActivityManager and works directly against DataContext.Database for raw SQL and
  /// transactions.
  /// </summary>
  internal class ActivityManager : TaltedexManager, IActivityManager
  {
    #region IActivityManager Members

    /// <summary>
    /// Returns the employee day with the latest date, or null when there are no employee days.
    /// </summary>
    public EmployeeDay GetLastEmployeeDay()
    {
      return DiscoverLastEmployeeDay();
    }

    public DateTime? GetLastVisitEndTime()
    {
      // Descending order puts the latest EndTime first, so the scalar read is the most recent
      // visit end.
      return DataContext.Database.ExecuteScalar<DateTime?>("SELECT [EndTime] FROM [_VisitTimes] ORDER BY [EndTime] DESC");
    }

    public string GetOpenDayWarning()
    {
      return FileHelper.SafeReadAllText(Path.Combine(DatabaseManager.GetCurrentDatabaseFolder(), "warning.html"));
    }

    public int GetUnsynchronizedVisitsCount()
    {
      // Rows with a negative ID are treated as unsynchronized (see DeleteActivityInfo), so this
      // counts visits not yet known to the server.
      return DataContext.Database.ExecuteScalar<int>(@"SELECT COUNT(*) FROM [_Visits] WHERE [ID] < 0 ");
    }

    public void UpdateEmployeeDays(IEnumerable<EmployeeDay> days)
    {
      // A null or empty input returns before any transaction is opened.
      if (days.IsNullOrEmpty()) return;

      try
      {
        // All days are saved in one transaction, so a failure on any day rolls back every earlier
        // save and the exception is rethrown.
        DataContext.Database.BeginTransaction();

        foreach (EmployeeDay employeeDay in days)
          EmployeeDay.Save(employeeDay);

        DataContext.Database.CommitTransaction();
      }
      catch (Exception)
      {
        DataContext.Database.RollbackTransaction();
        throw;
      }
    }

    /// <summary>
    /// Returns each date from startDate up to but excluding endDate, skipping Sundays and sometimes
    /// Saturdays. For example, Monday to the next Monday yields six dates if Saturday is planned,
    /// otherwise five.
    /// </summary>
    public IList<DateTime> GetBusinessDays(DateTime startDate, System.DateTime endDate)
    {
      var result = new List<DateTime>();

      // Saturday counts as a business day only if the current planning has at least one planning
      // item whose DayID equals DayOfWeek.Saturday's numeric value.
      int count = DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_PlanningItems] WHERE [PlanningID] = @PlanningID AND [DayID] = " + ((byte)DayOfWeek.Saturday).ToString(),
                                                          DataContext.Database.CreateParameter("PlanningID", System.Data.DbType.Int32, ApplicationContext.Current.CurrentPlanningID));
      var isSaturdayBusinessDay = count > 0;

      // Both bounds are reduced to dates, so times of day are ignored, and a startDate on or after
      // endDate gives an empty list.
      for (DateTime currentTime = startDate.Date; DateTime.Compare(currentTime, endDate.Date) < 0; currentTime = currentTime.AddDays(1))
      {
        if (currentTime.DayOfWeek == DayOfWeek.Sunday) continue;
        if (!isSaturdayBusinessDay && currentTime.DayOfWeek == DayOfWeek.Saturday) continue;

        result.Add(currentTime);
      }

      return result;
    }

    /// <summary>
    /// Runs the internal overload with realContext true, so the visit becomes current and its data
    /// is prepared.
    /// </summary>
    public async Task StartVisitAsync(int customerID, bool isControlContext, byte dayID, int planningID, VisitedMask visitedMask)
    {
      var visit = await StartVisitAsync(customerID, isControlContext, dayID, planningID, visitedMask, true);
      Log.Info((visit != null ? "Created a visit " : "Visit was not created") + "(customerID={0} dayID={1}, planningID={2})", customerID, dayID, planningID);
    }

    public void EndVisit(Visit visit)
    {
      EndVisit(visit, true);
      Log.Info("Visit (customerID={0}) was ended", visit.CustomerID);
    }

    public void UpdateLastVisitLocation(int customerID, GpsPosition position)
    {
      // Only the current employee day's visit for this customer is touched, and nothing happens if
      // it has no visit times.
      var visit = Visit.GetCustomerVisit(customerID, ApplicationContext.Current.CurrentEmployeeDay.ID);
      if (visit != null && visit.VisitTimes.Count > 0)
      {
        // Sorting by EndTime descending puts the latest-ending visit time at index 0, and that is
        // the one whose location is updated.
        visit.VisitTimes.ApplySort(new PropertySortDescriptor("EndTime", SortDirection.Descending));
        var current = visit.VisitTimes[0];
        
        // Coordinates are stored rounded to six decimal places.
        current.Latitude = MathHelper.Round(Convert.ToDecimal(position.Latitude), 6);
        current.Longitude = MathHelper.Round(Convert.ToDecimal(position.Longitude), 6);
        // A NaN accuracy is stored as null; otherwise it is rounded to an int by Convert.ToInt32.
        current.GPSAccuracy = !double.IsNaN(position.Accuracy) ? ((int?)Convert.ToInt32(position.Accuracy)) : null;
        current.GPSTime = position.TimeStamp.LocalDateTime;
        current.GPSProvider = position.Provider;

        VisitTime.Save(current);
      }
    }

    public void SetNextVisit(Visit visit, DateTime? nextVisitDate)
    {
      Guard.ArgumentNull(visit, "visit");

      // Acts when either date is missing or the two differ. When both dates are set and equal,
      // planning info is left alone.
      if (!visit.NextVisit.HasValue || !nextVisitDate.HasValue || DateTime.Compare(visit.NextVisit.Value, nextVisitDate.Value) != 0)
      {
        // The old planning entry is removed before the new one is added, so moving the date does
        // not leave an entry on the old day.
        if( visit.NextVisit.HasValue ) PlanningManager.RemovePlanningInfo(visit.CustomerID, ApplicationContext.Current.CurrentEmployeeInfo.ID, visit.NextVisit.Value);
        if (nextVisitDate.HasValue)    PlanningManager.AddPlanningInfo(visit.CustomerID, ApplicationContext.Current.CurrentEmployeeInfo.ID, nextVisitDate.Value);

        // The new date is only set on the object; this method does not write the visit row.
        visit.NextVisit = nextVisitDate;

        // it could be the current visit, so we keep the reference up-to-date
        if (ApplicationContext.Current.CurrentVisit != null && visit.ID == ApplicationContext.Current.CurrentVisit.ID)
        {
          // When the caller holds a different instance with the same ID as the current visit, the
          // current visit is updated too.
          if( ApplicationContext.Current.CurrentVisit != visit ) ApplicationContext.Current.CurrentVisit.NextVisit = nextVisitDate;
        }
      }
    }

    public void UpdateAgenda(Visit visit, string agenda)
    {
      Guard.ArgumentNull(visit, "visit");

      visit.Agenda = agenda;

      // it could be the current visit, so we keep the reference up-to-date
      if (ApplicationContext.Current.CurrentVisit != null && visit.ID == ApplicationContext.Current.CurrentVisit.ID)
        if (ApplicationContext.Current.CurrentVisit != visit) ApplicationContext.Current.CurrentVisit.Agenda = agenda;

      // Writes only the agenda column and sets _Dirty to true, without saving the rest of the
      // visit.
      DataContext.Database.ExecuteNonQuery(
        @"UPDATE [_Visits] SET [_Dirty] = @Dirty, [Agenda] = @Agenda WHERE [ID] = @ID",
        DataContext.Database.CreateParameter("Dirty", System.Data.DbType.Boolean, true),
        DataContext.Database.CreateParameter("Agenda", System.Data.DbType.String, visit.Agenda),
        DataContext.Database.CreateParameter("ID", System.Data.DbType.Int32, visit.ID));
    }

    /// <summary>
    /// Builds the day's activity list with placeholder activities of the default activity type
    /// filling every gap longer than five minutes, from midnight to 23:59.
    /// </summary>
    public IList<ActivityInfo> GetActivitiesTimeline(EmployeeDay employeeDay)
    {
      // The gap logic compares each item with the end of the one before it, so it treats this list
      // as ordered by start time.
      var list = ActivityInfo.GetByEmployeeDay(employeeDay.ID, ActivityInfoSource.All);
      DateTime dayStart = employeeDay.Date.Date;

      var defaultActivityType = ActivityTypeInfo.GetDefault();
      int? defaultActivityTypeID = (defaultActivityType != null)
        ? (int?)defaultActivityType.ID
        : null;

      // referenceTime is the first minute not yet covered, starting at midnight.
      DateTime referenceTime = dayStart;

      for (var i = 0; i < list.Count; i++)
      {
        var current = list[i];

        // Example: with referenceTime 08:00 and an activity starting at 08:10, a filler from 08:00
        // to 08:09:59 is inserted. A gap of exactly five minutes gets no filler.
        if (referenceTime.AddMinutes(5) < current.StartTime)
        {
          int minutes = Convert.ToInt32(Math.Floor(current.StartTime.TimeOfDay.TotalMinutes));
          var activity = ActivityInfo.CreateEmpty(employeeDay.ID, referenceTime, dayStart.AddMinutes(minutes).AddSeconds(-1), defaultActivityTypeID);
          list.Insert(i, activity);
          // Skips past the inserted filler so the loop moves on from the current activity, not
          // back to it.
          i++;
        }

        // The next gap starts at the minute after the current end, e.g. an end of 09:30:45 gives
        // 09:31.
        referenceTime = dayStart.AddMinutes(1 + Convert.ToInt32(Math.Floor(current.EndTime.TimeOfDay.TotalMinutes)));
      }

      // A trailing filler is added only if more than five minutes remain before 23:59.
      DateTime dayEnd = dayStart.AddHours(23).AddMinutes(59);
      if (referenceTime.AddMinutes(5) < dayEnd)
      {
        var activity = ActivityInfo.CreateEmpty(employeeDay.ID, referenceTime,  dayEnd, defaultActivityTypeID);
        list.Add(activity);
      }

      return list;
    }

    /// <summary>
    /// Only activities of source Other are handled; any other source is left unchanged.
    /// </summary>
    public void DeleteActivityInfo(ActivityInfo activityInfo)
    {
      if (activityInfo.Source == ActivityInfoSource.Other)
      {
        if (activityInfo.ID < 0) // unsynchronized
        {
          // An unsynchronized row is deleted outright.
          DataContext.Database.ExecuteNonQuery(
            OtherActivity.GetDeleteQuery(),
            DataContext.Database.CreateParameter("ID", System.Data.DbType.Int32, activityInfo.ID));
        }
        else // it exists on server
        {
          // A synchronized activity is kept but shrunk to zero length by setting its start to its
          // end.
          var activity = OtherActivity.GetByID(activityInfo.ID);
          activity.StartTime = activity.EndTime;
          OtherActivity.Save(activity);
        }
      }
    }
    #endregion

    #region internal and private methods

    /// <summary>
    /// Reuses the customer's visit for the current employee day, or creates one, and adds a
    /// zero-length visit time at now.
    /// </summary>
    internal static async Task<Visit> StartVisitAsync(int customerID, bool isControlContext, byte dayID, int planningID, VisitedMask visitedMask, bool realContext)
    {
      DateTime now = DateTimeUtils.GetStandardTime(DateTime.Now);
      int employeeDayID = ApplicationContext.Current.CurrentEmployeeDay.ID;

      // last visit (if any)
      var lastVisit = Visit.GetCustomerVisit(customerID, employeeDayID);

      // create a visit
      if (lastVisit == null)
      {
        lastVisit = Visit.CreateNew();
        lastVisit.EmployeeDayID = employeeDayID;
        lastVisit.Date = now;
        lastVisit.CustomerID = customerID;
      }

      VisitTime visitTime = VisitTime.CreateNew();
      visitTime.StartTime = now;
      visitTime.EndTime = now;

      lastVisit.VisitTimes.Add(visitTime);

      // Tracks whether a transaction is still open, so the catch rolls back only before commit and
      // never after PrepareVisitData fails.
      bool inTransaction = false;
      try
      {
        if (realContext)
        {
          DataContext.Database.BeginTransaction();
          inTransaction = true;
        }

        // The saved visit is reassigned from SaveComplete's return value, and that value is what
        // becomes current and is returned.
        lastVisit = Visit.SaveComplete(lastVisit);

        PlanningManager.UpdateCustomerVisitInfo(customerID, dayID, planningID, visitedMask);

        // modify any 'other activities'
        BeginUpdateOtherActivitiesTimeline(employeeDayID, now);

        if (realContext)
        {
          DataContext.Database.CommitTransaction();
          inTransaction = false;

          // The current visit is set before PrepareVisitData runs, because that method reads the
          // customer from it.
          ApplicationContext.Current.CurrentVisit = lastVisit;

          // Exceptions from the background preparation come back through the await and are
          // rethrown after the commit.
          await Task.Run(()=>PrepareVisitData(isControlContext));
        }
      }
      catch (Exception)
      {
        if (inTransaction) DataContext.Database.RollbackTransaction();
        throw;
      }
      finally
      {
        // Cached commands are cleared on success and on failure.
        DataContext.Database.ClearCachedCommands();
      }

      return lastVisit;
    }

    internal static void EndVisit(Visit visit, bool realContext)
    {
      Guard.ArgumentNull(visit, "visit");

      VisitTime[] visitTimes = visit.VisitTimes
        .OrderBy(t => t.StartTime)
        .ToArray();

      // After sorting, the last element has the latest start; a visit with no visit times throws
      // here.
      DateTime visitStartDate = visitTimes[visitTimes.Length - 1].StartTime;
      DateTime visitEndDate = DateTimeUtils.GetStandardTime(DateTime.Now);

      // A visit crossing midnight is capped at 23:59 of its start day, e.g. started 23:40 and
      // ended 00:20 gives an end of 23:59.
      if (visitStartDate.Date != visitEndDate.Date)
      {
        visitEndDate = visitStartDate.Date.AddHours(23).AddMinutes(59);
      }

      // late visits
      foreach (VisitTime visitTime in visit.VisitTimes)
      {
        // Each visit time still in progress ends at the computed visit end.
        if (visitTime.IsInProgress)
          visitTime.EndTime = visitEndDate;
      }

      // update visit times so that there are intervals without an inner overlap
      for (int i = 1; i < visitTimes.Length; i++)
      {
        // Example: 10:00–10:40 followed by 10:30–11:00 becomes 10:00–10:30 and 10:30–11:00.
        if (DateTime.Compare(visitTimes[i - 1].EndTime, visitTimes[i].StartTime) > 0)
          visitTimes[i - 1].EndTime = visitTimes[i].StartTime;
      }

      try
      {
        // Outside a real context the caller owns any transaction, and no rollback is done here.
        if (realContext)
          DataContext.Database.BeginTransaction();

        Visit.SaveComplete(visit);

        // update last visit customer info
        CustomerLastVisitInfo.UpdateLastVisitInfo(visit.CustomerID, visitEndDate);

        // modify any 'other activities'
        EndUpdateOtherActivitiesTimeline(ApplicationContext.Current.CurrentEmployeeDay.ID, visitStartDate, visitEndDate);

        if (realContext)
          DataContext.Database.CommitTransaction();

        if (realContext)
        {
          // Per-visit data and the current visit are cleared only after a successful commit.
          ClearVisitData();
          ApplicationContext.Current.CurrentVisit = null;
        }
      }
      catch
      {
        if (realContext)
          DataContext.Database.RollbackTransaction();
        throw;
      }
      finally
      {
        DataContext.Database.ClearCachedCommands();
      }
    }

    /// <summary>
    /// Repairs the latest employee day's activities so that each ends no later than the next one
    /// starts and none is left open.
    /// </summary>
    internal static void RepairVisitTimes()
    {
      var employeeDay = DiscoverLastEmployeeDay();
      if (employeeDay == null) return; // no data yet

      var allActivities = ActivityInfo.GetByEmployeeDay(employeeDay.ID, ActivityInfoSource.All);
      if (allActivities.Count == 0) return;

      // Example: an in-progress activity followed by one starting at 11:15 gets an end of 11:15.
      for (int i = 1; i < allActivities.Count; i++) // start at the second item
      {
        if (allActivities[i - 1].IsInProgress || DateTime.Compare(allActivities[i - 1].EndTime, allActivities[i].StartTime) > 0)
          allActivities[i - 1].UpdateEndTime(allActivities[i].StartTime);
      }

      // Only the last activity can still be open here, and it is closed at the current standard
      // time.
      if (allActivities[allActivities.Count - 1].IsInProgress)
        allActivities[allActivities.Count - 1].UpdateEndTime(DateTimeUtils.GetStandardTime(DateTime.Now));

      // only update changed records
      if (allActivities.Any(x => x.State == ObjectState.Modified))
      {
        // The two commands are built once and reused, with parameter values set for each modified
        // item.
        var otherCommand = DataContext.Database.CreateSqlStringCommand(
          "UPDATE [_OtherActivities] SET [_Dirty] = 1, [EndTime] = @EndTime WHERE [ID] = @ID");
        // Visit rows are matched by visit ID plus start time, because one visit can have several
        // visit times.
        var visitCommand = DataContext.Database.CreateSqlStringCommand(
          "UPDATE [_VisitTimes] SET [_Dirty] = 1, [EndTime] = @EndTime WHERE [VisitID] = @ID AND [StartTime] = @StartTime");

        DataContext.Database.AddParameter(otherCommand, "ID", DbType.Int32);
        DataContext.Database.AddParameter(otherCommand, "EndTime", DbType.DateTime);

        DataContext.Database.AddParameter(visitCommand, "ID", DbType.Int32);
        DataContext.Database.AddParameter(visitCommand, "EndTime", DbType.DateTime);
        DataContext.Database.AddParameter(visitCommand, "StartTime", DbType.DateTime);

        try
        {
          DataContext.Database.BeginTransaction();
          
          // Only items whose EndTime was changed above are written back.
          foreach (var item in allActivities.Where(x => x.State == ObjectState.Modified))
          {
            switch( item.Source )
            {
              case ActivityInfoSource.Visit:
                visitCommand.Parameters["@ID"].Value = item.ID;
                visitCommand.Parameters["@EndTime"].Value = item.EndTime;
                visitCommand.Parameters["@StartTime"].Value = item.StartTime;
                DataContext.Database.ExecuteNonQuery(visitCommand);
                break;

              case ActivityInfoSource.Other:
                otherCommand.Parameters["@ID"].Value = item.ID;
                otherCommand.Parameters["@EndTime"].Value = item.EndTime;
                DataContext.Database.ExecuteNonQuery(otherCommand);
                break;
            }
          }
          
          DataContext.Database.CommitTransaction();
        }
        catch (Exception)
        {
          DataContext.Database.RollbackTransaction();
          throw;
        }
        finally
        {
          // Both commands are disposed whether the updates commit or fail.
          otherCommand.Dispose();
          visitCommand.Dispose();
        }
      }
    }

    /// <summary>
    /// Cuts any other activity running at currentTime so that it ends there, making room for the
    /// new visit.
    /// </summary>
    static void BeginUpdateOtherActivitiesTimeline(int employeeDayID, DateTime currentTime)
    {
      var list = OtherActivity.GetByEmployeeDay(employeeDayID);
      foreach (var activity in list)
      {
        if (activity.Period.Contains(currentTime))
        {
          activity.EndTime = currentTime;
          OtherActivity.Save(activity);
        }
      }
    }

    /// <summary>
    /// Fits other activities around a finished visit. An activity running at its start ends at the
    /// start, and one running at its end starts at the end. One lying wholly inside the visit is
    /// collapsed to zero length if synchronized, otherwise marked deleted.
    /// </summary>
    static void EndUpdateOtherActivitiesTimeline(int employeeDayID, DateTime visitStartTime, DateTime visitEndTime)
    {
      var list = OtherActivity.GetByEmployeeDay(employeeDayID);
      foreach (var activity in list)
      {
        if (activity.Period.Contains(visitStartTime))
        {
          activity.EndTime = visitStartTime;
        }
        else if (activity.Period.IsContainedBy(visitStartTime, visitEndTime))
        {
          if (activity.IsSynchronized)
            activity.StartTime = activity.EndTime;
          else
            activity.SetDeleted();
        }
        else if (activity.Period.Contains(visitEndTime))
        {
          activity.StartTime = visitEndTime;
        }
        
        // Every activity in the list is saved, including ones no branch changed.
        OtherActivity.Save(activity);
      }
    }

    /// <summary>
    /// The first row of the descending date order is the latest day; null when the table is empty.
    /// </summary>
    static EmployeeDay DiscoverLastEmployeeDay()
    {
      int? id = DataContext.Database.ExecuteScalar<int?>(
        "SELECT [ID] FROM [_EmployeeDays] ORDER BY [Date] DESC");

      return id.HasValue
        ? EmployeeDay.GetByID(id.Value)
        : null;
    }

    /// <summary>
    /// Runs on a background task after the visit is set as current, and every step reads customer
    /// data from that visit.
    /// </summary>
    static void PrepareVisitData(bool isControlContext)
    {
      ExpressionManager.GenerateVisitCustomerExpressions(ApplicationContext.Current.CurrentVisit.CustomerID);

      DocumentManager.PrepareVisitMultimediaDocuments();

      QuestionnaireManager.PrepareVisitQuestionnaires(ApplicationContext.Current.CurrentVisit.CustomerID, isControlContext);

      ProductManager.PrepareVisitProducts();

      PriceManager.PrepareVisitPriceOffers(ApplicationContext.Current.CurrentVisit.CustomerID);

      SurveyManager.PrepareVisitCustomerSurveys();
    }

    /// <summary>
    /// Releases the per-visit data loaded when the visit started; called only after a real visit
    /// ends.
    /// </summary>
    static void ClearVisitData()
    {
      ExpressionManager.ClearVisitCustomerExpressions();

      DocumentManager.ClearVisitMultimediaDocuments();

      ProductManager.ClearVisitProducts();

      PriceManager.ClearVisitPriceOffers();

      QuestionnaireManager.ClearVisitQuestionnaire();
    }

    #endregion
  }
}
