/*
 * Models a sale document that is either read from the _Sales table or rebuilt from an unfinished
 * header row in _UHeaders, then printed, paid and saved. Rows enter through GetSelectQuery or
 * GetUHeaderSelectQuery and Initialize, and new sales are built in memory by GenerateFrom from an
 * SHeader and a print configuration. SaveComplete writes the header, then its detail lines, then
 * the transaction id and finally the _UHeaderSales link, in that order. Through IPrintDocument the
 * sale supplies its print configuration, can create or find a linked cash Receipt, saves itself
 * together with that receipt, and records print results directly in the database. Paid, unpaid and
 * cash amounts are computed lazily from receipt details and kept in nullable cache fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
	// <summary>
	/// This class represents the properties and methods of a Sale.
	/// 
	/// Generated 9/10/2020 3:46:24 PM
	/// 
	/// </summary>
	public class Sale : TaltedexBusinessObject<Sale>, IDatabaseObject, IPrintDocument, IUnpaidDocument
    {
        #region Fields

        /// <summary>
        /// Set for sales generated from an unfinished header; IsUnfinished compares it with ID, and
        /// SaveComplete uses it to insert or delete the matching _UHeaderSales row.
        /// </summary>
        private int? _uHeaderID;
        /// <summary>
        /// Filled by SaveComplete after the header row is saved; when no transaction id is passed
        /// in, it becomes the sale's own ID.
        /// </summary>
        private int? _transactionID;
        private int _saleTypeID;
        private string _linkID;
        private string _series;
        private int? _visitID;
        private int _customerID;
        private int _employeeID;
        private int _bankID;
        private DateTime _saleDate;
        private int? _depotID;
        private int _paymentModeID;
        private int _paymentType;
        private int _paymentTerm;
        private DateTime _dueDate;
        /// <summary>
        /// Net amount. It is negative for returns, because GenerateFrom and GetUnfinishedByFilter
        /// both flip the sign when the sale type is a return.
        /// </summary>
        private decimal _value;
        private decimal _vatValue;
        /// <summary>
        /// Lazy cache for the IUnpaidDocument cash amount; null means it has not been computed or
        /// assigned yet.
        /// </summary>
        private decimal? _cashValue;
        private decimal _weight;
        private string _comment;
        /// <summary>
        /// Stored as a byte in the DocumentStatusID column; the sale starts as Waiting when built
        /// by GenerateFrom.
        /// </summary>
        private DocumentStatus _status;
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
        private byte _copies;
        private DateTime? _printDate;
        private int? _saleID;
        /// <summary>
        /// Lazy cache for the IUnpaidDocument unpaid amount, which is TotalValue minus
        /// GetPaidValue; OnRejectChanges sets it back to null.
        /// </summary>
        private decimal? _unpaidValue;
        /// <summary>
        /// Lazy cache for GetPaidValue; null forces the next call to query receipt details again,
        /// and OnRejectChanges resets it.
        /// </summary>
        private decimal? _paidValue;
        /// <summary>
        /// Only read, from the SyncDocumentStatusID column; neither the insert nor the update query
        /// writes it. CanBeCanceled and CanBeReprinted compare it with Printed.
        /// </summary>
        private DocumentStatus _syncDocumentStatus;
        /// <summary>
        /// Starts as the Details column of the row, is replaced by the real line count when Details
        /// is first loaded or when GenerateFrom fills the lines, and is saved back through the
        /// ProductsCount parameter.
        /// </summary>
        private int _productsCount;
        /// <summary>
        /// Loaded on first access by the Details property; ResetDetails disposes it and sets it
        /// back to null.
        /// </summary>
        private SaleDetailCollection _details;
        private SaleVATInfoCollection _vatDetails;
        /// <summary>
        /// These lookup objects are cached lazily and cleared when their id changes, so each getter
        /// reloads after the id it depends on is changed.
        /// </summary>
        private PrintTemplateInfo _printTemplate;
        private SaleTypeInfo _saleTypeInfo;
        private PaymentModeInfo _paymentModeInfo;
        /// <summary>
        /// The linked receipt, either found through FindLinkedReceipt or built by GenerateReceipt;
        /// LinkedDocument returns it as is, and IPrintDocument.Save saves it after the sale.
        /// </summary>
        private Receipt _receipt;
        /// <summary>
        /// Series for the linked receipt; the setter also copies it onto _receipt when a receipt is
        /// already held.
        /// </summary>
        private string _linkedDocumentSeries;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the value and sets ValueChanged event for UHeaderID property.
        /// </summary>
        public int? UHeaderID
        {
            get { return _uHeaderID; }
            protected set
            {
                // Every setter here assigns and raises OnPropertyChanged only when the new value
                // differs, so assigning the same value again raises no notification.
                if (_uHeaderID != value)
                {
                    _uHeaderID = value;
                    OnPropertyChanged(UHeaderIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for TransactionID property.
        /// </summary>
        public int? TransactionID
        {
            get { return _transactionID; }
            protected set
            {
                if (_transactionID != value)
                {
                    _transactionID = value;
                    OnPropertyChanged(TransactionIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for SaleTypeID property.
        /// </summary>
        public int SaleTypeID
        {
            get { return _saleTypeID; }
            protected set
            {
                if (_saleTypeID != value)
                {
                    _saleTypeID = value;
                    // Clearing the cached SaleTypeInfo makes SaleType look the type up again;
                    // IsReturn, the print document type and the linked document type all read
                    // through SaleType.
                    _saleTypeInfo = null;    // Lazy load        
                    OnPropertyChanged(SaleTypeIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets SaleType.
        /// </summary>
        public SaleTypeInfo SaleType
        {
            // Looked up once for the current id; if SaleTypeInfo.GetByID returns null, the
            // null-coalescing form repeats the lookup on every access.
            get { return _saleTypeInfo ?? (_saleTypeInfo = SaleTypeInfo.GetByID(_saleTypeID)); }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for LinkID property.
        /// </summary>
        public string LinkID
        {
            get { return _linkID; }
            protected set
            {
                if (_linkID != value)
                {
                    _linkID = value;
                    // Length rule shared by the string setters: null or empty always passes, a
                    // value longer than the limit records a property error (a 26-character LinkID
                    // against LinkIDMaxLength 25, for example), and a valid value clears the error
                    // with an empty message. The value is stored in both cases.
                    if (!string.IsNullOrEmpty(_linkID) && _linkID.Length > LinkIDMaxLength)
                    {
                        SetPropertyError(LinkIDProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(LinkIDProperty), LinkIDMaxLength));
                    }
                    else
                    {
                        SetPropertyError(LinkIDProperty, string.Empty);
                    }

                    OnPropertyChanged(LinkIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for Series property.
        /// </summary>
        public string Series
        {
            get { return _series; }
            // Public, unlike most setters here, so code outside the class can renumber the sale;
            // LinkedDocumentSeries is separate and only affects the receipt.
            set
            {
                if (_series != value)
                {
                    _series = value;
                    if (!string.IsNullOrEmpty(_series) && _series.Length > SeriesMaxLength)
                    {
                        SetPropertyError(SeriesProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(SeriesProperty), SeriesMaxLength));
                    }
                    else
                    {
                        SetPropertyError(SeriesProperty, string.Empty);
                    }

                    OnPropertyChanged(SeriesProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for VisitID property.
        /// </summary>
        public int? VisitID
        {
            get { return _visitID; }
            protected set
            {
                if (_visitID != value)
                {
                    _visitID = value;
                    OnPropertyChanged(VisitIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for CustomerID property.
        /// </summary>
        public int CustomerID
        {
            get { return _customerID; }
            protected set
            {
                if (_customerID != value)
                {
                    _customerID = value;
                    OnPropertyChanged(CustomerIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for EmployeeID property.
        /// </summary>
        public int EmployeeID
        {
            get { return _employeeID; }
            protected set
            {
                if (_employeeID != value)
                {
                    _employeeID = value;
                    OnPropertyChanged(EmployeeIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for BankID property.
        /// </summary>
        public int BankID
        {
            get { return _bankID; }
            protected set
            {
                if (_bankID != value)
                {
                    _bankID = value;
                    OnPropertyChanged(BankIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for SaleDate property.
        /// </summary>
        public DateTime SaleDate
        {
            get { return _saleDate; }
            protected set
            {
                if (_saleDate != value)
                {
                    _saleDate = value;
                    OnPropertyChanged(SaleDateProperty);
                }
            }
        }

        /// <summary>
        /// From IUnpaidDocument, SaleDate property
        /// </summary>
        DateTime IUnpaidDocument.Date
        {
            // Unpaid-document consumers see the sale date as the document date.
            get { return SaleDate; }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for DepotID property.
        /// </summary>
        public int? DepotID
        {
            get { return _depotID; }
            protected set
            {
                if (_depotID != value)
                {
                    _depotID = value;
                    OnPropertyChanged(DepotIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for PaymentModeID property.
        /// </summary>
        public int PaymentModeID
        {
            get { return _paymentModeID; }
            protected set
            {
                if (_paymentModeID != value)
                {
                    _paymentModeID = value;
                    // Clearing the cached PaymentModeInfo keeps PaymentMode, and through it
                    // LinkedDocumentType and the cash filter, in step with the new id.
                    _paymentModeInfo = null;    // Lazy load
                    OnPropertyChanged(PaymentModeIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets PaymentMode
        /// </summary>
        public PaymentModeInfo PaymentMode
        {
            // Same lazy pattern as SaleType: cached after a successful lookup and looked up again
            // while the result is null.
            get { return _paymentModeInfo ?? (_paymentModeInfo = PaymentModeInfo.GetByID(_paymentModeID)); }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for PaymentType property.
        /// </summary>
        public int PaymentType
        {
            get { return _paymentType; }
            protected set
            {
                if (_paymentType != value)
                {
                    _paymentType = value;
                    OnPropertyChanged(PaymentTypeProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for PaymentTerm property.
        /// </summary>
        public int PaymentTerm
        {
            get { return _paymentTerm; }
            protected set
            {
                if (_paymentTerm != value)
                {
                    _paymentTerm = value;
                    OnPropertyChanged(PaymentTermProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for DueDate property.
        /// </summary>
        public DateTime DueDate
        {
            get { return _dueDate; }
            protected set
            {
                if (_dueDate != value)
                {
                    _dueDate = value;
                    OnPropertyChanged(DueDateProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for Value property.
        /// </summary>
        public decimal Value
        {
            get { return _value; }
            protected set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged(ValueProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for VATValue property.
        /// </summary>
        public decimal VATValue
        {
            get { return _vatValue; }
            protected set
            {
                if (_vatValue != value)
                {
                    _vatValue = value;
                    OnPropertyChanged(VATValueProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for Weight property.
        /// </summary>
        public decimal Weight
        {
            get { return _weight; }
            protected set
            {
                if (_weight != value)
                {
                    _weight = value;
                    OnPropertyChanged(WeightProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for Comment property.
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            protected set
            {
                if (_comment != value)
                {
                    _comment = value;
                    if (!string.IsNullOrEmpty(_comment) && _comment.Length > CommentMaxLength)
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

        /// <summary>
        /// Gets the value and sets ValueChanged event for Status property.
        /// </summary>
        public DocumentStatus Status
        {
            get { return _status; }
            // Public and not validated; UpdatePrintInfo sets it and then persists it with its own
            // UPDATE statement instead of a full save.
            set
            {
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged(StatusProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for PrintTemplateID property.
        /// </summary>
        public int? PrintTemplateID
        {
            get { return _printTemplateID; }
            protected set
            {
                if (_printTemplateID != value)
                {
                    _printTemplateID = value;
                    OnPropertyChanged(PrintTemplateIDProperty);
                    // Dropping the cached template after the notification makes
                    // IPrintDocument.PrintTemplate load the template for the new id on its next
                    // access.
                    _printTemplate = null;
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for Delegate property.
        /// </summary>
        public string Delegate
        {
            get { return _delegate; }
            protected set
            {
                if (_delegate != value)
                {
                    _delegate = value;
                    if (!string.IsNullOrEmpty(_delegate) && _delegate.Length > DelegateMaxLength)
                    {
                        SetPropertyError(DelegateProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(DelegateProperty), DelegateMaxLength));
                    }
                    else
                    {
                        SetPropertyError(DelegateProperty, string.Empty);
                    }

                    OnPropertyChanged(DelegateProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for Vehicle property.
        /// </summary>
        public string Vehicle
        {
            get { return _vehicle; }
            protected set
            {
                if (_vehicle != value)
                {
                    _vehicle = value;
                    if (!string.IsNullOrEmpty(_vehicle) && _vehicle.Length > VehicleMaxLength)
                    {
                        SetPropertyError(VehicleProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(VehicleProperty), VehicleMaxLength));
                    }
                    else
                    {
                        SetPropertyError(VehicleProperty, string.Empty);
                    }

                    OnPropertyChanged(VehicleProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for RegistrationNo property.
        /// </summary>
        public string RegistrationNo
        {
            get { return _registrationNo; }
            protected set
            {
                if (_registrationNo != value)
                {
                    _registrationNo = value;
                    if (!string.IsNullOrEmpty(_registrationNo) && _registrationNo.Length > RegistrationNoMaxLength)
                    {
                        SetPropertyError(RegistrationNoProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(RegistrationNoProperty), RegistrationNoMaxLength));
                    }
                    else
                    {
                        SetPropertyError(RegistrationNoProperty, string.Empty);
                    }

                    OnPropertyChanged(RegistrationNoProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for ICSerial property.
        /// </summary>
        public string ICSerial
        {
            get { return _icSerial; }
            protected set
            {
                if (_icSerial != value)
                {
                    _icSerial = value;
                    if (!string.IsNullOrEmpty(_icSerial) && _icSerial.Length > ICSerialMaxLength)
                    {
                        SetPropertyError(ICSerialProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ICSerialProperty), ICSerialMaxLength));
                    }
                    else
                    {
                        SetPropertyError(ICSerialProperty, string.Empty);
                    }

                    OnPropertyChanged(ICSerialProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for ICNumber property.
        /// </summary>
        public string ICNumber
        {
            get { return _icNumber; }
            protected set
            {
                if (_icNumber != value)
                {
                    _icNumber = value;
                    if (!string.IsNullOrEmpty(_icNumber) && _icNumber.Length > ICNumberMaxLength)
                    {
                        SetPropertyError(ICNumberProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ICNumberProperty), ICNumberMaxLength));
                    }
                    else
                    {
                        SetPropertyError(ICNumberProperty, string.Empty);
                    }

                    OnPropertyChanged(ICNumberProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for ICIssuedBy property.
        /// </summary>
        public string ICIssuedBy
        {
            get { return _icIssuedBy; }
            protected set
            {
                if (_icIssuedBy != value)
                {
                    _icIssuedBy = value;
                    if (!string.IsNullOrEmpty(_icIssuedBy) && _icIssuedBy.Length > ICIssuedByMaxLength)
                    {
                        SetPropertyError(ICIssuedByProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ICIssuedByProperty), ICIssuedByMaxLength));
                    }
                    else
                    {
                        SetPropertyError(ICIssuedByProperty, string.Empty);
                    }

                    OnPropertyChanged(ICIssuedByProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for PersonalCode property.
        /// </summary>
        public string PersonalCode
        {
            get { return _personalCode; }
            protected set
            {
                if (_personalCode != value)
                {
                    _personalCode = value;
                    if (!string.IsNullOrEmpty(_personalCode) && _personalCode.Length > PersonalCodeMaxLength)
                    {
                        SetPropertyError(PersonalCodeProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(PersonalCodeProperty), PersonalCodeMaxLength));
                    }
                    else
                    {
                        SetPropertyError(PersonalCodeProperty, string.Empty);
                    }

                    OnPropertyChanged(PersonalCodeProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for ContactName property.
        /// </summary>
        public string ContactName
        {
            get { return _contactName; }
            set
            {
                if (_contactName != value)
                {
                    _contactName = value;
                    if (!string.IsNullOrEmpty(_contactName) && _contactName.Length > ContactNameMaxLength)
                    {
                        SetPropertyError(ContactNameProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ContactNameProperty), ContactNameMaxLength));
                    }
                    else
                    {
                        SetPropertyError(ContactNameProperty, string.Empty);
                    }

                    OnPropertyChanged(ContactNameProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for ContactICSerial property.
        /// </summary>
        public string ContactICSerial
        {
            get { return _contactICSerial; }
            protected set
            {
                if (_contactICSerial != value)
                {
                    _contactICSerial = value;
                    // The contact identity fields reuse the customer limits ICSerialMaxLength,
                    // ICNumberMaxLength, ICIssuedByMaxLength and PersonalCodeMaxLength; only
                    // ContactName has its own constant.
                    if (!string.IsNullOrEmpty(_contactICSerial) && _contactICSerial.Length > ICSerialMaxLength)
                    {
                        SetPropertyError(ContactICSerialProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ContactICSerialProperty), ICSerialMaxLength));
                    }
                    else
                    {
                        SetPropertyError(ContactICSerialProperty, string.Empty);
                    }

                    OnPropertyChanged(ContactICSerialProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for ContactICNumber property.
        /// </summary>
        public string ContactICNumber
        {
            get { return _contactICNumber; }
            set
            {
                if (_contactICNumber != value)
                {
                    _contactICNumber = value;
                    if (!string.IsNullOrEmpty(_contactICNumber) && _contactICNumber.Length > ICNumberMaxLength)
                    {
                        SetPropertyError(ContactICNumberProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ContactICNumberProperty), ICNumberMaxLength));
                    }
                    else
                    {
                        SetPropertyError(ContactICNumberProperty, string.Empty);
                    }

                    OnPropertyChanged(ContactICNumberProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for ContactICIssuedBy property.
        /// </summary>
        public string ContactICIssuedBy
        {
            get { return _contactICIssuedBy; }
            set
            {
                if (_contactICIssuedBy != value)
                {
                    _contactICIssuedBy = value;
                    if (!string.IsNullOrEmpty(_contactICIssuedBy) && _contactICIssuedBy.Length > ICIssuedByMaxLength)
                    {
                        SetPropertyError(ContactICIssuedByProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ContactICIssuedByProperty), ICIssuedByMaxLength));
                    }
                    else
                    {
                        SetPropertyError(ContactICIssuedByProperty, string.Empty);
                    }

                    OnPropertyChanged(ContactICIssuedByProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for ContactPersonalCode property.
        /// </summary>
        public string ContactPersonalCode
        {
            get { return _contactPersonalCode; }
            set
            {
                if (_contactPersonalCode != value)
                {
                    _contactPersonalCode = value;
                    if (!string.IsNullOrEmpty(_contactPersonalCode) && _contactPersonalCode.Length > PersonalCodeMaxLength)
                    {
                        SetPropertyError(ContactPersonalCodeProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ContactPersonalCodeProperty), PersonalCodeMaxLength));
                    }
                    else
                    {
                        SetPropertyError(ContactPersonalCodeProperty, string.Empty);
                    }

                    OnPropertyChanged(ContactPersonalCodeProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for Copies property.
        /// </summary>
        public byte Copies
        {
            get { return _copies; }
            protected set
            {
                if (_copies != value)
                {
                    _copies = value;
                    OnPropertyChanged(CopiesProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for PrintDate property.
        /// </summary>
        public DateTime? PrintDate
        {
            get { return _printDate; }
            // Public and not validated; nothing in this class assigns it, but Initialize reads it
            // and the insert and update queries write it.
            set
            {
                if (_printDate != value)
                {
                    _printDate = value;
                    OnPropertyChanged(PrintDateProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value and sets ValueChanged event for SaleID property.
        /// </summary>
        public int? SaleID
        {
            get { return _saleID; }
            protected set
            {
                if (_saleID != value)
                {
                    _saleID = value;
                    OnPropertyChanged(SaleIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the FK document status from sync database
        /// </summary>
        public DocumentStatus SyncDocumentStatus
        {
            // Read-only view of the status stored in the SyncDocumentStatusID column.
            get { return _syncDocumentStatus; }
        }

        public SaleDetailCollection Details
        {
            get
            {
                // Built on first access in one of three ways: a sale in the Create state gets an
                // empty collection, an unfinished sale loads its lines by its header ID together
                // with the return flag, and a saved sale loads them by sale ID. The count found
                // here replaces the count read from the row.
                if (_details == null)
                {
                    _details = State == ObjectState.Create
                        ? new SaleDetailCollection(this)
                        : new SaleDetailCollection(this,
                                                   IsUnfinished
                                                       ? SaleDetail.GetUnfinishedByUHeaderID(ID, IsReturn)
                                                       : SaleDetail.GetBySaleID(ID));
                    _productsCount = _details.Count;
                }
                return _details;
            }
        }

        public int ProductsCount
        {
            get { return _productsCount; }
        }

        public bool IsUnfinished
        {
            get
            {
                // Rows read through GetUHeaderSelectQuery alias ID as UHeaderID, so they always
                // satisfy this; a row from _Sales satisfies it only when its stored UHeaderID
                // equals its own ID.
                return ID == UHeaderID;
            }
        }

        public bool IsUnconfirmed
        {
            // True for unfinished sales and for sales still Waiting or whose print failed; a
            // Printed or Invalidated sale that is not unfinished counts as confirmed.
            get { return IsUnfinished || Status == Model.DocumentStatus.Waiting || Status == Model.DocumentStatus.PrintFailed; }
        }

        public decimal TotalValue
        {
            // Net plus VAT. For returns both parts are negative, so the total is too: -100 and -19
            // give -119.
            get { return Value + VATValue; }
        }

        #region IUnpaidDocument impl.

        decimal IUnpaidDocument.UnpaidValue
        {
            // Computed once and cached: a TotalValue of 120 with 50 already paid gives 70. The
            // setter writes the cache directly, and that figure stays until OnRejectChanges clears
            // it.
            get { return (_unpaidValue ?? (_unpaidValue = TotalValue - GetPaidValue())).Value; }
            set { _unpaidValue = value; }
        }

        decimal IUnpaidDocument.UnconfirmedValue
        {
            // Sales report no unconfirmed amount, and assignments to it are ignored.
            get { return decimal.Zero; }
            set { }
        }

        decimal IUnpaidDocument.CashValue
        {
            get 
            {
                // Sums PayedValue over the receipt details that point at this sale, counting only
                // those whose receipt is not Invalidated and has a payment mode flagged as cash.
                // Each detail loads its own receipt by id. The result is cached until assigned.
                if (_cashValue == null)
                {
                    var receiptDetails = ReceiptDetail.GetByFilter(ReceiptDetail.PropertyEquals(SaleIDProperty, ID));
                    _cashValue = receiptDetails.Count == 0
                                ? decimal.Zero
                                : receiptDetails.Where(d => { var detailReceipt = Receipt.GetByID(d.ReceiptID); return detailReceipt.Status != Model.DocumentStatus.Invalidated && detailReceipt.PaymentMode != null && detailReceipt.PaymentMode.IsCash; }).Sum(d => d.PayedValue);
                }
                return _cashValue.Value;
            }
            set { _cashValue = value; }
        }

        int IUnpaidDocument.EmployeeID
        {
            // Reports the employee of the current application context, not the EmployeeID stored
            // on the sale.
            get { return ApplicationContext.Current.CurrentEmployeeInfo.ID; }
        }

        bool IUnpaidDocument.Packaging
        {
            // A sale never counts as a packaging document for unpaid-document purposes.
            get { return false; }
        }

        public bool IsFullyPaid
        {
            // Exact equality: with TotalValue 100, a paid sum of 100 gives true, while 60 or 120
            // both give false. GetPaidValue queries receipts only on its first call.
            get { return TotalValue == GetPaidValue(); }
        }

        public bool IsReturn
        {
            // Depends on SaleType resolving; the type ids that GetSaleTypeFilter groups as returns
            // are a separate, hard-coded list.
            get { return SaleType.IsReturn; }
        }

        public string LinkedDocumentSeries
        {
            get { return _linkedDocumentSeries; }
            set
            {
                if (_linkedDocumentSeries != value)
                {
                    // The receipt, if one is already held, takes the new series at once, so a
                    // later CreateLinkedDocument call with a different series renumbers an
                    // existing receipt.
                    _linkedDocumentSeries = value;

                    if (_receipt != null)
                    {
                        _receipt.Series = _linkedDocumentSeries;
                    }
                }
            }
        }

        #endregion IUnpaidDocument impl.

        #region DI helper properties

        public DocumentStatusInfo DocumentStatus
        {
            // Because this property is named after the DocumentStatus enum, the name resolves to
            // the property in expressions inside the class, which is why status comparisons are
            // written as Model.DocumentStatus.
            get { return DocumentStatusInfo.GetByStatus(Status); }
        }

        public decimal BasicQuantity
        {
            // Each of these sums makes Details load its lines if they have not been loaded yet.
            get { return Details.Sum(d => d.BasicQuantity); }
        }
        
        public decimal Quantity
        {
            get { return Details.Sum(d => d.Quantity); }
        }

        public decimal ViceTax
        {
            get { return Details.Sum(d => d.ViceTax); }
        }

        public SaleVATInfoCollection VATDetails
        {
            // Built once from this sale and kept for the lifetime of the instance; the clone
            // constructor does not carry it over.
            get { return _vatDetails ?? (_vatDetails = new SaleVATInfoCollection(this)); }
        }

        public string VATQuotas
        {
            // Joins each VAT line's Quota with a comma and a space, so quotas 9 and 19 give "9,
            // 19"; with no VAT lines the result is an empty join.
            get { return string.Join(", ", VATDetails.Select(d => d.Quota).ToArray()); }
        }

        public Receipt Receipt
        {
            get
            {
                // New sales have no ID to search by, so the lookup is skipped; for saved sales a
                // null result leaves the field null and the lookup runs again on the next access.
                if (_receipt == null && State != ObjectState.Create)
                {
                    _receipt = FindLinkedReceipt();
                }

                return _receipt;
            }
        }

        #endregion DI helper properties

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructs a Sale.
        /// </summary>
        protected Sale()
            : base()
        { }

        /// <summary>
        /// Copies every persisted field plus the paid and unpaid caches and the _receipt reference,
        /// so the clone shares the source's receipt object. The lookup caches, _vatDetails and
        /// _cashValue are not copied and reload on demand.
        /// </summary>
        protected Sale(Sale instance)
            : base(instance)
        {
            this._uHeaderID = instance._uHeaderID;
            this._transactionID = instance._transactionID;
            this._saleTypeID = instance._saleTypeID;
            this._linkID = instance._linkID;
            this._series = instance._series;
            this._visitID = instance._visitID;
            this._customerID = instance._customerID;
            this._employeeID = instance._employeeID;
            this._bankID = instance._bankID;
            this._saleDate = instance._saleDate;
            this._depotID = instance._depotID;
            this._paymentModeID = instance._paymentModeID;
            this._paymentType = instance._paymentType;
            this._paymentTerm = instance._paymentTerm;
            this._dueDate = instance._dueDate;
            this._value = instance._value;
            this._vatValue = instance._vatValue;
            this._weight = instance._weight;
            this._comment = instance._comment;
            this._status = instance._status;
            this._printTemplateID = instance._printTemplateID;
            this._delegate = instance._delegate;
            this._vehicle = instance._vehicle;
            this._registrationNo = instance._registrationNo;
            this._icSerial = instance._icSerial;
            this._icNumber = instance._icNumber;
            this._icIssuedBy = instance._icIssuedBy;
            this._personalCode = instance._personalCode;
            this._contactName = instance._contactName;
            this._contactICSerial = instance._contactICSerial;
            this._contactICNumber = instance._contactICNumber;
            this._contactICIssuedBy = instance._contactICIssuedBy;
            this._contactPersonalCode = instance._contactPersonalCode;
            this._copies = instance._copies;
            this._printDate = instance._printDate;
            this._saleID = instance._saleID;
            this._syncDocumentStatus = instance._syncDocumentStatus;
            this._unpaidValue = instance._unpaidValue;
            this._paidValue = instance._paidValue;
            this._productsCount = instance._productsCount;
            this._receipt = instance._receipt;
            this._linkedDocumentSeries = instance._linkedDocumentSeries;

            // The clone gets its own details collection from DeepClone, re-parented so its lines
            // point at the clone rather than the source.
            if (instance._details != null)
            {
                this._details = instance._details.DeepClone();
                this._details.SetParent(this);
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Used by the base class to clone through the copy constructor above.
        /// </summary>
        protected override Sale CreateClone()
        {
            return new Sale(this);
        }

        /// <summary>
        /// Accepting changes cascades to the lines; going through Details here loads them from the
        /// database if they were never loaded.
        /// </summary>
        protected override void OnAcceptChanges()
        {
            base.OnAcceptChanges();

            Details.AcceptChanges();
        }

        protected override void OnRejectChanges()
        {
            base.OnRejectChanges();

            // The paid and unpaid caches are dropped so the next read recomputes them from the
            // receipt details in the database.
            _unpaidValue = null;
            _paidValue = null;

            Details.RejectChanges();
        }

        protected override void OnSetAdded()
        {
            base.OnSetAdded();

            // Marking the sale as added marks every line as added too, again loading the lines if
            // needed.
            Details.SetAdded();
        }

        /// <summary>
        /// Disposes the loaded lines and forgets them, so the next Details access builds a fresh
        /// collection; it does nothing when no lines are loaded.
        /// </summary>
        private void ResetDetails()
        {
            if (_details != null)
            {
                _details.Dispose();
                _details = null;
            }
        }

        /// <summary>
        /// Builds an unsaved receipt that mirrors this sale's customer, dates, payment mode and
        /// identity data, paying the whole TotalValue in one detail line. The detail's SaleID and
        /// InvoiceSeries are provisional, because IPrintDocument.Save overwrites them with the
        /// saved sale's values.
        /// </summary>
        private Receipt GenerateReceipt(string series, bool useSameTemplate)
        {
            var receipt = Receipt.CreateNew();
            if (VisitID != null)
                receipt.VisitID = VisitID.Value;
            receipt.CustomerID = CustomerID;
            receipt.ReceiptDate = SaleDate;
            receipt.Series = series;
            receipt.DueDate = DueDate;
            receipt.PaymentModeID = PaymentModeID;
            receipt.Value = TotalValue;
            // A sale with PaymentTerm 0 gets a receipt that is already Printed; any other term
            // leaves it Waiting.
            receipt.Status = PaymentTerm == 0 ? Model.DocumentStatus.Printed : Model.DocumentStatus.Waiting;
            // The sale's template is reused only on request; otherwise the receipt has no template
            // id.
            receipt.PrintTemplateID = useSameTemplate ? PrintTemplateID : null;
            receipt.Delegate = Delegate;
            receipt.Vehicle = Vehicle;
            receipt.RegistrationNo = RegistrationNo;
            receipt.ICSerial = ICSerial;
            receipt.ICNumber = ICNumber;
            receipt.ICIssuedBy = ICIssuedBy;
            receipt.PersonalCode = PersonalCode;
            receipt.ContactName = ContactName;
            receipt.ContactICSerial = ContactICSerial;
            receipt.ContactICNumber = ContactICNumber;
            receipt.ContactICIssuedBy = ContactICIssuedBy;
            receipt.ContactPersonalCode = ContactPersonalCode;

            var receiptDetail = ReceiptDetail.CreateNew(receipt);
            receiptDetail.InvoiceSeries = Series;
            receiptDetail.SaleID = ID;
            receiptDetail.Date = receipt.ReceiptDate;
            receiptDetail.DueDate = receipt.DueDate;
            // The single line covers the full amount: with TotalValue 119, UnpaidValue, PayedValue
            // and TotalValue of the detail are all 119.
            receiptDetail.UnpaidValue = receiptDetail.PayedValue = receipt.Value;
            receiptDetail.TotalValue = receiptDetail.PayedValue;
            receipt.Details.Add(receiptDetail);    

            return receipt;
        }

        /// <summary>
        /// Chooses the amount that counts against credit from settings. Returns contribute nothing
        /// unless NegativeInvoiceInReceipts is on, and otherwise the payment term selects which
        /// setting decides whether the full TotalValue counts. For example, PaymentTerm 30 with
        /// SaleTermPaymentInCredit on gives TotalValue, and the same sale with the setting off
        /// gives zero.
        /// </summary>
        public decimal GetValueThatAffectsCredit()
        {
            if (IsReturn && !ApplicationContext.Current.GetSetting<bool>("NegativeInvoiceInReceipts", false))
            {
                return decimal.Zero;
            }
            // -1000 is tested together with the positive terms and before the negative-term
            // branch, so it follows SaleTermPaymentInCredit rather than
            // SaleAdvancePaymentInCredit.
            if (PaymentTerm > 0 || PaymentTerm == -1000)
            {
                return ApplicationContext.Current.GetSetting<bool>("SaleTermPaymentInCredit", false) ? TotalValue : decimal.Zero;
            }
            if (PaymentTerm == 0)
            {
                return ApplicationContext.Current.GetSetting<bool>("SaleDownPaymentInCredit", false) ? TotalValue : decimal.Zero;
            }
            if (PaymentTerm < 0)
            {
                return ApplicationContext.Current.GetSetting<bool>("SaleAdvancePaymentInCredit", false) ? TotalValue : decimal.Zero;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Sums PayedValue over every receipt detail pointing at this sale whose receipt is not
        /// Invalidated, loading each receipt by id. No details give zero. The result is cached
        /// until OnRejectChanges clears it.
        /// </summary>
        public decimal GetPaidValue()
        {
            if (_paidValue == null)
            {
                var receiptDetails = ReceiptDetail.GetByFilter(ReceiptDetail.PropertyEquals(SaleIDProperty, ID));
                _paidValue = receiptDetails.Count == 0 ? decimal.Zero : receiptDetails.Where(d => Receipt.GetByID(d.ReceiptID).Status != Model.DocumentStatus.Invalidated).Sum(d => d.PayedValue);
            }

            return _paidValue.Value;
        }

        /// <summary>
        /// Unfinished and already invalidated sales can never be canceled. Otherwise only a Waiting
        /// or print-failed sale, or a Printed one that is not yet synchronized or whose synced
        /// status is not Printed, is considered. Example: with TotalValue 100, no payments allow
        /// cancelling; 40 paid does not; 100 paid allows it only if the first linked receipt uses
        /// the sale's own PrintTemplateID.
        /// </summary>
        public bool CanBeCanceled()
        {
            if (IsUnfinished || Status == Model.DocumentStatus.Invalidated)
            {
                return false;
            }

            // This is the same Printed test as CanBeReprinted, applied before looking at payments.
            if (Status == Model.DocumentStatus.Waiting || Status == Model.DocumentStatus.PrintFailed || (Status == Model.DocumentStatus.Printed && (!IsSynchronized || SyncDocumentStatus != Model.DocumentStatus.Printed)))
            {
                // no receipt for this sale
                decimal paidValue = GetPaidValue();
                if (paidValue == decimal.Zero)
                    return true;    // OK -> can be canceled

                // Invoice is payed fully
                if (paidValue == TotalValue)
                {
                    // Only a full payment reaches this lookup, and only the receipt of the first
                    // matching detail is checked.
                    Receipt receipt = FindLinkedReceipt();
                    if (receipt != null && receipt.PrintTemplateID == PrintTemplateID) // a fully payed invoice: it is Ok -> can be canceled
                    { 
                        return true;
                    }
                }
            }

            return false;
        }

        public bool CanBePrinted()
        {
            // Printing is offered only for unfinished-free sales that are Waiting or whose
            // previous print failed.
            return IsUnfinished ? false : (Status == Model.DocumentStatus.Waiting || Status == Model.DocumentStatus.PrintFailed);
        }

        public bool CanBeReprinted()
        {
            // A reprint needs a Printed sale that is either not synchronized yet or whose synced
            // status is not Printed.
            return IsUnfinished ? false : (Status == Model.DocumentStatus.Printed && (!IsSynchronized || SyncDocumentStatus != Model.DocumentStatus.Printed));
        }

        public bool CanBeEncashed()
        {
            if (IsReturn)
                return false;

            // Encashing needs a non-return invoice-type sale dated today, already Printed and not
            // yet fully paid; the comparison uses only the date part of SaleDate.
            return SaleDate.Date == DateTime.Today.Date && Status == Model.DocumentStatus.Printed &&
                   SaleType.DocumentType == DocumentType.Invoice && !IsFullyPaid;
        }

        /// <summary>
        /// Returns the receipt of the first receipt detail that references this sale, or null when
        /// none does; with several details, the others are ignored.
        /// </summary>
        internal Receipt FindLinkedReceipt()
        {
            Receipt receipt = null;
            ReceiptDetail receiptDetail = ReceiptDetail.GetByFilter(ReceiptDetail.PropertyEquals(SaleIDProperty, ID)).FirstOrDefault();
            if (receiptDetail != null)
                receipt = Receipt.GetByID(receiptDetail.ReceiptID);

            return receipt;
        }

        #region IPrintDocument impl.

        DateTime IPrintDocument.Date
        {
            get { return SaleDate; }
        }

        PrintTemplateInfo IPrintDocument.PrintTemplate
        {
            get
            {
                // Loaded only when a template id is set; without one, or while the lookup returns
                // null, the getter returns null and tries again next time.
                if (_printTemplate == null)
                {
                    if (PrintTemplateID.HasValue)
                    {
                        _printTemplate = PrintTemplateInfo.GetByID(PrintTemplateID.Value);
                    }
                }

                return _printTemplate;
            }
        }

        PrintOperation IPrintDocument.PrintOperation
        {
            get { return SaleType.PrintOperation; }
        }

        DocumentType IPrintDocument.DocumentType
        {
            get { return SaleType.DocumentType; }
        }

        DocumentType IPrintDocument.LinkedDocumentType
        {
            // A cash receipt is linked only for a non-return invoice with PaymentTerm 0 whose
            // payment mode issues receipts and carries the Cash flag. Example: such an invoice
            // with PaymentTerm 0 asks for a Receipt, while the same invoice with PaymentTerm 30,
            // or any return, gets Unspecified.
            get { return PaymentTerm == 0 && !SaleType.IsReturn && SaleType.DocumentType == DocumentType.Invoice && PaymentMode.DocumentType == DocumentType.Receipt && PaymentMode.PropertiesMask.HasFlag(PaymentModeProperties.Cash) ? DocumentType.Receipt : DocumentType.Unspecified; }
        }

        public IPrintDocument LinkedDocument
        {
            // Returns the field, not the Receipt property, so it performs no lookup and is null
            // until CreateLinkedDocument, IPrintDocument.Save or the Receipt property has filled
            // it.
            get { return _receipt; }
        }

        bool IPrintDocument.CanInvalidateSeries
        {
            // Sales allow their series to be invalidated, and a failed print does not keep the
            // series.
            get { return true; }
        }

        bool IPrintDocument.PreserveSeriesOnPrintFailure
        {
            get { return false; }
        }

        public int CurrentCopyNumber { get; set; }

        public int MaxCopiesNumber { get; set; }

        PrintConfigurationInfo IPrintDocument.ProvidePrintConfiguration()
        {
            // Without a template id there is nothing to configure, so the caller receives null.
            if (PrintTemplateID == null)
                return null;

            PrintTemplateInfo printTemplate = ((IPrintDocument)this).PrintTemplate;

            PrintConfigurationInfo printConfiguration = PrintConfigurationInfo.CreateNew();
            // A template id that no longer resolves leaves layout and template at 0 instead of
            // failing.
            printConfiguration.PrintLayoutID = printTemplate != null ? printTemplate.PrintLayoutID : 0;
            printConfiguration.PrintTemplateID = printTemplate != null ? printTemplate.ID : 0;
            printConfiguration.Delegate = Delegate;
            printConfiguration.PersonalCode = PersonalCode;
            printConfiguration.ICSerial = ICSerial;
            printConfiguration.ICNumber = ICNumber;
            printConfiguration.ICIssuedBy = ICIssuedBy;
            printConfiguration.Vehicle = Vehicle;
            printConfiguration.RegistrationNo = RegistrationNo;
            printConfiguration.ContactName = ContactName;
            printConfiguration.ContactICSerial = ContactICSerial;
            printConfiguration.ContactICNumber = ContactICNumber;
            printConfiguration.ContactICIssuedBy = ContactICIssuedBy;
            printConfiguration.ContactPersonalCode = ContactPersonalCode;
            printConfiguration.EditablePrintLayout = false;
            printConfiguration.EditablePrintTemplate = false;

            printConfiguration.Series = Series;
            // Once the sale already carries a series, that series is proposed and locked, so the
            // configuration cannot switch it to another one.
            if (printConfiguration.IsSeriesSetted())
            {
                printConfiguration.SetProposedSeries(null, Series);
                printConfiguration.EditableSeries = false;
            }

            return printConfiguration;
        }

        IBusinessObject[] IPrintDocument.ProvideOtherPrintObjects()
        {
            // The customer is handed to printing as an extra data object beside the sale.
            Customer customer = Customer.GetByID(CustomerID);

            return new IBusinessObject[] { customer };
        }

        IPrintDocument IPrintDocument.Save()
        {
            // The sale is saved first so the receipt can point at its real ID; Save returns a
            // freshly loaded instance, or this one when nothing changed.
            Sale savedInstance = Save(this);

            if (_receipt != null)
            {
                // Only the first receipt line is retargeted, which matches the single line
                // GenerateReceipt builds.
                _receipt.Details[0].SaleID = savedInstance.ID;
                _receipt.Details[0].InvoiceSeries = savedInstance.Series;
                // The receipt is saved against the saved sale wrapped as an unpaid document, with
                // credit control applied only when that feature is licensed; the saved receipt
                // replaces _receipt and is attached to the returned instance.
                _receipt = ReceiptManager.SaveReceipt(_receipt, new UnpaidDocument[] { new UnpaidDocument(savedInstance) }, LicensingService.IsFeatureLicensed(SalesModule.CreditControllerFeature), false);
                savedInstance._receipt = _receipt;
            }

            return savedInstance;
        }

        void IPrintDocument.UpdatePrintInfo(DocumentStatus status, int nowCopiesPrinted)
        {
            // Status and Copies change in memory first, then a direct UPDATE writes them and marks
            // the row dirty without a full save. For example, Copies 1 with 2 new copies becomes
            // 3. PrintDate is not touched here.
            Status = status;
            Copies += (byte)nowCopiesPrinted;

            DataContext.Database.ExecuteNonQuery("UPDATE [_Sales] SET [_Dirty] = @Dirty, [DocumentStatusID] = @DocumentStatusID, [Copies] = @Copies WHERE [ID] = @ID", new DbParameter[] {
                                                    DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true),
                                                    DataContext.Database.CreateParameter("DocumentStatusID", DbType.Byte, Convert.ToByte(status)),
                                                    DataContext.Database.CreateParameter(CopiesProperty, DbType.Byte, Copies),
                                                    DataContext.Database.CreateParameter("ID", DbType.Int32, ID)});
        }

        void IPrintDocument.CreateLinkedDocument(string series, bool useSameTemplate)
        {
            // Setting the series first renumbers a receipt that is already held before any lookup
            // or generation.
            LinkedDocumentSeries = series;

            if (_receipt == null)
            {
                // Only a saved sale can already have a receipt in the database; a new sale skips
                // the lookup and always generates one.
                if (State != ObjectState.Create)
                {
                    _receipt = FindLinkedReceipt();
                }

                if (_receipt == null)
                {
                    // A newly generated receipt takes the series passed in directly, since
                    // LinkedDocumentSeries had no receipt to update above.
                    _receipt = GenerateReceipt(series, useSameTemplate);
                }
            }
        }

        public ValidationResult ValidateLinkedDocument()
        { 
            // The linked receipt is always reported as valid, with an empty message.
            return new ValidationResult(true, string.Empty);
        }

        public void UpdateFrom(PrintConfigurationInfo printConfiguration)
        {
            bool oldSuppressChangeNotifications = SuppressChangeNotifications;
            // Change notifications are suppressed while the print choices are copied back, and the
            // earlier setting is restored afterwards rather than forced off, so a caller that had
            // already suppressed them keeps that state. The length checks in the setters still
            // run.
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

            SuppressChangeNotifications = oldSuppressChangeNotifications;
        }

        #endregion IPrintDocument impl.

        /// <summary>
        /// Builds an unsaved sale from an unfinished header: header fields come from sHeader, print
        /// and identity fields from printConfiguration, and the sale starts as a dirty, Waiting
        /// document in the Create state. For returns, Value and VATValue change sign, so a header
        /// Value of 100 becomes -100. SaleDate is the header date moved forward by delayedSeconds.
        /// </summary>
        public static Sale GenerateFrom(SHeader sHeader, PrintConfigurationInfo printConfiguration, int delayedSeconds)
        {
            Guard.ArgumentNull(printConfiguration, "printConfiguration");
            // Zero keeps the header date; any negative delay throws before anything is built.
            if (delayedSeconds < 0)
            {
                throw new ArgumentOutOfRangeException("delayedSeconds");
            }

            // The return flag is read once and used both for the header sign and for every
            // generated line.
            bool isReturn = SaleTypeInfo.GetByID(sHeader.SaleTypeID).IsReturn;
            Sale instance = new Sale()
            {
                OriginalState = ObjectState.Create,
                Dirty = true,
                UHeaderID = sHeader.UHeaderID,
                SaleTypeID = sHeader.SaleTypeID,
                Series = printConfiguration.Series,
                VisitID = sHeader.VisitID,
                CustomerID = sHeader.CustomerID,
                EmployeeID = sHeader.EmployeeID,
                BankID = sHeader.BankID, 
                DepotID = sHeader.DepotID,
                SaleDate = sHeader.Date.AddSeconds(delayedSeconds),
                PaymentModeID = sHeader.PaymentModeID,
                PaymentType = sHeader.PaymentTypeID,
                PaymentTerm = sHeader.PaymentTerm,
                DueDate = sHeader.DueDate,
                Value = sHeader.Value * (isReturn ? -1 : 1),
                VATValue = sHeader.VATValue * (isReturn ? -1 : 1),
                Comment = sHeader.Comment,
                Weight = sHeader.Weight,
                Status = Model.DocumentStatus.Waiting,
                PrintTemplateID = printConfiguration.PrintTemplateID,
                Delegate = printConfiguration.Delegate,
                Vehicle = printConfiguration.Vehicle,
                RegistrationNo = printConfiguration.RegistrationNo,
                ICSerial = printConfiguration.ICSerial,
                ICNumber = printConfiguration.ICNumber,
                ICIssuedBy = printConfiguration.ICIssuedBy,
                PersonalCode = printConfiguration.PersonalCode,
                ContactName = printConfiguration.ContactName,
                ContactICSerial = printConfiguration.ContactICSerial,
                ContactICNumber = printConfiguration.ContactICNumber,
                ContactICIssuedBy = printConfiguration.ContactICIssuedBy,
                ContactPersonalCode = printConfiguration.ContactPersonalCode
            };

            // Line numbers restart at 1 in each group, so a group of three header lines gets
            // LineNo 1, 2 and 3 and the next group starts again at 1.
            foreach (byte groupNumber in sHeader.GetGroupNumbers(false))
            {
                byte lineNumber = 1;
                foreach (SDetail sDetail in sHeader.GetGroupDetails(groupNumber))
                {
                    SaleDetail saleDetail = SaleDetail.GenerateFrom(sDetail, isReturn);
                    saleDetail.GroupNo = groupNumber;
                    saleDetail.LineNo = lineNumber++;
                    instance.Details.Add(saleDetail);
                }
            }

            // Group 0 is numbered separately and is the only group where the skip below applies,
            // so skipped lines leave no gaps in its numbering.
            byte lineNumber2 = 1;
            foreach (SDetail sDetail2 in sHeader.GetGroupDetails(0))
            {
                // free products generated from a discount are skipped
                if ((sDetail2.IsGeneratedFromDiscountProduct && sDetail2.Price == 0) == false)
                {
                    SaleDetail saleDetail = SaleDetail.GenerateFrom(sDetail2, isReturn);
                    saleDetail.GroupNo = 0;
                    saleDetail.LineNo = lineNumber2++;
                    instance.Details.Add(saleDetail);
                }
            }
            // The count is taken after all lines are added, so it is what the ProductsCount
            // parameter saves.
            instance._productsCount = instance.Details.Count;

            return instance;
        }

        public static Sale GetByID(int id)
        {
            // Loads a saved sale from _Sales; unfinished headers need GetUnfinishedByID instead.
            return GetByID(id, () => new Sale(), GetSelectQuery, false);
        }

        /// <summary>
        /// Reads through GetSelectQuery, so only saved sales are returned and unfinished headers
        /// are not included.
        /// </summary>
        public static List<Sale> GetByCustomerIDs(int[] customerIDs)
        {   // indicat vanzari+retururi (tipuri aferente)
            return GetList(PropertyIn(CustomerIDProperty, customerIDs));
        }
        public static List<Sale> GetByCustomerIDs(int[] customerIDs, bool forReturns)
        {   // vanzari ori retururi (in dependenta de tip)
            return GetList(PropertyIn(CustomerIDProperty, customerIDs).And(GetSaleTypeFilter(forReturns)));
        }
        /// <summary>
        /// Returns every saved sale whose type falls in the requested return or non-return id set.
        /// </summary>
        public static List<Sale> GetAll(bool returns)
        {
            return GetList(GetSaleTypeFilter(returns));
        }

        public static List<Sale> GetList(IFilterSpecification<Sale> filterSpecification)
        {
            // Every list read here uses the full _Sales column set, so Initialize fills the status
            // and print fields too.
            return TaltedexBusinessObject<Sale>.GetList(filterSpecification, () => new Sale(), GetSelectQuery);
        }

        public static Sale GetUnfinishedByID(int id)
        {
            // Reads from _UHeaders, so the result has ID equal to UHeaderID and counts as
            // unfinished; unlike GetUnfinishedByFilter, it leaves the amounts with their stored
            // signs.
            return GetByID(id, () => new Sale(), GetUHeaderSelectQuery, false);
        }

        public static List<Sale> GetUnfinishedByCustomerID(int customerID, bool isReturn)
        {
            // The type filter and the sign flip both depend on isReturn, so the same flag selects
            // the rows and turns their amounts negative.
            return GetUnfinishedByFilter(PropertyEquals(CustomerIDProperty, customerID).And(GetSaleTypeFilter(isReturn)), isReturn);
        }

        public static List<Sale> GetUnfinishedAll(bool isReturn)
        {
            return GetUnfinishedByFilter(GetSaleTypeFilter(isReturn), isReturn);
        }

        /// <summary>
        /// Retrieve a list of Sales from Database based on UHeaders information.
        /// </summary>
        /// <param name="filterSpecification">filter</param>
        /// <param name="isReturn">Do we need the negative values for a return?</param>
        /// <returns></returns>
        public static List<Sale> GetUnfinishedByFilter(IFilterSpecification<Sale> filterSpecification, bool isReturn)
        {
            // UHeader rows hold the amounts unsigned, so for returns each one is negated here,
            // turning a Value of 50 into -50. The backing fields are written directly, which
            // raises no change notification.
            List<Sale> instances = TaltedexBusinessObject<Sale>.GetList(filterSpecification, () => new Sale(), GetUHeaderSelectQuery);
            if (isReturn)
            {
                foreach (Sale instance in instances)
                {
                    instance._value *= -1;
                    instance._vatValue *= -1;
                }
            }

            return instances;
        }

        private static IFilterSpecification<Sale> GetSaleTypeFilter(bool forReturns)
        {
            List<int> saleTypes = new List<int>();
            // Returns are recognised by the sale type ids 4, 5 and 6 and ordinary sales by 1, 2
            // and 3; a type id outside these sets matches neither filter.
            saleTypes.AddRange(forReturns ? new int[] { 4, 5, 6 } : new int[] { 1, 2, 3 });

            return PropertyIn(SaleTypeIDProperty, saleTypes);
        }

        public static Sale Save(Sale instance)
        {
            // An unchanged sale is returned as is, with no database call.
            if (instance.State == ObjectState.Unchanged)
            {
                return instance;
            }

            // New rows take their ID from DbCounter; after the save the sale is reloaded by that
            // id, so callers get a fresh instance and not the one they passed. When no id comes
            // back, null is returned.
            int? id = DataContext.Database.SaveBusinessObject(instance, () => DbCounter.Current.GetNextValue());
            return id == null ? null : GetByID(id.Value);
        }

        public static Sale SaveComplete(Sale instance, int? transactionID = null)
        {
            if (instance.State != ObjectState.Delete)
            {
                // The lines are captured before Save, because Save returns a reloaded instance
                // whose own Details would be read back from the database instead of the unsaved
                // lines.
                SaleDetailCollection details = instance.Details;
                instance = Save(instance);

                if (details.HasChanges())
                {
                    // Re-parenting to the saved instance lets the lines be saved under the sale's
                    // real ID.
                    details.SetParent(instance);
                    details.Save();
                }
                // Discards any lines loaded on the new instance, so the next Details access reads
                // the rows just saved.
                instance.ResetDetails();

                // Without an explicit transaction the sale becomes its own transaction; the value
                // is written with a direct UPDATE after the header save.
                if (transactionID == null) transactionID = instance.ID;
                DataContext.Database.ExecuteNonQuery("UPDATE [_Sales] SET [TransactionID] = @TransactionID WHERE [ID] = @SaleID",
                                                        DataContext.Database.CreateParameter(TransactionIDProperty, DbType.Int32, transactionID),
                                                        DataContext.Database.CreateParameter(SaleIDProperty, DbType.Int32, instance.ID));

                // The property is brought in line with the database and then accepted, so the
                // direct UPDATE does not leave the object marked as changed.
                instance.TransactionID = transactionID;
                instance.AcceptChanges();

                // Save UHeaderID relation, if any
                if (instance.UHeaderID != null)
                {
                    // Save Link b/w UHeader and Sale
                    DataContext.Database.ExecuteNonQuery("INSERT INTO [_UHeaderSales] ([_Dirty], [UHeaderID], [SaleID]) VALUES (@Dirty, @UHeaderID, @SaleID)", 
                                                DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true), 
                                                DataContext.Database.CreateParameter(UHeaderIDProperty, DbType.Int32, instance.UHeaderID.Value), 
                                                DataContext.Database.CreateParameter(SaleIDProperty, DbType.Int32, instance.ID));
                }                
            }
            else
            {   // deleting
                // Delete UHeaderID relation, if any
                if (instance.UHeaderID != null)
                {
                    // Delete Link b/w UHeader and Sale
                    DataContext.Database.ExecuteNonQuery("DELETE FROM [_UHeaderSales] WHERE [UHeaderID] = @UHeaderID AND [SaleID] = @SaleID",
                                                                        DataContext.Database.CreateParameter(UHeaderIDProperty, DbType.Int32, instance.UHeaderID.Value),
                                                                        DataContext.Database.CreateParameter(SaleIDProperty, DbType.Int32, instance.ID));
                }

                // On delete the link row goes first, then every line is cleared and saved, and
                // only then is the header saved in its Delete state, so no lines remain pointing
                // at a removed sale.
                instance.Details.Clear();
                instance.Details.Save();

                instance = Save(instance);
            }

            return instance;
        }

        /// <summary>
        /// Column indexes are positional: the first 22 must match both GetSelectQuery and
        /// GetUHeaderSelectQuery, and the rest must match GetSelectQuery alone.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _uHeaderID = record.IsDBNull(2) ? null : (int?)record.GetInt32(2);
            _transactionID = record.IsDBNull(3) ? null : (int?)record.GetInt32(3);
            _saleTypeID = record.GetInt32(4);
            _linkID = record.IsDBNull(5) ? null : record.GetString(5);
            _series = record.GetString(6);
            _visitID = record.IsDBNull(7) ? null : (int?)record.GetInt32(7);

            // customer
            _customerID = record.GetInt32(8);

            _employeeID = record.GetInt32(9);
            _bankID = record.GetInt32(10);
            _saleDate = record.GetDateTime(11);
            _depotID = record.IsDBNull(12) ? null : (int?)record.GetInt32(12);
            _paymentModeID = record.GetInt32(13);
            // PaymentType is read as a 16-bit column and widened to int.
            _paymentType = record.GetInt16(14);
            _paymentTerm = record.GetInt32(15);
            // A NULL due date falls back to the sale date plus PaymentTerm days, so a term of 30
            // gives a due date 30 days after the sale; the UHeader query always returns NULL here.
            _dueDate = record.IsDBNull(16) ? _saleDate.AddDays(_paymentTerm) : record.GetDateTime(16);
            _value = record.GetDecimal(17);
            _vatValue = record.GetDecimal(18);
            _weight = record.GetDecimal(19);
            // A NULL comment becomes an empty string, whereas the other optional strings stay
            // null.
            _comment = record.IsDBNull(20) ? string.Empty : record.GetString(20);
            _productsCount = record.GetInt32(21);

            // Only the full _Sales query returns more than 22 columns; rows from _UHeaders leave
            // status, print and identity fields at their defaults.
            if (record.FieldCount > 22)
            {
                _status = (DocumentStatus)record.GetByte(22);
                _printTemplateID = record.IsDBNull(23) ? null : (int?)record.GetInt32(23);
                _delegate = record.IsDBNull(24) ? null : record.GetString(24);
                _vehicle = record.IsDBNull(25) ? null : record.GetString(25);
                _registrationNo = record.IsDBNull(26) ? null : record.GetString(26);
                _icSerial = record.IsDBNull(27) ? null : record.GetString(27);
                _icNumber = record.IsDBNull(28) ? null : record.GetString(28);
                _icIssuedBy = record.IsDBNull(29) ? null : record.GetString(29);
                _personalCode = record.IsDBNull(30) ? null : record.GetString(30);
                _contactName = record.IsDBNull(31) ? null : record.GetString(31);
                _contactICSerial = record.IsDBNull(32) ? null : record.GetString(32);
                _contactICNumber = record.IsDBNull(33) ? null : record.GetString(33);
                _contactICIssuedBy = record.IsDBNull(34) ? null : record.GetString(34);
                _contactPersonalCode = record.IsDBNull(35) ? null : record.GetString(35);
                _copies = record.GetByte(36);
                _printDate = record.IsDBNull(37) ? (DateTime?)null : record.GetDateTime(37);
                _saleID = record.IsDBNull(38) ? null : (int?)record.GetInt32(38);
                // A NULL sync status becomes the enum value 0.
                _syncDocumentStatus = (DocumentStatus)(record.IsDBNull(39) ? 0 : record.GetByte(39));
            }
        }

        private static string GetSelectQuery()
        {
            // Column order defines the indexes Initialize reads; the Details column carries the
            // products count, and CNP and ContactCNP carry the personal codes.
            return @"SELECT [_Dirty], [ID], [UHeaderID], [TransactionID], [SaleTypeID], [LinkID], [Series], [VisitID], [CustomerID], [EmployeeID], [BankID], [SaleDate], [DepotID], 
                        [PaymentModeID], [PaymentType], [PaymentTerm], [DueDate], [Value], [VATValue], [Weight], [Comment], [Details], [DocumentStatusID], [PrintTemplateID], [Delegate], [Vehicle], 
                        [RegistrationNo], [ICSerial], [ICNumber], [ICIssuedBy], [CNP], [ContactName], [ContactICSerial], [ContactICNumber], [ContactICIssuedBy], [ContactCNP], [Copies], 
                        [PrintDate], [SaleID], [SyncDocumentStatusID] 
                    FROM [_Sales]";
        }

        private static string GetInsertQuery()
        {
            // Each @name mirrors a constant listed by GetUpdateableProperties and answered by
            // GetParameterValue: Details takes @ProductsCount, DocumentStatusID takes @Status, and
            // CNP takes @PersonalCode. SyncDocumentStatusID is not inserted.
            return @"INSERT INTO [_Sales]([_Dirty], [ID], [UHeaderID], [TransactionID], [SaleTypeID], [LinkID], [Series], [VisitID], [CustomerID], [EmployeeID], [BankID], [SaleDate], [DepotID], [PaymentModeID], [PaymentType], [PaymentTerm], [DueDate], [Value], [VATValue], [Weight], [Comment], [Details], [DocumentStatusID], [PrintTemplateID], [Delegate], [Vehicle], [RegistrationNo], [ICSerial], [ICNumber], [ICIssuedBy], [CNP], [ContactName], [ContactICSerial], [ContactICNumber], [ContactICIssuedBy], [ContactCNP], [Copies], [PrintDate], [SaleID]) 
                     VALUES (@Dirty, @ID, @UHeaderID, @TransactionID, @SaleTypeID, @LinkID, @Series, @VisitID, @CustomerID, @EmployeeID, @BankID, @SaleDate, @DepotID, @PaymentModeID, @PaymentType, @PaymentTerm, @DueDate, @Value, @VATValue, @Weight, @Comment, @ProductsCount, @Status, @PrintTemplateID, @Delegate, @Vehicle, @RegistrationNo, @ICSerial, @ICNumber, @ICIssuedBy, @PersonalCode, @ContactName, @ContactICSerial, @ContactICNumber, @ContactICIssuedBy, @ContactPersonalCode, @Copies, @PrintDate, @SaleID)";
        }

        private static string GetUpdateQuery()
        {
            // Updates every persisted column by ID with the same parameter names as the insert,
            // again leaving SyncDocumentStatusID untouched.
            return @"UPDATE [_Sales] SET [_Dirty] = @Dirty, [UHeaderID] = @UHeaderID, [TransactionID] = @TransactionID, [SaleTypeID] = @SaleTypeID, [LinkID] = @LinkID, [Series] = @Series, [VisitID] = @VisitID, [CustomerID] = @CustomerID, [EmployeeID] = @EmployeeID, [BankID] = @BankID,
                        [SaleDate] = @SaleDate, [DepotID] = @DepotID, [PaymentModeID] = @PaymentModeID, [PaymentType] = @PaymentType, [PaymentTerm] = @PaymentTerm, [DueDate] = @DueDate, [Value] = @Value, [VATValue] = @VATValue, [Weight] = @Weight, [Comment] = @Comment, [Details] = @ProductsCount,
                        [DocumentStatusID] = @Status, [PrintTemplateID] = @PrintTemplateID, [Delegate] = @Delegate, [Vehicle] = @Vehicle, [RegistrationNo] = @RegistrationNo, 
                        [ICSerial] = @ICSerial, [ICNumber] = @ICNumber, [ICIssuedBy] = @ICIssuedBy, [CNP] = @PersonalCode, 
                        [ContactName] = @ContactName, [ContactICSerial] = @ContactICSerial, [ContactICNumber] = @ContactICNumber, [ContactICIssuedBy] = @ContactICIssuedBy, 
                        [ContactCNP] = @ContactPersonalCode, [Copies] = @Copies, [PrintDate] = @PrintDate, [SaleID] = @SaleID
                    WHERE [ID] = @ID";
        }

        private static string GetDeleteQuery()
        {
            return @"DELETE FROM [_Sales] WHERE [ID] = @ID";
        }

        private static string GetUHeaderSelectQuery()
        {
            // Maps _UHeaders onto the first 22 columns of GetSelectQuery: ID doubles as UHeaderID
            // and TransactionID, LinkID and DueDate are NULL, and Date and PaymentTypeID are
            // renamed to SaleDate and PaymentType.
            return @"SELECT [_Dirty], [ID], [ID] AS [UHeaderID], [ID] AS [TransactionID], [SaleTypeID], NULL AS [LinkID], '' AS [Series], [VisitID], [CustomerID], [EmployeeID], [BankID], 
                    [Date] AS [SaleDate], [DepotID], [PaymentModeID], [PaymentTypeID] AS PaymentType, [PaymentTerm], NULL AS [DueDate], [Value], [VATValue], [Weight], [Comment], [ProductsCount] 
                    FROM [_UHeaders]";
        }

        string IDatabaseObject.GetDeleteQuery()
        {
            // These explicit interface members forward to the private static query builders, so
            // the persistence layer sees the same SQL as the static readers.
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
            // Lists the names for which GetParameterValue must supply a value; it includes
            // ProductsCount and Status but not SyncDocumentStatus, in line with the insert and
            // update queries.
            return new string[] {
                DirtyProperty,
                IDProperty,
                UHeaderIDProperty,
                TransactionIDProperty,
                SaleTypeIDProperty,
                LinkIDProperty,
                SeriesProperty,
                VisitIDProperty,
                CustomerIDProperty,
                EmployeeIDProperty,
                BankIDProperty,
                SaleDateProperty,
                DepotIDProperty,
                PaymentModeIDProperty,
                PaymentTypeProperty,
                PaymentTermProperty,
                DueDateProperty,
                ValueProperty,
                VATValueProperty,
                WeightProperty,
                CommentProperty,
                ProductsCountProperty,
                StatusProperty,
                PrintTemplateIDProperty,
                DelegateProperty,
                VehicleProperty,
                RegistrationNoProperty,
                ICSerialProperty,
                ICNumberProperty,
                ICIssuedByProperty,
                PersonalCodeProperty,
                ContactNameProperty,
                ContactICSerialProperty,
                ContactICNumberProperty,
                ContactICIssuedByProperty,
                ContactPersonalCodeProperty,
                CopiesProperty,
                PrintDateProperty,
                SaleIDProperty
            };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            // Maps each name to the current property value; ProductsCount returns the cached
            // count, which matches the lines only after Details or GenerateFrom has set it. Any
            // other name falls through to the base class lookup.
            switch (propertyName)
            {
                case DirtyProperty: return Dirty;
                case IDProperty: return ID;
                case UHeaderIDProperty: return UHeaderID;
                case TransactionIDProperty: return TransactionID;
                case SaleTypeIDProperty: return SaleTypeID;
                case LinkIDProperty: return LinkID;
                case SeriesProperty: return Series;
                case VisitIDProperty: return VisitID;
                case CustomerIDProperty: return CustomerID;
                case EmployeeIDProperty: return EmployeeID;
                case BankIDProperty: return BankID;
                case SaleDateProperty: return SaleDate;
                case DepotIDProperty: return DepotID;
                case PaymentModeIDProperty: return PaymentModeID;
                case PaymentTypeProperty: return PaymentType;
                case PaymentTermProperty: return PaymentTerm;
                case DueDateProperty: return DueDate;
                case ValueProperty: return Value;
                case VATValueProperty: return VATValue;
                case WeightProperty: return Weight;
                case CommentProperty: return Comment;
                case StatusProperty: return Status;
                case PrintTemplateIDProperty: return PrintTemplateID;
                case DelegateProperty: return Delegate;
                case VehicleProperty: return Vehicle;
                case RegistrationNoProperty: return RegistrationNo;
                case ICSerialProperty: return ICSerial;
                case ICNumberProperty: return ICNumber;
                case ICIssuedByProperty: return ICIssuedBy;
                case PersonalCodeProperty: return PersonalCode;
                case ContactNameProperty: return ContactName;
                case ContactICSerialProperty: return ContactICSerial;
                case ContactICNumberProperty: return ContactICNumber;
                case ContactICIssuedByProperty: return ContactICIssuedBy;
                case ContactPersonalCodeProperty: return ContactPersonalCode;
                case CopiesProperty: return Copies;
                case PrintDateProperty: return PrintDate;
                case SaleIDProperty: return SaleID;
                case ProductsCountProperty: return ProductsCount;
            }

            return base.GetPropertyValue(propertyName);
        }

        #endregion Methods

        #region Constants

        /// <summary>
        /// These names serve as change-notification keys, property-error keys and parameter names,
        /// and the MaxLength values are the limits the string setters check.
        /// </summary>
        public const string UHeaderIDProperty = "UHeaderID";
        public const string TransactionIDProperty = "TransactionID";
        public const string SaleTypeIDProperty = "SaleTypeID";
        public const string LinkIDProperty = "LinkID";
        public const int LinkIDMaxLength = 25;
        public const string SeriesProperty = "Series";
        public const int SeriesMaxLength = 30;
        public const string VisitIDProperty = "VisitID";
        public const string CustomerIDProperty = "CustomerID";
        public const string EmployeeIDProperty = "EmployeeID";
        public const string BankIDProperty = "BankID";
        public const string SaleDateProperty = "SaleDate";
        public const string DepotIDProperty = "DepotID";
        public const string PaymentModeIDProperty = "PaymentModeID";
        public const string PaymentTypeProperty = "PaymentType";
        public const string PaymentTermProperty = "PaymentTerm";
        public const string DueDateProperty = "DueDate";
        public const string ValueProperty = "Value";
        public const string VATValueProperty = "VATValue";
        public const string WeightProperty = "Weight";
        public const string CommentProperty = "Comment";
        public const int CommentMaxLength = 255;
        public const string StatusProperty = "Status";
        public const string PrintTemplateIDProperty = "PrintTemplateID";
        public const string DelegateProperty = "Delegate";
        public const int DelegateMaxLength = 50;
        public const string VehicleProperty = "Vehicle";
        public const int VehicleMaxLength = 30;
        public const string RegistrationNoProperty = "RegistrationNo";
        public const int RegistrationNoMaxLength = 10;
        public const string ICSerialProperty = "ICSerial";
        public const int ICSerialMaxLength = 10;
        public const string ICNumberProperty = "ICNumber";
        public const int ICNumberMaxLength = 20;
        public const string ICIssuedByProperty = "ICIssuedBy";
        public const int ICIssuedByMaxLength = 50;
        public const string PersonalCodeProperty = "PersonalCode";
        public const int PersonalCodeMaxLength = 13;
        public const string ContactNameProperty = "ContactName";
        public const int ContactNameMaxLength = 50;
        public const string ContactICSerialProperty = "ContactICSerial";
        public const string ContactICNumberProperty = "ContactICNumber";
        public const string ContactICIssuedByProperty = "ContactICIssuedBy";
        public const string ContactPersonalCodeProperty = "ContactPersonalCode";
        public const string CopiesProperty = "Copies";
        public const string PrintDateProperty = "PrintDate";
        public const string SaleIDProperty = "SaleID";

        /// <summary>
        /// Names the computed IsUnfinished flag; it is not part of the persisted property lists.
        /// </summary>
        public const string IsUnfinishedProperty = "IsUnfinished";
        public const string ProductsCountProperty = "ProductsCount";

        #endregion Constants
    }
}
