/*
 * Wraps an Employee for one list row, exposing its fields as read-only properties plus formatted
 * text for status, dates, customer count and supervisor. From the employee's ControlStatus it
 * works out which control actions apply. At construction it fetches the Control with that status.
 * Selection maps to the employee's AddedForControl flag with change notifications. Custom sort
 * values let the status and prepare-date columns sort by their underlying values instead of text.
 */
using System;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Supervisors;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Supervisors
{
    public class EmployeeRowItem : RowItem<EmployeeRowItem, Employee>, ISelectableObject
    {
        /// <summary>
        /// NameProperty is used by the presenter to filter and sort by name, and SelectedProperty
        /// names the property in change notifications.
        /// </summary>
        public const string NameProperty = "Name";
        public const string LastControlProperty = "LastControl";
        public const string ActiveProperty = "Active";
        public const string SelectedProperty = "Selected";
        public const string CustomersProperty = "Customers";
        public const string FormattedCustomersProperty = "FormattedCustomers";

        /// <summary>
        /// Fetched once in the constructor and never refreshed, so a later status change is seen
        /// only by a newly built row.
        /// </summary>
        Control _associatedControl;

        public EmployeeRowItem()
        { }

        public EmployeeRowItem(Employee employee)
            : base(employee)
        {
            // Looks up the control by employee ID and current status. It is null when none
            // matches, which HasAssociatedControl reports.
            _associatedControl = Control.GetByEmployeeIDAndStatus(ID, (int)BusinessObject.ControlStatus);
        }

        public string Name
        {
            get { return BusinessObject.Name; }
        }

        public Employee Supervisor
        {
            get { return BusinessObject.Supervisor; }
        }

        public DateTime? LastControl
        {
            get { return BusinessObject.LastControl; }
        }

        public bool Active
        {
            get { return BusinessObject.Active; }
        }

        public string FormattedControlStatus
        {
            get { return TypeHelper.GetEnumFriendlyName(typeof(ControlStatus), BusinessObject.ControlStatus); }
        }

        public bool Selected
        {
            get { return BusinessObject.AddedForControl; }
            set
            {
                // Only a real change that OnPropertyChanging allows updates the flag and raises
                // PropertyChanged. The value is passed by ref, so the changing handler can replace
                // it.
                if ((BusinessObject.AddedForControl != value) && OnPropertyChanging(SelectedProperty, ref value))
                {
                    BusinessObject.AddedForControl = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }

        public int Customers
        {
            get { return BusinessObject.Customers; }
        }

        public string FormattedLastControl
        {
            get
            {
                if (this.BusinessObject.LastControl == null)
                    return string.Empty;
                else
                    return Utilities.FormatShortDate(BusinessObject.LastControl.Value, false, false);
            }
        }

        public string FormattedCustomers
        {
            get
            {
                // ToLower affects only the format string, not the inserted words. A count of 1
                // takes the singular customer text, and 0 or 3 take the plural.
                return string.Format("{0} {1}".ToLower(), Customers,
                    (Customers == 1 ? Resources.CommonTexts_Customer : Resources.CommonTexts_CustomerPlural));
            }
        }

        public string FormattedControlPrepareDate
        {
            get
            {
                if (BusinessObject.ControlPrepareDate == null)
                    return string.Empty;
                else
                    return Utilities.FormatShortDateAndTime(BusinessObject.ControlPrepareDate.Value, false);
            }
        }

        public string FormattedSupervisorName
        {
            get
            {
                // Empty when there is no supervisor or the supervisor is the current employee, so
                // only another supervisor's name appears.
                if (BusinessObject.Supervisor == null)
                    return string.Empty;
                else if (BusinessObject.SupervisorID == ApplicationContext.Current.CurrentEmployeeInfo.ID)
                    return string.Empty;
                else
                    return (BusinessObject.Supervisor.Name);
            }
        }

        public Control AssociatedControl
        {
            get { return _associatedControl; }
        }

        public bool HasAssociatedControl
        {
            get { return AssociatedControl != null; }
        }

        public bool CanEnterControl
        {
            // Enter is offered for Ready, Suspended and Started. Finish, below, is offered for
            // Suspended and Started only.
            get { return BusinessObject.ControlStatus == ControlStatus.Ready ||
                         BusinessObject.ControlStatus == ControlStatus.Suspended || 
                         BusinessObject.ControlStatus == ControlStatus.Started; }
        }

        public bool CanFinishControl
        {
            get { return BusinessObject.ControlStatus == ControlStatus.Suspended ||
                         BusinessObject.ControlStatus == ControlStatus.Started; }
        }

        /// <summary>
        /// Selectable only if the employee is Controllable and the status is Prepared or None.
        /// Every other status excludes it.
        /// </summary>
        public bool CanBeSelectedForControl
        {
            get
            {
                return BusinessObject.Controllable && 
                        (BusinessObject.ControlStatus == ControlStatus.Prepared ||
                        BusinessObject.ControlStatus == ControlStatus.None);
            }
        }

        /// <summary>
        /// Status sorts by the enum value, so ascending order follows the enum's declared order,
        /// not the friendly-name text. Other columns defer to the base.
        /// </summary>
        public override object GetCustomSortValue(PropertyDescriptor descriptor)
        {
            switch (descriptor.Name)
            {
                case "FormattedControlStatus":
                    return BusinessObject.ControlStatus;
                case "FormattedControlPrepareDate":
                        // The date is sorted by its time value, so the order is chronological;
                        // a missing date yields the minimum date and sorts first.
                        if (BusinessObject.ControlPrepareDate == null)
                            return DateTime.MinValue;
                        else
                            return BusinessObject.ControlPrepareDate.Value;
                default:
                    return base.GetCustomSortValue(descriptor);
            }
        }
    }
}
