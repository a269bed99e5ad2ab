using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    /// <summary>
    /// Editor of an asset.
    /// </summary>
    public interface IEditAssetView : IDetailView
    {
    }
}
