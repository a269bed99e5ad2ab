/*
 * Tabbed list view contract for choosing customers: callers fill it with customer category tabs
 * and days and read back the selected category and day. They also set the current employee, a
 * planning day and a nullable customer ID to exclude.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Organization;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface IChooseCustomersView : IListView, ITabView
    {
        void AddCustomerCategories(IList<TabInfo> categories);
        void AddDays(IList<DayInfo> days);

        TabInfo SelectedCustomerCategory { get; }
        DayInfo SelectedDay { get; }        
        IEmployeeInfoBO CurrentEmployee { get; set; }
        DayInfo PlanningDay { get; set; }
        int? ExcludedCustomerID { get; set; }
    }
}
