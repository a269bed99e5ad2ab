/*
 * Base operation view extended with a single read-write AllowEdit flag.
 */
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    public interface IMakeNewAssetSurveyView : IBaseOperationView
    {
        bool AllowEdit { get; set; }
    }
}
