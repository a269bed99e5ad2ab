using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Configuration
{
    /// <summary>
    /// Import of a synchronization configuration.
    /// </summary>
    public interface IImportSyncConfigView : IPresentationView
    {
    }
}
