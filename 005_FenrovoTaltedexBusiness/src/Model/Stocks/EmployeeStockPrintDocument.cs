/*
 * Holds an employee's product stock as of a date so that it can be printed. It answers the
 * IPrintDocument members mostly with fixed values: a report, one copy, no series, no linked
 * document and no extra print objects. The stock lines come in through SetDetailsCollection, and
 * the print configuration comes in through UpdateFrom. The authorized-person fields check their
 * length in their setters. A value that is too long is still stored, and an error is recorded
 * against the property instead. The print template is loaded lazily from PrintTemplateID and
 * cached until that ID changes. Save does no persistence and returns the same instance.
 */
#region

using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Printing;

#endregion

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    public class EmployeeStockPrintDocument : TaltedexBusinessObject<EmployeeStockPrintDocument>, IPrintDocument
    {
        #region private fields

        /// <summary>
        /// Limited to FiltersDescriptionMaxLength (255) characters by the FiltersDescription
        /// setter.
        /// </summary>
        private string _filtersDescription;
        /// <summary>
        /// Set to the current time by the constructor and changed only through PrintDate. Date and
        /// StockDate both read .Value, so PrintDate must hold a value before either of them is
        /// read.
        /// </summary>
        private DateTime? _stockDate;
        private byte _copies;
        /// <summary>
        /// Stays null until SetDetailsCollection is called. It keeps the caller's collection
        /// reference rather than a copy.
        /// </summary>
        private BusinessObjectCollection<EmployeeProductStock> _details;

        #region Print template

        /// <summary>
        /// When this ID changes, the cached _printTemplate below is dropped so that PrintTemplate
        /// fetches the new one on its next read.
        /// </summary>
        private int? _printTemplateID;
        private PrintTemplateInfo _printTemplate;

        #endregion

        #region Print configuration

        /// <summary>
        /// Authorized-person data, copied in by UpdateFrom. Each field has its own length limit
        /// among the constants below.
        /// </summary>
        private string _delegate;
        private string _vehicle;
        private string _registrationNo;
        private string _icSerial;
        private string _icNumber;
        private string _icIssuedBy;
        private string _personalCode;

        #endregion

        #endregion

        #region public fields

        #region Print configuration

        /// <summary>
        /// These names are passed to OnPropertyChanged and SetPropertyError, so each must match its
        /// property's name exactly.
        /// </summary>
        public const string PrintTemplateIDProperty = "PrintTemplateID";
        public const string DelegateProperty = "Delegate";
        public const string VehicleProperty = "Vehicle";
        public const string RegistrationNoProperty = "RegistrationNo";
        public const string ICSerialProperty = "ICSerial";
        public const string ICNumberProperty = "ICNumber";
        public const string ICIssuedByProperty = "ICIssuedBy";
        public const string PersonalCodeProperty = "PersonalCode";

        #endregion

        public const string FiltersDescriptionProperty = "FiltersDescription";

        /// <summary>
        /// Going over a limit records a property error through SetPropertyError, but the value is
        /// still stored.
        /// </summary>
        public const int DelegateMaxLength = 50;
        public const int VehicleMaxLength = 30;
        public const int RegistrationNoMaxLength = 10;
        public const int ICSerialMaxLength = 10;
        public const int ICNumberMaxLength = 20;
        public const int ICIssuedByMaxLength = 50;
        public const int PersonalCodeMaxLength = 13;
        public const int FiltersDescriptionMaxLength = 255;

        #endregion

        public EmployeeStockPrintDocument()
        {
            // Gives the stock date a value from the start, so Date and StockDate can be read
            // straight away.
            _stockDate = DateTime.Now;
        }

        public string FiltersDescription
        {
            get { return _filtersDescription; }
            set
            {
                // A value equal to the current one returns early, with no new validation and no
                // notification.
                if (_filtersDescription != value)
                {
                    _filtersDescription = value;
                    // A 256-character text records the InvalidPropertyLength error, while a
                    // 255-character, empty or null text clears any earlier error.
                    if (!String.IsNullOrEmpty(_filtersDescription) && _filtersDescription.Length > FiltersDescriptionMaxLength)
                        SetPropertyError(FiltersDescriptionProperty,
                                         String.Format(
                                             Business.Properties.Resources.
                                                 BusinessObject_InvalidPropertyLength,
                                             GetFriendlyName(FiltersDescriptionProperty),
                                             FiltersDescriptionMaxLength));
                    else SetPropertyError(FiltersDescriptionProperty, string.Empty);
                    // The error is updated before this notification, so a handler that reacts to
                    // the change sees the matching error state.
                    OnPropertyChanged(FiltersDescriptionProperty);
                }
            }
        }

        #region IPrintDocument interface members

        /// <summary>
        /// Like the members below, this returns a constant. The setters of CurrentCopyNumber,
        /// LinkedDocumentSeries, MaxCopiesNumber and Series discard whatever is assigned.
        /// </summary>
        public bool CanInvalidateSeries
        {
            get { return false; }
        }
        /// <summary>
        /// _copies is never assigned in this class, so it keeps its default of 0.
        /// </summary>
        public byte Copies
        {
            get { return _copies; }
        }
        public Int32 CurrentCopyNumber
        {
            get { return 0; }
            set { ;}
        }
        /// <summary>
        /// Date and StockDate return the same field as PrintDate, so changing PrintDate changes
        /// both of them.
        /// </summary>
        public DateTime Date
        {
            get { return _stockDate.Value; }
        }
        public DateTime StockDate
        {
            get { return _stockDate.Value; }
        }
        public DocumentType DocumentType
        {
            get { return DocumentType.Report; }
        }
        public DocumentType LinkedDocumentType
        {
            get { return DocumentType.Unspecified; }
        }
        public IPrintDocument LinkedDocument
        {
            get { return null; }
        }
        public string LinkedDocumentSeries
        {
            get { return String.Empty; }
            set { ; }
        }
        /// <summary>
        /// Always 1, whatever a caller assigns to it.
        /// </summary>
        public Int32 MaxCopiesNumber
        {
            get { return 1; }
            set { ;}
        }
        public bool PreserveSeriesOnPrintFailure
        {
            get { return false; }
        }
        /// <summary>
        /// The only way to change the stock date. Setting it to null makes Date and StockDate throw
        /// when read.
        /// </summary>
        public DateTime? PrintDate
        {
            get { return _stockDate; }
            set { _stockDate = value; }
        }
        /// <summary>
        /// Returns the Delegate value.
        /// </summary>
        public string EmployeeName
        {
            get { return _delegate; }
        }
        public PrintOperation PrintOperation
        {
            get { return PrintOperation.StockReport; }
        }
        public int? PrintTemplateID
        {
            get { return _printTemplateID; }
            set
            {
                // The cached template is cleared only when the ID really changes. Assigning the
                // same ID keeps whatever is cached.
                if (_printTemplateID != value)
                {
                    _printTemplateID = value;
                    OnPropertyChanged(PrintTemplateIDProperty);
                    _printTemplate = null;
                }
            }
        }
        public PrintTemplateInfo PrintTemplate
        {
            get
            {
                // Loads on demand. It stays null when no ID is set, and when GetByID returns null
                // the lookup runs again on each later read.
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
        /// <summary>
        /// Authorized employee
        /// </summary>
        public string Delegate
        {
            get { return _delegate; }
            set
            {
                if (_delegate != value)
                {
                    _delegate = value;
                    // The limit is 50 characters, so 51 records an error. Null or empty always
                    // clears the error.
                    if (!String.IsNullOrEmpty(_delegate) && _delegate.Length > DelegateMaxLength)
                        SetPropertyError(DelegateProperty,
                                         String.Format(
                                             Business.Properties.Resources.
                                                 BusinessObject_InvalidPropertyLength,
                                             GetFriendlyName(DelegateProperty),
                                             DelegateMaxLength));
                    else SetPropertyError(DelegateProperty, string.Empty);
                    OnPropertyChanged(DelegateProperty);
                }
            }
        }
        /// <summary>
        /// Vehicle description
        /// </summary>
        public string Vehicle
        {
            get { return _vehicle; }
            set
            {
                if (_vehicle != value)
                {
                    _vehicle = value;
                    // The limit is 30 characters, so a 31-character description records the length
                    // error.
                    if (!String.IsNullOrEmpty(_vehicle) && _vehicle.Length > VehicleMaxLength)
                        SetPropertyError(VehicleProperty,
                                         String.Format(
                                             Business.Properties.Resources.
                                                 BusinessObject_InvalidPropertyLength,
                                             GetFriendlyName(VehicleProperty),
                                             VehicleMaxLength));
                    else SetPropertyError(VehicleProperty, string.Empty);
                    OnPropertyChanged(VehicleProperty);
                }
            }
        }
        /// <summary>
        /// Vehicle identitfication number
        /// </summary>
        public string RegistrationNo
        {
            get { return _registrationNo; }
            set
            {
                if (_registrationNo != value)
                {
                    _registrationNo = value;
                    // The limit is 10 characters, so an 11-character value records the length
                    // error.
                    if (!String.IsNullOrEmpty(_registrationNo) && _registrationNo.Length > RegistrationNoMaxLength)
                        SetPropertyError(RegistrationNoProperty,
                                         String.Format(
                                             Business.Properties.Resources.
                                                 BusinessObject_InvalidPropertyLength,
                                             GetFriendlyName(RegistrationNoProperty),
                                             RegistrationNoMaxLength));
                    else SetPropertyError(RegistrationNoProperty, string.Empty);
                    OnPropertyChanged(RegistrationNoProperty);
                }
            }
        }
        /// <summary>
        /// Authorized employee's Identity card serial
        /// </summary>
        public string ICSerial
        {
            get { return _icSerial; }
            set
            {
                if (_icSerial != value)
                {
                    _icSerial = value;
                    // The limit is 10 characters, the same as RegistrationNo.
                    if (!String.IsNullOrEmpty(_icSerial) && _icSerial.Length > ICSerialMaxLength)
                        SetPropertyError(ICSerialProperty,
                                         String.Format(
                                             Business.Properties.Resources.
                                                 BusinessObject_InvalidPropertyLength,
                                             GetFriendlyName(ICSerialProperty),
                                             ICSerialMaxLength));
                    else SetPropertyError(ICSerialProperty, string.Empty);
                    OnPropertyChanged(ICSerialProperty);
                }
            }
        }
        /// <summary>
        /// Authorized employee's Identity card number
        /// </summary>
        public string ICNumber
        {
            get { return _icNumber; }
            set
            {
                if (_icNumber != value)
                {
                    _icNumber = value;
                    // The limit is 20 characters.
                    if (!String.IsNullOrEmpty(_icNumber) && _icNumber.Length > ICNumberMaxLength)
                        SetPropertyError(ICNumberProperty,
                                         String.Format(
                                             Business.Properties.Resources.
                                                 BusinessObject_InvalidPropertyLength,
                                             GetFriendlyName(ICNumberProperty),
                                             ICNumberMaxLength));
                    else SetPropertyError(ICNumberProperty, string.Empty);
                    OnPropertyChanged(ICNumberProperty);
                }
            }
        }
        /// <summary>
        /// Authorized employee's Identity card issuing authority
        /// </summary>
        public string ICIssuedBy
        {
            get { return _icIssuedBy; }
            set
            {
                if (_icIssuedBy != value)
                {
                    _icIssuedBy = value;
                    // The limit is 50 characters.
                    if (!String.IsNullOrEmpty(_icIssuedBy) && _icIssuedBy.Length > ICIssuedByMaxLength)
                        SetPropertyError(ICIssuedByProperty,
                                         String.Format(
                                             Business.Properties.Resources.
                                                 BusinessObject_InvalidPropertyLength,
                                             GetFriendlyName(ICIssuedByProperty),
                                             ICIssuedByMaxLength));
                    else SetPropertyError(ICIssuedByProperty, string.Empty);
                    OnPropertyChanged(ICIssuedByProperty);
                }
            }
        }
        /// <summary>
        /// Authorized employee's personal identification code
        /// </summary>
        public string PersonalCode
        {
            get { return _personalCode; }
            set
            {
                if (_personalCode != value)
                {
                    _personalCode = value;
                    // The limit is 13 characters, so 13 passes and 14 records the length error.
                    if (!String.IsNullOrEmpty(_personalCode) && _personalCode.Length > PersonalCodeMaxLength)
                        SetPropertyError(PersonalCodeProperty,
                                         String.Format(
                                             Business.Properties.Resources.
                                                 BusinessObject_InvalidPropertyLength,
                                             GetFriendlyName(PersonalCodeProperty),
                                             PersonalCodeMaxLength));
                    else SetPropertyError(PersonalCodeProperty, string.Empty);
                    OnPropertyChanged(PersonalCodeProperty);
                }
            }
        }
        public string Series
        {
            get { return string.Empty; }
            set { ;}
        }
        /// <summary>
        /// The only IPrintDocument state here that callers can freely set and read back.
        /// </summary>
        public DocumentStatus Status { get; set; }
        /// <summary>
        /// Returns null instead of an empty array, so callers must check for null.
        /// </summary>
        public IBusinessObject[] ProvideOtherPrintObjects()
        {
            return null;
        }
        /// <summary>
        /// Returns null; the configuration is pushed in through UpdateFrom rather than supplied
        /// here.
        /// </summary>
        public PrintConfigurationInfo ProvidePrintConfiguration()
        {
            return null;
        }

        #endregion
        /// <summary>
        /// Null until SetDetailsCollection has been called.
        /// </summary>
        public BusinessObjectCollection<EmployeeProductStock> StockDetails
        {
            get { return _details; }
        }

        /// <summary>
        /// Nothing is written anywhere; callers get back this same object.
        /// </summary>
        public IPrintDocument Save()
        {
            return this;
        }
        /// <summary>
        /// Print status and copy counts reported after printing are not recorded.
        /// </summary>
        void IPrintDocument.UpdatePrintInfo(DocumentStatus status, int nowCopiesPrinted)
        {
        }
        void IPrintDocument.CreateLinkedDocument(string linkedDocumentSeries, bool useSameTemplate)
        { }
        /// <summary>
        /// Copies the template ID and all person fields from the configuration, with change
        /// notifications switched off. The setters still run, so length errors are still recorded.
        /// A null configuration throws on its first member access.
        /// </summary>
        public void UpdateFrom(PrintConfigurationInfo printConfiguration)
        {
            // The earlier flag is saved and put back at the end, so a caller that had already
            // switched notifications off keeps them off.
            var suppress = SuppressChangeNotifications;
            SuppressChangeNotifications = true;

            PrintTemplateID = printConfiguration.PrintTemplateID;
            // The PrintTemplateID setter clears the cache only when the ID differs. Clearing it
            // here as well forces a reload even when the ID is the same.
            _printTemplate = null;
            Delegate = printConfiguration.Delegate;
            Vehicle = printConfiguration.Vehicle;
            RegistrationNo = printConfiguration.RegistrationNo;
            ICSerial = printConfiguration.ICSerial;
            ICNumber = printConfiguration.ICNumber;
            ICIssuedBy = printConfiguration.ICIssuedBy;
            PersonalCode = printConfiguration.PersonalCode;

            SuppressChangeNotifications = suppress;
        }
        public ValidationResult ValidateLinkedDocument()
        {
            // Always valid, with an empty message.
            return new ValidationResult(true,string.Empty);
        }
        public void SetDetailsCollection(BusinessObjectCollection<EmployeeProductStock> details)
        {
            // Stores the reference as it is; later changes to the caller's collection show through
            // StockDetails.
            _details = details;
        }
    }
}
