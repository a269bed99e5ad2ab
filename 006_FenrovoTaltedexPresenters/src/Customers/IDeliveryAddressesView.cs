/*
 * List view contract carrying a Customer, an EntityMetadataType, AllowAddNew and AllowUpdate
 * flags, and a ShouldSaveDataChanges flag. It extends IListView rather than IEntityDetailView, so
 * it declares its own AllowAddNew and MetadataType.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface IDeliveryAddressesView : IListView
    {
        Boolean AllowAddNew { get; set; }
        Boolean AllowUpdate { get; set; }
        EntityMetadataType MetadataType { get; set; }
        Customer Customer { get; set; }
        Boolean ShouldSaveDataChanges { get; set; }
    }
}
