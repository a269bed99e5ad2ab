/*
 * Read-only row contract for one customer: name, address and image path strings, visit status
 * flags, last-visit details, and flags for offers, orders, sales and selection. LastVisitDate is a
 * String, not a DateTime.
 */
using System;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface ICustomerRowItem
    {
        String Name { get; }
        String AddressInfo { get; }
        Boolean IsExplicitlyPlanned { get; }
        Boolean IsVisited { get; }
        Boolean IsContravisited { get; }
        Boolean IsEmployeeVisited { get; }
        String LastVisitBy { get; }
        String LastVisitDate { get; }
        String ImagePath { get; }
        Boolean HasOffers { get; }
        Boolean HasOrdersTaken { get; }
        Boolean HasSalesTaken { get; }
        Boolean Selected { get; }
    }
}
