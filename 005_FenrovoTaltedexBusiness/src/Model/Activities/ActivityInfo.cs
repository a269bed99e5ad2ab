using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Activities
{
    /// <summary>
    /// Represents a descriptor of an activity.
    /// </summary>
    public class ActivityInfo : TaltedexBusinessObject<ActivityInfo>
    {
        /// <summary>
        /// Undefined marks Period as not yet built; the getter builds it lazily from the start and
        /// end times.
        /// </summary>
        private TimePeriod _period = TimePeriod.Undefined;
        private int _employeeDayID;
        private DateTime _startTime;
        private DateTime _endTime;
        private int? _activityTypeID;
        private string _answer;
        private int? _customerID;

        /// <summary>
        /// Gets a value of the <see cref="EmployeeDayID"/> property.
        /// </summary>
        public const string EmployeeDayIDProperty = "EmployeeDayID";

        /// <summary>
        /// Prevents creating instances of this type.
        /// </summary>
        private ActivityInfo()
        {
        }

        /// <summary>
        /// Prevents creating instances of this type.
        /// </summary>
        private ActivityInfo(ActivityInfoSource source)
        {
            this.Source = source;
        }

        /// <summary>
        /// Gets the source of the activity.
        /// </summary>
        public ActivityInfoSource Source { get; private set; }

        /// <summary>
        /// Gets the identifier of the employee day.
        /// </summary>
        public int EmployeeDayID
        {
            get
            {
                return this._employeeDayID;
            }
        }

        /// <summary>
        /// Gets time period of the activity.
        /// </summary>
        public TimePeriod Period
        {
            get
            {
                if (this._period == TimePeriod.Undefined)
                {
                    // The period is cached, so any change to the start or end time must reset
                    // _period to Undefined.
                    this._period = new TimePeriod(this._startTime, this._endTime, TimePeriodKind.DateTime);
                }
                return this._period;
            }
        }


        /// <summary>
        /// Gets start time of the activity.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return this._startTime;
            }
        }

        /// <summary>
        /// Gets end time of the activity.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return this._endTime;
            }
        }

        /// <summary>
        /// Gets the value that indicates whether the activity is in progress.
        /// </summary>
        public bool IsInProgress
        {
            get
            {
                // Equal start and end mark an activity that is still running, not one of zero
                // length.
                return DateTime.Compare(this._startTime, this._endTime) == 0;
            }
        }


        /// <summary>
        /// Gets the descriptor of the activity type instance, if any.
        /// </summary>
        public ActivityTypeInfo ActivityType
        {
            get
            {
                if (!this._activityTypeID.HasValue)
                {
                    return null;
                }
                // Every read goes to the database; callers in loops should keep the result.
                return ActivityTypeInfo.GetByID(this._activityTypeID.Value);
            }
        }


        /// <summary>
        /// Gets the answer recorded for this activity, if any.
        /// </summary>
        public string Answer
        {
            get
            {
                return this._answer;
            }
        }

        /// <summary>
        /// Gets the ID of the customer for which the activity was recorded, if any.
        /// </summary>
        public Int32? CustomerID
        {
            get
            {
                return this._customerID;
            }
        }


        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            writer.WritePropertyObject("Source", this.Source);
            // The field names serve as JSON keys, so renaming a field changes the synchronized
            // format and OnReadJson must match.
            writer.WritePropertyValue(nameof(_employeeDayID), this._employeeDayID, default(int));
            writer.WritePropertyValue(nameof(_startTime), this._startTime, default(DateTime));
            writer.WritePropertyValue(nameof(_endTime), this._endTime, default(DateTime));
            writer.WritePropertyValue(nameof(_activityTypeID), this._activityTypeID, default(int?));
            writer.WritePropertyValue(nameof(_answer), this._answer, default(string));
            writer.WritePropertyValue(nameof(_customerID), this._customerID, default(int?));
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(this.Source):
                    // Source is set only when the value reads successfully; otherwise the one
                    // given at construction stays.
                    if (reader.TryReadPropertyValue(out ActivityInfoSource _source))
                    {
                        this.Source = _source;
                    }
                    return;
                case nameof(_employeeDayID):
                    reader.ReadPropertyValue(ref _employeeDayID);
                    return;
                case nameof(_startTime):
                    reader.ReadPropertyValue(ref _startTime);
                    return;
                case nameof(_endTime):
                    reader.ReadPropertyValue(ref _endTime);
                    return;
                case nameof(_activityTypeID):
                    reader.ReadPropertyValue(ref _activityTypeID);
                    return;
                case nameof(_answer):
                    reader.ReadPropertyValue(ref _answer);
                    return;
                case nameof(_customerID):
                    reader.ReadPropertyValue(ref _customerID);
                    return;
            }
            // Names not handled here go to the base class, which reads the shared properties.
            base.OnReadJson(reader, currentProperty);
        }





        #region Internal methods

        /// <summary>
        /// Updates the end time of the activity.
        /// </summary>
        /// <param name="endTime">The end time of the activity.</param>
        internal void UpdateEndTime(DateTime endTime)
        {
            this._endTime = endTime;
            // The cached period is reset so Period is rebuilt with the new end time.
            _period = TimePeriod.Undefined;
            // The object is marked modified so the new end time is saved and synchronized.
            base.SetModified();
        }

        #endregion



        #region Public methods

        /// <summary>
        /// Creates a new instance of the <see cref="ActivityInfo"/> class without record in the database.
        /// </summary>
        /// <param name="employeeDayID">The ID of the EmployeeDay item.</param>
        /// <param name="startTime">The start time of the activity.</param>
        /// <param name="endTime">The end time of the activity.</param>
        /// <param name="activityTypeID">The ID of the <see cref="ActivityTypeInfo"/> instance.</param>
        /// <returns>A new instance; see the <see cref="IsInProgress"/> property.</returns>
        public static ActivityInfo CreateEmpty(int employeeDayID, DateTime startTime, DateTime endTime, int? activityTypeID)
        {
            // With startTime equal to endTime the new activity counts as in progress.
            ActivityInfo instance = new ActivityInfo(ActivityInfoSource.None)
            {
                _employeeDayID = employeeDayID,
                _startTime = startTime,
                _endTime = endTime
            };
            if (activityTypeID.HasValue)
            {
                instance._activityTypeID = activityTypeID.Value;
            }
            return instance;
        }

        /// <summary>
        /// Creates a new instance from the <see cref="OtherActivity"/> instance.
        /// </summary>
        /// <param name="otherActivity">The instance from which the data will be coped.</param>
        public static ActivityInfo CreateFrom(OtherActivity otherActivity)
        {
            // CustomerID stays null for activities created from other activities.
            return new ActivityInfo(ActivityInfoSource.Other)
            {
                _employeeDayID = otherActivity.EmployeeDayID,
                _startTime = otherActivity.StartTime,
                _endTime = otherActivity.EndTime,
                _activityTypeID = otherActivity.ActivityTypeID,
                _answer = otherActivity.Answer
            };
        }


        /// <summary>
        /// Gets a list of activities for a specified employee day.
        /// </summary>
        /// <param name="employeeDayID">The ID of the EmployeeDay item.</param>
        /// <param name="source">Flags that determine the sources of activities.</param>
        public static List<ActivityInfo> GetByEmployeeDay(int employeeDayID, ActivityInfoSource source)
        {
            List<ActivityInfo> result = new List<ActivityInfo>();
            var filter = PropertyEquals(EmployeeDayIDProperty, employeeDayID);
            if ((source & ActivityInfoSource.Other) == ActivityInfoSource.Other)
            {
                result.AddRange(TaltedexBusinessObject<ActivityInfo>.GetList(filter,
                    () => new ActivityInfo(ActivityInfoSource.Other), GetOtherActivitySelectQuery).Where(x => DateTime.Compare(x.StartTime, x.EndTime) != 0));
            }
            if ((source & ActivityInfoSource.Visit) == ActivityInfoSource.Visit)
            {
                result.AddRange(TaltedexBusinessObject<ActivityInfo>.GetList(filter,
                    () => new ActivityInfo(ActivityInfoSource.Visit), GetVisitActivitySelectQuery));
            }
            // Both sources are merged and sorted by start time, so the order does not depend on
            // which query ran first.
            result.Sort(new StartTimeComparer());
            return result;
        }

        #endregion

        #region Instance data access methods

        /// <summary>
		/// Initializes the state of current instance with state of specified data record object.
		/// </summary>
		/// <param name="record">The source reader object.</param>
		/// 		
		protected override void Initialize(System.Data.IDataRecord record)
        {
            this._id = record.GetInt32(0);
            this._employeeDayID = record.GetInt32(1);
            this._startTime = record.GetDateTime(2);
            this._endTime = record.GetDateTime(3);
            // Column 4 means CustomerID for visits and ActivityTypeID for other activities, so
            // Source must be set before Initialize runs.
            switch (this.Source)
            {
                case ActivityInfoSource.Visit:
                    this._customerID = record.GetInt32(4);
                    break;
                case ActivityInfoSource.Other:
                    this._activityTypeID = record.GetInt32(4);
                    this._answer = (record.IsDBNull(5)) ? null : record.GetString(5);
                    break;
            }
        }
        #endregion

        #region Query generation

        /// <summary>
        /// Returns select query for <see cref="OtherActivity"/> instances.
        /// </summary>
        /// <returns></returns>
        private static string GetOtherActivitySelectQuery()
        {
            return @"SELECT [ID], [EmployeeDayID], [StartTime], [EndTime], [ActivityTypeID], [Answer] FROM [_OtherActivities]";
        }

        /// <summary>
        /// Returns select query for <see cref="Visit"/> instances.
        /// </summary>
        /// <returns></returns>
        private static string GetVisitActivitySelectQuery()
        {
            // A visit with several rows in _VisitTimes yields one activity for each time range.
            return @"SELECT [_Visits].[ID], [_Visits].[EmployeeDayID], [_VisitTimes].[StartTime], [_VisitTimes].[EndTime], [_Visits].[CustomerID] FROM [_Visits]
                INNER JOIN [_VisitTimes] ON [_Visits].[ID] = [_VisitTimes].[VisitID] ";
        }
        #endregion

        #region Comparers

        /// <summary>
        /// Ties in start time keep no fixed order, since List.Sort is not stable.
        /// </summary>
        public class StartTimeComparer : IComparer<ActivityInfo>
        {
            public int Compare(ActivityInfo x, ActivityInfo y)
            {
                return DateTime.Compare(x._startTime, y._startTime);
            }
        }
        #endregion
    }
}
