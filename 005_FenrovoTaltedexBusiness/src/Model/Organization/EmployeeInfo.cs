/*
 * Represents an employee's detail record from the _EmployeeDetails table, with change notification
 * on each settable property and JSON round-tripping. GetInstance reads the table's first row with
 * no filter. GetByID instead passes a factory, the select query and a flag to the base class
 * lookup. Either way, Initialize maps the fourteen columns by position. Setters raise
 * OnPropertyChanged with the matching name constant only when the value differs. The JSON methods
 * use field-named keys that must agree between writing and reading.
 */
using System;
using System.Data;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Business.Model.Organization
{
    public class EmployeeInfo : NamedBusinessObject<EmployeeInfo>, IEmployeeInfoBO
    {
        #region Fields
        #endregion

        #region Ctor
        /// <summary>
        /// Protected, so instances come only from GetInstance, GetByID or a subclass.
        /// </summary>
        protected EmployeeInfo()
        { }
        #endregion

        #region Properties
        /// <summary>
        /// The setter is protected, so outside code can read the user ID but not change it.
        /// </summary>
        public int UserID
        {
            get { return _userID; }
            protected set
            {
                // Comparing first means that assigning the same value raises no notification.
                if(_userID != value)
                {
                    _userID = value;
                    OnPropertyChanged(UserIDProperty);
                }
            }
        }


        /// <summary>
        /// Its change notification uses TypeProperty, which holds the column name TypeID rather
        /// than the property name Type.
        /// </summary>
        public EmployeeType Type
        {
            get { return _type; }
            protected set
            {
                if(_type != value)
                {
                    _type = value;
                    OnPropertyChanged(TypeProperty);
                }
            }
        }


        /// <summary>
        /// The identity card fields, Code, Vehicle and RegistrationNo have public setters. The
        /// contact fields further down can be set only inside the assembly.
        /// </summary>
        public string ICSerial
        {
            get { return _iCSerial; }
            set
            {
                if(_iCSerial != value)
                {
                    _iCSerial = value;
                    OnPropertyChanged(ICSerialProperty);
                }
            }
        }


        public string ICNumber
        {
            get { return _iCNumber; }
            set
            {
                if(_iCNumber != value)
                {
                    _iCNumber = value;
                    OnPropertyChanged(ICNumberProperty);
                }
            }
        }


        public string ICIssuedBy
        {
            get { return _iCIssuedBy; }
            set
            {
                if(_iCIssuedBy != value)
                {
                    _iCIssuedBy = value;
                    OnPropertyChanged(ICIssuedByProperty);
                }
            }
        }


        public string Code
        {
            get { return _code; }
            set
            {
                if(_code != value)
                {
                    _code = value;
                    OnPropertyChanged(CodeProperty);
                }
            }
        }


        public string Vehicle
        {
            get { return _vehicle; }
            set
            {
                if(_vehicle != value)
                {
                    _vehicle = value;
                    OnPropertyChanged(VehicleProperty);
                }
            }
        }


        public string RegistrationNo
        {
            get { return _registrationNo; }
            set
            {
                if(_registrationNo != value)
                {
                    _registrationNo = value;
                    OnPropertyChanged(RegistrationNoProperty);
                }
            }
        }

        /// <summary>
        /// The internal setter limits writes to this assembly. Strings are compared by value, so
        /// assigning an equal string raises nothing.
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            internal set
            {
                if(_phone != value)
                {
                    _phone = value;
                    OnPropertyChanged(PhoneProperty);
                }
            }
        }

        public string Mobile
        {
            get { return _mobile; }
            internal set
            {
                if(_mobile != value)
                {
                    _mobile = value;
                    OnPropertyChanged(MobileProperty);
                }
            }
        }

        public string Email
        {
            get { return _email; }
            internal set
            {
                if(_email != value)
                {
                    _email = value;
                    OnPropertyChanged(EmailProperty);
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes the base fields first, then every field of this class keyed by its field name.
        /// OnReadJson must list the same keys.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue("_userID", _userID, 0);
            writer.WritePropertyValue("_type", _type, EmployeeType.Unspecified);
            writer.WritePropertyValue("_iCSerial", _iCSerial, null);
            writer.WritePropertyValue("_iCNumber", _iCNumber, null);
            writer.WritePropertyValue("_iCIssuedBy", _iCIssuedBy, null);
            writer.WritePropertyValue("_code", _code, null);
            writer.WritePropertyValue("_vehicle", _vehicle, null);
            writer.WritePropertyValue("_registrationNo", _registrationNo, null);
            writer.WritePropertyValue("_phone", _phone, null);
            writer.WritePropertyValue("_mobile", _mobile, null);
            writer.WritePropertyValue("_email", _email, null);
        }

        /// <summary>
        /// Unmatched keys fall through to the base class, which handles the fields written by
        /// base.OnWriteJson. Reading assigns the fields directly, so no property change is raised.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_userID":
                    reader.ReadPropertyValue(ref _userID);
                    break;
                case "_type":
                    reader.ReadPropertyValue(ref _type);
                    break;
                case "_iCSerial":
                    reader.ReadPropertyValue(ref _iCSerial);
                    break;
                case "_iCNumber":
                    reader.ReadPropertyValue(ref _iCNumber);
                    break;
                case "_iCIssuedBy":
                    reader.ReadPropertyValue(ref _iCIssuedBy);
                    break;
                case "_code":
                    reader.ReadPropertyValue(ref _code);
                    break;
                case "_vehicle":
                    reader.ReadPropertyValue(ref _vehicle);
                    break;
                case "_registrationNo":
                    reader.ReadPropertyValue(ref _registrationNo);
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
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        /// <summary>
        /// Runs the select without a WHERE clause and keeps only the first row. With several rows,
        /// the result depends on the order the database returns them in. Returns null when the
        /// table is empty.
        /// </summary>
        public static EmployeeInfo GetInstance()
        {
            EmployeeInfo instance = null;
            using (IDataReader reader = DataContext.Database.ExecuteReader(GetSelectQuery()))
            {
                if(reader.Read())
                {
                    instance = new EmployeeInfo();
                    instance.Initialize(reader);
                }
            }
            return instance;
        }

        /// <summary>
        /// Column 0 is the dirty flag and column 1 the ID, an order that differs from the Employee
        /// queries. Nullable text columns become empty strings, while UserID and TypeID are read as
        /// required integers.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
			_userID = record.GetInt32(3);
			_type = (EmployeeType)record.GetInt32(4);
			_iCSerial = record.IsDBNull(5) ? string.Empty : record.GetString(5);
			_iCNumber = record.IsDBNull(6) ? string.Empty : record.GetString(6);
			_iCIssuedBy = record.IsDBNull(7) ? string.Empty : record.GetString(7);
			_code = record.IsDBNull(8) ? string.Empty : record.GetString(8);
			_vehicle = record.IsDBNull(9) ? string.Empty : record.GetString(9);
			_registrationNo = record.IsDBNull(10) ? string.Empty : record.GetString(10);
            _phone = record.IsDBNull(11) ? string.Empty : record.GetString(11);
            _mobile = record.IsDBNull(12) ? string.Empty : record.GetString(12);
            _email = record.IsDBNull(13) ? string.Empty : record.GetString(13);
        }

        /// <summary>
        /// The base lookup receives a factory that calls the protected constructor, plus the query
        /// provider, so it can build and fill the instance itself.
        /// </summary>
        public static EmployeeInfo GetByID(int id)
        {
            return GetByID(id, () => new EmployeeInfo(), GetSelectQuery, true);
        }

        /// <summary>
        /// The column order here must match the ordinals read in Initialize.
        /// </summary>
        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [Name], [UserID], [TypeID], [ICSerial], [ICNumber], [ICIssuedBy], [Code], [Vehicle], [RegistrationNo], [Phone], [Mobile], [Email] FROM [_EmployeeDetails]";
        }

        private int _userID;
        private EmployeeType _type;
        private string _iCSerial;
        private string _iCNumber;
        private string _iCIssuedBy;
        private string _code;
        private string _vehicle;
        private string _registrationNo;
        private string _phone;
        private string _mobile;
        private string _email;

        /// <summary>
        /// These names are passed to OnPropertyChanged. Most equal the property names, but
        /// TypeProperty matches the TypeID column instead.
        /// </summary>
        public const string UserIDProperty = "UserID";
        public const string TypeProperty = "TypeID";
        public const string ICSerialProperty = "ICSerial";
        public const string ICNumberProperty = "ICNumber";
        public const string ICIssuedByProperty = "ICIssuedBy";
        public const string CodeProperty = "Code";
        public const string VehicleProperty = "Vehicle";
        public const string RegistrationNoProperty = "RegistrationNo";
        public const string PhoneProperty = "Phone";
        public const string MobileProperty = "Mobile";
        public const string EmailProperty = "Email";
    }
}
