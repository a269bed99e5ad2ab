/*
 * Wraps a ShallowProductInfo as a selectable row, adding a selection flag and passing the
 * product's code, names and image link straight through from the wrapped object. Rows built from,
 * or refreshed by, an install request or asset survey product start or become selected.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Presenters.Products
{
    public class ShallowProductInfoRowItem : RowItem<ShallowProductInfoRowItem, ShallowProductInfo>, ISelectableObject
    {
        private bool _selected;

        /// <summary>
        /// Property names as strings; SelectedProperty is the name passed to the change events
        /// raised by Selected.
        /// </summary>
        public const string
        SelectedProperty = "Selected",
        CodeProperty = "Code",
        NameProperty = "Name",
        ShortNameProperty = "ShortName",
        ImageLinkProperty = "ImageLink";

        public ShallowProductInfoRowItem (ShallowProductInfo productInfo)
        : base (productInfo)
        {
            
        }

        /// <summary>
        /// The row wraps the chosen product's Product and starts selected.
        /// </summary>
        public ShallowProductInfoRowItem (InstallRequestProduct selectedProduct)
        : base (selectedProduct.Product)
        {
            _selected = true;
        }

        public ShallowProductInfoRowItem (AssetSurveyDetailProduct selectedProduct)
        : base (selectedProduct.Product)
        {
            _selected = true;
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Nothing happens when the value is unchanged or OnPropertyChanging returns false;
                // value is passed by ref, so the stored value is whatever it holds afterwards.
                if (_selected != value && this.OnPropertyChanging (SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged (SelectedProperty);
                }
            }
        }

        public string Code
        {
            get { return BusinessObject.Code; }
        }

        public string Name
        {
            // Name returns DisplayName, not a field called Name.
            get { return BusinessObject.DisplayName; }
        }

        public string ShortName
        {
            get { return BusinessObject.ShortName; }
        }

        public string ImageLink
        {
            get { return BusinessObject.ImageLink; }
        }

	    public string ImagePath { get; internal set; }

        internal void UpdateFrom (InstallRequestProduct selectedProduct)
        {
            // Sets the field directly, bypassing the Selected setter, so no change events are
            // raised.
            _selected = true;
        }

        internal void UpdateFrom (AssetSurveyDetailProduct selectedProduct)
        {
            _selected = true;
        }
    }
}
