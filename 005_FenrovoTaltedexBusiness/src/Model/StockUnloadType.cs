/*
 * Kind of stock unload; Partial is 0, the default.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum StockUnloadType {
        Partial = 0,
        Return = 1,
        Total = 2
    }
}
