/*
 * Return document kinds 4–6, each three above the matching SaleType.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum ReturnType {
        Invoice = 4,
        SaleNote = 5,
        DeliveryNote = 6
    }
}
