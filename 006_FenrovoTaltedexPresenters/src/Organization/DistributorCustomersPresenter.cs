/*
 * Lists distributor customers filtered by distributor, mapped state and search text, and lets the
 * user map the checked rows to a new customer or an existing one, or unmap them. ConfigureView
 * adds the three navigation actions. OnBeginLoadViewDataAsync creates the filter data, subscribes
 * to its changes and resets the selection. OnUnloadData unsubscribes and disposes it. The
 * selected-ID list is shared by every step: row toggles fill it, row creation reads it to restore
 * checkmarks, each mapping save passes it to the organization manager, and it is cleared after
 * every save and whenever the mapped filter flips.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Organization
{
    /// <summary>
    /// Presenter for distributor customers list
    /// </summary>
    public class DistributorCustomersPresenter : ListPresenter<DistributorCustomer, DistributorCustomerRowItem, IDistributorCustomersView>
    {
        #region Fields

        /// <summary>
        /// Supplies the distributor list for the filter and the list connector, and persists
        /// mappings through SaveMappings.
        /// </summary>
        private readonly IOrganizationManager _organizationManager;
        /// <summary>
        /// Filled and emptied by ValidateCustomerSelectionAsync and read by CreateRowItem so
        /// checkmarks survive row recreation. It is passed to SaveMappings as the set of rows to
        /// map, and cleared after each save and on load.
        /// </summary>
        private readonly List<int> _selectedCustomerIDs = new List<int>();

        /// <summary>
        /// Null until OnBeginLoadViewDataAsync runs and nulled again in OnUnloadData.
        /// CreateConnector, PerformActionAsync and OnFilterDataChanged dereference it, so they
        /// depend on loading having begun.
        /// </summary>
        private DistributorCustomersFilterData _filterData;

        /// <summary>
        /// Action names matched by the switch in PerformActionAsync and looked up again in
        /// OnFilterDataChanged to retitle the actions.
        /// </summary>
        public const string NavigationActionMapNewCustomer = "MapNewCustomer";
        public const string NavigationActionMapChooseCustomer = "MapChooseCustomer";
        public const string NavigationActionUnmapCustomer = "UnmapCustomer";

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="organizationManager">Organization manager</param>
        public DistributorCustomersPresenter(IOrganizationManager organizationManager)
        {
            _organizationManager = organizationManager;
        }

        #endregion Constructors

        #region Overriden methods

        /// <summary>
        /// Configures the view
        /// </summary>
        public override void ConfigureView()
        {
            View.Title = Resources.NavigationItem_DistributorCustomers;
            View.DelayLoad = true;

            // The unmap action starts hidden because the mapped filter starts off;
            // OnFilterDataChanged shows it only while IsMapped is true.
            View.AddNavigationActions(new[]
                                      {
                                          new NavigationAction(NavigationActionMapNewCustomer, Resources.DistributorCustomers_NewCustomer, Resources.DistributorCustomers_NewCustomerDescription, "ActionNewCustomer"),
                                          new NavigationAction(NavigationActionMapChooseCustomer, Resources.DistributorCustomers_ChooseCustomers, Resources.DistributorCustomers_ChooseCustomersDescription, "ActionChooseCustomers"),
                                          new NavigationAction(NavigationActionUnmapCustomer, Resources.DistributorCustomers_UnmapCustomer, Resources.DistributorCustomers_UnmapCustomerDescription, "ActionDeleteContact")
                                          {
                                              Visible = false
                                          }
                                      });
        }

        /// <summary>
        /// Provides additional operations to start loading view data
        /// </summary>
        protected override Task OnBeginLoadViewDataAsync()
        {
            // A fresh filter object is created on every load, so its FilterChanged subscription
            // must be removed in OnUnloadData before disposal.
            _filterData = new DistributorCustomersFilterData();
            _filterData.FilterChanged += OnFilterDataChanged;

            // The descriptors bind by property name to DistributorID and IsMapped on the filter
            // data; the combo box uses each distributor's ID as the value and Name as the text.
            View.AddFilter(new DetailComboBoxItemDescriptor(Resources.DistributorCustomers_Distributor, "DistributorID", "ID", "Name", _organizationManager.GetDistributorsForMapping()));
            View.AddFilter(new DetailCheckBoxItemDescriptor(Resources.DistributorCustomers_Mapped, "IsMapped"));

            View.FiltersDataSource = _filterData;
            // The search hint follows the same SearchCustomersByAddress setting that
            // CreateConnector passes to the query, so the hint matches what is actually searched.
            View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced), LocalSettings.Instance.SearchCustomersByAddress ? Resources.Customers_SearchByNameOrAddress : Resources.Customers_SearchByName);

            // Drops IDs left over from a previous load so no stale row is mapped by mistake.
            _selectedCustomerIDs.Clear();
            View.UpdateCustomersSelectionText(0);

            return base.OnBeginLoadViewDataAsync();
        }

        /// <summary>
        /// Creates connector for current view
        /// </summary>
        /// <returns>New instance of connector</returns>
        protected override BusinessObjectConnector<DistributorCustomer> CreateConnector()
        {
            // Rebuilt on each list load, so a change to the distributor, the mapped flag or the
            // search bar text takes effect on the next reload.
            return _organizationManager.GetDistributorCustomers(_filterData.DistributorID, _filterData.IsMapped, View.SearchBarText, LocalSettings.Instance.SearchCustomersByAddress);
        }

        /// <summary>
        /// Creates a row item for the specified source
        /// </summary>
        /// <param name="source">Source for row item</param>
        /// <returns>A new instance of row item initialized with the businessObject</returns>
        protected override DistributorCustomerRowItem CreateRowItem(DistributorCustomer source)
        {
            var rowItem = base.CreateRowItem(source);
            // Restores the checkmark for rows recreated after a reload. The lookup is skipped when
            // nothing is selected, which leaves the row's default Selected value.
            if (rowItem != null && !SelectedCustomerIDs.IsNullOrEmpty())
                rowItem.Selected = SelectedCustomerIDs.Contains(rowItem.ID);

            return rowItem;
        }

        /// <summary>
        /// Formats the list footer using specified item count
        /// </summary>
        protected override string FormatFooter(long count)
        {
            // Produces the footer count with the singular or plural customer word chosen by count.
            return Utilities.FormatCount(count, Resources.CommonTexts_Customer,
                                                 Resources.CommonTexts_CustomerPlural, false);
        }

        /// <summary>
        /// 	<para>Provides performing additional operations when <see cref="P:Fenrovo.CompactFramework.Presentation.IPresenter.Entity" /> is in an unloaded state. For example, closing opened resources or connections.</para>
        /// </summary>
        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            // The null check covers an unload when loading never began or a repeated unload.
            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }
            
            // Detaches the view from the filter object that was just disposed.
            View.FiltersDataSource = null;
        }

        /// <summary>
        /// Synchronizes the view with the entity
        /// </summary>
        public override void RebindData()
        {
            base.RebindData();
            // Reattaches the filter data to the view after the base rebind.
            View.FiltersDataSource = _filterData;
        }

        /// <summary>
        /// Performs an asynchronous action of the specified navigation item
        /// </summary>
        /// <param name="action">Action to be performed</param>
        /// <returns>Task which can be awaited to obtain result of the operation</returns>
        public override async Task PerformActionAsync(NavigationAction action)
        {
            // Every action first refuses an empty selection. When the list shows already mapped
            // rows, the two map actions ask for remap confirmation.
            switch (action.Name)
            {
                // Needs exactly one selected row. For example, with two rows checked the user only
                // sees the select-only-one notice and nothing is saved.
                case NavigationActionMapNewCustomer:
                    if (_selectedCustomerIDs.Count == 0)
                        await View.ShowNotificationAsync(Resources.DistributorCustomers_ShouldSelectAtLeastOne);
                    else if (_selectedCustomerIDs.Count > 1)
                        await View.ShowNotificationAsync(Resources.DistributorCustomers_ShouldSelectOnlyOne);
                    else if (_filterData.IsMapped)
                    {
                        if (await View.ShowYesNoQuestionAsync(Resources.DistributorCustomers_ConfirmRemap) == ViewResult.Yes)
                            await CreateCustomerAsync(DistributorCustomer.GetByID(_selectedCustomerIDs.FirstOrDefault()));
                    }
                    else
                        await CreateCustomerAsync(DistributorCustomer.GetByID(_selectedCustomerIDs.FirstOrDefault()));
                    break;
                // Several selected distributor customers are allowed here, and all are mapped to
                // the one customer chosen in ChooseCustomerAsync.
                case NavigationActionMapChooseCustomer:
                    if (_selectedCustomerIDs.Count == 0)
                        await View.ShowNotificationAsync(Resources.DistributorCustomers_ShouldSelectAtLeastOne);
                    else if (_filterData.IsMapped)
                    {
                        if (await View.ShowYesNoQuestionAsync(Resources.DistributorCustomers_ConfirmRemap) == ViewResult.Yes)
                            await ChooseCustomerAsync();
                    }
                    else
                        await ChooseCustomerAsync();
                    break;
                // Unmapping always asks for confirmation, whatever the filter state.
                case NavigationActionUnmapCustomer:
                    if (_selectedCustomerIDs.Count == 0)
                        await View.ShowNotificationAsync(Resources.DistributorCustomers_ShouldSelectAtLeastOne);
                    else if (await View.ShowYesNoQuestionAsync(Resources.DistributorCustomers_ConfirmUnmap) == ViewResult.Yes)
                        await UnmapCustomersAsync();
                    break;
            }
        }
        
        #endregion Overriden methods

        #region Methods

        /// <summary>
        /// Handle filter data changed
        /// </summary>
        private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
        {
            // Drops the change when the view lock cannot be taken. Because this return comes
            // before the try, ReleaseViewLock runs only after a successful acquisition.
            if (!AquireViewLock(true)) return;

            // Only the mapped toggle retitles the actions and resets the selection; a distributor
            // change just reloads the list.
            if (e.PropertyName == "IsMapped")
            {
                // Notifications are suppressed while several action properties change and are
                // re-enabled afterwards.
                View.SuppressNavigationActionsChangeNotifications = true;

                View.GetNavigationAction(NavigationActionMapNewCustomer).Text = _filterData.IsMapped ?
                                                                                    Resources.DistributorCustomers_RemapNewCustomer : Resources.DistributorCustomers_NewCustomer;
                View.GetNavigationAction(NavigationActionMapNewCustomer).Description = _filterData.IsMapped ?
                                                                                            Resources.DistributorCustomers_RemapNewCustomerDescription : Resources.DistributorCustomers_NewCustomerDescription;

                View.GetNavigationAction(NavigationActionMapChooseCustomer).Text = _filterData.IsMapped ?
                                                                                    Resources.DistributorCustomers_RechooseCustomers : Resources.DistributorCustomers_ChooseCustomers;
                View.GetNavigationAction(NavigationActionMapChooseCustomer).Description = _filterData.IsMapped ?
                                                                                            Resources.DistributorCustomers_RechooseCustomersDescription : Resources.DistributorCustomers_ChooseCustomersDescription;

                // Unmapping makes sense only for rows that already have a mapping, so the action
                // is visible only while showing mapped rows.
                View.GetNavigationAction(NavigationActionUnmapCustomer).Visible = _filterData.IsMapped;

                View.SuppressNavigationActionsChangeNotifications = false;

                // The list switches between mapped and unmapped rows, so earlier checks no longer
                // belong to visible rows.
                _selectedCustomerIDs.Clear();
                View.UpdateCustomersSelectionText(0);
            }

            // IsBusy is cleared and the lock released in finally, even if ApplyFilterAsync throws.
            try
            {
                _filterData.IsBusy = true;
                await ApplyFilterAsync();
            }
            finally
            {
                _filterData.IsBusy = false;
                ReleaseViewLock();
            }
        }

        /// <summary>
        /// Validates max count of selected items
        /// </summary>
        public async Task ValidateCustomerSelectionAsync(DistributorCustomerRowItem distributorCustomerItem)
        {
            // Expects Selected to already hold the row's new state. A checked synced row is
            // rejected with a notice and unchecked again; a checked unsynced row is added, and an
            // unchecked row is removed if present.
            if (distributorCustomerItem.Selected)
            {
                if (distributorCustomerItem.IsSynced)
                {
                    await View.ShowNotificationAsync(Resources.DistributorCustomers_CannotModifySyncCustomer);

                    distributorCustomerItem.Selected = false;
                }
                else
                    _selectedCustomerIDs.Add(distributorCustomerItem.ID);
            }
            else if (_selectedCustomerIDs.Contains(distributorCustomerItem.ID))
                _selectedCustomerIDs.Remove(distributorCustomerItem.ID);

            // For example, after three unsynced rows are checked and one is unchecked, the view
            // shows 2.
            View.UpdateCustomersSelectionText(_selectedCustomerIDs.Count);
        }

        /// <summary>
        /// Adds a new customer and maps it to the distributor
        /// </summary>
        public async Task CreateCustomerAsync(DistributorCustomer distributorCustomer)
        {
            // The detail view is disposed when the method ends, whether or not a customer was
            // saved.
            using (var customerDetailView = GetView<ICustomerDetailView>())
            {
                Customer.EmployeeID = ApplicationContext.Current.CurrentEmployeeInfo.ID;
                customerDetailView.MetadataType = Business.Model.EntityMetadataType.Customer;
                customerDetailView.AllowAddNew = true;
                customerDetailView.AllowUpdate = true;

                ((CustomerDetailPresenter)customerDetailView.Presenter).SetPrefilledCustomerInfo(distributorCustomer.Name, distributorCustomer.Address, distributorCustomer.City);

                // The outcome is read afterwards from SavingResult rather than from the display
                // call's return value.
                await View.DisplayPresentationViewAsync(customerDetailView, (PredefinedButtons.Save | PredefinedButtons.Cancel), PresentationMode.Default, null);

                if (customerDetailView.SavingResult == ViewResult.Yes)
                {
                    // If the detail presenter's entity is not a Customer, nothing is mapped and
                    // the selection stays as it was.
                    var customer = ((IEntityDetailPresenter)customerDetailView.Presenter).Entity as Customer;
                    if (customer != null)
                    {
                        // Maps every ID in the selection list to the new customer; the
                        // distributorCustomer argument is used only to prefill the form.
                        _organizationManager.SaveMappings(_selectedCustomerIDs, customer.ID);

                        _selectedCustomerIDs.Clear();
                        View.UpdateCustomersSelectionText(0);
                        // The selection was cleared first, so the reloaded rows come back
                        // unchecked.
                        await LoadListDataAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Chooses an existing customer and maps it to the distributor
        /// </summary>
        private async Task ChooseCustomerAsync()
        {
            using (var chooseCustomersView = GetView<IChooseCustomersView>())
            {
                chooseCustomersView.CurrentEmployee = ApplicationContext.Current.CurrentEmployeeInfo;
                // Single selection limits the dialog to one target customer.
                chooseCustomersView.SelectionMode = SelectionMode.Single;

                if (await View.DisplayPresentationViewAsync(chooseCustomersView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default, null) == ViewResult.OK)
                {
                    // Copies the chooser's IDs into a list before the chooser view is disposed.
                    var selectedCustomerIDs = ((ChooseCustomersPresenter)chooseCustomersView.Presenter).SelectedCustomerIDs.ToList();

                    if (selectedCustomerIDs.Count > 0)
                    {
                        int customerID = selectedCustomerIDs.FirstOrDefault();
                        
                        // Maps all selected distributor customers to the chosen customer ID.
                        _organizationManager.SaveMappings(_selectedCustomerIDs, customerID);

                        _selectedCustomerIDs.Clear();
                        View.UpdateCustomersSelectionText(0);
                        await LoadListDataAsync();
                    }
                    else
                        await View.ShowNotificationAsync(Resources.DistributorCustomers_NoneSelected);
                }
            }
        }

        /// <summary>
        /// Unmaps customers from current distributor
        /// </summary>
        private async Task UnmapCustomersAsync()
        {
            // Passing null as the customer ID removes the mapping for every selected row.
            _organizationManager.SaveMappings(_selectedCustomerIDs, null);

            _selectedCustomerIDs.Clear();
            View.UpdateCustomersSelectionText(0);
            await LoadListDataAsync();
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Retrieves ID's of currently selected customers
        /// </summary>
        public IList<int> SelectedCustomerIDs
        {
            // Returns the live list, so callers that change it change the presenter's selection.
            get { return _selectedCustomerIDs; }
        }
        #endregion Properties
    }
}
