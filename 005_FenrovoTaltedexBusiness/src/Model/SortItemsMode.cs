/*
 * Document item order; Default is 0, else by product name or sort code.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum SortItemsMode {
        Default = 0,
        ByProductName = 1,
        ByProductSortCode = 2
    }
}
