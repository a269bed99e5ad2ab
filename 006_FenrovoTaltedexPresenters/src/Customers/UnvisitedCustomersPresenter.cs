/*
 * Lists the customers the current employee has not visited since a date held by a filter-data
 * object, with sorting by last visit date or name. Each load creates the filter data, binds it to
 * the view as the filter source and subscribes to its changes; any change reapplies the filter.
 * The connector combines the search text, the address-search setting, the dynamic filter values,
 * the from-date and the view's sort descriptor into one manager query. Unloading unsubscribes and
 * disposes the filter data and clears it from the view.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public class UnvisitedCustomersPresenter : ListPresenter<CustomerInfo, CustomerInfoRowItem, IUnvisitedCustomersView>
    {
        #region Private fields
        private readonly ICustomerManager _customerManager;
        private readonly IPictureManager _pictureManager;
        private readonly IConfigurationService _configurationService;
        private UnvisitedCustomersFilterData _filterData;
        private CustomersImageResolver _imageResolver;
        #endregion

        #region Ctor
        public UnvisitedCustomersPresenter(ICustomerManager customerManager, IConfigurationService configurationService, IPictureManager pictureManager)
        {
            _customerManager = customerManager;
            _configurationService = configurationService;
            _pictureManager = pictureManager;
        }
        #endregion

        #region Overriden methods
        public override void ConfigureView()
        {
            View.Title = Resources.Customers_UnvisitedCustomers;
            View.DelayLoad = true;
            View.AllowSort = true;

            var sortableProps = new List<PropertyNameInfo>
            {
                new PropertyNameInfo(nameof(CustomerInfo.LastVisitDate), Resources.Customers_LastVisitDate),
                new PropertyNameInfo(nameof(CustomerInfo.Name), Resources.CommonTexts_Name),
            };

            View.SetSortingProperties(sortableProps, null);
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            // A fresh filter object is made on each load; the subscription below is removed in
            // OnUnloadData.
            _filterData = new UnvisitedCustomersFilterData();
            _filterData.SetTargetView(View);
            _filterData.FilterChanged += OnFilterDataChanged;
            // Both simple and advanced search are enabled; advanced search uses the filter data
            // bound above.
            var searchMode = SearchMode.Simple | SearchMode.Advanced;

            _filterData.ConfigureTargetView();
            View.FiltersDataSource = _filterData;
            View.SetSearchMode(searchMode, LocalSettings.Instance.SearchCustomersByAddress ? Resources.Customers_SearchByNameOrAddress : Resources.Customers_SearchByName);
            _imageResolver = new CustomersImageResolver(_pictureManager, _configurationService.ConfigurationManager);
            // Shows the from-date before any data is loaded.
            View.Subtitle = Utilities.FormatShortDate(_filterData.FromDate, false, false);

            return base.OnBeginLoadViewDataAsync();
        }

        protected override BusinessObjectConnector<CustomerInfo> CreateConnector()
        {
            // The subtitle is refreshed each time a connector is built, since a filter change may
            // have moved the from-date.
            View.Subtitle = Utilities.FormatShortDate(_filterData.FromDate, false, false);
            var filterInfo =  new CustomersFilterInfo(View.SearchBarText, LocalSettings.Instance.SearchCustomersByAddress, _filterData.GetDynamicFilterValues());
            // Results are scoped to the employee stored in the application context.
            return _customerManager.GetUnvisitedCustomers(ApplicationContext.Current.CurrentEmployeeInfo.ID, _filterData.FromDate, filterInfo, View.SortDescriptor);
        }

        protected override string FormatFooter(long count)
        {
            // The count picks the singular or the plural customer label.
            return Utilities.FormatCount(count, Resources.CommonTexts_Customer, Resources.CommonTexts_CustomerPlural);
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            // The field is null when no load has run since the last unload.
            if (_filterData != null)
            {
                // Unsubscribing before disposal keeps the disposed filter object from calling back
                // into this presenter.
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }

            // The view's filter source is cleared even when no filter data existed.
            View.FiltersDataSource = null;
        }

        public override void RebindData()
        {
            base.RebindData();
            // The filter source is reattached together with the list data; it is null if the data
            // was unloaded.
            View.FiltersDataSource = _filterData;
        }

        protected override void OnViewChanged()
        {
            base.OnViewChanged();
            // The filter data is retargeted to the new view; the null-conditional skips this
            // outside the load–unload window.
            _filterData?.SetTargetView(View);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// async void is required by the event handler signature; it awaits reapplying the filter
        /// with the new values.
        /// </summary>
        private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
        {
            await ApplyFilterAsync();
        }
        #endregion
    }
}
