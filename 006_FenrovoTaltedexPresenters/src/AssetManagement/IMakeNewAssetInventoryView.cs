/*
 * Base operation view extended with one read-write AllowEdit flag.
 */
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    public interface IMakeNewAssetInventoryView : IBaseOperationView
    {
        bool AllowEdit { get; set; }
    }
}
