/*
 * Lists every employee returned by Employee.GetAll(true) as row items and lets the user tick which
 * ones take part in a control, recording the choices in the SelectedEmployees collection supplied
 * by the caller. SelectedEmployees must be assigned before the list loads, because each row's
 * state is derived from it. Loading first reads the MaxActiveControls setting, which
 * ManageSelectionAsync then enforces on each addition. Deselected employees stay in the collection
 * in the Deleted state, so the counts filter them out and IsDataChanged relies on that
 * collection's change tracking.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Organization;
using Prop = Fenrovo.Taltedex.Presenters.Properties.Resources;

namespace Fenrovo.Taltedex.Presenters.Supervisors
{
    public class ChooseEmployeesPresenter : ListPresenter<Employee, EmployeeRowItem, IChooseEmployeesView>
    {
        /// <summary>
        /// Upper limit on non-deleted selections; it stays 0 until loading reads the setting, and
        /// with 0 every addition is refused.
        /// </summary>
        private int _maxActiveControls;

        public ChooseEmployeesPresenter()
        {
        }

        public override void ConfigureView()
        {
            View.Title = Prop.CommonTexts_EmployeePlural;
            View.Subtitle = Prop.Controls_ChooseEmployees;
            View.DelayLoad = false;
            View.SetSearchMode(SearchMode.Simple, Prop.Customers_SearchByName);
        }
        
        protected override Task OnBeginLoadViewDataAsync()
        {
            // Read before the base load starts.
            _maxActiveControls = ApplicationContext.Current.GetSetting<int>("MaxActiveControls", false);
            return base.OnBeginLoadViewDataAsync();
        }

        protected override BusinessObjectCollection<EmployeeRowItem> ProvideListItems()
        {
            List<EmployeeRowItem> connectedEmployees = new List<EmployeeRowItem>();
            foreach (var currEmployee in Employee.GetAll(true)) {
                // An employee already in SelectedEmployees is flagged unless its entry is marked
                // Deleted; others keep their existing AddedForControl value.
                if (SelectedEmployees.GetByID(currEmployee.ID) != null) {
                    currEmployee.AddedForControl = !SelectedEmployees.GetByID(currEmployee.ID).State.Equals(ObjectState.Deleted);
                }
                connectedEmployees.Add(new EmployeeRowItem(currEmployee));
            }
            return new BusinessObjectCollection<EmployeeRowItem>(connectedEmployees);
        }

        protected override void ApplyFilterCore()
        {
            IFilterSpecification<EmployeeRowItem> filter = null;
            // An empty search text leaves the filter null, which removes any filter and shows all
            // rows again.
            if (!string.IsNullOrEmpty(View.SearchBarText)) {
                filter = BusinessObjectBase<EmployeeRowItem>.PropertyFilteredBy(nameof(EmployeeRowItem.Name), View.SearchBarText);
            }
            if (filter == null) {
                Items.RemoveFilter();
            } else {
                Items.ApplyFilter(filter);
            }
            UpdateFooter();
        }

        protected override string FormatFooter(long count)
        {
            // Deleted entries remain in SelectedEmployees, so they are left out of the count; for
            // example, 3 entries with one deleted, over 20 rows, shows 2 / 20.
            return $"{Prop.CommonTexts_SelectedPluralM}: {SelectedEmployees.Count(emp => !emp.State.Equals(ObjectState.Deleted))} / {Items.Count}";
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
        }
        
        public override void RebindData()
        {
            base.RebindData();
        }

        public override bool IsDataChanged()
        {
            return SelectedEmployees.HasChanges();
        }

        public override void RejectDataChanges()
        {
            base.RejectDataChanges();
            SelectedEmployees.RejectChanges();
        }

        public BusinessObjectCollection<Employee> SelectedEmployees { get; set; }

        public async Task<ValidatedValue> ManageSelectionAsync(EmployeeRowItem employeeItem, bool proposedValue)
        {
            // A rejection below sets IsValid to false and returns the opposite of the proposed
            // value.
            var validatedValue = new ValidatedValue(proposedValue);

            if (employeeItem.CanBeSelectedForControl == false) {
                await View.ShowNotificationAsync(string.Format(Prop.Controls_ActiveControlError, employeeItem.Name));
                validatedValue.IsValid = false;
                validatedValue.Value = !proposedValue;
            }

            // control maximum only when adding a new employee
            if (validatedValue.IsValid && proposedValue) {
                // With a maximum of 5 and 5 non-deleted selections, 5 + 1 > 5 refuses the
                // addition, while 4 selections pass. This check is skipped when the first check
                // has already failed.
                if (SelectedEmployees.Count(emp => !emp.State.Equals(ObjectState.Deleted)) + 1 > _maxActiveControls) {
                    await View.ShowNotificationAsync(Prop.Controls_MaxEmployeesExceeded);
                    validatedValue.IsValid = false;
                    proposedValue = false;
                    validatedValue.Value = proposedValue;
                }
            }

            if (validatedValue.IsValid) {
                // The row's Selected flag, not proposedValue, decides whether the employee is
                // added or deleted.
                if (employeeItem.Selected) {
                    if (SelectedEmployees.GetByID(employeeItem.ID) == null) {
                        employeeItem.BusinessObject.SetAdded();
                        SelectedEmployees.Add(employeeItem.BusinessObject);
                    } else {
                        // An entry that is already present, for example one previously marked
                        // Deleted, is marked as added again instead of being added twice.
                        SelectedEmployees.GetByID(employeeItem.ID).SetAdded();
                    }
                } else if (SelectedEmployees.GetByID(employeeItem.ID) != null) {
                    // Deselection keeps the entry in the collection, marked Deleted, and the
                    // counts skip it.
                    SelectedEmployees.GetByID(employeeItem.ID).SetDeleted();
                }
                UpdateFooter();
            }
            return validatedValue;
        }
    }
}
