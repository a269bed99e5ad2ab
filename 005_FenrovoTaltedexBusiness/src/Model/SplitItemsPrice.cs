/*
 * Price basis when splitting items: default (0) or discounted.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum SplitItemsPrice {
        Default = 0,
        Discounted = 1
    }
}
