/*
 * Proxy for the asset editor view; the base constructor receives EditAssetActivity as the activity
 * type for this view.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
    public class EditAssetViewProxy : DetailViewProxy, IEditAssetView
    {
        #region Constructors

        public EditAssetViewProxy()
            : base(typeof(EditAssetActivity))
        {
        }

        #endregion
    }
}
