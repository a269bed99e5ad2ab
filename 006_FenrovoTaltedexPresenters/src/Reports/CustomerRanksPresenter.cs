/*
 * Lists customer rankings filtered by one customer group and, optionally, by customer name.
 * OnBeginLoadViewDataAsync creates the filter data, adds a combo box bound to GroupID and
 * subscribes to FilterChanged. LoadFiltersData fills that combo with groups sorted by name and
 * preselects the first one. ProvideListItems loads all ranks ordered by RankNo, and
 * ApplyFilterCore narrows them. A group change updates the subtitle and reapplies the filter, and
 * OnUnloadData unsubscribes from and disposes the filter data.
 */
using System;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Reports;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    public class CustomerRanksPresenter : ListPresenter<CustomerRankInfo, CustomerRankRowItem, ICustomerRanksView>
    {
        private CustomerRanksFilterData _filterData;

        public override void ConfigureView()
        {
            View.Title = Resources.NavigationItem_CustomerRanks;
        }

        protected override System.Threading.Tasks.Task OnBeginLoadViewDataAsync()
        {
            // The combo's caption is read from the "CustomersTopGroupName" setting.
            String customersTopGroupName = ApplicationContext.Current.GetSetting<String>("CustomersTopGroupName", false);

            _filterData = new CustomerRanksFilterData();
            // The bound property name "GroupID" matches the filter data's GroupID property. "ID"
            // and "Name" are the NamedItem members that LoadFiltersData puts in the data source.
            View.AddFilter(new DetailComboBoxItemDescriptor(customersTopGroupName, CustomerRankRowItem.GroupIDProperty, "ID", "Name", null));
            _filterData.FilterChanged += OnFilterDataChanged;

            View.FiltersDataSource = _filterData;
            View.FiltersTitle = Resources.Customers_FiltersTitle;
            View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced), Resources.Customers_SearchByName);

            return base.OnBeginLoadViewDataAsync();
        }

        protected override BusinessObjectCollection<CustomerRankRowItem> ProvideListItems()
        {
            BusinessObjectCollection<CustomerRankRowItem> items = new BusinessObjectCollection<CustomerRankRowItem>(
                CustomerRankInfo.GetAll().Select(info => new CustomerRankRowItem(info)).ToList()
            );

            // Ascending rank order puts #1 first.
            items.ApplySort(new PropertySortDescriptor(CustomerRankRowItem.RankNoProperty, SortDirection.Ascending));

            return items;
        }

        protected override void ApplyFilterCore()
        {
            // The group condition is always applied, so while GroupID is 0 only rows whose GroupID
            // is 0 pass.
            IFilterSpecification<CustomerRankRowItem> filterSpec = CustomerRankRowItem.PropertyEquals(CustomerRankRowItem.GroupIDProperty, _filterData.GroupID);

            if (!String.IsNullOrEmpty(View.SearchBarText))
            {
                // The name condition is added only when the search bar has text.
                filterSpec = filterSpec.And(CustomerRankRowItem.PropertyFilteredBy(CustomerRankRowItem.CustomerNameProperty, View.SearchBarText));
            }

            Items.ApplyFilter(filterSpec);
            // The footer is refreshed after filtering, so its count reflects the filtered rows.
            UpdateFooter();
        }

        protected override String FormatFooter(long count)
        {
            return Utilities.FormatCount(count, Resources.CommonTexts_Customer, Resources.CommonTexts_CustomerPlural);
        }

        protected override System.Threading.Tasks.Task LoadFiltersData()
        {
            // Notifications are suppressed so that preselecting the first group does not fire
            // OnFilterDataChanged. The subtitle is set directly here instead.
            _filterData.SuppressChangeNotifications = true;
            
            // The groups are copied and sorted by name. If no groups exist, GroupID stays 0 and
            // the subtitle is left unchanged.
            var list = new System.Collections.Generic.List<NamedItem>(CustomerRankInfo.GetCustomerGroups())
                .OrderBy(group => group.Name).ToList();
            var groupItem = View.GetFilterProperties<DetailComboBoxItemDescriptor>(CustomerRankRowItem.GroupIDProperty);

            groupItem.DataSource = list;
            View.UpdateFilterProperties(groupItem);
            if (list.Count > 0)
            {
                _filterData.GroupID = list[0].ID;
                View.Subtitle = list[0].Name;
            }

            _filterData.SuppressChangeNotifications = false;

            return System.Threading.Tasks.Task.CompletedTask;
        }

        public override void RebindData()
        {
            base.RebindData();

            // Hands the same filter data object back to the view after the base rebind.
            View.FiltersDataSource = _filterData;
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                // The handler is detached before disposal so the disposed object cannot call back
                // into this presenter.
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }

            View.FiltersDataSource = null;
        }

        /// <summary>
        /// Runs for every filter change. Only a group change refreshes the subtitle, taken from the
        /// combo's current text, but every change reapplies the filter.
        /// </summary>
        private async void OnFilterDataChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == CustomerRanksFilterData.GroupIDProperty)
            {
                var groupItem = View.GetFilterProperties<DetailComboBoxItemDescriptor>(CustomerRankRowItem.GroupIDProperty);
                View.Subtitle = groupItem.Text;
            }
            await ApplyFilterAsync();
        }
    }
}
