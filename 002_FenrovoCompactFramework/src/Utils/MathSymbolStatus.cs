/*
 * Symbol lookup result. OK is 0, so it is the default value.
 */
namespace Fenrovo.CompactFramework.Utils {
    public enum MathSymbolStatus {
        OK,
        UndefinedSymbol
    }
}
