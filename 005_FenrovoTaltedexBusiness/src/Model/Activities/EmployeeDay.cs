/*
 * Holds a day record (date, day type, km readings before and after, a comment and an in-memory
 * warning) and moves it between the _EmployeeDays table, JSON and data-bound views. Loading goes
 * through the inherited GetByID/GetByFilter helpers, which create an empty instance and fill it
 * from a GetSelectQuery row through Initialize. Save picks INSERT or UPDATE from the object's
 * state and sends parameters named after the property constants. Missing km readings are stored as
 * -1 and read back as null. The day type object is loaded lazily from its ID and cached until the
 * ID changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Activities
{
    [JsonObject(Id = "eday")]
    public class EmployeeDay : TaltedexBusinessObject<EmployeeDay>
    {
        public const string DateProperty = "Date";
        public const string EmployeeDayTypeIDProperty = "EmployeeDayTypeID";
        public const string KmBeforeProperty = "KmBefore";
        public const string KmAfterProperty = "KmAfter";
        public const string CommentProperty = "Comment";
        public const string WarningProperty = "Warning";

        public const int CommentMaxLength = 256;

        /// <summary>
        /// Warning has no column in the table, so _warning only lives in memory and in JSON.
        /// </summary>
        private DateTime _date;
        private int _employeeDayTypeID;
        /// <summary>
        /// Cache for DayType; null means "not loaded yet", and the EmployeeDayTypeID setter resets
        /// it so it never points at a type other than the current ID.
        /// </summary>
        private EmployeeDayType _dayType;
        private int? _kmBefore;
        private int? _kmAfter;
        private string _comment;
        private string _warning;

        protected EmployeeDay()
        {
        }

        /// <summary>
        /// CreateClone ctor.
        /// </summary>
        protected EmployeeDay(EmployeeDay instance)
            : base(instance)
        {
            _date = instance._date;
            _employeeDayTypeID = instance._employeeDayTypeID;
            _dayType = instance._dayType;
            _kmBefore = instance._kmBefore;
            _kmAfter = instance._kmAfter;
            _comment = instance._comment;
        }

        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    OnPropertyChanged(DateProperty);
                }
            }
        }

        public int EmployeeDayTypeID
        {
            get
            {
                return _employeeDayTypeID;
            }
            set
            {
                if (_employeeDayTypeID != value)
                {
                    _employeeDayTypeID = value;
                    // Drops the cached type so the next DayType read loads the type matching the
                    // new ID.
                    _dayType = null;
                    OnPropertyChanged(EmployeeDayTypeIDProperty);
                }
            }
        }

        public EmployeeDayType DayType
        {
            // Loads the type on first read and keeps it until EmployeeDayTypeID changes.
            get { return _dayType ?? (_dayType = EmployeeDayType.GetByID(this.EmployeeDayTypeID)); }
            set
            {
                // If the new type's ID differs, the ID setter below clears this cache again.
                // Example: ID is 1 and a type with ID 3 is assigned; _dayType is set, then ID
                // becomes 3 and _dayType is nulled, so the next read reloads type 3 by ID. If the
                // IDs are equal, the assigned object is kept and no change is raised. Assigning
                // null leaves the ID unchanged, and the getter reloads by that ID.
                _dayType = value;
                if (_dayType != null)
                    EmployeeDayTypeID = _dayType.ID;
            }
        }

        public int? KmBefore
        {
            get
            {
                return _kmBefore;
            }
            set
            {
                if (_kmBefore != value)
                {
                    _kmBefore = value;
                    OnPropertyChanged(KmBeforeProperty);
                }
            }
        }

        public int? KmAfter
        {
            get
            {
                return _kmAfter;
            }
            set
            {
                if (_kmAfter != value)
                {
                    _kmAfter = value;
                    OnPropertyChanged(KmAfterProperty);
                }
            }
        }

        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                if (_comment != value)
                {
                    _comment = value;
                    // The value is stored even when too long; only a property error is recorded.
                    // Example: a 300-character comment sets the error, and a later 256-character
                    // or empty comment clears it.
                    if ((!string.IsNullOrEmpty(_comment)) && (_comment.Length > CommentMaxLength))
                    {
                        SetPropertyError(CommentProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(CommentProperty), CommentMaxLength));
                    }
                    else
                    {
                        SetPropertyError(CommentProperty, string.Empty);
                    }
                    OnPropertyChanged(CommentProperty);
                }
            }
        }

        public string Warning
        {
            get
            {
                return _warning;
            }
            set
            {
                if (_warning != value)
                {
                    _warning = value;
                    OnPropertyChanged(WarningProperty);
                }
            }
        }


        /// <summary>
        /// Writes the raw fields under their field names, which OnReadJson must match exactly. The
        /// day type goes out as a nested object, so a deserialized day carries its type without a
        /// database lookup.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue("_date", _date);
            writer.WritePropertyValue("_employeeDayTypeID", _employeeDayTypeID);
            writer.WritePropertyObject("_dayType", _dayType);
            writer.WritePropertyValue("_kmBefore", _kmBefore);
            writer.WritePropertyValue("_kmAfter", _kmAfter);
            writer.WritePropertyValue("_comment", _comment);
            writer.WritePropertyValue("_warning", _warning);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_date":
                    reader.ReadPropertyValue(ref _date);
                    break;
                case "_employeeDayTypeID":
                    reader.ReadPropertyValue(ref _employeeDayTypeID);
                    break;
                case "_dayType":
                    _dayType = reader.ReadPropertyObject<EmployeeDayType>();
                    break;
                case "_kmBefore":
                    reader.ReadPropertyValue(ref _kmBefore);
                    break;
                case "_kmAfter":
                    reader.ReadPropertyValue(ref _kmAfter);
                    break;
                case "_comment":
                    reader.ReadPropertyValue(ref _comment);
                    break;
                case "_warning":
                    reader.ReadPropertyValue(ref _warning);
                    break;
                // Keys not handled here go to the base class, which reads the inherited fields.
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        public bool IsWorkingDay()
        {
            // Only the day type with ID 1 counts as a working day;
            // EmployeeDayType.NonWorkingDaysFilter selects the complement.
            return EmployeeDayTypeID == 1;
        }

        public bool IsClosed()
        {
            // A day counts as closed as soon as the closing km reading is set, whatever KmBefore
            // holds.
            return KmAfter.HasValue;
        }

        protected override EmployeeDay CreateClone()
        {
            return new EmployeeDay(this);
        }

        public static EmployeeDay CreateNew()
        {
            // Marking the object New makes Save take the INSERT path and draw a fresh ID.
            return new EmployeeDay()
            {
                OriginalState = ObjectState.New
            };
        }

        public static EmployeeDay GetByID(int id)
        {
            return GetByID(id, () => new EmployeeDay(), GetSelectQuery, false);
        }

        public static BindingList<EmployeeDay> GetByFilter(IFilterSpecification<EmployeeDay> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new EmployeeDay(), GetSelectQuery);
        }

        public static BindingList<EmployeeDay> GetAll()
        {
            return GetByFilter(null);
        }

        /// <summary>
        /// Always saves without refetching, so the saved object is not returned.
        /// </summary>
        public static void Save(EmployeeDay instance)
        {
            Save(instance, false);
        }

        public static EmployeeDay Save(EmployeeDay instance, bool refetch)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");

            // Clean objects skip the database and come back unchanged, even when refetch is true.
            if (instance.State == ObjectState.Clean)
                return instance;

            // An open edit is ended first so the values read into parameters below are final.
            if (instance.IsEdit)
                instance.EndEdit();

            var id = instance.ID;
            string query = null;

            if (instance.State == ObjectState.New)
            {
                // A new row takes its ID from the shared counter, which is not written back to the
                // instance; with refetch false the caller's object keeps its old ID.
                id = DbCounter.Current.GetNextValue();
                query = GetInsertQuery();
            }
            else if (instance.State == ObjectState.Edit)
            {
                query = GetUpdateQuery();
            }

            // The Dirty flag is always sent as true, marking the row as changed locally. Null km
            // readings become -1 because the column is read with GetInt32; for example KmAfter
            // null is stored as -1 and Initialize turns it back into null, so a real reading of -1
            // cannot be kept.
            var parameters = new List<DbParameter>()
            {
                 DataContext.Database.CreateParameter("ID", System.Data.DbType.Int32, id)
                ,DataContext.Database.CreateParameter(DirtyProperty,  System.Data.DbType.Boolean, true)
                ,DataContext.Database.CreateParameter(DateProperty, System.Data.DbType.DateTime, instance.Date)
                ,DataContext.Database.CreateParameter(EmployeeDayTypeIDProperty, System.Data.DbType.Int32, instance.EmployeeDayTypeID)
                ,DataContext.Database.CreateParameter(KmBeforeProperty, System.Data.DbType.Int32, instance.KmBefore ?? -1)
                ,DataContext.Database.CreateParameter(KmAfterProperty, System.Data.DbType.Int32, instance.KmAfter ?? -1)
                ,DataContext.Database.CreateParameter(CommentProperty, System.Data.DbType.String, instance.Comment)
            };

            DataContext.Database.ExecuteNonQuery(query, parameters.ToArray());
            // With refetch the row is reloaded by ID, picking up the generated ID for new rows;
            // otherwise null is returned.
            instance = refetch ? GetByID(id) : null;
            return instance;
        }

        /// <summary>
        /// Column ordinals follow the column order in GetSelectQuery; changing either one means
        /// changing the other.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _date = record.GetDateTime(2);
            _employeeDayTypeID = record.GetInt32(3);
            _kmBefore = record.GetInt32(4);
            if (_kmBefore == -1) _kmBefore = null;
            _kmAfter = record.GetInt32(5);
            if (_kmAfter == -1) _kmAfter = null;
            // Comment is the only nullable column read here; a NULL becomes a null string.
            _comment = (record.IsDBNull(6)) ? null : record.GetString(6);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [Date], [EmployeeDayTypeID], [KmBefore], [KmAfter], [Comment] FROM [_EmployeeDays]";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_EmployeeDays]([_Dirty], [ID], [Date], [EmployeeDayTypeID], [KmBefore], [KmAfter], [Comment]) VALUES (@Dirty, @ID, @Date, @EmployeeDayTypeID, @KmBefore, @KmAfter, @Comment)";
        }

        private static string GetUpdateQuery()
        {
            // Updates every column except ID, which only identifies the row.
            return "UPDATE [_EmployeeDays] SET [_Dirty] = @Dirty, [Date] = @Date, [EmployeeDayTypeID] = @EmployeeDayTypeID, [KmBefore] = @KmBefore, [KmAfter] = @KmAfter, [Comment] = @Comment WHERE [ID] = @ID";
        }
    }
}
