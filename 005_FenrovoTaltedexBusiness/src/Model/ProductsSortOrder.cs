/*
 * Product list sort, by name or by sort code; starts at 1.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum ProductsSortOrder {
        ByName = 1,
        BySortCode = 2
    }
}
