/*
 * Drives a weekly customer list screen with one tab per weekday, each listing the customers
 * planned for that day for the employee shown in the view, with filtering, sorting and actions to
 * add, choose or map customers. Setup is split between ConfigureView, which builds tabs, actions
 * and sort fields, and OnBeginLoadViewDataAsync, which applies permissions, filters and search.
 * PerformVisitAsync chains the visit flow: CanStartVisit, an optional online sync, GPS validation,
 * starting the visit and GPS tracking, showing the customer screen, and then EndVisitAsync, which
 * ends tracking, makes a backup and may sync and reload. Cached state (control context, planning
 * id, selected day, filter data) lives in fields and is cleared in OnUnloadData so the next load
 * recomputes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Supervisors;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Activities;
using Fenrovo.Taltedex.Presenters.Synchronization;
using Resources = Fenrovo.Taltedex.Presenters.Properties.Resources;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    /// <summary>
    /// List presenter whose rows are CustomerRowItem wrappers around Customer objects. Items holds
    /// the current rows, and filtering, footer counts, visit-order checks and sync matching all
    /// work on it.
    /// </summary>
    public class CustomersPresenter : ListPresenter<Customer, CustomerRowItem, ICustomersView>
    {
        #region Constants and fields
        /// <summary>
        /// Action names are used in two places: ConfigureView registers them with the view, and
        /// PerformActionAsync switches on the same strings. Both must stay in step.
        /// </summary>
        public const string NavigationActionNewCustomer = "NewCustomer";
        public const string NavigationActionChooseCustomers = "ChooseCustomers";
        public const string NavigationActionCustomersMap = "CustomersMap";
        public const string NavigationActionUnvisitedCustomers = "UnvisitedCustomers";

        /// <summary>
        /// Services passed in through the constructor and kept for the presenter's lifetime. The
        /// activity service covers planning and visits. The operation service covers orders, sales,
        /// pictures and receipts. The configuration service covers permissions, licensing, backups
        /// and the sync customer id.
        /// </summary>
        private readonly IActivityService _activityService;
        private readonly IOperationService _operationService;
        private readonly IConfigurationService _configurationService;
        private readonly IGeolocationService _geolocationService;

        /// <summary>
        /// Day of the selected tab, set in OnBeginLoadListDataAsync. Null means no day, and then
        /// ProvideListItems and ShowCustomersMapAsync do nothing. Several methods convert its ID to
        /// a byte day id.
        /// </summary>
        private DayInfo? _selectedDay;
        /// <summary>
        /// Lazy caches behind IsControlContext and CurrentPlanningID, where null means not yet
        /// computed. OnUnloadData resets them, so a different employee in the view is picked up on
        /// the next load.
        /// </summary>
        private bool? _isControlContext;
        private int? _currentPlanningID;
        /// <summary>
        /// Ids of customers with offers. ProvideListItems fills it only when the offers feature is
        /// licensed, and ChooseCustomersAsync reuses it to flag the rows it adds.
        /// </summary>
        private IList<int>? _customersWithOffers;
        /// <summary>
        /// Filter model created on each load in OnBeginLoadViewDataAsync and disposed in
        /// OnUnloadData. Its FilterChanged event drives re-filtering through OnFilterDataChanged.
        /// </summary>
        private CustomersFilterData? _filterData;
        #endregion

        #region Constructors
        public CustomersPresenter(
            IActivityService activityService,
            IOperationService operationService,
            IConfigurationService configurationService,
            IGeolocationService geolocationService)
        {
            _activityService = activityService;
            _operationService = operationService;
            _configurationService = configurationService;
            _geolocationService = geolocationService;
        }
        #endregion

        #region ListPresenter v2.0 overrides
        public override void ConfigureView()
        {
            // Adds one tab per day from DayInfo.GetAll. Each tab is keyed by its DayOfWeek name so
            // OnEndLoadViewDataAsync can select today by the same key, and the DayInfo is kept in
            // Tag for OnBeginLoadListDataAsync.
            foreach (var day in DayInfo.GetAll())
            {
                // Label length depends on the screen: phones get the first letter, large screens
                // the full name, and other devices the first three letters. A day named Monday
                // therefore shows as M, Monday or Mon.
                var dayName = IsRunningOnPhone ? day.Name.Substring(0, 1) : Device.Current.HasLargeScreen ? day.Name : day.Name.Substring(0, 3);
                View.AddTab(new TabInfo(day.DayOfWeek.ToString(), dayName) { Tag = day });
            }

            // The new customer, unvisited and map actions start hidden. OnBeginLoadViewDataAsync
            // sets their visibility from permissions and licensing on each load.
            View.AddNavigationActions(new[]
            {
                new NavigationAction(NavigationActionNewCustomer, Resources.Customers_NewCustomer, Resources.Customers_NewCustomerDescription, "ActionNewCustomer") { Visible = false },
                new NavigationAction(NavigationActionChooseCustomers, Resources.Customers_ChooseCustomers, Resources.Customers_ChooseCustomersDescription, "ActionChooseCustomers"),
                new NavigationAction(NavigationActionUnvisitedCustomers, Resources.Customers_UnvisitedCustomers, Resources.Customers_UnvisitedCustomersDescription, "ActionUnvisitedCustomers") { Visible = false },
                new NavigationAction(NavigationActionCustomersMap, Resources.CommonTexts_Map, Resources.CommonTexts_Map, "CustomersMapLocation") { Visible = false }
            });

            // Users can sort by last visit date or by name. ProvideListItems applies
            // View.SortDescriptor to each freshly built list.
            View.AllowSort = true;
            var sortingProperties = new List<PropertyNameInfo>
            {
                new PropertyNameInfo(nameof(CustomerRowItem.LastVisitDate),     Resources.Customers_LastVisitDate),
                new PropertyNameInfo(nameof(CustomerRowItem.Name),              Resources.CommonTexts_Name)
            };
            View.SetSortingProperties(sortingProperties, null);
        }

        protected override async Task OnBeginLoadViewDataAsync()
        {
            Log.Info(nameof(OnBeginLoadViewDataAsync));

            // In control context the title shows the name of the employee being viewed instead of
            // the generic customers caption.
            View.Title = IsControlContext ? View.CurrentEmployee.Name : Resources.CommonTexts_CustomerPlural;
            View.FiltersTitle = Resources.Customers_FiltersTitle;

            // Adding customers is offered only when viewing one's own list and the user may manage
            // or create customers.
            View.GetNavigationAction(NavigationActionNewCustomer).Visible = !IsControlContext && 
                (_configurationService.Authorization.CanManageCustomers() || _configurationService.Authorization.CanCreateCustomerDetails());

            View.GetNavigationAction(NavigationActionChooseCustomers).Visible =  _configurationService.Authorization.CanChoosePlannedCustomerForVisit();

            View.GetNavigationAction(NavigationActionCustomersMap).Visible = _configurationService.Licensing.IsFeatureLicensed(SalesModule.GPSFeature);

            View.GetNavigationAction(NavigationActionUnvisitedCustomers).Visible = true;

            // Custom attribute properties are added here and removed in OnUnloadData, so every
            // load must be paired with an unload.
            CustomerRowItem.AddCustomAttributeProperties();

            // A new filter model is made on each load. Its handler is attached here and detached
            // in OnUnloadData before the model is disposed.
            _filterData = new CustomersFilterData();
            _filterData.SetTargetView(View);

            _filterData.FilterChanged += OnFilterDataChanged;

            // Search mode is a flag set. Simple is always on, and Advanced is added when dynamic
            // filters exist; in that case the filter panel is also configured and bound.
            var searchMode = SearchMode.Simple;
            if (_filterData.HasDynamicFilters)
            {
                searchMode |= SearchMode.Advanced;
                _filterData.ConfigureTargetView();
                View.FiltersDataSource = _filterData;
            }

            // The search placeholder follows the local address-search setting. ApplyFilterCore
            // reads the same setting to decide whether to match addresses.
            View.SetSearchMode(searchMode, LocalSettings.Instance.SearchCustomersByAddress ? Resources.Customers_SearchByNameOrAddress : Resources.Customers_SearchByName);

            // Sets a static value on Customer before the base load, so customer code that runs
            // afterwards sees the viewed employee's id.
            Customer.EmployeeID = View.CurrentEmployee.ID;

            await base.OnBeginLoadViewDataAsync();
        }

        protected override Task OnEndLoadViewDataAsync()
        {
            Log.Info(nameof(OnEndLoadViewDataAsync));

            // Opens on today's tab, using the same DayOfWeek key the tabs were added with in
            // ConfigureView.
            View.SelectTab(DateTime.Today.DayOfWeek.ToString());

            return Task.CompletedTask;
        }

        protected override async Task OnBeginLoadListDataAsync()
        {
            Log.Info(nameof(OnBeginLoadListDataAsync));

            // The day is taken from the selected tab before the base load runs. With no tab, or a
            // tag that is not a DayInfo, the day becomes null and ProvideListItems returns null.
            var tab = View.GetSelectedTab();

            _selectedDay = tab == null ? null : tab.Tag as DayInfo;

            await base.OnBeginLoadListDataAsync();
        }

        public override void RebindData()
        {
            // After the base rebind, the filter data is bound to the view again.
            base.RebindData();

            View.FiltersDataSource = _filterData;
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            // Clearing these caches forces IsControlContext, CurrentPlanningID and the selected
            // day to be recomputed on the next load.
            _currentPlanningID = null;
            _isControlContext = null;
            _selectedDay = null;
            // The offers list is emptied, not set to null. Rows that ChooseCustomersAsync adds
            // later get HasOffers false until ProvideListItems refills the list.
            _customersWithOffers?.Clear();

            CustomerRowItem.RemoveCustomAttributeProperties();

            // The handler is detached before disposal, so the disposed filter model keeps no
            // reference to this presenter. DisposeAndNullify also leaves the field null.
            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }

            View.FiltersDataSource = null;
        }

        protected override void OnViewChanged()
        {
            base.OnViewChanged();

            // Keeps the filter model pointed at the current view when the view instance is
            // replaced.
            _filterData?.SetTargetView(View);
        }

        protected override BusinessObjectCollection<CustomerRowItem> ProvideListItems()
        {
            // Without a selected day there is nothing to list, and null is returned rather than an
            // empty collection.
            if (_selectedDay == null)
                return null;

            var items = new BindingList<CustomerRowItem>();
            // DayInfo IDs are converted to bytes for the planning API. Convert.ToByte throws
            // OverflowException for any value outside 0 to 255.
            byte dayID = Convert.ToByte(_selectedDay.ID);
            // Gets the planned customers for that day, planning and viewed employee. In control
            // context, CurrentPlanningID is the viewed employee's planning.
            var customers = _activityService.PlanningManager.GetPlannedCustomers(dayID, CurrentPlanningID, View.CurrentEmployee.ID);
            if (!customers.IsNullOrEmpty())
            {
                // Planning info is fetched once per list as dictionaries keyed by customer id and
                // then looked up per row, instead of querying once per customer.
                var planningInfo = CustomerPlanningInfo.GetByDayAndPlanning(dayID, CurrentPlanningID);
                // In control context, a second planning set is loaded for the logged-in user's own
                // current planning. It holds the control entries shown next to each row.
                var controlPlanningInfo = IsControlContext ? CustomerPlanningInfo.GetByDayAndPlanning(dayID, ApplicationContext.Current.CurrentPlanningID) : null;
                // Last visit data for all listed ids is fetched in one call.
                var lastVisitInfo = CustomerLastVisitInfo.GetByCustomerIDs(customers.Select(x => x.ID).ToList());
                List<int>? customersWithTodayOrders = null, customersWithTodaySales = null;
                // Order and sale id lists are loaded only when the user may take orders or make
                // sales. Otherwise they stay null, and the row flags below come out false.
                if (_configurationService.Authorization.CanTakeOrders())
                {
                    customersWithTodayOrders = _operationService.OrderManager.GetCustomerWithTodayOrders();
                }
                if (_configurationService.Authorization.CanMakeSales())
                {
                    customersWithTodaySales = _operationService.SaleManager.GetCustomerWithTodaySales();
                }
                if (_configurationService.Licensing.IsFeatureLicensed(PreSalesModule.OffersFeature))
                {
                    _customersWithOffers = _operationService.OrderManager.GetCustomersWithOffers();
                }

                foreach (var customer in customers)
                {
                    int id = customer.ID;
                    // Customers without planning info for the day get null passed to
                    // SetPlanningInfo.
                    var customerPlanningInfo = planningInfo.ContainsKey(id) ? planningInfo[id] : null;
                    CustomerPlanningInfo? controlActivityPlanningInfo = null;
                    if (IsControlContext)
                    {
                        if (controlPlanningInfo is not null)
                        {
                            // A missing control entry is created with VisitedMask.None for the
                            // logged-in user's planning and then cached in the dictionary. The
                            // next lookup for the same id finds it instead of creating it again.
                            if (!controlPlanningInfo.ContainsKey(id))
                            {
                                controlActivityPlanningInfo = CustomerPlanningInfo.GetOrCreatePlanningInfo(id, dayID, ApplicationContext.Current.CurrentPlanningID, ApplicationContext.Current.CurrentEmployeeInfo.ID, VisitedMask.None, true);
                                if (controlActivityPlanningInfo is not null)
                                {
                                    controlPlanningInfo.Add(id, controlActivityPlanningInfo);
                                }
                            }
                            else
                            {
                                controlActivityPlanningInfo = controlPlanningInfo[id];
                            }
                        }
                    }
                    var item = new CustomerRowItem(customer);
                    item.SetLastVisitInfo(lastVisitInfo.ContainsKey(id) ? lastVisitInfo[id] : null);
                    item.SetPlanningInfo(customerPlanningInfo, controlActivityPlanningInfo);
                    // BinarySearch only gives correct answers if the id lists are sorted
                    // ascending. A null list makes the lifted comparison null >= 0 false, so the
                    // flag is false. For id 7 in [3, 7, 9], the search returns 1 and the flag is
                    // true.
                    item.HasOrdersTaken = customersWithTodayOrders?.BinarySearch(id) >= 0;
                    item.HasSalesTaken = customersWithTodaySales?.BinarySearch(id) >= 0;
                    item.ImagePath = _operationService.PictureManager.GetThumbnailPath(customer);
                    // Contains scans the offers list once per row.
                    item.HasOffers = _customersWithOffers != null && _customersWithOffers.Contains(id);
                    items.Add(item);
                }
            }
            
            // The rows are wrapped in a BusinessObjectCollection and sorted by the view's current
            // sort choice before being returned.
            var list = new BusinessObjectCollection<CustomerRowItem>(items);
            list.ApplySort(View.SortDescriptor);

            return list;
        }

        /// <summary>
        /// This is async void because it is an event handler, so the filter run continues after
        /// FilterChanged has returned.
        /// </summary>
        private async void OnFilterDataChanged(object? sender, PropertyChangedEventArgs? e)
        {
            await ApplyFilterAsync();
        }

        protected override void ApplyFilterCore()
        {
            Log.Info($"ApplyFilterCore(_filterData={_filterData}, this.Items={Items})");

            // Dynamic filter conditions come first. Search text adds a name lookup, or a
            // name-or-address lookup when address search is on, and the two parts are joined with
            // And. With no dynamic filter the lookup is used alone; with no search text only the
            // dynamic filter, possibly null, is applied.
            var filter = _filterData.BuildFilterSpecification<CustomerRowItem>();

            if (!string.IsNullOrEmpty(View.SearchBarText))
            {
                var lookupFilter = CustomerRowItem.PropertyFilteredBy(nameof(CustomerRowItem.Name), View.SearchBarText);
                if (LocalSettings.Instance.SearchCustomersByAddress)
                {
                    lookupFilter = lookupFilter.Or(CustomerRowItem.PropertyFilteredBy(nameof(CustomerRowItem.AddressInfo), View.SearchBarText));
                }
                filter = filter == null ? lookupFilter : filter.And(lookupFilter);
            }

            Items.ApplyFilter(filter, new CustomerRowItem.DefaultComparer());
        }

        protected override string FormatFooter(long count)
        {
            // The footer shows the number of visited rows in Items against the count passed in.
            // For example, 3 visited out of 12 fills the resource format with 3 and 12.
            return string.Format(Resources.Customers_VisitedTotal, Items.Count(x => x.IsVisited), count);
        }

        public override async Task PerformActionAsync(NavigationAction action)
        {
            // Action names not listed here fall through and do nothing.
            switch (action.Name)
            {
                case NavigationActionNewCustomer:
                    // A null row tells ShowCustomerDetailsAsync to open the detail screen in add
                    // mode.
                    await ShowCustomerDetailsAsync(null);
                    break;
                case NavigationActionChooseCustomers:
                    await ChooseCustomersAsync();
                    break;
                case NavigationActionCustomersMap:
                    await ShowCustomersMapAsync();
                    break;
                case NavigationActionUnvisitedCustomers:
                    await ShowUnvisitedCustomersAsync();
                    break;
            }
        }
        #endregion

        #region Properties
        protected bool IsControlContext
        {
            get
            {
                // Computed once and then cached. It is true when the view shows an employee other
                // than the logged-in one, and false when View.CurrentEmployee is null or is the
                // logged-in employee.
                if (_isControlContext is null)
                {
                    _isControlContext = View.CurrentEmployee is not null && View.CurrentEmployee.ID != ApplicationContext.Current.CurrentEmployeeInfo.ID;
                }
                
                return _isControlContext.Value;
            }
        }

        protected int CurrentPlanningID
        {
            get
            {
                // Cached on first use. In control context the planning manager is asked for the
                // viewed employee's current planning; otherwise the application's current planning
                // is used.
                if (_currentPlanningID is null)
                {
                    _currentPlanningID = IsControlContext ? _activityService.PlanningManager.GetCurrentPlanningID(View.CurrentEmployee.ID) : ApplicationContext.Current.CurrentPlanningID;
                }
                
                return _currentPlanningID.Value;
            }
        }

        public bool CanViewCustomerDetails => _configurationService.Authorization.CanViewCustomerDetails();

        /// <summary>
        /// True if the user may update GPS info in general, or only where it is empty.
        /// </summary>
        public bool CanViewCustomerGpsInfo => 
            _configurationService.Authorization.CanUpdateCustomerGpsInfo() || 
            _configurationService.Authorization.CanUpdateCustomerEmptyGpsInfo();

        /// <summary>
        /// Read from settings on every access. It serves both as the distance limit for visits and
        /// as the desired GPS accuracy.
        /// </summary>
        private int GpsMaxDistance => ApplicationContext.Current.GetSetting<int>("GPSMaxDistance", false);

        /// <summary>
        /// Row whose visit is being tracked between StartGpsTrackingAsync and EndGpsTrackingAsync.
        /// The position handler writes the received position into it.
        /// </summary>
        private CustomerRowItem? CurrentTrackedCustomer { get; set; }
        #endregion

        #region Business methods
        /// <summary>
        /// Returns a ValidationResult plus two flags. isUnplanned is set when the visit falls on a
        /// day other than today and unplanned visits are allowed. forceExit is set when the device
        /// time check fails. The checks run in order, and each failing stage returns before the
        /// later ones.
        /// </summary>
        private ValidationResult CanStartVisit(CustomerRowItem customerItem, out bool isUnplanned, out bool forceExit)
        {
            isUnplanned = false;
            forceExit = false;

            // A failed time check is the only case that sets forceExit. PerformVisitAsync uses it
            // to set View.Result to OK.
            var result = _activityService.VerifyCurrentTime();
            if (!result.IsValid)
            {
                forceExit = true;
                return result;
            }

            var employeeDay = ApplicationContext.Current.CurrentEmployeeDay;
            // Visits require the current employee day to be a working day that is not closed.
            if (!employeeDay.IsWorkingDay() || employeeDay.IsClosed())
            {
                result.IsValid = false;
                result.Message = Resources.Customers_VisitsAllowedForWorkingDays;
                return result;
            }

            // Rules for visits on another day apply when unplanned visits are allowed but not on
            // any day. The only-forward permission then blocks earlier days, and the only-backward
            // permission blocks later days. Example: today is Wednesday, Monday is selected and
            // only-forward is granted, which gives VisitsNotAllowedBackward.
            var today = DayInfo.GetByDayOfWeek(DateTime.Today.DayOfWeek);
            if (_selectedDay != today)
            {
                if (_configurationService.Authorization.CanMakeUnplannedVisits() && !_configurationService.Authorization.CanMakeUnplannedVisitsAnyDay())
                {
                    if (_selectedDay < today)
                    {
                        if (_configurationService.Authorization.CanMakeUnplannedVisitsOnlyForward())
                        {
                            result.IsValid = false;
                            result.Message = Resources.Customers_VisitsNotAllowedBackward;
                        }
                    }
                    else
                    {
                        if (_configurationService.Authorization.CanMakeUnplannedVisitsOnlyBackward())
                        {
                            result.IsValid = false;
                            result.Message = Resources.Customers_VisitsNotAllowedForward;
                        }
                    }
                }

                // If the result is still valid, another day is allowed only as an unplanned visit.
                // Without that permission, the message says visits are allowed only today.
                if (result.IsValid)
                {
                    if (_configurationService.Authorization.CanMakeUnplannedVisits())
                    {
                        isUnplanned = true;
                    } 
                    else
                    {
                        result.IsValid = false;
                        result.Message = Resources.Customers_VisitsAllowedOnlyToday;
                    }
                }
            }

            if (!result.IsValid)
            {
                return result;
            }

            // A stored end time of the last visit that is later than now blocks a new visit, and
            // that end time is shown in the message.
            DateTime? lastVisitEndTime = _activityService.ActivityManager.GetLastVisitEndTime();
            if (lastVisitEndTime != null && DateTime.Compare(DateTime.Now, lastVisitEndTime.Value) < 0)
            {
                result.IsValid = false;
                result.Message = string.Format(Resources.Customers_InvalidVisitTime, lastVisitEndTime.Value.ToShortTimeString());
            }
            else
            {
                // When visit order is mandatory, every row with a lower planning position must
                // already be visited. The loop does not stop at the first miss, so the message
                // names the last unvisited earlier row in Items order.
                if (ApplicationContext.Current.GetSetting<bool>("VisitOrderIsMandatory", false))
                {
                    foreach (var skippedCustomer in Items.Where(x => x.PlanningPosition < customerItem.PlanningPosition))
                    {
                        if (!skippedCustomer.IsVisited)
                        {
                            result.IsValid = false;
                            result.Message = string.Format(Resources.Customers_VisitOrderMandatory, skippedCustomer.Name);
                        }
                    }
                }
            }

            return result;
        }

        public async Task PerformVisitAsync(CustomerRowItem customerItem)
        {
            bool isUnplanned;
            bool forceExit;
            var result = CanStartVisit(customerItem, out isUnplanned, out forceExit);
            if (!result.IsValid)
            {
                await View.ShowInfoAsync(result.Message);
                if (forceExit)
                    View.Result = ViewResult.OK;
                return;
            }

            // From here on the view is busy, and each early return below clears IsBusy before
            // leaving.
            View.IsBusy = true;
            bool shouldReloadCustomers = false;

            // Online sync before the visit runs only if it is enabled locally and the user answers
            // Yes. It also makes the list reload at the end of the visit.
            var useSyncOnline = LocalSettings.Instance.UseSyncOnline;
            if (useSyncOnline)
                useSyncOnline = await View.ShowYesNoQuestionAsync(Resources.Synchronization_GetInfoConfirmation, Resources.NavigationAction_SyncOnline) == ViewResult.Yes;
            if (useSyncOnline)
            {
                // Sync replaces the row's business object. A null result means the customer
                // disappeared and the list was already reloaded, so the visit is dropped.
                customerItem = await PerformSync("GetInfoForVisit", customerItem);
                if (customerItem is null)
                {
                    View.IsBusy = false;
                    return;
                }
                shouldReloadCustomers = true;
            }

            // GPS validation may block the visit, ask the user, or store the current position on
            // the row for later tracking.
            if (!await ValidateCustomerGpsInfo(customerItem))
            {
                View.IsBusy = false;
                return;
            }

            View.UpdateOverlayView(Resources.Customers_StartingVisit);

            //First we perform this, because for big sales, with high number of offers we use a lot of memory
            Device.Current.ReclaimMemory(true);

            // The mask is always Visited, plus UnplannedVisit when CanStartVisit reported another
            // day. An unplanned visit therefore gives Visited | UnplannedVisit.
            var mask = VisitedMask.Visited;
            
            if (isUnplanned)
            {
                mask |= VisitedMask.UnplannedVisit;
            }
            
            // In control context two planning records change. The logged-in user's control entry
            // gains the visit mask, and the viewed employee's entry is flagged SupervisorVisit and
            // saved. The visit is then started against the control planning id.
            if (IsControlContext)
            {
                // create control activity planning info if it does not exists
                var controlActivityPlanningInfo = CustomerPlanningInfo.GetOrCreatePlanningInfo(customerItem.ID, Convert.ToByte(_selectedDay.ID),
                    ApplicationContext.Current.CurrentPlanningID, ApplicationContext.Current.CurrentEmployeeInfo.ID, VisitedMask.UnplannedCustomerSelected, true);

                controlActivityPlanningInfo.VisitedMask |= mask;

                var customerPlanningInfo = CustomerPlanningInfo.GetPlanningInfo(customerItem.ID, Convert.ToByte(_selectedDay.ID), CurrentPlanningID);
                customerPlanningInfo.VisitedMask |= VisitedMask.SupervisorVisit; // indicate that this customer has been planned for control
                customerPlanningInfo = CustomerPlanningInfo.Save(customerPlanningInfo);

                customerItem.SetPlanningInfo(customerPlanningInfo, controlActivityPlanningInfo);

                await _activityService.StartCurrentVisitAsync(customerItem.ID, true, Convert.ToByte(_selectedDay.ID), controlActivityPlanningInfo.PlanningID, customerItem.GetVisitedMask(true));
            }
            else
            {
                // Outside control context, the row's own visit info is updated with the mask
                // before the visit starts on the employee's planning.
                customerItem.UpdateVisitInfo(mask, 0);
                await _activityService.StartCurrentVisitAsync(customerItem.ID, false, Convert.ToByte(_selectedDay.ID), CurrentPlanningID, customerItem.GetVisitedMask(false));
            }

            // Tracking starts after the visit has started. It is skipped inside the method if
            // validation already stored a valid position.
            await StartGpsTrackingAsync(customerItem);

            // The control result is created on a worker thread once the visit exists, because
            // StartControl reads the current visit id.
            if (IsControlContext)
                await Task.Run(StartControl);

            await View.HideOverlayViewAsync();

            // The customer screen opens in visit context and is awaited, so the visit ends only
            // after the screen closes.
            using (var customerView = GetView<ICustomerInfoView>())
            {
                customerView.SelectedCustomer = customerItem;
                customerView.NavigationContext = NavigationContext.Visit;
                // Control context and one client check open questionnaires first; all other cases
                // open sales potential.
                customerView.DefaultNavigationItemName = IsControlContext || Business.Common.TaltedexClients.IsFenrevan ? "FillQuestionnaires" : "SalesPotential";
                customerView.CurrentEmployeeID = View.CurrentEmployee.ID;
                await View.DisplayPresentationViewAsync(customerView, PredefinedButtons.Close);
            }

            // shouldReloadCustomers passes the pre-visit sync into EndVisitAsync as forceReload.
            await EndVisitAsync(customerItem, shouldReloadCustomers);

            View.IsBusy = false;
        }

        public async Task EndVisitAsync(int customerId)
        {
            // Public entry point for ending a visit by customer id. It does nothing when the id is
            // not in the current Items, and it never forces a reload.
            var customerItem = Items.GetByID(customerId);
            if (customerItem != null)
                await EndVisitAsync(customerItem, false);
        }

        private async Task EndVisitAsync(CustomerRowItem customerItem, bool forceReload)
        {
            bool shouldReloadCustomers = forceReload;
            // Next-visit planning is offered only outside control context, and only when the
            // setting asks for it at the end of a visit.
            if (!IsControlContext && ApplicationContext.Current.GetSetting<PlanNextVisit>("PlanNextVisit", false) == PlanNextVisit.EndOfVisit)
            {
                using (var nextVisitView = GetView<INextVisitView>())
                {
                    nextVisitView.CurrentVisit = ApplicationContext.Current.CurrentVisit;
                    await View.DisplayPresentationViewAsync(nextVisitView, (PredefinedButtons.Save | PredefinedButtons.Close), PresentationMode.Default);
                }
            }

            // The visit is ended first, and then the row's last-visit info and the footer are
            // refreshed.
            _activityService.EndCurrentVisit();

            customerItem.SetLastVisitInfo(CustomerLastVisitInfo.GetByID(customerItem.ID));
            UpdateFooter();

            await EndGpsTrackingAsync(customerItem);

            // Receipts are exported and a database backup is made after every visit, before any
            // sync.
            _operationService.ExportTracedReceipts();
            _configurationService.DatabaseManager.CreateBackup();

            // A MaxUnsyncVisits value of 0 or less disables forced sync. Example: with a limit of
            // 3 and 3 unsynchronized visits, a full sync runs with an empty operation name, then a
            // picture sync if photos remain, and then a reload.
            int maxUnsyncVisits = ApplicationContext.Current.GetSetting<int>("MaxUnsyncVisits", false);
            if (maxUnsyncVisits > 0 && _activityService.ActivityManager.GetUnsynchronizedVisitsCount() >= maxUnsyncVisits)
            {
                await PerformSync(string.Empty, customerItem);
                if (_operationService.PictureManager.HasPhotosToSend())
                {
                    await PerformSync("SendPictures", customerItem);
                }
                shouldReloadCustomers = true;
            }
            else
            {
                //ask if we wish to sync now
                var useSyncOnline = LocalSettings.Instance.UseSyncOnline;
                // Otherwise the user may choose to send the visit now. A null row after this sync
                // means the customer no longer exists, and PerformSync has already reloaded the
                // list.
                if (useSyncOnline)
                {
                    var syncNow = await View.ShowYesNoQuestionAsync(Resources.Synchronization_SendInfoConfirmation, Resources.NavigationAction_SyncOnline);

                    useSyncOnline = (ViewResult.Yes == syncNow);
                }

                if (useSyncOnline)
                {
                    customerItem = await PerformSync("PutInfoForVisit", customerItem);

                    if (customerItem is null)
                    {
                        return;
                    }

                    shouldReloadCustomers = true;
                }
            }

            // A reload rebuilds Items, so the row is looked up again by id and selected. Without a
            // reload, only the order and sale flags are refreshed on the existing row.
            if (shouldReloadCustomers)
            {
                View.UpdateOverlayView(Resources.CommonTexts_Loading);

                await LoadListDataAsync();

                customerItem = Items.GetByID(customerItem.ID);
                View.SetActiveItem(customerItem);

                await View.HideOverlayViewAsync();
            }
            else
            {
                //update
                customerItem.HasOrdersTaken = _operationService.OrderManager.HasTodayOrdersTaken(customerItem.ID);
                customerItem.HasSalesTaken = _operationService.SaleManager.HasTodaySalesTaken(customerItem.ID);
                customerItem.Refetch();
            }
        }

        /// <summary>
        /// Shows the sync screen for one operation, then replaces the row's business object with
        /// the copy read back by LUID. When the customer no longer exists, it tells the user,
        /// reloads the list and returns null.
        /// </summary>
        private async Task<CustomerRowItem?> PerformSync(string operation, CustomerRowItem customerItem)
        {
            // The LUID is handed over through the configuration service and read back after the
            // sync screen closes. It is then reset to -1 so later syncs do not reuse it.
            _configurationService.SyncCustomerLUID = customerItem.BusinessObject.LUID; //pass local id to sync, so we can highlight it
            // The name is captured before the sync so the missing-customer message can still show
            // it.
            string customerName = customerItem.Name;

            using (var syncView = GetView<ISynchronizationView>())
            {
                syncView.SyncOperation = operation;
                // The sync starts by itself when the screen opens, and Cancel is the only button
                // offered.
                syncView.AutoStartSync = true;

                var presentationMode = PresentationMode.Default;
                await View.DisplayPresentationViewAsync(syncView, PredefinedButtons.Cancel, presentationMode);
            }

            View.UpdateOverlayView(Resources.CommonTexts_Loading);

            var customer = Customer.GetByLUID(_configurationService.SyncCustomerLUID);
            _configurationService.SyncCustomerLUID = -1;
            if (customer == null)
            {
                await View.ShowInfoAsync(string.Format(Resources.Customers_MissingCustomerAfterSync, customerName));

                await LoadListDataAsync();

                return null;
            }

            // Matched in the current Items by the LUID handed to sync, which their rows still carry
            // when sync gave the customer a new one. The short delay that follows lets the list
            // settle before the caller uses the row.
            var item = Items.FirstOrDefault(x => x.BusinessObject.LUID == customerItem.BusinessObject.LUID);
            item.BusinessObject = customer;

            await Task.Delay(200);

            return item;
        }

        public async Task ShowCustomerDetailsAsync(CustomerRowItem? customerItem)
        {
            using (var customerDetailView = GetView<ICustomerDetailView>())
            {
                // Add mode is used when no row is given, with EntityID set to -1. Save is offered
                // only with update permission; otherwise there is just Cancel.
                customerDetailView.AllowAddNew = customerItem == null;
                customerDetailView.AllowUpdate = _configurationService.Authorization.CanUpdateCustomerDetails();
                customerDetailView.EntityID = customerItem?.ID ?? -1;
                customerDetailView.MetadataType = EntityMetadataType.Customer;
                
                var buttons = PredefinedButtons.Cancel;
                if (customerDetailView.AllowUpdate)
                    buttons |= PredefinedButtons.Save;
                
                await View.DisplayPresentationViewAsync(customerDetailView, buttons);

                // Only a Yes saving result changes the list. The saved entity is taken from the
                // detail presenter.
                if (customerDetailView.SavingResult == ViewResult.Yes)
                {
                    var customerDetailPresenter = (CustomerDetailPresenter)customerDetailView.Presenter;
                    var customer = ((IEntityDetailPresenter)customerDetailPresenter).Entity as Customer;

                    //Customer was inserted
                    if (customerItem == null)
                    {
                        if (customer != null)
                        {
                            //append just created item
                            customerItem = new CustomerRowItem(customer);

                            // A new customer is planned for the selected day on the logged-in
                            // user's current planning with SelectedForVisit. It is then added,
                            // selected and counted without reloading the list.
                            var planningInfo = CustomerPlanningInfo.GetOrCreatePlanningInfo(customer.ID, Convert.ToByte(_selectedDay.ID), ApplicationContext.Current.CurrentPlanningID, ApplicationContext.Current.CurrentEmployeeInfo.ID, VisitedMask.SelectedForVisit, true);
                            customerItem.SetPlanningInfo(planningInfo, null);
                            customerItem.ImagePath = _operationService.PictureManager.GetThumbnailPath(customer);
                            Items.Add(customerItem);
                            View.SetActiveItem(customerItem);
                            UpdateFooter();
                        }
                    }
                    //Customer was updated
                    else
                    {
                        // save selected customer because LoadListDataAsync() will reset it if it was changed during edit
                        var selectedCustomer = View.GetActiveItem() as CustomerRowItem;

                        //this can happen, when Company settings was changed
                        //...for ex. when someone changed region and it can affect other customers
                        if (customerDetailPresenter.OtherAffectedCustomers > 0)
                        {
                            // When the save affected other customers, the whole list is reloaded
                            // and the previous selection is restored by id.
                            await LoadListDataAsync();

                            //restore selection
                            if (selectedCustomer != null)
                            {
                                View.SetActiveItem(Items.FirstOrDefault(x => x.ID == selectedCustomer.ID));
                            }
                        }
                        else
                        {
                            // Otherwise the active row gets the saved object, and the edited row
                            // gets a new thumbnail and a refetch.
                            if (selectedCustomer != null)
                            {
                                //...sync selected customer.businessobject with the saved one
                                selectedCustomer.BusinessObject = customer;
                                customerItem.ImagePath = _operationService.PictureManager.GetThumbnailPath(customer);
                                customerItem.Refetch();
                            }
                        }
                    }
                }
            }
        }

        public async Task ShowGpsInfoAsync(CustomerRowItem customerItem)
        {
            try
            {
                // Errors from the GPS screen are passed to the view's exception handler instead of
                // being thrown further.
                using (var gpsInfoView = GetView<IGeolocationView>())
                {
                    gpsInfoView.SelectedCustomer = customerItem;
                    // The location may be updated with full GPS permission, or with the empty-only
                    // permission when the customer has no GPS info.
                    gpsInfoView.AllowUpdateLocation = _configurationService.Authorization.CanUpdateCustomerGpsInfo() || 
                        (customerItem.HasEmptyGpsInfo && _configurationService.Authorization.CanUpdateCustomerEmptyGpsInfo());

                    await View.DisplayPresentationViewAsync(gpsInfoView, PredefinedButtons.Cancel);
                    // On save, the row takes the business object that was edited in the GPS
                    // screen.
                    if (gpsInfoView.SavingResult == ViewResult.Yes)
                    {
                        customerItem.BusinessObject = gpsInfoView.SelectedCustomer.BusinessObject;
                        customerItem.Refetch();
                    }
                }
            }
            catch (Exception ex)
            {
                await View.HandleExceptionAsync(ex);
            }
        }

        public async Task ShowCustomerInfoAsync(CustomerRowItem customerItem)
        {
            // Customer expressions are prepared for this id before the info screen opens.
            _configurationService.ExpressionManager.PrepareCustomerExpressions(customerItem.ID);
            using (var customerView = GetView<ICustomerInfoView>())
            {
                customerView.SelectedCustomer = customerItem;
                customerView.NavigationContext = NavigationContext.Customer;
                await View.DisplayPresentationViewAsync(customerView, PredefinedButtons.Close);
            }
        }

        private async Task ChooseCustomersAsync()
        {
            using (var chooseCustomersView = GetView<IChooseCustomersView>())
            {
                chooseCustomersView.CurrentEmployee = View.CurrentEmployee;
                // The chooser gets the viewed employee and the selected day. On OK, each chosen id
                // becomes a new row.
                chooseCustomersView.PlanningDay = _selectedDay;
                chooseCustomersView.SelectionMode = SelectionMode.Multiple;

                var result = await View.DisplayPresentationViewAsync(chooseCustomersView, (PredefinedButtons.OK | PredefinedButtons.Cancel));
                if (result == ViewResult.OK)
                {
                    CustomerRowItem firstSelectedItem = null;
                    // List notifications are suspended while rows are added and resumed
                    // afterwards.
                    Items.SuspendListChangedNotifications();
                    foreach (int id in ((ChooseCustomersPresenter)chooseCustomersView.Presenter).SelectedCustomerIDs)
                    {
                        CustomerRowItem item = new CustomerRowItem(Customer.GetByID(id));
                        item.SetLastVisitInfo(CustomerLastVisitInfo.GetByID(id));
                        // Each chosen customer gets planning for the viewed employee with
                        // UnplannedCustomerSelected. In control context it also gets a control
                        // entry for the logged-in user.
                        CustomerPlanningInfo planningInfo = CustomerPlanningInfo.GetOrCreatePlanningInfo(id, Convert.ToByte(_selectedDay.ID), CurrentPlanningID, View.CurrentEmployee.ID, VisitedMask.UnplannedCustomerSelected, true);
                        CustomerPlanningInfo? controlPlanningInfo = !IsControlContext ? null : CustomerPlanningInfo.GetOrCreatePlanningInfo(id, Convert.ToByte(_selectedDay.ID), ApplicationContext.Current.CurrentPlanningID, ApplicationContext.Current.CurrentEmployeeInfo.ID, VisitedMask.UnplannedCustomerSelected, true);
                        item.SetPlanningInfo(planningInfo, controlPlanningInfo);
                        item.ImagePath = _operationService.PictureManager.GetThumbnailPath(item.BusinessObject);
                        item.HasOffers = _customersWithOffers != null && _customersWithOffers.Contains(id);
                        Items.Add(item);
                        if (firstSelectedItem == null)
                        {
                            firstSelectedItem = item;
                        }
                    }
                    Items.ResumeListChangedNotifications();

                    UpdateFooter();

                    // The first chosen row becomes the active row; if nothing was chosen, the
                    // selection is left as it was.
                    if (firstSelectedItem != null)
                    {
                        View.SetActiveItem(firstSelectedItem);
                    }
                }
            }
        }

        public async Task ShowCustomersMapAsync()
        {
            // A selected day is required. The map gets the day id and the ids of the current
            // Items.
            if (_selectedDay == null)
                return;

            using (var customersMapView = GetView<ICustomersMapView>())
            {
                customersMapView.DayID = Convert.ToByte(_selectedDay.ID);
                customersMapView.CustomersIDs = Items.Select(customer => customer.ID).ToList();
                await View.DisplayPresentationViewAsync(customersMapView, PredefinedButtons.Cancel);
            }
        }

        private async Task ShowUnvisitedCustomersAsync()
        {
            using (var unvisitedCustomersView = GetView<IUnvisitedCustomersView>())
            {
                await View.DisplayPresentationViewAsync(unvisitedCustomersView, PredefinedButtons.Cancel);
            }
        }

        private async Task<bool> ValidateCustomerGpsInfo(CustomerRowItem customerItem)
        {
            bool isValid = true;
            // Validation applies only when GPS is usable and tracking is on; otherwise the visit
            // is allowed with isValid still true. Location permission is requested before anything
            // else.
            if (_configurationService.IsGpsUsable)
            {
                var trackingMode = ApplicationContext.Current.GetSetting<GpsTrackingMode>("GPSTracking", false);
                if (trackingMode != GpsTrackingMode.None)
                {
                    await PermissionsService.Current.TryAquirePermissionAsync(Permission.Location);

                    // Visited customers pass without a position check. Customers with no stored
                    // coordinates are skipped because no distance can be computed.
                    if (customerItem.IsVisited)
                    {
                        // Always - valid for visited customers
                        customerItem.IsCurrentVisitPositionValidated = true;
                    }
                    else if (!customerItem.HasEmptyGpsInfo) // skip for customers with empty gps info
                    {
                        var validationMode = ApplicationContext.Current.GetSetting<GpsVisitValidationMode>("GPSVisitValidation", false);
                        if (validationMode != GpsVisitValidationMode.None)
                        {
                            GpsPosition? currentPosition = null;

                            // If device GPS is off and the setting requires it, a warning blocks
                            // the visit without any attempt to read a position.
                            if (!_geolocationService.IsEnabled && ApplicationContext.Current.GetSetting<bool>("GPSMustBeEnabled", false))
                            {
                                await View.ShowWarningAsync(Resources.Customers_GpsDisabledWarning);
                                isValid = false;
                            }

                            if (isValid)
                            {
                                // Silent tracking shows a generic wait text while the position is
                                // read.
                                View.UpdateOverlayView(trackingMode == GpsTrackingMode.Silent ? Resources.CommonTexts_PleaseWait : Resources.Geolocation_DiscoveringCurrentLocation);
                                currentPosition = await DiscoverCurrentPosition();
                                await View.HideOverlayViewAsync();

                                if (currentPosition is not null)
                                {
                                    var distance = ComputeDistanceFromCustomer(customerItem, currentPosition);

                                    // Beyond GpsMaxDistance, Warning mode only warns and Error
                                    // mode blocks the visit. Other modes do nothing here.
                                    if (distance > GpsMaxDistance)
                                    {
                                        switch (validationMode)
                                        {
                                            case GpsVisitValidationMode.Warning:
                                                await View.ShowWarningAsync(string.Format(Resources.Customers_GpsVisitValidationWarning, Utilities.FormatDistance(distance), Utilities.FormatDistance(GpsMaxDistance)));
                                                break;
                                            case GpsVisitValidationMode.Error:
                                                await View.ShowWarningAsync(string.Format(Resources.Customers_GpsVisitValidationError, Utilities.FormatDistance(distance), Utilities.FormatDistance(GpsMaxDistance)), Resources.Geolocation_Block);
                                                isValid = false;
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    // When no position was read, the user decides: No blocks the
                                    // visit, and Yes continues without a position.
                                    if (await View.ShowYesNoQuestionAsync(Resources.Customers_NoGpsVisitConfirmation) == ViewResult.No)
                                    {
                                        isValid = false;
                                    }
                                }
                            }

                            // The position is kept only if the visit is allowed. The validated
                            // flag records whether a position was read at all, which lets
                            // EndGpsTrackingAsync skip a second distance check.
                            customerItem.CurrentVisitPosition = isValid ? currentPosition : null;
                            customerItem.IsCurrentVisitPositionValidated = currentPosition is not null;
                        }
                    }
                }
            }
            return isValid;
        }

        private decimal ComputeDistanceFromCustomer(CustomerRowItem customerItem, GpsPosition position)
        {
            // Distance needs stored coordinates and a valid fix. Callers check HasEmptyGpsInfo
            // first, and any other case throws BugCheckException.
            if (customerItem.HasEmptyGpsInfo || position is null || position.IsValid is false)
            {
                throw new BugCheckException("Cannot compute distance from customer!");
            }

            var customerPosition = customerItem.BusinessObject.Address.Coordinate2D;

            // A missing address accuracy counts as 0, and a NaN fix accuracy counts as zero.
            decimal accuracy = (decimal)(customerItem.BusinessObject.Address.GPSAccuracy ?? 0) +
                (double.IsNaN(position.Accuracy) ? decimal.Zero : (decimal)position.Accuracy);
            
            var distance = GpsPoint.ComputeDistance(customerPosition, position);
            
            // The combined accuracy of the stored address and the current fix is subtracted as a
            // tolerance, never going below zero. Example: distance 120, address accuracy
            // 30 and fix accuracy 20 give 70. A distance of 40 with the same accuracy of 50 is
            // returned as 0, not -10.
            return distance < accuracy ? 0 : distance - accuracy;
        }

        private void StartControl()
        {
            // Looks up the viewed employee's control with status 3. A control result is added for
            // the current visit only if none exists yet, so each visit gets at most one.
            var activeControl = Control.GetByEmployeeIDAndStatus(View.CurrentEmployee.ID, 3);
            if (activeControl != null && ControlResult.GetByControlIDAndVisitID(activeControl.ID, ApplicationContext.Current.CurrentVisit.ID) == null)
            {
                var result = ControlResult.CreateNew();
                result.VisitID = ApplicationContext.Current.CurrentVisit.ID;
                result.CustomerID = ApplicationContext.Current.CurrentVisit.CustomerID;
                result.EmployeeID = View.CurrentEmployee.ID;
                result.SetParent(activeControl);

                ControlResult.Save(result);
            }
        }

        private async Task StartGpsTrackingAsync(CustomerRowItem customerItem)
        {
            // A valid position already stored by ValidateCustomerGpsInfo makes tracking
            // unnecessary.
            if (customerItem.CurrentVisitPosition is not null && customerItem.CurrentVisitPosition.IsValid)
                return;

            if (_configurationService.IsGpsUsable)
            {
                var trackingMode = ApplicationContext.Current.GetSetting<GpsTrackingMode>("GPSTracking", false);
                if (trackingMode != GpsTrackingMode.None) // Any tracking mode can be selected
                {
                    // Listening starts only when GPS is both available and enabled. The row is
                    // recorded first so the handler knows where to write.
                    if (_geolocationService.IsAvailable && _geolocationService.IsEnabled)
                    {
                        CurrentTrackedCustomer = customerItem;
                        // Desired accuracy is set to the same limit that is used for distance
                        // checks.
                        _geolocationService.DesiredAccuracy = GpsMaxDistance;
                        _geolocationService.PositionChanged += OnGeolocationServicePositionChanged;
                        await _geolocationService.StartListeningAsync(1000, 1.0d, false);
                    }
                }
            }
        }

        private void StopGpsTracking()
        {
            // Only a service that is listening is stopped and unsubscribed, so a second call finds
            // it not listening and does nothing.
            if (_geolocationService.IsListening)
            {
                _geolocationService.StopListening();
                _geolocationService.PositionChanged -= OnGeolocationServicePositionChanged;
            }
        }

        private async Task EndGpsTrackingAsync(CustomerRowItem customerItem)
        {
            // The tracked row must be the row whose visit is ending, or no row at all.
            if (CurrentTrackedCustomer is not null && CurrentTrackedCustomer != customerItem)
            {
                // This should not happen
                throw new BugCheckException();
            }

            // Tracking stops before the collected position is used.
            StopGpsTracking();

            var trackingMode = ApplicationContext.Current.GetSetting<GpsTrackingMode>("GPSTracking", false);

            if (customerItem.CurrentVisitPosition is not null && customerItem.CurrentVisitPosition.IsValid)
            {
                if (ApplicationContext.Current.GetSetting<GpsVisitValidationMode>("GPSVisitValidation", false) != GpsVisitValidationMode.None)
                {
                    // Distance is checked here only for positions that were not already checked at
                    // visit start, and only when the customer has coordinates. Being too far away
                    // only produces a warning.
                    if (!customerItem.IsCurrentVisitPositionValidated && !customerItem.HasEmptyGpsInfo)
                    {
                        var distance = ComputeDistanceFromCustomer(customerItem, customerItem.CurrentVisitPosition);
                        if (distance > GpsMaxDistance)
                        {
                            await View.ShowWarningAsync(string.Format(Resources.Customers_VisitDoneFarther, Utilities.FormatDistance(distance)));
                        }
                    }
                }

                // Update position info
                var hasValidAccuracy = customerItem.CurrentVisitPosition.ValidateAccuracy(GpsMaxDistance);

                // The last visit location is stored only when the position's accuracy is within
                // GpsMaxDistance. Notify mode also tells the user whether the reading was
                // accurate.
                if (trackingMode == GpsTrackingMode.Notify)
                {
                    // Display gps info
                    var geolocationInfo = new GeolocationInfoRowItem(GeolocationInfo.CreateFrom(customerItem.CurrentVisitPosition));
                    var infoBuilder = new System.Text.StringBuilder();

                    infoBuilder.AppendLine(hasValidAccuracy ? 
                        string.Format(Resources.Customers_VisitGpsInfoRead, customerItem.Name) : 
                        string.Format(Resources.Customers_VisitGpsInfoInaccurate, geolocationInfo.Accuracy, Utilities.FormatDistance(GpsMaxDistance)));
                    infoBuilder.AppendLine();
                    infoBuilder.AppendLine(geolocationInfo.AsText());

                    await View.ShowInfoAsync(infoBuilder.ToString());
                }

                if (hasValidAccuracy)
                {
                    _activityService.ActivityManager.UpdateLastVisitLocation(customerItem.ID, customerItem.CurrentVisitPosition);
                }
            }
            else if (trackingMode == GpsTrackingMode.Notify)
            {
                // In Notify mode, the user is told when no position was read.
                await View.ShowInfoAsync(Resources.Customers_VisitGpsInfoNotRead);
            }

            // The position state is cleared so the next visit starts fresh.
            customerItem.CurrentVisitPosition = null;
            customerItem.IsCurrentVisitPositionValidated = false;

            CurrentTrackedCustomer = null;
        }

        /// <summary>
        /// Returns null when GPS is unavailable, the read times out or an error occurs. Exceptions
        /// are logged, not thrown.
        /// </summary>
        private async Task<GpsPosition?> DiscoverCurrentPosition()
        {
            GpsPosition? position = null;
            try
            {
                if (_geolocationService.IsAvailable)
                {
                    _geolocationService.DesiredAccuracy = GpsMaxDistance;
                    // The timeout setting is in seconds, so a value of 30 becomes 30000 ms.
                    var timeoutMs = (int)TimeSpan.FromSeconds(ApplicationContext.Current.GetSetting<int>("GPSVisitValidationTimeout", false)).TotalMilliseconds;
                    position = await _geolocationService.GetPositionAsync(timeoutMs, false);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occured while trying to discover current position");
            }
            return position;
        }

        /// <summary>
        /// Takes the first reported position for the tracked row and then stops tracking, so each
        /// visit records one position.
        /// </summary>
        private void OnGeolocationServicePositionChanged(object? sender, GpsPositionChangedEventArgs? e)
        {
            Log.Info("Location changed: {0}", e.Position);
            CurrentTrackedCustomer.CurrentVisitPosition = e.Position;
            StopGpsTracking();
        }
        #endregion
    }
}
