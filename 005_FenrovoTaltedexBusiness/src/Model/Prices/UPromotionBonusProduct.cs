/*
 * Promotion bonus line whose condition quantity, kept in its current measure unit, is subtracted
 * both from the stock it reports and from the original quantity it can offer, each result clamped
 * at zero. Cloning copies the condition quantity along with the base state.
 */
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
    public class UPromotionBonusProduct : UPromotionProduct<UPromotionBonusProduct>
    {
        #region Publics

        public UPromotionBonusProduct(UProduct product, bool isRetail)
            : base(product, isRetail)
        {
        }

        #endregion

        #region Protecteds

        protected UPromotionBonusProduct(UPromotionBonusProduct instance)
            : base(instance)
        {
            this.ConditionQuantity = instance.ConditionQuantity;
        }

        protected override UPromotionBonusProduct CreateClone()
        {
            return new UPromotionBonusProduct(this);
        }

        #endregion

        #region Properties

        public override decimal Stock
        {
            get
            {
                // Base stock is in base units, so ConditionQuantity is converted from
                // MeasureUnitID first; e.g. stock 10 with 3 condition units worth 2 base each
                // gives 4.
                return System.Math.Max(0, base.Stock - ConvertQuantity(ConditionQuantity, MeasureUnitID, BaseMeasureUnitID, MathRounding.Flooring));
            }
        }

        public decimal ConditionQuantity
        {
            get;
            set;
        }

        public decimal AvailableQuantity
        {
            // Original quantity is brought into the current unit before subtracting; e.g. original
            // 5, condition 2 gives 3, and condition 7 gives 0, not -2.
            get { return System.Math.Max(0, ConvertOriginalQuantity(MeasureUnitID, MathRounding.Flooring) - ConditionQuantity); }
        }

        #endregion
    }
}
