/*
 * Base operation view carrying nullable fridge-type and hierarchy-item IDs, an AssetRequestType,
 * an AllowEdit flag, and a method removing the products tab.
 */
using System;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    public interface IMakeNewInstallRequestView : IBaseOperationView
    {
        Nullable<int> FridgeTypeID { get; set; }
        Nullable<int> HierarchyItemID { get; set; }
        AssetRequestType RequestType { get; set; }
        Boolean AllowEdit { get; set; }

        void RemoveProductsTab();
    }
}
