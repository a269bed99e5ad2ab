/*
 * Wraps an order proposal entry as a selectable list row and rounds every quantity it exposes with
 * the precision of the entry's measure unit. Setting Quantity writes the rounded value back to the
 * business object and selects the row when the value is positive. Selected raises change
 * notifications, while UpdateSelection sets the flag silently. RetailQuantity and CustomerStock
 * are held on the row, not on the business object. A static helper maps the ProductsSortOrder
 * setting to a default sort descriptor.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Properties;
using ODO = Fenrovo.Taltedex.Business.Model.Orders;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    public class OrderProposalRowItem : RowItem<OrderProposalRowItem, ODO.OrderProposalInfo>, ISelectableObject
    {
        private Boolean _selected;
        private Decimal _retailQuantity;
        /// <summary>
        /// Null means no customer stock value; the property keeps that null instead of rounding it.
        /// </summary>
        private Decimal? _customerStock;

        // Costruttore richiesto dal generic.
        public OrderProposalRowItem()
        { }

        public OrderProposalRowItem(ODO.OrderProposalInfo orderProposalInfo)
            : base(orderProposalInfo)
        { }

        public const String SelectedProperty = "Selected";

        public Boolean Selected
        {
            get { return _selected; }
            set
            {
                // The value is passed by ref, so what gets stored is whatever it holds after
                // OnPropertyChanging returns true.
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }

        public String Name
        {
            get { return BusinessObject.Name; }
        }

        public String Code
        {
            get { return BusinessObject.Code; }
        }

        public Decimal Quantity
        {
            get { return RoundQuantity(BusinessObject.Quantity); }
            set
            {
                Decimal rv = RoundQuantity(value);
                // Comparing after rounding means a value that rounds to the stored quantity
                // changes nothing and leaves the selection untouched.
                if (BusinessObject.Quantity != rv)
                {
                    BusinessObject.Quantity = rv;
                    // Goes through the Selected setter, so notifications fire: a positive quantity
                    // selects the row, while zero or a negative quantity deselects it.
                    Selected = (rv > 0);
                }
            }
        }

        public Decimal RetailQuantity
        {
            get { return RoundQuantity(_retailQuantity); }
            // Stored already rounded, and rounded again on read.
            set { _retailQuantity = RoundQuantity(value); }
        }

        public Decimal? CustomerStock
        {
            get { return _customerStock.HasValue ? RoundQuantity(_customerStock.Value) : (Decimal?)null; }
            set { _customerStock = value.HasValue ? RoundQuantity(value.Value) : (Decimal?)null; }
        }

        public MeasureUnitInfo MeasureUnit
        {
            // Looked up by ID on every access; RoundQuantity calls it too, so each quantity read
            // or write does a lookup.
            get { return MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID); }
        }

        public Boolean HasDepotStock
        {
            get { return BusinessObject.DepotStock > 0; }
        }

        public String FormattedDepotStock
        {
            get { return Utilities.FormatQuantityValue(BusinessObject.DepotStock, MeasureUnit, true); }
        }

        private Decimal RoundQuantity(Decimal value)
        {
            return MathHelper.Round(value, MeasureUnit.Precision);
        }

        public override Object GetCustomSortValue(System.ComponentModel.PropertyDescriptor descriptor)
        {
            // Sorts by the numeric stock rather than its formatted text.
            if (descriptor.Name == "FormattedDepotStock") { return BusinessObject.DepotStock; }
            return base.GetCustomSortValue(descriptor);
        }

        /// <summary>
        /// Bypasses OnPropertyChanging and OnPropertyChanged, unlike the Selected setter.
        /// </summary>
        public void UpdateSelection(Boolean selected)
        {
            _selected = selected;
        }

        public static PropertySortDescriptor GetDefaultSortDescriptor()
        {
            String propertyName = null;
            var productsSortOrder = Business.Common.ApplicationContext.Current.GetSetting<ProductsSortOrder>("ProductsSortOrder", false);
            // Sort orders other than ByName and BySortCode leave propertyName null, so the method
            // returns null.
            switch (productsSortOrder)
            {
                case ProductsSortOrder.ByName:
                    propertyName = "Name";
                    break;
                case ProductsSortOrder.BySortCode:
                    propertyName = "Code";
                    break;
            }
            return propertyName == null ? null : new PropertySortDescriptor(propertyName, SortDirection.Ascending);
        }
    }
}
