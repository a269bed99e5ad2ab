/*
 * Represents one receipt as a business object that keeps its own in-memory state and validates
 * field lengths, and reads and writes that state in the [_Receipts] table through hand-built SQL.
 * Static factory methods build instances from data readers through Initialize, which reads columns
 * by position in GetSelectQuery's order. Save writes the row by object state, re-reads it by ID
 * and records a trace file; SaveComplete also saves the detail lines. The explicit IPrintDocument
 * members hand the printing code a configuration, extra objects and save and print-update hooks.
 * Lazily loaded caches for payment mode, print template and details are cleared when their IDs
 * change or after a full save.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Security;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Properties;

#endregion

namespace Fenrovo.Taltedex.Business.Model.Receipts
{
    /// <summary>
    /// Opt-in serialization means only members marked [JsonProperty] reach the JSON that
    /// TraceReceipt writes; computed display properties, Details and the print counters are left
    /// out.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Receipt : TaltedexBusinessObject<Receipt>, IPrintDocument
    {
        #region Declarations

        #region Fields

        // ReSharper disable FieldCanBeMadeReadOnly.Local
        private int? _visitID;
        /// <summary>
        /// Customer whose row this receipt belongs to; GetByCustomerID filters on it, and
        /// TraceReceipt uses its sign to decide whether the customer records are written too.
        /// </summary>
        private int _customerID;
        /// <summary>
        /// Set from the current employee in CreateNew and only changeable through the protected
        /// setter, so callers cannot reassign it.
        /// </summary>
        private int _employeeID;
        private DateTime _receiptDate;
        private DateTime? _issueDate;
        private DateTime? _dueDate;
        private int? _paymentModeID;
        private string _series;
        private decimal _value;
        /// <summary>
        /// Mirrors the receipt type: the ReceiptTypeID setter sets it, and Initialize derives the
        /// type back from it, because the table stores only this flag.
        /// </summary>
        private bool _advance;
        private DocumentStatus _documentStatus;
        /// <summary>
        /// Cache for PaymentMode, filled on first read and dropped whenever PaymentModeID changes.
        /// </summary>
        private PaymentModeInfo _paymentMode;
        /// <summary>
        /// Lazily created detail collection; null until Details is first read, and reset to null
        /// after SaveComplete.
        /// </summary>
        private ReceiptDetailCollection _details;
        private int _receiptTypeID;
        // ReSharper restore FieldCanBeMadeReadOnly.Local
        private PrintTemplateInfo _printTemplate;
        /// <summary>
        /// Changing this clears _printTemplate so the next IPrintDocument.PrintTemplate read loads
        /// the matching template.
        /// </summary>
        private int? _printTemplateID;
        private string _delegate;
        private string _vehicle;
        private string _registrationNo;
        private string _icSerial;
        private string _icNumber;
        private string _icIssuedBy;
        private string _personalCode;
        private string _contactName;
        private string _contactICSerial;
        private string _contactICNumber;
        private string _contactICIssuedBy;
        private string _contactPersonalCode;
        /// <summary>
        /// Running count of printed copies; both IPrintDocument.Save and UpdatePrintInfo add to it.
        /// </summary>
        private byte _copies;
        private DateTime? _printDate;
        /// <summary>
        /// Number of detail lines, stored in the [Details] column; SaveComplete sets it from the
        /// collection count before writing.
        /// </summary>
        private int _detailsNo;

        #endregion

        #region Const

        public const string VisitIDProperty = "VisitID";
        public const string CustomerIDProperty = "CustomerID";
        public const string EmployeeIDProperty = "EmployeeID";
        public const string ReceiptDateProperty = "ReceiptDate";
        public const string IssueDateProperty = "IssueDate";
        public const string DueDateProperty = "DueDate";
        public const string PaymentModeIDProperty = "PaymentModeID";
        public const string PaymentModeProperty = "PaymentMode";
        public const string SeriesProperty = "Series";
        public const string ValueProperty = "Value";
        public const string ValueAsTextProperty = "ValueAsText";
        public const string FormattedTotalValueProperty = "FormattedTotalValue";
        public const string AdvanceProperty = "Advance";
        public const string DocumentStatusProperty = "DocumentStatusID";
        public const string ReceiptTypeIDProperty = "ReceiptTypeID";
        public const string ReceiptTypeProperty = "ReceiptType";
        public const string DetailsProperty = "Details";
        public const string DetailsExProperty = "DetailsEx";
        public const string PrintTemplateIDProperty = "PrintTemplateID";
        public const string DelegateProperty = "Delegate";
        public const string VehicleProperty = "Vehicle";
        public const string RegistrationNoProperty = "RegistrationNo";
        public const string ICSerialProperty = "ICSerial";
        public const string ICNumberProperty = "ICNumber";
        public const string ICIssuedByProperty = "ICIssuedBy";
        public const string PersonalCodeProperty = "PersonalCode";
        public const string ContactNameProperty = "ContactName";
        public const string ContactICSerialProperty = "ContactICSerial";
        public const string ContactICNumberProperty = "ContactICNumber";
        public const string ContactICIssuedByProperty = "ContactICIssuedBy";
        public const string ContactPersonalCodeProperty = "ContactPersonalCode";
        public const string CopiesProperty = "Copies";
        public const string PrintDateProperty = "PrintDate";
        public const string DetailsNoProperty = "DetailsNo";
        public const string FormattedIssueDateProperty = "FormattedIssueDate";

        /// <summary>
        /// Maximum lengths checked by the matching setters; the contact fields reuse the IC and
        /// personal-code limits rather than having their own.
        /// </summary>
        public const int DelegateMaxLength = 50;
        public const int VehicleMaxLength = 30;
        public const int RegistrationNoMaxLength = 10;
        public const int ICSerialMaxLength = 10;
        public const int ICNumberMaxLength = 20;
        public const int ICIssuedByMaxLength = 50;
        public const int PersonalCodeMaxLength = 13;
        public const int ContactNameMaxLength = 50;

        /// <summary>
        /// Static and not const because the constructor can lower it, and the new value then
        /// applies to every Receipt in the process.
        /// </summary>
        public static int SeriesMaxLength = 30;

        #endregion

        #endregion

        #region Construction

        /// <summary>
        /// Every instance built through this constructor, including the ones created while reading
        /// from the database, checks the ERP setting again.
        /// </summary>
        protected Receipt()
        {
            // Under this ERP system the shared series limit drops from 30 to 22 characters, and it
            // is never set back to 30.
            if (ApplicationContext.Current.GetSetting<ERPSystemType>("ERPSystem", false) == ERPSystemType.FacturaFlexibila_123)
                SeriesMaxLength = 22;
        }

        /// <summary>
        /// Copy constructor used by CreateClone; it copies every field except the _printTemplate
        /// cache, which the clone reloads on demand from the copied PrintTemplateID.
        /// </summary>
        protected Receipt(Receipt instance) : base(instance)
        {
            _visitID = instance._visitID;
            _customerID = instance._customerID;
            _employeeID = instance._employeeID;
            _receiptDate = instance._receiptDate;
            _issueDate = instance._issueDate;
            _dueDate = instance._dueDate;
            _paymentModeID = instance._paymentModeID;
            _series = instance._series;
            _value = instance._value;
            _advance = instance._advance;
            _documentStatus = instance._documentStatus;
            _paymentMode = instance._paymentMode;
            _receiptTypeID = instance._receiptTypeID;
            _printTemplateID = instance._printTemplateID;
            _delegate = instance._delegate;
            _vehicle = instance._vehicle;
            _registrationNo = instance._registrationNo;
            _icSerial = instance._icSerial;
            _icNumber = instance._icNumber;
            _icIssuedBy = instance._icIssuedBy;
            _personalCode = instance._personalCode;
            _contactName = instance._contactName;
            _contactICSerial = instance._contactICSerial;
            _contactICNumber = instance._contactICNumber;
            _contactICIssuedBy = instance._contactICIssuedBy;
            _contactPersonalCode = instance._contactPersonalCode;
            _copies = instance._copies;
            _printDate = instance._printDate;
            _detailsNo = instance._detailsNo;
            // The details are deep-cloned so editing the clone's detail lines leaves the
            // original's collection untouched; a null collection stays null and is loaded lazily
            // again.
            if (instance._details != null)
                _details = instance._details.DeepClone();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Overridden only to add [JsonProperty], so the ID is part of the serialized receipt.
        /// </summary>
        [JsonProperty]
        public override int ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        [JsonProperty]
        public int ReceiptTypeID
        {
            get => _receiptTypeID;
            set
            {
                if (_receiptTypeID != value)
                {
                    _receiptTypeID = value;
                    OnPropertyChanged(ReceiptTypeIDProperty);
                    // Advance is kept in step with the receipt type here. The field is written
                    // directly, so no Advance change notification is raised. Setting the type to
                    // anything other than Advance clears the flag.
                    _advance = _receiptTypeID == (byte)ReceiptTypes.Advance;
                }
            }
        }

        /// <summary>
        /// Display name of the enum member whose value equals ReceiptTypeID, worked out on each
        /// read.
        /// </summary>
        public string ReceiptType => TypeHelper.GetEnumFriendlyName(typeof(ReceiptTypes), _receiptTypeID);

        [JsonProperty]
        public int? VisitID
        {
            get => _visitID;
            set
            {
                if (_visitID != value)
                {
                    _visitID = value;
                    OnPropertyChanged(VisitIDProperty);
                }
            }
        }

        [JsonProperty]
        public int CustomerID
        {
            get => _customerID;
            set
            {
                if (_customerID != value)
                {
                    _customerID = value;
                    OnPropertyChanged(CustomerIDProperty);
                }
            }
        }

        [JsonProperty]
        public int EmployeeID
        {
            get => _employeeID;
            protected set
            {
                if (_employeeID != value)
                {
                    _employeeID = value;
                    OnPropertyChanged(EmployeeIDProperty);
                }
            }
        }

        [JsonProperty]
        public DateTime ReceiptDate
        {
            get => _receiptDate;
            set
            {
                if (_receiptDate != value)
                {
                    _receiptDate = value;
                    OnPropertyChanged(ReceiptDateProperty);
                }
            }
        }

        [JsonProperty]
        public DateTime? IssueDate
        {
            get => _issueDate;
            set
            {
                if (_issueDate != value)
                {
                    _issueDate = value;
                    OnPropertyChanged(IssueDateProperty);
                }
            }
        }

        /// <summary>
        /// Gives an empty string rather than a formatted value when no issue date is set.
        /// </summary>
        public string FormattedIssueDate => _issueDate == null ? string.Empty : _issueDate.Value.FormatShortDate();

        [JsonProperty]
        public DateTime? DueDate
        {
            get => _dueDate;
            set
            {
                if (_dueDate != value)
                {
                    _dueDate = value;
                    OnPropertyChanged(DueDateProperty);
                }
            }
        }

        /// <summary>
        /// Changing the ID drops the cached PaymentModeInfo before notifying, so listeners that
        /// read PaymentMode get the new mode.
        /// </summary>
        [JsonProperty]
        public int? PaymentModeID
        {
            get => _paymentModeID;
            set
            {
                if (_paymentModeID != value)
                {
                    _paymentMode = null;
                    _paymentModeID = value;
                    OnPropertyChanged(PaymentModeIDProperty);
                }
            }
        }

        /// <summary>
        /// Reading with a null cache and a set ID loads the mode by ID; reading with no ID returns
        /// null.
        /// </summary>
        public PaymentModeInfo PaymentMode
        {
            get
            {
                if ((_paymentMode == null) && PaymentModeID.HasValue)
                    _paymentMode = PaymentModeInfo.GetByID(PaymentModeID.Value);
                return _paymentMode;
            }
            // The setter raises no change notification, and assigning null clears only the cache,
            // leaving PaymentModeID as it was, so the next read reloads the old mode.
            set
            {
                _paymentMode = value;
                if (_paymentMode != null)
                    _paymentModeID = _paymentMode.ID;
            }
        }

        /// <summary>
        /// The length check runs on TrimSeries's form: for example " AB . 0012 " trims to
        /// "AB.0012", 7 characters, which passes the 30 or 22 limit even though the raw text is
        /// longer.
        /// </summary>
        [JsonProperty]
        public string Series
        {
            get => _series;
            set
            {
                // When the current series is null or empty, the block runs even if the value is
                // unchanged, so validation and notification happen again.
                if (String.IsNullOrEmpty(_series) || _series != value)
                {
                    _series = value;
                    // Series with four or more dot-separated segments make TrimSeries return an
                    // empty string, so the check reports no error for them.
                    if (!string.IsNullOrEmpty(_series) && TrimSeries(_series).Length > SeriesMaxLength)
                        SetPropertyError(SeriesProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                       GetFriendlyName(SeriesProperty),
                                                                       SeriesMaxLength));
                    else
                        SetPropertyError(SeriesProperty, string.Empty);

                    OnPropertyChanged(SeriesProperty);
                }
            }
        }

        [JsonProperty]
        public decimal Value
        {
            get => _value;
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged(ValueProperty);
                }
            }
        }

        /// <summary>
        /// Setting this directly does not update ReceiptTypeID; only the type setter and Initialize
        /// keep the two in step.
        /// </summary>
        [JsonProperty]
        public bool Advance
        {
            get => _advance;
            set
            {
                if (_advance != value)
                {
                    _advance = value;
                    OnPropertyChanged(AdvanceProperty);
                }
            }
        }

        /// <summary>
        /// Serialized under "DocumentStatusID", the column and parameter name, rather than under
        /// the property name.
        /// </summary>
        [JsonProperty("DocumentStatusID")]
        public DocumentStatus Status
        {
            get => _documentStatus;
            set
            {
                // Once the status is Invalidated the setter ignores every later value, so an
                // invalidated receipt cannot be moved back.
                if ((_documentStatus != value) && (_documentStatus != DocumentStatus.Invalidated))
                {
                    _documentStatus = value;
                    OnPropertyChanged(DocumentStatusProperty);
                }
            }
        }

        /// <summary>
        /// Loads on first read: a new receipt gets an empty collection owned by this object, an
        /// existing one loads its rows by ID, and a deleted one stays null.
        /// </summary>
        public ReceiptDetailCollection Details
        {
            get
            {
                if (_details == null)
                    switch (State)
                    {
                        case ObjectState.New:
                            _details = new ReceiptDetailCollection(this);
                            break;

                        // Deleted receipts get no collection, so callers must handle a null
                        // Details in that state.
                        case ObjectState.Deleted:
                            break;

                        default:
                            _details = new ReceiptDetailCollection(this, ReceiptDetail.GetByReceiptID(ID));
                            break;
                    }

                return _details;
            }
        }

        /// <summary>
        /// Serialized and saved; the template object itself is looked up only by the explicit
        /// IPrintDocument.PrintTemplate property.
        /// </summary>
        [JsonProperty]
        public int? PrintTemplateID
        {
            get => _printTemplateID;
            set
            {
                if (_printTemplateID != value)
                {
                    _printTemplateID = value;
                    OnPropertyChanged(PrintTemplateIDProperty);
                    // reset loaded PrintTempalte!
                    _printTemplate = null;
                }
            }
        }

        /// <summary>
        /// As in every string setter below, an over-long value is still stored; only a property
        /// error is recorded, and an empty error string clears a previous one.
        /// </summary>
        [JsonProperty]
        public string Delegate
        {
            get => _delegate;
            set
            {
                if (_delegate != value)
                {
                    _delegate = value;
                    if (!string.IsNullOrEmpty(_delegate) && _delegate.Length > DelegateMaxLength)
                        SetPropertyError(DelegateProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                         GetFriendlyName(DelegateProperty),
                                                                         DelegateMaxLength));
                    else
                        SetPropertyError(DelegateProperty, string.Empty);

                    OnPropertyChanged(DelegateProperty);
                }
            }
        }

        [JsonProperty]
        public string Vehicle
        {
            get => _vehicle;
            set
            {
                if (_vehicle != value)
                {
                    _vehicle = value;
                    if (!string.IsNullOrEmpty(_vehicle) && _vehicle.Length > VehicleMaxLength)
                        SetPropertyError(VehicleProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                        GetFriendlyName(VehicleProperty),
                                                                        VehicleMaxLength));
                    else
                        SetPropertyError(VehicleProperty, string.Empty);

                    OnPropertyChanged(VehicleProperty);
                }
            }
        }

        [JsonProperty]
        public string RegistrationNo
        {
            get => _registrationNo;
            set
            {
                if (_registrationNo != value)
                {
                    _registrationNo = value;
                    if (!string.IsNullOrEmpty(_registrationNo) &&
                        (_registrationNo.Length > RegistrationNoMaxLength))
                        SetPropertyError(RegistrationNoProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                               GetFriendlyName(
                                                                                   RegistrationNoProperty),
                                                                               RegistrationNoMaxLength));
                    else
                        SetPropertyError(RegistrationNoProperty, string.Empty);

                    OnPropertyChanged(RegistrationNoProperty);
                }
            }
        }

        [JsonProperty]
        public string ICSerial
        {
            get => _icSerial;
            set
            {
                if (_icSerial != value)
                {
                    _icSerial = value;
                    if (!string.IsNullOrEmpty(_icSerial) && _icSerial.Length > ICSerialMaxLength)
                        SetPropertyError(ICSerialProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                         GetFriendlyName(ICSerialProperty),
                                                                         ICSerialMaxLength));
                    else
                        SetPropertyError(ICSerialProperty, string.Empty);

                    OnPropertyChanged(ICSerialProperty);
                }
            }
        }

        [JsonProperty]
        public string ICNumber
        {
            get => _icNumber;
            set
            {
                if (_icNumber != value)
                {
                    _icNumber = value;
                    if (!string.IsNullOrEmpty(_icNumber) && _icNumber.Length > ICNumberMaxLength)
                        SetPropertyError(ICNumberProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                         GetFriendlyName(ICNumberProperty),
                                                                         ICNumberMaxLength));
                    else
                        SetPropertyError(ICNumberProperty, string.Empty);

                    OnPropertyChanged(ICNumberProperty);
                }
            }
        }

        [JsonProperty]
        public string ICIssuedBy
        {
            get => _icIssuedBy;
            set
            {
                if (_icIssuedBy != value)
                {
                    _icIssuedBy = value;
                    if (!string.IsNullOrEmpty(_icIssuedBy) && _icIssuedBy.Length > ICIssuedByMaxLength)
                        SetPropertyError(ICIssuedByProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                           GetFriendlyName(ICIssuedByProperty),
                                                                           ICIssuedByMaxLength));
                    else
                        SetPropertyError(ICIssuedByProperty, string.Empty);

                    OnPropertyChanged(ICIssuedByProperty);
                }
            }
        }

        /// <summary>
        /// Serialized as "CNP", the same name as its table column and SQL parameter.
        /// </summary>
        [JsonProperty("CNP")]
        public string PersonalCode
        {
            get => _personalCode;
            set
            {
                if (_personalCode != value)
                {
                    _personalCode = value;
                    if (!string.IsNullOrEmpty(_personalCode) &&
                        (_personalCode.Length > PersonalCodeMaxLength))
                        SetPropertyError(PersonalCodeProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                             GetFriendlyName(PersonalCodeProperty),
                                                                             PersonalCodeMaxLength));
                    else
                        SetPropertyError(PersonalCodeProperty, string.Empty);

                    OnPropertyChanged(PersonalCodeProperty);
                }
            }
        }

        [JsonProperty]
        public string ContactName
        {
            get => _contactName;
            set
            {
                if (_contactName != value)
                {
                    _contactName = value;
                    if (!string.IsNullOrEmpty(_contactName) && _contactName.Length > ContactNameMaxLength)
                        SetPropertyError(ContactNameProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                            GetFriendlyName(ContactNameProperty),
                                                                            ContactNameMaxLength));
                    else
                        SetPropertyError(ContactNameProperty, string.Empty);

                    OnPropertyChanged(ContactNameProperty);
                }
            }
        }

        [JsonProperty]
        public string ContactICSerial
        {
            get => _contactICSerial;
            set
            {
                if (_contactICSerial != value)
                {
                    _contactICSerial = value;
                    if (!string.IsNullOrEmpty(_contactICSerial) && _contactICSerial.Length > ICSerialMaxLength)
                        SetPropertyError(ContactICSerialProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                                GetFriendlyName(ContactICSerialProperty),
                                                                                ICSerialMaxLength));
                    else
                        SetPropertyError(ContactICSerialProperty, string.Empty);

                    OnPropertyChanged(ContactICSerialProperty);
                }
            }
        }

        [JsonProperty]
        public string ContactICNumber
        {
            get => _contactICNumber;
            set
            {
                if (_contactICNumber != value)
                {
                    _contactICNumber = value;
                    if (!string.IsNullOrEmpty(_contactICNumber) && _contactICNumber.Length > ICNumberMaxLength)
                        SetPropertyError(ContactICNumberProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                                GetFriendlyName(ContactICNumberProperty),
                                                                                ICNumberMaxLength));
                    else
                        SetPropertyError(ContactICNumberProperty, string.Empty);

                    OnPropertyChanged(ContactICNumberProperty);
                }
            }
        }

        [JsonProperty]
        public string ContactICIssuedBy
        {
            get => _contactICIssuedBy;
            set
            {
                if (_contactICIssuedBy != value)
                {
                    _contactICIssuedBy = value;
                    if (!string.IsNullOrEmpty(_contactICIssuedBy) && _contactICIssuedBy.Length > ICIssuedByMaxLength)
                        SetPropertyError(ContactICIssuedByProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                                  GetFriendlyName(ContactICIssuedByProperty),
                                                                                  ICIssuedByMaxLength));
                    else
                        SetPropertyError(ContactICIssuedByProperty, string.Empty);

                    OnPropertyChanged(ContactICIssuedByProperty);
                }
            }
        }

        /// <summary>
        /// Serialized as "ContactCNP", matching the column and parameter name used in Save.
        /// </summary>
        [JsonProperty("ContactCNP")]
        public string ContactPersonalCode
        {
            get => _contactPersonalCode;
            set
            {
                if (_contactPersonalCode != value)
                {
                    _contactPersonalCode = value;
                    if (!string.IsNullOrEmpty(_contactPersonalCode) &&
                        (_contactPersonalCode.Length > PersonalCodeMaxLength))
                        SetPropertyError(ContactPersonalCodeProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                                                    GetFriendlyName(
                                                                                        ContactPersonalCodeProperty),
                                                                                    PersonalCodeMaxLength));
                    else
                        SetPropertyError(ContactPersonalCodeProperty, string.Empty);

                    OnPropertyChanged(ContactPersonalCodeProperty);
                }
            }
        }

        /// <summary>
        /// Protected setter: outside code changes the count only through the printing hooks, which
        /// add to it.
        /// </summary>
        [JsonProperty]
        public byte Copies
        {
            get => _copies;
            // Copies is a byte, so the additions in the printing hooks wrap modulo 256 in an
            // unchecked context.
            protected set
            {
                if (_copies != value)
                {
                    _copies = value;
                    OnPropertyChanged(CopiesProperty);
                }
            }
        }

        [JsonProperty]
        public DateTime? PrintDate
        {
            get => _printDate;
            set
            {
                if (_printDate != value)
                {
                    _printDate = value;
                    OnPropertyChanged(PrintDateProperty);
                }
            }
        }

        [JsonProperty]
        public int DetailsNo
        {
            get => _detailsNo;
            set
            {
                if (_detailsNo != value)
                {
                    _detailsNo = value;
                    OnPropertyChanged(DetailsNoProperty);
                }
            }
        }

        /// <summary>
        /// Display strings built from Value on each read; nothing is cached.
        /// </summary>
        public string FormattedTotalValue => Value.FormatCurrencyValue();

        public string ValueAsText => Value.FormatValueAsText();

        /// <summary>
        /// Three levels of paid-invoice text: series only, then series with paid value, then
        /// series, value and date.
        /// </summary>
        public string PaidInfo1 => GetPaidInfo(false, false);

        public string PaidInfo2 => GetPaidInfo(true, false);

        public string PaidInfo3 => GetPaidInfo(true, true);

        /// <summary>
        /// Name of the employee currently logged in, not a lookup of this receipt's EmployeeID.
        /// </summary>
        public string Employee => ApplicationContext.Current.CurrentEmployeeInfo.Name;

        /// <summary>
        /// Each read queries the customer again by CustomerID; callers reading it more than once
        /// should keep the result.
        /// </summary>
        public CustomerInfo CustomerInfo => CustomerInfo.GetByID(CustomerID);

        #endregion

        /// <summary>
        /// Used by the base class's cloning to call the copy constructor above.
        /// </summary>
        protected override Receipt CreateClone() => new Receipt(this);


        #region IPrintDocument Members

        /// <summary>
        /// The print date reported to the printing code is the receipt date, not IssueDate or
        /// PrintDate.
        /// </summary>
        DateTime IPrintDocument.Date => ReceiptDate;

        /// <summary>
        /// Cached like PaymentMode; returns null when no template ID is set, which sends
        /// ProvidePrintConfiguration down its no-template branch.
        /// </summary>
        PrintTemplateInfo IPrintDocument.PrintTemplate
        {
            get
            {
                if ((_printTemplate == null) && PrintTemplateID.HasValue)
                    _printTemplate = PrintTemplateInfo.GetByID(PrintTemplateID.Value);

                return _printTemplate;
            }
        }

        PrintOperation IPrintDocument.PrintOperation => PrintOperation.Receipt;

        /// <summary>
        /// The document type comes from the payment mode, so it depends on PaymentModeID being set.
        /// </summary>
        DocumentType IPrintDocument.DocumentType => PaymentMode.DocumentType;

        DocumentType IPrintDocument.LinkedDocumentType => DocumentType.Unspecified;

        IPrintDocument IPrintDocument.LinkedDocument => null;

        /// <summary>
        /// Receipts report that their series cannot be invalidated and that it is kept when
        /// printing fails.
        /// </summary>
        bool IPrintDocument.CanInvalidateSeries => false;

        bool IPrintDocument.PreserveSeriesOnPrintFailure => true;

        /// <summary>
        /// Set by the printing code; IPrintDocument.Save adds CurrentCopyNumber to Copies.
        /// </summary>
        public int CurrentCopyNumber { get; set; }

        public int MaxCopiesNumber { get; set; }

        /// <summary>
        /// Builds the print settings from either the receipt's own template or, without one, from
        /// the series layout and the current employee's defaults.
        /// </summary>
        PrintConfigurationInfo IPrintDocument.ProvidePrintConfiguration()
        {
            IPrintDocument doc = this;
            PrintTemplateInfo template = (PrintTemplateInfo)doc.PrintTemplate;

            // Looked up once and used both for the layout ID and for the proposed series below; it
            // may be null.
            DocumentSeries series = DocumentSeries.GetBySeries(Series, DocumentType.Receipt);

            PrintConfigurationInfo pcfg = PrintConfigurationInfo.CreateNew();
            // Without a template the user may pick one, while the layout stays fixed.
            if (template == null)
            {
                // A layout ID of 0 stands for no layout when the series is missing or has none,
                // and it also stops the proposed-series step below.
                int printLayoutID = 0;
                if (series != null)
                {
                    if (series.PrintLayoutID.HasValue)
                        printLayoutID = series.PrintLayoutID.Value;
                }

                pcfg.PrintLayoutID = printLayoutID;
                pcfg.PrintTemplateID = 0;
                // The identity and contact fields here come from the employee, not from this
                // receipt's stored values.
                pcfg.InitializeFrom(ApplicationContext.Current.CurrentEmployeeInfo);

                pcfg.EditablePrintLayout = false;
                pcfg.EditablePrintTemplate = true;
            }
            else
            {
                // With a template, the receipt's saved identity and contact fields are handed over
                // and neither layout nor template can be changed.
                pcfg.PrintLayoutID = template.PrintLayoutID;
                pcfg.PrintTemplateID = template.ID;
                pcfg.Delegate = Delegate;
                pcfg.PersonalCode = PersonalCode;
                pcfg.ICSerial = ICSerial;
                pcfg.ICNumber = ICNumber;
                pcfg.ICIssuedBy = ICIssuedBy;
                pcfg.Vehicle = Vehicle;
                pcfg.RegistrationNo = RegistrationNo;
                pcfg.ContactName = ContactName;
                pcfg.ContactICSerial = ContactICSerial;
                pcfg.ContactICNumber = ContactICNumber;
                pcfg.ContactICIssuedBy = ContactICIssuedBy;
                pcfg.ContactPersonalCode = ContactPersonalCode;

                pcfg.EditablePrintLayout = false;
                pcfg.EditablePrintTemplate = false;
            }

            // Only a configuration with a real layout gets a proposed series.
            if (pcfg.PrintLayoutID != 0)
                pcfg.SetProposedSeries(series, Series);

            // The receipt's own series is always set last and locked, after any proposal.
            pcfg.Series = Series;
            pcfg.EditableSeries = false;

            return pcfg;
        }

        /// <summary>
        /// The customer record is supplied with the receipt so it can be printed alongside.
        /// </summary>
        IBusinessObject[] IPrintDocument.ProvideOtherPrintObjects() => new IBusinessObject[] {Customer.GetByID(CustomerID)};

        /// <summary>
        /// Adds this print run's copies to the stored count, then saves through the static Save and
        /// returns the freshly reloaded instance.
        /// </summary>
        IPrintDocument IPrintDocument.Save()
        {
            Copies += (byte)CurrentCopyNumber;
            return Save(this);
        }

        /// <summary>
        /// Writes the new status, the dirty flag and the copy count straight to the row, without
        /// reloading or tracing.
        /// </summary>
        void IPrintDocument.UpdatePrintInfo(DocumentStatus status, int nowCopiesPrinted)
        {
            // Goes through the setter, so an already invalidated receipt keeps its status in
            // memory while the SQL below still writes the passed status.
            Status = status;
            // Example: Copies 1 and nowCopiesPrinted 2 gives 3, and that 3 is the value written to
            // the [Copies] column.
            Copies += (byte)nowCopiesPrinted;

            const string cmdFormat = "UPDATE [_Receipts] "
                                     + "SET [_Dirty] = @Dirty, [DocumentStatusID] = @DocumentStatusID, [Copies] = @Copies "
                                     + "WHERE [ID] = @ID";

            DbParameter[] parms = new[]
            {
    DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true),
    DataContext.Database.CreateParameter(DocumentStatusProperty, DbType.Byte, Convert.ToByte(status)),
    DataContext.Database.CreateParameter(CopiesProperty, DbType.Byte, Copies),
    DataContext.Database.CreateParameter("ID", DbType.Int32, ID)
};

            // The row is always flagged dirty here, whatever the in-memory Dirty value is.
            DataContext.Database.ExecuteNonQuery(cmdFormat, parms);
        }

        /// <summary>
        /// Receipts have no linked document, so there is nothing to create.
        /// </summary>
        void IPrintDocument.CreateLinkedDocument(string linkedDocumentSeries, bool useSameTemplate)
        {
        }

        ValidationResult IPrintDocument.ValidateLinkedDocument()
        {
            // a Receipt doesn't have any linked Document, hence validation must always succeed!
            return new ValidationResult(true, string.Empty);
        }

        #endregion

        /// <summary>
        /// Copies the template and identity fields back from a print configuration; each assignment
        /// goes through the setter, so length errors are still recorded.
        /// </summary>
        public void UpdateFrom(PrintConfigurationInfo printConfiguration)
        {
            // The previous suppression flag is saved and restored rather than reset to false, so a
            // caller that had already suppressed notifications stays suppressed.
            bool suppressNotifications = SuppressChangeNotifications;
            SuppressChangeNotifications = true;

            PrintTemplateID = printConfiguration.PrintTemplateID;
            Delegate = printConfiguration.Delegate;
            Vehicle = printConfiguration.Vehicle;
            RegistrationNo = printConfiguration.RegistrationNo;
            ICSerial = printConfiguration.ICSerial;
            ICNumber = printConfiguration.ICNumber;
            ICIssuedBy = printConfiguration.ICIssuedBy;
            PersonalCode = printConfiguration.PersonalCode;
            ContactName = printConfiguration.ContactName;
            ContactICSerial = printConfiguration.ContactICSerial;
            ContactICNumber = printConfiguration.ContactICNumber;
            ContactICIssuedBy = printConfiguration.ContactICIssuedBy;
            ContactPersonalCode = printConfiguration.ContactPersonalCode;

            // No notification is raised afterwards for the fields that changed.
            SuppressChangeNotifications = suppressNotifications;
        }

        #region Factory Methods

        /// <summary>
        /// A new receipt starts in the New state and dirty, owned by the current employee with zero
        /// detail lines; ID is assigned only on Save.
        /// </summary>
        public static Receipt CreateNew() => new Receipt
        {
            OriginalState = ObjectState.New,
            _dirty = true,
            _employeeID = ApplicationContext.Current.CurrentEmployeeInfo.ID,
            _detailsNo = 0
        };

        /// <summary>
        /// Returns null when no row has this ID.
        /// </summary>
        public static Receipt GetByID(int id)
        {
            Receipt instance = null;

            // The ID is passed as a parameter, not formatted into the SQL.
            string cmd = String.Format("{0} WHERE ID = @ID", GetSelectQuery());
            using (IDataReader reader = DataContext.Database.ExecuteReader(cmd, DataContext.Database.CreateParameter("ID", DbType.Int32, id)))
                if (reader.Read())
                {
                    instance = new Receipt();
                    instance.Initialize(reader);
                }

            return instance;
        }

        /// <summary>
        /// Every receipt of a customer, in whatever order the database returns them.
        /// </summary>
        public static BindingList<Receipt> GetByCustomerID(int customerID) => GetByFilter(PropertyEquals(CustomerIDProperty, customerID));

        /// <summary>
        /// The database query narrows to the same customer and an earlier receipt date; the
        /// invalidated-status and today checks run in memory, and the latest match or null is
        /// returned.
        /// </summary>
        public static Receipt GetPreviousInvalidatedReceiptToday(Receipt receipt)
        {
            // Because ReceiptDate is strictly less than the given receipt's, the receipt itself is
            // never returned.
            return GetByFilter(PropertyEquals(CustomerIDProperty, receipt.CustomerID).
                               And(PropertyLessThan(ReceiptDateProperty, receipt.ReceiptDate)))
                   .Where(r => (r.Status == DocumentStatus.Invalidated) && (r.ReceiptDate.Date == DateTime.Today))
                   .OrderBy(r => r.ReceiptDate).LastOrDefault();
        }

        /// <summary>
        /// Turns the filter specification into a WHERE clause plus parameters; an empty clause
        /// selects every row.
        /// </summary>
        public static BindingList<Receipt> GetByFilter(IFilterSpecification<Receipt> filterSpecification)
        {
            BindingList<Receipt> outList = new BindingList<Receipt>();

            StringBuilder sb = new StringBuilder(GetSelectQuery());
            IList<DbParameter> parms = new List<DbParameter>();

            // The translator fills parms by reference, and they are passed with the query below.
            string filterClause = DataContext.Database.TranslateFilterSpecification(filterSpecification, ref parms);
            if (!string.IsNullOrEmpty(filterClause))
                sb.AppendFormat(" WHERE {0}", filterClause);

            using (IDataReader reader = DataContext.Database.ExecuteReader(sb.ToString(), parms.ToArray()))
                while (reader.Read())
                {
                    Receipt instance = new Receipt();
                    instance.Initialize(reader);
                    outList.Add(instance);
                }

            return outList;
        }

        /// <summary>
        /// Loads every row of the table with no filter.
        /// </summary>
        public static BindingList<Receipt> GetAll()
        {
            BindingList<Receipt> outList = new BindingList<Receipt>();

            using (IDataReader reader = DataContext.Database.ExecuteReader(GetSelectQuery()))
                while (reader.Read())
                {
                    Receipt instance = new Receipt();
                    instance.Initialize(reader);
                    outList.Add(instance);
                }

            return outList;
        }

        /// <summary>
        /// Writes the receipt with an insert or update chosen by its state, then returns a new
        /// instance read back from the database; callers must use the returned object, since the
        /// passed one is not updated.
        /// </summary>
        public static Receipt Save(Receipt instance)
        {
            if (instance == null)
                throw new ArgumentNullException(nameof(instance));

            // Unchanged receipts return the same instance without touching the database or writing
            // a trace.
            if (instance.State == ObjectState.Unchanged)
                return instance; // no-op

            // Pending edits are committed first so the parameters below read the final values.
            if (instance.IsEdit)
                instance.EndEdit();

            int id = instance.ID;
            string cmdFormat = null;

            // A new receipt gets its ID from the shared counter; a changed one keeps its current
            // ID for the WHERE clause.
            switch (instance.State)
            {
                case ObjectState.New:
                    // The counter value becomes the row key and is the ID used to reload the
                    // receipt afterwards.
                    id = DbCounter.Current.GetNextValue();
                    cmdFormat = GetInsertQuery();
                    break;

                case ObjectState.Changed:
                    cmdFormat = GetUpdateQuery();
                    break;
            }

            // One parameter per column, named to match the @names in both queries; the update
            // query simply never refers to some of them beyond @ID, and the "Details" parameter
            // carries DetailsNo.
            IList<DbParameter> parms = new List<DbParameter>
            {
                DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, instance.Dirty),
                DataContext.Database.CreateParameter("ID", DbType.Int32, id),
                DataContext.Database.CreateParameter(VisitIDProperty, DbType.Int32, instance.VisitID),
                DataContext.Database.CreateParameter(CustomerIDProperty, DbType.Int32, instance.CustomerID),
                DataContext.Database.CreateParameter(EmployeeIDProperty, DbType.Int32, instance.EmployeeID),
                DataContext.Database.CreateParameter(ReceiptDateProperty, DbType.DateTime, instance.ReceiptDate),
                DataContext.Database.CreateParameter(IssueDateProperty, DbType.DateTime, instance.IssueDate),
                DataContext.Database.CreateParameter(DueDateProperty, DbType.DateTime, instance.DueDate),
                DataContext.Database.CreateParameter(PaymentModeIDProperty, DbType.Int32, instance.PaymentModeID),
                DataContext.Database.CreateParameter(SeriesProperty, DbType.AnsiString, instance.Series),
                DataContext.Database.CreateParameter(ValueProperty, DbType.Decimal, instance.Value),
                DataContext.Database.CreateParameter(AdvanceProperty, DbType.Boolean, instance.Advance),
                DataContext.Database.CreateParameter(DocumentStatusProperty, DbType.Byte, Convert.ToByte(instance.Status)),
                DataContext.Database.CreateParameter(PrintTemplateIDProperty, DbType.Int32, instance.PrintTemplateID),
                DataContext.Database.CreateParameter(DelegateProperty, DbType.AnsiString, instance.Delegate),
                DataContext.Database.CreateParameter(VehicleProperty, DbType.AnsiString, instance.Vehicle),
                DataContext.Database.CreateParameter(RegistrationNoProperty, DbType.AnsiString, instance.RegistrationNo),
                DataContext.Database.CreateParameter(ICSerialProperty, DbType.AnsiString, instance.ICSerial),
                DataContext.Database.CreateParameter(ICNumberProperty, DbType.AnsiString, instance.ICNumber),
                DataContext.Database.CreateParameter(ICIssuedByProperty, DbType.AnsiString, instance.ICIssuedBy),
                DataContext.Database.CreateParameter("CNP", DbType.AnsiString, instance.PersonalCode),
                DataContext.Database.CreateParameter(ContactNameProperty, DbType.AnsiString, instance.ContactName),
                DataContext.Database.CreateParameter(ContactICSerialProperty, DbType.AnsiString, instance.ContactICSerial),
                DataContext.Database.CreateParameter(ContactICNumberProperty, DbType.AnsiString, instance.ContactICNumber),
                DataContext.Database.CreateParameter(ContactICIssuedByProperty, DbType.AnsiString, instance.ContactICIssuedBy),
                DataContext.Database.CreateParameter("ContactCNP", DbType.AnsiString, instance.ContactPersonalCode),
                DataContext.Database.CreateParameter(CopiesProperty, DbType.Byte, instance.Copies),
                DataContext.Database.CreateParameter(PrintDateProperty, DbType.DateTime, instance.PrintDate),
                DataContext.Database.CreateParameter(DetailsProperty, DbType.Int32, instance.DetailsNo)
            };

            DataContext.Database.ExecuteNonQuery(cmdFormat, parms.ToArray());

            // The reload gives back database-derived state, including ReceiptTypeID, which is
            // rebuilt from the Advance flag.
            instance = GetByID(id);
            // The trace runs after the write and cannot make Save fail, since it swallows its own
            // errors.
            TraceReceipt(instance);
            return instance;
        }

        /// <summary>
        /// Saves the header with an up-to-date detail count, then saves the detail lines under the
        /// reloaded header, and finally drops the detail cache.
        /// </summary>
        public static Receipt SaveComplete(Receipt instance)
        {
            // Taken before Save because Save returns a different instance whose Details would load
            // fresh from the database and lose unsaved lines.
            ReceiptDetailCollection details = instance.Details;

            // Example: three detail lines store 3 in the [Details] column.
            instance.DetailsNo = details?.Count ?? 0;
            instance = Save(instance);

            // Detail lines are written only when something in the collection changed.
            if (details.HasChanges())
            {
                // Re-parents the lines to the reloaded instance so they are saved against the new
                // ID, which matters for a receipt that was new.
                details.SetParent(instance);
                details.Save();
            }

            // Clears the cache so the next Details read loads the saved lines from the database.
            instance.ResetReceiptDetails();
            return instance;
        }

        #endregion

        /// <summary>
        /// Reads columns by position, so the indexes must follow GetSelectQuery's column order
        /// exactly.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            // Column 0 is [_Dirty] and column 1 is [ID].
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _visitID = record.IsDBNull(2) ? (int?)null : record.GetInt32(2);
            _customerID = record.GetInt32(3);
            _employeeID = record.GetInt32(4);

            _receiptDate = record.GetDateTime(5);
            _issueDate = record.IsDBNull(6) ? (DateTime?)null : record.GetDateTime(6);
            _dueDate = record.IsDBNull(7) ? (DateTime?)null : record.GetDateTime(7);
            // PaymentModeID may be NULL when no payment mode was chosen.
            _paymentModeID = record.IsDBNull(8) ? (int?)null : record.GetInt32(8);
            // A NULL series becomes an empty string, while the other NULL text columns below
            // become null.
            _series = record.IsDBNull(9) ? string.Empty : record.GetString(9);
            _value = record.GetDecimal(10);
            _advance = record.GetBoolean(11);
            // The table stores no type, so a receipt read back is either Advance or Invoices; any
            // other type set before saving is not restored.
            _receiptTypeID = _advance ? (int)ReceiptTypes.Advance : (int)ReceiptTypes.Invoices;

            // GetSelectQuery returns 29 columns, so it takes this branch; a reader with 13 columns
            // or fewer gets only the detail count, from column 12.
            if (record.FieldCount > 13) // Select full version!
            {
                _documentStatus = (DocumentStatus)record.GetByte(12);
                _printTemplateID = record.IsDBNull(13) ? (int?)null : record.GetInt32(13);
                _delegate = record.IsDBNull(14) ? null : record.GetString(14);
                _vehicle = record.IsDBNull(15) ? null : record.GetString(15);
                _registrationNo = record.IsDBNull(16) ? null : record.GetString(16);
                _icSerial = record.IsDBNull(17) ? null : record.GetString(17);
                _icNumber = record.IsDBNull(18) ? null : record.GetString(18);
                _icIssuedBy = record.IsDBNull(19) ? null : record.GetString(19);
                _personalCode = record.IsDBNull(20) ? null : record.GetString(20);
                _contactName = record.IsDBNull(21) ? null : record.GetString(21);
                _contactICSerial = record.IsDBNull(22) ? null : record.GetString(22);
                _contactICNumber = record.IsDBNull(23) ? null : record.GetString(23);
                _contactICIssuedBy = record.IsDBNull(24) ? null : record.GetString(24);
                _contactPersonalCode = record.IsDBNull(25) ? null : record.GetString(25);
                _copies = record.GetByte(26);
                _printDate = record.IsDBNull(27) ? (DateTime?)null : record.GetDateTime(27);
                _detailsNo = record.GetInt32(28);
            }
            else // Select simple version!
                _detailsNo = record.GetInt32(12);
        }

        /// <summary>
        /// Column order here fixes the positions Initialize reads: column 12 is DocumentStatusID
        /// and column 28 is Details.
        /// </summary>
        internal static string GetSelectQuery() => "SELECT [_Dirty], [ID], [VisitID], [CustomerID], [EmployeeID], [ReceiptDate], [IssueDate], "
                                                   + "[DueDate], [PaymentModeID], [Series], [Value], [Advance], [DocumentStatusID], "
                                                   + "[PrintTemplateID], [Delegate], [Vehicle], [RegistrationNo], [ICSerial], [ICNumber], "
                                                   + "[ICIssuedBy], [CNP], [ContactName], [ContactICSerial], [ContactICNumber], "
                                                   + "[ContactICIssuedBy], [ContactCNP], [Copies], [PrintDate], [Details] "
                                                   + "FROM [_Receipts]";

        /// <summary>
        /// Every column is written, including the ID produced by the counter in Save.
        /// </summary>
        private static string GetInsertQuery() => "INSERT INTO [_Receipts]("
                                                  + "[_Dirty], [ID], [VisitID], [CustomerID], [EmployeeID], [ReceiptDate], [IssueDate], "
                                                  + "[DueDate], [PaymentModeID], [Series], [Value], [Advance], [DocumentStatusID], "
                                                  + "[PrintTemplateID], [Delegate], [Vehicle], [RegistrationNo], [ICSerial], [ICNumber], "
                                                  + "[ICIssuedBy], [CNP], [ContactName], [ContactICSerial], [ContactICNumber], "
                                                  + "[ContactICIssuedBy], [ContactCNP], [Copies], [PrintDate], [Details]) "
                                                  + "VALUES (@Dirty, @ID, @VisitID, @CustomerID, @EmployeeID, @ReceiptDate, @IssueDate, "
                                                  + "@DueDate, @PaymentModeID, @Series, @Value, @Advance, @DocumentStatusID, "
                                                  + "@PrintTemplateID, @Delegate, @Vehicle, @RegistrationNo, @ICSerial, @ICNumber, "
                                                  + "@ICIssuedBy, @CNP, @ContactName, @ContactICSerial, @ContactICNumber, "
                                                  + "@ContactICIssuedBy, @ContactCNP, @Copies, @PrintDate, @Details)";

        /// <summary>
        /// Every column except ID is overwritten, so the whole in-memory state replaces the row.
        /// </summary>
        private static string GetUpdateQuery() => "UPDATE [_Receipts] SET [_Dirty] = @Dirty, [VisitID] = @VisitID, [CustomerID] = @CustomerID, [EmployeeID] = @EmployeeID, "
                                                  + "[ReceiptDate] = @ReceiptDate, [IssueDate] = @IssueDate, [DueDate] = @DueDate, [PaymentModeID] = @PaymentModeID, "
                                                  + "[Series] = @Series, [Value] = @Value, [Advance] = @Advance, [DocumentStatusID] = @DocumentStatusID, "
                                                  + "[PrintTemplateID] = @PrintTemplateID, [Delegate] = @Delegate, [Vehicle] = @Vehicle, [RegistrationNo] = @RegistrationNo, "
                                                  + "[ICSerial] = @ICSerial, [ICNumber] = @ICNumber, [ICIssuedBy] = @ICIssuedBy, [CNP] = @CNP, [ContactName] = @ContactName, "
                                                  + "[ContactICSerial] = @ContactICSerial, [ContactICNumber] = @ContactICNumber, [ContactICIssuedBy] = @ContactICIssuedBy, "
                                                  + "[ContactCNP] = @ContactCNP, [Copies] = @Copies, [PrintDate] = @PrintDate, [Details] = @Details "
                                                  + "WHERE [ID] = @ID";

        /// <summary>
        /// Disposes and drops the cached collection, so the next Details read rebuilds it according
        /// to State.
        /// </summary>
        private void ResetReceiptDetails()
        {
            if (_details != null)
            {
                _details.Dispose();
                _details = null;
            }
        }

        /// <summary>
        /// Trims spaces around each dot-separated part, for up to three parts; four or more parts
        /// give an empty string.
        /// </summary>
        private string TrimSeries(string series)
        {
            // Example: " A . B " splits into " A " and " B ", which becomes "A.B".
            string[] segments = series.Split('.');
            StringBuilder trimmedSeries = new StringBuilder();
            switch (segments.Length)
            {
                case 1:
                    trimmedSeries.AppendFormat("{0}", segments[0].Trim());
                    break;

                case 2:
                    trimmedSeries.AppendFormat("{0}.{1}", segments[0].Trim(), segments[1].Trim());
                    break;

                case 3:
                    trimmedSeries.AppendFormat("{0}.{1}.{2}", segments[0].Trim(), segments[1].Trim(), segments[2].Trim());
                    break;
            }

            return trimmedSeries.ToString();
        }

        /// <summary>
        /// Builds the paid-invoice text for print; an invalidated receipt or an advance gives a
        /// fixed text instead of the detail list.
        /// </summary>
        private string GetPaidInfo(bool displayValue, bool displayDate)
        {
            // The invalidated check comes first, so a cancelled advance shows the cancelled text.
            if (Status == DocumentStatus.Invalidated)
                return Resources.Receipt_Canceled;

            // Advances list no invoices, so their details are not loaded here.
            if (Advance)
                return Resources.ReceiptTypes_Advance;

            StringBuilder sb = new StringBuilder();
            // Reading Details can load the lines from the database; on a deleted receipt it is
            // null.
            foreach (ReceiptDetail detail in Details)
            {
                sb.Append(detail.InvoiceSeries);

                // The paid value is formatted with the default currency's precision and the date
                // with "." separators, each after a "/".
                if (displayValue)
                    sb.AppendFormat("/{0}", detail.PayedValue.FormatDecimalValue(ApplicationContext.Current.DefaultCurrency.Precision));

                if (displayDate)
                    sb.AppendFormat("/{0}", detail.Date.FormatShortDate("."));

                sb.Append(", ");
            }

            // Drops the trailing ", ": for invoices A1 and B2 the text "A1, B2, " becomes "A1,
            // B2"; with no details the builder is empty and nothing is removed.
            if (sb.Length > 1)
                sb.Remove(sb.Length - 2, 2);

            return sb.ToString();
        }

        /// <summary>
        /// Writes the saved receipt, and for a negative customer ID the customer and owner records
        /// too, as encrypted lines to a data file.
        /// </summary>
        private static void TraceReceipt(Receipt receipt)
        {
            try
            {
                // Only [JsonProperty] members are serialized, because of the opt-in attribute on
                // the class.
                string receiptSerial = JsonConvert.SerializeObject(receipt);
                string customerSerial = null;
                string ownerSerial = null;

                // Customers with a non-negative ID are not written at all.
                if (receipt.CustomerID < 0)
                {
                    CustomerInfo customer = CustomerInfo.GetByID(receipt.CustomerID, false);
                    // A customer that is its own owner is written once, as the owner line only.
                    if (customer.ID == customer.OwnerID)
                        ownerSerial = JsonConvert.SerializeObject(customer);
                    else
                    {
                        // A separate owner is written only when its ID is also negative; the
                        // customer is written either way.
                        if (customer.OwnerID < 0)
                            ownerSerial = JsonConvert.SerializeObject(CustomerInfo.GetByID(customer.OwnerID, false));

                        customerSerial = JsonConvert.SerializeObject(customer);
                    }
                }
                
                // FileMode.Create truncates the file, so it holds only the most recent saved
                // receipt.
                using (FileStream fileStream = File.Open(ApplicationContext.Current.GetDataFileName("r", true), FileMode.Create, FileAccess.ReadWrite))
                using (StreamWriter fileWriter = new StreamWriter(fileStream))
                {
                    // Lines are written owner first, then customer, then receipt, each tagged with
                    // its "o|", "c|" or "r|" prefix before encryption.
                    if (ownerSerial != null)
                        fileWriter.WriteLine(CryptEngine.EncryptText("o|" + ownerSerial));

                    if (customerSerial != null)
                        fileWriter.WriteLine(CryptEngine.EncryptText("c|" + customerSerial));

                    fileWriter.WriteLine(CryptEngine.EncryptText("r|" + receiptSerial));
                }
            }
            catch (Exception)
            {
                // do not bother!
            }
        }
        #region Methods

        /// <summary>
        /// True for New, Changed and Deleted receipts alike; only Unchanged counts as no change.
        /// </summary>
        public bool HasChanges()
        {
            return State != ObjectState.Unchanged;
        }

        /// <summary>
        /// Public entry to the protected SetPropertyError; an empty error string clears the entry,
        /// as the setters do.
        /// </summary>
        public void ManagePropertyError(string propertyName, string error)
        {
            SetPropertyError(propertyName, error);
        }

        /// <summary>
        /// Merges all current error messages to build a readable string.
        /// </summary>
        /// <returns>A string containing all error messages.</returns>
        public StringBuilder GetErrors()
        {
            StringBuilder builder = new StringBuilder();
            // One line per recorded error, in the order the Errors collection yields them; without
            // errors the builder is empty.
            if (HasErrors)
            {
                foreach (KeyValuePair<string, string> kvp in Errors)
                    builder.AppendLine(kvp.Value);
            }

            return builder;
        }

        #endregion

    }
}
