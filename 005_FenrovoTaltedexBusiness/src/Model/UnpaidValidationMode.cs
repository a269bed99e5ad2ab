/*
 * Strength of unpaid checks, from None through Warning to FullLock.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum UnpaidValidationMode {
        None = 0,
        Warning = 1,
        Lock = 2,
        FullLock = 3
    }
}
