/*
 * Row for one sale proposal line that the user can select and give a quantity. Quantities and
 * customer stock are rounded to the measure unit's precision when read and when written. Setting a
 * quantity changes the selection: above zero selects the row, otherwise it is cleared. Selected
 * raises change notifications, while UpdateSelection changes the flag without them.
 * GetDefaultSortDescriptor picks the sort column from the ProductsSortOrder setting.
 */
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Reports;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    public class SaleProposalRowItem : RowItem<SaleProposalRowItem, SaleProposalInfo>, ISelectableObject
    {
        #region Fields

        /// <summary>
        /// Customer stock is held only on this row, not on the business object.
        /// </summary>
        private bool _selected;
        private decimal? _customerStock;

        public const string SelectedProperty = "Selected";

        #endregion

        #region Constructors

        public SaleProposalRowItem()
        {
        }

        public SaleProposalRowItem(SaleProposalInfo saleProposalInfo) : base(saleProposalInfo)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The write is skipped when the value is unchanged or OnPropertyChanging returns false.
        /// The change notification is raised only after the field is updated.
        /// </summary>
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

        public string Name
        {
            get { return BusinessObject.Name; }
        }

        public string Code
        {
            get { return BusinessObject.Code; }
        }

        /// <summary>
        /// Example with precision 2: setting 1.234 stores 1.23 and selects the row. Setting a value
        /// that rounds to the stored quantity changes nothing, not even Selected. Setting 0 stores
        /// 0 and clears the selection.
        /// </summary>
        public decimal Quantity
        {
            get { return RoundQuantity(BusinessObject.Quantity); }
            set
            {
                var newValue = RoundQuantity(value);
                if (BusinessObject.Quantity != newValue)
                {
                    BusinessObject.Quantity = newValue;
                    Selected = newValue > 0;
                }
            }
        }

        /// <summary>
        /// Null stays null. Any other value is rounded on both set and get.
        /// </summary>
        public decimal? CustomerStock
        {
            get { return _customerStock.HasValue ? RoundQuantity(_customerStock.Value) : (decimal?) null; }
            set { _customerStock = value.HasValue ? RoundQuantity(value.Value) : (decimal?) null; }
        }

        /// <summary>
        /// Looked up by ID on every access, including each RoundQuantity call.
        /// </summary>
        public MeasureUnitInfo MeasureUnit
        {
            get { return MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID); }
        }

        public bool HasVanStock
        {
            get { return BusinessObject.VanStock > 0; }
        }

        public string FormattedVanStock
        {
            get { return Utilities.FormatQuantityValue(BusinessObject.VanStock, MeasureUnit, true); }
        }

        private decimal RoundQuantity(decimal value)
        {
            return MathHelper.Round(value, MeasureUnit.Precision);
        }

        /// <summary>
        /// Van stock sorts by its raw number instead of by the formatted text.
        /// </summary>
        public override object GetCustomSortValue(PropertyDescriptor descriptor)
        {
            if (descriptor.Name == nameof(FormattedVanStock))
            {
                return BusinessObject.VanStock;
            }

            return base.GetCustomSortValue(descriptor);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the flag directly, with no OnPropertyChanging check and no change notification.
        /// </summary>
        public void UpdateSelection(bool selected)
        {
            _selected = selected;
        }

        /// <summary>
        /// Returns null for any ProductsSortOrder other than ByName or BySortCode, so the caller
        /// gets no default sort. BySortCode sorts by the Code property.
        /// </summary>
        public static PropertySortDescriptor GetDefaultSortDescriptor()
        {
            string sortProperty = null;

            var productsSortOrder = ApplicationContext.Current.GetSetting<ProductsSortOrder>("ProductsSortOrder");
            switch (productsSortOrder)
            {
                case ProductsSortOrder.ByName:
                    sortProperty = nameof(Name);
                    break;

                case ProductsSortOrder.BySortCode:
                    sortProperty = nameof(Code);
                    break;
            }

            if (sortProperty == null)
            {
                return null;
            }

            return new PropertySortDescriptor(sortProperty, SortDirection.Asc);
        }

        #endregion
    }
}
