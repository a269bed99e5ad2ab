/*
 * Shows the owners the user can choose from, each row with a customer image path and the list
 * sorted by name. The connector asks the customer manager for owners using the current search text
 * and the address-search setting. Typing in the search bar filters the loaded items by name, and
 * also by address when the local setting is on. The footer shows the owner count with a singular
 * or plural label.
 */
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public class OwnersListPresenter : ListPresenter<OwnerInfo, OwnerInfoRowItem, IOwnersListView>
    {
        #region Private fields
        private readonly ICustomerManager _customerManager;
        private readonly IPictureManager _pictureManager;
        private readonly IConfigurationManager _configurationManager;
        private CustomersImageResolver _imageResolver;
        #endregion

        #region Ctor
        public OwnersListPresenter(ICustomerManager customerManager, IPictureManager pictureManager, IConfigurationManager configurationManager)
        {
            _customerManager = customerManager;
            _pictureManager = pictureManager;
            _configurationManager = configurationManager;
        }
        #endregion

        #region Overriden methods
        public override void ConfigureView()
        {
            View.Title = Resources.Customers_ChooseOwner;
            View.SetSearchMode(SearchMode.Simple, LocalSettings.Instance.SearchCustomersByAddress ? Resources.Customers_SearchByNameOrAddress : Resources.Customers_SearchByName);
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            // The resolver is rebuilt on every load before the base load runs, because
            // CreateRowItem dereferences it for each row.
            _imageResolver = new CustomersImageResolver(_pictureManager, _configurationManager);
            return base.OnBeginLoadViewDataAsync();
        }

        protected override BusinessObjectCollection<OwnerInfoRowItem> ProvideListItems()
        {
            // Items come from OwnerInfo.GetAll() rather than from the connector and are sorted by
            // ascending name.
            var result = CreateBusinessObjectCollection(OwnerInfo.GetAll(), x => new OwnerInfoRowItem(x));
            result.ApplySort(new PropertySortDescriptor(OwnerInfoRowItem.NameProperty, SortDirection.Ascending));
            return result;
        }

        protected override void ApplyFilterCore()
        {
            // An empty search bar removes the filter entirely, so every loaded owner is shown
            // again.
            if (!string.IsNullOrEmpty(View.SearchBarText))
            {
                var filterSpecification = BusinessObjectBase<OwnerInfoRowItem>.PropertyFilteredBy(OwnerInfoRowItem.NameProperty, View.SearchBarText);

                if (LocalSettings.Instance.SearchCustomersByAddress)
                {
                    // The address clause is OR'ed with the name clause, so a row matches if either
                    // field matches the text.
                    filterSpecification = filterSpecification.Or(BusinessObjectBase<OwnerInfoRowItem>.PropertyFilteredBy(OwnerInfoRowItem.AddressInfoProperty,
                        View.SearchBarText));
                }

                Items.ApplyFilter(filterSpecification);
            }
            else
            {
                Items.RemoveFilter();
            }
        }

        protected override BusinessObjectConnector<OwnerInfo> CreateConnector()
        {
            // The same search text and address flag used for in-memory filtering are passed to the
            // manager's query.
            return _customerManager.GetOwnersList(new CustomersFilterInfo(View.SearchBarText, LocalSettings.Instance.SearchCustomersByAddress));
        }

        protected override OwnerInfoRowItem CreateRowItem(OwnerInfo current)
        {
            var rowItem = base.CreateRowItem(current);
            // The image path is looked up by the row's ID after the base row is built.
            rowItem.ImagePath = _imageResolver.GetImagePath(rowItem.ID);
            return rowItem;
        }

        protected override string FormatFooter(long count)
        {
            // The count picks the singular or the plural owner label.
            return Utilities.FormatCount(count, Resources.CommonTexts_Owner, Resources.CommonTexts_OwnerPlural);
        }
        #endregion
    }
}
