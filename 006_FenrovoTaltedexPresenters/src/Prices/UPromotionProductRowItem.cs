/*
 * Row wrappers that present a promotion product's data in lists: name, code, rounded quantity,
 * formatted price, stock, original quantity and an optional unit-conversion hint. The generic base
 * keeps a Used flag, which doubles as the row's selection state. It rounds quantity reads and
 * writes to the precision of the product's measure unit, and sends changes through the
 * changing/changed notification pair. The condition row adds condition text driven by a Counter,
 * and the bonus row adds a formatted available quantity. Formatted columns sort by their
 * underlying numbers.
 */
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    public abstract class UPromotionProductRowItem<R, T> : RowItem<R, T>, ISelectableObject
        where R : UPromotionProductRowItem<R, T>
        where T : UPromotionProduct<T>
    {
        public const string UsedProperty = "Used";
        
        private bool _used;

        /// <summary>
        /// These strings must match the property names, because they are used for change
        /// notifications and in the GetCustomSortValue switch.
        /// </summary>
        public new const string NameProperty = "Name";
        public const string CodeProperty = "Code";
        public new const string FormattedPriceProperty = "FormattedPrice";
        public const string FormattedStockProperty = "FormattedStock";
        public const string QuantityProperty = "Quantity";
        public const string MeasureUnitProperty = "MeasureUnit";
        public const string TargetMeasureUnitProperty = "TargetMeasureUnit";
        public const string FormattedOriginalQuantityProperty = "FormattedOriginalQuantity";

        protected UPromotionProductRowItem()
        {
        }

        protected UPromotionProductRowItem(T promotionProduct)
            : base(promotionProduct)
        {
        }

        public bool Used
        {
            get => _used;
            set
            {
                // A value is stored and announced only if it differs from the current one and
                // OnPropertyChanging allows it. That method takes the value by ref and may alter
                // it first.
                if (_used != value && OnPropertyChanging(UsedProperty, ref value))
                {
                    _used = value;
                    OnPropertyChanged(UsedProperty);
                }
            }
        }

        public string Name => BusinessObject.Name;

        public string Code => BusinessObject.Code;

        public decimal Quantity
        {
            // Reads are rounded as well, so Quantity can differ from the raw
            // BusinessObject.Quantity.
            get => RoundQuantity(BusinessObject.Quantity);
            set
            {
                // The value is rounded before the comparison, so a value that rounds to the
                // current quantity changes nothing and raises no events.
                var quantity = RoundQuantity(value);
                if (Quantity != quantity && OnPropertyChanging(QuantityProperty, ref quantity))
                {
                    BusinessObject.Quantity = quantity;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        public int? TargetMeasureUnitID { get; set; }

        /// <summary>
        /// Cache for TargetMeasureUnit, where null means not computed yet. Once filled it is never
        /// recomputed, so later changes to TargetMeasureUnitID are not reflected.
        /// </summary>
        private string _targetMeasureUnit;

        public string TargetMeasureUnit
        {
            get
            {
                if (_targetMeasureUnit == null)
                {
                    // A parenthesised conversion hint is built only when a target unit is set and
                    // differs from the product's unit. Otherwise an empty string is cached, which
                    // is non-null, so the check is not repeated.
                    if (TargetMeasureUnitID != null
                        && BusinessObject.MeasureUnitID != TargetMeasureUnitID)
                    {
                        var targetMeasureUnit =
                            ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(ID,
                                TargetMeasureUnitID.Value);
                        _targetMeasureUnit = $"({ProductMeasureUnitInfo.GetFormattedConversion(BusinessObject.MeasureUnit, targetMeasureUnit)})";
                    }
                    else
                    {
                        _targetMeasureUnit = string.Empty;
                    }
                }
                return _targetMeasureUnit;
            }
        }

        public new string FormattedPrice => Utilities.FormatCurrencyValue(BusinessObject.Price);

        public string FormattedOriginalQuantity => Utilities.FormatQuantityValue(BusinessObject.OriginalQuantity, 
            Business.Model.Products.MeasureUnitInfo.GetByID(BusinessObject.OriginalMeasureUnitID), true);

        public string FormattedStock => Utilities.FormatQuantityValue(BusinessObject.Stock, 
            BusinessObject.BaseMeasureUnit, true);

        /// <summary>
        /// Zero or negative stock counts as no stock.
        /// </summary>
        public bool HasStock => BusinessObject.Stock > 0;

        /// <summary>
        /// Selecting or clearing the row sets Used, so selection goes through Used's change check
        /// and notifications.
        /// </summary>
        bool ISelectableObject.Selected
        {
            get => Used;
            set => Used = value;
        }

        public string ImagePath { get; set; }

        protected decimal RoundQuantity(decimal quantity)
        {
            return quantity.Round(Business.Model.Products.MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID).Precision);
        }

        /// <summary>
        /// Text columns sort by their raw values, so for example 10 sorts after 9 instead of before
        /// it as the text "10" would.
        /// </summary>
        public override object GetCustomSortValue(PropertyDescriptor descriptor)
        {
            switch (descriptor.Name)
            {
                case FormattedPriceProperty:
                    return BusinessObject.Price;
                case FormattedStockProperty:
                    return BusinessObject.Stock;
                case FormattedOriginalQuantityProperty:
                    return BusinessObject.OriginalQuantity;
            }
            return base.GetCustomSortValue(descriptor);
        }
    }

    public class UPromotionConditionProductRowItem :
        UPromotionProductRowItem<UPromotionConditionProductRowItem, UPromotionConditionProduct>
    {
        #region New Properties

        public const string ExtraConditionProperty = "ExtraCondition";

        #endregion

        #region Constructors

        public UPromotionConditionProductRowItem()
        {
        }

        public UPromotionConditionProductRowItem(UPromotionConditionProduct promotionProduct)
            : base(promotionProduct)
        {
        }

        #endregion

        /// <summary>
        /// Counter feeds GetConditionText; setting it raises no change notification.
        /// </summary>
        public int Counter { get; set; }

        /// <summary>
        /// A product without an extra condition shows empty text.
        /// </summary>
        public string ExtraCondition => BusinessObject.ExtraCondition == null
                                            ? string.Empty
                                            : BusinessObject.ExtraCondition.GetConditionText(Counter);
    }

    public class UPromotionBonusProductRowItem :
        UPromotionProductRowItem<UPromotionBonusProductRowItem, UPromotionBonusProduct>
    {
        #region New Properties

        public const string FormattedAvailableQuantityProperty = "FormattedAvailableQuantity";

        #endregion

        #region Constructors

        public UPromotionBonusProductRowItem()
        {
        }

        public UPromotionBonusProductRowItem(UPromotionBonusProduct promotionProduct)
            : base(promotionProduct)
        {
        }

        #endregion

        public string FormattedAvailableQuantity => Utilities.FormatQuantityValue(BusinessObject.AvailableQuantity, 
            Business.Model.Products.MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID), true);

        /// <summary>
        /// Adds the available-quantity column to sorting; any other name falls through to the base
        /// switch.
        /// </summary>
        public override object GetCustomSortValue(PropertyDescriptor descriptor)
        {
            if (descriptor.Name == FormattedAvailableQuantityProperty)
            {
                return BusinessObject.AvailableQuantity;
            }
            return base.GetCustomSortValue(descriptor);
        }
    }
}
