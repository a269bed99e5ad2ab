/*
 * How items are split: default or by one of three filter prices.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum SplitItemsType {
        Default = 0,
        Filter1Price = 1,
        Filter2Price = 2,
        Filter3Price = 3
    }
}
