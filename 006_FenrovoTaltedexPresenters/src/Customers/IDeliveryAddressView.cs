/*
 * Entity detail view contract extended with a customer ID and an AllowDelete flag.
 */
using System;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface IDeliveryAddressView: IEntityDetailView
    {
        Int32 CustomerID { get; set; }
        Boolean AllowDelete { get; set; }
    }
}
