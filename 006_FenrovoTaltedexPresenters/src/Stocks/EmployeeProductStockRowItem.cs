/*
 * Wraps one product from an employee's stock as a bindable list row. Raw quantities are read
 * straight from the business object. Formatted strings are scaled by the product's conversion
 * factor and shown in the unit chosen by the static CurrentMeasureUnitID, which all rows share.
 * The editable return quantities are rounded to the precision of the product's own unit on read
 * and write, and they raise change events only when the rounded value differs.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
namespace Fenrovo.Taltedex.Presenters.Stocks
{
    public class EmployeeProductStockRowItem : RowItem<EmployeeProductStockRowItem, EmployeeProductStock>, ISelectableObject
    {
        public EmployeeProductStockRowItem()
        {
        }
        public EmployeeProductStockRowItem(EmployeeProductStock employeeProductStock)
            : base(employeeProductStock)
        {
        }
        public const string CodeProperty = "ProductCode";
        public string ProductCode
        {
            get { return BusinessObject.Code; }
        }
        public const string ProductNameProperty = "ProductName";
        public string ProductName
        {
            get { return BusinessObject.Name; }
        }
        public const string QuantityProperty = "Quantity";
        public decimal Quantity
        {
            get { return BusinessObject.Quantity; }
        }
        public const string DamagedProperty = "Damaged";
        public decimal Damaged
        {
            get { return BusinessObject.Damaged; }
        }
        /// <summary>
        /// Stock usable now is total minus damaged, so 10 and 3 give 7. It has no property-name
        /// constant and raises no change event of its own.
        /// </summary>
        public decimal Available
        {
            get { return Quantity - Damaged; }
        }
        public const string RQuantityProperty = "RQuantity";
        public decimal RQuantity
        {
            get { return RoundQuantity(BusinessObject.RQuantity); }
            set
            {
                // Old and new values are compared after rounding, so with precision 0 an
                // assignment of 3.4 over 3 changes nothing and raises no events. newValue is
                // passed by reference to the changing hook, whose result decides whether the write
                // happens.
                var oldValue = RQuantity;
                var newValue = RoundQuantity(value);
                if (oldValue != newValue && OnPropertyChanging(RQuantityProperty, ref newValue))
                {
                    BusinessObject.RQuantity = newValue;
                    OnPropertyChanged(RQuantityProperty);
                }
            }
        }
        public const string RDamagedProperty = "RDamaged";
        public decimal RDamaged
        {
            get { return RoundQuantity(BusinessObject.RDamaged); }
            set
            {
                var oldValue = RDamaged;
                var newValue = RoundQuantity(value);
                if (oldValue != newValue && OnPropertyChanging(RDamagedProperty, ref newValue))
                {
                    BusinessObject.RDamaged = newValue;
                    OnPropertyChanged(RDamagedProperty);
                }
            }
        }
        /// <summary>
        /// Static, so one setting applies to every row; zero makes each row format in its product's
        /// own measure unit.
        /// </summary>
        public static int CurrentMeasureUnitID { get; set; }
        public const string FormattedQuantityProperty = "FormattedQuantity";
        public string FormattedQuantity
        {
            get { return GetFormattedQuantity(Quantity); }
        }
        public const string FormattedDamagedProperty = "FormattedDamaged";
        public string FormattedDamaged
        {
            get { return GetFormattedQuantity(Damaged); }
        }
        public const string FormattedRDamagedProperty = "FormattedRDamaged";
        public string FormattedRDamaged
        {
            get { return GetFormattedQuantity(RDamaged); }
        }
        public const string FormattedAvailableProperty = "FormattedAvailable";
        public string FormattedAvailable { get { return GetFormattedQuantity(Available); } }
        bool _selected;
        public const string SelectedProperty = "Selected";
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }
        public string ImagePath { get; internal set; }

        /// <summary>
        /// Writes the fields directly instead of going through the setters, so no changing or
        /// changed events fire and no rounding happens. Selecting copies the damaged return amount
        /// into the return quantity, and deselecting resets it to 0.
        /// </summary>
        public void UpdateSelection(bool selected)
        {
            BusinessObject.RQuantity = selected ? BusinessObject.RDamaged : 0;
            _selected = selected;
        }
        private string GetFormattedQuantity(decimal quantity)
        {
            // With CurrentMeasureUnitID 0, ConversionFactor 1 and Quantity 12, the value 12 is
            // formatted in the product's unit; with a factor of 0.5 it shows 6.
            var measureUnit = MeasureUnitInfo.GetByID(CurrentMeasureUnitID == 0 ? BusinessObject.MeasureUnitID : CurrentMeasureUnitID);
            return Utilities.FormatQuantityValue(quantity * BusinessObject.ConversionFactor, measureUnit, true);
        }
        decimal RoundQuantity(decimal quantity)
        {
            // Precision always comes from the product's own unit, even when CurrentMeasureUnitID
            // picks a different unit for display.
            return quantity.Round(MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID).Precision);
        }
    }
}
