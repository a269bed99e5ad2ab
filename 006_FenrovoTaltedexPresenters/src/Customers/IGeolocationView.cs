/*
 * Detail view contract holding the selected customer row, a DeliveryAddress, an Address, and a
 * flag for whether the location may be updated.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface IGeolocationView : IDetailView
    {
        CustomerRowItem SelectedCustomer { get; set;  }
        Boolean AllowUpdateLocation { get; set; }
        DeliveryAddress DeliveryAddress { get; set; }
        Address Address { get; set; }
    }
}
