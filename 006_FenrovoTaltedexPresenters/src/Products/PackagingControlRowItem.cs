/*
 * Wraps a packaging control record as a list row that shows the product's name and code and a
 * quantity rounded to the product's measure unit. Sorting on that quantity column still uses the
 * number rather than its text.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Presenters.Products
{
    public class PackagingControlRowItem : RowItem<PackagingControlRowItem, PackagingControlInfo>
    {
        public PackagingControlRowItem()
            : base()
        {
        }

        public PackagingControlRowItem(PackagingControlInfo packagingControlInfo)
            : base(packagingControlInfo)
        {
        }

        public string ProductName
        {
            get { return this.BusinessObject.ProductInfo.Name; }
        }

        public const string ProductNameProperty = "ProductName";

        public string ProductCode
        {
            get { return this.BusinessObject.ProductInfo.Code; }
        }

        /// <summary>
        /// Looks up the product's measure unit and rounds the quantity to that unit's Precision
        /// before turning it into text; for example 2.456 with Precision 2 becomes "2.46".
        /// </summary>
        public string FormattedQuantity
        {
            get { return MathHelper.Round(this.BusinessObject.Quantity, MeasureUnitInfo.GetByID(BusinessObject.ProductInfo.MeasureUnitID).Precision).ToString(); }
        }
        public const string FormattedQuantityProperty = "FormattedQuantity";

        /// <summary>
        /// Sorting on the formatted column uses the raw quantity, so 10 follows 9 instead of
        /// falling between 1 and 2 as text would; any other column goes to the base sort.
        /// </summary>
        public override object GetCustomSortValue(System.ComponentModel.PropertyDescriptor descriptor)
        {
            if (descriptor.Name == FormattedQuantityProperty)
            {
                return this.BusinessObject.Quantity;
            }
            return base.GetCustomSortValue(descriptor);
        }
    }
}
