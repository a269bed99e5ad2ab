/*
 * Printable operations and reports numbered 0 to 15; None is 0. Sales and returns each come as
 * invoice, note and delivery note.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum PrintOperation {
        None = 0,
        SaleInvoice = 1,
        SaleNote = 2,
        SaleDeliveryNote = 3,
        StockTransfer = 4,
        UnloadingNote = 5,
        ReturnInvoice = 6,
        ReturnNote = 7,
        ReturnDeliveryNote = 8,
        Receipt = 9,
        StockReport = 10,
        ActivityReport = 11,
        ReceiptsReport = 12,
        CashRegisterReport = 13,
        FreeTextPrint = 14,
        FreeTextPrintWithImage = 15
    }
}
