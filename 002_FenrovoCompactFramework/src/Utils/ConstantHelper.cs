namespace Fenrovo.CompactFramework.Utils
{
    /// <summary>
    /// Names of the placeholder icons a document line shows for what it holds.
    /// </summary>
    public static class ConstantHelper
    {
        public const string IconDiscount = "DiscountPlaceholder";
        public const string IconPromotionsPackage = "PromotionsPackagePlaceholder";
        public const string IconProduct = "ProductPlaceholder";
    }
}
