/*
 * Builds a printable receipts report and describes receipt types. ReceiptsReport answers most
 * IPrintDocument members with fixed values: no copies, series, linked document or saving. Its
 * editable header fields record a length error instead of rejecting long values. UpdateFrom fills
 * the print template and header values from a PrintConfigurationInfo. SetReceipts stores the
 * receipt list and computes the report totals from it in one pass, so the totals match the list
 * only as it was at that call. ReceiptTypeInfo turns ReceiptTypes values into cached named objects
 * whose names come from resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Properties;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model.Sales;

namespace Fenrovo.Taltedex.Business.Model.Receipts
{
    // Imprimare Raport Incasari
    public class ReceiptsReport : TaltedexBusinessObject<ReceiptsReport>, IPrintDocument
    {
        public const string PrintTemplateIDProperty = "PrintTemplateID";
        public const string DelegateProperty = "Delegate";
        public const string VehicleProperty = "Vehicle";
        public const string RegistrationNoProperty = "RegistrationNo";
        public const string ICSerialProperty = "ICSerial";
        public const string ICNumberProperty = "ICNumber";
        public const string ICIssuedByProperty = "ICIssuedBy";
        public const string PersonalCodeProperty = "PersonalCode";
        public const string FiltersDescriptionProperty = "FiltersDescription";

        public const int DelegateMaxLength = 50;
        public const int VehicleMaxLength = 30;
        public const int RegistrationNoMaxLength = 10;
        public const int ICSerialMaxLength = 10;
        public const int ICNumberMaxLength = 20;
        public const int ICIssuedByMaxLength = 50;
        public const int PersonalCodeMaxLength = 13;
        public const int FiltersDescriptionMaxLength = 255;

        /// <summary>
        /// Stays null until SetReceipts is called; the Receipts property returns this same
        /// reference as it was given.
        /// </summary>
        private BusinessObjectCollection<Receipt> _details;

        private int? _printTemplateID;
        /// <summary>
        /// Cache behind PrintTemplate; it is cleared when PrintTemplateID changes to a different
        /// value and again in UpdateFrom.
        /// </summary>
        private PrintTemplateInfo _printTemplate;

        private string _delegate;
        private string _vehicle;
        private string _registrationNo;
        private string _icSerial;
        private string _icNumber;
        private string _icIssuedBy;
        private string _personalCode;

        public ReceiptsReport()
        {
            // The report date is fixed at construction, because ReportDate has a private setter
            // and nothing else in the class assigns it; Date returns this same value.
            ReportDate = DateTime.Now;
        }

        /// <summary>
        /// Unlike the other totals this one has a public setter, so a caller can overwrite the
        /// value that SetReceipts computed.
        /// </summary>
        public decimal TotalValue { get; set; }
        public decimal TotalPrintedValue { get; private set; }
        public decimal TotalValidValue { get; private set; }
        public decimal TotalInvalidatedValue { get; private set; }

        #region IPrintDocument Members

        public bool CanInvalidateSeries { get { return false; } }

        /// <summary>
        /// The copy and series members below ignore writes and return constants, so the document
        /// always reports 0 copies, a maximum of 1 copy, copy number 0 and an empty series.
        /// </summary>
        public byte Copies
        {
            get { return 0; }
            set { }
        }

        public int CurrentCopyNumber
        {
            get { return 0; }
            set { }
        }

        public DateTime Date
        {
            get { return ReportDate; }
        }

        public DateTime ReportDate
        {
            get;
            private set;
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
            get { return string.Empty; }
        }

        public int MaxCopiesNumber
        {
            get { return 1; }
            set { }
        }

        public bool PreserveSeriesOnPrintFailure
        {
            get { return false; }
        }

        public DateTime? PrintDate
        {
            get;
            set;
        }

        public string EmployeeName
        {
            // EmployeeName reads the Delegate field, so it returns whatever Delegate holds, even a
            // value that carries a length error.
            get { return _delegate; }
        }

        public PrintOperation PrintOperation
        {
            get { return PrintOperation.ReceiptsReport; }
        }

        public int? PrintTemplateID
        {
            get { return _printTemplateID; }
            set
            {
                // The cached template is dropped only when the ID actually changes; setting the
                // same ID again keeps the loaded template.
                if(_printTemplateID != value)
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
                // The template is loaded lazily: with no ID the result stays null, and if GetByID
                // yields null the cache stays empty, so the lookup is repeated on the next read.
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

        public string Delegate
        {
            get { return _delegate; }
            set
            {
                if (_delegate != value)
                {
                    _delegate = value;

                    // An over-long value is still stored and only flagged, while null and empty
                    // are accepted. With DelegateMaxLength 50, a 51-character value sets the error
                    // and a 50-character value clears it by passing an empty message. The six
                    // setters below follow the same pattern with their own limits.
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

        public string Vehicle
        {
            get { return _vehicle; }
            set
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

        public string RegistrationNo
        {
            get { return _registrationNo; }
            set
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

        public string ICSerial
        {
            get { return _icSerial; }
            set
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

        public string ICNumber
        {
            get { return _icNumber; }
            set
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

        public string ICIssuedBy
        {
            get { return _icIssuedBy; }
            set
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

        public string PersonalCode
        {
            get { return _personalCode; }
            set
            {
                if (_personalCode != value)
                {
                    _personalCode = value;

                    // For example, a 14-character value exceeds PersonalCodeMaxLength of 13 and
                    // records the error, yet the value itself is kept.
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

        public string Series
        {
            get { return string.Empty; }
            set { }
        }

        public DocumentStatus Status
        {
            get;
            set;
        }

        /// <summary>
        /// Returning null here and from ProvidePrintConfiguration means the report supplies no
        /// extra print objects and no configuration of its own; its print settings arrive through
        /// UpdateFrom.
        /// </summary>
        public IBusinessObject[] ProvideOtherPrintObjects()
        {
            return null;
        }

        public PrintConfigurationInfo ProvidePrintConfiguration()
        {
            return null;
        }

        #endregion

        public BusinessObjectCollection<Receipt> Receipts
        {
            get { return _details; }
        }

        /// <summary>
        /// Nothing is persisted; callers that continue with the returned document keep working with
        /// this same report instance.
        /// </summary>
        public IPrintDocument Save()
        {
            // No save is required...
            return this;
        }

        void IPrintDocument.UpdatePrintInfo(DocumentStatus status, int nowCopiesPrinted)
        {
            // We don't need to update the print info with status. Even if the report is 
            // not printed there is nothing to clean up.
        }

        void IPrintDocument.CreateLinkedDocument(string linkedDocumentSeries, bool useSameTemplate)
        {
            // There is no linked document
        }

        public void UpdateFrom(PrintConfigurationInfo printConfiguration)
        {
            // The previous suppression flag is saved and restored at the end, rather than set to
            // false, so a caller that had already suppressed notifications keeps that state.
            bool suppress = SuppressChangeNotifications;
            SuppressChangeNotifications = true;

            PrintTemplateID = printConfiguration.PrintTemplateID;
            // This reset is needed because the PrintTemplateID setter clears the cache only when
            // the ID differs; it forces PrintTemplate to reload even if the configuration repeats
            // the current ID.
            _printTemplate = default(PrintTemplateInfo);    // Reset cached value

            // Assigning through the property setters rather than the fields gives each value the
            // same length check, so an over-long configuration value leaves a property error on
            // the report.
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
            return new ValidationResult(true, string.Empty);
        }

        public void SetReceipts(BusinessObjectCollection<Receipt> details)
        {
            // The totals are computed once here from the given collection; later changes to the
            // collection are not reflected until SetReceipts is called again.
            _details = details;

            decimal total = default(decimal), totalPrinted = default(decimal), totalInvalidated = default(decimal);
            // A null or empty collection skips the loop, which leaves all four totals at zero.
            if (!_details.IsNullOrEmpty())
            {
                foreach(Receipt r in _details)
                {
                    total += r.Value;
                    // Every receipt counts toward the total, but only the Printed and Invalidated
                    // statuses feed their own sums, so a receipt with any other status appears
                    // only in TotalValue. Example: receipts of 100 Printed, 40 Invalidated and 10
                    // with another status give a total of 150, printed 100 and invalidated 40.
                    switch(r.Status)
                    {
                        case DocumentStatus.Printed:
                            totalPrinted += r.Value;
                            break;

                        case DocumentStatus.Invalidated:
                            totalInvalidated += r.Value;
                            break;
                    }
                }
            }

            TotalValue = total;
            TotalPrintedValue = totalPrinted;
            // Valid means not invalidated, so this total includes receipts of every other status:
            // in the example above it is 150 - 40 = 110, not the printed 100.
            TotalValidValue = total - totalInvalidated;
            TotalInvalidatedValue = totalInvalidated;
        }
    }

    /// <summary>
    /// Named, cached object for one ReceiptTypes value; its ToString gives the display name.
    /// </summary>
    public class ReceiptTypeInfo : NamedBusinessObject<ReceiptTypeInfo>
    {
        /// <summary>
        /// The parameterless constructor defaults to Invoices.
        /// </summary>
        public ReceiptTypeInfo()
            : this(ReceiptTypes.Invoices)
        {
        }

        protected ReceiptTypeInfo(ReceiptTypes receiptType)
        {
            // The ID is the enum's integer value, and the name is read from resources under
            // ReceiptTypes_ followed by the enum's text; ResourceManager.GetString returns null
            // when no such key exists.
            _id = Convert.ToInt32(receiptType);
            _name = Resources.ResourceManager.GetString(string.Format("ReceiptTypes_{0}", receiptType));
        }

        public static ReceiptTypeInfo GetByReceiptType(ReceiptTypes receiptType)
        {
            // The cache is keyed by the same integer ID the constructor assigns, so the first
            // request for a value builds and stores one instance, and later requests for that
            // value return it.
            ReceiptTypeInfo ipt = GetFromCache(Convert.ToInt32(receiptType));

            if (ipt == default(ReceiptTypeInfo))
            {
                ipt = new ReceiptTypeInfo(receiptType);
                AddToCache(ipt);
            }

            return ipt;
        }

        public static List<ReceiptTypeInfo> GetReceiptTypes(ReceiptTypes receiptType)
        {
            List<ReceiptTypeInfo> ipts = new List<ReceiptTypeInfo>();

            System.Array values = TypeHelper.GetEnumFlags(typeof(ReceiptTypes), receiptType);
            // Produces one ReceiptTypeInfo per element of the array that GetEnumFlags returns for
            // receiptType; the lambda ignores the element t and reads the element again by its
            // index i, and each lookup goes through the cache.
            ipts.AddRange(values.Cast<object>().Select((t, i) => GetByReceiptType((ReceiptTypes)values.GetValue(i))));

            return ipts;
        }

        public override string ToString()
        {
            // Converting the object to text gives the resource name rather than the type name.
            return Name;
        }
    }
}
