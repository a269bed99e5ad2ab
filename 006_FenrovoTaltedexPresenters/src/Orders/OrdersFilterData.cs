/*
 * Holds the order list's filter state: an optional date period and an employee ID whose default is
 * fixed at construction. Both setters raise a change notification only when the value actually
 * changes. GetFilterKey turns the values that differ from the defaults into an integer key, and
 * reset restores both defaults.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    class OrdersFilterData : FilterDataObject<OrdersFilterData>
    {
		public const string DatePeriodProperty = "DatePeriod";
		private TimePeriod? _datePeriod;

		public TimePeriod? DatePeriod
		{
			get { return _datePeriod; }
			set 
			{ 
				if (_datePeriod != value)
				{
					_datePeriod = value; 
					OnPropertyChanged(DatePeriodProperty);
				}
			}
		}

		public const string EmployeeIDProperty = "EmployeeID";
		private int _employeeID;

		public int EmployeeID
		{
			get { return _employeeID; }
			set 
			{ 
				if (_employeeID != value)
				{
					_employeeID = value; 
					OnPropertyChanged(EmployeeIDProperty);
				}
			}
		}

        private int _defaultEmployeeID;
        public OrdersFilterData(int employeeID)
        {
            // The current and default employee start equal, so a new filter's key ignores the
            // employee until it is changed.
            _defaultEmployeeID = _employeeID = employeeID;
        }

        public override int GetFilterKey()
        {
            // With no period and the default employee, the key stays 0, the same as a freshly
            // reset filter.
            int retval = 0;
            if (DatePeriod.HasValue)
                retval = HashHelper.GetHashCode(DatePeriod);
            // When the employee differs from the default, its hash is mixed into the period's.
            if (EmployeeID != _defaultEmployeeID)
                retval = HashHelper.GetHashCode(retval, EmployeeID);
            return retval;
        }

        protected override void OnResetFilters()
        {
            DatePeriod = null;
            // This goes through the property setter, so a notification is raised only if the
            // employee had been changed.
            EmployeeID = _defaultEmployeeID;
        }

    }
}
