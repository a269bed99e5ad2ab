/*
 * Wraps an UnpaidInvoiceReceipt, a single settlement of an unpaid invoice, together with its
 * Customer as a bindable row. It exposes the raw dates and amounts and formatted versions of them.
 * The header of PreviewReceiptPresenter binds to the FormattedTotalValue name. GetCustomSortValue
 * sorts each formatted column by the raw value behind it.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    public class UnpaidInvoiceReceiptRowItem : RowItem<UnpaidInvoiceReceiptRowItem, UnpaidInvoiceReceipt>
    {
        /// <summary>
        /// Names of the formatted properties; GetCustomSortValue matches the descriptor name
        /// against them.
        /// </summary>
        public const string FormattedValueProperty = "FormattedValue";
        public const string FormattedTotalValueProperty = "FormattedTotalValue";
        public const string FormattedReceiptDateProperty = "FormattedReceiptDate";
        public const string FormattedDueDateProperty = "FormattedDueDate";



        private readonly Customer _customer;
        
        public UnpaidInvoiceReceiptRowItem()
        {
        }

        public UnpaidInvoiceReceiptRowItem(UnpaidInvoiceReceipt receipt, Customer customer)
            : base(receipt)
        {
            this._customer = customer;
        }

        public string UnpaidInvoiceLinkID => BusinessObject.UnpaidInvoiceLinkID;

        public string ReceiptLinkID => BusinessObject.ReceiptLinkID;

        /// <summary>
        /// Reads the payment mode's name without a null check, so a payment mode must be set.
        /// </summary>
        public string PaymentMode => BusinessObject.PaymentMode.Name;

        public string Series => BusinessObject.Series;

        public DateTime ReceiptDate => BusinessObject.ReceiptDate;

        public DateTime? DueDate => BusinessObject.DueDate;

        public decimal Value => BusinessObject.Value;

        /// <summary>
        /// Value and TotalValue are both read from the business object, which decides how they
        /// differ.
        /// </summary>
        public decimal TotalValue => BusinessObject.TotalValue;

        /// <summary>
        /// Needs the customer from the two-argument constructor.
        /// </summary>
        public string CustomerName => _customer.Name;

        public string FormattedReceiptDate => Utilities.FormatShortDate(BusinessObject.ReceiptDate);

        public string FormattedDueDate
        {
            get
            {
                // No due date gives null, so the cell is empty instead of showing a default date.
                if (!BusinessObject.DueDate.HasValue)
                {
                    return null;
                }
                return Utilities.FormatShortDate(BusinessObject.DueDate.Value);
            }
        }

        public string FormattedValue => Utilities.FormatCurrencyValue(BusinessObject.Value);

        public string FormattedTotalValue => Utilities.FormatCurrencyValue(BusinessObject.TotalValue);

        public override object GetCustomSortValue(System.ComponentModel.PropertyDescriptor descriptor)
        {
            switch (descriptor.Name)
            {
                case FormattedReceiptDateProperty:
                    return BusinessObject.ReceiptDate;
                case FormattedDueDateProperty:
                    // Sorts by the nullable due date, so rows without one are compared as null and
                    // not as empty text.
                    return BusinessObject.DueDate;
                case FormattedValueProperty:
                    return BusinessObject.Value;
                case FormattedTotalValueProperty:
                    return BusinessObject.TotalValue;
                default:
                    return base.GetCustomSortValue(descriptor);
            }
        }
    }
}
