/*
 * Wraps a DistributorCustomer as a selectable list row. Selected is the only state the row keeps
 * itself. The other properties read straight through to the business object, so they always show
 * its current values. The string constants name the bindable properties.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Organization;

namespace Fenrovo.Taltedex.Presenters.Organization
{
    public class DistributorCustomerRowItem : RowItem<DistributorCustomerRowItem, DistributorCustomer>, ISelectableObject
    {
        private bool _selected;

        public const string SelectedProperty = "Selected";

        public const string OwnerNameProperty = "OwnerName";
        public const string NameProperty = "Name";
        public const string AddressProperty = "Address";
        public const string CityProperty = "City";
        public const string CustomerNameProperty = "CustomerName";
        public const string SyncProperty = "Sync";

        public DistributorCustomerRowItem() {  }
        public DistributorCustomerRowItem(DistributorCustomer distributorCustomer)
            : base(distributorCustomer) { }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Nothing happens when the value is unchanged or when OnPropertyChanging returns
                // false. The value is passed by ref, so the changing handler may alter what gets
                // stored.
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }

        public string OwnerName
        {
            get { return BusinessObject.OwnerName; }
        }

        public string Name
        {
            get { return BusinessObject.Name; }
        }

        public string Address
        {
            get { return BusinessObject.Address; }
        }

        public string City
        {
            get { return BusinessObject.City; }
        }

        public string FullAddress
        {
            // Plain concatenation, so a null Address or City contributes an empty string next to
            // the separator.
            get { return Address + ", " + City; }
        }

        public string CustomerName
        {
            get { return BusinessObject.CustomerName; }
        }

        public bool IsMapped
        {
            // A row counts as mapped as soon as a CustomerID is assigned, whether or not it is
            // saved.
            get { return BusinessObject.CustomerID != null; }
        }
        
        public bool IsSynced
        {
            // Synced needs both a CustomerID and no pending changes, so a mapped but dirty row is
            // mapped and not synced.
            get { return BusinessObject.CustomerID != null && !BusinessObject.Dirty; }
        }
    }
}
