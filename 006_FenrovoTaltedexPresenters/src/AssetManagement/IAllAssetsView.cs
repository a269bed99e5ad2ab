using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    /// <summary>
    /// List of all the assets.
    /// </summary>
    public interface IAllAssetsView : IDocumentsView
    {
    }
}
