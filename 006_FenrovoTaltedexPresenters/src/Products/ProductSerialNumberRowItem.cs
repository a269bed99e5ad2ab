/*
 * Presents a NamedItem as a selectable serial-number row. The selection state is kept in the row
 * itself, while Series reads and writes the wrapped item's Name. Both setters ignore unchanged
 * values. They store the value and raise a change only when OnPropertyChanging returns true, and
 * the ref argument lets that call adjust what is stored.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Products
{
    public class ProductSerialNumberRowItem : RowItem<ProductSerialNumberRowItem, NamedItem>, ISelectableObject
    {
        #region Fields

        private bool _selected;

        #endregion

        #region Constructors

        public ProductSerialNumberRowItem()
        {
        }

        public ProductSerialNumberRowItem(NamedItem productSeries)
            : base(productSeries)
        {
        }

        #endregion

        #region Public members

        public const String SelectedProperty = "Selected";
        public const String SeriesProperty = "Series";
        #endregion

        #region Properties

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // If OnPropertyChanging returns false, the old selection stays and no change is
                // raised.
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }

        public string Series
        {
            get
            {
                return BusinessObject.Name;
            }
            set
            {
                // Writes go into the wrapped NamedItem itself, not into a copy kept by the row.
                if (BusinessObject.Name != value && OnPropertyChanging(SeriesProperty, ref value))
                {
                    BusinessObject.Name = value;
                    OnPropertyChanged(SeriesProperty);
                }
            }
        }

        #endregion
    }
}
