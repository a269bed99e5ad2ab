/*
 * View proxy for asset inventories that gives the base proxy AssetInventoriesActivity as the
 * activity to open.
 */
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
    internal class AssetInventoriesViewProxy : DocumentsViewProxy, IAssetInventoriesView
    {
        public AssetInventoriesViewProxy()
            : base(typeof(AssetInventoriesActivity))
        { }
    }
}
