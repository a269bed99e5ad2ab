/*
 * Contract for visit planning: the current planning of an employee, counts of unvisited customers
 * and planning items, copying unvisited customers, and planned or unplanned customer lists.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Business.Interfaces {

    public interface IPlanningManager {
        int GetCurrentPlanningID(int employeeID);
        int GetUnvisitedCustomersCount(int planningID);
        void CopyUnvisitedCustomers(int planningID, int employeeID);
        /// <summary>
        /// Returns a plain list; the overload below adds filter and sort arguments and returns a
        /// connector.
        /// </summary>
        List<Customer> GetPlannedCustomers(byte dayID, int planningID, int employeeID);

        BusinessObjectConnector<CustomerInfo> GetUnplannedCustomers(int employeeID, CustomersFilterInfo filterInfo, PropertySortDescriptor sortDescriptor);
        BusinessObjectConnector<CustomerInfo> GetPlannedCustomers(byte dayID, int planningID, int employeeID, CustomersFilterInfo filterInfo, PropertySortDescriptor sortDescriptor);

        int GetPlanningItemsCount(int planningID, int dayID);
        /// <summary>
        /// Same count as the overload above, narrowed by a VisitedMask.
        /// </summary>
        int GetPlanningItemsCount(int planningID, int dayID, VisitedMask visitedMask);
    }

}
