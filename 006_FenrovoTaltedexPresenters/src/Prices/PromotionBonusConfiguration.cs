using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    /// <summary>
    /// The products picked to receive one promotion bonus. BonusValue is what the bonus gives at
    /// the counter (Bonus x Counter as a value or a quantity in the bonus unit; the bare percent
    /// for a percent bonus); CurrentBonusValue is what the picked products hold, measured the same
    /// way (the two header cells of the bonus screen). A quantity bonus must be taken exactly; a
    /// value bonus needs picked products worth at least the bonus; a percent bonus needs any
    /// picked product.
    /// </summary>
    public class PromotionBonusConfiguration : PromotionConfiguration<PromotionBonusConfiguration, UPromotionBonusProduct>
    {
        public const string BonusValueProperty = "BonusValue";
        public const string CurrentBonusValueProperty = "CurrentBonusValue";

        public PromotionBonusConfiguration(PromotionBonusInfo bonus, int counter, bool isPackage, bool checkStock)
            : base(bonus?.ID ?? 0, counter, isPackage, checkStock)
        {
            Guard.ArgumentNull(bonus, nameof(bonus));
            Bonus = bonus;
        }

        protected PromotionBonusConfiguration(PromotionBonusConfiguration instance)
            : base(instance)
        {
            Bonus = instance.Bonus;
        }

        protected override PromotionBonusConfiguration CreateClone()
        {
            return new PromotionBonusConfiguration(this);
        }

        #region Properties

        public PromotionBonusInfo Bonus { get; private set; }

        public decimal BonusValue
        {
            get { return Bonus.BonusType == PromotionBonusType.Percent ? Bonus.Bonus : Bonus.Bonus * Counter; }
        }

        /// <summary>
        /// The picked products' value for a value bonus, their quantity in the bonus unit for a
        /// quantity bonus, 0 for a percent bonus (its header cell is hidden).
        /// </summary>
        public decimal CurrentBonusValue
        {
            get
            {
                switch (Bonus.BonusType)
                {
                    case PromotionBonusType.Value:
                        return GetOverallEvaluationValue();

                    case PromotionBonusType.Quantity:
                        return Bonus.MeasureUnitID.HasValue
                            ? Products.Sum(p => GetQuantityIn(p, Bonus.MeasureUnitID.Value))
                            : Products.Sum(p => p.Quantity);
                }
                return decimal.Zero;
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Takes the products the bonus screen lists. A product already picked keeps its unit and
        /// quantity (and stays picked, now as the listed instance the screen edits); any other
        /// starts at its document quantity, unpicked. Picked products that are no longer listed
        /// are dropped.
        /// </summary>
        public void Initialize(IList<UPromotionBonusProduct> products, UHeader header)
        {
            var picked = Products.ToDictionary(p => p.ID);
            ClearProducts();

            foreach (UPromotionBonusProduct product in products)
            {
                UPromotionBonusProduct pickedProduct;
                if (picked.TryGetValue(product.ID, out pickedProduct))
                {
                    product.MeasureUnitID = pickedProduct.MeasureUnitID;
                    product.Quantity = pickedProduct.Quantity;
                    PickProduct(product);
                }
                else
                {
                    product.Quantity = Bonus.BonusType == PromotionBonusType.Quantity ? decimal.Zero : GetOriginalQuantity(product);
                }
            }

            OnProductsChanged();
        }

        /// <summary>
        /// Picks what the bonus can take without the user, for a promotion just marked as used.
        /// A bonus on a single product (no custom configuration) takes it: a quantity bonus with
        /// the quantity the bonus gives, other bonuses with its document quantity (at least its
        /// quantity in the promotion's conditions). A value or percent bonus on several products
        /// takes those of them the document or the promotion's conditions already hold. A quantity
        /// bonus on several products is left for the user to pick. Products in ignoredProductIDs
        /// (taken by other promotions) are left out.
        /// </summary>
        public void TryInitialize(UHeader header, PromotionInfoRowItem promotionItem, IList<int> ignoredProductIDs)
        {
            ClearProducts();

            var productIDs = new List<int>();
            if (!Bonus.NeedsCustomConfiguration)
            {
                productIDs.AddRange(Bonus.Products.Select(p => p.ID));
            }
            else if (Bonus.BonusType != PromotionBonusType.Quantity)
            {
                foreach (UDetail detail in header.Details)
                {
                    if (Bonus.ContainsProduct(detail.ProductID))
                    {
                        productIDs.Add(detail.ProductID);
                    }
                }
                if (promotionItem != null)
                {
                    foreach (var conditionProduct in promotionItem.GetConfiguredProducts())
                    {
                        if (Bonus.ContainsProduct(conditionProduct.ID))
                        {
                            productIDs.Add(conditionProduct.ID);
                        }
                    }
                }
            }

            foreach (int productID in productIDs.Distinct())
            {
                if (ignoredProductIDs != null && ignoredProductIDs.Contains(productID))
                {
                    continue;
                }

                UPromotionBonusProduct product = CreateProduct(productID, header);
                if (product == null)
                {
                    continue;
                }

                UPromotionConditionProduct conditionProduct = promotionItem?.FindConditionConfiguredProduct(productID);
                product.ConditionQuantity = conditionProduct != null && conditionProduct.IsQuantityConvertible(product.MeasureUnitID)
                    ? conditionProduct.ConvertQuantity(product.MeasureUnitID)
                    : decimal.Zero;

                if (Bonus.BonusType == PromotionBonusType.Quantity)
                {
                    if (Bonus.MeasureUnitID.HasValue)
                    {
                        if (!HasMeasureUnit(product, Bonus.MeasureUnitID.Value))
                        {
                            continue;
                        }
                        product.MeasureUnitID = Bonus.MeasureUnitID.Value;
                    }
                    product.Quantity = BonusValue;
                }
                else
                {
                    product.Quantity = Math.Max(GetOriginalQuantity(product), product.ConditionQuantity);
                }

                if (product.Quantity > decimal.Zero)
                {
                    PickProduct(product);
                }
            }

            OnProductsChanged();
        }

        /// <summary>
        /// Picks the product of a document line linked to this bonus: a quantity bonus with the
        /// free quantity of the link, other bonuses with the line's quantity (both in the
        /// product's base unit).
        /// </summary>
        public void InitializeFrom(UHeader header, UDetail detail)
        {
            var link = detail.GetPromotionBonusLink();
            if (link == null || link.PromotionBonusID != Bonus.ID)
            {
                return;
            }

            UPromotionBonusProduct product = CreateProduct(detail.ProductID, header);
            if (product == null)
            {
                return;
            }

            var conditionLink = detail.GetPromotionConditionLink();
            product.MeasureUnitID = product.BaseMeasureUnitID;
            product.ConditionQuantity = conditionLink != null ? conditionLink.Quantity : decimal.Zero;
            product.Quantity = Bonus.BonusType == PromotionBonusType.Quantity ? link.Quantity : detail.BasicQuantity;
            PickProduct(product);

            OnProductsChanged();
        }

        #endregion

        #region Editing

        /// <summary>
        /// Applies a change of the bonus screen's row: a used row is picked, an unused one dropped.
        /// Picking a row without quantity gives it one unit of its measure (a value or percent
        /// bonus at least its condition quantity); a quantity typed into an unused row picks it, a
        /// quantity of 0 drops it.
        /// </summary>
        public void Update(UPromotionBonusProductRowItem productItem, bool isQuantityEdit = false)
        {
            Guard.ArgumentNull(productItem, nameof(productItem));
            UPromotionBonusProduct product = productItem.BusinessObject;

            if (isQuantityEdit)
            {
                if (product.Quantity > decimal.Zero && !productItem.Used)
                {
                    productItem.Used = true;
                }
                else if (product.Quantity <= decimal.Zero && productItem.Used)
                {
                    productItem.Used = false;
                }
            }

            if (productItem.Used)
            {
                if (product.Quantity <= decimal.Zero)
                {
                    product.Quantity = Bonus.BonusType == PromotionBonusType.Quantity
                        ? product.GetUnitQuantity()
                        : Math.Max(product.GetUnitQuantity(), product.ConditionQuantity);
                }
                PickProduct(product);
            }
            else
            {
                UnpickProduct(product.ID);
            }

            OnProductsChanged();
        }

        #endregion

        #region Validation

        /// <summary>
        /// Value of the picked products (in the products' value measure, as the document lines
        /// count it); a value bonus is spread over it.
        /// </summary>
        public decimal GetOverallEvaluationValue()
        {
            return Products.Where(p => p.Quantity > decimal.Zero).Sum(p => p.Value);
        }

        public override bool Validate(bool checkStock, out string message)
        {
            message = null;
            bool valid;

            switch (Bonus.BonusType)
            {
                case PromotionBonusType.Quantity:
                    {
                        // Free goods are taken exactly: compared at the precision of the bonus unit.
                        decimal current = CurrentBonusValue;
                        byte precision = Bonus.MeasureUnit?.Precision ?? 0;
                        valid = current > decimal.Zero && current.Round(precision) == BonusValue.Round(precision);
                        break;
                    }

                case PromotionBonusType.Value:
                    valid = GetOverallEvaluationValue() > decimal.Zero && GetOverallEvaluationValue() >= BonusValue;
                    break;

                default:
                    valid = Products.Any(p => p.Quantity > decimal.Zero);
                    break;
            }

            if (!valid)
            {
                message = Resources.Promotions_NotApplicableByBonus;
                return false;
            }

            if (checkStock && !ValidateStock(out message))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A percent does not grow with the counter: percent bonuses of promotions that are not
        /// packages keep their quantities, as their document links do.
        /// </summary>
        protected override bool RescalesWithCounter
        {
            get { return IsPackage || Bonus.BonusType != PromotionBonusType.Percent; }
        }

        protected override void OnProductsChanged()
        {
            OnPropertyChanged(BonusValueProperty);
            OnPropertyChanged(CurrentBonusValueProperty);
        }

        #endregion
    }
}
