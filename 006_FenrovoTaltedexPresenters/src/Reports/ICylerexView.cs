using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    /// <summary>
    /// List of the indicators.
    /// </summary>
    public interface ICylerexView : IListView
    {
    }
}
