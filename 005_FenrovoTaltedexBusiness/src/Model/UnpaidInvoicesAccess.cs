/*
 * Which unpaid invoices are reachable: 0–2 own with a packaging scope, 3–6 all with simple or full
 * validation.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum UnpaidInvoicesAccess {
        Own = 0,
        OwnAndOwnPackagings = 1,
        OwnAndAllPackagings = 2,
        AllAndSimpleValidation = 3,
        AllAndFullValidation = 4,
        AllWithoutPackagingsSimpleValidation = 5,
        AllWithoutPackagingsFullValidation = 6
    }
}
