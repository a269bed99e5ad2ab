/*
 * Holds one sale document's header data (link, type, customer, employee, series, dates, amounts
 * and order reference) as a business object that can be copied and written to or read from JSON.
 * Each property setter stores its value only when it differs from the current one. OnWriteJson
 * lets the base class write its own properties first, then appends every field under its
 * underscore-prefixed field name. OnReadJson maps incoming property names back onto those same
 * field names and hands any name it does not recognize to the base class.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Activities;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    /// <summary>
    /// With opt-in serialization, Json.NET serializes only the members marked [JsonProperty] below.
    /// The private fields themselves are reached only through OnWriteJson and OnReadJson.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SaleDocument : TaltedexBusinessObject<SaleDocument>
    {
        #region - Fields -

        private string _linkID;
        private SaleDocumentType _type;
        private int _customerID;
        private string _customerName;
        private int _employeeID;
        private string _employeeName;
        private string _series;
        private DateTime _date;
        /// <summary>
        /// The nullable fields from here down can hold null to stand for no value, and OnWriteJson
        /// gives null as their default.
        /// </summary>
        private DateTime? _dueDate;
        private decimal? _value;
        private decimal? _vatValue;
        private int? _orderID;

        private const string UnpaidInvoiceLinkIDProperty = "UnpaidInvoiceLinkID";
        
        #endregion

        #region - Constructors -

        /// <summary>
        /// Protected, so code outside this class and its subclasses cannot create an instance
        /// directly. Fields keep their type defaults: 0, null and DateTime.MinValue.
        /// </summary>
        protected SaleDocument() { }

        /// <summary>
        /// Copy constructor: the base part is copied first, then each field of this class by
        /// assignment. A field added to this class must be copied here as well as written and read
        /// in the JSON methods, or copies and JSON round trips will lose it.
        /// </summary>
        protected SaleDocument(SaleDocument instance)
            : base(instance)
        {
            _linkID = instance._linkID;
            _type = instance._type;
            _customerID = instance._customerID;
            _customerName = instance._customerName;
            _employeeID = instance._employeeID;
            _employeeName = instance._employeeName;
            _series = instance._series;
            _date = instance._date;
            _dueDate = instance._dueDate;
            _value = instance._value;
            _vatValue = instance._vatValue;
            _orderID = instance._orderID;
        }

        #endregion

        #region - Properties -

        [JsonProperty]
        public string LinkID 
        {
            get { return _linkID; }
            // Assigns only when the value differs. Like every setter in this class, it raises no
            // property-changed notification, so bound views are not told of the change.
            set
            {
                if (_linkID != value)
                {
                    _linkID = value;
                }
            }
        }

        [JsonProperty]
        public SaleDocumentType Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                }
            }
        }

        [JsonProperty]
        public int CustomerID
        {
            get { return _customerID; }
            set
            {
                if (_customerID != value)
                {
                    _customerID = value;
                }
            }
        }

        [JsonProperty]
        public string CustomerName
        {
            get { return _customerName; }
            set
            {
                if (_customerName != value)
                {
                    _customerName = value;
                }
            }
        }

        [JsonProperty]
        public int EmployeeID
        {
            get { return _employeeID; }
            set
            {
                if (_employeeID != value)
                {
                    _employeeID = value;
                }
            }
        }

        [JsonProperty]
        public string EmployeeName
        {
            get { return _employeeName; }
            set
            {
                if (_employeeName != value)
                {
                    _employeeName = value;
                }
            }
        }

        [JsonProperty]
        public string Series
        {
            get { return _series; }
            set
            {
                if (_series != value)
                {
                    _series = value;
                }
            }
        }

        [JsonProperty]
        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    _date = value;
                }
            }
        }

        [JsonProperty]
        public DateTime? DueDate
        {
            get { return _dueDate; }
            set
            {
                if (_dueDate != value)
                {
                    _dueDate = value;
                }
            }
        }

        [JsonProperty]
        public decimal? Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                }
            }
        }

        [JsonProperty]
        public decimal? VatValue
        {
            get { return _vatValue; }
            set
            {
                if (_vatValue != value)
                {
                    _vatValue = value;
                }
            }
        }

        [JsonProperty]
        public int? OrderID
        {
            get { return _orderID; }
            set
            {
                if (_orderID != value)
                {
                    _orderID = value;
                }
            }
        }

        #endregion

        #region - Implementation of IDatabaseObject -

        #region --- Json methods ---

        /// <summary>
        /// Writes the base object's properties first, then one property per field, keyed by the
        /// field name with its leading underscore. The third argument is that field's type default:
        /// null, 0, default(SaleDocumentType), DateTime.MinValue, or null for the nullable fields.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            writer.WritePropertyValue("_linkID", _linkID, null);
            writer.WritePropertyValue("_type", _type, default(SaleDocumentType));
            writer.WritePropertyValue("_customerID", _customerID, 0);
            writer.WritePropertyValue("_customerName", _customerName, null);
            writer.WritePropertyValue("_employeeID", _employeeID, 0);
            writer.WritePropertyValue("_employeeName", _employeeName, null);
            writer.WritePropertyValue("_series", _series, null);
            writer.WritePropertyValue("_date", _date, default(DateTime));
            writer.WritePropertyValue("_dueDate", _dueDate, default(DateTime?));
            writer.WritePropertyValue("_value", _value, default(decimal?));
            writer.WritePropertyValue("_vatValue", _vatValue, default(decimal?));
            writer.WritePropertyValue("_orderID", _orderID, default(int?));
        }

        /// <summary>
        /// Normalizes the incoming name so that both field-style names and names without an
        /// underscore reach the same case. A missing underscore is added and 'Id' becomes 'ID'. The
        /// switch compares case-sensitively, so only names whose remaining letters match the field
        /// name exactly are read here.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // For example, 'customerId' becomes '_customerId' here and '_customerID' below,
            // matching the _customerID case. A name such as '_series' passes through unchanged.
            if(!currentProperty.StartsWith("_"))
            {
                currentProperty = String.Format("_{0}", currentProperty);
            }

            // Once the name is found to end with 'Id', Replace changes every 'Id' in it, not only
            // the final one.
            if(currentProperty.EndsWith("Id"))
            {
                currentProperty = currentProperty.Replace("Id", "ID");    
            }
            
            switch (currentProperty)
            {
                case "_linkID":
                    reader.ReadPropertyValue(ref _linkID);
                    break;
                case "_type":
                    reader.ReadPropertyValue(ref _type);
                    break;
                case "_customerID":
                    reader.ReadPropertyValue(ref _customerID);
                    break;
                case "_customerName":
                    reader.ReadPropertyValue(ref _customerName);
                    break;
                case "_employeeID":
                    reader.ReadPropertyValue(ref _employeeID);
                    break;
                case "_employeeName":
                    reader.ReadPropertyValue(ref _employeeName);
                    break;
                case "_series":
                    reader.ReadPropertyValue(ref _series);
                    break;
                case "_date":
                    reader.ReadPropertyValue(ref _date);
                    break;
                case "_dueDate":
                    reader.ReadPropertyValue(ref _dueDate);
                    break;
                case "_value":
                    reader.ReadPropertyValue(ref _value);
                    break;
                case "_vatValue":
                    reader.ReadPropertyValue(ref _vatValue);
                    break;
                case "_orderID":
                    reader.ReadPropertyValue(ref _orderID);
                    break;
                // The base receives the normalized name, not the original one: a JSON key 'Id'
                // arrives there as '_ID'.
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        #endregion

        #endregion
    }
}
