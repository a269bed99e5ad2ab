/*
 * Shows the employees that have controls and lets a supervisor sync, choose employees for control,
 * and enter or finish a control on a row. Employee.GetAllControls supplies the list. Each employee
 * is wrapped in an EmployeeRowItem, then filtered by name and sorted by the view's sort
 * descriptor, with the count shown in the footer. When the organization manager reports no open
 * controls, loading opens the employee chooser instead of the list. After each list load, rows
 * whose status is not None are checked against the MaxActiveControls setting. Row actions come
 * from GetEmployeeActions and run through PerformActionAsync, which reloads the list after data
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Supervisors;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Presenters.Synchronization;

namespace Fenrovo.Taltedex.Presenters.Supervisors
{
    public class ControlsPresenter : ListPresenter<Employee, EmployeeRowItem, IControlsView>
    {
        /// <summary>
        /// Used to count open controls and to start a control. Every other control write in this
        /// class goes through Control's static methods.
        /// </summary>
        private readonly IOrganizationManager _organizationManager;
        /// <summary>
        /// Names matched by the switch in PerformActionAsync. Sync and ChooseEmployees are
        /// view-level actions, while EnterControl and FinishControl are per-row actions built by
        /// GetEmployeeActions.
        /// </summary>
        private const string SyncAction = "Sync";
        private const string ChooseEmployeesAction = "ChooseEmployees";
        private const string EnterControlAction = "EnterControl";
        private const string FinishControlAction = "FinishControl";

        #region Construction and Initialization

        public ControlsPresenter(IOrganizationManager organizationManager)
        {
            _organizationManager = organizationManager;
        }

        public override void ConfigureView()
        {
            // On a phone the shorter plural caption is used as the title.
            View.Title = IsRunningOnPhone ? Resources.CommonTexts_ControlPlural : Resources.Controls_CurrentControls;
            View.DelayLoad = false;
            View.SetSearchMode(SearchMode.Simple, Resources.Customers_SearchByName);
            View.AllowSort = true;
            // The default order is status ascending. The status and date columns sort by the raw
            // values from EmployeeRowItem.GetCustomSortValue, not by their formatted text.
            View.SetSortingProperties(new List<PropertyNameInfo>
            {
                new PropertyNameInfo(EmployeeRowItem.NameProperty, Resources.CommonTexts_Name),
                new PropertyNameInfo("FormattedControlStatus", Resources.CommonTexts_Status),
                new PropertyNameInfo("FormattedControlPrepareDate", Resources.CommonTexts_Date)
            }, new PropertySortDescriptor("FormattedControlStatus", SortDirection.Ascending));
            View.AddNavigationActions(new[]
            {
                new NavigationAction(SyncAction, Resources.NavigationAction_SyncOnline, null, "ActionSyncOnline") { AlwaysShown = false },
                new NavigationAction(ChooseEmployeesAction, Resources.Controls_ChooseEmployees, null, "ActionChooseCustomers") { AlwaysShown = false }
            });
        }

        /// <summary>
        /// Forwards a view-level action with no row. Only Sync and ChooseEmployees ignore the row,
        /// so row actions must come through the two-argument overload.
        /// </summary>
        public override async Task PerformActionAsync(NavigationAction action)
        {
            await PerformActionAsync(action, null);
        }

        protected override BusinessObjectCollection<EmployeeRowItem> ProvideListItems()
        {
            var items = new List<EmployeeRowItem>();
            // Each row's constructor looks up its matching Control, so building the list costs one
            // lookup per employee.
            foreach (var item in Employee.GetAllControls())
                items.Add(new EmployeeRowItem(item));
            return new BusinessObjectCollection<EmployeeRowItem>(items);
        }

        protected override void ApplyFilterCore()
        {
            // A null specification means no filter, so an empty search bar removes any earlier
            // filter instead of applying a predicate.
            IFilterSpecification<EmployeeRowItem> specification = null;

            if (!string.IsNullOrEmpty(View.SearchBarText))
                specification = BusinessObjectBase<EmployeeRowItem>.PropertyFilteredBy(
                    EmployeeRowItem.NameProperty, View.SearchBarText, false, true);

            if (specification == null)
                Items.RemoveFilter();
            else
                Items.ApplyFilter(specification);
            // The sort is applied after the filter each time, so the view's chosen order covers
            // the current filtered set.
            Items.ApplySort(View.SortDescriptor);

            UpdateFooter();
        }

        protected override async Task OnBeginLoadViewDataAsync()
        {
            // With no open controls the user goes straight to choosing employees and the base load
            // does not run. The chooser reloads the list only when Items is not null.
            if (_organizationManager.GetOpenControlsNumber() == 0)
                await DisplayChooseEmployeesAsync();
            else
                await base.OnBeginLoadViewDataAsync();
        }

        protected override async Task OnEndLoadListDataAsync()
        {
            await base.OnEndLoadListDataAsync();
            // Runs after the base load so Items holds the fresh rows. An exceeded limit only warns
            // and does not stop the list from showing.
            var validationResult = ValidateActiveControlsNumber();
            if (!validationResult.IsValid)
                await View.ShowWarningAsync(validationResult.Message);
        }

        protected override string FormatFooter(long count)
        {
            return Utilities.FormatCount(count, Resources.CommonTexts_Control.ToLower(),
                Resources.CommonTexts_ControlPlural.ToLower(), true);
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
        }

        public override void RebindData()
        {
            base.RebindData();
        }

        #endregion

        #region Action Handling

        /// <summary>
        /// Dispatches on the action name, and an unknown name does nothing. Only EnterControl and
        /// FinishControl use rowItem.
        /// </summary>
        public async Task PerformActionAsync(NavigationItem action, EmployeeRowItem rowItem)
        {
            switch (action.Name)
            {
                case SyncAction:
                    // Sync runs only after the user confirms. The sync view is told to start by
                    // itself with an empty operation name and shown with only Cancel. The using
                    // block disposes it before the list reloads to pick up synced data.
                    if (await View.ShowYesNoQuestionAsync(Resources.Synchronization_Caption) == ViewResult.Yes)
                    {
                        using (var syncView = GetView<ISynchronizationView>())
                        {
                            var presentationMode = PresentationMode.Normal;
                            syncView.SyncOperation = string.Empty;
                            syncView.AutoStartSync = true;
                            await View.DisplayPresentationViewAsync(syncView, PredefinedButtons.Cancel, presentationMode);
                        }
                        await LoadListDataAsync();
                    }
                    break;
                case ChooseEmployeesAction:
                    await DisplayChooseEmployeesAsync();
                    break;
                case EnterControlAction:
                    // Entering a control is refused while the active-control limit is exceeded, so
                    // controls must be finished first.
                    var validationResult = ValidateActiveControlsNumber();
                    if (!validationResult.IsValid)
                    {
                        await View.ShowWarningAsync(validationResult.Message);
                        break;
                    }
                    // Ready and Suspended need confirmation, then a StartControl call on a
                    // background task, before the customers view opens. Started opens the
                    // customers view directly. Any other status only leads to the reload below.
                    switch (rowItem.BusinessObject.ControlStatus)
                    {
                        case ControlStatus.Ready:
                            if (await View.ShowYesNoQuestionAsync(Resources.Controls_EnterControlConfirmation) == ViewResult.Yes)
                            {
                                await Task.Run(() => _organizationManager.StartControl(rowItem.ID));
                                await DisplayCustomersAsync(rowItem);
                            }
                            break;
                        case ControlStatus.Started:
                            await DisplayCustomersAsync(rowItem);
                            break;
                        case ControlStatus.Suspended:
                            if (await View.ShowYesNoQuestionAsync(Resources.Controls_EnterControlSuspendOtherConfirmation) == ViewResult.Yes)
                            {
                                await Task.Run(() => _organizationManager.StartControl(rowItem.ID));
                                await DisplayCustomersAsync(rowItem);
                            }
                            break;
                    }
                    // The list reloads after every branch, including a declined confirmation, so
                    // statuses changed while in the customers view are shown.
                    await LoadListDataAsync();
                    break;
                case FinishControlAction:
                    if (await View.ShowYesNoQuestionAsync(Resources.Controls_FinishControlConfirmation) == ViewResult.Yes)
                    {
                        // Finds the employee's control that is Started or Suspended.
                        // FirstOrDefault takes the first if several match, and nothing happens if
                        // none is found.
                        var controlToFinish = Control.GetList(Control.PropertyEquals("EmployeeID", rowItem.ID)
                            .And(Control.PropertyIn("ControlStatusID", new[] { (int)ControlStatus.Started,
                                                                                (int)ControlStatus.Suspended })))
                                .FirstOrDefault();
                        if (controlToFinish != null)
                        {
                            // The control is marked Finished and saved on a background task, and
                            // the list reloads only after the save completes.
                            controlToFinish.ControlStatusID = (int)ControlStatus.Finished;
                            await Task.Run(() => Control.Save(controlToFinish));
                            await LoadListDataAsync();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Counts rows whose status is anything but None. With a maximum of 3 and 5 such rows, the
        /// message gets 3, 2 and the plural word. With 4 rows it gets 3, 1 and the singular word. A
        /// null Items counts as valid.
        /// </summary>
        private ValidationResult ValidateActiveControlsNumber()
        {
            ValidationResult result = new ValidationResult(true);
            if (Items != null)
            {
                int actualActiveControls = Items.Count(e => e.BusinessObject.ControlStatus != ControlStatus.None);
                int maxActiveControls = MaxActiveControls;
                if (actualActiveControls > maxActiveControls)
                {
                    result.IsValid = false;
                    result.Message = string.Format(Resources.Controls_MaxControlsExceededError, maxActiveControls, actualActiveControls - maxActiveControls, (actualActiveControls - maxActiveControls) > 1 ? Resources.CommonTexts_ControlPlural.ToLower() : Resources.CommonTexts_Control.ToLower());
                }
            }
            return result;
        }

        private async Task DisplayCustomersAsync(EmployeeRowItem rowItem) 
        {
            // A null row opens nothing.
            if (rowItem != null)
            {
                using (var customersView = GetView<ICustomersView>())
                {
                    // The customers view gets the employee object itself, and the await lasts
                    // until that view closes.
                    customersView.CurrentEmployee = rowItem.BusinessObject;
                    await View.DisplayPresentationViewAsync(customersView, PredefinedButtons.Cancel, PresentationMode.Normal);
                }
            }
        }

        private async Task DisplayChooseEmployeesAsync()
        {
            // Sets AddedForControl on every listed employee so the chooser starts with them
            // selected. These are the same objects the rows hold, so each row's Selected property
            // now reads true.
            List<Employee> selectedEmployees = new List<Employee>();
            if (Items != null)
            {
                foreach (EmployeeRowItem rowItem in Items)
                {
                    var employee = rowItem.BusinessObject;
                    employee.AddedForControl = true;
                    selectedEmployees.Add(employee);
                }
            }
            using (var employeesView = this.GetView<IChooseEmployeesView>())
            {
                (employeesView.Presenter as ChooseEmployeesPresenter).SelectedEmployees = new BusinessObjectCollection<Employee>(selectedEmployees);
                // Changes are applied only when the chooser's SavingResult is Yes.
                await View.DisplayPresentationViewAsync(employeesView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Normal);
                if (employeesView.SavingResult == ViewResult.Yes)
                {
                    BusinessObjectCollection<Employee> employees = (employeesView.Presenter as ChooseEmployeesPresenter).SelectedEmployees;
                    if (employees != null)
                    {
                        bool refreshData = false;
                        foreach (var employee in employees)
                        {
                            // Reconciles by object state. An Added employee gets a new control
                            // unless a Prepared one already exists. A Deleted employee's Prepared
                            // control is deleted, and controls in other statuses are untouched.
                            // These saves run on the calling thread, unlike the background saves
                            // above.
                            if (employee.State == ObjectState.Added)
                            {
                                if (Control.GetByEmployeeIDAndStatus(employee.ID, (int)ControlStatus.Prepared) == null)
                                {
                                    Control.Save(Control.CreateNew(employee.ID));
                                    refreshData = true;
                                }
                            }
                            else if (employee.State == ObjectState.Deleted)
                            {
                                var ctrl = Control.GetByEmployeeIDAndStatus(employee.ID, (int)ControlStatus.Prepared);
                                if (ctrl != null)
                                {
                                    ctrl.SetDeleted();
                                    Control.Save(ctrl);
                                    refreshData = true;
                                }
                            }
                        }
                        // The list reloads only if something was saved and the list was already
                        // loaded. On the path from OnBeginLoadViewDataAsync, Items may still be
                        // null.
                        if (refreshData && (Items != null))
                        {
                            await LoadListDataAsync();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A Ready row gets only EnterControl, and a Started or Suspended row gets both actions.
        /// Null is returned instead of an empty group when neither applies.
        /// </summary>
        public NavigationGroup GetEmployeeActions(EmployeeRowItem rowItem)
        {
            NavigationGroup actions = new NavigationGroup("EmployeeOptions", null);
            if (rowItem.CanEnterControl)
            {
                actions.Items.Add(new NavigationAction(EnterControlAction, Resources.Controls_EnterControl));
            }
            if (rowItem.CanFinishControl)
            {
                actions.Items.Add(new NavigationAction(FinishControlAction, Resources.Controls_FinishControl));
            }
            return actions.Items.Count > 0 ? actions : null;
        }

        #endregion

        #region Internal code

        private int MaxActiveControls
        {
            // Read from the application settings on every access, so each validation uses the
            // current value.
            get { return ApplicationContext.Current.GetSetting<int>(SettingNames.MaxActiveControls); }
        }

        private Employee CurrentEmployee
        {
            get;
            set;
        }

        #endregion
    }
}
