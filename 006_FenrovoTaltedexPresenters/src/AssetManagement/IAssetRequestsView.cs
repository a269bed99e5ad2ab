using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    /// <summary>
    /// List of the asset requests.
    /// </summary>
    public interface IAssetRequestsView : IDocumentsView
    {
    }
}
