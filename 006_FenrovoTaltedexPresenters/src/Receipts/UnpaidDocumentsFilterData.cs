/*
 * Holds the filter values of the unpaid documents lists, each with its own change notification,
 * plus a remembered set of defaults. GetFilterKey stays 0 while every counted filter is at its
 * default. The caller sets the Use flags and calls SetFilterDefaults before use. OnResetFilters
 * restores those defaults, with route 0 and both due-date filters cleared.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    /// <summary>
    /// Filters of the unpaid documents lists. The defaults given to SetFilterDefaults are the
    /// values a reset goes back to; the Use...Filter flags tell which filters the screen offers,
    /// and only offered filters count in the filter key.
    /// </summary>
    internal class UnpaidDocumentsFilterData : FilterDataObject<UnpaidDocumentsFilterData>
    {
        /// <summary>
        /// Built with nameof, so each constant always matches its property's name.
        /// </summary>
        public const string EmployeeIDProperty = nameof(EmployeeID);
        public const string RouteIDProperty = nameof(RouteID);
        public const string ForAllOwnersCustomersProperty = nameof(ForAllOwnersCustomers);
        public const string ShowPackagingsProperty = nameof(ShowPackagings);
        public const string OnlyWithDueDateExceededProperty = nameof(OnlyWithDueDateExceeded);
        public const string DueDatePeriodProperty = nameof(DueDatePeriod);

        private int _employeeID;
        private int _routeID;
        private bool _forAllOwnersCustomers;
        private bool _showPackagings;
        private bool _onlyWithDueDateExceeded;
        private TimePeriod? _dueDatePeriod;

        /// <summary>
        /// Only employee, all-customers and packagings get caller-chosen defaults. Route, overdue
        /// and due-date period always reset to 0, false and null.
        /// </summary>
        private int _defaultEmployeeID;
        private bool _defaultForAllOwnersCustomers;
        private bool _defaultShowPackagings;

        /// <summary>
        /// The Use flags raise no notifications and are not changed by a reset.
        /// </summary>
        public bool UseRouteFilter { get; set; }

        public bool UseAllCustomersFilter { get; set; }

        public bool UsePackagingsFilter { get; set; }

        /// <summary>
        /// Sets the values a reset returns to and applies them now. An employee ID of -1 means
        /// every employee.
        /// </summary>
        public void SetFilterDefaults(int employeeID, bool forAllOwnersCustomers, bool showPackagings)
        {
            // The defaults are stored before the properties are set. Any handler that calls
            // GetFilterKey during these change notifications therefore already compares against
            // the new defaults.
            _defaultEmployeeID = employeeID;
            _defaultForAllOwnersCustomers = forAllOwnersCustomers;
            _defaultShowPackagings = showPackagings;

            EmployeeID = employeeID;
            ForAllOwnersCustomers = forAllOwnersCustomers;
            ShowPackagings = showPackagings;
        }

        public override int GetFilterKey()
        {
            // The key starts at 0 and mixes in only the filters that are not at their defaults,
            // always in this fixed order. Once SetFilterDefaults has been called, a filter with
            // nothing changed gives 0.
            var key = 0;

            // Employee has no Use flag, so it counts whenever it differs from its default.
            if (EmployeeID != _defaultEmployeeID)
                key = HashHelper.GetHashCode(key, EmployeeID);

            // Route counts only when the screen offers it and a route other than 0 is chosen.
            if (UseRouteFilter && RouteID != 0)
                key = HashHelper.GetHashCode(key, RouteID);

            if (UseAllCustomersFilter && ForAllOwnersCustomers != _defaultForAllOwnersCustomers)
                key = HashHelper.GetHashCode(key, ForAllOwnersCustomers);

            if (UsePackagingsFilter && ShowPackagings != _defaultShowPackagings)
                key = HashHelper.GetHashCode(key, ShowPackagings);

            // The two due-date filters have no Use flags; each one counts whenever it is set.
            if (OnlyWithDueDateExceeded)
                key = HashHelper.GetHashCode(key, OnlyWithDueDateExceeded);

            if (DueDatePeriod != null)
                key = HashHelper.GetHashCode(key, DueDatePeriod.Value);

            return key;
        }

        protected override void OnResetFilters()
        {
            // Values are set through the properties, so each value that actually changes raises
            // its own notification; values that are already at their default raise none.
            EmployeeID = _defaultEmployeeID;
            RouteID = 0;
            ForAllOwnersCustomers = _defaultForAllOwnersCustomers;
            ShowPackagings = _defaultShowPackagings;
            OnlyWithDueDateExceeded = false;
            DueDatePeriod = null;
        }

        public int EmployeeID
        {
            get { return _employeeID; }
            set
            {
                // Setting the same value again raises no notification. All the setters below
                // follow this same pattern.
                if (_employeeID != value)
                {
                    _employeeID = value;
                    OnPropertyChanged(EmployeeIDProperty);
                }
            }
        }

        public int RouteID
        {
            get { return _routeID; }
            set
            {
                if (_routeID != value)
                {
                    _routeID = value;
                    OnPropertyChanged(RouteIDProperty);
                }
            }
        }

        public bool ForAllOwnersCustomers
        {
            get { return _forAllOwnersCustomers; }
            set
            {
                if (_forAllOwnersCustomers != value)
                {
                    _forAllOwnersCustomers = value;
                    OnPropertyChanged(ForAllOwnersCustomersProperty);
                }
            }
        }

        public bool ShowPackagings
        {
            get { return _showPackagings; }
            set
            {
                if (_showPackagings != value)
                {
                    _showPackagings = value;
                    OnPropertyChanged(ShowPackagingsProperty);
                }
            }
        }

        public bool OnlyWithDueDateExceeded
        {
            get { return _onlyWithDueDateExceeded; }
            set
            {
                if (_onlyWithDueDateExceeded != value)
                {
                    _onlyWithDueDateExceeded = value;
                    OnPropertyChanged(OnlyWithDueDateExceededProperty);
                }
            }
        }

        public TimePeriod? DueDatePeriod
        {
            get { return _dueDatePeriod; }
            set
            {
                // Lifted comparison: null and a value count as different, while two nulls count as
                // equal and raise nothing.
                if (_dueDatePeriod != value)
                {
                    _dueDatePeriod = value;
                    OnPropertyChanged(DueDatePeriodProperty);
                }
            }
        }
    }
}
