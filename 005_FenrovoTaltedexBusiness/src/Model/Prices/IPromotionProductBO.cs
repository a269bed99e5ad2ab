using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Prices {
    /// <summary>
    /// Holds a quantity both in its original unit and in the base unit.
    /// </summary>
    public interface IPromotionProductBO : IProductBO {
        int OriginalMeasureUnitID { get; }
        decimal OriginalQuantity { get; }
        int BaseMeasureUnitID { get; }
        decimal BasicOriginalQuantity { get; }
        decimal BasicQuantity { get; }
        decimal Quantity { get; }
        /// <summary>
        /// When true, the base-unit quantities should not be relied on.
        /// </summary>
        bool ShouldIgnoreBaseMeasureUnit { get; }
        /// <summary>
        /// Check with the matching IsConvertible method before converting. The Convert methods round
        /// to the nearest unit unless told otherwise.
        /// </summary>
        bool IsQuantityConvertible(int toMeasureUnitID);
        decimal ConvertQuantity(int toMeasureUnitID, MathRounding rounding = MathRounding.MidpointRounding);
        bool IsOriginalQuantityConvertible(int toMeasureUnitID);
        decimal ConvertOriginalQuantity(int toMeasureUnitID, MathRounding rounding = MathRounding.MidpointRounding);
    }
}
