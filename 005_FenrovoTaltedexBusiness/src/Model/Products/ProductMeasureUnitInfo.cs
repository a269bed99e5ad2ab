/*
 * Describes one measure unit as linked to a product, using the integer ratio FromBase/ToUpper to
 * the product's base unit, and converts quantities between two such units. A quantity q of a unit
 * equals q * FromBase / ToUpper base units, so every conversion goes through the base unit and is
 * rounded to the target unit's Precision. The ID-based helpers fetch units from
 * ProductMeasureUnitInfoCache, which loads rows through GetByIDAndProductID or GetByProductIDs.
 * GetByProductID is the only loader that attaches the base unit that Name needs for its conversion
 * suffix. Fields are filled from [_ProductMeasureUnitLinks] by Initialize and round-trip through
 * the JSON hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Business.Model.Products
{
    public class ProductMeasureUnitInfo: NamedBusinessObject<ProductMeasureUnitInfo>, IMeasureUnitBO
    {
        #region Constants and Fields

        public const string ProductIDProperty = "ProductID";

        public const string FromBaseProperty = "FromBase";

        public const string ToUpperProperty = "ToUpper";

        public const string PropertiesMaskProperty = "PropertiesMask";

        public const string PrecisionProperty = "Precision";
        public const string IsSaleUnitProperty = "IsSaleUnit";

        private int _productID;

        private int _fromBase;

        private int _toUpper;

        private MeasureUnitProperties _propertiesMask;

        private byte _precision;

        #endregion

        #region Constructors and Destructors

        protected ProductMeasureUnitInfo()
        {
        }

        /// <summary>
        /// Builds a unit from explicit values; ProductID and PropertiesMask keep their default
        /// values.
        /// </summary>
        protected ProductMeasureUnitInfo(int id, int fromBase, int toUpper, byte precision)
        {
            _id = id;
            _fromBase = fromBase;
            _toUpper = toUpper;
            _precision = precision;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Name is computed on each read. It queries MeasureUnitInfo by ID and, for a non-base unit
        /// whose BaseMeasureUnit has been set, appends the conversion factor and the base unit
        /// name, formatted with the larger of the two precisions. Example: FromBase 12, ToUpper 1
        /// with a base unit named "pc" gives "Box (12 pc)".
        /// </summary>
        public override string Name
        {
            get
            {
                var measureUnitInfo = MeasureUnitInfo.GetByID(ID);
                string measureUnitName = measureUnitInfo.Name;

                if (_fromBase != _toUpper && BaseMeasureUnit != null)
                {
                    measureUnitName = string.Format(
                        "{0} ({1} {2})",
                        measureUnitName,
                        ConversionFactor.ToString(
                            Utilities.GetDecimalFormat(
                                Math.Max(measureUnitInfo.Precision, BaseMeasureUnit.Precision),
                                false,
                                false)),
                        BaseMeasureUnit.Name);
                }

                return measureUnitName;
            }
        }

        public int ProductID
        {
            get { return _productID; }
        }

        public int FromBase
        {
            get
            {
                return _fromBase;
            }

            protected set
            {
                if (_fromBase != value)
                {
                    _fromBase = value;
                    OnPropertyChanged(FromBaseProperty);
                }
            }
        }

        public int ToUpper
        {
            get
            {
                return _toUpper;
            }

            protected set
            {
                if (_toUpper != value)
                {
                    _toUpper = value;
                    OnPropertyChanged(ToUpperProperty);
                }
            }
        }

        /// <summary>
        /// Gives the number of base units per one of this unit. For example, FromBase 12, ToUpper 1
        /// gives 12, and FromBase 1, ToUpper 1000 gives 0.001. A ToUpper of 0 makes the decimal
        /// division throw DivideByZeroException.
        /// </summary>
        public decimal ConversionFactor
        {
            get
            {
                return Convert.ToDecimal(FromBase) / Convert.ToDecimal(ToUpper);
            }
        }

        public MeasureUnitProperties PropertiesMask
        {
            get
            {
                return _propertiesMask;
            }
            
            protected set
            {
                if (_propertiesMask != value)
                {
                    _propertiesMask = value;
                    OnPropertyChanged(PropertiesMaskProperty);
                }
            }
        }

        public byte Precision
        {
            get
            {
                return _precision;
            }

            protected set
            {
                if (_precision != value)
                {
                    _precision = value;
                    OnPropertyChanged(PrecisionProperty);
                }
            }
        }

        /// <summary>
        /// Set only by GetByProductID; units obtained any other way leave it null, so their Name
        /// has no conversion suffix.
        /// </summary>
        private MeasureUnitInfo BaseMeasureUnit { get; set; }

        /// <summary>
        /// A unit counts as a sale unit when either the SaleUnit or the SaleDefaultUnit flag is
        /// present in the mask.
        /// </summary>
        public bool IsSaleUnit
        {
            get
            {
                return PropertiesMask.HasFlag(MeasureUnitProperties.SaleUnit) ||
                       PropertiesMask.HasFlag(MeasureUnitProperties.SaleDefaultUnit);
            }
        }

        public bool IsPackagingOption
        {
            get
            {
                return PropertiesMask.HasFlag(MeasureUnitProperties.PackagingOption);

            }
        }

        /// <summary>
        /// True whenever both ratio terms are equal, as in the 1/1 unit from CreateBaseMeasureUnit;
        /// a stored 5/5 unit would also qualify.
        /// </summary>
        public bool IsBaseMeasureUnit
        {
            get
            {
                return _fromBase == _toUpper;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Both multipliers stand for the same amount, lcm(from.FromBase, to.FromBase) base units,
        /// and are then reduced by their GCD. Example: a box at 12/1 and a pack at 6/1 give lcm 12,
        /// multipliers 1 and 2, and gcd 1, so the result reads "1 Box = 2 Pack".
        /// </summary>
        public static string GetFormattedConversion(
            ProductMeasureUnitInfo fromMeasureUnit, ProductMeasureUnitInfo toMeasureUnit)
        {
            Guard.ArgumentNull(fromMeasureUnit, "fromMeasureUnit");
            Guard.ArgumentNull(toMeasureUnit, "toMeasureUnit");

            int lcm = MathHelper.ComputeLCM(fromMeasureUnit.FromBase, toMeasureUnit.FromBase);
            int quantity1Multiplier = fromMeasureUnit.ToUpper * (lcm / fromMeasureUnit.FromBase);
            int quantity2Multiplier = toMeasureUnit.ToUpper * (lcm / toMeasureUnit.FromBase);
            int gcd = MathHelper.ComputeGCD(quantity1Multiplier, quantity2Multiplier);

            return string.Format(
                "{0} {1} = {2} {3}",
                quantity1Multiplier / gcd,
                fromMeasureUnit.Name,
                quantity2Multiplier / gcd,
                toMeasureUnit.Name);
        }

        public static bool TryConvertQuantity(
            decimal quantity, 
            int productID,
            int fromMeasureUnitID,
            int toMeasureUnitID,
            out decimal convertedQuantity)
        {
            return TryConvertQuantity(
                quantity, 
                productID,
                fromMeasureUnitID,
                toMeasureUnitID,
                MathRounding.MidpointRounding,
                out convertedQuantity);
        }

        /// <summary>
        /// Returns false with convertedQuantity 0 when either unit is not found for the product.
        /// Unlike ConvertQuantity, there is no shortcut for equal IDs, so a same-unit call is still
        /// rounded to that unit's Precision.
        /// </summary>
        public static bool TryConvertQuantity(
            decimal quantity,
            int productID, 
            int fromMeasureUnitID, 
            int toMeasureUnitID, 
            MathRounding rounding,
            out decimal convertedQuantity)
        {
            convertedQuantity = 0;

            var fromMeasureUnit = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(productID, fromMeasureUnitID);
            var toMeasureUnit = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(productID, toMeasureUnitID);
            if (fromMeasureUnit != null && toMeasureUnit != null)
            {
                convertedQuantity = ConvertQuantity(quantity, fromMeasureUnit, toMeasureUnit, rounding);
                return true;
            }

            return false;
        }

        public static decimal ConvertQuantity(decimal quantity, int productID, int fromMeasureUnitID, int toMeasureUnitID)
        {
            return ConvertQuantity(quantity, productID, fromMeasureUnitID, toMeasureUnitID, MathRounding.MidpointRounding);
        }

        public static decimal ConvertQuantity(
            decimal quantity, int productID, int fromMeasureUnitID, int toMeasureUnitID, MathRounding rounding)
        {
            // Equal IDs return the quantity untouched, with no lookup and no rounding.
            if (fromMeasureUnitID == toMeasureUnitID)
            {
                return quantity;
            }

            // A unit the cache cannot find arrives as null at the Guard.ArgumentNull checks of the
            // object overload.
            var fromMeasureUnit = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(productID, fromMeasureUnitID);
            var toMeasureUnit = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(productID, toMeasureUnitID);
            return ConvertQuantity(quantity, fromMeasureUnit, toMeasureUnit, rounding);
        }

        public static decimal ConvertQuantity(
            decimal quantity, ProductMeasureUnitInfo fromMeasureUnit, ProductMeasureUnitInfo toMeasureUnit)
        {
            return ConvertQuantity(quantity, fromMeasureUnit, toMeasureUnit, MathRounding.MidpointRounding);
        }

        public static decimal ConvertQuantity(
            decimal quantity, ProductMeasureUnitInfo fromMeasureUnit, ProductMeasureUnitInfo toMeasureUnit, MathRounding rounding)
        {
            Guard.ArgumentNull(fromMeasureUnit, "fromMeasureUnit");
            Guard.ArgumentNull(toMeasureUnit, "toMeasureUnit");

            // For the same unit, only rounding to its Precision is applied.
            if (fromMeasureUnit.ID == toMeasureUnit.ID)
            {
                return MathHelper.Round(quantity, toMeasureUnit.Precision, rounding);
            }

            // Multiplies before dividing, which keeps decimal results exact as long as possible.
            // Example: 3 boxes (12/1) to packs (6/1) gives 3 * 12 / 1 = 36 base units, then 36 * 1
            // / 6 = 6 packs, rounded to the pack's Precision.
            return MathHelper.Round(
                ((quantity * fromMeasureUnit._fromBase) / fromMeasureUnit._toUpper) * toMeasureUnit._toUpper /
                toMeasureUnit._fromBase, toMeasureUnit.Precision, rounding);
        }

        public static bool IsQuantityConvertible(decimal quantity, int productID, int fromMeasureUnitID, int toMeasureUnitID)
        {
            if (fromMeasureUnitID == toMeasureUnitID)
            {
                return true;
            }

            var fromMeasureUnit = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(productID, fromMeasureUnitID);
            var toMeasureUnit = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(productID, toMeasureUnitID);
            return IsQuantityConvertible(
                quantity, fromMeasureUnit, toMeasureUnit);
        }

        /// <summary>
        /// A quantity is convertible when converting it to the target unit and back, both times
        /// with the default MathRounding.MidpointRounding, returns exactly the same value. Example:
        /// 7 pieces (1/1, precision 0) converted into boxes of 12 becomes 0 or 1 after rounding,
        /// which converts back to 0 or 12, never 7, so the result is false. A missing unit yields
        /// false instead of reaching the null guards.
        /// </summary>
        public static bool IsQuantityConvertible(
            decimal quantity, ProductMeasureUnitInfo fromMeasureUnit, ProductMeasureUnitInfo toMeasureUnit)
        {
            if (fromMeasureUnit == null || toMeasureUnit == null)
            {
                return false;
            }

            return ConvertQuantity(
                ConvertQuantity(quantity, fromMeasureUnit, toMeasureUnit), toMeasureUnit, fromMeasureUnit) == quantity;
        }
        #endregion

        #region Methods

        /// <summary>
        /// The property names written here are the same keys OnReadJson switches on, so renaming
        /// one side breaks reading back. The third argument of each call is the field's default
        /// value.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            writer.WritePropertyValue("_productID", _productID, 0);
            writer.WritePropertyValue("_fromBase", _fromBase, 0);
            writer.WritePropertyValue("_toUpper", _toUpper, 0);
            writer.WritePropertyValue("_propertiesMask", _propertiesMask, MeasureUnitProperties.None);
            writer.WritePropertyValue("_precision", _precision, (byte)0);
        }

        /// <summary>
        /// Keys not handled here fall through to the base class, so inherited fields still
        /// deserialize.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_productID":
                    reader.ReadPropertyValue(ref _productID);
                    break;
                case "_fromBase":
                    reader.ReadPropertyValue(ref _fromBase);
                    break;
                case "_toUpper":
                    reader.ReadPropertyValue(ref _toUpper);
                    break;
                case "_propertiesMask":
                    reader.ReadPropertyValue(ref _propertiesMask);
                    break;
                case "_precision":
                    reader.ReadPropertyValue(ref _precision);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        /// <summary>
        /// The optional exclusion of the product's base unit maps the ID property to the
        /// [MeasureUnitID] column. Every returned unit gets the same MeasureUnitInfo of the base
        /// unit, which Name needs for its conversion suffix.
        /// </summary>
        public static BindingList<ProductMeasureUnitInfo> GetByProductID(
            int productID, int productBaseMeasureUnitID, bool ignoreBaseMeasureUnit)
        {
            IFilterSpecification<ProductMeasureUnitInfo> filter = PropertyEquals(ProductIDProperty, productID);
            if (ignoreBaseMeasureUnit)
            {
                filter = filter.And(PropertyNotEquals("ID", "MeasureUnitID", productBaseMeasureUnitID));
            }

            var measureUnits = GetByFilter(filter, () => new ProductMeasureUnitInfo(), GetSelectQuery);
            var baseMeasureUnit = MeasureUnitInfo.GetByID(productBaseMeasureUnitID);
            foreach (var measureUnit in measureUnits)
            {
                measureUnit.BaseMeasureUnit = baseMeasureUnit;
            }
            return measureUnits;
        }
        
        /// <summary>
        /// Loads the unit links for several products in one query; the cache's Load uses it, and no
        /// BaseMeasureUnit is attached.
        /// </summary>
        public static List<ProductMeasureUnitInfo> GetByProductIDs(int[] productIDs)
        {
            var filter = PropertyIn(ProductIDProperty, productIDs);
            return GetList(filter, () => new ProductMeasureUnitInfo(), GetSelectQuery);
        }

        /// <summary>
        /// Returns the first matching row, or null when the product has no link to that unit.
        /// </summary>
        public static ProductMeasureUnitInfo GetByIDAndProductID(int measureUnitID, int productID)
        {
            var filter = PropertyEquals(ProductIDProperty, productID).And(
                PropertyEquals("ID", "MeasureUnitID", measureUnitID));
            return GetList(filter, () => new ProductMeasureUnitInfo(), GetSelectQuery).FirstOrDefault();
        }

        /// <summary>
        /// Produces a 1/1 unit, so IsBaseMeasureUnit is true and ConversionFactor is 1; Precision
        /// comes from the general MeasureUnitInfo.
        /// </summary>
        public static ProductMeasureUnitInfo CreateBaseMeasureUnit(int measureUnitID)
        {
            return new ProductMeasureUnitInfo(measureUnitID,
                                              1,
                                              1,
                                              MeasureUnitInfo.GetByID(measureUnitID).Precision);
        }

        private static string GetSelectQuery()
        {
            return
                "SELECT [MeasureUnitID], [ProductID], [FromBase], [ToUpper], [PropertiesMask], [Precision] "
                + "FROM [_ProductMeasureUnitLinks]";
        }

        /// <summary>
        /// Column indexes follow GetSelectQuery. [PropertiesMask] is read as a byte and cast to the
        /// flags enum.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _productID = record.GetInt32(1);
            _fromBase = record.GetInt32(2);
            _toUpper = record.GetInt32(3);
            _propertiesMask = (MeasureUnitProperties)record.GetByte(4);
            _precision = record.GetByte(5);
        }
        #endregion
    }
}
