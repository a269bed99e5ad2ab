/*
 * Promotion condition line that carries an optional extra condition and a bonus quantity, and
 * reports stock less that bonus quantity in base units. Its nested comparer orders condition
 * products for evaluation against one condition: products without an extra condition sort first,
 * ascending by quantity in the condition's unit or by value. Products with extra conditions follow
 * in descending order.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
    public class UPromotionConditionProduct : UPromotionProduct<UPromotionConditionProduct>
    {
        #region Publics

        public UPromotionConditionProduct(UProduct product, bool isRetail)
            : base(product, isRetail)
        {
        }

        #endregion

        #region Protecteds

        /// <summary>
        /// Used only through CreateClone so the extra condition and bonus quantity survive cloning.
        /// </summary>
        protected UPromotionConditionProduct(UPromotionConditionProduct instance)
            : base(instance)
        {
            this.ExtraCondition = instance.ExtraCondition;
            this.BonusQuantity = instance.BonusQuantity;
        }

        #endregion

        #region Business Interface

        protected override UPromotionConditionProduct CreateClone()
        {
            return new UPromotionConditionProduct(this);
        }

        #endregion

        #region Properties

        public override decimal Stock
        {
            get
            {
                // BonusQuantity is held in MeasureUnitID and is floored into base units before
                // subtracting; negative results become 0.
                return System.Math.Max(0, base.Stock - ConvertQuantity(BonusQuantity, MeasureUnitID, BaseMeasureUnitID, MathRounding.Flooring));
            }
        }

        public PromotionExtraConditionInfo ExtraCondition
        {
            get;
            set;
        }

        public decimal BonusQuantity
        {
            get;
            set;
        }

        #endregion

        #region Helpers

        public class PromotionEvaluationComparer : IComparer<UPromotionConditionProduct>
        {
            /// <summary>
            /// Decides whether products are compared by converted quantity or by value, and
            /// supplies the unit for quantity comparison.
            /// </summary>
            private readonly PromotionConditionInfo _conditionInfo;

            public PromotionEvaluationComparer(PromotionConditionInfo conditionInfo)
            {
                _conditionInfo = conditionInfo;
            }

            #region IComparer<UPromotionConditionProduct> Members

            public int Compare(UPromotionConditionProduct x, UPromotionConditionProduct y)
            {
                // A product with an extra condition always sorts after one without, whatever their
                // quantities or values.
                if (x.ExtraCondition != null && y.ExtraCondition == null)
                {
                    return 1;
                }
                else if (x.ExtraCondition == null && y.ExtraCondition != null)
                {
                    return -1;
                }

                int result;

                if (_conditionInfo.ConditionType == PromotionConditionType.Quantity)
                {
                    // For quantity conditions MeasureUnitID must have a value, otherwise Value
                    // throws; both sides are floored into that unit so different units compare
                    // fairly.
                    decimal xConvertedQuantity = x.ConvertQuantity(_conditionInfo.MeasureUnitID.Value, MathRounding.Flooring);
                    decimal yConvertedQuantity = y.ConvertQuantity(_conditionInfo.MeasureUnitID.Value, MathRounding.Flooring);

                    result = xConvertedQuantity.CompareTo(yConvertedQuantity);
                }
                else
                {
                    // Non-quantity conditions compare computed values derived from base
                    // quantities.
                    result = x.Value.CompareTo(y.Value);
                }

                if (x.ExtraCondition != null && y.ExtraCondition != null)
                {
                    // When both have extra conditions the order is reversed, so larger amounts
                    // come first; e.g. quantities 2 and 5 compare as 1 instead of -1.
                    result = -result;
                }

                return result;
            }

            #endregion
        }

        #endregion
    }
}
