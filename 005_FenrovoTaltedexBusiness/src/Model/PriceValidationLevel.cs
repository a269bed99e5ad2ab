/*
 * Severity of a price check result, rising from None to Error.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum PriceValidationLevel {
        None = 0,
        Warning = 1,
        Error = 2
    }
}
