/*
 * Row item for one report detail line. It exposes the raw name, code, quantity, values with and
 * without VAT, and weight, along with formatted strings for them. The ...Property constants name
 * these members. GetCustomSortValue uses them to map each formatted column back to its underlying
 * value, so that sorting compares numbers rather than display text.
 */
using System.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Reports;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    public class ReportDetailRowItem : RowItem<ReportDetailRowItem, ReportDetailInfo>
    {
        public const string NameProperty = nameof(Name);
        public const string ProductCodeProperty = nameof(ProductCode);
        public const string ValueWithVATProperty= nameof(ValueWithVAT);
        public const string ValueNoVATProperty = nameof(ValueNoVAT);
        public const string WeightProperty = nameof(Weight);
        public const string ProductTypeProperty = nameof(ProductType);
        public const string FormattedQuantityProperty = nameof(FormattedQuantity);
        public const string FormattedValueWithVATProperty = nameof(FormattedValueWithVAT);
        public const string FormattedValueWithoutVATProperty = nameof(FormattedValueWithoutVAT);
        public const string FormattedWeightProperty = nameof(FormattedWeight);

        public ReportDetailRowItem() { }

        public ReportDetailRowItem(ReportDetailInfo reportDetailInfo)
            : base(reportDetailInfo) { }

        public string Name => BusinessObject.Name;

        public string ProductName => BusinessObject.Name;

        public string ProductCode => BusinessObject.ProductCode;

        public decimal Quantity => BusinessObject.Quantity;

        public decimal ValueWithVAT => BusinessObject.ValueWithVAT;

        public decimal ValueNoVAT => BusinessObject.ValueNoVAT;

        /// <summary>
        /// The stored weight is divided by 1000, so a stored 2500 becomes 2.5. The result is shown
        /// in the unit returned by GetWeightMeasureUnit.
        /// </summary>
        public decimal Weight => BusinessObject.Weight / 1000;

        public ProductType ProductType => BusinessObject.ProductType;

        /// <summary>
        /// The quantity is formatted in the measure unit that the detail itself references.
        /// </summary>
        public string FormattedQuantity =>
            Utilities.FormatQuantityValue(Quantity, MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID));

        public string FormattedValueWithVAT => Utilities.FormatCurrencyValue(ValueWithVAT);

        public string FormattedValueWithoutVAT => Utilities.FormatCurrencyValue(ValueNoVAT);

        /// <summary>
        /// Package rows show an empty weight. Every other product type shows the divided weight.
        /// </summary>
        public string FormattedWeight => ProductType != ProductType.Package
            ? Utilities.FormatQuantityValue(Weight, MeasureUnitInfo.GetWeightMeasureUnit())
            : string.Empty;

        /// <summary>
        /// Formatted columns sort by their raw values. For example, FormattedWeight sorts by the
        /// undivided Weight, which gives the same order because division by 1000 keeps the
        /// ordering. Names not matched in the switch, such as Quantity or ProductType, are passed
        /// to the base implementation.
        /// </summary>
        public override object GetCustomSortValue(PropertyDescriptor descriptor)
        {
            switch (descriptor.Name)
            {
                case NameProperty:
                    return BusinessObject.Name;

                case ProductCodeProperty:
                    return BusinessObject.ProductCode;

                case FormattedQuantityProperty:
                    return BusinessObject.Quantity;

                case FormattedValueWithVATProperty:
                    return BusinessObject.ValueWithVAT;

                case FormattedValueWithoutVATProperty:
                    return BusinessObject.ValueNoVAT;

                case FormattedWeightProperty:
                    return BusinessObject.Weight;
            }

            return base.GetCustomSortValue(descriptor);
        }
    }
}
