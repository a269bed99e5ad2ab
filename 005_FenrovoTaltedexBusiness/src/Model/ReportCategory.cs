/*
 * Report grouping; Default is 0, followed by five business categories.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum ReportCategory {
        Default = 0,
        Orders = 1,
        DeliveredOrders = 2,
        Sales = 3,
        Returns = 4,
        Receipts = 5
    }
}
