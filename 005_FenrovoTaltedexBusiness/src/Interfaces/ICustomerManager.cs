/*
 * Contract for customer data: filtered and sorted customer lists returned as connectors, saving a
 * customer, checking fiscal codes for uniqueness, owner lists and per-customer history values.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Business.Interfaces {

    public interface ICustomerManager {
        BusinessObjectConnector<CustomerInfo> GetAllCustomers(int employeeID, CustomersFilterInfo filterInfo, PropertySortDescriptor sortDescriptor);
        BusinessObjectConnector<CustomerInfo> GetUnvisitedCustomers(int employeeID, DateTime fromDate, CustomersFilterInfo filterInfo, PropertySortDescriptor sortDescriptor);
        /// <summary>
        /// Returns the saved Customer and, through the out parameter, a count of other customers
        /// the save affected.
        /// </summary>
        Customer SaveCustomer(Customer customer, out int otherAffectedCustomers);
        /// <summary>
        /// Takes the customer ID with the code and the data member, so the check is made per field.
        /// </summary>
        bool IsFiscalInformationUnique(int customerID, string code, string dataMember);
        BusinessObjectConnector<OwnerInfo> GetOwnersList(CustomersFilterInfo filterInfo);

        /// <summary>
        /// The byte? return type lets the result be null.
        /// </summary>
        byte? GetCustomerHistoryValue(int customerID, Model.CustomerHistoryValue valueName);
        int GetCylerexBigEventCustomersCount(int attributeID, int listItemID);
        void PrepareCylerexCustomersCounters(int BEAttributeID, int IAttributeID, int GAttributeID);
    }

}
