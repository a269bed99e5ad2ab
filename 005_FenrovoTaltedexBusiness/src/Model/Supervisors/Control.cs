/*
 * Maps a row of the _Controls table to a change-tracked object holding an employee, a prepared
 * date and a status. Static lookups build a filter specification and pass it to the base class,
 * along with a factory for the protected constructor and GetSelectQuery. Initialize then fills
 * each instance from the record by column position. Saving hands the object to the database layer,
 * which can read the SQL text and parameter values through the explicit IDatabaseObject members;
 * on success the row is reloaded by its ID. Outside the base class, new instances come from
 * CreateNew or from the lookups, since the constructor is protected.
 */
using System;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;
using Taltedex = Fenrovo.Taltedex.Business.Model;
namespace Fenrovo.Taltedex.Business.Model.Supervisors
{    
    /// <summary>
    /// IDatabaseObject is implemented explicitly, so the query and parameter members can only be
    /// reached through the interface.
    /// </summary>
    public class Control : TaltedexBusinessObject<Control>, IDatabaseObject
    {
        #region Fields
        
        /// <summary>
        /// These names are shared by the setters' change notifications, the lookups' filter
        /// specifications and the parameter switch, so one spelling serves all three.
        /// </summary>
        public const string EmployeeIDProperty = "EmployeeID";
        public const string PreparedDateProperty = "PreparedDate";
        public const string ControlStatusIDProperty = "ControlStatusID";

        private int _employeeID;
        private DateTime _preparedDate;
        private int _controlStatusID;
        #endregion

        #region Constructors

        /// <summary>
        /// Protected, so instances come from CreateNew or from the factory lambdas handed to the
        /// base-class queries.
        /// </summary>
        protected Control() 
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the EmployeeID of this instance.
        /// </summary>
        public int EmployeeID
        {
            get { return _employeeID; }
            set
            {
                // Assigning the current value does nothing, so no change notification fires; every
                // setter below uses the same guard.
                if (_employeeID != value)
                {
                    _employeeID = value;
                    OnPropertyChanged(EmployeeIDProperty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the PreparedDate of this instance.
        /// </summary>
        public DateTime PreparedDate
        {
            get { return _preparedDate; }
            set
            {
                if (_preparedDate != value)
                {
                    _preparedDate = value;
                    OnPropertyChanged(PreparedDateProperty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the ControlStatusID of this instance.
        /// </summary>
        public int ControlStatusID
        {
            get { return _controlStatusID; }
            set
            {
                if (_controlStatusID != value)
                {
                    _controlStatusID = value;
                    OnPropertyChanged(ControlStatusIDProperty);
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the first Control whose status equals ControlStatus.Started, for any employee.
        /// FirstOrDefault gives null when the list is empty. If several are started, the one
        /// returned depends on the order GetList yields.
        /// </summary>
        public static Control GetCurrent()
        {
            return GetList(PropertyEquals(ControlStatusIDProperty, ControlStatus.Started)).FirstOrDefault();
        }

        public static Control GetByID(int id)
        {
            return GetByID(id, () => new Control(), GetSelectQuery, false);
        }

        /// <summary>
        /// Both conditions must hold because they are joined with And; the result is null when no
        /// row matches.
        /// </summary>
        public static Control GetByEmployeeIDAndStatus(int employeeID, int statusID)
        {
            return GetList(
                PropertyEquals(EmployeeIDProperty, employeeID)
                .And(PropertyEquals(ControlStatusIDProperty, statusID)))
                .FirstOrDefault();
        }

        public static System.Collections.Generic.List<Control> GetList(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<Control> filterSpecification)
        {
            return GetList(filterSpecification,  () => new Control(), GetSelectQuery);
        }

        /// <summary>
        /// An instance whose State is already Saved is returned untouched and nothing is written.
        /// Otherwise the database layer saves it and is given DbCounter.Current.GetNextValue as a
        /// source of key values. A null ID makes this return null. Any other ID returns what
        /// GetByID loads for it rather than the passed object, so callers should keep the returned
        /// reference.
        /// </summary>
        public static Control Save(Control instance)
        {
            if (instance.State == ObjectState.Saved)
                return instance;

            var id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);

            if (id == null)
                return null;

            return GetByID(id.Value);
        }
        #endregion

        /// <summary>
        /// Ordinals follow GetSelectQuery's column order (LUID, _DIRTY, ID, EmployeeID,
        /// PreparedDate, ControlStatusID), so reordering either side misreads fields. Fields are
        /// written directly, bypassing the setters, so loading raises no change notifications.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _id = record.GetInt32(2);
            _employeeID = record.GetInt32(3);
            _preparedDate = record.GetDateTime(4);
            _controlStatusID = record.GetInt32(5);
        }

        /// <summary>
        /// Marks the object new and dirty, stamps PreparedDate with local time from DateTime.Now
        /// and sets status 1 as a literal. Because setters skip equal values, passing employeeID 0
        /// leaves the field at its default and raises no notification.
        /// </summary>
        public static Control CreateNew(int employeeID)
        {
            return new Control()
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                EmployeeID = employeeID,
                PreparedDate = DateTime.Now,
                ControlStatusID = 1
            };
        }
        protected static string GetSelectQuery() 
        {
            return "SELECT [LUID], [_DIRTY], [ID], [EmployeeID], [PreparedDate], [ControlStatusID] FROM [_Controls]";
        }
        protected static string GetInsertQuery() 
        {
            return "INSERT INTO [_Controls] ([_DIRTY], [ID], [EmployeeID], [PreparedDate], [ControlStatusID]) VALUES (@Dirty, @ID, @EmployeeID, @PreparedDate, @ControlStatusID)";
        }
        protected static string GetUpdateQuery() 
        {
            // [ID] is both set and matched through the same @ID parameter, so the row's key keeps
            // its value.
            return "UPDATE [_Controls] SET [_DIRTY] = @Dirty, [ID] = @ID, [EmployeeID] = @EmployeeID, [PreparedDate] = @PreparedDate, [ControlStatusID] = @ControlStatusID WHERE [ID] = @ID";
        }
        protected static string GetDeleteQuery() 
        {
            return "DELETE FROM [_Controls] WHERE [ID] = @ID";
        }

        #region IDatabaseObject Members

        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        /// <summary>
        /// Maps a parameter's property name to its current value. ID has no constant and is matched
        /// by the literal "ID"; names without a case fall through to GetPropertyValue.
        /// </summary>
        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty: return Dirty;
                case "ID": return base.ID;
                case EmployeeIDProperty: return EmployeeID;
                case PreparedDateProperty: return PreparedDate;
                case ControlStatusIDProperty: return ControlStatusID;
                default:
                    return GetPropertyValue(propertyName);
            }
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        /// <summary>
        /// Each name listed here has a case in GetParameterValue. ID, EmployeeID, PreparedDate and
        /// ControlStatusID match the @-parameters of the insert and update queries.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new string[] { DirtyProperty, "ID", EmployeeIDProperty, PreparedDateProperty, ControlStatusIDProperty };
        }
        #endregion
    }
}
