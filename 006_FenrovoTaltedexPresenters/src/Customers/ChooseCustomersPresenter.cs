/*
 * Lists customers for picking, split into category tabs, and keeps track of which customer IDs the
 * user has ticked. A view load builds the filter object, the search modes, the current planning
 * ID, an image resolver and the tabs. Each list load then reads the chosen tab and day, and
 * CreateConnector uses them to pick the manager query that supplies the rows. Row items take their
 * picture and ticked state from the resolver and the kept ID list, so ticks survive reloads and
 * filtering. ValidateCustomerSelectionAsync has to run whenever a row's tick changes, and callers
 * read the outcome through SelectedCustomerIDs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public class ChooseCustomersPresenter : ListPresenter<CustomerInfo, CustomerInfoRowItem, IChooseCustomersView>
    {
        private readonly ICustomerManager _customerManager;
        private readonly IPlanningManager _planningManager;
        private readonly IPictureManager _pictureManager;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Tab name and day captured at the start of each list load; CreateConnector reads these
        /// copies rather than the view.
        /// </summary>
        private string _selectedCategory;
        private byte _selectedDayID;
        /// <summary>
        /// Planning ID for the current employee, fetched once per view load and used both for the
        /// planned query and the already-planned check.
        /// </summary>
        private int _currentPlanningID;
        /// <summary>
        /// IDs ticked so far; cleared on every view load and read by CreateRowItem to restore each
        /// row's tick.
        /// </summary>
        private readonly IList<int> _selectedCustomerIDs = new List<int>();
        private CustomersFilterData _filterData;
        private CustomersImageResolver _imageResolver;

        /// <summary>
        /// Tab names, matched by CreateConnector's switch to pick the query, so tab names and
        /// switch cases have to stay equal.
        /// </summary>
        private const string CustomerCategoryAll = "All";
        private const string CustomerCategoryUnplanned = "Unplanned";
        private const string CustomerCategoryPlanned = "Planned";

        public ChooseCustomersPresenter(ICustomerManager customerManager, IPlanningManager planningManager, IPictureManager pictureManager,
            IConfigurationService configurationService)
        {
            _customerManager = customerManager;
            _planningManager = planningManager;
            _pictureManager = pictureManager;
            _configurationService = configurationService;
        }


        public override void ConfigureView()
        {
            View.Title = Resources.Customers_ChooseCustomers;
            View.FiltersTitle = Resources.Customers_FiltersTitle;
            View.DelayLoad = true;

            // Add days of the week.
            if (View.PlanningDay != null) View.AddDays(DayInfo.GetAll());

            // Set sort presentation.
            View.AllowSort = true;
            var properties = new List<PropertyNameInfo>
            {
                new PropertyNameInfo("LastVisitDate", Resources.Customers_LastVisitDate),
                new PropertyNameInfo("Name", Resources.CommonTexts_Name)
            };
            View.SetSortingProperties(properties);
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            // A fresh filter object on every view load; OnUnloadData detaches the handler and
            // disposes it, so loads and unloads must stay paired.
            _filterData = new CustomersFilterData();
            _filterData.SetTargetView(this.View);
            _filterData.FilterChanged += OnFilterDataChanged;

            // Set search mode.
            SearchMode modes = SearchMode.Simple;
            // Advanced search and the filter panel appear only when dynamic filters exist;
            // otherwise just the simple search bar is offered.
            if (_filterData.HasDynamicFilters)
            {
                modes |= SearchMode.Advanced;
                _filterData.ConfigureTargetView();
                View.FiltersDataSource = _filterData;
            }
            View.SetSearchMode(modes, LocalSettings.Instance.SearchCustomersByAddress ? Resources.Customers_SearchByNameOrAddress : Resources.Customers_SearchByName);

            _currentPlanningID = _planningManager.GetCurrentPlanningID(View.CurrentEmployee.ID);

            // Reset selection.
            _selectedCustomerIDs.Clear();

            // Create image resolver.
            _imageResolver = new CustomersImageResolver(_pictureManager, _configurationService.ConfigurationManager);

            // Add tabs depending on the planning day.
            var list = new List<TabInfo>();
            // With no planning day only the All tab exists; with a day, All and Unplanned appear
            // only for users allowed to pick any customer, and Planned is always added.
            if (View.PlanningDay == null)
            {
                list.Add(new TabInfo(CustomerCategoryAll, Resources.Customers_ChooseAll, "CategoryAll", -1) { Tag = (int)PlanningDayCategory.ChooseAll });
            }
            else
            {
                if (_configurationService.Authorization.CanChooseAnyCustomerForVisit())
                {
                    list.Add(new TabInfo(CustomerCategoryAll, Resources.Customers_ChooseAll, "CategoryAll", -1) { Tag = (int)PlanningDayCategory.ChooseAll });
                    list.Add(new TabInfo(CustomerCategoryUnplanned, Resources.Customers_ChooseUnplanned, "CategoryUnplanned", -1) { Tag = (int)PlanningDayCategory.Unplanned });
                }

                list.Add(new TabInfo(CustomerCategoryPlanned, Resources.Customers_ChoosePlanned, "CategoryPlanned", -1) { Tag = (int)PlanningDayCategory.Planned });
            }
            View.AddCustomerCategories(list);

            return base.OnBeginLoadViewDataAsync();
        }

        protected override Task OnBeginLoadListDataAsync()
        {
            _selectedCategory = View.SelectedCustomerCategory?.Name;
            // A missing day becomes 0, which CreateConnector treats as no day for the Planned tab.
            _selectedDayID = Convert.ToByte(View.SelectedDay?.ID ?? 0);

            return base.OnBeginLoadListDataAsync();
        }

        protected override BusinessObjectConnector<CustomerInfo> CreateConnector()
        {
            // No connector means no rows: for example the Planned tab with day ID 0 yields null
            // instead of querying a day that does not exist.
            if (string.IsNullOrEmpty(_selectedCategory) || (_selectedCategory == CustomerCategoryPlanned && _selectedDayID <= 0))
            {
                return null;
            }

            // One filter, built from the search text, the address-search setting, the dynamic
            // filter values and the excluded customer, is shared by all three queries.
            var filter = new CustomersFilterInfo(View.SearchBarText, LocalSettings.Instance.SearchCustomersByAddress, _filterData.GetDynamicFilterValues(), View.ExcludedCustomerID);
            switch (_selectedCategory)
            {
                case CustomerCategoryAll:
                    return _customerManager.GetAllCustomers(View.CurrentEmployee.ID, filter, View.SortDescriptor);
                case CustomerCategoryUnplanned:
                    return _planningManager.GetUnplannedCustomers(View.CurrentEmployee.ID, filter, View.SortDescriptor);
                case CustomerCategoryPlanned:
                    return _planningManager.GetPlannedCustomers(_selectedDayID, _currentPlanningID, View.CurrentEmployee.ID, filter, View.SortDescriptor);
                default:
                    return null;
            }
        }

        protected override CustomerInfoRowItem CreateRowItem(CustomerInfo source)
        {
            var rowItem = base.CreateRowItem(source);
            rowItem.ImagePath = _imageResolver.GetImagePath(rowItem.ID);
            // Rebuilding rows after a sort or filter keeps earlier ticks, because the state comes
            // from the kept ID list and not from the old row.
            rowItem.Selected = _selectedCustomerIDs.Contains(rowItem.ID);
            return rowItem;
        }

        protected override string FormatFooter(long count)
        {
            return Utilities.FormatCount(count, Resources.CommonTexts_Customer, Resources.CommonTexts_CustomerPlural, false);
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            // Clearing the captured tab and day makes a connector built before the next list load
            // return null.
            _selectedCategory = null;
            _selectedDayID = 0;
            if (_filterData != null) 
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }

            View.FiltersDataSource = null;
            View.ClearTabs();            
        }

        public override void RebindData()
        {
            base.RebindData();

            // The base rebind does not restore the filter panel, so it is set again here.
            View.FiltersDataSource = _filterData;
        }

        protected override void OnViewChanged()
        {
            base.OnViewChanged();
            // Keeps the filter object pointed at the current view when the view instance changes;
            // skipped before the first load or after unload.
            _filterData?.SetTargetView(View);
        }

        public async Task ValidateCustomerSelectionAsync(CustomerInfoRowItem customerItem)
        {
            // Runs after the row's Selected flag has already changed, so true means the user just
            // ticked it.
            if (customerItem.Selected)
            {
                // Validate if customer is already planned, but only if a planning day is set.
                if (View.PlanningDay != null && CustomerPlanningInfo.GetPlanningInfo(customerItem.ID, Convert.ToByte(View.PlanningDay.ID), _currentPlanningID) != null)
                {
                    // Let user know that the customer has already been planned for the selected day.
                    await View.ShowNotificationAsync(string.Format(Resources.Customers_CustomerAlreadyPlanned, customerItem.Name,
                        View.PlanningDay.Name.ToLower()));
                    // Reverts the tick, and the ID is never added to the kept list.
                    customerItem.Selected = false;
                }
                else
                {
                    // Clear the selections when selection mode is single.
                    if (View.SelectionMode == SelectionMode.Single)
                    {
                        // In single mode the list holds at most one ID, so the newest tick
                        // replaces the previous one.
                        _selectedCustomerIDs.Clear();
                    }
                    _selectedCustomerIDs.Add(customerItem.ID);
                }
            }
            else
            {
                // Removing an ID that was never added, such as a tick reverted above, changes
                // nothing.
                if (_selectedCustomerIDs.Contains(customerItem.ID))
                {
                    _selectedCustomerIDs.Remove(customerItem.ID);
                }
            }
        }

        public IList<int> SelectedCustomerIDs
        {
            // Hands out the live list itself, so later ticks and reloads show through to anyone
            // holding it.
            get { return _selectedCustomerIDs; }
        }

        /// <summary>
        /// An async void event handler, so an exception from ApplyFilterAsync is not returned to
        /// whoever raised FilterChanged.
        /// </summary>
        private async void OnFilterDataChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            await ApplyFilterAsync();
        }
    }
}
