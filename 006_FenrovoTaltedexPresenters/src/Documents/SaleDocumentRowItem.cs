/*
 * Wraps one sale document as a list row. It exposes the document's fields as they are, a combined
 * total, and texts for the dates and amounts. GetCustomSortValue maps the formatted columns back
 * to their raw values through the property-name constants, so those columns sort by value and not
 * by text.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    /// <summary>
    /// List row for one sale document read from the server; the values show as sent, an absent
    /// amount as an empty text.
    /// </summary>
    public class SaleDocumentRowItem : RowItem<SaleDocumentRowItem, SaleDocument>
    {
        /// <summary>
        /// These names must equal the names of the formatted properties below, because
        /// GetCustomSortValue compares them with the descriptor's Name. If a property is renamed
        /// but its constant is not, that column falls back to the base sort.
        /// </summary>
        public const string FormattedDateProperty = "FormattedDate";
        public const string FormattedDueDateProperty = "FormattedDueDate";
        public const string FormattedValueProperty = "FormattedValue";
        public const string FormattedVatValueProperty = "FormattedVatValue";
        public const string FormattedTotalValueProperty = "FormattedTotalValue";

        public SaleDocumentRowItem()
        {
        }

        public SaleDocumentRowItem(SaleDocument saleDocument)
            : base(saleDocument)
        {
        }

        public string LinkID => BusinessObject.LinkID;

        public string CustomerName => BusinessObject.CustomerName;

        public string EmployeeName => BusinessObject.EmployeeName;

        public string Series => BusinessObject.Series;

        /// <summary>
        /// The order's number as text, or null for a document without an order.
        /// </summary>
        public string OrderID => BusinessObject.OrderID?.ToString();

        public DateTime Date => BusinessObject.Date;

        /// <summary>
        /// The total is null only when both parts are missing. If only one part is missing, that
        /// part counts as zero: Value 100 with VatValue null gives 100, while both null give null,
        /// which FormattedTotalValue shows as an empty text.
        /// </summary>
        public decimal? TotalValue
        {
            get
            {
                if (BusinessObject.Value == null && BusinessObject.VatValue == null)
                    return null;
                return (BusinessObject.Value ?? 0) + (BusinessObject.VatValue ?? 0);
            }
        }

        public string FormattedDate => Utilities.FormatShortDate(BusinessObject.Date);

        /// <summary>
        /// A document with no due date gives null here, not the empty text that FormatValue gives
        /// for a missing amount.
        /// </summary>
        public string FormattedDueDate => BusinessObject.DueDate.HasValue ? Utilities.FormatShortDate(BusinessObject.DueDate.Value) : null;

        public string FormattedValue => FormatValue(BusinessObject.Value);

        public string FormattedVatValue => FormatValue(BusinessObject.VatValue);

        public string FormattedTotalValue => FormatValue(TotalValue);

        private static string FormatValue(decimal? value)
        {
            return value.HasValue ? Utilities.FormatCurrencyValue(value.Value) : string.Empty;
        }

        /// <summary>
        /// Formatted columns sort by the raw date or decimal, so dates sort in time order and 9
        /// comes before 10, which would not hold when comparing text. A null due date or amount is
        /// returned as null. Any other column is left to the base class.
        /// </summary>
        public override object GetCustomSortValue(System.ComponentModel.PropertyDescriptor descriptor)
        {
            switch (descriptor.Name)
            {
                case FormattedDateProperty:
                    return BusinessObject.Date;
                case FormattedDueDateProperty:
                    return BusinessObject.DueDate;
                case FormattedValueProperty:
                    return BusinessObject.Value;
                case FormattedVatValueProperty:
                    return BusinessObject.VatValue;
                case FormattedTotalValueProperty:
                    return TotalValue;
                default:
                    return base.GetCustomSortValue(descriptor);
            }
        }
    }
}
