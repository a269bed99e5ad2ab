/*
 * Keeps the most recent visit for each customer: a date, an optional employee ID and that
 * employee's name. The data lives in [_LastVisitInfo], joined to [_Employees] to get the name.
 * Rows load through GetList using GetSelectQuery and a factory lambda, and Initialize then fills
 * the fields by column position. UpdateLastVisitInfo looks up the customer's row and either builds
 * a new object marked New and dirty or changes Date and EmployeeID on the loaded one. It then
 * calls Save, which passes the object to SaveBusinessObject with CustomerID as the unique
 * property. The same fields are also written to and read from JSON under their field names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    public class CustomerLastVisitInfo : TaltedexBusinessObject<CustomerLastVisitInfo>, IDatabaseObject
    {
        #region fields

        /// <summary>
        /// Also serves as the object's ID, because Initialize copies the same column into _id.
        /// </summary>
        private Int32 _customerID;
        private DateTime _date;
        private Int32? _employeeID;
        /// <summary>
        /// Filled only from the joined employee name column. It has no setter and is not among the
        /// updateable properties, so it is never written back.
        /// </summary>
        private String _employeeName;

        #endregion

        #region properties

        public const String CustomerIDProperty = "CustomerID";
        public const String DateProperty = "Date";
        public const String EmployeeIDProperty = "EmployeeID";
        public const String EmployeeNameProperty = "EmployeeName";

        #endregion

        #region ctor

        /// <summary>
        /// Instances come only from the factory lambdas passed to GetList or from the initializer
        /// in UpdateLastVisitInfo.
        /// </summary>
        protected CustomerLastVisitInfo()
        {

        }

        #endregion

        #region methods

        /// <summary>
        /// Read-only, since CustomerID is the row key. The update and delete queries use it in
        /// their WHERE clause and never in SET.
        /// </summary>
        public Int32 CustomerID
        {
            get
            {
                return _customerID;
            }
        }

        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                // Only a real change reaches OnPropertyChanged, so assigning the current date
                // again raises no notification.
                if (_date != value)
                {
                    _date = value;
                    OnPropertyChanged(DateProperty);
                }
            }
        }

        public Int32? EmployeeID
        {
            get
            {
                return _employeeID;
            }
            set
            {
                if (_employeeID != value)
                {
                    _employeeID = value;
                    OnPropertyChanged(EmployeeIDProperty);
                }
            }
        }

        public String EmployeeName
        {
            get
            {
                return _employeeName;
            }
        }

        #endregion

        #region IJsonSerializable implementation methods

        protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            // The JSON keys are the field names and must match the cases in OnReadJson. A key that
            // differs falls through to the base reader.
            writer.WritePropertyValue("_customerID", _customerID);
            writer.WritePropertyValue("_date", _date);
            writer.WritePropertyValue("_employeeID", _employeeID);
            writer.WritePropertyValue("_employeeName", _employeeName);
        }

        protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
        {
            // Any name not listed here goes to the base class, which reads whatever
            // base.OnWriteJson wrote.
            switch (currentProperty)
            {
                case "_customerID":
                    reader.ReadPropertyValue(ref _customerID);
                    break;
                case "_date":
                    reader.ReadPropertyValue(ref _date);
                    break;
                case "_employeeID":
                    reader.ReadPropertyValue(ref _employeeID);
                    break;
                case "_employeeName":
                    reader.ReadPropertyValue(ref _employeeName);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        #endregion

        #region static

        public static CustomerLastVisitInfo GetByID(Int32 customerID)
        {
            // Filters on CustomerID alone. FirstOrDefault returns null when the customer has no
            // row and the first row if there are several.
            return GetList(PropertyEquals(CustomerIDProperty, customerID), () => new CustomerLastVisitInfo(), GetSelectQuery).FirstOrDefault();
        }

        public static SortedList<Int32, CustomerLastVisitInfo> GetByCustomerIDs(IList<int> customerIDs)
        {
            // Keys come from item.ID, which Initialize sets to CustomerID, so the list is keyed by
            // customer. For example, IDs {5, 3} give keys 3 then 5, and customers without a row
            // are simply missing. ToDictionary throws if two rows share a customer.
            return new SortedList<int, CustomerLastVisitInfo>(GetList(PropertyIn(CustomerIDProperty, (IList)customerIDs), () => new CustomerLastVisitInfo(), GetSelectQuery).ToDictionary(item => item.ID, item => item));
        }

        /// <summary>
        /// employeeID defaults to null, so a caller that omits it clears the employee on an
        /// existing row.
        /// </summary>
        internal static void UpdateLastVisitInfo(Int32 customerID, DateTime date, Int32? employeeID = null)
        {
            var lastVisit = GetByID(customerID);

            if (lastVisit == null)
            {
                // The initializer sets fields directly and bypasses the setters, so State and
                // _dirty are set here. State New keeps Save from taking its Default early return.
                lastVisit = new CustomerLastVisitInfo
                {
                    _dirty = true,
                    State = ObjectState.New,
                    _customerID = customerID,
                    _date = date,
                    _employeeID = employeeID
                };
            }
            else
            {
                lastVisit.Date = date;
                lastVisit.EmployeeID = employeeID;
            }

            Save(lastVisit);
        }

        public static CustomerLastVisitInfo Save(CustomerLastVisitInfo instance)
        {
            // State is read before the save call, and that captured value, not the state
            // afterwards, decides whether null is returned.
            var state = instance.State;

            if (state == ObjectState.Default)
            {
                return instance;
            }

            DataContext.Database.SaveBusinessObject(instance, uniqueProperties: CustomerIDProperty);

            // Returns null for an object that was deleted, so callers drop their reference to it.
            return state == ObjectState.Deleted ? null : instance;
        }

        private static String GetSelectQuery()
        {
            // The LEFT JOIN keeps visits whose EmployeeID is null or matches no employee, and
            // EmployeeName is then null. The column order must match the indexes used in
            // Initialize.
            return @"SELECT [_LastVisitInfo].[_Dirty], [_LastVisitInfo].[CustomerID], [_LastVisitInfo].[Date], [_LastVisitInfo].[EmployeeID], [_Employees].[Name] AS [EmployeeName] 
                     FROM [_LastVisitInfo]
                     LEFT JOIN [_Employees] ON [_Employees].[ID] = [_LastVisitInfo].[EmployeeID]";
        }

        private static String GetInsertQuery()
        {
            return "INSERT INTO [_LastVisitInfo]([_Dirty], [CustomerID], [Date], [EmployeeID]) VALUES (@Dirty, @CustomerID, @Date, @EmployeeID)";
        }

        private static String GetUpdateQuery()
        {
            // CustomerID appears only in WHERE, so an update cannot move a row to another
            // customer.
            return "UPDATE [_LastVisitInfo] SET [_Dirty] = @Dirty, [Date] = @Date, [EmployeeID] = @EmployeeID WHERE [CustomerID] = @CustomerID";
        }

        private static String GetDeleteQuery()
        {
            return "DELETE FROM [_LastVisitInfo] WHERE [CustomerID] = @CustomerID";
        }

        #endregion

        #region TaltedexBusinessObject<CustomerLastVisitInfo> implementation

        protected override void Initialize(IDataRecord record)
        {
            // Reads columns by position in the order of GetSelectQuery, so reordering either one
            // breaks the other.
            _dirty = record.GetBoolean(0);
            _id = _customerID = record.GetInt32(1);
            _date = record.GetDateTime(2);
            // A NULL employee column becomes null instead of reaching GetInt32, which would throw.
            _employeeID = record.IsDBNull(3) ? null : (Int32?)record.GetInt32(3);
            _employeeName = record.IsDBNull(4) ? null : record.GetString(4);
        }

        #endregion

        #region IDatabaseObject members

        String IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        String IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        String IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        String IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        String[] IDatabaseObject.GetUpdateableProperties()
        {
            // EmployeeName is left out because it exists only through the join and has no column
            // in [_LastVisitInfo].
            return new String[] {
                DirtyProperty,
                CustomerIDProperty,
                DateProperty,
                EmployeeIDProperty
            };
        }

        Object IDatabaseObject.GetParameterValue(String propertyName)
        {
            // Known names are read from this class's properties, and any other name falls back to
            // GetPropertyValue.
            switch (propertyName)
            {
                case DirtyProperty: return Dirty;
                case CustomerIDProperty: return CustomerID;
                case DateProperty: return Date;
                case EmployeeIDProperty: return EmployeeID;
                default: return GetPropertyValue(propertyName);
            }
        }

        #endregion
    }
}
