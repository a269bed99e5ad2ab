/*
 * Report measures 1–14: orders, delivered orders, sales and returns each take three consecutive
 * codes for value, value without VAT and weight; receipts take 13 and 14.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum ReportType {
        OrdersValue = 1,
        OrdersValueWithoutVAT = 2,
        OrdersWeight = 3,
        OrdersDeliveredValue = 4,
        OrdersDeliveredValueWithoutVAT = 5,
        OrdersDeliveredWeight = 6,
        SalesValue = 7,
        SalesValueWithoutVAT = 8,
        SalesWeight = 9,
        ReturnsValue = 10,
        ReturnsValueWithoutVAT = 11,
        ReturnsWeight = 12,
        ReceiptsPaymentModeValue = 13,
        ReceiptsTotalValue = 14
    }
}
