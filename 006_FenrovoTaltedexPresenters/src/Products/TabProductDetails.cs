/*
 * Product detail tabs numbered from 1, so the default value 0 names none.
 */
namespace Fenrovo.Taltedex.Presenters.Products
{
    public enum TabProductDetails
    {
        General = 1,
        Other,
        Discounts
    }
}
