/*
 * One computed report figure: a type, the category it belongs to, a decimal value and a
 * ReportValueInfo that says how to format it. ReportCategoryInfo holds lists of these and reads
 * Type, Name and DisplayValue from them.
 */
using System;
using Fenrovo.CompactFramework;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Reports
{
    public class ReportInfo : NamedBusinessObject<ReportInfo>
    {
        private decimal _value;
        private ReportValueInfo _valueInfo;
        private readonly ReportCategory _category;

        public const string ValueProperty = "Value";
        public const string ValueInfoProperty = "ValueInfo";
        public const string DisplayValueProperty = "DisplayValue";

        public ReportInfo(ReportCategory reportCategory, ReportType reportType, decimal value,
            ReportValueInfo valueInfo, string name = null)
        {
            // The type's numeric value is kept as the ID, and Type casts it back, so ID and Type
            // always agree.
            _id = Convert.ToInt32(reportType);
            _category = reportCategory;
            _value = value;
            _valueInfo = valueInfo;
            // Without a name, the resource key is "ReportType_" plus the enum member's name.
            _name = name ?? Resources.ResourceManager.GetString(string.Format(@"ReportType_{0}", reportType));
        }

        #region Properties

        public override int ID
        {
            get { return base.ID; }
            set { Guard.ThrowReadOnlyProperty("ID"); }
        }

        public override string Name
        {
            get { return base.Name; }
            set { Guard.ThrowReadOnlyProperty(NameProperty); }
        }

        public ReportType Type
        {
            get { return (ReportType)_id; }
        }

        public ReportCategory Category
        {
            get { return _category; }
        }

        public decimal Value
        {
            get { return _value; }
        }

        public ReportValueInfo ValueInfo
        {
            get { return _valueInfo; }
        }

        public string DisplayValue
        {
            get
            {
                // Currency values go through FormatCurrencyValue, and KgWeight values are
                // formatted with the weight measure unit. Any other kind falls back to
                // decimal.ToString under the current culture, so 12.5 shows as "12.5" or "12,5"
                // depending on it.
                switch (_valueInfo)
                {
                    case ReportValueInfo.DefaultCurrency:
                        return Utilities.FormatCurrencyValue(Value);
                    case ReportValueInfo.KgWeight:
                        return Utilities.FormatQuantityValue(Value, MeasureUnitInfo.GetWeightMeasureUnit(), true);
                    default:
                        return Value.ToString();
                }
            }
        }
        #endregion
    }
}
