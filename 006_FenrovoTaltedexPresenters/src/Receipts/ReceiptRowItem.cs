/*
 * Wraps a Receipt and the Customer it was built with as a bindable list row. It exposes the
 * receipt's values both raw and as formatted text. It also exposes status flags and a status code,
 * an employee name looked up once, and a check of the receipt's print template. The string
 * constants name these properties for binding, change notification and sorting. GetCustomSortValue
 * makes the formatted date and value columns sort by their raw values.
 */
using System;
using TypeHelper = Fenrovo.CompactFramework.Utils.TypeHelper;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Business.Model.Documents;
using System.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Printing;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    /// <summary>
    /// Raw properties read straight from the receipt, so they track changes made to it; the
    /// customer values come from the object passed to the constructor.
    /// </summary>
    public class ReceiptRowItem : RowItem<ReceiptRowItem, Receipt>
    {
        public const string ReceiptDateWithoutTimeProperty = "ReceiptDateWithoutTime";
        public const string DocumentStatusNameProperty = "DocumentStatusName";
        public const string FormattedValueProperty = "FormattedValue";
        public const string PaymentModeProperty = "PaymentMode";
        public const string CustomerNameProperty = "CustomerName";
        public const string FormattedReceiptDateTimeProperty = "FormattedReceiptDateTime";
        public const string FormattedReceiptTimeProperty = "FormattedReceiptTime";
        public const string SeriesProperty = "Series";
        public const string DocumentStatusCodeProperty = "DocumentStatusCode";
        public const string IsSynchronizedProperty = "IsSynchronized";
        public const string FormattedDetailsCountProperty = "FormattedDetailsCount";

        /// <summary>
        /// Null when the parameterless constructor is used, so the customer properties need the
        /// two-argument constructor.
        /// </summary>
        private readonly Customer _customer;
        /// <summary>
        /// Cache for Employee; null means the name has not been resolved yet.
        /// </summary>
        private string _employeeName;

        public ReceiptRowItem()
        {
        }

        public ReceiptRowItem(Receipt receipt, Customer customer)
            : base(receipt)
        {
            this._customer = customer;
        }

        #region Public properties
        public string Series => BusinessObject.Series;

        public DateTime ReceiptDate => BusinessObject.ReceiptDate;

        /// <summary>
        /// Drops the time part, so receipts of one day compare equal when grouped or filtered on
        /// this property.
        /// </summary>
        public DateTime ReceiptDateWithoutTime => BusinessObject.ReceiptDate.Date;

        public decimal Value => BusinessObject.Value;

        public string DocumentStatusCode
        {
            get
            {
                var documentStatus = BusinessObject.Status;
                if (documentStatus == DocumentStatus.Transferring)
                {
                    // A receipt being transferred shows the printed status's code;
                    // DocumentStatusName still uses the real status.
                    documentStatus = DocumentStatus.Printed;
                }
                return DocumentStatusInfo.GetByStatus(documentStatus).Code;
            }
        }


        public string CustomerName => _customer.Name;

        public bool Advance => BusinessObject.Advance;

        public string DocumentStatusName => TypeHelper.GetEnumFriendlyName(typeof(DocumentStatus), BusinessObject.Status);

        public string FormattedReceiptDateTime => Utilities.FormatShortDateAndTime(BusinessObject.ReceiptDate);

        public string FormattedReceiptTime => Utilities.FormatShortTime(BusinessObject.ReceiptDate);

        public string FormattedValue => Utilities.FormatCurrencyValue(BusinessObject.Value);

        public string FormattedDetailsCount
        {
            get
            {
                // A normal receipt shows its detail count, such as one unpaid invoice or several,
                // with the singular or plural text chosen by FormatCount; an advance shows its
                // receipt type text instead.
                if (!this.Advance)
                {
                    return Utilities.FormatCount(BusinessObject.DetailsNo,
                        Resources.CommonTexts_UnpaidInvoice,
                        Resources.CommonTexts_UnpaidInvoicePlural);
                }
                return BusinessObject.ReceiptType;
            }
        }

        public string PaymentMode => BusinessObject.PaymentMode?.Name;

        public bool IsSynchronized => ((TaltedexBusinessObject<Receipt>)BusinessObject).IsSynchronized;

        public bool IsWaiting => this.BusinessObject.Status == DocumentStatus.Waiting;

        public bool IsInvalidated => this.BusinessObject.Status == DocumentStatus.Invalidated
                                     || this.BusinessObject.Status == DocumentStatus.InvalidatedSeries
            || this.BusinessObject.Status == DocumentStatus.InvalidatedSeries;

        public bool IsPrinted => this.BusinessObject.Status == DocumentStatus.Printed;

        public DocumentStatus DocumentStatus
        {
            get => BusinessObject.Status;
            set
            {
                // Writes only on a real change and raises change events for the two properties
                // derived from the status; the other status flags raise no event.
                if (DocumentStatus != value)
                {
                    BusinessObject.Status = value;
                    this.OnPropertyChanged(DocumentStatusCodeProperty);
                    this.OnPropertyChanged(DocumentStatusNameProperty);
                }
            }
        }

        /// <summary>
        /// Compares the receipt's employee with the one currently signed in.
        /// </summary>
        public bool IsMadeByOtherEmployee
            => BusinessObject.EmployeeID != ApplicationContext.Current.CurrentEmployeeInfo.ID;

        public string Employee
        {
            get
            {
                // Resolved on first read; a receipt by another employee costs one Employee.GetByID
                // lookup, and the name is reused afterwards.
                if (this._employeeName == null)
                {
                    this._employeeName = IsMadeByOtherEmployee
                        ? Business.Model.Organization.Employee.GetByID(BusinessObject.EmployeeID).Name
                        : ApplicationContext.Current.CurrentEmployeeInfo.Name;
                }

                return _employeeName;
            }
        }

        public int CustomerID => BusinessObject.CustomerID;

        public string CustomerFiscalCode => this._customer.FiscalCode;

        public string CustomerRegCom => this._customer.RegistrationNo;

        public string CustomerAddressInfo => this._customer.AddressInfo;
        #endregion

        #region public functions
        /// <summary>
        /// Valid when no print template is set; a template is rejected only when its print
        /// operation is something other than Receipt.
        /// </summary>
        public ValidationResult ValidatePrintTemplate()
        {
            var result = new ValidationResult(true, string.Empty);

            if (this.BusinessObject.PrintTemplateID.HasValue)
            {
                var template = PrintTemplateInfo.GetByID(this.BusinessObject.PrintTemplateID.Value);
                if (template.PrintOperation != PrintOperation.Receipt)
                {
                    result.IsValid = false;
                    result.Message = Resources.Receipts_CombinedPrintTemplateValidation;
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Sorts the formatted columns by raw values, so 9.50 comes before 10.00, and dates sort by
        /// time and not by their text.
        /// </summary>
        public override object GetCustomSortValue(System.ComponentModel.PropertyDescriptor descriptor)
        {
            switch (descriptor.Name)
            {
                case FormattedReceiptDateTimeProperty:
                    return BusinessObject.ReceiptDate;
                case FormattedValueProperty:
                    return BusinessObject.Value;
                default:
                    return base.GetCustomSortValue(descriptor);
            }
        }
    }
}
