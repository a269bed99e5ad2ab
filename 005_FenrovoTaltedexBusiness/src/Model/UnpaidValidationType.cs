/*
 * What unpaid validation measures: invoice count, overdue count or overdue days.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum UnpaidValidationType {
        None = 0,
        InvoicesNo = 1,
        OverdueNo = 2,
        OverdueDays = 3
    }
}
