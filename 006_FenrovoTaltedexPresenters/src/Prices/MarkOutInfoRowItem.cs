/*
 * Wraps a discount or promotion business object as a selectable row that exposes its name,
 * discount product and header side. Its Used flag raises a change notification only when the value
 * actually changes.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using BusinessModel = Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    public class MarkOutInfoRowItem : RowItem<MarkOutInfoRowItem>, ISelectableObject
    {
        bool _used;
        /// <summary>
        /// Stays null until the presenter sets it; until then IsExtended falls back to the business
        /// object's own value.
        /// </summary>
        bool? _isExtended;

        public const string NameProperty = "Name";
        public const string UsedProperty = "Used";

        public MarkOutInfoRowItem(BusinessModel.Prices.IMarkOutInfoBO businessObject, bool isDefaultGrouped)
            : base(businessObject)
        {
            // Tells whether this row's discount product should be grouped by default; fixed at
            // construction.
            IsDefaultGrouped = isDefaultGrouped;
        }

        #region Visual property(ies)

        public string Name => ((BusinessModel.Prices.IMarkOutInfoBO)BusinessObject).Name;

        public bool Used
        {
            get => _used;
            set
            {
                if (_used != value)
                {
                    _used = value;
                    OnPropertyChanged(UsedProperty);
                }
            }
        }

        public bool IsDefaultGrouped
        {
            get;
            private set;
        }

        #endregion

        #region External property(ies)

        public int? DiscountProductID => ((BusinessModel.Prices.IMarkOutInfoBO)BusinessObject).DiscountProductID;

        public BusinessModel.Products.ProductInfo DiscountProduct => ((BusinessModel.Prices.IMarkOutInfoBO)BusinessObject).DiscountProduct;

        public bool IsExtended
        {
            get => _isExtended ?? ((BusinessModel.Prices.IMarkOutInfoBO)BusinessObject).IsExtended;
            set => _isExtended = value;
        }

        public bool IsPromotion => ((BusinessModel.Prices.IMarkOutInfoBO)BusinessObject).IsPromotion;

        #endregion

        /// <summary>
        /// Selection mirrors Used, and the setter ignores its value, so selection changes only
        /// through Used.
        /// </summary>
        bool ISelectableObject.Selected
        {
            get
            {
                return Used;
            }
            set
            {
            }
        }
    }
}
