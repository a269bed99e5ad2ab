/*
 * Wraps a DecorationInfo as a list row that carries a selection flag and a quantity. A row made
 * from a bare DecorationInfo starts unselected with quantity 0. One made from an install request
 * decoration takes that decoration's quantity and starts selected. One made from a survey detail
 * decoration starts selected with quantity 0. The Selected setter keeps the quantity in step,
 * while the constructors and UpdateFrom write the fields directly without notifications.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.AssetManagement;


namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    public class DecorationInfoRowItem : RowItem<DecorationInfoRowItem, DecorationInfo>, ISelectableObject
    {
        #region Fields

        private bool _selected;

        private int _quantity;

        #endregion Fields

        #region Constructors

        public DecorationInfoRowItem(DecorationInfo decorationInfo) : base(decorationInfo)
        {
            _quantity = 0;
            _selected = false;
        }

        /// <summary>
        /// The fields are set directly, so a request quantity of 0 stays 0 even though the row is
        /// selected.
        /// </summary>
        public DecorationInfoRowItem(InstallRequestDecoration decorationInfo) : base(decorationInfo.Decoration)
        {
            _quantity = decorationInfo.Quantity;
            _selected = true;
        }

        /// <summary>
        /// The quantity stays 0 while the row is selected; setting Selected to true later does
        /// nothing because the value does not change, so the default of 1 is not applied.
        /// </summary>
        public DecorationInfoRowItem(AssetSurveyDetailDecoration decorationInfo) : base(decorationInfo.Decoration)
        {
            _selected = true;
        }

        #endregion Constructors

        #region Public Properties

        public const string SelectedProperty = "Selected";
        public const string NameProperty = "Name";
        public const string FridgeTypeProperty = "FridgeType";
        public const string ProductHierarchyItemProperty = "ProductHierarchyItem";
        public const string QuantityProperty = "Quantity";

        public string Name
        {
            get
            {
                return BusinessObject.Name;
            }
        }

        public string FridgeType
        {
            get
            {
                // A missing FridgeTypeID gives an empty string; otherwise the type is looked up by
                // its ID.
                if (BusinessObject.FridgeTypeID == null) return string.Empty;

                FridgeTypeInfo fridgeType = FridgeTypeInfo.GetByID((int)BusinessObject.FridgeTypeID);
                return fridgeType.GetFriendlyName();
            }
        }

        public string ProductHierarchyItem
        {
            get
            {
                // Looks up HierarchyItemID among product custom-attribute hierarchy items.
                Business.Model.Common.CustomAttributeHierarchyItem hierarchyItem = Business.Model.Common.CustomAttributeHierarchyItem.GetByID(BusinessObject.HierarchyItemID, Business.Model.CustomAttributeEntity.Product);
                return hierarchyItem.GetFriendlyName();
            }
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // Applies only when the value differs and OnPropertyChanging agrees; value is
                // passed by ref, so the stored value is whatever the handler leaves in it.
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                    // Selecting with quantity 0 sets it to 1, while quantity 3 stays 3. Each
                    // change goes through the Quantity setter, so it raises its own notification.
                    if (_selected && _quantity == 0)
                    {
                        Quantity = 1;
                    }

                    // Deselecting always sets the quantity back to 0.
                    if (!_selected)
                    {
                        Quantity = 0;
                    }
                }
            }
        }

        public int Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                if (_quantity != value && OnPropertyChanging(QuantityProperty, ref value))
                {
                    _quantity = value;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Writes the fields directly, so no change events are raised and a quantity of 0 is not
        /// raised to 1.
        /// </summary>
        public void UpdateFrom(InstallRequestDecoration decorationInfo)
        {
            _quantity = decorationInfo.Quantity;
            _selected = true;
        }

        public void UpdateFrom(AssetSurveyDetailDecoration decorationInfo)
        {
            _selected = true;
        }

        #endregion Public Methods
    }
}
