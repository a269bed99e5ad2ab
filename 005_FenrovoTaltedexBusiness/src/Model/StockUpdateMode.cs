/*
 * Direction of a stock update, up or down; no zero value.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum StockUpdateMode {
        Up = 1,
        Down = 2
    }
}
