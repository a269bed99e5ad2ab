/*
 * Smart-part container and dashboard container contract carrying the selected customer row, a
 * NavigationContext, a default navigation item name and the current employee ID.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface ICustomerInfoView : ISmartPartContainerView, IDashboardContainer
    {
        CustomerRowItem SelectedCustomer { get; set; }
        NavigationContext NavigationContext { get; set; }
        String DefaultNavigationItemName { get; set; }
        Int32 CurrentEmployeeID { get; set; }
    }
}
