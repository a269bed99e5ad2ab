/*
 * Sale document kinds numbered 1–3; ReturnType uses 4–6.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum SaleType {
        Invoice = 1,
        SaleNote = 2,
        DeliveryNote = 3
    }
}
