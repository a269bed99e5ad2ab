/*
 * Contract for the organization: the current employee, counts of controls and open controls,
 * starting a control, and mapping distributor customers to customers.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Organization;

namespace Fenrovo.Taltedex.Business.Interfaces {

    public interface IOrganizationManager {
        EmployeeInfo GetCurrentEmployeeInfo();
        int GetControlsNumber();
        int GetOpenControlsNumber();
        void StartControl(int employeeID);
        List<NamedItem> GetDistributorsForMapping();
        BusinessObjectConnector<DistributorCustomer> GetDistributorCustomers(int distributorID, bool mapped, string name, bool searchAddress);
        /// <summary>
        /// The nullable customerID lets a batch of distributor customers be saved against no
        /// customer.
        /// </summary>
        void SaveMappings(List<int> distributorCustomerIDs, int? customerID);
    }

}
