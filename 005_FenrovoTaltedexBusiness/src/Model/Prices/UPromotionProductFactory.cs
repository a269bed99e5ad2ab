/*
 * Wraps a product that has a promotion in a condition or bonus promotion object, using one lazily
 * created shared factory. The public overload looks up the product from its info and passes it to
 * the internal overload, which builds the wrapper. Each path that cannot produce a wrapper returns
 * default(T).
 */
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
    public class UPromotionProductFactory
    {
        private static UPromotionProductFactory _instance;
        private UPromotionProductFactory()
        {
        }

        public static UPromotionProductFactory Instance
        {
            get
            {
                // The instance is created on first read and reused after that.
                return _instance ?? (_instance = new UPromotionProductFactory());
            }
        }

        internal T CreateFrom<T>(UProduct product, bool isRetail) where T : UPromotionProduct<T>
        {
            if (product == null || !product.HasPromotion)
                return default(T);

            // T is matched against the two concrete types, and the result is cast through object
            // because T cannot convert directly. Any other T yields default.
            if (typeof(T) == typeof(UPromotionConditionProduct))
                return (object)new UPromotionConditionProduct(product, isRetail) as T;
            else if (typeof(T) == typeof(UPromotionBonusProduct))
                return (object)new UPromotionBonusProduct(product, isRetail) as T;

            return default(T);
        }

        public T CreateFrom<T>(ProductInfo productInfo, bool isRetail, Operation operation) where T : UPromotionProduct<T>
        {
            Guard.ArgumentNull(productInfo, nameof(productInfo));

            UProduct product = null;

            // For any other product type, product stays null, so the method returns default(T).
            switch (productInfo.ProductType)
            {
                case ProductType.Vandable:
                    product = UProduct.GetByID(productInfo.ID);
                    break;
                case ProductType.POSM:
                    product = UProduct.CreatePOSM(productInfo, operation);
                    break;
            }

            if (product == null)
                return default(T);

            return this.CreateFrom<T>(product, isRetail);
        }
    }
}
