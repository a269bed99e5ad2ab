/*
 * Wraps any IUnpaidDocument so that different unpaid document kinds can be handled through one
 * business object type. Most members pass straight through to the wrapped document. UnpaidValue,
 * SaleID, LinkID and Extra check the wrapped object's concrete type (ReceiptDetail, Sale or
 * UnpaidInvoice) and read data specific to that type, falling back to the interface value or null.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Sales;

namespace Fenrovo.Taltedex.Business.Model.Receipts
{
    // Document neachitata
    public class UnpaidDocument : TaltedexBusinessObject<UnpaidDocument>, IUnpaidDocument
    {
        private readonly IUnpaidDocument _unpaidDocument;
        /// <summary>
        /// The protected constructor leaves the wrapped document null, so the delegating members
        /// cannot be read on an instance made this way.
        /// </summary>
        protected UnpaidDocument() { }
        public UnpaidDocument(IUnpaidDocument unpaidDocument)
        {
            _unpaidDocument = unpaidDocument;
        }

        public IUnpaidDocument InnerDocument
        {
            get { return _unpaidDocument; }
        }

        public decimal UnpaidValue
        {
            get
            {
                // For a ReceiptDetail the remaining amount is its unpaid value minus the amount
                // already payed, for example 200 - 50 = 150; other documents report their own
                // UnpaidValue.
                ReceiptDetail detail = InnerDocument as ReceiptDetail;
                if (detail != null)
                {
                    return detail.UnpaidValue - detail.PayedValue;
                }

                return _unpaidDocument.UnpaidValue;
            }
            // The setter writes straight to the wrapped document, so for a ReceiptDetail a read
            // after a write still subtracts PayedValue and returns a different value from the one
            // set.
            set { _unpaidDocument.UnpaidValue = value; }
        }
        public decimal UnconfirmedValue
        {
            get { return _unpaidDocument.UnconfirmedValue; }
            set { _unpaidDocument.UnconfirmedValue = value; }
        }
        public decimal CashValue
        {
            get { return _unpaidDocument.CashValue; }
            set { _unpaidDocument.CashValue = value; }
        }
        public decimal TotalValue
        {
            get { return _unpaidDocument.TotalValue; }
        }
        public string Series
        {
            get { return _unpaidDocument.Series; }
            set { _unpaidDocument.Series = value; }
        }
        public DateTime Date
        {
            get { return _unpaidDocument.Date; }
        }
        public DateTime DueDate
        {
            get { return _unpaidDocument.DueDate; }
        }
        public int CustomerID
        {
            get { return _unpaidDocument.CustomerID; }
        }
        public int EmployeeID
        {
            get { return _unpaidDocument.EmployeeID; }
        }
        public bool Packaging
        {
            get { return _unpaidDocument.Packaging; }
        }
        public string LinkID
        {
            get
            {
                // Only an UnpaidInvoice carries a LinkID; Extra below follows the same rule, and
                // other document kinds yield null.
                UnpaidInvoice invoice = InnerDocument as UnpaidInvoice;
                return invoice == null ? default(string) : invoice.LinkID;
            }
        }
        public int? SaleID
        {
            get
            {
                // A ReceiptDetail gives its own SaleID and a wrapped Sale gives its ID; any other
                // document has no sale, so the result is null.
                ReceiptDetail detail = InnerDocument as ReceiptDetail;
                if (detail != null)
                {
                    return detail.SaleID;
                }

                Sale sale = InnerDocument as Sale;
                return sale == null ? default(int?) : sale.ID;
            }
        }

        public string Extra
        {
            get
            {
                UnpaidInvoice invoice = InnerDocument as UnpaidInvoice;
                return invoice == null ? default(string) : invoice.Extra;
            }
        }
    }
}
