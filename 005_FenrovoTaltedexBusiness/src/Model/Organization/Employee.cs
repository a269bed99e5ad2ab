/*
 * Loads employees from the local database as read-only business objects and round-trips them
 * through JSON. Every query selects the same twelve columns in the same order: the employee
 * columns first, then the status and prepared date from the controls table. That order matters
 * because Initialize reads the columns by position. GetByID, GetAll and GetAllControls each run a
 * query, create one Employee per row and hand the reader to Initialize. The supervisor is loaded
 * later, on first access, through GetByID. OnWriteJson and OnReadJson share the same keys, so a
 * written object can be read back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Organization
{
    public class Employee : NamedBusinessObject<Employee>, IEmployeeInfoBO
    {
        #region Fields

        /// <summary>
        /// Only Initialize and OnReadJson assign these fields, because the class exposes no
        /// setters.
        /// </summary>
        private int? _supervisorID;
        private DateTime? _lastControl;
        /// <summary>
        /// Holds 0 when the employee has no controls row, since the join then yields NULL for
        /// ControlStatusID. ControlStatus casts this number as it is.
        /// </summary>
        private int _controlStatusID;

        private int _customers;
        private DateTime? _controlPrepareDate;

        #endregion

        #region Properties

        public int? SupervisorID
        {
            get { return _supervisorID; }
        }

        /// <summary>
        /// Loaded once and kept in _supervisor. When SupervisorID is null, or GetByID finds no row,
        /// the field stays null and the lookup runs again on the next read.
        /// </summary>
        public Employee Supervisor
        {
            get
            {
                if (_supervisor == null)
                {
                    if (SupervisorID.HasValue) _supervisor = GetByID(SupervisorID.Value);
                }
                return _supervisor;
            }
        }

        public DateTime? LastControl
        {
            get { return _lastControl; }
        }

        public DateTime? ControlPrepareDate
        {
            get { return _controlPrepareDate; }
        }

        public EmployeeProperties PropertiesMask
        {
            get { return _propertiesMask; }
        }

        public bool Active
        {
            get { return ( _propertiesMask & EmployeeProperties.Active ) == EmployeeProperties.Active; }
        }

        /// <summary>
        /// True only when every bit of ActiveControllable is set in the mask, not just one of them.
        /// </summary>
        public bool Controllable
        {
            get { return ( _propertiesMask & EmployeeProperties.ActiveControllable ) == EmployeeProperties.ActiveControllable; }
        }

        /// <summary>
        /// In-memory flag only. Neither Initialize nor the JSON methods touch it, so it is false
        /// after any reload or deserialization.
        /// </summary>
        public bool AddedForControl
        {
            get;
            set;
        }


        public ControlStatus ControlStatus
        {
            get { return (ControlStatus)_controlStatusID; }
        }

        public EmployeeType Type
        {
            get { return _type; }
        }

        public int Customers
        {
            get { return _customers; }
        }

        public string Phone
        {
            get { return _phone; }
        }

        public string Mobile
        {
            get { return _mobile; }
        }

        public string Email
        {
            get { return _email; }
        }

        private EmployeeTypeInfo EmployeeType
        {
            get { return EmployeeTypeInfo.GetByEmployeeType(Type); }
        }
        #endregion

        #region Public methods

        public static Employee GetByID(Int32 id)
        {
            Employee employee = null;

            // The parameterized clause fills the {0} slot of the shared query. If the left join
            // yields several controls rows for the ID, only the first row is read.
            string query = string.Format(GetSelectQuery(), "WHERE [_Employees].ID = @ID");
            using ( IDataReader reader = DataContext.Database.ExecuteReader(query, 
                DataContext.Database.CreateParameter("ID", DbType.Int32, id) ) )
            {
                if (reader.Read())
                {
                    employee = new Employee();
                    employee.Initialize(reader);
                }
            }
            return employee;
        }

        public static List<Employee> GetAll(bool onlyControlable)
        {
            List<Employee> result = new List<Employee>();

            // Stand inventory and stand kitchen types are left out of the controllable list even
            // when their mask passes.
            string notIn = string.Format(" [_Employees].[TypeID] NOT IN ({0}, {1}) ",
                (Int32)Fenrovo.Taltedex.Business.Model.EmployeeType.StandInventory, (Int32)Fenrovo.Taltedex.Business.Model.EmployeeType.StandKitchen);
            // Without the filter, the placeholder becomes an empty string, so every employee is
            // returned, once per matching controls row. With the filter, a row is kept only when
            // the three lowest bits of PropertiesMask are all set: a mask of 7 or 15 passes, while
            // 5 fails.
            string query = !onlyControlable ? string.Format(GetSelectQuery(), string.Empty) 
                : string.Format(GetSelectQuery(),
                string.Concat(" WHERE [_Employees].[PropertiesMask] & 7 = 7 AND ", notIn));

            using (IDataReader reader = DataContext.Database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    Employee employee = new Employee();
                    employee.Initialize(reader);
                    result.Add(employee);
                }
            }
            return result;
        }

        public static List<Employee> GetAllControls()
        {
            List<Employee> result = new List<Employee>();

            // Uses the same column list as GetSelectQuery, but the inner join keeps only employees
            // that have a controls row. So ControlStatus and ControlPrepareDate here always come
            // from an actual row.
            string query = @"SELECT [_Employees].[ID], [_Employees].[Name], [_Employees].[TypeID], [_Employees].[SupervisorID], [_Employees].[LastControl], [_Employees].[PropertiesMask], [_Employees].[Customers], [_Employees].[Phone], [_Employees].[Mobile], [_Employees].[Email], [_Controls].[ControlStatusID], [_Controls].[PreparedDate]  
                    FROM [_Employees] 
                    INNER JOIN [_Controls] ON [_Employees].[ID] = [_Controls].[EmployeeID] 
                    ORDER BY [_Employees].[Name]";

            using ( IDataReader reader = DataContext.Database.ExecuteReader(query) )
            {
                while (reader.Read())
                {
                    Employee employee = new Employee();
                    employee.Initialize(reader);
                    result.Add(employee);
                }
            }
            return result;
        }
        #endregion

        #region Non-public methods

        /// <summary>
        /// Reads by ordinal, so the columns must stay in the order of both select lists.
        /// PropertiesMask is read as a 16-bit value. Nullable text becomes an empty string, while
        /// nullable dates and the supervisor ID stay null.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _name = record.GetString(1);
            _type = (EmployeeType)record.GetInt32(2);
            _supervisorID = record.IsDBNull(3) ? (int?)null : record.GetInt32(3);
            _lastControl = record.IsDBNull(4) ? (DateTime?)null : record.GetDateTime(4);
            _propertiesMask = (EmployeeProperties)record.GetInt16(5);
            _customers = record.GetInt32(6);
            _phone = record.IsDBNull(7) ? string.Empty : record.GetString(7);
            _mobile = record.IsDBNull(8) ? string.Empty : record.GetString(8);
            _email = record.IsDBNull(9) ? string.Empty : record.GetString(9);
            _controlStatusID = record.IsDBNull(10) ? 0 : record.GetInt32(10);
            _controlPrepareDate = record.IsDBNull(11) ? (DateTime?)null : record.GetDateTime(11);
        }

        /// <summary>
        /// The {0} slot takes an optional WHERE clause. The LEFT JOIN keeps employees without a
        /// controls row, and for them the last two columns come back NULL.
        /// </summary>
        private static string GetSelectQuery()
        {
            return @"SELECT [_Employees].[ID], [_Employees].[Name], [_Employees].[TypeID], [_Employees].[SupervisorID], [_Employees].[LastControl], [_Employees].[PropertiesMask], [_Employees].[Customers], [_Employees].[Phone], [_Employees].[Mobile], [_Employees].[Email], [_Controls].[ControlStatusID], [_Controls].[PreparedDate] 
                    FROM [_Employees] 
                    LEFT JOIN [_Controls] ON [_Employees].[ID] = [_Controls].[EmployeeID]
                    {0}                    
                    ORDER BY [_Employees].[Name]";
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            // Each field is written with the unset value of its type as the default. The keys must
            // match the cases in OnReadJson.
            writer.WritePropertyValue("_type", _type, Fenrovo.Taltedex.Business.Model.EmployeeType.Unspecified);
            writer.WritePropertyValue("_supervisorID", _supervisorID, null);
            writer.WritePropertyValue("_lastControl", _lastControl, null);
            writer.WritePropertyValue("_propertiesMask", _propertiesMask, (EmployeeProperties)0);
            writer.WritePropertyValue("_customers", _customers, 0);
            writer.WritePropertyValue("_phone", _phone, null);
            writer.WritePropertyValue("_mobile", _mobile, null);
            writer.WritePropertyValue("_email", _email, null);
            writer.WritePropertyValue("_controlStatusID", _controlStatusID, 0);
            writer.WritePropertyValue("_controlPrepareDate", _controlPrepareDate, null);
        }

        /// <summary>
        /// Keys not listed here are passed to the base class. AddedForControl and the cached
        /// supervisor are never read back.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_type":
                    reader.ReadPropertyValue(ref _type);
                    break;
                case "_supervisorID":
                    reader.ReadPropertyValue(ref _supervisorID);
                    break;
                case "_lastControl":
                    reader.ReadPropertyValue(ref _lastControl);
                    break;
                case "_propertiesMask":
                    reader.ReadPropertyValue(ref _propertiesMask);
                    break;
                case "_customers":
                    reader.ReadPropertyValue(ref _customers);
                    break;
                case "_phone":
                    reader.ReadPropertyValue(ref _phone);
                    break;
                case "_mobile":
                    reader.ReadPropertyValue(ref _mobile);
                    break;
                case "_email":
                    reader.ReadPropertyValue(ref _email);
                    break;
                case "_controlStatusID":
                    reader.ReadPropertyValue(ref _controlStatusID);
                    break;
                case "_controlPrepareDate":
                    reader.ReadPropertyValue(ref _controlPrepareDate);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
        #endregion

        #region Private fields

        private EmployeeType _type;
        private Employee _supervisor;
        private EmployeeProperties _propertiesMask;
        private string _phone;
        private string _mobile;
        private string _email;

        #endregion

        #region Property names

        public const string PropertiesMaskProperty = "PropertiesMask";
        #endregion
    }
}
