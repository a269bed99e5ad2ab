using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Reports;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    /// <summary>
    /// Row for products sold. The property name constants must match the property names below for
    /// lookups made by string.
    /// </summary>
    public class RealSaleProductRowItem : RowItem<RealSaleProductRowItem, RealSaleProductInfo>
    {
        // Properties
        public const String CodeProperty = "Code";
        public const String NameProperty = "Name";
        public const String FormattedQuantityProperty = "FormattedQuantity";
        public const String FormattedPriceProperty = "FormattedPrice";
        public const String FormattedDiscountProperty = "FormattedDiscount";

        /// <summary>
        /// Initializes a new instance of the RealSaleProductRowItem class.
        /// </summary>
        public RealSaleProductRowItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RealSaleProductRowItem class.
        /// </summary>
        /// <param name="info">An instance of the RealSaleProductInfo class that represents the business object.</param>
        public RealSaleProductRowItem(RealSaleProductInfo info)
            : base(info)
        {
        }

        public String Code => BusinessObject.Code;
        public String Name => BusinessObject.Name;
        public String FormattedPrice => Utilities.FormatCurrencyValue(BusinessObject.Price);
        /// <summary>
        /// The measure unit is looked up by ID each time this property is read, and the result is
        /// passed to the formatter together with the quantity.
        /// </summary>
        public String FormattedQuantity => Utilities.FormatQuantityValue(BusinessObject.Quantity, MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID), true);
        /// <summary>
        /// Discount is formatted as a percentage; the scale it is stored in depends on the
        /// formatter.
        /// </summary>
        public String FormattedDiscount => Utilities.FormatPercentValue(BusinessObject.Discount);
    }
}
