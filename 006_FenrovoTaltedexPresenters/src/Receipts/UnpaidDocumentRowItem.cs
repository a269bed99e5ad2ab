/*
 * Wraps one unpaid document as a selectable list row. It combines the document's own values with a
 * customer, an employee name and display flags that the creator passes in. Unpaid, cash and
 * unconfirmed amounts are written straight through to the wrapped document, while the constructor
 * keeps their starting values. The paid amount and the issue and overdue day counts are worked out
 * on each read from the current amounts and today's date. GetCustomSortValue maps the formatted
 * columns to their raw values through the name constants.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    /// <summary>
    /// List row for one unpaid document (unpaid invoice, sale or receipt detail). The unpaid, cash
    /// and unconfirmed values are read and written through the wrapped document; the values it
    /// had when the row was made stay in InitialUnpaidValue and InitialCashValue.
    /// </summary>
    public class UnpaidDocumentRowItem : RowItem<UnpaidDocumentRowItem, UnpaidDocument>, ISelectableObject
    {
        /// <summary>
        /// Each constant must equal the name of the property it refers to, because
        /// GetCustomSortValue compares these constants with the descriptor's Name.
        /// </summary>
        public const string SelectedProperty = "Selected";
        public const string FormattedDateProperty = "FormattedDate";
        public const string FormattedDueDateProperty = "FormattedDueDate";
        public const string FormattedTotalValueProperty = "FormattedTotalValue";
        public const string FormattedUnpaidValueProperty = "FormattedUnpaidValue";
        public const string FormattedCashValueProperty = "FormattedCashValue";
        public const string FormattedPaidValueProperty = "FormattedPaidValue";
        public const string FormattedUnconfirmedValueProperty = "FormattedUnconfirmedValue";
        public const string FormattedIssueDaysProperty = "FormattedIssueDays";
        public const string FormattedOverdueDaysProperty = "FormattedOverdueDays";

        /// <summary>
        /// Only the full constructor sets these fields. A row made with the parameterless
        /// constructor has a null customer and employee name, false flags and zero initial values.
        /// </summary>
        private readonly Customer _customer;
        private readonly bool _forCurrentCustomer;
        private readonly string _employeeName;
        private readonly bool _shouldDisplayUnconfirmed;
        private readonly bool _shouldDisplayUnconfirmedInfo;
        private readonly decimal _initialUnpaidValue;
        private readonly decimal _initialCashValue;

        /// <summary>
        /// Selection is kept on the row only; it is not stored in the wrapped document.
        /// </summary>
        private bool _selected;

        public UnpaidDocumentRowItem()
        {
        }

        /// <summary>
        /// Stands for the current customer, with no employee name, and with unconfirmed values and
        /// unconfirmed info both hidden.
        /// </summary>
        public UnpaidDocumentRowItem(UnpaidDocument unpaidDocument, Customer customer)
            : this(unpaidDocument, customer, true, null, false, false)
        {
        }

        /// <summary>
        /// employeeName is null for the current employee's documents; shouldDisplayUnconfirmedInfo
        /// tells that receipts of the document can be shown.
        /// </summary>
        public UnpaidDocumentRowItem(UnpaidDocument unpaidDocument, Customer customer, bool forCurrentCustomer,
            string employeeName, bool shouldDisplayUnconfirmed, bool shouldDisplayUnconfirmedInfo)
            : base(unpaidDocument)
        {
            this._customer = customer;
            this._forCurrentCustomer = forCurrentCustomer;
            this._employeeName = employeeName;
            this._shouldDisplayUnconfirmed = shouldDisplayUnconfirmed;
            this._shouldDisplayUnconfirmedInfo = shouldDisplayUnconfirmedInfo;
            // Captured once, when the row is made. Later writes through UnpaidValue or CashValue
            // change the document but not these values.
            this._initialUnpaidValue = unpaidDocument.UnpaidValue;
            this._initialCashValue = unpaidDocument.CashValue;
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Nothing happens when the value is unchanged or when OnPropertyChanging returns
                // false. The value is passed by ref, so whatever OnPropertyChanging leaves in it
                // is what gets stored.
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }

        public int CustomerID => BusinessObject.CustomerID;

        public int EmployeeID => BusinessObject.EmployeeID;

        /// <summary>
        /// Null when the row was made without a customer.
        /// </summary>
        public string CustomerName => _customer?.Name;

        public string CustomerAddressInfo => _customer?.AddressInfo;

        public bool ForCurrentCustomer => _forCurrentCustomer;

        public string EmployeeName => _employeeName;

        public bool ShouldDisplayUnconfirmed => _shouldDisplayUnconfirmed;

        public bool ShouldDisplayUnconfirmedInfo => _shouldDisplayUnconfirmedInfo;

        public bool IsPackaging => BusinessObject.Packaging;

        public bool IsSale => BusinessObject.SaleID.HasValue;

        /// <summary>
        /// Packaging takes precedence: a packaging document with a SaleID still shows as packaging.
        /// Otherwise a SaleID means a sale, and no SaleID means an unpaid invoice.
        /// </summary>
        public string DocumentTypeText
        {
            get
            {
                if (IsPackaging)
                    return Resources.CommonTexts_Packaging;
                return IsSale ? Resources.CommonTexts_Sale : Resources.CommonTexts_UnpaidInvoice;
            }
        }

        public string Series => BusinessObject.Series;

        public DateTime Date => BusinessObject.Date;

        public DateTime DueDate => BusinessObject.DueDate;

        public string LinkID => BusinessObject.LinkID;

        public int? SaleID => BusinessObject.SaleID;

        public string Extra => BusinessObject.Extra;

        public decimal TotalValue => BusinessObject.TotalValue;

        public decimal UnpaidValue
        {
            get { return BusinessObject.UnpaidValue; }
            // The setter changes the wrapped document directly and raises no property change from
            // this row.
            set { BusinessObject.UnpaidValue = value; }
        }

        public decimal CashValue
        {
            get { return BusinessObject.CashValue; }
            set { BusinessObject.CashValue = value; }
        }

        public decimal UnconfirmedValue
        {
            get { return BusinessObject.UnconfirmedValue; }
            set { BusinessObject.UnconfirmedValue = value; }
        }

        public decimal InitialUnpaidValue => _initialUnpaidValue;

        public decimal InitialCashValue => _initialCashValue;

        /// <summary>
        /// What has been paid of the document's total so far.
        /// </summary>
        public decimal PaidValue => TotalValue - UnpaidValue;

        /// <summary>
        /// Days past the due date: 0 on the due date, negative before it.
        /// </summary>
        public int OverdueDays => (DateTime.Now.Date - DueDate.Date).Days;

        /// <summary>
        /// Days since the document was issued.
        /// </summary>
        public int IssueDays => (DateTime.Now.Date - Date.Date).Days;

        /// <summary>
        /// Both dates are cut to whole days, so the time of day does not matter. If the due date
        /// was the 10th and today is the 13th this gives "3"; a due date on the 15th gives "-2".
        /// The text changes from one day to the next even when the document does not.
        /// </summary>
        public string FormattedOverdueDays => OverdueDays.ToString();

        public string FormattedIssueDays => IssueDays.ToString();

        public string FormattedDate => Utilities.FormatShortDate(Date);

        public string FormattedDueDate => Utilities.FormatShortDate(DueDate);

        public string FormattedTotalValue => Utilities.FormatCurrencyValue(TotalValue);

        public string FormattedUnpaidValue => Utilities.FormatCurrencyValue(UnpaidValue);

        public string FormattedCashValue => Utilities.FormatCurrencyValue(CashValue);

        /// <summary>
        /// Follows UnpaidValue: a total of 500 with 120 unpaid shows 380, and setting UnpaidValue
        /// to 0 makes it 500.
        /// </summary>
        public string FormattedPaidValue => Utilities.FormatCurrencyValue(PaidValue);

        public string FormattedUnconfirmedValue => Utilities.FormatCurrencyValue(UnconfirmedValue);

        /// <summary>
        /// Formatted columns sort by the date, number or amount behind them.
        /// </summary>
        public override object GetCustomSortValue(System.ComponentModel.PropertyDescriptor descriptor)
        {
            // IssueDays and OverdueDays sort as integers. Since an earlier date gives more days,
            // sorting these columns ascending orders the rows opposite to sorting by Date or
            // DueDate.
            switch (descriptor.Name)
            {
                case FormattedDateProperty:
                    return Date;
                case FormattedDueDateProperty:
                    return DueDate;
                case FormattedTotalValueProperty:
                    return TotalValue;
                case FormattedUnpaidValueProperty:
                    return UnpaidValue;
                case FormattedCashValueProperty:
                    return CashValue;
                case FormattedPaidValueProperty:
                    return PaidValue;
                case FormattedUnconfirmedValueProperty:
                    return UnconfirmedValue;
                case FormattedIssueDaysProperty:
                    return IssueDays;
                case FormattedOverdueDaysProperty:
                    return OverdueDays;
                default:
                    return base.GetCustomSortValue(descriptor);
            }
        }
    }
}
