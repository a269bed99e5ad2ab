/*
 * Mark-out entry with ID and name, optionally tied to a discount product by nullable ID, and
 * flagged as promotion or extended.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Prices {
    public interface IMarkOutInfoBO : IBusinessObject {
        int ID { get; }
        string Name { get; }
        int? DiscountProductID { get; }
        ProductInfo DiscountProduct { get; }
        bool IsPromotion { get; }
        bool IsExtended { get; }
    }
}
