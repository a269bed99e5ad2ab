/*
 * Product categories with gapped codes 1–4, 10, 50 and 100; no zero value.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum ProductType {
        Vandable = 1,
        POSM = 2,
        Package = 3,
        Logistics = 4,
        Competition = 10,
        Special = 50,
        Discount = 100
    }
}
