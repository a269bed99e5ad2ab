/*
 * Detail view contract holding non-nullable Int32 IDs for the fridge and the selected customer.
 */
using System;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    public interface IMakeNewUninstallRequestView : IDetailView
    {
        Int32 FridgeID { get; set; }
        Int32 SelectedCustomerID { get; set; }
    }
}
