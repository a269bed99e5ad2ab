using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    /// <summary>
    /// List of the asset surveys.
    /// </summary>
    public interface IAssetSurveysView : IDocumentsView
    {
    }
}
