/*
 * Models a timed activity attached to a day record by EmployeeDayID, with an activity type, start
 * and end times and a short answer, stored in the _OtherActivities table. It implements
 * IDatabaseObject so that the shared SaveBusinessObject routine can get its queries, the list of
 * parameter names and each parameter's value, and then choose insert or update itself. CreateFrom
 * either loads an existing activity or builds a new, unsaved one from an ActivityInfo. Start and
 * end times are also exposed as a lazily built TimePeriod that is reset whenever either time
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Utils.Extensions;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Activities
{
    [JsonObject(Id = "oact")]
    public class OtherActivity : TaltedexBusinessObject<OtherActivity>, IDatabaseObject
    {
        public const string EmployeeDayIDProperty = "EmployeeDayID";
        public const string ActivityTypeIDProperty = "ActivityTypeID";
        public const string StartTimeProperty = "StartTime";
        public const string EndTimeProperty = "EndTime";
        public const string PeriodProperty = "Period";
        public const string AnswerProperty = "Answer";
        public const int AnswerMaxLength = 100;
        public const int TimelineInterval = 5;

        private int _employeeDayID;
        /// <summary>
        /// Starts at -1 so a new object holds no valid type; the mandatory-property error is only
        /// set once the setter runs.
        /// </summary>
        private int _activityTypeID = -1;
        private DateTime _startTime;
        private DateTime _endTime;
        private string _answer;
        private ActivityTypeInfo _activityType;
        private TimePeriod _period = TimePeriod.Undefined;


        protected OtherActivity()
        {

        }

        public int EmployeeDayID
        {
            get
            {
                return _employeeDayID;
            }
            set
            {
                if (_employeeDayID != value)
                {
                    _employeeDayID = value;
                    OnPropertyChanged(EmployeeDayIDProperty);
                }
            }
        }

        public int ActivityTypeID
        {
            get
            {
                return _activityTypeID;
            }
            set
            {
                if (_activityTypeID != value)
                {
                    _activityTypeID = value;
                    // Any ID of zero or less counts as missing and records a mandatory error; a
                    // positive ID clears it.
                    SetPropertyError(ActivityTypeIDProperty,
                        (_activityTypeID <= 0) ? string.Format(Resources.BusinessObject_MandatoryProperty, GetFriendlyName(ActivityTypeIDProperty)) : string.Empty);
                    // Clears the cached type so ActivityType reloads for the new ID.
                    _activityType = null;
                    OnPropertyChanged(ActivityTypeIDProperty);
                }
            }
        }

        public ActivityTypeInfo ActivityType
        {
            // Read-only; the type is loaded by ID on first access and cached until ActivityTypeID
            // changes.
            get { return _activityType ?? (_activityType = ActivityTypeInfo.GetByID(ActivityTypeID)); }
        }

        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                if (_startTime != value)
                {
                    _startTime = value;
                    // Resets the cached period so the Period getter rebuilds it from the new
                    // start.
                    _period = TimePeriod.Undefined;
                    OnPropertyChanged(StartTimeProperty);
                }
            }
        }

        public DateTime EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                if (_endTime != value)
                {
                    _endTime = value;
                    _period = TimePeriod.Undefined;
                    OnPropertyChanged(EndTimeProperty);
                }
            }
        }

        public string Answer
        {
            get
            {
                return _answer;
            }
            set
            {
                // The value passes through ToCRLF before the comparison and the length check, so
                // the 100-character limit applies to the converted text. The value is kept even
                // when too long; only the property error marks it.
                value = value?.ToCRLF();
                if (_answer != value)
                {
                    _answer = value;
                    if ((!string.IsNullOrEmpty(_answer)) && (_answer.Length > AnswerMaxLength))
                    {
                        SetPropertyError(AnswerProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(AnswerProperty), AnswerMaxLength));
                    }
                    else
                    {
                        SetPropertyError(AnswerProperty, string.Empty);
                    }
                    OnPropertyChanged(AnswerProperty);
                }
            }
        }

        public TimePeriod Period
        {
            get
            {
                // The period is built lazily from start and end. StartTime and EndTime setters
                // reset it, so it is rebuilt after either changes.
                if (_period == TimePeriod.Undefined)
                {
                    _period = new TimePeriod(_startTime, _endTime);
                }
                return _period;
            }
            set
            {
                // Setting the period writes start and end directly, bypassing their setters, so
                // only the Period change is raised, not StartTime or EndTime.
                if (_period != value)
                {
                    _period = value;
                    _startTime = _period.Start;
                    _endTime = _period.End;
                    OnPropertyChanged(PeriodProperty);
                }
            }
        }

        /// <summary>
        /// Creates an OtherActivity from the given ActivityInfo.
        /// </summary>
        public static OtherActivity CreateFrom(ActivityInfo activityInfo)
        {
            // Other-sourced infos already exist in the table and are loaded by ID.
            var source = activityInfo.Source;
            if (source == ActivityInfoSource.Other)
                return GetByID(activityInfo.ID);

            // Any other non-default source returns null; only the default source builds a new
            // activity.
            if (source != default(ActivityInfoSource))
                return null;

            // The object is New and unsaved. Without an activity type, the ID becomes 0; the
            // setter sees a change from -1 and records the mandatory error.
            return new OtherActivity()
            {
                OriginalState = ObjectState.New,
                EmployeeDayID = activityInfo.EmployeeDayID,
                ActivityTypeID = activityInfo.ActivityType?.ID ?? 0,
                StartTime = activityInfo.StartTime,
                EndTime = activityInfo.EndTime
            };
        }

        public static OtherActivity GetByID(int id)
        {
            return GetByID(id, () => new OtherActivity(), GetSelectQuery, false);
        }

        public static List<OtherActivity> GetByEmployeeDay(int employeeDayID)
        {
            // Rows come back ordered by start time.
            var others = GetList(PropertyEquals(EmployeeDayIDProperty, employeeDayID), () => new OtherActivity(), GetSelectQuery, new[] { new PropertySortDescriptor(StartTimeProperty) });
            // Zero-length activities are dropped. Example: an activity from 08:00 to 08:00 is
            // removed, while 08:00 to 08:05 stays.
            others.RemoveAll(x => DateTime.Compare(x.StartTime, x.EndTime) == 0);
            return others;
        }

        public static OtherActivity Save(OtherActivity instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");

            // Clean objects skip the database and come back unchanged.
            if (instance.State == ObjectState.Clean)
                return instance;

            // The counter method is passed in so the shared routine can draw a new ID when it
            // inserts; a null result means nothing was saved, and null is returned.
            var id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);
            if (id == null)
                return null;

            // Reloads the row so the caller gets the stored state, including any generated ID.
            return GetByID(id.Value);
        }


        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _employeeDayID = record.GetInt32(2);
            _activityTypeID = record.GetInt32(3);
            _startTime = record.GetDateTime(4);
            _endTime = record.GetDateTime(5);
            // Answer is the only nullable column read; ordinals follow GetSelectQuery.
            _answer = (record.IsDBNull(6)) ? null : record.GetString(6);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [EmployeeDayID], [ActivityTypeID], [StartTime], [EndTime], [Answer] FROM [_OtherActivities]";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_OtherActivities]([_Dirty], [ID], [EmployeeDayID], [ActivityTypeID], [StartTime], [EndTime], [Answer]) VALUES (@Dirty, @ID, @EmployeeDayID, @ActivityTypeID, @StartTime, @EndTime, @Answer)";
        }

        private static string GetUpdateQuery()
        {
            return "UPDATE [_OtherActivities] SET [_Dirty] = @Dirty, [EmployeeDayID] = @EmployeeDayID, [ActivityTypeID] = @ActivityTypeID, [StartTime] = @StartTime, [EndTime] = @EndTime, [Answer] = @Answer WHERE [ID] = @ID";
        }

        internal static string GetDeleteQuery()
        {
            return "DELETE FROM [_OtherActivities] WHERE [ID] = @ID";
        }


        #region IDatabaseObject Member
        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new string[]
            {
                DirtyProperty
               ,"ID"
               ,EmployeeDayIDProperty
               ,ActivityTypeIDProperty
               ,StartTimeProperty
               ,EndTimeProperty
               ,AnswerProperty
            };
        }

        /// <summary>
        /// Maps each updateable name to its current value; anything else falls back to the base
        /// property lookup.
        /// </summary>
        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case "ID":
                    return ID;
                case EmployeeDayIDProperty:
                    return EmployeeDayID;
                case ActivityTypeIDProperty:
                    return ActivityTypeID;
                case StartTimeProperty:
                    return StartTime;
                case EndTimeProperty:
                    return EndTime;
                case AnswerProperty:
                    return Answer;
                default:
                    return base.GetPropertyValue(propertyName);
            }
        }
        #endregion
    }
}
