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
    /// The products picked to reach one promotion condition. ConditionValue is what the condition
    /// asks for at the counter (Condition x Counter, a value or a quantity in the condition's
    /// unit); CurrentConditionValue is what the picked products reach, measured the same way (the
    /// two header cells of the condition screen). Products named by an extra condition of the
    /// condition are mandatory and need at least the extra condition's amount; a global extra
    /// condition (no product) asks that amount of every picked product.
    /// </summary>
    public class PromotionConditionConfiguration : PromotionConfiguration<PromotionConditionConfiguration, UPromotionConditionProduct>
    {
        public const string ConditionValueProperty = "ConditionValue";
        public const string CurrentConditionValueProperty = "CurrentConditionValue";

        public PromotionConditionConfiguration(PromotionConditionInfo condition, int counter, bool isPackage, bool checkStock)
            : base(condition?.ID ?? 0, counter, isPackage, checkStock)
        {
            Guard.ArgumentNull(condition, nameof(condition));
            Condition = condition;
        }

        protected PromotionConditionConfiguration(PromotionConditionConfiguration instance)
            : base(instance)
        {
            Condition = instance.Condition;
        }

        protected override PromotionConditionConfiguration CreateClone()
        {
            return new PromotionConditionConfiguration(this);
        }

        #region Properties

        public PromotionConditionInfo Condition { get; private set; }

        /// <summary>
        /// What the condition asks for at the current counter.
        /// </summary>
        public decimal ConditionValue
        {
            get { return Condition.Condition * Counter; }
        }

        /// <summary>
        /// What the picked products reach: their value for a value condition, their quantity in
        /// the condition's unit for a quantity condition (products without that unit add nothing).
        /// </summary>
        public decimal CurrentConditionValue
        {
            get
            {
                switch (Condition.ConditionType)
                {
                    case PromotionConditionType.Value:
                        return Products.Sum(p => p.Value);

                    case PromotionConditionType.Quantity:
                        return Condition.MeasureUnitID.HasValue
                            ? Products.Sum(p => GetQuantityIn(p, Condition.MeasureUnitID.Value))
                            : Products.Sum(p => p.Quantity);
                }
                return decimal.Zero;
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Takes the products the condition screen lists. Each gets its extra condition; a product
        /// already picked keeps its unit and quantity (and stays picked, now as the listed
        /// instance the screen edits); a mandatory product is picked with at least its extra
        /// condition's amount; any other product starts at its document quantity, unpicked.
        /// Picked products that are no longer listed are dropped.
        /// </summary>
        public void Initialize(IList<UPromotionConditionProduct> products, UHeader header)
        {
            var picked = Products.ToDictionary(p => p.ID);
            ClearProducts();

            foreach (UPromotionConditionProduct product in products)
            {
                product.ExtraCondition = FindExtraCondition(product.ID);

                UPromotionConditionProduct pickedProduct;
                if (picked.TryGetValue(product.ID, out pickedProduct))
                {
                    product.MeasureUnitID = pickedProduct.MeasureUnitID;
                    product.Quantity = pickedProduct.Quantity;
                    PickProduct(product);
                }
                else
                {
                    product.Quantity = GetOriginalQuantity(product);
                    if (IsMandatory(product))
                    {
                        product.Quantity = Math.Max(product.Quantity, GetExtraConditionQuantity(product));
                        PickProduct(product);
                    }
                }
            }

            OnProductsChanged();
        }

        /// <summary>
        /// Picks what the document already gives the condition, for a promotion just marked as
        /// used: the document's products that the condition holds, at their document quantity,
        /// and the mandatory products with at least their extra condition's amount. A condition
        /// on a single product (no custom configuration) is met at once: its product takes the
        /// quantity the condition asks for when the document has less. Products in
        /// ignoredProductIDs (taken by other promotions) are left out.
        /// </summary>
        public void TryInitialize(UHeader header, IList<int> ignoredProductIDs)
        {
            ClearProducts();

            var productIDs = new List<int>();
            foreach (UDetail detail in header.Details)
            {
                if (Condition.ContainsProduct(detail.ProductID))
                {
                    productIDs.Add(detail.ProductID);
                }
            }
            foreach (var extraCondition in Condition.ExtraConditions.Where(c => c.ProductID.HasValue))
            {
                productIDs.Add(extraCondition.ProductID.Value);
            }
            if (!Condition.NeedsCustomConfiguration)
            {
                productIDs.AddRange(Condition.Products.Select(p => p.ID));
            }

            foreach (int productID in productIDs.Distinct())
            {
                if (ignoredProductIDs != null && ignoredProductIDs.Contains(productID))
                {
                    continue;
                }

                UPromotionConditionProduct product = CreateProduct(productID, header);
                if (product == null)
                {
                    continue;
                }
                if (Condition.ConditionType == PromotionConditionType.Quantity && Condition.MeasureUnitID.HasValue
                    && !HasMeasureUnit(product, Condition.MeasureUnitID.Value))
                {
                    continue;
                }

                product.ExtraCondition = FindExtraCondition(productID);
                product.Quantity = GetOriginalQuantity(product);
                if (product.ExtraCondition != null)
                {
                    product.Quantity = Math.Max(product.Quantity, GetExtraConditionQuantity(product));
                }

                if (!Condition.NeedsCustomConfiguration)
                {
                    product.Quantity = Math.Max(product.Quantity, GetRequiredQuantity(product));
                }

                if (product.Quantity > decimal.Zero)
                {
                    PickProduct(product);
                }
            }

            OnProductsChanged();
        }

        /// <summary>
        /// Picks the product of a document line linked to this condition, with the quantity the
        /// link counts for the condition (in the product's base unit).
        /// </summary>
        public void InitializeFrom(UHeader header, UDetail detail)
        {
            var link = detail.GetPromotionConditionLink();
            if (link == null || link.PromotionConditionID != Condition.ID)
            {
                return;
            }

            UPromotionConditionProduct product = CreateProduct(detail.ProductID, header);
            if (product == null)
            {
                return;
            }

            product.ExtraCondition = FindExtraCondition(product.ID);
            product.MeasureUnitID = product.BaseMeasureUnitID;
            product.Quantity = link.Quantity;
            PickProduct(product);

            OnProductsChanged();
        }

        #endregion

        #region Editing

        /// <summary>
        /// Applies a change of the condition screen's row: a used row is picked, an unused one
        /// dropped. Picking a row without quantity (isQuantityEdit false) gives it one unit of its
        /// measure; a quantity typed into an unused row picks it, a quantity of 0 drops it. In a
        /// stock based operation the quantity is capped by stock.
        /// </summary>
        public void Update(UPromotionConditionProductRowItem productItem, bool isQuantityEdit, bool isOperationBasedOnStock)
        {
            Guard.ArgumentNull(productItem, nameof(productItem));
            UPromotionConditionProduct product = productItem.BusinessObject;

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
                    product.Quantity = product.GetUnitQuantity();
                }
                if (isOperationBasedOnStock)
                {
                    bool stockExceeded;
                    product.Quantity = product.GetQuantityBasedOnStock(product.Quantity, out stockExceeded);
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

        public override bool Validate(bool checkStock, out string message)
        {
            message = null;

            // Mandatory products must be picked, and every picked product with an extra
            // condition must reach it.
            foreach (var extraCondition in Condition.ExtraConditions.Where(c => c.ProductID.HasValue))
            {
                var product = FindProduct(extraCondition.ProductID.Value);
                if (product == null || product.Quantity <= decimal.Zero)
                {
                    message = string.Format(Resources.Promotions_NotApplicableByExtraCondition, Condition.ConditionNo);
                    return false;
                }
            }
            foreach (var product in Products)
            {
                if (!Validate(product))
                {
                    message = string.Format(Resources.Promotions_NotApplicableByExtraCondition, Condition.ConditionNo);
                    return false;
                }
            }

            if (!Products.Any(p => p.Quantity > decimal.Zero) || CurrentConditionValue < ConditionValue)
            {
                message = string.Format(Resources.Promotions_NotApplicableByCondition, Condition.ConditionNo);
                return false;
            }

            if (checkStock && !ValidateStock(out message))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Whether the product reaches its extra condition at the counter: a quantity extra
        /// condition in its unit, a value extra condition by value. A product without extra
        /// condition always does.
        /// </summary>
        public bool Validate(UPromotionConditionProduct product)
        {
            Guard.ArgumentNull(product, nameof(product));
            var extraCondition = product.ExtraCondition;
            if (extraCondition == null)
            {
                return true;
            }

            decimal minimum = extraCondition.Condition * Counter;
            switch (extraCondition.ConditionType)
            {
                case PromotionConditionType.Quantity:
                    if (!extraCondition.MeasureUnitID.HasValue)
                    {
                        return product.Quantity >= minimum;
                    }
                    return HasMeasureUnit(product, extraCondition.MeasureUnitID.Value)
                        && GetQuantityIn(product, extraCondition.MeasureUnitID.Value) >= minimum;

                case PromotionConditionType.Value:
                    return product.Value >= minimum;
            }
            return true;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Quantities grow with the counter rounded up, so a met condition stays met.
        /// </summary>
        protected override MathRounding CounterRounding
        {
            get { return MathRounding.Up; }
        }

        protected override void OnProductsChanged()
        {
            OnPropertyChanged(ConditionValueProperty);
            OnPropertyChanged(CurrentConditionValueProperty);
        }

        /// <summary>
        /// The extra condition naming the product, else the global one, else null.
        /// </summary>
        private PromotionExtraConditionInfo FindExtraCondition(int productID)
        {
            return Condition.ExtraConditions.FirstOrDefault(c => c.ProductID == productID)
                   ?? Condition.ExtraConditions.FindGlobalCondition();
        }

        private static bool IsMandatory(UPromotionConditionProduct product)
        {
            return product.ExtraCondition != null && product.ExtraCondition.ProductID == product.ID;
        }

        /// <summary>
        /// The product's extra condition amount at the counter, in the product's unit.
        /// </summary>
        private decimal GetExtraConditionQuantity(UPromotionConditionProduct product)
        {
            var extraCondition = product.ExtraCondition;
            decimal minimum = extraCondition.Condition * Counter;
            switch (extraCondition.ConditionType)
            {
                case PromotionConditionType.Quantity:
                    return extraCondition.MeasureUnitID.HasValue
                        ? ConvertToProductUnit(product, minimum, extraCondition.MeasureUnitID.Value)
                        : minimum;

                case PromotionConditionType.Value:
                    return ConvertToProductUnit(product, GetBasicQuantityForValue(product, minimum), product.BaseMeasureUnitID);
            }
            return decimal.Zero;
        }

        /// <summary>
        /// The quantity of the product, in its unit, that alone reaches the condition.
        /// </summary>
        private decimal GetRequiredQuantity(UPromotionConditionProduct product)
        {
            switch (Condition.ConditionType)
            {
                case PromotionConditionType.Quantity:
                    return Condition.MeasureUnitID.HasValue
                        ? ConvertToProductUnit(product, ConditionValue, Condition.MeasureUnitID.Value)
                        : ConditionValue;

                case PromotionConditionType.Value:
                    return ConvertToProductUnit(product, GetBasicQuantityForValue(product, ConditionValue), product.BaseMeasureUnitID);
            }
            return decimal.Zero;
        }

        #endregion
    }
}
